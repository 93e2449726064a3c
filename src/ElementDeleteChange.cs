/*
 * Records the deletion of an element from a container. It keeps the parent, the removed element
 * and the index it held there, so the position is still known once the element is gone.
 */
namespace EfdReader
{
    public sealed class ElementDeleteChange : IRecordSource
    {
        public ElementDeleteChange(ContainerElement parentElement, IDecodedItem deletedElement, int position)
        {
            parent = parentElement;
            element = deletedElement;
            index = position;
        }

        public ContainerElement GetParent()
        {
            return parent;
        }

        public IDecodedItem GetElement()
        {
            return element;
        }

        public int GetIndex()
        {
            return index;
        }

        public ChangeKind GetKind()
        {
            return ChangeKind.Delete;
        }

        public string GetLabel()
        {
            // The parent must be set, since its name is part of the label.
            return "Element " + element.GetName() + " deleted from element " + parent.GetName();
        }

        private ContainerElement parent;

        private IDecodedItem element;

        private int index;
    }
}
