namespace Ralvidor.CommonData
{
    public static class GlobalOccurrenceTypeExtentions
    {
        /// <summary>Kinds of events that always span an interval.</summary>
        public static bool IsIntervalEntity(this GlobalOccurrenceType Type)
        {
            return Type == GlobalOccurrenceType.Artifact || Type == GlobalOccurrenceType.FilterZone;
        }

        /// <summary>Plain labels with a text (a user's label, mark, marker or the patient's mark), as other programs' formats keep them.</summary>
        public static bool IsSimpleLabel(this GlobalOccurrenceType Type)
        {
            return Type == GlobalOccurrenceType.LABEL || Type == GlobalOccurrenceType.Mark || Type == GlobalOccurrenceType.MarkerFlag
                || Type == GlobalOccurrenceType.Marker || Type == GlobalOccurrenceType.PatientMark;
        }
    }
}
