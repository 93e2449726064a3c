/*
 * Holds a tree node whose children are decoded items, with lookups by name, schema-aware
 * insertion, removal, reordering and serialization. Every structural edit builds a fresh child
 * array, swaps it in and records a change object (insert, delete or order) in the change log
 * passed to the base class. Insertion consults the element definition: when it is ordered, the new
 * child is placed after the run of existing siblings whose definition comes earliest before it in
 * the schema's child list. Writing and length calculation both add up the children's encoded
 * lengths for the size field.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;

namespace EfdReader
{
    public sealed class ContainerElement : ElementBase
    {
        /// <summary>
        /// Edits replace this array with a new one rather than changing it in place, so an array
        /// returned earlier by GetChildren keeps the old contents after InsertChild, RemoveChild or
        /// Reorder.
        /// </summary>
        private IDecodedItem[] children;

        public ContainerElement(ChangeLog changeLog, ElementDefinition definition, IDecodedItem[] children) : base(changeLog, definition)
        {
            this.children = children;
        }

        public ContainerElement(ChangeLog changeLog, ElementDefinition definition) : base(changeLog, definition)
        {
            this.children = new IDecodedItem[0];
        }

        /// <summary>
        /// Unlike the first two constructors, which share a definition passed in, these build a
        /// fresh Container definition from the name and id.
        /// </summary>
        public ContainerElement(ChangeLog changeLog, string name, long id, IDecodedItem[] children) : base(changeLog, new ElementDefinition(name, id, ElementType.Container))
        {
            this.children = children;
        }

        public ContainerElement(ChangeLog changeLog, string name, long id) : base(changeLog, new ElementDefinition(name, id, ElementType.Container))
        {
            this.children = new IDecodedItem[0];
        }

        public IDecodedItem[] GetChildren()
        {
            return this.children;
        }

        /// <summary>
        /// Matches direct children only, using exact case-sensitive string equality, and returns an
        /// empty array when none match.
        /// </summary>
        public IDecodedItem[] GetChildrenNamed(string name)
        {
            List<IDecodedItem> list = new List<IDecodedItem>();
            for (int i = 0; i < this.children.Length; i++)
            {
                if (this.children[i].GetName().Equals(name))
                {
                    list.Add(this.children[i]);
                }
            }
            return list.ToArray();
        }

        /// <summary>
        /// Keeps a direct child when its name equals any entry of names; the order of the result
        /// follows the children, not the names.
        /// </summary>
        public IDecodedItem[] GetChildrenNamedAny(string[] names)
        {
            List<IDecodedItem> list = new List<IDecodedItem>();
            for (int i = 0; i < this.children.Length; i++)
            {
                if (this.ContainsItem(names, this.children[i].GetName()))
                {
                    list.Add(this.children[i]);
                }
            }
            return list.ToArray();
        }

        /// <summary>
        /// Returns the first direct child with that name, or null when there is none; nested
        /// containers are not searched.
        /// </summary>
        public IDecodedItem FindChild(string name)
        {
            for (int i = 0; i < this.children.Length; i++)
            {
                if (this.children[i].GetName().Equals(name))
                {
                    return this.children[i];
                }
            }
            return null;
        }

        /// <summary>
        /// Searches depth first in document order below this container, excluding the container
        /// itself; a matching container is added and its own descendants are still searched.
        /// </summary>
        public IDecodedItem[] FindDescendants(string name)
        {
            List<IDecodedItem> list = new List<IDecodedItem>();
            this.CollectDescendants(name, this.children, list);
            return list.ToArray();
        }

        /// <summary>
        /// Returns the position the child was inserted at.
        /// </summary>
        public int InsertChild(IDecodedItem child)
        {
            // Containers whose definition is not ordered simply append the child at the end.
            int index = this.children.Length;
            if (this.GetDefinition().IsOrdered())
            {
                ElementDefinition[] definitions = this.GetDefinition().GetChildren();
                int schemaIndex = -1;
                // Locates the child's position in the schema by id, not by name.
                for (int i = 0; i < definitions.Length; i++)
                {
                    if (definitions[i].GetId() == child.GetId())
                    {
                        schemaIndex = i;
                        break;
                    }
                }
                if (schemaIndex == -1)
                {
                    // Only ordered containers require the child's id to appear among the
                    // definition's children; unordered ones accept any child.
                    throw new Exception("could not find " + child.GetName() + " element in DTD");
                }
                // If no child of an earlier schema type is present, insertion starts from the
                // front.
                index = 0;
                // Walks backwards through the earlier schema entries; the nearest one that has a
                // child present decides where insertion starts.
                for (int j = schemaIndex - 1; j >= 0; j--)
                {
                    string name = definitions[j].GetName();
                    int k = 0;
                    while (k < this.children.Length && !this.children[k].GetName().Equals(name))
                    {
                        k++;
                    }
                    if (k < this.children.Length)
                    {
                        // Skips the run of children with that name, which assumes same-named
                        // children sit next to each other. Example: schema A,B,C and children
                        // [A,A,C]; inserting B finds A at 0, skips to 2 and stops at C, giving
                        // [A,A,B,C].
                        index = k + 1;
                        while (index < this.children.Length && this.children[index].GetName().Equals(name))
                        {
                            index++;
                        }
                        break;
                    }
                }
                // The new child then goes after any existing children of its own name; inserting
                // another B into [A,A,B,C] starts at 2, skips the B and lands at 3.
                while (index < this.children.Length && this.children[index].GetName().Equals(child.GetName()))
                {
                    index++;
                }
            }
            IDecodedItem[] newChildren = new IDecodedItem[this.children.Length + 1];
            Array.Copy(this.children, 0, newChildren, 0, index);
            newChildren[index] = child;
            Array.Copy(this.children, index, newChildren, index + 1, this.children.Length - index);
            this.children = newChildren;
            // The change records the final index, so the same position can be found again later.
            this.RecordChange(new InsertChildChange(this, child, index));
            return index;
        }

        /// <summary>
        /// Matches by reference, not by name or value. The search runs depth first through nested
        /// containers, and the first container holding the item removes it and records the change.
        /// </summary>
        public void RemoveChild(IDecodedItem child)
        {
            for (int i = 0; i < this.children.Length; i++)
            {
                IDecodedItem item = this.children[i];
                if (item == child)
                {
                    IDecodedItem[] remaining = new IDecodedItem[this.children.Length - 1];
                    Array.Copy(this.children, 0, remaining, 0, i);
                    Array.Copy(this.children, i + 1, remaining, i, this.children.Length - i - 1);
                    this.children = remaining;
                    // The deletion is recorded on the container that actually held the child,
                    // together with the position it had.
                    this.RecordChange(new ElementDeleteChange(this, child, i));
                    return;
                }
                if (item.GetElementType() == ElementType.Container)
                {
                    // A nested container that does not hold the child throws; that exception is
                    // treated as not found and the scan moves on to the next sibling.
                    try
                    {
                        ((ContainerElement)item).RemoveChild(child);
                        return;
                    }
                    catch (Exception)
                    {
                    }
                }
            }
            // Reached only when neither this container nor any nested one holds the child.
            throw new Exception("element not found");
        }

        /// <summary>
        /// order[j] is the old index of the child that moves to position j; order [2,0,1] turns
        /// [A,B,C] into [C,A,B].
        /// </summary>
        public void Reorder(int[] order)
        {
            if (order.Length != this.children.Length)
            {
                throw new Exception("child element length does not match new order length");
            }
            int[] sorted = new int[order.Length];
            Array.Copy(order, 0, sorted, 0, order.Length);
            // After sorting, the copy must be exactly 0..n-1, which rejects duplicates and
            // out-of-range indexes.
            Array.Sort<int>(sorted);
            // The loop stops at the first position where the sorted copy differs from 0..n-1; any
            // stop before the end means duplicates or out-of-range values, e.g. [0,0,2] sorts to a
            // mismatch at 1.
            int i;
            for (i = 0; i < sorted.Length; i++)
            {
                if (i != sorted[i])
                {
                    break;
                }
            }
            if (i < sorted.Length)
            {
                throw new Exception("new order indexes are not valid");
            }
            IDecodedItem[] reordered = new IDecodedItem[this.children.Length];
            for (int j = 0; j < this.children.Length; j++)
            {
                reordered[j] = this.children[order[j]];
            }
            // The change is recorded with both the old and the new array before the field is
            // swapped.
            this.RecordChange(new ChildOrderChange(this, this.children, reordered));
            this.children = reordered;
        }

        /// <summary>
        /// Lists the schema definitions that could still be added here. Repeatable cardinalities
        /// are always listed, while ZeroOrOne and One are listed only when no child of that name
        /// exists yet.
        /// </summary>
        public ElementDefinition[] GetAllowedChildren()
        {
            List<ElementDefinition> list = new List<ElementDefinition>();
            ElementDefinition[] definitions = this.GetDefinition().GetChildren();
            foreach (ElementDefinition definition in definitions)
            {
                Cardinality cardinality = definition.GetCardinality();
                if (cardinality != Cardinality.ZeroOrOne && cardinality != Cardinality.One)
                {
                    list.Add(definition);
                }
                else if (this.FindChild(definition.GetName()) == null)
                {
                    list.Add(definition);
                }
            }
            return list.ToArray();
        }

        /// <summary>
        /// Writes the id in minimal form, then the size field, then each child in order. The size
        /// is computed from the children's encoded lengths before any child is written.
        /// </summary>
        public override void WriteTo(Stream stream)
        {
            byte[] idBytes = VarIntCodec.EncodeMinimalBytes(this.GetDefinition().GetId());
            stream.Write(idBytes, 0, idBytes.Length);
            byte[] sizeBytes = VarIntCodec.EncodeVarIntSized(this.GetContentSize(), 8);
            stream.Write(sizeBytes, 0, sizeBytes.Length);
            for (int i = 0; i < this.children.Length; i++)
            {
                this.children[i].WriteTo(stream);
            }
        }

        /// <summary>
        /// Uses the same three parts as WriteTo: id bytes, size-field bytes and content size.
        /// </summary>
        public override long GetEncodedLength()
        {
            long idLength = VarIntCodec.EncodeMinimalBytes(this.GetDefinition().GetId()).Length;
            long contentSize = this.GetContentSize();
            return idLength + VarIntCodec.EncodeVarIntSized(contentSize, 8).Length + contentSize;
        }

        /// <summary>
        /// Covers this element and its direct children only; each child gets the single-element
        /// DetachChangeLog, not this recursive form.
        /// </summary>
        public void DetachChangeLogs()
        {
            this.DetachChangeLog();
            for (int i = 0; i < this.children.Length; i++)
            {
                this.children[i].DetachChangeLog();
            }
        }

        /// <summary>
        /// Recursive helper for FindDescendants that appends matches to result in pre-order.
        /// </summary>
        private void CollectDescendants(string name, IDecodedItem[] items, List<IDecodedItem> result)
        {
            foreach (IDecodedItem item in items)
            {
                if (item.GetName().Equals(name))
                {
                    result.Add(item);
                }
                if (item is ContainerElement)
                {
                    IDecodedItem[] nested = ((ContainerElement)item).GetChildren();
                    this.CollectDescendants(name, nested, result);
                }
            }
        }

        /// <summary>
        /// Returns 0 for a container with no children.
        /// </summary>
        private long GetContentSize()
        {
            long size = 0L;
            for (int i = 0; i < this.children.Length; i++)
            {
                size += this.children[i].GetEncodedLength();
            }
            return size;
        }

        /// <summary>
        /// Uses Equals on each entry, so string names match by value.
        /// </summary>
        private bool ContainsItem(object[] items, object value)
        {
            for (int i = 0; i < items.Length; i++)
            {
                if (items[i].Equals(value))
                {
                    return true;
                }
            }
            return false;
        }
    }
}
