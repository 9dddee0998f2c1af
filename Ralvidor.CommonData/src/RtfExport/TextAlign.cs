namespace Ralvidor.CommonData.RtfExport
{
    /// <summary>
    /// Alignment of the text in an RTF table cell.
    /// </summary>
    public enum TextAlign
    {
        DEFAULT = 0,

        LEFT = 1,
        Left = LEFT,
        TextAlignLeft = LEFT,

        CENTER = 2,
        CENTRE = CENTER,
        Center = CENTER,

        RIGHT = 3,
        Right = RIGHT,

        TextAlignTop = 4,
    }
}
