/*
 * Parses a brace-delimited text format in three steps, each feeding the next. ExtractBlock returns
 * the body between the first '{' after a start index and its matching '}'. SplitStatements cuts
 * that body into trimmed, non-empty statements. ParseHeaders turns each statement into a
 * name/value pair split at ':='. Structural errors throw a plain Exception naming the problem.
 */
using System;
using System.Collections.Generic;
namespace EfdReader
{

public sealed class BlockParser
{
	public string ExtractBlock(string text, int startIndex, string blockName)
	{
		int position = startIndex;
		int blockStart = -1;
		while (position < text.Length)
		{
			char c = text[position++];
			// Any characters except '}' may come before the opening brace; a '}' found first is an
			// error.
			if (c == '}')
			{
				throw new Exception("unexpected '}' for " + blockName);
			}
			if (c == '{')
			{
				blockStart = position;
				break;
			}
		}
		if (blockStart < 0)
		{
			throw new Exception("missing '{' for " + blockName);
		}
		int blockEnd = -1;
		// depth counts braces opened inside the block, so only a '}' at depth zero ends it; e.g.
		// "a{b{c}d}" from index 0 yields "b{c}d".
		int depth = 0;
		while (position < text.Length)
		{
			char c = text[position++];
			if (c == '{')
			{
				depth++;
			}
			else if (c == '}')
			{
				if (depth > 0)
				{
					depth--;
				}
				else
				{
					blockEnd = position - 1;
					break;
				}
			}
		}
		// Reached when the text ends before the closing brace.
		if (blockStart < 0 || blockEnd < 0)
		{
			throw new Exception("no defined block for " + blockName);
		}
		return text.Substring(blockStart, blockEnd - blockStart);
	}

	public string[] SplitStatements(string text)
	{
		// Each of ';', '\r' and '\n' separates statements on its own, so a statement cannot span
		// lines.
		string[] pieces = text.Split(";\r\n".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
		List<string> list = new List<string>();
		for (int i = 0; i < pieces.Length; i++)
		{
			string statement = pieces[i].Trim();
			if (statement.Length > 0)
			{
				list.Add(statement);
			}
		}
		return list.ToArray();
	}

	public Dictionary<string, string> ParseHeaders(string[] statements)
	{
		Dictionary<string, string> dictionary = new Dictionary<string, string>();
		for (int i = 0; i < statements.Length; i++)
		{
			// A value that itself contains ':=' gives three or more pieces and is rejected below.
			string[] nameAndValue = statements[i].Split(new string[] { ":=" }, StringSplitOptions.RemoveEmptyEntries);
			if (nameAndValue.Length >= 2)
			{
				if (nameAndValue.Length <= 2)
				{
					nameAndValue[0] = nameAndValue[0].Trim();
					nameAndValue[1] = nameAndValue[1].Trim();
					// One pair of surrounding double quotes is removed, e.g. "abc" in quotes
					// becomes abc; a lone quote character is kept.
					if (nameAndValue[1].Length >= 2 && nameAndValue[1].EndsWith("\"") && nameAndValue[1].StartsWith("\""))
					{
						nameAndValue[1] = nameAndValue[1].Substring(1, nameAndValue[1].Length - 2);
					}
					// A name seen twice makes Dictionary.Add throw ArgumentException.
					dictionary.Add(nameAndValue[0], nameAndValue[1]);
				}
				else
				{
					throw new Exception("invalid header definition, multiple :=");
				}
			}
			else
			{
				throw new Exception("invalid header definition, no :=");
			}
		}
		return dictionary;
	}
}
}
