using System;

namespace EfdReader
{
    /// <summary>
    /// Instances of this class declare the legal number of occurrences of an EBML element. This
    /// can be: '1', '?', '+' or '*', specifying exactly one, zero or one, one or more and zero or more.
    /// </summary>
    public sealed class Cardinality
    {
        private string label;

        /// <summary>
        /// Instances are only the four static values, so reference comparison is enough.
        /// </summary>
        private Cardinality(string text)
        {
            label = text;
        }

        public string GetLabel()
        {
            return label;
        }

        /// <summary>
        /// Returns the cardinality for the string representation of a value: '1', '?', '+' and '*'.
        /// </summary>
        public static Cardinality Parse(string text)
        {
            // Only the exact single characters are accepted; surrounding whitespace or any other
            // text makes the method throw.
            if (text.Equals("?"))
            {
                return ZeroOrOne;
            }
            if (text.Equals("*"))
            {
                return ZeroOrMore;
            }
            if (text.Equals("+"))
            {
                return OneOrMore;
            }
            if (!text.Equals("1"))
            {
                // An unrecognised symbol throws with no message.
                throw new Exception();
            }
            return One;
        }

        /// <summary>
        /// Exactly one occurrence required.
        /// </summary>
        public static Cardinality One = new Cardinality("One");

        /// <summary>
        /// One or more occurrences required.
        /// </summary>
        public static Cardinality OneOrMore = new Cardinality("One or more");

        /// <summary>
        /// Zero or one occurrences required.
        /// </summary>
        public static Cardinality ZeroOrOne = new Cardinality("Zero or one");

        /// <summary>
        /// Zero or more occurrences required.
        /// </summary>
        public static Cardinality ZeroOrMore = new Cardinality("Zero or more");
    }
}
