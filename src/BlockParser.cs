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
		int depth = 0;
		while (position < text.Length)
		{
			char c2 = text[position++];
			if (c2 == '{')
			{
				depth++;
			}
			else if (c2 == '}')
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
		if (blockStart < 0 || blockEnd < 0)
		{
			throw new Exception("no defined block for " + blockName);
		}
		return text.Substring(blockStart, blockEnd - blockStart);
	}

	public string[] SplitStatements(string text)
	{
		char[] array = ";\r\n".ToCharArray();
		string[] array2 = text.Split(array, StringSplitOptions.RemoveEmptyEntries);
		List<string> list = new List<string>();
		for (int i = 0; i < array2.Length; i++)
		{
			string statement = array2[i].Trim();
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
			string[] array = statements[i].Split(new string[] { ":=" }, StringSplitOptions.RemoveEmptyEntries);
			if (array.Length >= 2)
			{
				if (array.Length <= 2)
				{
					array[0] = array[0].Trim();
					array[1] = array[1].Trim();
					if (array[1].Length >= 2 && array[1].EndsWith("\"") && array[1].StartsWith("\""))
					{
						array[1] = array[1].Substring(1, array[1].Length - 2);
					}
					dictionary.Add(array[0], array[1]);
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
