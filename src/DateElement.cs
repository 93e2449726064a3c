using System;
namespace EfdReader
{

public sealed class DateElement : ElementBase
{
	public DateElement(ChangeLog changeLog, ElementDefinition definition, byte[] data) : base(changeLog, definition)
	{
		this.data = data;
	}

	public DateElement(ChangeLog changeLog, ElementDefinition definition, DateTime value) : base(changeLog, definition)
	{
		this.SetDate(value);
	}

	/// <summary>
	/// Reads an 8-byte big-endian signed count of nanoseconds since 2001-01-01 UTC; no bytes read
	/// that instant.
	/// </summary>
	public DateTime GetDate()
	{
		long nanoseconds = 0L;
		for (int i = 0; i < this.data.Length; i++)
		{
			// More than 8 bytes would shift out the earliest ones.
			nanoseconds = (nanoseconds << 8 | this.data[i] & 255L);
		}
		// Dividing by 100 turns nanoseconds into 100 ns ticks and truncates toward zero. For
		// example, 1,000,000,050 ns gives 10,000,000 ticks.
		return DateElement.Epoch.AddTicks(nanoseconds / 100L);
	}

	/// <summary>
	/// A value of unspecified kind is taken as local time, as ToUniversalTime does.
	/// </summary>
	public void SetDate(DateTime value)
	{
		// DateTime equality compares ticks only, so the stored UTC value and the converted input
		// compare by instant.
		DateTime date = this.GetDate();
		DateTime universal = value.ToUniversalTime();
		if (universal != date)
		{
			// Ticks times 100 gives nanoseconds. One second after the epoch is 10,000,000 ticks,
			// or 1,000,000,000 ns. The value is always stored in 8 bytes.
			long nanoseconds = (universal - DateElement.Epoch).Ticks * 100L;
			byte[] bytes = new byte[8];
			for (int i = 0; i < 8; i++)
			{
				bytes[i] = (byte)(nanoseconds >> 8 * (7 - i) & 255L);
			}
			this.data = bytes;
			base.RecordChange(new DateChangeRecord(this, date, universal));
		}
	}

	private static readonly DateTime Epoch = new DateTime(2001, 1, 1, 0, 0, 0, DateTimeKind.Utc);
}
}
