using System;

namespace Elnovik.Base {
    public class TextUtil {

        private TextUtil() {
        }

        /// <summary>
        /// The line end that assembled fields end with.
        /// </summary>
        public const string EOL = "\r\n";

        /// <summary>
        /// Space, tab, CR or LF.
        /// </summary>
        public static bool IsSpace(byte b) {
            return ( b == ' ' ) || ( b == '\t' ) || ( b == '\r' ) || ( b == '\n' );
        }
    }
}
