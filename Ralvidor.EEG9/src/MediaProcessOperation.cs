using System;

namespace Ralvidor.EEG9
{
    /// <summary>
    /// How the media trimmer treats the marked periods: keep them (asking first), and whether the
    /// marked or the unmarked time is meant.
    /// </summary>
    [Flags]
    public enum MediaProcessOperation
    {
        None = 0,
        KeepMarkedPeriods = 0x1,
        InvertRange = 0x2
    }
}
