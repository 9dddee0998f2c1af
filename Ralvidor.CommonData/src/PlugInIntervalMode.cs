namespace Ralvidor.CommonData
{
    /// <summary>
    /// Which intervals a plug-in needs: an output interval, an input interval, or both.
    /// </summary>
    [System.Flags]
    public enum PlugInIntervalMode : uint
    {
        None = 0,
        OutputMandatory = 0x1,
        InputMandatory = 0x2,
        FromMarkersToEntire = 0x4,
        FromEntireToMarkers = 0x8,
        WholeFile = 0x10,
        Markers = 0x20,
        MarkersOrWholeFile = 0x40,
        ByUserRequest = 0x80,
    }
}
