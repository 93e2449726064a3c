/*
 * Creates concrete decoded elements from schema definitions, giving every element the change log
 * passed at construction so their edits are recorded in one place. CreateElement dispatches on the
 * definition's type to the matching element class with raw bytes. The typed helpers take
 * already-decoded values and throw when the definition has the wrong type. CreateBinaryElement
 * builds an element from a file path, offset and length instead of a byte array.
 */
using System;

namespace EfdReader
{
    public sealed class ElementFactory
    {
        public ElementFactory(ChangeLog changeLog)
        {
            this.changeLog = changeLog;
        }

        /// <summary>
        /// Types are compared by reference against the shared ElementType instances; Unknown and
        /// any other value fall through to the exception.
        /// </summary>
        public IDecodedItem CreateElement(ElementDefinition definition, byte[] data)
        {
            ElementType type = definition.GetElementType();
            if (type == ElementType.Date)
            {
                return new DateElement(this.changeLog, definition, data);
            }
            if (type == ElementType.Float)
            {
                return new FloatElement(this.changeLog, definition, data);
            }
            if (type == ElementType.SignedInteger)
            {
                return new LongElement(this.changeLog, definition, data);
            }
            if (type == ElementType.String)
            {
                return new StringElement(this.changeLog, definition, data);
            }
            if (type == ElementType.UnsignedInteger)
            {
                return new UnsignedElement(this.changeLog, definition, data);
            }
            if (type == ElementType.Binary)
            {
                return new BinaryElement(this.changeLog, definition, data);
            } else if (type == ElementType.Blob)
            {
                return new BlobElement(this.changeLog, definition, data);
            } else if (type == ElementType.Container)
            {
                // A container is created empty and the data argument is ignored for it.
                return new ContainerElement(this.changeLog, definition);
            }
            throw new Exception("unrecognized DTD element type");
        }

        public IDecodedItem CreateBinaryElement(ElementDefinition definition, string filePath, long offset, long length)
        {
            ElementType type = definition.GetElementType();
            // Both Binary and Blob definitions are accepted, and either yields a
            // FileBinaryElement.
            if (type != ElementType.Binary && type != ElementType.Blob)
            {
                throw new Exception("DTD element is not BINARY type");
            }
            return new FileBinaryElement(this.changeLog, definition, filePath, offset, length);
        }
        public IDecodedItem CreateContainer(ElementDefinition definition, IDecodedItem[] children)
        {
            if (definition.GetElementType() != ElementType.Container)
            {
                throw new Exception("DTD element is not CONTAINER type");
            }
            return new ContainerElement(this.changeLog, definition, children);
        }

        /// <summary>
        /// The same long is passed for both signed and unsigned definitions; other types throw.
        /// </summary>
        public IDecodedItem CreateIntegerElement(ElementDefinition definition, long value)
        {
            ElementType type = definition.GetElementType();
            if (type == ElementType.SignedInteger)
            {
                return new LongElement(this.changeLog, definition, value);
            }
            if (type == ElementType.UnsignedInteger)
            {
                return new UnsignedElement(this.changeLog, definition, value);
            }
            throw new Exception("DTD element is not a SINT or UINT type");
        }

        public IDecodedItem CreateStringElement(ElementDefinition definition, string value)
        {
            if (definition.GetElementType() != ElementType.String)
            {
                throw new Exception("DTD element is not a STRING type");
            }
            return new StringElement(this.changeLog, definition, value);
        }
        private ChangeLog changeLog;
    }
}
