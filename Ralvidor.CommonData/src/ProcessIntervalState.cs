namespace Ralvidor.CommonData
{
    /// <summary>
    /// What ProcessTickInterval.GetIntervalState finds; the callers' other names for the same
    /// findings stand beside them (a positive length is Ok, coinciding edges a null length, no
    /// edge at all no markers, an interval veiled by exclusions a collision of locations).
    /// </summary>
    public enum ProcessIntervalState
    {
        Defined = 0,
        Swallowed = 1,
        VeiledDefined = 2,
        Undefined = 3,
        SemiDefined = 4,
        None = 5,
        notready = 6,
        IntersectedWithArtifacts = 7,
        Ok = Defined,
        NullLength = Swallowed,
        Overlap = 10,
        Discord = 11,
        OK = Defined,
        NoBothMarkers = Undefined,
        LocationsCollision = VeiledDefined,
        MarkersCoincide = Swallowed,
    }
}
