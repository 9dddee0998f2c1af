namespace Ralvidor.CommonData
{
    /// <summary>When a trend kind is calculated again.</summary>
    [System.Flags]
    public enum TrendRecalcMode
    {
        None = 0,
        /// <summary>Only on the user's request.</summary>
        Manual = 0x1,
        /// <summary>When the record's artifact structure has changed.</summary>
        AutomaticDependedStructureChange = 0x2,
        /// <summary>By its own timer while input runs.</summary>
        DireviatoryPartsTimer = 0x4,
        /// <summary>The trend builds the session's one occurrence of its kind.</summary>
        OccurrenceDependentSingular = 0x8,
        /// <summary>The trend is calculated with the session's other trends.</summary>
        SessionLinked = 0x10,
    }
}
