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

	/// <summary>
	/// Reads 4 bytes as a big-endian single and 8 as a double; no bytes read 0.0.
	/// </summary>
	public double GetDouble()
	{
		long bits = 0L;
		for (int i = 0; i < this.data.Length; i++)
		{
			bits = (bits << 8 | this.data[i] & 255L);
		}
		if (this.data.Length == 4)
		{
			// Four-byte data is reinterpreted as the low 32 bits of a single and widened to
			// double.
			return System.BitConverter.ToSingle(System.BitConverter.GetBytes((int)bits), 0);
		}
		return System.BitConverter.Int64BitsToDouble(bits);
	}

	/// <summary>
	/// Stores the value as an 8-byte big-endian double.
	/// </summary>
	public void SetDouble(double value)
	{
		double previous = this.GetDouble();
		// Equals treats NaN as equal to NaN and 0.0 as equal to -0.0, so those assignments record
		// no change.
		if (!value.Equals(previous))
		{
			long bits = System.BitConverter.DoubleToInt64Bits(value);
			byte[] bytes = new byte[8];
			for (int i = 0; i < 8; i++)
			{
				bytes[i] = (byte)(bits >> 8 * (7 - i) & 255L);
			}
			// The value is always stored in 8 bytes, so a changed 4-byte value is written back as
			// a double.
			this.data = bytes;
			base.RecordChange(new FloatChangeRecord(this, previous, value));
		}
	}
}
}
