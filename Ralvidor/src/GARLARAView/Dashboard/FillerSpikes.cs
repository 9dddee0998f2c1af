/*
 * Reports how many clusters the target occurrence's tail holds as the strip's current value, and
 * draws its sections solid.
 */
using System;
using System.Linq;
using Ralvidor.ObsaNor;
using Ralvidor.CommonData;
using Ralvidor.ObsaNor.Depository;

namespace Ralvidor.GARLARAView.Dashboard
{
   public class FillerSpikes : FillerIntervalClustered
   {
      #region construction
      public FillerSpikes( DashScaling Scaling,FillerGroupingParameters Grouping=null)
            :base(Scaling,Grouping,FillerRenderScope.Preliminary | FillerRenderScope.BackgroundDecoration | FillerRenderScope.MarginTop)
      {
         this.SecDrawMode = SectionDrawMode.Solid;
         OccurrenceRelated = true;
      }
      #endregion
      #region fill core procedures
      #region recalculator type X:1
      /// <summary>
      /// The current value is the number of spike clusters on the target occurrence's tail.
      /// InputMode never updates it, and any missing link in the chain reports Error.
      /// </summary>
      protected override CurrentValueRecalculateResult DoRecalculateCurrentValue(Int64 ViewOffset, bool InputMode)
      {
         #region conditions
         // Input mode leaves the stored count untouched, so a value that was never set stays
         // unset.
         if(InputMode)
         {
            return CurrentValueRecalculateResult.NothingChanged;
         }
         // Each link from the occurrence down to the item list is checked in turn, and the first
         // null one gives Error without changing currentValue.
         if (TargetOccurrence == null)
         {
            return CurrentValueRecalculateResult.Error;
         }
         if(TargetOccurrence.Tail==null)
         {
            return CurrentValueRecalculateResult.Error;
         }
         if (TargetOccurrence.Tail.Clusters == null)
         {
            return CurrentValueRecalculateResult.Error;
         }
         if (TargetOccurrence.Tail.Clusters.Items == null)
         {
            return CurrentValueRecalculateResult.Error;
         }
         #endregion
         // An unset stored value differs from any count, so the first pass reports Updated. For
         // example, stored 3 with 5 items gives Updated and stores 5; stored 5 then gives
         // NothingChanged.
         if(currentValue != TargetOccurrence.Tail.Clusters.Items.Count)
         {
            currentValue = TargetOccurrence.Tail.Clusters.Items.Count;
            return CurrentValueRecalculateResult.Updated;
         }
         return CurrentValueRecalculateResult.NothingChanged;
      }
      #endregion
      #endregion
   }
}
