namespace Ralvidor.CommonData
{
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
        Ok = 8,
        NullLength = 9,
        Overlap = 10,
        Discord = 11,
        OK = 12,
        NoBothMarkers = 13,
        LocationsCollision = 14,
        MarkersCoincide = 15,
    }
}
