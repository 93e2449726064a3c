using System;
using System.Text;
using Xunit;

namespace EfdReader.Tests
{
    public class ElementTests
    {
        private readonly ChangeLog log = new ChangeLog();

        private ElementFactory Factory()
        {
            return new ElementFactory(this.log);
        }

        /// <summary>
        /// All definitions share id 0x4281, since only the name and type matter in these tests.
        /// </summary>
        private static ElementDefinition Definition(string name, string type)
        {
            return new ElementDefinition(name, 0x4281L, ElementType.FromName(type));
        }

        /// <summary>
        /// Exactly one change must be logged. ChangeKind values are compared by reference.
        /// </summary>
        private void AssertOneChange(ChangeKind kind, string label)
        {
            IRecordSource change = Assert.Single(this.log.ToArray());
            Assert.Same(kind, change.GetKind());
            Assert.Equal(label, change.GetLabel());
        }

        [Fact]
        public void UnsignedElementReadsAndSetsItsValue()
        {
            // Big-endian: 0x01 0x2C is 300.
            UnsignedElement element = (UnsignedElement)Factory().CreateElement(Definition("Count", "uint"), new byte[] { 0x01, 0x2C });
            Assert.Equal(300L, element.GetUnsigned());

            // Setting the current value records nothing, so only the change from 300 to 5 is
            // logged.
            element.SetUnsigned(300L);
            element.SetUnsigned(5L);

            Assert.Equal(5L, element.GetUnsigned());
            AssertOneChange(ChangeKind.UnsignedIntegerValue, "UnsignedElement Count value changed from 300 to 5");
            Assert.Throws<Exception>(() => element.SetUnsigned(-1L));
        }

        [Fact]
        public void LongElementReadsAndSetsSignedValues()
        {
            ElementDefinition definition = Definition("Offset", "int");
            // Big-endian two's complement: 0xFF7F is -129. An empty payload reads as 0.
            LongElement element = (LongElement)Factory().CreateElement(definition, new byte[] { 0xFF, 0x7F });
            Assert.Equal(-129L, element.GetLong());
            Assert.Equal(0L, ((LongElement)Factory().CreateElement(definition, new byte[0])).GetLong());

            element.SetLong(-129L);
            element.SetLong(128L);

            Assert.Equal(128L, element.GetLong());
            // The length is a 2-byte id, an 8-byte size and the minimal two's-complement payload.
            // 128 needs 2 bytes (0x00 0x80), while -1 needs 1.
            Assert.Equal(2 + 8 + 2, element.GetEncodedLength());
            AssertOneChange(ChangeKind.SignedIntegerValue, "LongElement Offset value changed from -129 to 128");
            element.SetLong(-1L);
            Assert.Equal(-1L, element.GetLong());
            Assert.Equal(2 + 8 + 1, element.GetEncodedLength());
            Assert.Equal(long.MinValue, ((LongElement)Factory().CreateIntegerElement(definition, long.MinValue)).GetLong());
        }

        [Fact]
        public void FloatElementReadsSingleAndDoubleAndSetsDouble()
        {
            ElementDefinition definition = Definition("Ratio", "float");
            // A 4-byte payload is read as a float (0x3FC00000 is 1.5) and an 8-byte payload as a
            // double. The setter always writes 8 bytes.
            Assert.Equal(1.5, ((FloatElement)Factory().CreateElement(definition, new byte[] { 0x3F, 0xC0, 0, 0 })).GetDouble());
            Assert.Equal(0.0, ((FloatElement)Factory().CreateElement(definition, new byte[0])).GetDouble());
            FloatElement element = (FloatElement)Factory().CreateElement(definition, new byte[] { 0xC0, 0x04, 0, 0, 0, 0, 0, 0 });
            Assert.Equal(-2.5, element.GetDouble());

            element.SetDouble(-2.5);
            element.SetDouble(0.1);

            Assert.Equal(0.1, element.GetDouble());
            Assert.Equal(2 + 8 + 8, element.GetEncodedLength());
            AssertOneChange(ChangeKind.FloatValue, "FloatElement Ratio value changed from " + -2.5 + " to " + 0.1);
        }

        [Fact]
        public void DateElementCountsNanosecondsFrom2001()
        {
            ElementDefinition definition = Definition("Stamp", "date");
            // An empty payload is the epoch, 2001-01-01 UTC. A negative nanosecond count lands
            // before it, here by the 366 days of 2000.
            Assert.Equal(new DateTime(2001, 1, 1, 0, 0, 0, DateTimeKind.Utc), ((DateElement)Factory().CreateElement(definition, new byte[0])).GetDate());
            DateTime y2000 = new DateTime(2000, 1, 1, 0, 0, 0, DateTimeKind.Utc);
            DateElement element = (DateElement)Factory().CreateElement(definition, new byte[] { 0xFF, 0x8F, 0xA7, 0x98, 0x41, 0x0E, 0, 0 });
            Assert.Equal(y2000, element.GetDate());

            // The extra ticks check that sub-second precision survives, because 100 ns ticks fit a
            // nanosecond count.
            DateTime later = new DateTime(2026, 12, 14, 12, 30, 15, DateTimeKind.Utc).AddTicks(1234567);
            element.SetDate(y2000);
            element.SetDate(later);

            Assert.Equal(later, element.GetDate());
            AssertOneChange(ChangeKind.DateValue, "DateElement Stamp value changed from " + y2000 + " to " + later);
        }

        [Fact]
        public void StringElementReadsAndSetsUtf8()
        {
            StringElement element = (StringElement)Factory().CreateElement(Definition("Title", "string"), Encoding.UTF8.GetBytes("abc"));
            Assert.Equal("abc", element.GetString());

            element.SetString("abc");
            element.SetString("h\u00e9llo");

            Assert.Equal("h\u00e9llo", element.GetString());
            // String labels quote both values. The é checks that multi-byte UTF-8 round-trips.
            AssertOneChange(ChangeKind.StringValue, "StringElement Title value changed from \"abc\" to \"h\u00e9llo\"");
            // A factory with no change log can still create elements.
            Assert.Equal("xyz", ((StringElement)new ElementFactory(null).CreateStringElement(Definition("Title", "string"), "xyz")).GetString());
        }

        [Fact]
        public void BinaryElementReadsAndSetsBytes()
        {
            BinaryElement element = (BinaryElement)Factory().CreateElement(Definition("Data", "binary"), new byte[] { 1, 2 });
            Assert.Equal(new byte[] { 1, 2 }, element.GetValue());

            element.SetValue(new byte[] { 1, 2 });
            element.SetValue(new byte[] { 0x0A, 0xFF });

            Assert.Equal(new byte[] { 0x0A, 0xFF }, element.GetValue());
            AssertOneChange(ChangeKind.BinaryValue, "BinaryElement Data value changed from 0001 0002 to 000A 00FF");
        }

        [Fact]
        public void BlobElementReadsAndSetsBytes()
        {
            BlobElement element = (BlobElement)Factory().CreateElement(Definition("Data", "blob"), new byte[] { 1 });
            Assert.Equal(new byte[] { 1 }, element.GetData());

            element.SetData(new byte[] { 1 });
            element.SetData(new byte[] { 2, 3 });

            Assert.Equal(new byte[] { 2, 3 }, element.GetData());
            AssertOneChange(ChangeKind.Blob, "BinaryElement Data value changed from 0001 to 0002 0003");
        }

        [Fact]
        public void DetachedOrUntrackedElementsRecordNothing()
        {
            UnsignedElement detached = (UnsignedElement)Factory().CreateElement(Definition("Count", "uint"), new byte[] { 1 });
            UnsignedElement untracked = (UnsignedElement)Factory().CreateElement(Definition("Count", "uint"), new byte[] { 1 });
            // Detaching the log and turning off tracking both stop recording, while the values
            // still change.
            detached.DetachChangeLog();
            untracked.SetTrackingChanges(false);

            detached.SetUnsigned(2L);
            untracked.SetUnsigned(3L);

            Assert.Empty(this.log.ToArray());
            Assert.Equal(2L, detached.GetUnsigned());
            Assert.Equal(3L, untracked.GetUnsigned());
        }

        [Fact]
        public void CreateIntegerElementRefusesAStringDefinition()
        {
            Exception error = Assert.Throws<Exception>(() => Factory().CreateIntegerElement(Definition("Title", "string"), 1L));
            // Integer elements can be created only from SINT or UINT definitions.
            Assert.Equal("DTD element is not a SINT or UINT type", error.Message);
        }

        [Fact]
        public void ElementsMadeByNameAndIdHoldTheirValues()
        {
            // Each of these constructors logs one change, so three elements give three entries.
            Assert.Equal("abc", new StringElement(this.log, "Title", 0x81L, "abc").GetString());
            Assert.Equal(7L, new UnsignedElement(this.log, "Count", 0x82L, 7L).GetUnsigned());
            LongElement signed = new LongElement(this.log, "Offset", 0x83L, -7L);
            Assert.Equal(-7L, signed.GetLong());
            Assert.Same(ElementType.SignedInteger, signed.GetElementType());
            Assert.Equal(3, this.log.ToArray().Length);
        }
    }
}
