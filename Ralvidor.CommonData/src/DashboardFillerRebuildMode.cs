using System;

namespace Ralvidor.CommonData
{
    /// <summary>
    /// What a dashboard's fillers rebuild.
    /// </summary>
    [Flags]
    public enum DashboardFillerRebuildMode : uint
    {
        OnDebutFull = 1u << 0,
    }
}
