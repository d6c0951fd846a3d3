using System;
using Elnovik.Base;

namespace Elnovik.Mime {
    /// <summary>
    /// Reads RFC 822 tokens from data[begin..end). ParseNext returns the token's type: 0 no more
    /// input, 1 a special, 2 an atom, 4 a comment, 8 a quoted string, 16 a domain literal, 32 a
    /// comment, quoted string or domain literal that is not closed before the end.
    /// </summary>
    public class Rfc822Tokenizer {

        private const string Specials = ")<>@,;:\\.]";

        private byte[] mData;
        private int mPos;
        private int mEnd;
        private int mTokenBegin;
        private int mTokenEnd;

        public Rfc822Tokenizer(byte[] data, int begin, int end) {
            mData = data;
            mPos = begin;
            mEnd = end;
        }

        public int TokenBegin {
            get { return mTokenBegin; }
        }

        /// <summary>
        /// Absolute, exclusive.
        /// </summary>
        public int TokenEnd {
            get { return mTokenEnd; }
        }

        public int ParseNext() {
            while ( ( mPos < mEnd ) && TextUtil.IsSpace(mData[mPos]) ) {
                mPos++;
            }
            mTokenBegin = mPos;
            int tokenType;
            if ( mPos >= mEnd ) {
                tokenType = 0;
            } else if ( mData[mPos] == '(' ) {
                tokenType = ScanDelimited((byte)')', 4);
            } else if ( mData[mPos] == '"' ) {
                tokenType = ScanDelimited((byte)'"', 8);
            } else if ( mData[mPos] == '[' ) {
                tokenType = ScanDelimited((byte)']', 16);
            } else if ( IsAtom(mData[mPos]) ) {
                while ( ( mPos < mEnd ) && IsAtom(mData[mPos]) ) {
                    mPos++;
                }
                tokenType = 2;
            } else {
                // A special, or a control character, which stands alone like one.
                mPos++;
                tokenType = 1;
            }
            mTokenEnd = mPos;
            return tokenType;
        }

        /// <summary>
        /// Moves past a token that starts at mPos and ends with close; backslash pairs are skipped
        /// and comments nest.
        /// </summary>
        private int ScanDelimited(byte close, int tokenType) {
            byte open = mData[mPos];
            int depth = 1;
            mPos++;
            while ( mPos < mEnd ) {
                byte c = mData[mPos++];
                if ( c == '\\' ) {
                    mPos++;
                } else if ( c == close ) {
                    depth--;
                    if ( depth == 0 ) {
                        return tokenType;
                    }
                } else if ( ( c == open ) && ( open == '(' ) ) {
                    depth++;
                }
            }
            mPos = mEnd;
            return 32;
        }

        private static bool IsAtom(byte b) {
            return ( b > ' ' ) && ( b != 127 ) && ( b != '(' ) && ( b != '"' ) && ( b != '[' )
                && ( Specials.IndexOf((char)b) < 0 );
        }

        /// <summary>
        /// With unquote, the delimiters and the backslash of each backslash pair are dropped.
        /// </summary>
        public static void AppendDelimited(ByteStringBuilder b, byte[] data, int begin, int end, bool unquote) {
            if ( !unquote ) {
                b.Append(data, begin, end - begin);
                return;
            }
            for ( int i = begin + 1; i < end - 1; i++ ) {
                if ( ( data[i] == '\\' ) && ( i + 1 < end - 1 ) ) {
                    i++;
                }
                b.Append(data[i]);
            }
        }

        /// <summary>
        /// s as it is when it reads back as atoms separated by single spaces, else s quoted.
        /// </summary>
        public static ByteString QuoteIfNecessary(ByteString s) {
            bool plain = true;
            for ( int i = 0; i < s.Length; i++ ) {
                if ( s[i] == ' ' ) {
                    plain = plain && ( i > 0 ) && ( i < s.Length - 1 ) && ( s[i - 1] != ' ' );
                } else {
                    plain = plain && IsAtom(s[i]);
                }
            }
            if ( plain ) {
                return s;
            }
            ByteStringBuilder b = new ByteStringBuilder();
            b.Append((byte)'"');
            for ( int i = 0; i < s.Length; i++ ) {
                if ( ( s[i] == '"' ) || ( s[i] == '\\' ) ) {
                    b.Append((byte)'\\');
                }
                b.Append(s[i]);
            }
            b.Append((byte)'"');
            return b.ToByteString();
        }
    }
}
