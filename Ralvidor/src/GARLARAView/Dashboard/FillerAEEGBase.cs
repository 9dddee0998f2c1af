/*
 * Adds a test-mode overlay to trace drawing. When the board's test mode is on, the bank's
 * description is painted before the base class draws the multi-line traces. The same helper is
 * also called by derived fillers for their own bar drawing.
 */
using System.Drawing;
using Ralvidor.CommonData;
using Ralvidor.ObsaNor;
using Ralvidor.GARLARAView.Dashboard;

namespace Ralvidor.GARLARAView.Dashboard
{
	class FillerAEEGBase : FillerTrace
	{
		public FillerAEEGBase(DashScaling Scaling, DataBankGeneric Bank, FillerDataDrawMode DataDrawMode, FillerGroupingParameters Grouping = null):
            base(Scaling, Bank, DataDrawMode, Grouping)
		{
		}

        protected override void DrawTracedMultiLine(Graphics g, DashScrollerTrend trendSlot, DataBankTracedElements DrawBank, DataBankTracer tracer, int StartTraceIndex, int ZeroY, int LeftEdge, int RightEdge, int LineCount, bool Partial)
        {
            if (trendSlot.Board.TestModeEnabled)
            {
                DrawAEEGDescription(g, DrawBank);
            }
            // The description is drawn before this call, so traces painted by the base class cover
            // it where they overlap.
            base.DrawTracedMultiLine(g, trendSlot, DrawBank, tracer, StartTraceIndex, ZeroY, LeftEdge, RightEdge, LineCount, Partial);
        }

        /// <summary>
        /// Draws the bank description in red at the top right, used only in test mode.
        /// </summary>
        protected void DrawAEEGDescription(Graphics g, DataBankTracedElements DrawBank)
        {
            // A null description skips all drawing, and no brush or font is created.
            if (DrawBank.Description != null)
            {
                string Desc = DrawBank.Description;
                using (SolidBrush descBrush = new SolidBrush(Color.FromArgb(224, Color.Red)))
                {
                    using (Font descFont = new Font("Small Fonts", 8))
                    {
                        SizeF measuredSize = g.MeasureString(Desc, descFont, 1000);
                        int y = InternalRect.Top + 5;
                        // The 1.25 factor leaves a margin from the right edge of about a quarter
                        // of the text width.
                        int x = (int)(InternalRect.Right - measuredSize.Width * 1.25);
                        // Example: Right 800 and a measured width of 100 give x = 800 - 125 = 675,
                        // leaving a 25-pixel gap to the right edge.
                        g.DrawString(Desc, descFont, descBrush, new Point(x, y));
                    }
                }
            }
        }


    }
}
