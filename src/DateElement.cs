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
		long num = 0L;
		for (int i = 0; i < this.data.Length; i++)
		{
			num = (num << 8 | (long)this.data[i] & 255L);
		}
		return DateElement.Epoch.AddTicks(num / 100L);
	}

	/// <summary>
	/// A value of unspecified kind is taken as local time, as ToUniversalTime does.
	/// </summary>
	public void SetDate(DateTime value)
	{
		DateTime date = this.GetDate();
		DateTime universal = value.ToUniversalTime();
		if (universal != date)
		{
			long num = (universal - DateElement.Epoch).Ticks * 100L;
			byte[] array = new byte[8];
			for (int i = 0; i < 8; i++)
			{
				array[i] = (byte)(num >> 8 * (7 - i) & 255L);
			}
			this.data = array;
			base.RecordChange(new DateChangeRecord(this, date, universal));
		}
	}

	private static readonly DateTime Epoch = new DateTime(2001, 1, 1, 0, 0, 0, DateTimeKind.Utc);
}
}
