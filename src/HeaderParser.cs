/*
 * Finds the header declaration in schema source text and turns it into a HeaderInfo. It locates
 * the opening brace, has BlockParser extract and split the block into statements, and then has
 * BlockParser parse those statements into name-value pairs.
 */
using System;
using System.Text.RegularExpressions;

namespace EfdReader
{
    public sealed class HeaderParser : IItemLocator
        {
            public HeaderParser(BlockParser blocks)
            {
                blockParser = blocks;
            }

            public HeaderInfo FindItem(string source)
            {
                // Whitespace between the words may vary, so "declare   header{" also matches; the
                // first match in the source is used.
                Match match = new Regex("declare\\s+header\\s*\\{").Match(source);
                if (!match.Success)
                {
                    throw new Exception("cannot find header declaration");
                }
                int index;
                try
                {
                    // The match ends on the block's "{".
                    index = match.Index + match.Length - 1;
                }
                catch (Exception)
                {
                    throw new Exception("cannot find header declaration");
                }
                // For source starting "declare header {", the match has length 16 and index is 15,
                // the position of the brace.
                string block = blockParser.ExtractBlock(source, index, "header declaration");
                string[] statements = blockParser.SplitStatements(block);
                return new HeaderInfo(blockParser.ParseHeaders(statements));
            }

            private BlockParser blockParser;
        }
}
