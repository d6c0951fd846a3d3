using System;
using System.Text;
using System.Text.RegularExpressions;
using Elnovik.Base;

namespace Elnovik.Mime {
    /// <summary>
    /// A single mailbox: an addr-spec, or a phrase followed by an addr-spec in angle brackets.
    /// </summary>
    public class Mailbox : Address {

        // Parse spells the tokens as letters (a atom, q quoted string, d domain literal, e error)
        // and specials as themselves, comments left out, and matches that against the syntax.
        private const string AddrSpec = @"[aq](\.[aq])*@[ad](\.[ad])*";
        private static readonly Regex sSyntax = new Regex("^(" + AddrSpec + "|[aq]*<" + AddrSpec + ">)$");

        public Mailbox()
            : base() {
        }

        public Mailbox(Mailbox other) : base(other) {
        }

        public Mailbox(ByteString bstr)
            : base(bstr) {
        }

        public override Object Clone() {
            return new Mailbox(this);
        }

        public override void Parse() {
            mIsModified = false;
            byte[] data = mString.Data;
            Rfc822Tokenizer tokenizer = new Rfc822Tokenizer(
                data, mString.Offset, mString.Offset + mString.Length );
            StringBuilder shape = new StringBuilder();
            int tokenType;
            while ( ( tokenType = tokenizer.ParseNext() ) != 0 ) {
                switch ( tokenType ) {
                  case 1:
                    shape.Append((char)data[tokenizer.TokenBegin]);
                    break;
                  case 2:
                    shape.Append('a');
                    break;
                  case 4:
                    break;
                  case 8:
                    shape.Append('q');
                    break;
                  case 16:
                    shape.Append('d');
                    break;
                  default:
                    shape.Append('e');
                    break;
                }
            }
            mIsValid = sSyntax.IsMatch(shape.ToString());
        }

        public override void Assemble() {
            mIsModified = false;
        }
    }
}
