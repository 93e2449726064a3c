/*
 * Holds a string-valued element as raw bytes, decoding and encoding them as UTF-8, with the system
 * default encoding as the fallback if the UTF-8 call throws.
 */
using System;
using System.Text;
namespace EfdReader
{

public sealed class StringElement : ElementBase
{
	public StringElement(ChangeLog changeLog, ElementDefinition definition, byte[] data) : base(changeLog, definition)
	{
		this.data = data;
	}

	public StringElement(ChangeLog changeLog, ElementDefinition definition, string value) : base(changeLog, definition)
	{
		this.SetString(value);
	}

	public StringElement(ChangeLog changeLog, string name, long id, string value) : base(changeLog, name, id, ElementType.String)
	{
		this.SetString(value);
	}

	public string GetString()
	{
		string result;
		try
		{
			result = Encoding.UTF8.GetString(this.data);
		}
		catch (Exception)
		{
			result = Encoding.Default.GetString(this.data);
		}
		return result;
	}

	public void SetString(string value)
	{
		string text = this.GetString();
		// An equal value returns early and records no change; a null value throws here.
		if (value.Equals(text))
		{
			return;
		}
		// The change is recorded before data is replaced, with the old text taken from the current
		// bytes.
		base.RecordChange(new StringChangeRecord(this, text, value));
		try
		{
			this.data = Encoding.UTF8.GetBytes(value);
		}
		catch (Exception)
		{
			this.data = Encoding.Default.GetBytes(value);
		}
	}
}
}
