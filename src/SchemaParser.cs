/*
 * Parses the element definitions block of a schema source into a tree of ElementDefinition
 * objects. Each entry is read in a fixed order: name, then ":=", then hex id, type and properties,
 * each parser returning the remaining text. If a "{" follows, a nested block of children is read
 * one level deeper. Afterwards the level and parent requirements gathered by the property parser
 * are applied to the result.
 */
using System;
using System.Text.RegularExpressions;

namespace EfdReader
{
    public sealed class SchemaParser : IItemFinder
        {
            public SchemaParser(NameParser names, IdParser ids, TypeParser types, PropertyParser properties, BlockParser blocks, LevelRequirementApplier levels, ParentRequirementApplier parents)
            {
                nameParser = names;
                idParser = ids;
                typeParser = types;
                propertyParser = properties;
                blockParser = blocks;
                levelApplier = levels;
                parentApplier = parents;
            }

            public ElementDefinition[] FindItems(string source)
            {
                // Both parsers keep state across calls, so it is cleared before each new source is
                // parsed.
                nameParser.Clear();
                propertyParser.ClearProperties();
                Match match = new Regex("define\\s+elements\\s*\\{").Match(source);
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
                string text = blockParser.ExtractBlock(source, index, "header declaration");
                text = text.Trim();
                // Level 0 marks the top-level entries; nested blocks pass their depth on to
                // ParseProperties.
                ElementDefinition[] array = ParseBlock(text, 0);
                // Levels are applied before parents, and each step works on the array the previous
                // one returned.
                array = levelApplier.ApplyLevels(array, propertyParser.GetLevelRequirements());
                return parentApplier.ApplyParents(array, propertyParser.GetParentRequirements());
            }

            private ElementDefinition[] ParseBlock(string block, int level)
            {
                string text = block;
                System.Collections.Generic.List<ElementDefinition> list = new System.Collections.Generic.List<ElementDefinition>();
                // Each pass must consume text, as each parser returns only what follows what it
                // read; the loop ends once nothing remains.
                while (text.Length > 0)
                {
                    ElementDefinition definition = new ElementDefinition();
                    text = nameParser.ParseName(definition, text);
                    text = idParser.ParseId(definition, text);
                    text = typeParser.ParseType(definition, text);
                    text = propertyParser.ParseProperties(definition, text, level);
                    // Read right away, because parsing a nested block below calls the same
                    // property parser again and can change this flag.
                    bool include = propertyParser.staysInBlock;
                    if (text.StartsWith("{"))
                    {
                        // Only containers may carry a nested block.
                        if (definition.GetElementType() != ElementType.Container)
                        {
                            throw new Exception("block follows a non container element");
                        }
                        string body = blockParser.ExtractBlock(text, 0, "sub block for container " + definition.GetName());
                        ElementDefinition[] children = ParseBlock(body.Trim(), level + 1);
                        definition.SetChildren(children);
                        // The slice drops body plus two more characters, the braces around it, and
                        // trims so the next entry starts at its name.
                        text = text.Substring(body.Length + 2, text.Length - body.Length - 2).Trim();
                    }
                    // An entry left out still has its nested block parsed and consumed, so parsing
                    // carries on after it.
                    if (include)
                    {
                        list.Add(definition);
                    }
                }
                return list.ToArray();
            }

            private NameParser nameParser;

            private IdParser idParser;

            private TypeParser typeParser;

            private PropertyParser propertyParser;

            private BlockParser blockParser;

            private LevelRequirementApplier levelApplier;

            private ParentRequirementApplier parentApplier;
        }

}
