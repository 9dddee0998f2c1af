/*
 * Writes the Text field as a single line in a small box near the top left of the slot, on a
 * translucent gray backdrop in translucent dark text, during the top-margin and finishing render
 * passes. It draws only when the slot contents, shifted by the scroll offset and widened by the
 * edge lengths, overlap the internal rectangle.
 */
using Ralvidor.CommonData;
using System.Windows.Forms;
using System.Drawing;

namespace Ralvidor.GARLARAView.Dashboard
{
   /// <summary>
   /// fills slot by watermark text
   /// </summary>
   public class FillerWatermark : Filler
   {
      /// <summary>
      /// Set by the caller before rendering and drawn as it stands.
      /// </summary>
      public string Text;
      public FillerWatermark(FillerGroupingParameters Grouping=null)
         :base(null,Grouping,FillerRenderScope.MarginTop| FillerRenderScope.Finishing)
      {
      }
      public override void Render(System.Drawing.Graphics g, bool Partial)
      {
#region color
       Color clr=SystemColors.Window;
       if(Slot.Board.DebugDrawing)
       {
          clr = CommonProc.GetRandomColor(50,255,false);
       }
       using (SolidBrush sb = new SolidBrush(clr))
       {
#endregion
         Rectangle Rvirtual = new Rectangle(VirtualRect.Left - ContentsVirtualOffset - Slot.EdgeBeginLength, VirtualRect.Top,
            VirtualRect.Width + Slot.EdgeBeginLength + Slot.EdgeEndLength, VirtualRect.Height);
         if (GraphicUtility.GetIntersectionRect(InternalRect, Rvirtual, 0, 0) != Rectangle.Empty)
         {
#region draw text
            StringFormat sf = new StringFormat();
            sf.Alignment = StringAlignment.Near;
            sf.LineAlignment = StringAlignment.Center;
            // NoWrap with a measuring width of 10000 keeps the text on one line, and trailing
            // spaces count toward the width.
            sf.FormatFlags = StringFormatFlags.MeasureTrailingSpaces |
                             StringFormatFlags.NoWrap;
            using (Font f = new Font(Slot.FontName, 8))
            {
               SizeF sz = g.MeasureString(Text, f, 10000, sf);
               int margin = 8;
               // The box starts 8 pixels from the left at the top of the virtual rectangle and is
               // the text width plus that margin wide. The text is drawn left-aligned and
               // vertically centered in it.
               Rectangle rect = new Rectangle(margin, VirtualRect.Top, (int)sz.Width+ margin, (int)sz.Height);
               using (SolidBrush sb_ = new SolidBrush(Color.FromArgb(64, Color.LightGray)))
               {
                  g.FillRectangle(sb_, rect);
               }
               using (SolidBrush sb2 = new SolidBrush(Color.FromArgb(192, 64, 64, 64)))
               {
                  g.DrawString(Text, f, sb2, rect, sf);
               }
            }
            sf.Dispose();
#endregion
         }
       }
      }
   }
}
