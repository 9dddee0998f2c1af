namespace Ralvidor.CommonData
{
    /// <summary>
    /// What a plug-in may do with the data handed to it.
    /// </summary>
    [System.Flags]
    public enum PlugInPermissions : uint
    {
        None = 0,
        Read = 0x1,
        Write = 0x2,
        Delete = 0x4,
        Execute = 0x8,
        Limit1 = 0x100,
        Limit2 = 0x200,
        Limit3 = 0x400,
        All = 0xFFFF,
    }
}
