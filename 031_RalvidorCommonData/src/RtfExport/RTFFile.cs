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
        /// The bitmap as an RTF PNG picture, its pixels taken at ScaleFactor per point and shown at
        /// Zoom; Rotation (degrees, a multiple of 90) turns it first. The Transparent colour, where
        /// given, is painted white. Null when embedded objects are off or the image can't be had.
        /// </summary>
        public StringBuilder GetPictureText_(Bitmap Bmp, Color Transparent, float ScaleFactor, float Zoom, int Rotation)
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
                    byte[] png;
                    using (MemoryStream ms = new MemoryStream())
                    {
                        copy.Save(ms, ImageFormat.Png);
                        png = ms.ToArray();
                    }
                    if (ScaleFactor <= 0) ScaleFactor = 1;
                    // Goal size in twips: a pixel at ScaleFactor 1 is 15 twips (96 dpi).
                    int goalW = (int)(copy.Width * 15 / ScaleFactor * Zoom);
                    int goalH = (int)(copy.Height * 15 / ScaleFactor * Zoom);
                    StringBuilder sb = new StringBuilder();
                    sb.AppendFormat("{{\\pict\\pngblip\\picw{0}\\pich{1}\\picwgoal{2}\\pichgoal{3} ", copy.Width, copy.Height, goalW, goalH);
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
