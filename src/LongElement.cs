namespace EfdReader
{
public sealed class LongElement : ElementBase
{
	public LongElement(ChangeLog changeLog, ElementDefinition definition, byte[] data) : base(changeLog, definition)
	{
		this.data = data;
	}

	public LongElement(ChangeLog changeLog, ElementDefinition definition, long value) : base(changeLog, definition)
	{
		this.SetLong(value);
	}

	public LongElement(ChangeLog changeLog, string name, long id, long value) : base(changeLog, name, id, ElementType.SignedInteger)
	{
		this.SetLong(value);
	}

	/// <summary>
	/// Reads the big-endian two's complement bytes; no bytes read 0.
	/// </summary>
	public long GetLong()
	{
		long result = 0L;
		for (int i = 0; i < this.data.Length; i++)
		{
			// The first byte is sign-extended, so data FF reads -1 and not 255.
			result = (i == 0 ? (long)(sbyte)this.data[0] : result << 8 | this.data[i] & 255L);
		}
		return result;
	}

	/// <summary>
	/// Stores the fewest bytes whose sign reads back the value, e.g. 128 as 00 80 and -1 as FF.
	/// </summary>
	public void SetLong(long value)
	{
		long previous = this.GetLong();
		if (value != previous)
		{
			int length = 1;
			// Grows until the bits above the sign bit of length bytes are all zeros or all ones.
			// For example, 127 >> 7 is 0, so 127 needs 1 byte.
			while (length < 8 && value >> 8 * length - 1 != 0L && value >> 8 * length - 1 != -1L)
			{
				length++;
			}
			byte[] bytes = new byte[length];
			for (int i = 0; i < length; i++)
			{
				bytes[i] = (byte)(value >> 8 * (length - i - 1) & 255L);
			}
			this.data = bytes;
			base.RecordChange(new LongChangeRecord(this, previous, value));
		}
	}
}
}
