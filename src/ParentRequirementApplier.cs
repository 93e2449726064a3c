/*
 * Attaches elements as extra children of every definition whose name appears in a requirement's
 * parent list, searching the whole definition tree. Requirements are handled one after another,
 * each followed by a check that every listed parent name matched at least once, which throws
 * otherwise. Definitions are changed in place through SetChildren, and the array passed in is
 * returned as is.
 */
using System;

namespace EfdReader
{
    public sealed class ParentRequirementApplier
    {
        public ElementDefinition[] ApplyParents(ElementDefinition[] definitions, ParentRequirement[] requirements)
        {
            foreach (ParentRequirement requirement in requirements)
            {
                // Earlier requirements have already been attached, so later walks also see and
                // descend into their additions.
                this.AttachToParents(definitions, requirement);
                for (int i = 0; i < requirement.found.Length; i++)
                {
                    if (!requirement.found[i])
                    {
                        string elementName = requirement.element.GetName();
                        string parentName = requirement.parentNames[i];
                        throw new Exception("for element " + elementName + ", parent " + parentName + " not present");
                    }
                }
            }
            return definitions;
        }

        private void AttachToParents(ElementDefinition[] definitions, ParentRequirement requirement)
        {
            foreach (ElementDefinition definition in definitions)
            {
                ElementDefinition[] children = definition.GetChildren();
                if (children != null)
                {
                    // Children are searched before the definition itself is checked, so an element
                    // appended to this definition is not walked for the same requirement.
                    this.AttachToParents(children, requirement);
                }
                // Names match exactly and case-sensitively; a name listed twice only sets the
                // first flag, leaving the second false so the check throws.
                int parentIndex = Array.IndexOf<string>(requirement.parentNames, definition.GetName());
                if (parentIndex >= 0)
                {
                    // Every definition with a matching name gets the element; two definitions both
                    // named Track would each gain the same child object.
                    this.AppendChild(definition, requirement.element);
                    requirement.found[parentIndex] = true;
                }
            }
        }

        private void AppendChild(ElementDefinition parent, ElementDefinition child)
        {
            ElementDefinition[] children = parent.GetChildren();
            ElementDefinition[] extended;
            // A definition without children becomes a parent with a one-element array.
            if (children == null)
            {
                extended = new ElementDefinition[1];
            }
            else
            {
                extended = new ElementDefinition[children.Length + 1];
                Array.Copy(children, 0, extended, 0, children.Length);
            }
            // The new child always goes last among the parent's children.
            extended[extended.Length - 1] = child;
            parent.SetChildren(extended);
        }
    }
}
