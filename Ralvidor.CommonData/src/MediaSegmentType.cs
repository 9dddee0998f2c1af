namespace Ralvidor.CommonData
{
    /// <summary>Kind of a recorded media segment.</summary>
    public enum MediaSegmentType
    {
        VideoInput = 0,
        AudioInput = 1,
    }
}
