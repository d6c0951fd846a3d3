/*
 * Reads and rebuilds a group address: a display name, a colon, an address list and a closing
 * semicolon. Parse walks one Rfc822Tokenizer token stream in two loops. The first collects the
 * name up to the colon, the second finds the semicolon, and the bytes between go to a new child
 * AddressList. Assemble reverses this as 'name: list;'.
 */
using System;
using Elnovik.Base;

namespace Elnovik.Mime {
    public class Group : Address {

        private string mGroupName;
        private AddressList mAddressList;

        public Group()
            : base() {
            mGroupName = "";
            mAddressList = new AddressList();
            mAddressList.Parent = this;
        }

        /// <summary>
        /// Takes a clone of the address list rather than sharing it, reparented to the new group.
        /// </summary>
        public Group(Group other) : base(other) {
            mGroupName = other.mGroupName;
            mAddressList = (AddressList)other.mAddressList.Clone();
            mAddressList.Parent = this;
        }

        public Group(ByteString bstr)
            : base(bstr) {
            mGroupName = "";
            mAddressList = new AddressList();
            mAddressList.Parent = this;
        }

        public override Object Clone() {
            return new Group(this);
        }

        /// <summary>
        /// Resets first, so any failure leaves an empty name, an empty child list and mIsValid
        /// false.
        /// </summary>
        public override void Parse() {
            mIsModified = false;
            mText = ByteString.Empty;
            mIsValid = false;
            mGroupName = "";

            ByteStringBuilder b = new ByteStringBuilder();
            byte[] data = mString.Data;
            int dataBegin = mString.Offset;
            int dataEnd = dataBegin + mString.Length;
            Rfc822Tokenizer tokenizer = new Rfc822Tokenizer(
                data, dataBegin, dataEnd );

            // 0 while reading the name, 2 after the colon, 3 once ';' is found, 4 on failure.
            int state = 0;

            int tokenType = tokenizer.ParseNext();
            int begin = tokenizer.TokenBegin;

            // Type 8 and type 2 tokens join the name, each after the first preceded by one blank.
            // Type 4 is skipped, and a type-1 token other than ':' or any other type fails.
            while ( state == 0 ) {
                switch ( tokenType ) {
                  case 1:
                    byte c = data[begin];
                    if ( c == ':' ) {
                        state = 2;
                    } else {
                        state = 4;
                    }
                    break;
                  case 8:
                    {
                        int end = tokenizer.TokenEnd;
                        if ( b.Length > 0 ) {
                            b.Append((byte)' ');
                        }
                        Rfc822Tokenizer.AppendDelimited(b, data, begin, end, true);
                    }
                    break;
                  case 2:
                    {
                        int end = tokenizer.TokenEnd;
                        if ( b.Length > 0 ) {
                            b.Append((byte)' ');
                        }
                        b.Append(data, begin, end - begin);
                    }
                    break;
                  case 4:
                    break;
                  default:
                    state = 4;
                    break;
                }
                // Fetched even when the state changes, so afterwards begin is the start of the
                // token after the colon.
                tokenType = tokenizer.ParseNext();
                begin = tokenizer.TokenBegin;
            }

            int addressListStart = begin;
            int addressListEnd = addressListStart;
            // Only a type-1 ';' ends the list, and types 0 and 32 fail; every other token is
            // passed over. A ';' right after the colon gives an empty span.
            while ( state == 2 ) {
                switch ( tokenType ) {
                  case 1:
                    {
                        byte c = data[begin];
                        if ( c == ';' ) {
                            addressListEnd = tokenizer.TokenBegin;
                            state = 3;
                        }
                    }
                    break;

                  case 0:
                  case 32:
                    state = 4;
                    break;
                }
                tokenType = tokenizer.ParseNext();
                begin = tokenizer.TokenBegin;
            }
            // Needs both the ';' and a non-empty name; the span is trimmed before the new
            // AddressList parses it.
            if ( (state == 3) && ( b.Length > 0 ) ) {
                ByteString s = mString.Substring(
                    addressListStart - dataBegin,
                    addressListEnd - addressListStart);
                s = s.Trim();

                mAddressList = new AddressList(s);
                mAddressList.Parent = this;
                mAddressList.Parse();

                mGroupName = b.ToString();

                mIsValid = true;
            } else {
                mAddressList = new AddressList();
                mAddressList.Parent = this;
            }
        }

        public override void Assemble() {
            // With an empty name, mString stays empty, the group turns invalid and mIsModified
            // stays set, so a later call tries again. For the name 'Team', which needs no quoting,
            // and a list whose String is 'a@b', the text is 'Team: a@b;' before MaybeFold.
            if ( mIsModified ) {
                mString = ByteString.Empty;
                mText = null;
                if ( mGroupName.Length > 0 ) {
                    mAddressList.Assemble();

                    ByteString displayName = new ByteString(mGroupName);
                    displayName = Rfc822Tokenizer.QuoteIfNecessary(displayName);

                    ByteStringBuilder b = new ByteStringBuilder();
                    b.Append(displayName);
                    b.Append((byte)':');
                    b.Append((byte)' ');
                    b.Append(mAddressList.String);
                    b.Append((byte)';');
                    mText = b.ToByteString();
                    mString = mText;
                    MaybeFold();
                    mIsModified = false;
                    mIsValid = true;
                } else {
                    mIsValid = false;
                }
            }
        }

        public string GroupName {
            get { return mGroupName; }
            set {
                mGroupName = value;
                Modified = true;
            }
        }

        /// <summary>
        /// Get-only, but Parse replaces the list object, so a reference held across Parse no longer
        /// belongs to this group.
        /// </summary>
        public AddressList AddressList {
            get { return mAddressList; }
        }
    }
}
