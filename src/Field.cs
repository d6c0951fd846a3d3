/*
 * Parse splits one header field at its first colon into a name and a trimmed value, then has the
 * shared static FieldBodyFactory build a FieldBody from both, with this field as its Parent, and
 * parses it. Assemble rebuilds 'name: body' plus TextUtil.EOL only when Modified is set, which
 * both setters do.
 */
using System;
using Elnovik.Base;

namespace Elnovik.Mime {
    public class Field : Node {

        private string mFieldName;
        private FieldBody mFieldBody;

        public Field()
            : base() {
            mFieldName = "";
            mFieldBody = null;
        }

        /// <summary>
        /// Gives the copy a cloned body reparented to it instead of the original's body.
        /// </summary>
        public Field(Field other) : base(other) {
            mFieldName = other.mFieldName;
            mFieldBody = null;
            if ( other.mFieldBody != null ) {
                mFieldBody = (FieldBody)other.mFieldBody.Clone();
                mFieldBody.Parent = this;
            }
        }

        public Field(ByteString bstr)
            : base(bstr) {
            mFieldName = "";
            mFieldBody = null;
        }

        public override Object Clone() {
            return new Field(this);
        }

        public override void Parse() {
            mIsModified = false;
            mFieldName = "";
            mFieldBody = null;

            byte[] data = mString.Data;
            int dataBegin = mString.Offset;
            int dataEnd = dataBegin + mString.Length;

            int inputPos = dataBegin;
            int fieldNameStart = inputPos;
            int fieldNameEnd = dataEnd;
            // Without a colon, fieldNameEnd stays at dataEnd, the whole string becomes the name
            // and the value is empty.
            while ( inputPos < dataEnd ) {
                byte b = data[inputPos];
                if ( b == ':' ) {
                    fieldNameEnd = inputPos;
                    inputPos++;
                    break;
                }
                inputPos++;
            }
            // Trims bytes that TextUtil.IsSpace accepts from the end of the name and leaves
            // fieldNameEnd exclusive. For 'Subject : Hi', if a blank counts as space, the colon at
            // 8 yields end 7 and the name 'Subject', and the value below becomes 'Hi'.
            fieldNameEnd--;
            while ( ( fieldNameEnd >= fieldNameStart ) && TextUtil.IsSpace(data[fieldNameEnd]) ) {
                fieldNameEnd--;
            }
            fieldNameEnd++;

            mFieldName = System.Text.Encoding.ASCII.GetString(data, fieldNameStart, fieldNameEnd - fieldNameStart);

            while ( inputPos < dataEnd && TextUtil.IsSpace(data[inputPos]) ) {
                inputPos++;
            }
            int fieldBodyStart = inputPos;
            int fieldBodyEnd = dataEnd - 1;
            while ( fieldBodyEnd >= fieldBodyStart && TextUtil.IsSpace(data[fieldBodyEnd]) ) {
                fieldBodyEnd--;
            }
            fieldBodyEnd++;
            // Subtracting dataBegin makes the start relative to mString.
            ByteString value = mString.Substring(fieldBodyStart - dataBegin, fieldBodyEnd - fieldBodyStart);

            mFieldBody = FieldBodyFactory.CreateFieldBody(mFieldName, value);
            mFieldBody.Parent = this;
            mFieldBody.Parse();
        }

        public override void Assemble() {
            // Going through the FieldBody property creates an empty body first if none exists.
            if ( Modified ) {
                FieldBody.Assemble();
                ByteStringBuilder b = new ByteStringBuilder();
                b.Append(mFieldName);
                b.Append(": ");
                b.Append(mFieldBody.String);
                b.Append(TextUtil.EOL);
                mString = b.ToByteString();
                Modified = false;
            }
        }

        public string FieldName {
            get { return mFieldName; }
            set {
                mFieldName = value;
                Modified = true;
            }
        }

        public FieldBody FieldBody {
            get {
                if ( mFieldBody == null ) {
                    mFieldBody = FieldBodyFactory.CreateFieldBody(mFieldName, ByteString.Empty);
                    mFieldBody.Parent = this;
                }
                return mFieldBody;
            }
            // Null is accepted; the getter then makes a fresh empty body.
            set {
                if ( value != null ) {
                    value.Parent = this;
                }
                mFieldBody = value;
                Modified = true;
            }
        }

        /// <summary>
        /// Shared by every Field; replacing it changes what later Parse calls and lazy FieldBody
        /// reads create.
        /// </summary>
        public static FieldBodyFactory FieldBodyFactory {
            get { return sFieldBodyFactory; }
            set { sFieldBodyFactory = value; }
        }
        private static FieldBodyFactory sFieldBodyFactory = new DefaultFieldBodyFactory();

    }
}
