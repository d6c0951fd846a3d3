using System;
using System.Collections.Generic;
using System.Linq;
using Elnovik.Base;

namespace Elnovik.Mime {
    /// <summary>
    /// Gives the address fields an AddressList and every other field a FieldBody; names are
    /// compared without regard to case.
    /// </summary>
    public class DefaultFieldBodyFactory : FieldBodyFactory {

        private static readonly HashSet<string> sAddressFields = new HashSet<string>(
            new ByteString[] {
                FieldName.From, FieldName.To, FieldName.Cc, FieldName.Bcc, FieldName.ReplyTo,
                FieldName.Sender, FieldName.ResentFrom, FieldName.ResentTo, FieldName.ResentCc,
                FieldName.ResentBcc, FieldName.ResentReplyTo, FieldName.ResentSender
            }.Select(name => name.ToString()),
            StringComparer.OrdinalIgnoreCase);

        public override FieldBody CreateFieldBody(string fieldName, ByteString fieldBody) {
            if ( sAddressFields.Contains(fieldName) ) {
                return new AddressList(fieldBody);
            }
            return new FieldBody(fieldBody);
        }
    }
}
