/*
 * Draws one occurrence's clustered intervals and reports the ID of the cluster under the view
 * offset. The target occurrence is set from outside. Full renders start from the first cluster,
 * while partial renders start from the index the occurrence's cluster list supplies.
 * Partial-redraw bookkeeping is read from, and cleared on, the occurrence's cluster list itself,
 * so the state lives with the occurrence, not with the filler.
 */
using System.Collections.Generic;
using Ralvidor.CommonData;
using Ralvidor.ObsaNor.Depository;
using Ralvidor.ObsaNor;
using Ralvidor.Parameters;
using Ralvidor.Essentials;
using System.Drawing;
using System.Windows.Forms;

namespace Ralvidor.GARLARAView.Dashboard
{
    public class FillerIntervalClustered : FillerOccurrences
    {
        public SectionDrawMode SecDrawMode = SectionDrawMode.Solid;

        public FillerIntervalClustered(DashScaling Scaling, FillerGroupingParameters Grouping, FillerRenderScope RenderScope)
            : base(Scaling, Grouping, RenderScope)
        {
            this.OccurrenceRelated = true;
        }

        public GraphicOccurrence TargetOccurrence { get; protected set; }
        /// <summary>
        /// Returns true only when the target changes. Assigning null when it is already null, or
        /// assigning the same occurrence again, returns false.
        /// </summary>
        public virtual bool SetTargetOccurrence(GraphicOccurrence TargetOccurrence)
        {
            bool Out = false;
            if ((this.TargetOccurrence == null) && (TargetOccurrence == null))
            {
                Out = false;
            }
            else if (this.TargetOccurrence != TargetOccurrence)
            {
                Out = true;
            }

            this.TargetOccurrence = TargetOccurrence;
            return Out;
        }

        public FillerIntervalClustered(List<GlobalOccurrenceType> OccurrenceTypeList, DashScaling Scaling, FillerGroupingParameters Grouping,
            FillerRenderScope RenderScope)
            : base(OccurrenceTypeList, Scaling, Grouping, RenderScope)
        {
            this.OccurrenceRelated = true;
        }

        /// <summary>
        /// The last drawn position, kept across partial renders and reset before each full render.
        /// </summary>
        protected int LastX = 0;
        protected int LastY = 0;
        protected Pen ContourPen = null;

        /// <summary>
        /// Uses the trend layout's foreground colour on trend scrollers and black on any other
        /// slot. Each call returns a new pen that the caller must dispose.
        /// </summary>
        protected virtual Pen GetContourPen()
        {
            Color ContourColor = Color.Black;

            DashScrollerTrend DST = Slot as DashScrollerTrend;
            if (DST != null) ContourColor = DST.Layout.KindPars.ForeColor;

            return new Pen(ContourColor, 1);
        }

        public override void Render(Graphics g, bool Partial)
        {
            if (Slot.TotalSamplesMax == 0)
                return;

            if (TargetOccurrence == null)
                return;

            // Rendering also stops when the board cannot draw occurrences at the moment.
            if (!(Slot.Board as DashboardTrendsCompound).CanDrawOccurrences)
            {
                return;
            }

            int DrawStart = 0;

            DashScrollerTrend DST = Slot as DashScrollerTrend;
            // The full render covers every cluster item, starting from zero.
            int ElementCount = this.TargetOccurrence.Tail.Clusters.Items.Count;

            if (Partial)
            {
                int? PartialIndex = GetPartialStartElementIndex(DrawStart, ElementCount, DST.Layout.KindPars.PartialRepeaterEnabled);

                // A null partial index means there is nothing new to draw, so the render stops
                // here.
                if (PartialIndex == null) return;
                DrawStart = (int)PartialIndex;
            }

            // The cluster item count is recorded as the previous index before drawing.
            PrevIndex = ElementCount;

            {
                try
                {
                    ContourPen = GetContourPen();

                    if (!Partial)
                    {
                        // A full redraw moves the last position far away, so no position from an
                        // earlier pass carries over.
                        LastX = -1000;
                        LastY = -1000;
                    }

                    DrawClusteredIntervalOccurrence(g, TargetOccurrence, DrawStart, SecDrawMode, Partial);
                }
                finally
                {
                    // The pen is disposed even if drawing throws, because a new pen is created for
                    // every render.
                    if (ContourPen != null) ContourPen.Dispose();
                }
            }
        }

        public override bool UpdatePartialStartIndex()
        {
            bool NeedUpdate = false;
            if ((TargetOccurrence != null) && (TargetOccurrence.Tail != null) && (TargetOccurrence.Tail.Clusters != null))
            {
                if (TargetOccurrence.Tail.Clusters.PartialStartIndex != null)
                {
                    // Takes the start index from the occurrence's cluster list, or -1 when that
                    // list has none pending.
                    PartialStartIndex = (int)TargetOccurrence.Tail.Clusters.PartialStartIndex;

                    DashScrollerTrend DST = Slot as DashScrollerTrend;
                    // If the trend was ignoring a compression-factor change, the error state is
                    // re-evaluated. The filler asks for an update only when that clears the error.
                    if (DST.Layout.ErrorState == TrendErrorState.IGNORE_CHANGE_COMPRESS_FACTOR)
                    {
                        DST.UpdateError(TargetOccurrence, true);

                        if (DST.Layout.ErrorState == TrendErrorState.NO_ERROR)
                        {
                            NeedUpdate = true;
                        }
                    }
                }
                else
                {
                    PartialStartIndex = -1;
                }
            }

            return NeedUpdate;
        }

        public override void ResetPartialStartIndex()
        {
            if ((TargetOccurrence != null) && (TargetOccurrence.Tail != null) && (TargetOccurrence.Tail.Clusters != null) &&
                (TargetOccurrence.Tail.Clusters.PartialStartIndex != null))
            {
                // Clears the pending start index on the shared cluster list, so the next
                // UpdatePartialStartIndex reads -1.
                TargetOccurrence.Tail.Clusters.PartialStartIndex = null;
            }
        }
        protected override CurrentValueRecalculateResult DoRecalculateCurrentValue(long ViewOffset, bool InputMode)
        {
            // During input, the value is left unchanged.
            if (InputMode)
            {
                return CurrentValueRecalculateResult.NothingChanged;
            }

            if (TargetOccurrence == null) return CurrentValueRecalculateResult.Error;
            if (TargetOccurrence.Tail == null) return CurrentValueRecalculateResult.Error;
            if (TargetOccurrence.Tail.Clusters == null) return CurrentValueRecalculateResult.Error;
            if (TargetOccurrence.Tail.Clusters.Items == null) return CurrentValueRecalculateResult.Error;
            var CBank = this.TargetOccurrence.Tail;
            
            int GivenItemIndex = CBank.Clusters.GetItemIndexForCollapsedOffset(ViewOffset);

            float? NewValue = null;

            TailCluster ClusterElement = null;
            // Only an index from 0 up to the second-to-last item yields a cluster ID. Any other
            // index, including the last item, sets the value to null.
            if ((GivenItemIndex >= 0) && (GivenItemIndex < CBank.Clusters.Items.Count - 1))
            {
                ClusterElement = CBank.Clusters.Items[GivenItemIndex];
                NewValue = (float)ClusterElement.ID;
            }

            // Going from a value to null counts as a change, so moving off the clusters reports an
            // update.
            if (currentValue != NewValue)
            {
                currentValue = NewValue;
                return CurrentValueRecalculateResult.Updated;
            }

            return CurrentValueRecalculateResult.NothingChanged;
        }
    }
}
