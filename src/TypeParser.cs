/*
 * Reads a leading type keyword from a definition's remaining text, sets the element's type from it
 * and returns the rest.
 */
using System;
using System.Text.RegularExpressions;

namespace EfdReader
{
	public sealed class TypeParser
	{
		public string ParseType(ElementDefinition element, string value)
		{
			// The keyword must be letters followed by at least one whitespace character, so a
			// keyword at the very end of the text fails.
			Match match = new Regex("^[A-Za-z]+[\\s\\r\\n]+").Match(value);
			if (!match.Success)
			{
				throw new Exception("could not find valid type");
			}
			string text = value.Substring(0, match.Length).Trim();
			try
			{
				// An unrecognized keyword becomes ElementType.Unknown, because FromName returns
				// Unknown instead of throwing.
				element.SetElementType(ElementType.FromName(text));
			}
			catch (Exception)
			{
				throw new Exception("unrecognized type " + text);
			}
			// The whitespace after the keyword was part of the match, so the returned text starts
			// at the next non-blank character.
			return value.Substring(match.Length, value.Length - match.Length);
		}
	}
}
