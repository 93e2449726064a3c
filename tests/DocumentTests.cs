using System;
using System.IO;
using System.Text;
using Xunit;

namespace EfdReader.Tests
{
    public class DocumentTests
    {
        /// <summary>
        /// A single Code25 schema is shared by all tests. The log and the document are fresh per
        /// test, because xUnit makes a new instance for each.
        /// </summary>
        private static readonly ElementSchema Schema = new EfdSchemaProvider(DocumentLoader.CreateDefault()).GetSchema(CodeKind.Code25);

        private readonly ChangeLog log = new ChangeLog();

        private readonly DocumentContext document;

        public DocumentTests()
        {
            this.document = new DocumentContext(new IDecodedItem[0], Schema, this.log);
        }

        /// <summary>
        /// The name must exist in the schema, and the bytes are the raw payload.
        /// </summary>
        private IDecodedItem Make(string name, params byte[] data)
        {
            return new ElementFactory(this.log).CreateElement(Schema.GetElement(name), data);
        }

        /// <summary>
        /// Children are added through InsertChild, so each one is logged as an insert.
        /// </summary>
        private ContainerElement Container(string name, params IDecodedItem[] children)
        {
            ContainerElement container = (ContainerElement)Make(name);
            foreach (IDecodedItem child in children)
            {
                container.InsertChild(child);
            }
            return container;
        }

        private static string[] Names(IDecodedItem[] items)
        {
            // String elements also show their value, so repeated names such as MinimumVersion:1
            // and MinimumVersion:2 can be told apart.
            return Array.ConvertAll(items, item => item.GetName() + (item is StringElement ? ":" + ((StringElement)item).GetString() : ""));
        }

        [Fact]
        public void InsertChildKeepsTheOrderedRootInSchemaOrder()
        {
            ContainerElement root = this.document.GetRoot();
            root.InsertChild(Make("Comment", (byte)'b'));
            root.InsertChild(Make("FileSignature"));
            root.InsertChild(Make("MinimumVersion", (byte)'1'));
            root.InsertChild(Make("Comment", (byte)'c'));
            root.InsertChild(Make("MinimumVersion", (byte)'2'));

            // The root is ordered: children sort by schema position, and same-named ones keep
            // insertion order. InsertChild returns the new child's index: Description lands after
            // FileSignature and the two MinimumVersion, at 3.
            Assert.Equal(3, root.InsertChild(Make("Description", (byte)'d')));

            Assert.Equal(new[] { "FileSignature", "MinimumVersion:1", "MinimumVersion:2", "Description:d", "Comment:b", "Comment:c" }, Names(root.GetChildren()));
        }

        [Fact]
        public void InsertChildAppendsToAnUnorderedContainerAndRefusesUnknownIds()
        {
            // Microprocessor is unordered, so its children stay in insertion order.
            ContainerElement microprocessor = Container("Microprocessor", Make("ECUVariant", 1), Make("CANRequestFrame", 2));

            Assert.Equal(new[] { "ECUVariant", "CANRequestFrame" }, Names(microprocessor.GetChildren()));
            // An unknown id cannot be inserted into the root. The message names it "~unknown~".
            Exception error = Assert.Throws<Exception>(() => this.document.GetRoot().InsertChild(new UnknownElement(0x4242L, new byte[0])));
            Assert.Equal("could not find ~unknown~ element in DTD", error.Message);
            // ECUVariant is not allowed directly under the root.
            Assert.Throws<Exception>(() => this.document.GetRoot().InsertChild(Make("ECUVariant", 1)));
        }

        [Fact]
        public void RemoveChildFindsANestedChildAndFailsForAMissingOne()
        {
            IDecodedItem type = Make("LogicalBlockType", 1);
            ContainerElement block = Container("LogicalBlock", type);
            this.document.GetRoot().InsertChild(Container("Microprocessor", block));

            // RemoveChild on the root also finds the child two levels down and takes it out of its
            // own parent.
            this.document.GetRoot().RemoveChild(type);

            Assert.Empty(block.GetChildren());
            Exception error = Assert.Throws<Exception>(() => this.document.GetRoot().RemoveChild(type));
            Assert.Equal("element not found", error.Message);
        }

        [Fact]
        public void ReorderMovesChildrenAndChecksTheOrder()
        {
            IDecodedItem a = Make("ECUVariant", 1), b = Make("ECUSupplier", 2), c = Make("BusType", 3);
            ContainerElement container = Container("Microprocessor", a, b, c);

            // Position i receives the old child at order[i], so [a, b, c] with {2, 0, 1} becomes
            // [c, a, b].
            container.Reorder(new[] { 2, 0, 1 });

            Assert.Equal(new[] { c, a, b }, container.GetChildren());
            // The order must have one index per child and hold no index twice.
            Assert.Equal("child element length does not match new order length", Assert.Throws<Exception>(() => container.Reorder(new[] { 0, 1 })).Message);
            Assert.Equal("new order indexes are not valid", Assert.Throws<Exception>(() => container.Reorder(new[] { 0, 0, 1 })).Message);
        }

        [Fact]
        public void GetAllowedChildrenDropsPresentOneOnlyChildren()
        {
            ContainerElement root = this.document.GetRoot();
            root.InsertChild(Make("FileSignature"));
            root.InsertChild(Make("Comment", (byte)'x'));

            string[] allowed = Array.ConvertAll(root.GetAllowedChildren(), d => d.GetName());

            Assert.DoesNotContain("FileSignature", allowed);
            Assert.Contains("Comment", allowed);
            Assert.Contains("Description", allowed);
        }

        [Fact]
        public void FindDescendantsListsNestedMatchesInDocumentOrder()
        {
            IDecodedItem first = Make("Signature", 1), second = Make("Signature", 2), third = Make("Signature", 3);
            ContainerElement root = this.document.GetRoot();
            root.InsertChild(Container("Microprocessor", Container("LogicalBlock", first), second));
            root.InsertChild(Container("PluginMicroprocessor", third));

            // Matches come depth-first in document order, so first, nested in LogicalBlock, comes
            // before its parent's sibling second.
            Assert.Equal(new[] { first, second, third }, root.FindDescendants("Signature"));
        }

        [Fact]
        public void TheChangeLogRecordsInsertDeleteAndReorder()
        {
            ContainerElement root = this.document.GetRoot();
            IDecodedItem description = Make("Description", Encoding.UTF8.GetBytes("hello"));
            root.InsertChild(description);
            root.InsertChild(Make("FileSignature"));
            root.Reorder(new[] { 1, 0 });
            root.RemoveChild(description);

            IRecordSource[] changes = this.document.GetChanges();
            Assert.Equal(new[] { ChangeKind.Insert, ChangeKind.Insert, ChangeKind.Reorder, ChangeKind.Delete }, Array.ConvertAll(changes, c => c.GetKind()));
            Assert.Equal("Element Description with type String and value hello inserted into element root", changes[0].GetLabel());
            // The label lists the order array as it was passed.
            Assert.Equal("Children of element root reordered to 1,0", changes[2].GetLabel());
            Assert.Equal("Element Description deleted from element root", changes[3].GetLabel());

            // Flush empties the pending changes. While the log is suspended nothing is recorded,
            // and recording resumes afterwards.
            this.document.Flush();
            Assert.Empty(this.document.GetChanges());
            this.log.SetSuspended(true);
            root.InsertChild(description);
            Assert.Empty(this.document.GetChanges());
            this.log.SetSuspended(false);
            root.RemoveChild(description);
            Assert.Single(this.document.GetChanges());
        }

        [Fact]
        public void WriteToWritesNestedContainersFileBackedAndUnknownElements()
        {
            string source = Path.GetTempFileName();
            string target = Path.GetTempFileName();
            try
            {
                File.WriteAllBytes(source, new byte[] { 0, 1, 2, 3, 4, 5, 6, 7, 8, 9 });
                // Offset 3 and length 5 select bytes 3 to 7 of the source file.
                FileBinaryElement signature = (FileBinaryElement)new ElementFactory(this.log).CreateBinaryElement(Schema.GetElement("Signature"), source, 3L, 5L);
                ContainerElement block = Container("LogicalBlock", signature);
                ContainerElement microprocessor = Container("Microprocessor", Make("ECUVariant", 0x12), block, new UnknownElement(0x4242L, new byte[] { 0xAB }));
                // The first log entry is the insert made by Container. Binary values print each
                // byte as four hex digits.
                Assert.Equal("Element Signature with type Binary and value 0003 0004 0005 0006 0007 inserted into element LogicalBlock", this.log.ToArray()[0].GetLabel());
                Assert.Equal(new byte[] { 3, 4, 5, 6, 7 }, signature.ReadAll());
                Assert.Equal(new byte[] { 3, 4, 5, 6, 7 }, signature.GetValue());

                using (FileStream stream = File.Create(target))
                {
                    microprocessor.WriteTo(stream);
                }

                // The reported encoded length equals the bytes actually written.
                Assert.Equal(microprocessor.GetEncodedLength(), new FileInfo(target).Length);
                using (FileStream stream = File.OpenRead(target))
                {
                    // Sizes are written as 8-byte varints, so a 3-byte id plus its size makes an
                    // 11-byte element header that is excluded from the size.
                    AssertElement(stream, 0x205550L, microprocessor.GetEncodedLength() - 11L, null);
                    AssertElement(stream, 0x10455641L, 1L, new byte[] { 0x12 });
                    // The signature is LogicalBlock's only child, so the block's size is exactly
                    // the signature's full encoding.
                    AssertElement(stream, 0x204C42L, signature.GetEncodedLength(), null);
                    AssertElement(stream, 0x205349L, 5L, new byte[] { 3, 4, 5, 6, 7 });
                    // The unknown element is written back with its raw id and payload.
                    AssertElement(stream, 0x4242L, 1L, new byte[] { 0xAB });
                    Assert.Equal(stream.Length, stream.Position);
                }
            }
            finally
            {
                File.Delete(source);
                File.Delete(target);
            }
        }

        /// <summary>
        /// Reads one id and its 8-byte size, then the payload unless it is null (a container).
        /// </summary>
        private static void AssertElement(FileStream stream, long id, long size, byte[] payload)
        {
            Assert.Equal(id, VarIntCodec.ReadVarIntMasked(stream, true));
            long start = stream.Position;
            Assert.Equal(size, VarIntCodec.ReadVarInt(stream));
            // The size field must take exactly 8 bytes.
            Assert.Equal(start + 8L, stream.Position);
            if (payload != null)
            {
                byte[] read = new byte[payload.Length];
                stream.Read(read, 0, read.Length);
                Assert.Equal(payload, read);
            }
        }
    }
}
