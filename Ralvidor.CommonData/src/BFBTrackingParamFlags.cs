namespace Ralvidor.CommonData
{
    /// <summary>
    /// Where a tracking line shows and how it takes part.
    /// </summary>
    [System.Flags]
    public enum BFBTrackingParamFlags : uint
    {
        None = 0,
        Visible = 0x1,
        SlidingConsideringEnabled = 0x2,
        ShowInMainGraph = 0x4,
        ShowInPresenterGraph = 0x8,
        ShowInPresenterLegend = 0x10,
        /// <summary>The line the trend's statistics follow.</summary>
        MainFlag = 0x20,
        EnableFlag = 0x40,
    }
}
