/*
 * Fixed set of change categories used as enum-like values. The constructor is private, so the
 * twelve static fields are the only instances and kinds can be compared by reference. GetLabel and
 * GetDescription both return the same text.
 */
using System;

namespace EfdReader
{
    public sealed class ChangeKind
    {
        /// <summary>
        /// Being private, this keeps callers from making new kinds, so reference comparison against
        /// the static fields stays reliable.
        /// </summary>
        private ChangeKind(string text)
        {
            label = text;
        }

        public string GetLabel()
        {
            return label;
        }

        /// <summary>
        /// Returns the same text as GetLabel.
        /// </summary>
        public string GetDescription()
        {
            return label;
        }

        private string label;

        public static readonly ChangeKind Creation = new ChangeKind("Creation");

        public static readonly ChangeKind Delete = new ChangeKind("Delete");

        public static readonly ChangeKind Insert = new ChangeKind("Insert");

        public static readonly ChangeKind Reorder = new ChangeKind("Reorder");

        public static readonly ChangeKind StringValue = new ChangeKind("String Value");

        public static readonly ChangeKind BinaryValue = new ChangeKind("Binary Value");

        public static readonly ChangeKind UnsignedIntegerValue = new ChangeKind("Unsigned Integer Value");

        public static readonly ChangeKind SignedIntegerValue = new ChangeKind("Signed Integer Value");

        public static readonly ChangeKind DateValue = new ChangeKind("Date Value");

        public static readonly ChangeKind FloatValue = new ChangeKind("Float Value");

        public static readonly ChangeKind Other = new ChangeKind("Other");

        public static readonly ChangeKind Blob = new ChangeKind("Blob");
    }
}
