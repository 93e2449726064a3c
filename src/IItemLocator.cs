namespace EfdReader
{
    /// <summary>
    /// Finds the header declaration in a schema text.
    /// </summary>
    public interface IItemLocator
    {
        HeaderInfo FindItem(string source);
    }
}
