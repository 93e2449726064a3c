/*
 * Holds a binary element's bytes and logs each change of content through the base class. The
 * public constructor stores its array directly and logs nothing, while the private one goes
 * through SetValue, so it compares against the empty array the base starts with and logs a
 * BinaryValueChange if the bytes differ.
 */
namespace EfdReader
{
    public class BinaryElement : ElementBase
        {
            public BinaryElement(ChangeLog log, ElementDefinition elementDefinition, byte[] value) : base(log, elementDefinition)
            {
                data = value;
            }

            /// <summary>
            /// Routing through SetValue means a non-empty initial value is itself logged as a
            /// change from the empty array.
            /// </summary>
            private BinaryElement(ChangeLog log, string name, long id, byte[] value) : base(log, name, id, ElementType.Binary)
            {
                SetValue(value);
            }

            public virtual byte[] GetValue()
            {
                return data;
            }

            public void SetValue(byte[] value)
            {
                // Compares content, not references, so setting a new array with equal bytes logs
                // nothing and keeps the old array.
                if (!ContentEquals(value, data))
                {
                    // The change is recorded before assigning, so it still sees the previous array
                    // as the old value.
                    RecordChange(new BinaryValueChange(this, data, value));
                    data = value;
                }
            }

            public long GetLength()
            {
                // Counts the id's encoding, the size field sized for up to 8 bytes, and the
                // payload; a 3-byte value adds 3 to the first two.
                return VarIntCodec.EncodeMinimalBytes(definition.GetId()).Length + VarIntCodec.EncodeVarIntSized(data.Length, 8).Length + data.Length;
            }

            private bool ContentEquals(byte[] first, byte[] second)
            {
                // Checking lengths first keeps the loop from indexing past the shorter array.
                if (first.Length != second.Length)
                {
                    return false;
                }
                for (int i = 0; i < first.Length; i++)
                {
                    if (first[i] != second[i])
                    {
                        return false;
                    }
                }
                return true;
            }
        }
}
