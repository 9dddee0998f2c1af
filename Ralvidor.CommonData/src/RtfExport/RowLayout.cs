using System.Drawing;

namespace Ralvidor.CommonData.RtfExport
{
    /// <summary>
    /// Borders (twips, -1: none), shading (hundredths of a percent), colour and alignment of an
    /// RTF table row; Index -1 stands for every row without a layout of its own. A SingleCol row
    /// is one cell across the table.
    /// </summary>
    public class RowLayout
    {
        public int Index { get; set; } = -1;
        public int TopBorderWidth { get; set; }
        public int BottomBorderWidth { get; set; }
        public int Shading { get; set; }
        public Color BackColor { get; set; } = Color.Empty;
        public bool SingleCol { get; set; }
        public TextAlign TextAlign { get; set; }
    }
}
