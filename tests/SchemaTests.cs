using System;
using System.IO;
using System.Text;
using Xunit;

namespace EfdReader.Tests
{
    public class SchemaTests
    {
        /// <summary>
        /// The quoted DocType value is stored without its quotes.
        /// </summary>
        private const string Header = @"declare header {
	EBMLVersion := 1;
	DocType := ""book"";
	DocTypeVersion := 3;
}";

        /// <summary>
        /// In card, 1 is One, + is OneOrMore, * is ZeroOrMore and ? is ZeroOrOne. ordered:NO makes
        /// a container unordered, and Section stays ordered. The parent rule puts Note under
        /// Section, and the level rule puts Tag under Chapter.
        /// </summary>
        private const string Elements = @"define elements {
	Title := 4001 string [ card:1; ]
	Chapter := 4002 container [ card:+; ordered:NO; ] {
		Page := 4003 uint [ card:*; ]
		Section := 4004 container [ card:?; ] {
			Heading := 4005 string [ card:1; ]
		}
	}
	Note := 4006 string [ parent:Section; card:?; ]
	Tag := 4007 binary [ level:1; ]
}";

        [Fact]
        public void ReadDocumentTextBuildsHeaderAndElementTree()
        {
            // The header's "}" is followed directly by "define".
            ElementSchema schema = DocumentLoader.CreateDefault().ReadDocumentText(Header + Elements);

            Assert.Equal(1, schema.GetHeader().GetEbmlVersion());
            Assert.Equal("book", schema.GetHeader().GetDocType());
            Assert.Equal(3, schema.GetHeader().GetDocTypeVersion());
            // The EBML header comes first, then the two top-level definitions; Note and Tag are
            // placed by their rules only.
            ElementDefinition[] top = schema.GetElements();
            // The EBML header definition always comes first among the top-level elements.
            Assert.Equal(new[] { "EBML", "Title", "Chapter" }, Array.ConvertAll(top, d => d.GetName()));
            Assert.Same(Cardinality.One, top[1].GetCardinality());
            ElementDefinition chapter = top[2];
            Assert.Equal(0x4002L, chapter.GetId());
            Assert.Same(ElementType.Container, chapter.GetElementType());
            Assert.Same(Cardinality.OneOrMore, chapter.GetCardinality());
            Assert.False(chapter.IsOrdered());
            // Children placed by rules follow those nested in the block.
            Assert.Equal(new[] { "Page", "Section", "Tag" }, Array.ConvertAll(chapter.GetChildren(), d => d.GetName()));
            Assert.Same(Cardinality.ZeroOrMore, chapter.FindChild("Page").GetCardinality());
            ElementDefinition section = chapter.FindChild("Section");
            Assert.Same(Cardinality.ZeroOrOne, section.GetCardinality());
            Assert.True(section.IsOrdered());
            Assert.Equal(new[] { "Heading", "Note" }, Array.ConvertAll(section.GetChildren(), d => d.GetName()));
            Assert.Equal(0x4005L, schema.GetElementId("Heading"));
        }

        [Fact]
        public void ReadDocumentReadsAStreamWithTheDefineBlockFirst()
        {
            // The define block may come before the header.
            MemoryStream stream = new MemoryStream(Encoding.UTF8.GetBytes(Elements + "\n\n" + Header));

            ElementSchema schema = DocumentLoader.CreateDefault().ReadDocument(stream);

            Assert.Equal(3, schema.GetHeader().GetDocTypeVersion());
            Assert.Same(ElementType.String, schema.GetElement("Note").GetElementType());
        }

        [Fact]
        public void ReadDocumentTextSkipsSizeAndRangeAndTakesUnderscoredParents()
        {
            // The size and range properties are accepted and ignored, and parent names may contain
            // underscores.
            ElementSchema schema = DocumentLoader.CreateDefault().ReadDocumentText(Header + @"
define elements {
	Page_Set := 4001 container [ card:*; size:8; ] {
		Page := 4002 uint [ card:*; range:1; ]
	}
	Note := 4003 string [ parent:Page_Set; card:?; ]
}");

            Assert.Equal(new[] { "Page", "Note" }, Array.ConvertAll(schema.GetElement("Page_Set").GetChildren(), d => d.GetName()));
        }

        [Theory]
        [InlineData("define elements {\n\tTitle := 4001 string [ card:1; ]\n}", "cannot find header declaration")]
        [InlineData(Header + "\ndefine elements {\n\tTitle := 4001 string [ card:2; ]\n}", "property error: unrecognized cardinality 2")]
        [InlineData(Header + "\ndefine elements {\n\tTitle := 4001 string [ card:1; ] {\n\t\tPage := 4003 uint [ card:*; ]\n\t}\n}", "block follows a non container element")]
        public void ReadDocumentTextRejectsBadSchemas(string text, string message)
        {
            Exception error = Assert.Throws<Exception>(() => DocumentLoader.CreateDefault().ReadDocumentText(text));
            Assert.Equal(message, error.Message);
        }

        [Theory]
        [InlineData(CodeKind.Code21, 21)]
        [InlineData(CodeKind.Code23, 23)]
        [InlineData(CodeKind.Code24, 24)]
        [InlineData(CodeKind.Code25, 25)]
        [InlineData(CodeKind.Code26, 26)]
        [InlineData(CodeKind.Code27, 27)]
        public void GetSchemaGivesTheSchemaOfEachVersion(CodeKind kind, int version)
        {
            ElementSchema schema = new EfdSchemaProvider(DocumentLoader.CreateDefault()).GetSchema(kind);

            Assert.Equal(version, schema.GetHeader().GetDocTypeVersion());
            Assert.Equal("efd", schema.GetHeader().GetDocType());
        }

        [Fact]
        public void GetSchemaOfUnsetIsNullAndGetAllSchemasGivesFour()
        {
            EfdSchemaProvider provider = new EfdSchemaProvider(DocumentLoader.CreateDefault());

            // Unset gives null. GetAllSchemas lists only versions 21, 23, 24 and 25, though
            // GetSchema also serves 26 and 27.
            Assert.Null(provider.GetSchema(CodeKind.Unset));
            ElementSchema[] all = provider.GetAllSchemas();
            Assert.Equal(new[] { 21, 23, 24, 25 }, Array.ConvertAll(all, s => s.GetHeader().GetDocTypeVersion()));
        }
    }
}
