using System;
using Elnovik.Base;

namespace Elnovik.Mime {
    /// <summary>
    /// Base of a field and of every field body: its text, whether it changed since it was parsed
    /// or assembled, and the node that holds it.
    /// </summary>
    public abstract class Node {

        protected ByteString mString;
        protected bool mIsModified;
        private Node mParent;

        public Node() {
            mString = ByteString.Empty;
        }

        /// <summary>
        /// Copies the text and the modified flag; the copy has no parent.
        /// </summary>
        public Node(Node other) {
            mString = other.mString;
            mIsModified = other.mIsModified;
        }

        public Node(ByteString bstr) {
            mString = bstr;
        }

        public abstract Object Clone();

        public abstract void Parse();

        public abstract void Assemble();

        public ByteString String {
            get { return mString; }
        }

        public Node Parent {
            get { return mParent; }
            set { mParent = value; }
        }

        /// <summary>
        /// Setting it true marks the parents too, so an enclosing field reassembles when something
        /// inside its body changed.
        /// </summary>
        public bool Modified {
            get { return mIsModified; }
            set {
                mIsModified = value;
                if ( value && ( mParent != null ) ) {
                    mParent.Modified = true;
                }
            }
        }
    }
}
