namespace EfdReader
{

/// <summary>
/// Reported as ChangeKind.SignedIntegerValue, and the label starts with "LongElement".
/// </summary>
public sealed class LongChangeRecord : IRecordSource
{
	private IDecodedItem element;

	private long oldValue;

	private long newValue;

	public LongChangeRecord(IDecodedItem element, long oldValue, long newValue)
	{
		this.element = element;
		this.oldValue = oldValue;
		this.newValue = newValue;
	}

	public ChangeKind GetKind()
	{
		return ChangeKind.SignedIntegerValue;
	}

	public string GetLabel()
	{
		return "LongElement " + this.element.GetName() + " value changed from " + this.oldValue.ToString() + " to " + this.newValue.ToString();
	}
}
}
