/*
 * Holds a binary element's raw bytes and reports its encoded size. SetData compares the new bytes
 * with the current ones position by position. Only when they differ does it record a
 * BlobValueChange in the shared change log and replace the array, so setting identical contents
 * leaves the log untouched.
 */
namespace EfdReader
{
	public sealed class BlobElement : ElementBase
	{
		public BlobElement(ChangeLog changeLog, ElementDefinition definition, byte[] value) : base(changeLog, definition)
		{
			this.data = value;
		}

		private BlobElement(ChangeLog changeLog, string name, long id, byte[] value) : base(changeLog, name, id, ElementType.Binary)
		{
			this.SetData(value);
		}
		public byte[] GetData()
		{
			return this.data;
		}
		public void SetData(byte[] value)
		{
			// Compares contents, not references, so a new array holding the same bytes records no
			// change.
			if (!this.BytesEqual(value, this.data)
            )
			{
				// The change captures the old and new arrays before the field is replaced, so both
				// states stay available to the log.
				this.RecordChange(new BlobValueChange(this, this.data, value));
				this.data = value;
			}
		}
		public long GetSize()
		{
			byte[] idBytes = VarIntCodec.EncodeMinimalBytes(base.GetDefinition().GetId());
			byte[] sizeBytes = VarIntCodec.EncodeVarIntSized(this.data.Length, 8);
			// The size is the id's minimal encoding, plus the size field encoded with a width
			// argument of 8, plus the payload itself; a 5-byte payload adds 5 to the two encoding
			// lengths.
			return (long)idBytes.Length + sizeBytes.Length + this.data.Length;
		}

		private bool BytesEqual(byte[] first, byte[] second)
		{
			// Arrays of different lengths are unequal without scanning any bytes.
			if (first.Length != second.Length)
			{
				return false;
			}
			for (int i = 0; i < first.Length; i++)
			{
				if (first[i] != second[i])
				{
					return false;
				}
			}
			return true;
		}
	}
}
