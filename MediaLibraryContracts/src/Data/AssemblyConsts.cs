namespace MediaLibraryContracts.Data
{
    /// <summary>
    /// Names the contracts assembly: the program logs the assembly's version, which the media
    /// libraries it loads are checked against.
    /// </summary>
    public static class AssemblyConsts
    {
    }
}
