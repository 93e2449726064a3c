namespace EfdReader
{
    /// <summary>
    /// One entry of a ChangeLog: the kind of change and a readable description of it.
    /// </summary>
    public interface IRecordSource
    {
        ChangeKind GetKind();

        string GetLabel();
    }
}
