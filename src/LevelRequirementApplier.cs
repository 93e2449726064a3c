/*
 * Adds elements to a definition tree at given depths, where depth 0 is the array passed in and
 * each children array is one level deeper. Each requirement is applied in a full tree walk and
 * then checked; any requested level that matched no array throws. Nested children arrays are
 * rebuilt and written back through SetChildren, while the top level comes back as a new array when
 * it is extended.
 */
using System;
using System.Linq;

namespace EfdReader
{
    public sealed class LevelRequirementApplier
    {
        public ElementDefinition[] ApplyLevels(ElementDefinition[] definitions, LevelRequirement[] requirements)
        {
            ElementDefinition[] result = definitions;
            foreach (LevelRequirement requirement in requirements)
            {
                // The result carries forward, so later requirements walk a tree that already
                // contains elements added by earlier ones.
                result = this.AddAtLevel(result, requirement, 0);
                for (int i = 0; i < requirement.found.Length; i++)
                {
                    if (!requirement.found[i])
                    {
                        string elementName = requirement.element.GetName();
                        string levelText = requirement.levels[i].ToString();
                        throw new Exception("for element " + elementName + ", level " + levelText + " not present");
                    }
                }
            }
            return result;
        }

        private ElementDefinition[] AddAtLevel(ElementDefinition[] definitions, LevelRequirement requirement, int level)
        {
            foreach (ElementDefinition definition in definitions)
            {
                ElementDefinition[] children = definition.GetChildren();
                // Definitions with null children are not descended into, so no level below them
                // can match there.
                if (children != null)
                {
                    // Recursion runs before the element is appended at this level, so the appended
                    // element is not itself walked for the same requirement.
                    definition.SetChildren(this.AddAtLevel(children, requirement, level + 1));
                }
            }
            // IndexOf finds only the first occurrence; with levels [1,1] only found[0] is set, so
            // the check after the walk throws for the second entry.
            int levelIndex = requirement.levels.ToList<int>().IndexOf(level);
            if (levelIndex >= 0)
            {
                // The element is appended after the existing definitions. The same definition
                // object goes into every array at a matching depth, so levels [0,1] add it to the
                // top level and to each top-level definition's children.
                ElementDefinition[] extended = new ElementDefinition[definitions.Length + 1];
                Array.Copy(definitions, 0, extended, 0, definitions.Length);
                extended[definitions.Length] = requirement.element;
                requirement.found[levelIndex] = true;
                return extended;
            }
            return definitions;
        }
    }
}
