/*
 * Draws label occurrences as background highlights on trend slots. The constructor registers only
 * the Label type with occurrence-driven updates. Render filters the session's occurrences by a
 * type mask and passes that list to DrawBackgroundHighlights for each registered type description.
 */
using System.Collections.Generic;
using Ralvidor.ObsaNor.Depository;
using Ralvidor.CommonData;
using System.Drawing;
using Ralvidor.Essentials;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Ralvidor.GARLARAView.Dashboard
{
    /// <summary>
   /// draws occurrences and their labels (as decoration or background)
   /// </summary>
   public class FillerLabels : FillerOccurrences
   {
      public FillerLabels(FillerRenderScope RenderScope)
         : base(null, null, RenderScope)
      {
         List<GlobalOccurrenceType> TypeList=new List<GlobalOccurrenceType>();
         TypeList.Add(GlobalOccurrenceType.Label);
         this.SetOccurrenceTypeList(TypeList);
         this.UpdateMode = FillerUpdateMode.Occurrence;
         this.MustHaveTail = false;
      }
      public override void Render(Graphics g, bool Partial)
      {
         // Nothing is drawn without emitter channels, without samples, or when the board does not
         // allow occurrences.
         if (Slot.Board.BoundSession.Parameters.EmitterChannelCount == 0)
         {
            return;//no data
         }
         if (Slot.TotalSamplesMax == 0)
         {
            return;
         }
         if(!(Slot.Board as DashboardTrendsCompound).CanDrawOccurrences)
         {
            return;
         }
         if (this.fillerOccTypeDescList != null)
         {
            // Marks and labels are always included, stimulator events only in test mode. An
            // occurrence is kept when its type ANDed with the mask differs from Unknown.
            GlobalOccurrenceType TypeMask = GlobalOccurrenceType.Mark | GlobalOccurrenceType.Label;
            if(Slot.Board.TestModeEnabled)
            {
               TypeMask |= GlobalOccurrenceType.StimulatorEvents;
            }
            List<Occurrence> occlist = Slot.Board.BoundSession.Depository.Occurrences.FindAll(x => (x.GlobalType & TypeMask) != GlobalOccurrenceType.Unknown);
            foreach (FillerOccurrenceTypeDescription ox in this.fillerOccTypeDescList)
            {
               // A full render resets each description's state; a partial render keeps it so
               // drawing continues from where it stopped.
               if (!Partial)
               {
                  ox.Reset();
               }
               DrawBackgroundHighlights(g, ox, occlist,Partial);
            }
         }
      }
   }
}
