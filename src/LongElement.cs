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

	public long GetLong()
	{
		return 0L;
	}

	public void SetLong(long value)
	{
	}
}
}
