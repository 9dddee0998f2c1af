using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Text;
using System.Threading;
using Ralvidor.CommonData.RtfExport;

namespace Ralvidor.CommonData
{
    /// <summary>
    /// What one publication carries between the publishing run and its source: the target and
    /// form asked for, the settings of its parameter set, and what the source produced (a bitmap,
    /// text, or what it wrote into the RTF file).
    /// </summary>
    public class PublishDump
    {
        public readonly PublishTarget Target;
        public PublishDataFormat DataFormat;
        public readonly PublishFlags Flags;
        /// <summary>Display scale factor the source renders at.</summary>
        public readonly float ScaleFactor;

        public PublishErrorCode ErrorCode = PublishErrorCode.NoErrors;
        /// <summary>Context of the thread that started the publication.</summary>
        public SynchronizationContext Sync;

        /// <summary>Open RTF file of a file publication, else null.</summary>
        public RTFFile rtf;
        /// <summary>Colours the source wants in the RTF colour table, after the standard ones.</summary>
        public List<Color> CustomColorList;
        public Bitmap Bmp;
        public List<PublishProcessingViewMode> ProcessingViewModeList;
        public bool TableHeaderEnabled = true;
        public ImageFormat ImageFormat = ImageFormat.Png;

        private StringBuilder text;
        private int pictureIndex;

        public PublishDump(PublishTarget Target, PublishDataFormat DataFormat, PublishFlags Flags, float ScaleFactor)
        {
            this.Target = Target;
            this.DataFormat = DataFormat;
            this.Flags = Flags;
            this.ScaleFactor = ScaleFactor;
            Params = new PublishParametersItem(PublishParametersType.None);
        }

        /// <summary>Settings of the publication's parameter set.</summary>
        public PublishParametersItem Params { get; private set; }

        public void SetPublishParameters(PublishParametersItem Params)
        {
            if (Params != null) this.Params = Params;
        }

        /// <summary>Zoom (1 = 100%) pictures are published at.</summary>
        public float ZoomFactor
        {
            get { return Params.ZoomFactor / 100f; }
        }

        /// <summary>Pictures are published turned to the vertical.</summary>
        public bool Rotated
        {
            get { return Params.VerticalEnabled; }
        }

        public void ResetPictureIndex()
        {
            pictureIndex = 0;
        }

        /// <summary>
        /// A picture the source has just drawn into Bmp at that rectangle goes into the RTF file
        /// as the capture's next picture, centred, a paragraph apart from the one before.
        /// </summary>
        public void OnPastePicture(object sender, TransferRectEventArgs e)
        {
            if (rtf == null || Bmp == null) return;
            Rectangle area = Rectangle.Intersect(e.Rect, new Rectangle(Point.Empty, Bmp.Size));
            if (area.Width <= 0 || area.Height <= 0) return;
            using (Bitmap part = Bmp.Clone(area, Bmp.PixelFormat))
            {
                StringBuilder pict = rtf.GetPictureText_(part, Color.Transparent, ScaleFactor, ZoomFactor, Rotated ? 90 : 0);
                if (pict == null) return;
                rtf.WriteString((pictureIndex > 0 ? "{\\par}" : "") + "{\\pard\\qc " + pict + "\\par}");
            }
            pictureIndex++;
        }

        public void AddText(StringBuilder Text)
        {
            if (Text == null) return;
            AddText(Text.ToString());
        }

        public void AddText(string Text)
        {
            if (Text == null) return;
            if (text == null) text = new StringBuilder();
            text.Append(Text);
        }

        public bool HasText
        {
            get { return text != null && text.Length > 0; }
        }

        /// <summary>All text the source added.</summary>
        public StringBuilder WholeText
        {
            get { return text ?? new StringBuilder(); }
        }

        /// <summary>
        /// Lets go of the picture and the text. The picture is left undisposed: the clipboard it
        /// went to may hold that very object and draw on it when asked (Mono's does).
        /// </summary>
        public void DisposeAll()
        {
            Bmp = null;
            text = null;
        }
    }
}
