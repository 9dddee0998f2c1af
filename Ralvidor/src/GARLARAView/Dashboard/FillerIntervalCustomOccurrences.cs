/*
 * Supplies occurrence lists to the interval occurrence filler. Artifacts, epochs and zones come
 * from the bound session's depository, while ASIC event occurrences come from a list handed in
 * through SetOccurrenceList; any other type gives null.
 */
using System.Collections.Generic;
using Ralvidor.ObsaNor.Depository;
using Ralvidor.CommonData;
using Ralvidor.Essentials;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Ralvidor.GARLARAView.Dashboard
{
   public class FillerIntervalCustomOccurrences : FillerIntervalOccurrences
   {
      /// <summary>
      /// Null until SetOccurrenceList is called, so ASIC events yield null before then.
      /// </summary>
      List<Occurrence> CustomOccList = null;
      public FillerIntervalCustomOccurrences(List<GlobalOccurrenceType> OccurrenceTypeList, FillerRenderScope RenderScope)
         : base(OccurrenceTypeList, RenderScope)
      {
         this.OccurrenceRelated = true;
      }
      public FillerIntervalCustomOccurrences(List<FillerOccurrenceTypeDescription> OccDescList,FillerGroupingParameters Grouping, FillerRenderScope RenderScope)
         : base(null, Grouping, RenderScope)
      {
         // Only this constructor registers type descriptions; the other passes its type list to
         // the base and marks the filler as occurrence-related.
         this.SetOccurrenceTypeDescriptionList(OccDescList);
      }
      public void SetOccurrenceList(List<Occurrence> CustomOccList)
      {
         this.CustomOccList = CustomOccList;
      }
      protected override List<Occurrence> GetOccurrenceList(GlobalOccurrenceType OccType)
      {
         switch (OccType)
         {
            case GlobalOccurrenceType.Artifact://single
            return Slot.Board.BoundSession.Depository.ArtifactList;

            case GlobalOccurrenceType.AsicEvents:
            return CustomOccList;//filtered input list

            case GlobalOccurrenceType.Epoch://single
            return Slot.Board.BoundSession.Depository.EpochList;

            case GlobalOccurrenceType.Zone://QDMS : single
            return Slot.Board.BoundSession.Depository.ZoneList;

         }
         return null;
      }
   }
}
