/*
 * Exercises Group, Mailbox, AddressList and Rfc822Tokenizer with xUnit: what parsing yields and
 * whether it is valid, how a group assembles with quoting and folding, how a change inside a group
 * reaches its field, how deep Clone copies and which type codes the tokenizer returns.
 */
using Elnovik.Base;
using Elnovik.Mime;
using Xunit;

public class AddressTests {

    private static Group ParsedGroup(string text) {
        Group group = new Group(new ByteString(text));
        group.Parse();
        return group;
    }

    private static AddressList ParsedTo(string value) {
        // Wrapping the value in a To field makes the default factory give it an AddressList body.
        Field field = new Field(new ByteString("To: " + value + "\r\n"));
        field.Parse();
        return (AddressList)field.FieldBody;
    }

    [Fact]
    public void GroupParsesNameAndAddresses() {
        Group group = ParsedGroup("Team: a@b.com, Jo <jo@c.org>;");
        Assert.Equal("Team", group.GroupName);
        Assert.True(group.IsValid);
        Assert.Equal(2, group.AddressList.Count);
        Assert.Equal("Jo <jo@c.org>", group.AddressList[1].String.ToString());
        Assert.True(Assert.IsType<Mailbox>(group.AddressList[0]).IsValid);
        Assert.True(Assert.IsType<Mailbox>(group.AddressList[1]).IsValid);

        // The comma sits inside one quoted-string token, so it does not split the item, and the
        // expected name comes back without quotes.
        Assert.Equal("North, Team", ParsedGroup("\"North, Team\": a@b.com;").GroupName);

        Group empty = ParsedGroup("Undisclosed recipients:;");
        Assert.True(empty.IsValid);
        Assert.Equal(0, empty.AddressList.Count);
    }

    /// <summary>
    /// The cases lack the closing ';', lack a name, or open a quoted string that the tokenizer runs
    /// to the end, swallowing the ';'; each is expected to leave the name and the list empty.
    /// </summary>
    [Theory]
    [InlineData("Team: a@b.com")]
    [InlineData(": a@b.com;")]
    [InlineData("Team: \"a@b.com;")]
    public void GroupWithoutNameOrEndIsInvalid(string text) {
        Group group = ParsedGroup(text);
        Assert.False(group.IsValid);
        Assert.Equal("", group.GroupName);
        Assert.Equal(0, group.AddressList.Count);
    }

    [Fact]
    public void GroupAssemblesQuotedAndFolded() {
        Group group = new Group();
        group.GroupName = "Team";
        group.AddressList.Add(new Mailbox(new ByteString("a@b.com")));
        group.AddressList.Add(new Mailbox(new ByteString("c@d.com")));
        group.Assemble();
        Assert.Equal("Team: a@b.com, c@d.com;", group.String.ToString());

        // ':' is not an atom character, so the expected name comes back quoted.
        group.GroupName = "Team: North";
        group.Assemble();
        Assert.Equal("\"Team: North\": a@b.com, c@d.com;", group.String.ToString());

        Group large = new Group();
        large.GroupName = "Everyone";
        // Twenty addresses of about 22 bytes each run far past 76, forcing folds; the reparse
        // checks that the inserted line ends are skipped as whitespace.
        for ( int i = 0; i < 20; i++ ) {
            large.AddressList.Add(new Mailbox(new ByteString("person" + i + "@example.com")));
        }
        large.Assemble();
        string[] lines = large.String.ToString().Split("\r\n");
        Assert.True(lines.Length > 1);
        Assert.All(lines, line => Assert.True(line.Length <= 76));
        Group reparsed = ParsedGroup(large.String.ToString());
        Assert.Equal(20, reparsed.AddressList.Count);
        Assert.Equal("person19@example.com", reparsed.AddressList[19].String.ToString());

        Group unnamed = new Group();
        unnamed.AddressList.Add(new Mailbox(new ByteString("a@b.com")));
        unnamed.Assemble();
        Assert.Equal(0, unnamed.String.Length);
        Assert.False(unnamed.IsValid);
    }

    [Fact]
    public void AddressListSplitsGroupsAndMailboxes() {
        AddressList list = ParsedTo("Team: a@b.com, c@d.com;, e@f.org");
        Assert.Equal(2, list.Count);
        Assert.Equal(2, Assert.IsType<Group>(list[0]).AddressList.Count);
        Assert.Equal("e@f.org", Assert.IsType<Mailbox>(list[1]).String.ToString());

        // The empty items between and after the commas are skipped, leaving 2.
        Assert.Equal(2, ParsedTo("a@b.com,, c@d.com,").Count);
    }

    [Theory]
    [InlineData("a@b.com", true)]
    [InlineData("\"Jo J\".x@[10.0.0.1]", true)]
    [InlineData("Jo (the boss (really)) <jo@c.org>", true)]
    [InlineData("a@", false)]
    [InlineData("<a@b.com", false)]
    [InlineData("Jo <jo@c.org> x", false)]
    [InlineData("@b.com", false)]
    public void MailboxValidity(string text, bool valid) {
        AddressList list = ParsedTo(text);
        Assert.Equal(valid, Assert.IsType<Mailbox>(list[0]).IsValid);
    }

    [Fact]
    public void ChangedGroupReassemblesItsField() {
        // Renaming the first group should mark it, the list and the field modified, so Assemble
        // rebuilds the line while the mailbox keeps its text.
        Field field = new Field(new ByteString("To: Team: a@b.com;, e@f.org\r\n"));
        field.Parse();
        ((Group)((AddressList)field.FieldBody)[0]).GroupName = "Crew";
        field.Assemble();
        Assert.Equal("To: Crew: a@b.com;, e@f.org\r\n", field.String.ToString());
    }

    [Fact]
    public void CloneCopiesTheGroupList() {
        Group group = ParsedGroup("Team: a@b.com;");
        Group copy = (Group)group.Clone();
        Assert.Equal("Team", copy.GroupName);
        Assert.NotSame(group.AddressList, copy.AddressList);
        Assert.Equal(1, copy.AddressList.Count);
        Assert.NotSame(group.AddressList[0], copy.AddressList[0]);
    }

    [Fact]
    public void TokenizerReadsDelimitedTokens() {
        // Holds a nested comment with an escaped ')', a quoted string with escaped quotes, a
        // domain literal and a quoted string left open; the last comes back as 32 and runs to the
        // end, after which ParseNext keeps returning 0.
        byte[] data = new ByteString("(a (b) \\) c) \"Jo \\\"J\\\"\" [1.2] \"open").Data;
        Rfc822Tokenizer tokenizer = new Rfc822Tokenizer(data, 0, data.Length);
        Assert.Equal(4, tokenizer.ParseNext());
        Assert.Equal(8, tokenizer.ParseNext());
        ByteStringBuilder b = new ByteStringBuilder();
        Rfc822Tokenizer.AppendDelimited(b, data, tokenizer.TokenBegin, tokenizer.TokenEnd, true);
        Assert.Equal("Jo \"J\"", b.ToString());
        Assert.Equal(16, tokenizer.ParseNext());
        Assert.Equal(32, tokenizer.ParseNext());
        Assert.Equal(data.Length, tokenizer.TokenEnd);
        Assert.Equal(0, tokenizer.ParseNext());
        Assert.Equal(0, tokenizer.ParseNext());
    }
}
