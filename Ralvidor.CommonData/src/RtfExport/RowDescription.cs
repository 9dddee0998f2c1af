namespace Ralvidor.CommonData.RtfExport
{
    /// <summary>
    /// Shading (hundredths of a percent), first column width and right/bottom borders (twips) and
    /// alignment of a kind of RTF table row.
    /// </summary>
    public class RowDescription
    {
        public int Shading { get; set; }
        public int FirstColShading { get; set; }
        public int FirstColWidth { get; set; }
        public int BorderWidthRight { get; set; }
        public int BorderWidthBottom { get; set; }
        public TextAlign TextAlign { get; set; }
    }
}
