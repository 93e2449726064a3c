using System.IO;

namespace EfdReader
{
    /// <summary>
    /// An element of a decoded document, as containers, the factory and the change records see it.
    /// </summary>
    public interface IDecodedItem
    {
        long GetId();

        string GetName();

        ElementType GetElementType();

        void WriteTo(Stream stream);

        long GetEncodedLength();

        void DetachChangeLog();
    }
}
