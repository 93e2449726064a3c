/*
 * Holds an unsigned element's old and new values and reports itself as an UnsignedIntegerValue
 * change whose label prints both in decimal.
 */
namespace EfdReader
{

public sealed class UnsignedChangeRecord : IRecordSource
{
	private IDecodedItem element;

	private long oldValue;

	private long newValue;

	public UnsignedChangeRecord(IDecodedItem element, long oldValue, long newValue)
	{
		this.element = element;
		this.oldValue = oldValue;
		this.newValue = newValue;
	}

	public IDecodedItem Element()
	{
		return this.element;
	}

	public long OldValue()
	{
		return this.oldValue;
	}

	public long NewValue()
	{
		return this.newValue;
	}

	public ChangeKind GetKind()
	{
		return ChangeKind.UnsignedIntegerValue;
	}

	public string GetLabel()
	{
		return "UnsignedElement " + this.element.GetName() + " value changed from " + this.oldValue.ToString() + " to " + this.newValue.ToString();
	}
}
}
