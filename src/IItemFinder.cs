namespace EfdReader
{
    /// <summary>
    /// Finds the element definitions in a schema text.
    /// </summary>
    public interface IItemFinder
    {
        ElementDefinition[] FindItems(string source);
    }
}
