using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Text;

namespace Ralvidor.CommonData.RtfExport
{
    /// <summary>
    /// Writes an RTF document in a code page: the standard headers, then text, then the close.
    /// </summary>
    public class RTFFile
    {
        /// <summary>Border width (twips) of a shaded (header) table cell.</summary>
        public const int BORDER_WIDTH_SHADED_CELL = 15;

        /// <summary>Shading (hundredths of a percent) of a table header cell.</summary>
        public const int CELL_SHADING_HEADER = 1500;

        /// <summary>Most columns one table is written with before it is split.</summary>
        public const int MAX_COLS_IN_TABLE = 10;

        /// <summary>How a wide table is split into sub-tables.</summary>
        public struct TableFormat
        {
            public int max_cols_in_subtable;
            public int min_cols_to_use_subtables;
            public int min_cols_in_last_subtable;
            /// <summary>Width (twips) the table's columns share.</summary>
            public int BaseWidth;

            public static TableFormat Default
            {
                get
                {
                    return new TableFormat()
                    {
                        max_cols_in_subtable = MAX_COLS_IN_TABLE,
                        min_cols_to_use_subtables = MAX_COLS_IN_TABLE,
                        min_cols_in_last_subtable = 1,
                        BaseWidth = 9000,
                    };
                }
            }
        }

        /// <summary>The colour table every document starts with: \cfN takes entry N (0 is auto).</summary>
        private static readonly Color[] StandardColors =
        {
            Color.Black, Color.Blue, Color.Cyan, Color.Lime, Color.Magenta, Color.Red, Color.Yellow, Color.White,
            Color.Navy, Color.Teal, Color.Green, Color.Purple, Color.Maroon, Color.Olive, Color.Gray, Color.Silver,
        };

        private readonly bool embeddedObjectsEnabled;
        private StreamWriter writer;
        private int codePage;
        private List<Color> customColors;

        /// <summary>The first error met.</summary>
        public RTFFileError Error { get; private set; }

        /// <summary>Called for each table cell: what it returns is written before the cell's text.</summary>
        public GetRTFFileCellContext GetCellContent;

        public RTFFile(bool EmbeddedObjectsEnabled)
        {
            embeddedObjectsEnabled = EmbeddedObjectsEnabled;
        }

        public bool Open(string FileName, int CodePage)
        {
            codePage = CodePage;
            try
            {
                writer = new StreamWriter(FileName, false, Encoding.GetEncoding(CodePage));
                return true;
            }
            catch (Exception)
            {
                Error = RTFFileError.OpenFile;
                return false;
            }
        }

        /// <summary>Document start: character set, code page, font and colour tables; custom colours follow the standard ones.</summary>
        public void WriteStandardHeaders(List<Color> CustomColors = null)
        {
            customColors = CustomColors;
            StringBuilder sb = new StringBuilder();
            sb.Append("{\\rtf1\\ansi\\ansicpg" + codePage + "\\deff0{\\fonttbl{\\f0\\fswiss Arial;}}{\\colortbl;");
            foreach (Color c in StandardColors)
                sb.AppendFormat("\\red{0}\\green{1}\\blue{2};", c.R, c.G, c.B);
            if (CustomColors != null)
                foreach (Color c in CustomColors)
                    sb.AppendFormat("\\red{0}\\green{1}\\blue{2};", c.R, c.G, c.B);
            sb.Append("}\\f0\\fs20 ");
            Write(sb.ToString());
        }

        /// <summary>
        /// Writes RTF text. With ApplyFormat, line breaks become paragraphs and tabs RTF tabs;
        /// FormatType 0 starts the text in the plain body font, other types keep the current one.
        /// </summary>
        public void WriteString(string Text, bool applyFormat = false, int formatType = 0)
        {
            if (Text == null) return;
            StringBuilder sb = new StringBuilder();
            if (applyFormat)
            {
                if (formatType == 0) sb.Append("{\\plain\\f0\\fs20 ");
                sb.Append(Text.Replace("\r\n", "\n").Replace("\n", "\\par ").Replace("\t", "\\tab "));
                if (formatType == 0) sb.Append("}");
            }
            else
                sb.Append(Text);
            Write(sb.ToString());
        }

        /// <summary>The layout a plain table is written with: thin borders, the first row a shaded, centred header.</summary>
        public TableLayoutDescription GetStandardTableLayout()
        {
            TableLayoutDescription layout = new TableLayoutDescription();
            layout.AddColLayout(new ColLayout() { LeftBorderWidth = 10, RightBorderWidth = 10, TextAlign = TextAlign.Left });
            layout.AddRowLayout(new RowLayout() { TopBorderWidth = 10, BottomBorderWidth = 10, TextAlign = TextAlign.Left });
            layout.AddRowLayout(new RowLayout() { Index = 1, TopBorderWidth = BORDER_WIDTH_SHADED_CELL, BottomBorderWidth = BORDER_WIDTH_SHADED_CELL, Shading = CELL_SHADING_HEADER, TextAlign = TextAlign.Center });
            return layout;
        }

        /// <summary>
        /// A table of Columns columns from tab-ended cells, row after row (line breaks in the text
        /// are not cells).
        /// </summary>
        public void WriteTable(string Text, int Columns, TableLayoutDescription Layout, TableFormat Format)
        {
            if (Text == null || Columns <= 0) return;
            List<string> cells = SplitCells(Text.Replace("\r", "").Replace("\n", ""));
            List<string[]> rows = new List<string[]>();
            for (int n = 0; n < cells.Count; n += Columns)
            {
                string[] row = new string[Columns];
                for (int c = 0; c < Columns; c++)
                    row[c] = n + c < cells.Count ? cells[n + c] : string.Empty;
                rows.Add(row);
            }
            WriteRows(rows, Columns, Layout, Format, null);
        }

        /// <summary>
        /// A table with a row a line and a cell a tab-ended piece. A table wider than the format
        /// allows is split into sub-tables that each repeat the first column and hold at most
        /// max_cols_in_subtable columns, the last one at least min_cols_in_last_subtable.
        /// </summary>
        public void WriteTableSmart(string Text, TableLayoutDescription Layout, TableFormat Format)
        {
            if (Text == null) return;
            List<string[]> rows = new List<string[]>();
            int columns = 0;
            foreach (string line in Text.Replace("\r", "").Split('\n'))
            {
                if (line.Length == 0) continue;
                string[] row = SplitCells(line).ToArray();
                columns = Math.Max(columns, row.Length);
                rows.Add(row);
            }
            if (columns == 0) return;
            int max = Format.max_cols_in_subtable;
            if (max < 2 || columns < Format.min_cols_to_use_subtables || columns <= max)
            {
                WriteRows(rows, columns, Layout, Format, null);
                return;
            }
            // Data columns (all but the first) shared out in chunks; the last chunk is topped up
            // from the one before it when it is too narrow.
            List<List<int>> chunks = new List<List<int>>();
            for (int c = 1; c < columns; c++)
            {
                if (chunks.Count == 0 || chunks[chunks.Count - 1].Count == max - 1)
                    chunks.Add(new List<int>());
                chunks[chunks.Count - 1].Add(c);
            }
            List<int> last = chunks[chunks.Count - 1];
            while (chunks.Count > 1 && last.Count + 1 < Format.min_cols_in_last_subtable && chunks[chunks.Count - 2].Count > 1)
            {
                List<int> before = chunks[chunks.Count - 2];
                last.Insert(0, before[before.Count - 1]);
                before.RemoveAt(before.Count - 1);
            }
            foreach (List<int> chunk in chunks)
            {
                List<int> map = new List<int>() { 0 };
                map.AddRange(chunk);
                WriteRows(rows, map.Count, Layout, Format, map);
                Write("{\\par}");
            }
        }

        /// <summary>The cells of a text, each ended by a tab; a last piece without a tab is a cell too.</summary>
        private static List<string> SplitCells(string Text)
        {
            List<string> cells = new List<string>(Text.Split('\t'));
            if (cells.Count > 0 && cells[cells.Count - 1].Length == 0)
                cells.RemoveAt(cells.Count - 1);
            return cells;
        }

        /// <summary>
        /// Writes the rows as an RTF table; Map picks the source column of each written column.
        /// Layouts with Index -1 apply to the rows (columns) without one of their own; indices
        /// count from 1, columns by their source column.
        /// </summary>
        private void WriteRows(List<string[]> Rows, int Columns, TableLayoutDescription Layout, TableFormat Format, List<int> Map)
        {
            int width = Format.BaseWidth > 0 ? Format.BaseWidth : TableFormat.Default.BaseWidth;
            StringBuilder sb = new StringBuilder();
            for (int r = 0; r < Rows.Count; r++)
            {
                RowLayout rowLayout = FindRow(Layout, r + 1);
                sb.Append("\\trowd\\trgaph108");
                for (int c = 0; c < Columns; c++)
                {
                    int source = Map == null ? c : Map[c];
                    ColLayout colLayout = FindCol(Layout, source + 1);
                    if (rowLayout != null)
                    {
                        AppendBorder(sb, "t", rowLayout.TopBorderWidth);
                        AppendBorder(sb, "b", rowLayout.BottomBorderWidth);
                        if (rowLayout.Shading > 0) sb.Append("\\clshdng" + rowLayout.Shading);
                        if (!rowLayout.BackColor.IsEmpty) sb.Append("\\clcbpat" + GetTableColorIndex(rowLayout.BackColor));
                    }
                    if (colLayout != null)
                    {
                        AppendBorder(sb, "l", colLayout.LeftBorderWidth);
                        AppendBorder(sb, "r", colLayout.RightBorderWidth);
                    }
                    sb.Append("\\cellx" + (width * (c + 1) / Columns));
                }
                for (int c = 0; c < Columns; c++)
                {
                    int source = Map == null ? c : Map[c];
                    ColLayout colLayout = FindCol(Layout, source + 1);
                    TextAlign align = colLayout != null && colLayout.TextAlign != TextAlign.DEFAULT ? colLayout.TextAlign : TextAlign.DEFAULT;
                    if (rowLayout != null && rowLayout.TextAlign != TextAlign.DEFAULT) align = rowLayout.TextAlign;
                    string text = source < Rows[r].Length ? Rows[r][source] : string.Empty;
                    sb.Append("\\pard\\intbl" + AlignCode(align) + " ");
                    if (GetCellContent != null)
                    {
                        StringBuilder prefix = GetCellContent(this, text, source + 1, r + 1);
                        if (prefix != null) sb.Append(prefix);
                    }
                    sb.Append(text);
                    sb.Append("\\cell ");
                }
                sb.Append("\\row ");
            }
            sb.Append("\\pard ");
            Write(sb.ToString());
        }

        private static RowLayout FindRow(TableLayoutDescription Layout, int Index)
        {
            if (Layout == null) return null;
            return Layout.RowLayouts.Find(l => l.Index == Index) ?? Layout.RowLayouts.Find(l => l.Index == -1);
        }

        private static ColLayout FindCol(TableLayoutDescription Layout, int Index)
        {
            if (Layout == null) return null;
            return Layout.ColLayouts.Find(l => l.Index == Index) ?? Layout.ColLayouts.Find(l => l.Index == -1);
        }

        /// <summary>A cell border of that side (t, b, l, r); a negative width is no border.</summary>
        private static void AppendBorder(StringBuilder sb, string Side, int Width)
        {
            if (Width < 0) return;
            sb.Append("\\clbrdr" + Side + "\\brdrs\\brdrw" + (Width > 0 ? Width : 10));
        }

        private static string AlignCode(TextAlign Align)
        {
            switch (Align)
            {
                case TextAlign.Center: return "\\qc";
                case TextAlign.Right: return "\\qr";
            }
            return "\\ql";
        }

        /// <summary>The colour's index in this document's colour table: its custom colour where it is one, else the nearest standard one.</summary>
        private int GetTableColorIndex(Color color)
        {
            if (customColors != null)
            {
                int n = customColors.FindIndex(c => c.ToArgb() == color.ToArgb());
                if (n >= 0) return StandardColors.Length + 1 + n;
            }
            return GetColorIndex(color);
        }

        /// <summary>
        /// A picture paragraph in the given alignment: the bitmap at ScaleFactor pixels a point and
        /// Zoom, turned a quarter (Rotated) or by Rotation degrees, in Format (JPEG or PNG).
        /// </summary>
        public void Write_Picture(Bitmap Bmp, Color Transparent, float ScaleFactor, float Zoom, int Rotation, bool Rotated, TextAlign Align, ImageFormat Format)
        {
            StringBuilder pict = GetPictureText_(Bmp, Transparent, ScaleFactor, Zoom, Rotated ? 90 : Rotation, Format);
            if (pict == null) return;
            Write("{\\pard" + AlignCode(Align) + " " + pict + "\\par}");
        }

        /// <summary>Index (for \cfN) of the standard colour nearest to the given one.</summary>
        public static int GetColorIndex(Color color)
        {
            return GetColorIndex(color.R, color.G, color.B);
        }

        public static int GetColorIndex(int R, int G, int B)
        {
            int best = 0;
            int bestDistance = int.MaxValue;
            for (int n = 0; n < StandardColors.Length; n++)
            {
                Color c = StandardColors[n];
                int distance = (c.R - R) * (c.R - R) + (c.G - G) * (c.G - G) + (c.B - B) * (c.B - B);
                if (distance < bestDistance)
                {
                    bestDistance = distance;
                    best = n;
                }
            }
            return best + 1;
        }

        /// <summary>A square of the given colour, Size points wide, as an RTF picture.</summary>
        public StringBuilder GetLegendSign(int Size, Color color)
        {
            using (Bitmap bmp = new Bitmap(Size, Size))
            {
                using (Graphics g = Graphics.FromImage(bmp))
                using (SolidBrush brush = new SolidBrush(color))
                    g.FillRectangle(brush, 0, 0, Size, Size);
                return GetPictureText_(bmp, Color.Transparent, 1, 1, 0);
            }
        }

        /// <summary>
        /// The bitmap as an RTF picture (PNG, or JPEG where Format asks), its pixels taken at ScaleFactor per point and shown at
        /// Zoom; Rotation (degrees, a multiple of 90) turns it first. The Transparent colour, where
        /// given, is painted white. Null when embedded objects are off or the image can't be had.
        /// </summary>
        public StringBuilder GetPictureText_(Bitmap Bmp, Color Transparent, float ScaleFactor, float Zoom, int Rotation, ImageFormat Format = null)
        {
            if (!embeddedObjectsEnabled || Bmp == null) return null;
            try
            {
                using (Bitmap copy = new Bitmap(Bmp.Width, Bmp.Height))
                {
                    using (Graphics g = Graphics.FromImage(copy))
                    {
                        g.Clear(Color.White);
                        using (ImageAttributes attrs = new ImageAttributes())
                        {
                            if (Transparent != Color.Transparent)
                                attrs.SetColorKey(Transparent, Transparent);
                            g.DrawImage(Bmp, new Rectangle(0, 0, Bmp.Width, Bmp.Height), 0, 0, Bmp.Width, Bmp.Height, GraphicsUnit.Pixel, attrs);
                        }
                    }
                    switch (((Rotation % 360) + 360) % 360)
                    {
                        case 90: copy.RotateFlip(RotateFlipType.Rotate90FlipNone); break;
                        case 180: copy.RotateFlip(RotateFlipType.Rotate180FlipNone); break;
                        case 270: copy.RotateFlip(RotateFlipType.Rotate270FlipNone); break;
                    }
                    bool jpeg = Format != null && Format.Guid == ImageFormat.Jpeg.Guid;
                    byte[] png;
                    using (MemoryStream ms = new MemoryStream())
                    {
                        copy.Save(ms, jpeg ? ImageFormat.Jpeg : ImageFormat.Png);
                        png = ms.ToArray();
                    }
                    if (ScaleFactor <= 0) ScaleFactor = 1;
                    // Goal size in twips: a pixel at ScaleFactor 1 is 15 twips (96 dpi).
                    int goalW = (int)(copy.Width * 15 / ScaleFactor * Zoom);
                    int goalH = (int)(copy.Height * 15 / ScaleFactor * Zoom);
                    StringBuilder sb = new StringBuilder();
                    sb.AppendFormat(jpeg ? "{{\\pict\\jpegblip\\picw{0}\\pich{1}\\picwgoal{2}\\pichgoal{3} " : "{{\\pict\\pngblip\\picw{0}\\pich{1}\\picwgoal{2}\\pichgoal{3} ", copy.Width, copy.Height, goalW, goalH);
                    foreach (byte b in png)
                        sb.Append(b.ToString("x2"));
                    sb.Append("}");
                    return sb;
                }
            }
            catch (Exception)
            {
                Error = RTFFileError.ImageConvertionFailure;
                return null;
            }
        }

        public void Close()
        {
            if (writer == null) return;
            try
            {
                writer.Write("}");
                writer.Close();
            }
            catch (Exception)
            {
                if (Error == RTFFileError.OK) Error = RTFFileError.CloseFile;
            }
            writer = null;
        }

        private void Write(string Text)
        {
            if (writer == null) return;
            try
            {
                writer.Write(Text);
            }
            catch (Exception)
            {
                if (Error == RTFFileError.OK) Error = RTFFileError.WriteFile;
            }
        }
    }
}
