/*
 * Decodes the file as Latin-1 so each byte becomes one char, hands it to EntityParser, and cuts
 * its mHeaders into fields that are parsed one at a time; address bodies go on to PrintAddresses.
 * The group is then filled with two mailboxes and added to a new field's body, and that field is
 * assembled before its text is read.
 */
using System;
using System.IO;
using System.Text;
using Elnovik.Base;
using Elnovik.Mime;

// Splits the message named by the one argument, prints its header fields and the body's length,
// then builds and prints a To field holding a group.
class Program {

    static void Main(string[] args) {
        ByteString message = new ByteString(File.ReadAllText(args[0], Encoding.Latin1));
        EntityParser parser = new EntityParser(message);

        // A field runs to the line end that is not followed by a space or tab.
        ByteString headers = parser.mHeaders;
        int fieldStart = 0;
        for ( int i = 0; i < headers.Length; i++ ) {
            // Testing the last index first keeps headers[i + 1] in range and closes the final
            // field even without a line end; in "A: x\n B\nC: y" the first cut is at index 7,
            // since index 4 is followed by a space.
            if ( ( i + 1 == headers.Length )
                 || ( ( headers[i] == '\n' ) && ( headers[i + 1] != ' ' ) && ( headers[i + 1] != '\t' ) ) ) {
                // The length i + 1 - fieldStart keeps the line end in the field.
                Field field = new Field(headers.Substring(fieldStart, i + 1 - fieldStart));
                field.Parse();
                Console.WriteLine(field.FieldName + " (" + field.FieldBody.GetType().Name + "): "
                                  + field.FieldBody.String);
                if ( field.FieldBody is AddressList list ) {
                    PrintAddresses(list, "  ");
                }
                fieldStart = i + 1;
            }
        }
        Console.WriteLine("Body: " + parser.mBody.Length + " bytes");

        Group group = new Group();
        group.GroupName = "Team";
        group.AddressList.Add(new Mailbox(new ByteString("ann@example.com")));
        group.AddressList.Add(new Mailbox(new ByteString("Bob <bob@example.org>")));
        Field to = new Field();
        to.FieldName = FieldName.To.ToString();
        ((AddressList)to.FieldBody).Add(group);
        to.Assemble();
        Console.Write("Built: " + to.String);
    }

    static void PrintAddresses(AddressList list, string indent) {
        for ( int i = 0; i < list.Count; i++ ) {
            Address address = list[i];
            if ( address is Group group ) {
                Console.WriteLine(indent + "Group \"" + group.GroupName + "\" valid=" + group.IsValid);
                // Members of a group print one level deeper.
                PrintAddresses(group.AddressList, indent + "  ");
            } else {
                Console.WriteLine(indent + address.GetType().Name + " " + address.String
                                  + " valid=" + address.IsValid);
            }
        }
    }
}
