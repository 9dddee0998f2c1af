/*
 * Provides two clickable dashboard buttons whose hot area is the internal area. The first is a
 * plain base that hit-tests a point against that area and reports its custom action. The second is
 * a buffered variant that paints into an off-screen bitmap before copying it to the screen. It
 * fills the bitmap with the error banner colour, lets the inherited DrawTextHeaders paint on it,
 * then draws it at the internal area's top-left corner. The same bitmap's Graphics is also used
 * for text measurement, and Destroy_ releases the bitmap.
 */
namespace Ralvidor.GARLARAView.Dashboard
{
    using Ralvidor.CommonData;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Drawing.Imaging;

    public class DashButtonBase : DashSlotInternalArea
    {
        public DashButtonCustomAction CustomAction = DashButtonCustomAction.None;

        public DashButtonBase(DashboardCompound Board)
            : base(Board)
        {
            GlobalType = SlotGlobalType.ButtonCustom;
            LeftFeatureDetection = DashSlotFeature.HotAreaBody;
            RightFeatureDetection = DashSlotFeature.None;
        }

        public override Rectangle GetDrawingRect()
        {
            return InternalArea.Rect;
        }

        public override bool InternalAreaLengthValid
        {
            get
            {
                return true;
            }
        }

        protected virtual void DrawButton(Graphics g, Rectangle rect)
        {

        }

        /// <summary>
        /// Reports a body hit only for the default context, when left detection includes
        /// HotAreaBody and the point lies inside the internal area; any other context or a point
        /// outside yields None.
        /// </summary>
        protected override DashSlotFeature GetFeature_(int X, int Y, FeatureContext context)
        {
            if (context == default(FeatureContext) && (LeftFeatureDetection & DashSlotFeature.HotAreaBody) != 0)
            {
                if (InternalArea.Contains(X, Y))
                {
                    return DashSlotFeature.HotAreaBody;
                }
            }
            return DashSlotFeature.None;
        }

        /// <summary>
        /// The event carries the configured action and the whole slot rectangle, not just the
        /// internal area used for hit-testing.
        /// </summary>
        protected override DashBoardButtonEventArgs GetDashBoardButtonEventArgs()
        {
            return new DashBoardButtonEventArgs(CustomAction, WholeArea.Rect, 1);
        }

    }


    public class DashButtonBuffered : DashButtonEx
    {
        public Bitmap backBuffer;

        public DashButtonBuffered(DashboardCompound Board)
            : base(Board)
        {
            GlobalType = SlotGlobalType.ButtonCustom;
            LeftFeatureDetection = DashSlotFeature.HotAreaBody;
            RightFeatureDetection = DashSlotFeature.None;

            // Small starting bitmap; DrawInternalElements hands it to CreateBitmapDelicate with
            // the internal area's size before each paint.
            backBuffer = new Bitmap(16, 16);
        }

        public bool Bufferred
        {
            get; private set;
        }

        protected override void Destroy_()
        {
            base.Destroy_();
            // Base cleanup runs first, then the buffer is passed by reference so the helper can
            // replace the field itself.
            GraphicUtility.DestroyBitmapDelicate(ref backBuffer);
        }

        public override void DrawInternalElements(Graphics g, ref DashboardUpdateMode Mode)
        {
            #region create bitmap
            GraphicUtility.CreateBitmapDelicate(ref backBuffer, InternalArea.Rect.Size, PixelFormat.Format32bppArgb, false);
            // Buffer coordinates start at 0,0; only the final copy uses the internal area's screen
            // position.
            Rectangle bufferRect = new Rectangle(0, 0, InternalArea.Rect.Width, InternalArea.Rect.Height);
            using (Graphics gBuffer = Graphics.FromImage(backBuffer))
            {
                gBuffer.CompositingMode = CompositingMode.SourceOver;
                using (var solidBrush = new SolidBrush(DashScrollerTrend.ErrorBannerColor))
                    gBuffer.FillRectangle(solidBrush, bufferRect);
                DrawTextHeaders(gBuffer, bufferRect);
            }
            #endregion
            // Copied 1:1 at the internal area's corner, so no resampling touches the painted
            // headers.
            g.DrawImageUnscaled(backBuffer, InternalArea.Rect.Left, InternalArea.Rect.Top);
        }

        public SizeF MeasureText(string text)
        {
            // With no buffer there is no Graphics to measure with, so an empty size is returned;
            // otherwise text is measured in FontName at SubHeaderFontSize.
            if (backBuffer != null)
            {
                using (Graphics gBuffer = Graphics.FromImage(backBuffer))
                {
                    using (var headerFont = new Font(FontName, SubHeaderFontSize, FontStyle.Regular))
                    {
                        return gBuffer.MeasureString(text, headerFont);
                    }
                }
            }
            else
            {
                return SizeF.Empty;
            }
        }

    }

}
