namespace EfdReader
{
public sealed class FloatElement : ElementBase
{
	public FloatElement(ChangeLog changeLog, ElementDefinition definition, byte[] data) : base(changeLog, definition)
	{
		this.data = data;
	}

	private FloatElement(ChangeLog changeLog, ElementDefinition definition, double value) : base(changeLog, definition)
	{
		this.SetDouble(value);
	}

	public double GetDouble()
	{
		return 0.0;
	}

	public void SetDouble(double value)
	{
	}
}
}
