/*
 * Holds the mailboxes and groups of an address field body. Parse tokenizes the text, cuts it at
 * commas outside a group and parses each non-empty piece as a Group or Mailbox parented to this
 * list. The parent links let a change in any item mark this list and its enclosing nodes modified,
 * and Assemble rebuilds the text from the items only then.
 */
using System;
using System.Collections.Generic;
using Elnovik.Base;

namespace Elnovik.Mime {
    /// <summary>
    /// Mailboxes and groups separated by commas, as in To or Cc.
    /// </summary>
    public class AddressList : FieldBody {

        private List<Address> mAddresses = new List<Address>();

        public AddressList()
            : base() {
        }

        /// <summary>
        /// Node's copy constructor leaves Parent unset, so each cloned item is pointed at the new
        /// list; otherwise a change to it would not mark this list modified.
        /// </summary>
        public AddressList(AddressList other) : base(other) {
            foreach ( Address address in other.mAddresses ) {
                Address copy = (Address)address.Clone();
                copy.Parent = this;
                mAddresses.Add(copy);
            }
        }

        public AddressList(ByteString bstr)
            : base(bstr) {
        }

        public override Object Clone() {
            return new AddressList(this);
        }

        public int Count {
            get { return mAddresses.Count; }
        }

        public Address this[int index] {
            get { return mAddresses[index]; }
        }

        public void Add(Address address) {
            address.Parent = this;
            mAddresses.Add(address);
            // Marks this list and, through Node.Modified, its enclosing field, so the next
            // Assemble rebuilds the text.
            Modified = true;
        }

        /// <summary>
        /// Splits at the commas outside a group; an item that reaches a ':' before a comma is a
        /// group and runs on to its ';'. Empty items are skipped.
        /// </summary>
        public override void Parse() {
            mIsModified = false;
            mAddresses.Clear();

            byte[] data = mString.Data;
            int dataBegin = mString.Offset;
            Rfc822Tokenizer tokenizer = new Rfc822Tokenizer(
                data, dataBegin, dataBegin + mString.Length );

            int itemBegin = dataBegin;
            bool isGroup = false;
            bool inGroup = false;
            int tokenType;
            do {
                tokenType = tokenizer.ParseNext();
                // c stays 0 for anything but a special, so a ':' or ',' inside a quoted string or
                // comment never opens a group or ends an item.
                byte c = ( tokenType == 1 ) ? data[tokenizer.TokenBegin] : (byte)0;
                if ( c == ':' ) {
                    isGroup = true;
                    inGroup = true;
                } else if ( c == ';' ) {
                    inGroup = false;
                } else if ( ( tokenType == 0 ) || ( ( c == ',' ) && !inGroup ) ) {
                    ByteString s = mString.Substring(
                        itemBegin - dataBegin,
                        tokenizer.TokenBegin - itemBegin);
                    s = s.Trim();
                    if ( s.Length > 0 ) {
                        Address address = isGroup ? new Group(s) : new Mailbox(s);
                        address.Parent = this;
                        address.Parse();
                        mAddresses.Add(address);
                    }
                    itemBegin = tokenizer.TokenEnd;
                    isGroup = false;
                }
            } while ( tokenType != 0 );
        }

        /// <summary>
        /// When modified, joins the assembled addresses with ", ".
        /// </summary>
        public override void Assemble() {
            if ( mIsModified ) {
                ByteStringBuilder b = new ByteStringBuilder();
                for ( int i = 0; i < mAddresses.Count; i++ ) {
                    mAddresses[i].Assemble();
                    if ( i > 0 ) {
                        b.Append(", ");
                    }
                    b.Append(mAddresses[i].String);
                }
                mString = b.ToByteString();
                mIsModified = false;
            }
        }
    }
}
