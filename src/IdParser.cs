/*
 * Reads a hexadecimal element id from the front of a definition entry, stores it in the definition
 * and returns the text after it.
 */
using System;
using System.Globalization;
using System.Text.RegularExpressions;

namespace EfdReader
{
    public sealed class IdParser
    {
        public string ParseId(ElementDefinition definition, string text)
        {
            // The hex digits must be followed by whitespace, and the whitespace is consumed with
            // them.
            Match match = new Regex("^[0-9a-fA-F]+[\\s\\r\\n]+").Match(text);
            if (!match.Success)
            {
                throw new Exception("could not find proper id numeral");
            }
            try
            {
                definition.SetId(long.Parse(text.Substring(0, match.Length).Trim(), NumberStyles.HexNumber));
            }
            catch (Exception)
            {
                throw new Exception("id not valid hex number");
            }
            // Given "A1 binary", the id becomes 161 and "binary" is returned.
            return text.Substring(match.Length, text.Length - match.Length);
        }
    }
}
