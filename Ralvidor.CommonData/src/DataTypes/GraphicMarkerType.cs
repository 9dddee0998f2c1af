namespace Ralvidor.CommonData.DataTypes
{
    /// <summary>
    /// The occurrence kinds the GARLARA export sorts by: media marks, the preferred (selected)
    /// mark, and artifacts.
    /// </summary>
    public static class GraphicMarkerType
    {
        public const GlobalOccurrenceType eMP = GlobalOccurrenceType.MediaOccurrence;
        public const GlobalOccurrenceType ePreferred = GlobalOccurrenceType.Selected;
        public const GlobalOccurrenceType eED = GlobalOccurrenceType.Artifact;
    }
}
