namespace Ralvidor.CommonData
{
    /// <summary>
    /// Constants the program names by kind.
    /// </summary>
    public static class Const
    {
        /// <summary>Occurrence kinds.</summary>
        public static class OccurrenceGlobalType
        {
            public const GlobalOccurrenceType UIDData = GlobalOccurrenceType.UIDData;
        }
    }
}
