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
        Ok = Defined,
        NullLength = Swallowed,
        Overlap = 10,
        Discord = 11,
        OK = Defined,
        NoBothMarkers = Undefined,
        LocationsCollision = 14,
        MarkersCoincide = Swallowed,
    }
}
