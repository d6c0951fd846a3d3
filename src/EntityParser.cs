/*
 * Splits a raw MIME entity at its first blank line into a header block and a body, both cut from
 * mString with Substring; the constructor runs Parse, so mHeaders and mBody are filled as soon as
 * the object exists.
 */
using Elnovik.Base;

namespace Elnovik.Mime {
    public class EntityParser {
        public const byte LF = 0x0a;
        public const byte CR = 0x0d;

        public ByteString mString;
        public ByteString mHeaders;
        public ByteString mBody;

        public EntityParser(ByteString bstr) {
            mString = bstr;
            Parse();
        }

        public void Parse() {

            int  inputPos, inputEnd;
            int  headersPos, headersEnd;
            int  bodyPos;

            inputPos = 0;
            inputEnd = inputPos + mString.Length;

            int state;

            headersPos = 0;
            headersEnd = 0;
            bodyPos = inputPos;

            // Runs at most once, and every break leaves inputPos at the first body byte; input
            // that opens with LF or CR LF gives empty headers, and empty input gives two empty
            // parts.
            do {
                if ( inputPos >= inputEnd ) {
                    headersEnd = inputEnd - inputPos;
                    break;
                }
                if ( mString[inputPos] == LF ) {
                    ++inputPos;
                    break;
                }
                if ( mString[inputPos] == CR ) {
                    if ( ( inputPos + 1 < inputEnd ) && mString[inputPos+1] == LF ) {
                        inputPos += 2;
                        break;
                    }
                }

                state = 0;

                // A blank line is LF then LF (state 2) or LF then CR LF (state 3); state 1 means
                // input ran out first, and a LF followed by any other byte just keeps scanning.
                while ( true ) {
                    if ( inputPos >= inputEnd ) {
                        state = 1;
                        break;
                    }
                    byte b = mString[inputPos++];
                    if ( b == LF ) {
                        if ( inputPos >= inputEnd ) {
                            state = 1;
                            break;
                        }
                        b = mString[inputPos++];
                        if ( b == LF ) {
                            state = 2;
                            break;
                        }
                        if ( b == CR ) {
                            if ( inputPos >= inputEnd ) {
                                state = 1;
                                break;
                            }
                            b = mString[inputPos];
                            if ( b == LF ) {
                                state = 3;
                                break;
                            }
                        }
                    }
                }

                // headersEnd serves as a length because headersPos is 0. For 'A: b\r\n\r\nX',
                // state 3 is reached with inputPos 7, so the headers 'A: b\r\n' take 6 bytes and
                // the body starts at 8; state 1 makes the whole input the headers and leaves the
                // body empty.
                switch ( state ) {
                  case 1:
                    headersEnd = inputEnd - headersPos;
                    break;
                  case 2:
                    headersEnd = inputPos - 1;
                    break;
                  case 3:
                    headersEnd = inputPos - 1;
                    inputPos++;
                    break;

                }
            } while ( false );

            bodyPos = inputPos;
            int bodyLength = inputEnd - bodyPos;


            mHeaders = mString.Substring(headersPos, headersEnd);
            mBody = mString.Substring(bodyPos, bodyLength);

        }
    }
}
