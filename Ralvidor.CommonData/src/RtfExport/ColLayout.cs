namespace Ralvidor.CommonData.RtfExport
{
    /// <summary>
    /// Borders (twips, -1: none) and alignment of an RTF table column; Index -1 stands for every
    /// column without a layout of its own.
    /// </summary>
    public class ColLayout
    {
        public int Index { get; set; } = -1;
        public int LeftBorderWidth { get; set; }
        public int RightBorderWidth { get; set; }
        public TextAlign TextAlign { get; set; }
    }
}
