namespace EfdReader
{

/// <summary>
/// The label formats both doubles with the current culture, and the tests build their expected text
/// the same way.
/// </summary>
public sealed class FloatChangeRecord : IRecordSource
{
	private IDecodedItem element;

	private double oldValue;

	private double newValue;

	public FloatChangeRecord(IDecodedItem element, double oldValue, double newValue)
	{
		this.element = element;
		this.oldValue = oldValue;
		this.newValue = newValue;
	}

	public ChangeKind GetKind()
	{
		return ChangeKind.FloatValue;
	}

	public string GetLabel()
	{
		return "FloatElement " + this.element.GetName() + " value changed from " + this.oldValue.ToString() + " to " + this.newValue.ToString();
	}
}
}
