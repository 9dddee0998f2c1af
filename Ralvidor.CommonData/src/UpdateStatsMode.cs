/*
 * Nine modes for updating statistics, numbered 0 through 8.
 */
namespace Ralvidor.CommonData
{
    public enum UpdateStatsMode
    {
        NotUseSkipFlag = 0,
        NoStats = 1,
        ExStats = 2,
        Stats = 3,
        NoUpdate = 4,
        None = 5,
        Values = 6,
        Single = 7,
        Simple = 8,
    }
}
