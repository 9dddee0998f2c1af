using System;

namespace Ralvidor.Essentials
{
    /// <summary>
    /// Features of the program that can be switched on as a whole.
    /// </summary>
    [Flags]
    public enum ProgramGlobalFeature
    {
        ApplicationRecovery = 1,
        CustomIcon = 2,
        DashBoard = 4,
        DoUpdateRecents = 8,
        KeyboardShortCut = 16,
        Libraries = 32,
        PositionComposition = 64,
        Protection = 128,
        RecentFiles = 256,
    }
}
