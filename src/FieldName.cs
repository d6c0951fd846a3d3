/*
 * Supplies the standard message and MIME header field names as static readonly ByteString
 * constants, each built once when the class is initialized and never reassigned.
 */
using System;
using System.IO;
using System.Text;
using Elnovik.Base;

namespace Elnovik.Mime {
    public class FieldName {

        /// <summary>
        /// Private, so no instance can be made outside the class; it serves only as a holder of
        /// these static fields.
        /// </summary>
        private FieldName() {
        }

        /// <summary>
        /// Core message header names, with the Resent- forms grouped together; the strings keep the
        /// exact mixed case shown, as in 'Message-ID' and 'In-Reply-To'.
        /// </summary>
        public static readonly ByteString Bcc = new ByteString("Bcc");
        public static readonly ByteString Cc = new ByteString("Cc");
        public static readonly ByteString Comments = new ByteString("Comments");
        public static readonly ByteString Date = new ByteString("Date");
        public static readonly ByteString From = new ByteString("From");
        public static readonly ByteString InReplyTo = new ByteString("In-Reply-To");
        public static readonly ByteString Keywords = new ByteString("Keywords");
        public static readonly ByteString MessageID = new ByteString("Message-ID");
        public static readonly ByteString Received = new ByteString("Received");
        public static readonly ByteString References = new ByteString("References");
        public static readonly ByteString ReplyTo = new ByteString("Reply-To");
        public static readonly ByteString ResentBcc = new ByteString("Resent-Bcc");
        public static readonly ByteString ResentCc = new ByteString("Resent-Cc");
        public static readonly ByteString ResentDate = new ByteString("Resent-Date");
        public static readonly ByteString ResentFrom = new ByteString("Resent-From");
        public static readonly ByteString ResentMessageID = new ByteString("Resent-Message-ID");
        public static readonly ByteString ResentReplyTo = new ByteString("Resent-Reply-To");
        public static readonly ByteString ResentSender = new ByteString("Resent-Sender");
        public static readonly ByteString ResentTo = new ByteString("Resent-To");
        public static readonly ByteString ReturnPath = new ByteString("Return-Path");
        public static readonly ByteString Sender = new ByteString("Sender");
        public static readonly ByteString Subject = new ByteString("Subject");
        public static readonly ByteString To = new ByteString("To");
        /// <summary>
        /// MIME entity header names; 'MIME-Version' is the one whose first word is all capitals.
        /// </summary>
        public static readonly ByteString ContentDescription = new ByteString("Content-Description");
        public static readonly ByteString ContentID = new ByteString("Content-ID");
        public static readonly ByteString ContentTransferEncoding = new ByteString("Content-Transfer-Encoding");
        public static readonly ByteString ContentType = new ByteString("Content-Type");
        public static readonly ByteString ContentLanguage = new ByteString("Content-Language");
        public static readonly ByteString MimeVersion = new ByteString("MIME-Version");
        public static readonly ByteString ContentDisposition = new ByteString("Content-Disposition");
    }
}
