/*
 * Records one change to a blob element's bytes, keeping the element and both arrays as given, and
 * reports ChangeKind.Blob. Its label shows at most the first ten bytes of the old and new values,
 * each byte as four hex digits.
 */
using System;

namespace EfdReader
{
    public sealed class BlobValueChange : IRecordSource
    {
        public BlobValueChange(IDecodedItem changedElement, byte[] previousValue, byte[] currentValue)
        {
            element = changedElement;
            oldValue = previousValue;
            newValue = currentValue;
        }

        public IDecodedItem GetElement()
        {
            return element;
        }

        public byte[] GetOldValue()
        {
            return oldValue;
        }

        public byte[] GetNewValue()
        {
            return newValue;
        }

        public ChangeKind GetKind()
        {
            return ChangeKind.Blob;
        }

        public string GetLabel()
        {
            // The label reads "BinaryElement" here too, so blob changes are told apart only by
            // GetKind.
            return "BinaryElement " + element.GetName() + " value changed from " + FormatBytes(oldValue) + " to " + FormatBytes(newValue);
        }

        private string FormatBytes(byte[] value)
        {
            string text = "";
            // At most ten bytes are shown, so a long value does not make the label grow without
            // limit.
            for (int i = 0; i < 10 && i < value.Length; i++)
            {
                text = text + (value[i] & 255).ToString("X4") + " ";
            }
            // Trim removes the trailing space left by the last byte.
            text = text.Trim();
            // The "..." is added only when bytes were cut off, so a value of exactly ten bytes
            // shows no marker.
            if (value.Length > 10)
            {
                text += "...";
            }
            return text;
        }

        private IDecodedItem element;

        private byte[] oldValue;

        private byte[] newValue;
    }
}
