namespace Ralvidor.CommonData
{
    /// <summary>
    /// What a plug-in needs before it is offered, each flag named after its bit: 0x001 and 0x002
    /// the module it may not run in, 0x010/0x020/0x080 the input state, 0x100 a session with
    /// visible data, 0x200 both interval markers, 0x10000-0x80000 the export formats.
    /// </summary>
    [System.Flags]
    public enum PlugInRequirements : uint
    {
        None = 0,
        PlugIn_0x001 = 0x001,
        PlugIn_0x002 = 0x002,
        PlugIn_0x10 = 0x10,
        PlugIn_0x20 = 0x20,
        PlugIn_0x80 = 0x80,
        PlugIn_0x100 = 0x100,
        PlugIn_0x200 = 0x200,
        PlugIn_0x10000 = 0x10000,
        PlugIn_0x20000 = 0x20000,
        PlugIn_0x30000 = PlugIn_0x10000 | PlugIn_0x20000,
        PlugIn_0x40000 = 0x40000,
        PlugIn_0x80000 = 0x80000,
    }
}
