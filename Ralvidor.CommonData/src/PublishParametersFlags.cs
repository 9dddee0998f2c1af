/*
 * Behaviour switches of a publication, each a distinct bit, so several combine by bitwise OR; None
 * clears all.
 */
namespace Ralvidor.CommonData
{
    /// <summary>
    /// How a publication behaves.
    /// </summary>
    [System.Flags]
    public enum PublishParametersFlags : uint
    {
        None = 0,
        UserInteraction = 0x1,
        WarningMessage = 0x2,
        ImageDisplay = 0x4,
        SliceTileMerger = 0x8,
        AutoAdvance = 0x10,
        LoopPlayback = 0x20,
    }
}
