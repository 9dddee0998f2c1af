/*
 * Four options for locating a sleep stage, numbered 0 to 3.
 */
namespace Ralvidor.CommonData
{
    public enum SleepStageLocateOptions
    {
        ClosestBack = 0,
        AtCurrentOffset = 1,
        AtCurrentFrame = 2,
        AtNextFrame = 3,
    }
}
