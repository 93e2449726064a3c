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
	}

	public DateTime GetDate()
	{
		return default(DateTime);
	}

	public void SetDate(DateTime value)
	{
	}
}
}
