/*
 * Tests that build EBML headers through the element factory, write each to a temporary file, and
 * check how EfdVersionDetector and EfdHeaderReader handle that file. Each test writes one header
 * through Write or WriteHeader and then hands the path to the code under test. xUnit creates a new
 * instance for each test, so every test gets its own file, and Dispose deletes it.
 */
using System;
using System.IO;
using System.Text;
using Xunit;

namespace EfdReader.Tests
{
    public class VersionDetectorTests : IDisposable
    {
        /// <summary>
        /// Root header definition shared by all tests; DocType and Number look up its child
        /// definitions by name.
        /// </summary>
        private static readonly ElementDefinition Ebml = new EbmlHeaderDefinition().GetRootElements()[0];

        private readonly ElementFactory factory = new ElementFactory(new ChangeLog());

        /// <summary>
        /// GetTempFileName already creates an empty file, so Write only replaces its content.
        /// </summary>
        private readonly string path = Path.GetTempFileName();

        public void Dispose()
        {
            File.Delete(this.path);
        }

        private IDecodedItem DocType(string value)
        {
            return this.factory.CreateElement(Ebml.FindChild("DocType"), Encoding.UTF8.GetBytes(value));
        }

        private IDecodedItem Number(string name, long value)
        {
            return this.factory.CreateIntegerElement(Ebml.FindChild(name), value);
        }

        /// <summary>
        /// Writes the element to the test's file and returns its path.
        /// </summary>
        private string Write(IDecodedItem element)
        {
            // File.Create truncates, so each call in a test overwrites the file written by the
            // previous call.
            using (FileStream stream = File.Create(this.path))
            {
                element.WriteTo(stream);
            }
            return this.path;
        }

        private string WriteHeader(params IDecodedItem[] children)
        {
            return Write(this.factory.CreateContainer(Ebml, children));
        }

        /// <summary>
        /// "EFD" mapping to Code25 means the DocType check ignores case; version 22 yields Unset
        /// instead of an error.
        /// </summary>
        [Theory]
        [InlineData("efd", 21L, CodeKind.Code21)]
        [InlineData("efd", 27L, CodeKind.Code27)]
        [InlineData("EFD", 25L, CodeKind.Code25)]
        [InlineData("efd", 22L, CodeKind.Unset)]
        public void DetectMapsDocTypeVersionToCodeKind(string docType, long version, CodeKind expected)
        {
            string file = WriteHeader(DocType(docType), Number("DocTypeVersion", version));

            Assert.Equal(expected, new EfdVersionDetector().Detect(file));
        }

        [Fact]
        public void DetectRefusesAnotherDocType()
        {
            string file = WriteHeader(DocType("webm"), Number("DocTypeVersion", 25L));

            // Assert.Throws matches the exact type, so a subclass of Exception would fail this
            // test.
            Exception error = Assert.Throws<Exception>(() => new EfdVersionDetector().Detect(file));
            Assert.Equal("invalid efd file: DocType does not signify EFD file type", error.Message);
        }

        [Fact]
        public void DetectRefusesFilesThatAreNoEfdHeader()
        {
            string[] cases = { "no EBML id", "no DocType", "a child that is no header field" };
            // In order: a lone string element whose id is not the EBML id, a header without
            // DocType, and a header with an unknown child id.
            Func<string>[] writers =
            {
                () => Write(this.factory.CreateStringElement(new ElementDefinition("Title", 0x4001L, ElementType.String), "efd")),
                () => WriteHeader(Number("DocTypeVersion", 25L)),
                () => WriteHeader(DocType("efd"), new UnknownElement(0x4001L, new byte[] { 1 })),
            };
            for (int i = 0; i < writers.Length; i++)
            {
                string file = writers[i]();
                Exception error = Assert.Throws<Exception>(() => new EfdVersionDetector().Detect(file));
                // Only the prefix is checked; the case name in the failure text shows which writer
                // broke.
                Assert.True(error.Message.StartsWith("invalid efd file: "), cases[i] + ": " + error.Message);
            }
        }

        [Fact]
        public void ReadHeaderReadsAllSevenFields()
        {
            // Every number is distinct, so a getter that returns the wrong field fails the
            // comparison below.
            string file = WriteHeader(Number("EBMLVersion", 2L), Number("EBMLReadVersion", 3L), Number("EBMLMaxIDWidth", 5L), Number("EBMLMaxSizeWidth", 6L), DocType("efd"), Number("DocTypeVersion", 26L), Number("DocTypeReadVersion", 24L));

            EfdHeader header = new EfdHeaderReader().ReadHeader(file);

            Assert.Equal("efd", Encoding.UTF8.GetString(header.GetDocType()));
            Assert.Equal(new[] { 2L, 3L, 5L, 6L, 26L, 24L }, new[] { header.GetEbmlVersion(), header.GetEbmlReadVersion(), header.GetEbmlMaxIdWidth(), header.GetEbmlMaxSizeWidth(), header.GetDocTypeVersion(), header.GetDocTypeReadVersion() });
        }
    }
}
