/*
 * Reads the name at the start of a definition entry and the ":=" after it, storing the name in the
 * definition. Names pile up across calls until Clear runs, and repeated names are added again.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace EfdReader
{
    public sealed class NameParser
    {
        public void Clear()
        {
            names.Clear();
        }

        public string ParseName(ElementDefinition definition, string text)
        {
            text = text.Trim();
            // A name must start with a letter or underscore; letters, digits and underscores may
            // follow.
            Match match = new Regex("^[A-Za-z_][A-Za-z0-9_]*").Match(text);
            if (!match.Success)
            {
                throw new Exception("could not find proper name variable");
            }
            string name = text.Substring(0, match.Length);
            definition.SetName(name);
            names.Add(name);
            string rest = text.Substring(match.Length, text.Length - match.Length);
            // Given "Foo := A1 binary", the name becomes "Foo" and "A1 binary" is returned.
            return SkipAssignment(rest);
        }

        private string SkipAssignment(string text)
        {
            // The ":=" must come right after the name, with only whitespace allowed around it.
            Match match = new Regex("^[\\s\\r\\n]*:=[\\s\\r\\n]*").Match(text);
            if (!match.Success)
            {
                throw new Exception("expected ':='");
            }
            return text.Substring(match.Length, text.Length - match.Length);
        }

        private List<string> names = new List<string>();
    }
}
