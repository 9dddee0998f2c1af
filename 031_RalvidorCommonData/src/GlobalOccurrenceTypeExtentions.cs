namespace Ralvidor.CommonData
{
    public static class GlobalOccurrenceTypeExtentions
    {
        /// <summary>Kinds of events that always span an interval.</summary>
        public static bool IsIntervalEntity(this GlobalOccurrenceType Type)
        {
            return Type == GlobalOccurrenceType.Artifact || Type == GlobalOccurrenceType.FilterZone;
        }
    }
}
