/*
 * Lays out and draws a slot with a face at each end of its long axis, a status strip and an inner
 * area that can scale. RecalculatePhysicalAreas places the two faces inside the margins using
 * their lengths, and RecalculateInternalArea then gives the internal area whatever length is left
 * between the faces and margins, less border. The status strip is placed only for horizontal
 * slots. The face lengths are the state shared between the two passes, and subclasses set them.
 * DrawExternalElements paints the faces and status after the base elements, and GetFeature_
 * reports hits on the faces before the base slot is asked.
 */
using System;
using System.Linq;
using System.Drawing;
using Ralvidor.CommonData;

namespace Ralvidor.GARLARAView.Dashboard
{
    /// <summary>
    /// Dashboard slot with inner scalable area and double faces.
    /// Designed primarily as Info slot for timelines and trend charts.
    /// </summary>
    public class DashSlotDoubleFaced : DashSlotInternalArea
    {
        // - Physical Areas -----------------

        internal DashArea FaceBeginArea = new DashArea();
        /// <summary>
        /// Only Length (along the slot axis) is set from outside; Rect is built in
        /// RecalculatePhysicalAreas and stays empty while the length is 0.
        /// </summary>
        internal DashArea FaceEndArea = new DashArea();
        /// <summary>
        /// Built in RecalculateInternalArea and only for horizontal slots with a positive
        /// StatusBarWideness; an empty rect makes DrawStatus return at once.
        /// </summary>
        internal DashArea StatusArea = new DashArea();
        
        /// <summary>
        /// Width of Status Bar.
        /// </summary>
        public int StatusBarWideness;

        /// <summary/>
        public string StatusText;

        /// <summary/>
        public DashSlotDoubleFaced(DashboardCompound Board) : base(Board)
        {
        }

        /// <summary/>
        public override void OffsetArea(int XOffset, int YOffset)
        {
            // The face and status rectangles are shifted by the same amount as the base areas, so
            // they stay in step with the slot.
            base.OffsetArea(XOffset, YOffset);
            FaceBeginArea.Rect.Offset(XOffset, YOffset);
            FaceEndArea.Rect.Offset(XOffset, YOffset);
            StatusArea.Rect.Offset(XOffset, YOffset);
        }

        /// <summary/>
        public override void ResetShifts()
        {
            base.ResetShifts();
            FaceBeginArea.ResetShifts();
            FaceEndArea.ResetShifts();
            StatusArea.ResetShifts();
        }

        /// <summary/>
        internal override void RecalculatePhysicalAreas(Rectangle WholeRect)
        {
            base.RecalculatePhysicalAreas(WholeRect);
            // After the base pass the rectangle is read back from WholeArea, so the faces are
            // placed in the whole area the base computed, not in the argument.
            WholeRect = WholeArea.Rect;
             // Both face rects are cleared, so a face whose length is 0 keeps an empty rect; a
             // negative length is treated as 0.
             FaceBeginArea.Rect = Rectangle.Empty;
             FaceEndArea.Rect = Rectangle.Empty;
            if (FaceBeginArea.Length < 0)
                FaceBeginArea.Length = 0;
            if (FaceEndArea.Length < 0)
                FaceEndArea.Length = 0;
            // The faces span the slot's wideness without the highlight and shadow margins.
            int WHoleEssencens = WholeWideness - MarginHighlightWideness - MarginShadowWideness;

            if (Orientation == DashSlotOrientation.Horizontal)
            {
                if (FaceBeginArea.Length > 0)
                    FaceBeginArea.Rect = new Rectangle(WholeRect.Left + MarginBeginLength, WholeRect.Top + MarginHighlightWideness, FaceBeginArea.Length,
                                                   WHoleEssencens);
                // The end face sits against the end margin: a whole rect from 0 to 400 with a
                // 4-pixel end margin and a 60-pixel face starts at x = 400 − 60 − 4 = 336.
                if (FaceEndArea.Length > 0)
                    FaceEndArea.Rect = new Rectangle(WholeRect.Right - FaceEndArea.Length - MarginEndLength, WholeRect.Top + MarginHighlightWideness, FaceEndArea.Length,
                                                   WHoleEssencens);
            }
            else
                if (Orientation == DashSlotOrientation.Vertical)
                {
                    if (FaceBeginArea.Length > 0)
                        FaceBeginArea.Rect = new Rectangle(WholeRect.Left + MarginHighlightWideness, WholeRect.Top + MarginBeginLength, WHoleEssencens,
                                                   FaceBeginArea.Length);
                    if (FaceEndArea.Length > 0)
                        FaceEndArea.Rect = new Rectangle(WholeRect.Left + MarginHighlightWideness, WholeRect.Bottom - FaceEndArea.Length - MarginEndLength, WHoleEssencens,
                                                   FaceEndArea.Length);
                }
        }

        /// <summary/>
        internal override void RecalculateInternalArea()
        {
            int InnerBorderThicknessWidePlus = 0;
            int InnerBorderThicknessLongPlus = 0;
            int InnerBorderThicknessWide = 0;
            int InnerBorderThicknessLong = 0;
            StatusArea.Rect = Rectangle.Empty;

            // The Internal style takes twice the border from the length and shifts the area by one
            // border along it; the External style does the same across the wideness.
            if ((borderstyle & DashSlotInternalAreaBorderStyle.Internal) > 0)
            {
                InnerBorderThicknessWidePlus = BorderThickness * 2;
                InnerBorderThicknessWide = BorderThickness;
            }
            if ((borderstyle & DashSlotInternalAreaBorderStyle.External) > 0)
            {
                InnerBorderThicknessLongPlus = BorderThickness * 2;
                InnerBorderThicknessLong = BorderThickness;
            }
            // Length left between both faces and both margins: 500 − 20 − 60 − 2 − 2 = 416, and an
            // Internal border of 1 leaves 414 for the internal area.
            int InternalLengthWhole = WholeLength - FaceBeginArea.Length - FaceEndArea.Length - MarginBeginLength - MarginEndLength;
            InternalArea.Length = InternalLengthWhole - InnerBorderThicknessWidePlus;
            int InternalWidthWhole = WholeWideness - MarginHighlightWideness - MarginShadowWideness;
            // The status bar width comes off the wideness in either orientation, but the vertical
            // case never places the strip.
            InternalArea.Wideness = InternalWidthWhole - InnerBorderThicknessLongPlus - StatusBarWideness;
            if (Orientation == DashSlotOrientation.Horizontal)
            {
                InternalArea.Rect = new Rectangle(WholeArea.Rect.Left + MarginBeginLength + FaceBeginArea.Length + InnerBorderThicknessWide, WholeArea.Rect.Top + MarginHighlightWideness + InnerBorderThicknessLong,
                    InternalArea.Length, InternalArea.Wideness);
                // The strip lies under the internal area and spans the full length between the
                // faces, border included.
                if (StatusBarWideness > 0)
                    StatusArea.Rect = new Rectangle(WholeArea.Rect.Left + MarginBeginLength + FaceBeginArea.Length,
                                                    WholeArea.Rect.Top + InternalArea.Wideness + MarginHighlightWideness + InnerBorderThicknessLongPlus, InternalLengthWhole, StatusBarWideness);
            }
            else
            {
                if (Orientation == DashSlotOrientation.Vertical)
                {
                    InternalArea.Rect = new Rectangle(WholeArea.Rect.Left + MarginHighlightWideness + InnerBorderThicknessLong, WholeArea.Rect.Top + MarginBeginLength + FaceBeginArea.Length + InnerBorderThicknessWide,
                        InternalArea.Wideness, InternalArea.Length);
                }
            }
        }

        // - Processing ---------------

        /// <summary/>
        public override void DrawExternalElements(Graphics g, DashboardUpdateMode Mode)
        {
            base.DrawExternalElements(g, Mode);
            DrawFaces(g);
            DrawStatus(g);
        } 

        /// <summary/>
       public virtual void DrawFaces(Graphics g)
        {
             // While debug drawing, both faces get the same random border and fill colours;
             // otherwise both are filled in the board's back colour.
             if (Board.DebugDrawing)
            {
                Color BorderColor = CommonProc.GetRandomColor(false);
                Color AreaColor = CommonProc.GetRandomColor(false);
                DrawFramedRect(g, FaceBeginArea.Rect, BorderColor, AreaColor);
                DrawFramedRect(g, FaceEndArea.Rect, BorderColor, AreaColor);
            }
            else
            {
                Color AreaColor = Board.GlobalBackColor;
                DrawRect(g, FaceBeginArea.Rect, AreaColor);
                DrawRect(g, FaceEndArea.Rect, AreaColor);
            }
        }

        /// <summary/>
        protected virtual void DrawStatus(Graphics g)
        {
            if (StatusArea.Rect.IsEmpty)
                return;

            if (Board.DebugDrawing)
            {
                Color BorderColor = CommonProc.GetRandomColor(false);
                Color AreaColor = CommonProc.GetRandomColor(false);
                DrawFramedRect(g, StatusArea.Rect, BorderColor, AreaColor);
                using (Pen P = new Pen(Color.Yellow))
                {
                    g.DrawLine(P, StatusArea.Rect.Left, StatusArea.Rect.Top, StatusArea.Rect.Right, StatusArea.Rect.Bottom);
                }
            }
            else
            {
                // The strip colour comes from GetDissolveColor applied to the board's back colour
                // and uint.MaxValue with 30, with alpha forced to 255.
                uint ff = GraphicUtility.GetDissolveColor((uint)Board.GlobalBackColor.ToArgb(), uint.MaxValue, 30, false);
                Color LighterColor = Color.FromArgb(255, Color.FromArgb((int)ff));
                DrawRect(g, StatusArea.Rect, LighterColor);
            }

            StringFormat SF = new StringFormat();
            SF.Alignment = StringAlignment.Near;
            SF.LineAlignment = StringAlignment.Center;
            SF.FormatFlags = StringFormatFlags.FitBlackBox | StringFormatFlags.NoWrap;

            Rectangle Rect = StatusArea.Rect;
            // The status text starts 8 pixels in from the strip's left edge and is centred
            // vertically on one line with no wrapping.
            Rect.X += 8;
            Color SectionColor = Color.FromArgb(96, 96, 96);
            using (Font F = new Font(FontName, FontSize))
            {
                using (SolidBrush B1 = new SolidBrush(SectionColor))
                {
                    g.DrawString(StatusText, F, B1, Rect, SF);
                    SF.Dispose();
                }
            } 
        }


        /// <summary/>
        protected override DashSlotFeature GetFeature_(int X, int Y, FeatureContext context)
        {
            // Faces are tested only in absolute context and only when LeftFeatureDetection enables
            // them. The begin face is tested before the end face, and every other point goes to
            // the base.
            if (context == FeatureContext.absolute)
            {
                if ((LeftFeatureDetection & DashSlotFeature.FaceBegin) > 0)
                    if (FaceBeginArea.Contains(X,Y))
                        return DashSlotFeature.FaceBegin;
                if ((LeftFeatureDetection & DashSlotFeature.FaceEnd) > 0)
                    if (FaceEndArea.Contains(X,Y))
                        return DashSlotFeature.FaceEnd;              
            }
            return base.GetFeature_(X,Y, context);
        }
    }
}
