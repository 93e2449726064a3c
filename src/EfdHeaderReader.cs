using System;
using System.IO;

namespace EfdReader
{
    /// <summary>
    /// Reads the EBML header that opens an EFD file.
    /// </summary>
    public sealed class EfdHeaderReader
    {
        /// <summary>
        /// Reads the EBML element at the start of the file and its children, which must all be
        /// header fields; the file is closed again before returning.
        /// </summary>
        public EfdHeader ReadHeader(string filePath)
        {
            // The first root of the EBML header definition is the EBML element itself, and its
            // children are the only fields allowed here.
            ElementDefinition ebml = new EbmlHeaderDefinition().GetRootElements()[0];
            // No change log is passed, because header elements are not edited.
            ElementFactory factory = new ElementFactory(null);
            using (FileStream stream = new FileStream(filePath, FileMode.Open, FileAccess.Read))
            {
                // The id is read with its length marker kept, as the definitions store it; 0x41
                // 0x23 reads as 0x4123.
                if (VarIntCodec.ReadVarIntMasked(stream, true) != ebml.GetId())
                {
                    throw new Exception("file does not start with an EBML header");
                }
                // The size is read with its marker removed, so end is the absolute position just
                // past the header's payload.
                long size = VarIntCodec.ReadVarInt(stream);
                long end = stream.Position + size;
                System.Collections.Generic.List<IDecodedItem> children = new System.Collections.Generic.List<IDecodedItem>();
                while (stream.Position < end)
                {
                    long id = VarIntCodec.ReadVarIntMasked(stream, true);
                    // The payload length comes from the file, and a short Read means the file
                    // ended early.
                    byte[] payload = new byte[VarIntCodec.ReadVarInt(stream)];
                    if (stream.Read(payload, 0, payload.Length) != payload.Length)
                    {
                        throw new Exception("unexpected end of file in EBML header");
                    }
                    ElementDefinition definition = null;
                    // When ids repeat, the last matching definition wins.
                    foreach (ElementDefinition child in ebml.GetChildren())
                    {
                        if (child.GetId() == id)
                        {
                            definition = child;
                        }
                    }
                    if (definition == null)
                    {
                        // An unknown id aborts the read instead of being skipped.
                        throw new Exception("element id 0x" + id.ToString("X") + " is not part of the EBML header");
                    }
                    children.Add(factory.CreateElement(definition, payload));
                }
                // The cast relies on the factory building a ContainerElement for the EBML
                // definition.
                return new EfdHeader((ContainerElement)factory.CreateContainer(ebml, children.ToArray()));
            }
        }
    }
}
