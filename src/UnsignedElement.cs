/*
 * Holds a non-negative integer element as big-endian bytes, reads them back as an unsigned value,
 * and records a change whenever a different value is set.
 */
using System;
namespace EfdReader
{

public sealed class UnsignedElement : ElementBase
{
	public UnsignedElement(ChangeLog changeLog, ElementDefinition definition, byte[] data) : base(changeLog, definition)
	{
		this.data = data;
	}

	public UnsignedElement(ChangeLog changeLog, ElementDefinition definition, long value) : base(changeLog, definition)
	{
		this.SetUnsigned(value);
	}

	public UnsignedElement(ChangeLog changeLog, string name, long id, long value) : base(changeLog, name, id, ElementType.UnsignedInteger)
	{
		this.SetUnsigned(value);
	}

	public long GetUnsigned()
	{
		long result = 0L;
		// Eight bytes with the top bit set come out negative, since the result is a signed long.
		for (int i = 0; i < this.data.Length; i++)
		{
			result = (result << 8 | this.data[i] & 255L);
		}
		return result;
	}

	public void SetUnsigned(long value)
	{
		// Negative values are rejected before anything changes.
		if (value < 0L)
		{
			throw new Exception("set value is not unsigned value");
		}
		long previous = this.GetUnsigned();
		if (value != previous)
		{
			// The shortest big-endian form is stored, e.g. 300 as 01 2C and 0 as one 00 byte.
			this.data = VarIntCodec.EncodeMinimalBytes(value);
			base.RecordChange(new UnsignedChangeRecord(this, previous, value));
		}
	}
}
}
