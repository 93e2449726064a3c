/*
 * Builds a fixed schema fragment for the EBML header. It has one required container named EBML
 * whose seven children are all optional; they are unsigned integers except DocType, which is typed
 * Binary. Each instance creates its own definition objects, so changes made through one instance's
 * definitions do not reach another's.
 */
namespace EfdReader
{
    public sealed class EbmlHeaderDefinition
    {
        public EbmlHeaderDefinition()
        {
            // The header's children, each with a numeric id, a type and ZeroOrOne cardinality.
            ElementDefinition[] headerChildren = new ElementDefinition[]
            {
                new ElementDefinition("EBMLVersion", 17030L, ElementType.UnsignedInteger, Cardinality.ZeroOrOne),
                new ElementDefinition("EBMLReadVersion", 17143L, ElementType.UnsignedInteger, Cardinality.ZeroOrOne),
                new ElementDefinition("EBMLMaxIDWidth", 17138L, ElementType.UnsignedInteger, Cardinality.ZeroOrOne),
                new ElementDefinition("EBMLMaxSizeWidth", 17139L, ElementType.UnsignedInteger, Cardinality.ZeroOrOne),
                new ElementDefinition("DocType", 17026L, ElementType.Binary, Cardinality.ZeroOrOne),
                new ElementDefinition("DocTypeVersion", 17031L, ElementType.UnsignedInteger, Cardinality.ZeroOrOne),
                new ElementDefinition("DocTypeReadVersion", 17029L, ElementType.UnsignedInteger, Cardinality.ZeroOrOne)
            };
            // The only root entry is the EBML container, with cardinality One and the children
            // above attached.
            this.rootElements = new ElementDefinition[]
            {
                new ElementDefinition("EBML", 440786851L, ElementType.Container, Cardinality.One, null, headerChildren)
            };
        }

        public ElementDefinition[] GetRootElements()
        {
            return this.rootElements;
        }

        private ElementDefinition[] rootElements;
    }
}
