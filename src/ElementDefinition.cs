/*
 * Describes one kind of element in a schema: name, numeric id, element type, cardinality, default
 * value, child definitions and whether children are ordered. It is mutable, so parsers can start
 * from the empty constructor and fill fields through the setters as they read a definition.
 * FindChild searches only the direct children.
 */
namespace EfdReader
{
    public sealed class ElementDefinition
    {
        /// <summary>
        /// Leaves every field unset except ordered, for parsers that fill in values through the
        /// setters one at a time.
        /// </summary>
        public ElementDefinition() { }

        public ElementDefinition(string elementName, long elementId, ElementType type, Cardinality elementCardinality, object value, ElementDefinition[] childDefinitions)
        {
            name = elementName;
            id = elementId;
            cardinality = elementCardinality;
            elementType = type;
            defaultValue = value;
            children = childDefinitions;
        }

        /// <summary>
        /// Supplying children fixes the type to Container; cardinality and default value stay null.
        /// </summary>
        public ElementDefinition(string elementName, long elementId, ElementDefinition[] childDefinitions)
        {
            name = elementName;
            id = elementId;
            elementType = ElementType.Container;
            children = childDefinitions;
        }

        /// <summary>
        /// Cardinality, default value and children stay null with this constructor.
        /// </summary>
        public ElementDefinition(string elementName, long elementId, ElementType type)
        {
            name = elementName;
            id = elementId;
            elementType = type;
        }

        public ElementDefinition(string elementName, long elementId, ElementType type, Cardinality elementCardinality)
        {
            name = elementName;
            id = elementId;
            elementType = type;
            cardinality = elementCardinality;
        }

        public string GetName()
        {
            return name;
        }

        public void SetName(string value)
        {
            name = value;
        }

        public long GetId()
        {
            return id;
        }

        public void SetId(long value)
        {
            id = value;
        }

        public Cardinality GetCardinality()
        {
            return cardinality;
        }

        public void SetCardinality(Cardinality value)
        {
            cardinality = value;
        }

        public ElementType GetElementType()
        {
            return elementType;
        }

        public void SetElementType(ElementType value)
        {
            elementType = value;
        }

        public object GetDefaultValue()
        {
            return defaultValue;
        }

        public void SetDefaultValue(object value)
        {
            defaultValue = value;
        }

        public ElementDefinition[] GetChildren()
        {
            return children;
        }

        public void SetChildren(ElementDefinition[] value)
        {
            children = value;
        }

        public bool IsOrdered()
        {
            return ordered;
        }

        public void SetOrdered(bool value)
        {
            ordered = value;
        }

        /// <summary>
        /// Returns the same text as GetName.
        /// </summary>
        public string GetLabel()
        {
            return name;
        }

        /// <summary>
        /// Checks direct children only, returns the first exact, case-sensitive name match, and
        /// returns null when there are no children or no match.
        /// </summary>
        public ElementDefinition FindChild(string childName)
        {
            if (children == null)
            {
                return null;
            }
            for (int i = 0; i < children.Length; i++)
            {
                if (children[i].GetName().Equals(childName))
                {
                    return children[i];
                }
            }
            return null;
        }

        private string name;

        private long id;

        private Cardinality cardinality;

        private ElementType elementType;

        private object defaultValue;

        private ElementDefinition[] children;

        /// <summary>
        /// Definitions are ordered unless SetOrdered(false) is called.
        /// </summary>
        private bool ordered = true;
    }
}
