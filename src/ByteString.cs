/*
 * A read-only window on a byte array: Substring and Trim return new windows on the same array
 * without copying, and indexing is relative to the window's start.
 */
using System;
using System.Text;

namespace Elnovik.Base {
    /// <summary>
    /// An immutable view on bytes: an array, an offset into it and a length. Substrings share the
    /// array.
    /// </summary>
    public class ByteString {

        public static readonly ByteString Empty = new ByteString("");

        private byte[] mData;
        private int mOffset;
        private int mLength;

        /// <summary>
        /// Each char becomes one byte (Latin-1).
        /// </summary>
        public ByteString(string s) {
            // Latin-1 maps each char to one byte, so Length equals the string's length.
            mData = Encoding.Latin1.GetBytes(s);
            mOffset = 0;
            mLength = mData.Length;
        }

        public ByteString(byte[] data, int offset, int length) {
            mData = data;
            mOffset = offset;
            mLength = length;
        }

        public int Length {
            get { return mLength; }
        }

        public byte this[int index] {
            get { return mData[mOffset + index]; }
        }

        /// <summary>
        /// Data and Offset expose the whole shared array, so callers that work with absolute
        /// positions, such as the tokenizer, subtract Offset to get back to indexes in this view.
        /// </summary>
        public byte[] Data {
            get { return mData; }
        }

        public int Offset {
            get { return mOffset; }
        }

        public ByteString Substring(int start, int length) {
            return new ByteString(mData, mOffset + start, length);
        }

        /// <summary>
        /// Returns a view: "  a " gives begin 2 and end 3, so "a"; all whitespace gives a length-0
        /// view.
        /// </summary>
        public ByteString Trim() {
            int begin = 0;
            int end = mLength;
            while ( ( begin < end ) && TextUtil.IsSpace(this[begin]) ) {
                begin++;
            }
            while ( ( end > begin ) && TextUtil.IsSpace(this[end - 1]) ) {
                end--;
            }
            return Substring(begin, end - begin);
        }

        public override string ToString() {
            return Encoding.Latin1.GetString(mData, mOffset, mLength);
        }
    }
}
