using System;

namespace Ralvidor.CommonData
{
    /// <summary>What a mark of the time line shows.</summary>
    [Flags]
    public enum TimePointDrawDataType
    {
        Normal = 0,
        MainTime = 1 << 0,
        SubTime = 1 << 1,
        MainChar = 1 << 2,
        SubChar = 1 << 3,
        EndingTime = 1 << 4,
    }
}
