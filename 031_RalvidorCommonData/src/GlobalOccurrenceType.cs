namespace Ralvidor.CommonData
{
    /// <summary>
    /// Role of an occurrence (event mark) in the record.
    /// </summary>
    public enum GlobalOccurrenceType
    {
        Default = 0,
        DefaultProbe = 1,
        Artifact = 2,
        EpochMarker = 3,
        Error = 4,
        FilterZone = 5,
        Invisble = 6,
        SpecialMarkerLayer1 = 7,
        SpecialMarkerLayer2 = 8,
        SpecialMarkerLayer3 = 9,
        Spikes = 10,
        Stimulus = 11,
        VirtualNonInfluencing = 12,
    }
}
