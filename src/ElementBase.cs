/*
 * Common base for decoded elements. It holds the definition, the payload bytes (empty at first,
 * never null here), a change log reference and three flags. WriteTo emits the id, a size field and
 * the payload, and GetEncodedLength returns the same byte count, so a subclass that overrides one
 * must override the other. Subclasses log edits through RecordChange, which needs both an attached
 * log and tracking switched on; the log may also drop records while suspended.
 */
using System.IO;

namespace EfdReader
{
    public abstract class ElementBase : IDecodedItem
        {
            public ElementBase(ChangeLog log, ElementDefinition elementDefinition)
            {
                changeLog = log;
                definition = elementDefinition;
                data = new byte[0];
                persistent = true;
                editable = true;
                trackingChanges = true;
            }

            /// <summary>
            /// Builds a fresh definition with no cardinality, children or default value.
            /// </summary>
            public ElementBase(ChangeLog log, string name, long id, ElementType type) : this(log, new ElementDefinition(name, id, type))
            {
            }

            public ElementDefinition GetDefinition()
            {
                return definition;
            }

            public void SetDefinition(ElementDefinition elementDefinition)
            {
                definition = elementDefinition;
            }

            public long GetId()
            {
                return definition.GetId();
            }

            public string GetName()
            {
                return definition.GetName();
            }

            public ElementType GetElementType()
            {
                return definition.GetElementType();
            }

            public virtual void WriteTo(Stream stream)
            {
                byte[] idBytes = VarIntCodec.EncodeMinimalBytes(definition.GetId());
                stream.Write(idBytes, 0, idBytes.Length);
                // The size field encodes the payload length and is allowed up to 8 bytes.
                byte[] sizeBytes = VarIntCodec.EncodeVarIntSized(data.Length, 8);
                stream.Write(sizeBytes, 0, sizeBytes.Length);
                stream.Write(data, 0, data.Length);
            }

            public virtual long GetEncodedLength()
            {
                // Must stay in step with WriteTo, or callers that size a parent from this value
                // will disagree with the bytes written.
                return VarIntCodec.EncodeMinimalBytes(definition.GetId()).Length + VarIntCodec.EncodeVarIntSized(data.Length, 8).Length + data.Length;
            }

            public void SetPersistent(bool value)
            {
                persistent = value;
            }

            public bool IsPersistent()
            {
                return persistent;
            }

            public void SetEditable(bool value)
            {
                editable = value;
            }

            public bool IsEditable()
            {
                return editable;
            }

            /// <summary>
            /// No member here sets the log again, so after this call RecordChange stops recording
            /// for good.
            /// </summary>
            public void DetachChangeLog()
            {
                changeLog = null;
            }

            public void SetTrackingChanges(bool value)
            {
                trackingChanges = value;
            }

            public bool IsTrackingChanges()
            {
                return trackingChanges;
            }

            public string GetDisplayName()
            {
                return definition.GetName();
            }

            protected void RecordChange(IRecordSource change)
            {
                // Both conditions must hold; tracking off or a detached log drops the change
                // silently.
                if (changeLog != null && trackingChanges)
                {
                    changeLog.Record(change);
                }
            }

            protected ElementDefinition definition;

            /// <summary>
            /// Subclasses read and replace this array directly.
            /// </summary>
            protected byte[] data;

            private ChangeLog changeLog;

            private bool persistent;

            private bool editable;

            private bool trackingChanges;
        }
}
