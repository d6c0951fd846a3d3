using System;
using Elnovik.Base;

namespace Elnovik.Mime {
    /// <summary>
    /// Picks the type of a field's body from the field's name; the body is not parsed here.
    /// </summary>
    public abstract class FieldBodyFactory {

        public abstract FieldBody CreateFieldBody(string fieldName, ByteString fieldBody);
    }
}
