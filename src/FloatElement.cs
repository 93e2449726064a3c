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
		long num = 0L;
		for (int i = 0; i < this.data.Length; i++)
		{
			num = (num << 8 | (long)this.data[i] & 255L);
		}
		if (this.data.Length == 4)
		{
			return (double)System.BitConverter.ToSingle(System.BitConverter.GetBytes((int)num), 0);
		}
		return System.BitConverter.Int64BitsToDouble(num);
	}

	/// <summary>
	/// Stores the value as an 8-byte big-endian double.
	/// </summary>
	public void SetDouble(double value)
	{
		double num = this.GetDouble();
		if (!value.Equals(num))
		{
			long bits = System.BitConverter.DoubleToInt64Bits(value);
			byte[] array = new byte[8];
			for (int i = 0; i < 8; i++)
			{
				array[i] = (byte)(bits >> 8 * (7 - i) & 255L);
			}
			this.data = array;
			base.RecordChange(new FloatChangeRecord(this, num, value));
		}
	}
}
}
