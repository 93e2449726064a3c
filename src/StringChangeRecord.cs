/*
 * Holds a string element's old and new values and reports itself as a StringValue change whose
 * label quotes both.
 */
namespace EfdReader
{
public sealed class StringChangeRecord : IRecordSource
{
	private IDecodedItem element;

	private string oldValue;

	private string newValue;

	public StringChangeRecord(IDecodedItem element, string oldValue, string newValue)
	{
		this.element = element;
		this.oldValue = oldValue;
		this.newValue = newValue;
	}

	public IDecodedItem Element()
	{
		return this.element;
	}

	public string OldValue()
	{
		return this.oldValue;
	}

	public string NewValue()
	{
		return this.newValue;
	}

	public ChangeKind GetKind()
	{
		return ChangeKind.StringValue;
	}

	public string GetLabel()
	{
		return "StringElement " + this.element.GetName() + " value changed from \"" + StringChangeRecord.Shorten(this.oldValue) + "\" to \"" + StringChangeRecord.Shorten(this.newValue) + "\"";
	}

	private static string Shorten(string value)
	{
		// Values over 20 characters show their first 20 plus "...", e.g. a 25-character value
		// appears as 23 characters.
		if (value.Length > 20)
		{
			return value.Substring(0, 20) + "...";
		}
		return value;
	}
}
}
