namespace EfdReader
{
    /// <summary>
    /// The EFD format versions the library knows; Unset stands for any other version.
    /// </summary>
    public enum CodeKind
    {
        Unset,
        Code21,
        Code23,
        Code24,
        Code25,
        Code26,
        Code27
    }
}
