namespace Ralvidor.CommonData
{
    /// <summary>
    /// The occurrence kinds the exports single out, under the names they use.
    /// </summary>
    public static class OccurrenceTypes
    {
        /// <summary>A comment: written beside every sample it spans.</summary>
        public const GlobalOccurrenceType ET_Comment = GlobalOccurrenceType.Comment;
    }
}
