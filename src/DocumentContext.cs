/*
 * Bundles a decoded document: an optional name, its schema, a change log, and a root container
 * named "root" with id 0 that wraps the top-level elements. The root's definition receives the
 * schema's top-level element definitions as its children, so insertion and allowed-child queries
 * on the root consult the schema. GetChanges returns the log's contents as an array and Flush
 * clears the log.
 */
using System.Linq;

namespace EfdReader
{
    public sealed class DocumentContext
    {
        public DocumentContext(string name, IDecodedItem[] elements, ElementSchema schema, ChangeLog changeLog)
        {
            this.name = name;
            this.schema = schema;
            this.changeLog = changeLog;
            this.root = new ContainerElement(changeLog, "root", 0L, elements);
            // The root's definition is created inside the ContainerElement constructor, so setting
            // its children here affects only this root.
            this.root.GetDefinition().SetChildren(schema.GetElements());
        }

        public DocumentContext(IDecodedItem[] elements, ElementSchema schema, ChangeLog changeLog)
        {
            // An unnamed context keeps a null name until SetName is called.
            this.name = null;
            this.schema = schema;
            this.changeLog = changeLog;
            this.root = new ContainerElement(changeLog, "root", 0L, elements);
            this.root.GetDefinition().SetChildren(schema.GetElements());
        }
        public string GetName()
        {
            return this.name;
        }
        public void SetName(string name)
        {
            this.name = name;
        }
        public ContainerElement GetRoot()
        {
            return this.root;
        }
        public ElementSchema GetSchema()
        {
            return this.schema;
        }
        public IRecordSource[] GetChanges()
        {
            return this.changeLog.ToArray();
        }
        /// <summary>
        /// Clears the shared log that every element created with it records into, so GetChanges
        /// returns an empty array afterwards.
        /// </summary>
        public void Flush()
        {
            this.changeLog.Clear();
        }
        public ChangeLog GetChangeLog()
        {
            return this.changeLog;
        }

        private string name;

        private ContainerElement root;

        private ElementSchema schema;

        private ChangeLog changeLog;
    }
}
