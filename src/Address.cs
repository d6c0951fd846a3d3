using System;
using Elnovik.Base;

namespace Elnovik.Mime {
    /// <summary>
    /// Base of a mailbox and of a group.
    /// </summary>
    public abstract class Address : FieldBody {

        private const int MaxLineLength = 76;

        /// <summary>
        /// The unfolded text that Assemble made.
        /// </summary>
        protected ByteString mText;
        protected bool mIsValid;

        public Address()
            : base() {
            mText = ByteString.Empty;
        }

        public Address(Address other) : base(other) {
            mText = other.mText;
            mIsValid = other.mIsValid;
        }

        public Address(ByteString bstr)
            : base(bstr) {
            mText = ByteString.Empty;
        }

        public bool IsValid {
            get { return mIsValid; }
        }

        /// <summary>
        /// Breaks mString before spaces so that each line is at most 76 bytes where a space allows
        /// it; the tokenizer skips the inserted line ends, so the text parses back the same.
        /// </summary>
        protected void MaybeFold() {
            int length = mString.Length;
            if ( length <= MaxLineLength ) {
                return;
            }
            ByteStringBuilder b = new ByteStringBuilder();
            int lineStart = 0;
            while ( length - lineStart > MaxLineLength ) {
                int cut = lineStart + MaxLineLength;
                while ( ( cut > lineStart ) && ( mString[cut] != ' ' ) ) {
                    cut--;
                }
                if ( cut == lineStart ) {
                    // No space close enough: break at the next one, if any.
                    cut = lineStart + MaxLineLength + 1;
                    while ( ( cut < length ) && ( mString[cut] != ' ' ) ) {
                        cut++;
                    }
                    if ( cut == length ) {
                        break;
                    }
                }
                b.Append(mString.Substring(lineStart, cut - lineStart));
                b.Append(TextUtil.EOL);
                lineStart = cut;
            }
            b.Append(mString.Substring(lineStart, length - lineStart));
            mString = b.ToByteString();
        }
    }
}
