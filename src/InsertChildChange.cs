/*
 * Records one child insertion as a change entry: the parent container, the inserted item and the
 * index it landed at. GetLabel builds a one-line description that summarizes the child's value by
 * type. Binary shows its first ten bytes as hex, a container shows its child count, a string is
 * truncated, and numeric and date types show their values.
 */
using System;
using System.Text;
using System.IO;

namespace EfdReader
{
	public sealed class InsertChildChange : IRecordSource
	{
		private ContainerElement container;

		private IDecodedItem child;

		private int index;

		public InsertChildChange(ContainerElement container, IDecodedItem child, int index)
		{
			this.container = container;
			this.child = child;
			this.index = index;
		}
		public ContainerElement GetParent()
		{
			return this.container;
		}
		public IDecodedItem GetChild()
		{
			return this.child;
		}
		public int GetIndex()
		{
			return this.index;
		}
		public ChangeKind GetKind()
		{
			return ChangeKind.Insert;
		}
		public string GetLabel()
		{
			return "Element " + this.child.GetName() + " with type " + this.child.GetElementType().GetLabel() + " and value " + this.DescribeValue(this.child) + " inserted into element " + this.container.GetName();
		}

        /// <summary>
        /// Chooses a summary by comparing the element's type against the shared ElementType
        /// instances and casting to the matching element class.
        /// </summary>
        private string DescribeValue(IDecodedItem element)
        {
            ElementType type = element.GetElementType();
            if (type == ElementType.Binary)
            {
                BinaryElement binary = (BinaryElement)element;
                byte[] bytes;
                try
                {
                    bytes = binary.GetValue();
                }
                catch (IOException)
                {
                    // A read failure is described as an empty byte list instead of failing the
                    // whole label.
                    bytes = new byte[0];
                }

                string text = "";
                for (int i = 0; i < 10 && i < bytes.Length; i++)
                {
                    // Each byte is masked to 0..255 and formatted as four hex digits, so 0x1F
                    // appears as "001F".
                    text = text + (bytes[i] & 255).ToString("X4") + " ";
                }
                // Removes the trailing space left after the last group.
                text = text.Trim();
                // The ellipsis follows the tenth group only when there are more than ten bytes; a
                // 12-byte value shows ten groups and then "...".
                if (bytes.Length > 10)
                {
                    text += "...";
                }
                return text;
            }
            else
            {
                if (type == ElementType.Container)
                {
                    IDecodedItem[] children = ((ContainerElement)element).GetChildren();
                    return "{" + children.Length.ToString() + " children}";
                }
                if (type == ElementType.Date)
                {
                    return ((DateElement)element).GetDate().ToString();
                }
                if (type == ElementType.Float)
                {
                    return ((FloatElement)element).GetDouble().ToString();
                }
                if (type == ElementType.SignedInteger)
                {
                    return ((LongElement)element).GetLong().ToString();
                }
                if (type == ElementType.String)
                {
                    string value = ((StringElement)element).GetString();
                    // Strings longer than 20 characters are cut to their first 20 followed by
                    // "..."; shorter ones are shown whole.
                    if (value.Length > 20)
                    {
                        return value.Substring(0, 20) + "...";
                    }
                    return value;
                }
                else
                {
                    if (type == ElementType.UnsignedInteger)
                    {
                        return ((UnsignedElement)element).GetUnsigned().ToString();
                    }
                    // Blob and Unknown types reach this fallback.
                    return "{unknown}";
                }
            }
        }
    }
}
