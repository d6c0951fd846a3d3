/*
 * Tests how EntityParser splits headers from body and how Field parses, assembles, clones and
 * picks its body type through the shared factory; parallel runs are turned off because one test
 * swaps that factory.
 */
using Elnovik.Base;
using Elnovik.Mime;
using Xunit;

// Field.FieldBodyFactory is shared, and one test replaces it.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class FieldTests {

    private static Field Parsed(string line) {
        Field field = new Field(new ByteString(line));
        field.Parse();
        return field;
    }

    /// <summary>
    /// Covers CRLF and bare LF line ends, an entity that starts with the blank line, one with no
    /// blank line, and empty input.
    /// </summary>
    [Theory]
    [InlineData("From: a@b.com\r\nSubject: Hi\r\n\r\nbody\r\n", "From: a@b.com\r\nSubject: Hi\r\n", "body\r\n")]
    [InlineData("From: a@b.com\nSubject: Hi\n\nbody\n", "From: a@b.com\nSubject: Hi\n", "body\n")]
    [InlineData("\r\nbody", "", "body")]
    [InlineData("From: a@b.com\r\n", "From: a@b.com\r\n", "")]
    [InlineData("", "", "")]
    public void EntityParserSplitsHeadersFromBody(string entity, string headers, string body) {
        EntityParser parser = new EntityParser(new ByteString(entity));
        Assert.Equal(headers, parser.mHeaders.ToString());
        Assert.Equal(body, parser.mBody.ToString());
    }

    [Fact]
    public void ParsePicksBodyTypeByName() {
        // The space before the colon and the trailing space and line end are expected to be gone
        // from name and body.
        Field subject = Parsed("Subject : Hello world \r\n");
        Assert.Equal("Subject", subject.FieldName);
        Assert.Equal(typeof(FieldBody), subject.FieldBody.GetType());
        Assert.Equal("Hello world", subject.FieldBody.String.ToString());

        // Lowercase "to" still gets an AddressList, since the factory's name set ignores case.
        Field to = Parsed("to: a@b.com, c@d.com");
        Assert.Equal(2, Assert.IsType<AddressList>(to.FieldBody).Count);

        // A line with no colon is expected to be all name with an empty body.
        Field keywords = Parsed("Keywords\r\n");
        Assert.Equal("Keywords", keywords.FieldName);
        Assert.Equal(0, keywords.FieldBody.String.Length);
    }

    [Fact]
    public void AssembleRebuildsOnlyModifiedFields() {
        Field field = new Field();
        field.FieldName = FieldName.Subject.ToString();
        field.FieldBody = new FieldBody(new ByteString("Hi"));
        field.Assemble();
        Assert.Equal("Subject: Hi\r\n", field.String.ToString());

        // A parsed field nobody changed keeps its original spacing on Assemble.
        Field parsed = Parsed("Subject :  Hi \r\n");
        parsed.Assemble();
        Assert.Equal("Subject :  Hi \r\n", parsed.String.ToString());

        // With no body set, the expected text still has the colon, a space and the line end.
        Field empty = new Field();
        empty.FieldName = "X-Empty";
        empty.Assemble();
        Assert.Equal("X-Empty: \r\n", empty.String.ToString());
    }

    [Fact]
    public void CloneCopiesTheBody() {
        Field field = Parsed("Subject: Hi\r\n");
        Field copy = (Field)field.Clone();
        Assert.Equal("Subject", copy.FieldName);
        Assert.Equal("Subject: Hi\r\n", copy.String.ToString());
        Assert.NotSame(field.FieldBody, copy.FieldBody);
        // The cloned body must point back at the copy, not at the source field.
        Assert.Same(copy, copy.FieldBody.Parent);
    }

    private class PlainFactory : FieldBodyFactory {
        public override FieldBody CreateFieldBody(string fieldName, ByteString fieldBody) {
            return new FieldBody(fieldBody);
        }
    }

    [Fact]
    public void ReplacedFactoryPicksLaterBodies() {
        FieldBodyFactory original = Field.FieldBodyFactory;
        Field.FieldBodyFactory = new PlainFactory();
        // Restored in finally so later tests see the default factory even if the assertion fails.
        try {
            Assert.Equal(typeof(FieldBody), Parsed("To: a@b.com").FieldBody.GetType());
        } finally {
            Field.FieldBodyFactory = original;
        }
    }
}
