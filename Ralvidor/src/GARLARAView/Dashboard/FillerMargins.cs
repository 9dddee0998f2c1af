/*
 * Paints the top highlight margin and the bottom shadow margin of a slot. The color is the trend
 * layout's back color, the window color for other slots, or a random color in debug drawing. The
 * strips span the slot contents shifted by the scroll offset and widened by both edge lengths,
 * clipped to the internal rectangle.
 */
using System.Drawing;

using Ralvidor.CommonData;
using Ralvidor.Parameters;
using Ralvidor.ObsaNor.Depository;
using System.Drawing.Drawing2D;
using System.Windows.Forms;


namespace Ralvidor.GARLARAView.Dashboard
{
   public class FillerMargins : FillerBackground
   {
      public FillerMargins(int HighlightMargin, int ShadowMargin, FillerGroupingParameters Grouping, FillerRenderScope RenderScope):
         base(HighlightMargin, ShadowMargin, Grouping, RenderScope,false)
      {
         this.Init();//mandatory
      }

      public override void Render(Graphics g, bool Partial)
      {
         Color clr=SystemColors.Window;
         DashScrollerTrend dtr = Slot as DashScrollerTrend;
         if(dtr!=null)
         {
            clr=dtr.Layout.KindPars.BackColor;
         }

#region color
         if (Slot.Board.DebugDrawing)
         {
            clr = CommonProc.GetRandomColor(50,255,false);
         }
         using (SolidBrush sb = new SolidBrush(clr))
         {
#endregion
            // The left edge moves left by the scroll offset and the begin edge length, and the
            // width grows by both edge lengths.
            Rectangle Rect = new Rectangle(this.VirtualRect.Left - this.ContentsVirtualOffset - Slot.EdgeBeginLength, 0,
                           this.VirtualRect.Width + Slot.EdgeBeginLength + Slot.EdgeEndLength,this.InternalRect.Height);
            Rectangle Ri = GraphicUtility.GetIntersectionRect(this.InternalRect, Rect, 0, 0);
            // Nothing is painted when the contents lie wholly outside the internal rectangle.
            if (!Ri.IsEmpty)
            {
               using (SolidBrush sbX = new SolidBrush(clr))
               {
                  g.FillRectangle(sb, new Rectangle(Ri.Left, 0, Ri.Width, this.MarginHighlightWideness));
                  // The shadow strip sits at the bottom of the intersection and is
                  // MarginShadowWideness rows high.
                  g.FillRectangle(sb, new Rectangle(Ri.Left, Ri.Height - this.MarginShadowWideness, Ri.Width, this.MarginShadowWideness));
               }
            }
         }
      }
   }
}
