/*
 * Records one change to a binary element, keeping the element and both arrays as given, and builds
 * a readable label showing at most the first ten bytes of each value in hex.
 */
using System;

namespace EfdReader
{
    public sealed class BinaryValueChange : IRecordSource
    {
        public BinaryValueChange(IDecodedItem changedElement, byte[] previousValue, byte[] currentValue)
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
            return ChangeKind.BinaryValue;
        }

        public string GetLabel()
        {
            return "BinaryElement " + element.GetName() + " value changed from " + FormatBytes(oldValue) + " to " + FormatBytes(newValue);
        }

        private string FormatBytes(byte[] value)
        {
            string text = "";
            // The loop stops at ten bytes or the array's end, whichever comes first, so an empty
            // array gives an empty string.
            for (int i = 0; i < 10 && i < value.Length; i++)
            {
                // X4 pads each byte to four hex digits, so a byte of 31 prints as 001F, followed
                // by a space.
                text = text + (value[i] & 255).ToString("X4") + " ";
            }
            // Trimming drops the space left after the last byte.
            text = text.Trim();
            // For a 12-byte array the label shows ten groups followed by "..." with no space
            // before it.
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
