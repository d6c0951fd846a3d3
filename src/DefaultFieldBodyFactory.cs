using System;
using Elnovik.Base;

namespace Elnovik.Mime {
    /// <summary>
    /// Gives the address fields an AddressList and every other field a FieldBody; names are
    /// compared without regard to case.
    /// </summary>
    public class DefaultFieldBodyFactory : FieldBodyFactory {

        private static readonly ByteString[] sAddressFields = {
            FieldName.From, FieldName.To, FieldName.Cc, FieldName.Bcc, FieldName.ReplyTo,
            FieldName.Sender, FieldName.ResentFrom, FieldName.ResentTo, FieldName.ResentCc,
            FieldName.ResentBcc, FieldName.ResentReplyTo, FieldName.ResentSender
        };

        public override FieldBody CreateFieldBody(string fieldName, ByteString fieldBody) {
            foreach ( ByteString name in sAddressFields ) {
                if ( string.Equals(name.ToString(), fieldName, StringComparison.OrdinalIgnoreCase) ) {
                    return new AddressList(fieldBody);
                }
            }
            return new FieldBody(fieldBody);
        }
    }
}
