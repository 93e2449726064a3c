/*
 * Combines the EBML header definitions with the caller's definitions and looks elements up by
 * name. Header roots always come first, so when a name appears in both, lookups return the header
 * definition. The search runs depth-first through container children, and both public lookups
 * throw an Exception carrying the missing name.
 */
using System;
using System.Collections.Generic;

namespace EfdReader
{
    public sealed class ElementSchema
    {
        public ElementSchema(HeaderInfo headerInfo, ElementDefinition[] definitions)
        {
            header = headerInfo;
            List<ElementDefinition> list = new List<ElementDefinition>();
            list.AddRange(new EbmlHeaderDefinition().GetRootElements());
            // A null definitions array yields a schema holding only the header definitions.
            if (definitions != null)
            {
                list.AddRange(definitions);
            }
            elements = list.ToArray();
        }

        public HeaderInfo GetHeader()
        {
            return header;
        }

        public ElementDefinition[] GetElements()
        {
            return elements;
        }

        public ElementDefinition GetElement(string name)
        {
            ElementDefinition definition = FindElement(name, elements);
            if (definition == null)
            {
                // The missing name is the whole exception message.
                throw new Exception(name);
            }
            return definition;
        }

        /// <summary>
        /// Checks each definition's own name before descending into its children, so with a root
        /// "Segment" holding "Info", a lookup for "Info" scans the header roots, then Segment, then
        /// Segment's children.
        /// </summary>
        private ElementDefinition FindElement(string name, ElementDefinition[] definitions)
        {
            for (int i = 0; i < definitions.Length; i++)
            {
                ElementDefinition definition = definitions[i];
                if (definition.GetName().Equals(name))
                {
                    return definition;
                }
                // Only container types are searched further, and only when their children array is
                // not null.
                if (definition.GetElementType() == ElementType.Container)
                {
                    ElementDefinition[] array = definition.GetChildren();
                    if (array != null)
                    {
                        ElementDefinition found = FindElement(name, array);
                        if (found != null)
                        {
                            return found;
                        }
                    }
                }
            }
            return null;
        }

        public long GetElementId(string name)
        {
            ElementDefinition definition = FindElement(name, elements);
            if (definition == null)
            {
                throw new Exception(name);
            }
            return definition.GetId();
        }

        private HeaderInfo header;

        private ElementDefinition[] elements;
    }
}
