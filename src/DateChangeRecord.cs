using System;
namespace EfdReader
{

/// <summary>
/// The label formats both dates with DateTime.ToString, so its text depends on the current culture.
/// </summary>
public sealed class DateChangeRecord : IRecordSource
{
	private IDecodedItem element;

	private DateTime oldValue;

	private DateTime newValue;

	public DateChangeRecord(IDecodedItem element, DateTime oldValue, DateTime newValue)
	{
		this.element = element;
		this.oldValue = oldValue;
		this.newValue = newValue;
	}

	public ChangeKind GetKind()
	{
		return ChangeKind.DateValue;
	}

	public string GetLabel()
	{
		return "DateElement " + this.element.GetName() + " value changed from " + this.oldValue.ToString() + " to " + this.newValue.ToString();
	}
}
}
