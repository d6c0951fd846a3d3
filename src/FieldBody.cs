using System;
using Elnovik.Base;

namespace Elnovik.Mime {
    /// <summary>
    /// The body of an unstructured field such as Subject: its text is kept as it is.
    /// </summary>
    public class FieldBody : Node {

        public FieldBody()
            : base() {
        }

        public FieldBody(FieldBody other) : base(other) {
        }

        public FieldBody(ByteString bstr)
            : base(bstr) {
        }

        public override Object Clone() {
            return new FieldBody(this);
        }

        public override void Parse() {
            mIsModified = false;
        }

        public override void Assemble() {
            mIsModified = false;
        }
    }
}
