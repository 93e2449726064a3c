/*
 * Defines a closed set of element types as shared static instances, each with a display label, so
 * code elsewhere compares types by reference. FromName maps schema keywords to those instances
 * regardless of case. A keyword it does not know yields Unknown rather than an exception.
 */
using System;

namespace EfdReader
{
    public sealed class ElementType
    {
        private ElementType(string label)
        {
            this.label = label;
        }

        public string GetLabel()
        {
            return this.label;
        }

        /// <summary>
        /// Lowercases before comparing, so "UINT" and "uint" both give UnsignedInteger; a null name
        /// throws at ToLower.
        /// </summary>
        public static ElementType FromName(string name)
        {
            string text = name.ToLower();
            if (text.Equals("binary"))
            {
                return ElementType.Binary;
            }
            else if (text.Equals("container"))
            {
                return ElementType.Container;
            }
            else if (text.Equals("uint"))
            {
                return ElementType.UnsignedInteger;
            }
            else if (text.Equals("int"))
            {
                return ElementType.SignedInteger;
            }
            else if (text.Equals("string"))
            {
                return ElementType.String;
            }
            else if (text.Equals("float"))
            {
                return ElementType.Float;
            }
            else if (text.Equals("date"))
            {
                return ElementType.Date;
            }
            else if (text.Equals("blob"))
            {
                return ElementType.Blob;
            }
            // Unrecognized keywords are not an error here; callers see Unknown.
            return ElementType.Unknown;
        }

        /// <summary>
        /// Returns the same label as GetLabel.
        /// </summary>
        public string GetDescription()
        {
            return this.label;
        }

        private string label;

        /// <summary>
        /// Labels are for display and differ from the FromName keywords; UnsignedInteger is "uint"
        /// in the schema but labeled "Unsigned integer".
        /// </summary>
        public static ElementType Binary = new ElementType("Binary");

        public static ElementType Container = new ElementType("Container");

        public static ElementType UnsignedInteger = new ElementType("Unsigned integer");

        public static ElementType SignedInteger = new ElementType("Signed integer");

        public static ElementType String = new ElementType("String");

        public static ElementType Float = new ElementType("Float");

        public static ElementType Date = new ElementType("Date");

        public static ElementType Blob = new ElementType("Blob");

        public static ElementType Unknown = new ElementType("Unknown");
    }
}
