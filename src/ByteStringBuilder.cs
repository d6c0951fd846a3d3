/*
 * Collects bytes in a memory stream; ToByteString copies them into a new array, so the result does
 * not change with later appends.
 */
using System;
using System.IO;

namespace Elnovik.Base {
    public class ByteStringBuilder {

        private MemoryStream mStream = new MemoryStream();

        public void Append(string s) {
            // The string goes through ByteString, one Latin-1 byte per char.
            Append(new ByteString(s));
        }

        /// <summary>
        /// Appends only the view's bytes, not the rest of its shared array.
        /// </summary>
        public void Append(ByteString s) {
            Append(s.Data, s.Offset, s.Length);
        }

        public void Append(byte b) {
            mStream.WriteByte(b);
        }

        public void Append(byte[] data, int offset, int length) {
            mStream.Write(data, offset, length);
        }

        public int Length {
            get { return (int)mStream.Length; }
        }

        public ByteString ToByteString() {
            byte[] data = mStream.ToArray();
            return new ByteString(data, 0, data.Length);
        }

        public override string ToString() {
            return ToByteString().ToString();
        }
    }
}
