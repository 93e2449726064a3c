/*
 * Keeps an element whose id matched no definition as raw bytes and writes it back as read. The
 * output is the id as minimal big-endian bytes, then an 8-byte size carrying the varint length
 * marker, then the data. GetEncodedLength sums the same three parts without writing, so it must
 * change together with WriteTo. The dirty, enabled and visible flags are plain stored values, and
 * Validate accepts anything.
 */
using System.IO;
namespace EfdReader
{
public sealed class UnknownElement : IDecodedItem
{
	private long id;

	private byte[] data;

	private bool dirty;

	private bool enabled;

	private bool visible;

	public UnknownElement(long id, byte[] data)
	{
		this.id = id;
		this.data = data;
		this.dirty = false;
		this.enabled = true;
		this.visible = true;
	}

	public long GetId()
	{
		return this.id;
	}

	public string GetName()
	{
		return "~unknown~";
	}

	public ElementType GetElementType()
	{
		return ElementType.Unknown;
	}

	public byte[] GetData()
	{
		return this.data;
	}

	public void WriteTo(Stream stream)
	{
		// E.g. id 0x4286 becomes the two bytes 42 86.
		byte[] idBytes = VarIntCodec.EncodeMinimalBytes(this.id);
		stream.Write(idBytes, 0, idBytes.Length);
		// The size always takes 8 bytes, e.g. a 5-byte payload gives 01 00 00 00 00 00 00 05.
		byte[] sizeBytes = VarIntCodec.EncodeVarIntSized(this.data.Length, 8);
		stream.Write(sizeBytes, 0, sizeBytes.Length);
		stream.Write(this.data, 0, this.data.Length);
	}

	public long GetEncodedLength()
	{
		return (long)VarIntCodec.EncodeMinimalBytes(this.id).Length + VarIntCodec.EncodeVarIntSized(this.data.Length, 8).Length + this.data.Length;
	}

	/// <summary>
	/// An unknown element keeps no change log, so there is nothing to detach.
	/// </summary>
	public void DetachChangeLog()
	{
	}

	public void SetDirty(bool value)
	{
		this.dirty = value;
	}

	public bool IsDirty()
	{
		return this.dirty;
	}

	public void SetEnabled(bool value)
	{
		this.enabled = value;
	}

	public bool IsEnabled()
	{
		return this.enabled;
	}

	public void SetVisible(bool value)
	{
		this.visible = value;
	}

	public bool IsVisible()
	{
		return this.visible;
	}

	public void Validate()
	{
	}

	public string DescribeId()
	{
		// "X4" pads to at least four hex digits, e.g. 0x2A prints as 002A.
		string text = this.id.ToString("X4");
		return "unknown element id: " + text;
	}
}
}
