/*
 * Lays out the data-events trend as horizontal bands, one per assigned event that has actually
 * occurred, and draws each occurrence in its band through a child FillerIntervalClustered.
 * CheckRebuildConditions drives the work: a change of input state, or a change in the occurrence
 * count, first recomputes the band layout in SetupGraduations and then rebuilds the child fillers
 * in SetupFillers. PrepareScaling turns the visible bands into named ruler levels, so it reflects
 * the layout from the latest rebuild. The GradList entries passed in are shared and are changed in
 * place.
 */
using System.Collections.Generic;
using System.Linq;
using Ralvidor.CommonData;
using Ralvidor.ObsaNor;
using Ralvidor.ObsaNor.Depository;
using Ralvidor.Parameters;
using Ralvidor.Essentials;
using System.Drawing;
using System.Windows.Forms;

namespace Ralvidor.GARLARAView.Dashboard
{
    class FillerDataEventsEx : FillerArray, IDataBankAccesible
    {
        /// <summary>
        /// The setter keeps the value only when it is a DataBankOccurrence; any other bank type
        /// stores null.
        /// </summary>
        public DataBankGeneric Bank { get { return _Bank; } set { _Bank = value as DataBankOccurrence; } }
        DataBankOccurrence _Bank;

        List<DataEventGraduation> GradList;
        bool InputState;

        int TotalVisibleGraduationsCount;

        /// <summary>
        /// Band half-widths are clamped to this range, given as percentages of the virtual height.
        /// </summary>
        const float WIDE_MIN = 3; // percent of height
        const float WIDE_MAX = 10;

        public FillerDataEventsEx(DashScaling Scaling, DataBankGeneric Bank,
            List<DataEventGraduation> _GradList, FillerGroupingParameters Grouping = null) : 
            base(Scaling, Grouping, FillerRenderScope.Background | FillerRenderScope.All)
        {
            this.Bank = Bank;
            GradList = _GradList;
            UpdateMode = FillerUpdateMode.Occurrence;
            OccurrenceRelated = true;
        }

        public override bool CheckRebuildConditions(bool InitialRebuild)
        {
            // A rebuild is forced on the first call and whenever the session switches into or out
            // of input mode. The new mode is remembered so the switch triggers only once.
            bool bRebuild = InitialRebuild; 
            if (InputState != Slot.Board.BoundSession.Parameters.Inputing)
            {
                bRebuild = true;
                InputState = Slot.Board.BoundSession.Parameters.Inputing;
            }


            if (!bRebuild)
            {
                DataBankOccurrence CBank = (Bank as DataBankOccurrence);
                
                int CurOccCount = 0;
                if ((CBank != null) && (CBank.OccList != null))
                {
                    CurOccCount = CBank.OccList.Count;
                }

                int PresentedOccCount = 0;
                if (Fillerlist != null)
                {
                    PresentedOccCount = Fillerlist.Count;
                }

                // When the number of occurrences differs from the number of child fillers, the
                // layout and the children are rebuilt.
                if (CurOccCount != PresentedOccCount)
                {
                    bRebuild = true;
                }
            }

            if (bRebuild)
            {
                // The graduations are laid out first because SetupFillers sizes each child from
                // its graduation's Y1 and Y2.
                SetupGraduations();
                SetupFillers();
            }

            return bRebuild;
        }

        void SetupGraduations()
        {
            DataBankOccurrence CBank = (Bank as DataBankOccurrence);
            
            int PositionCount = 0;

            DataEvent AllOccurredEvents = 0;
            DataEvent AssignedEvents;
            // Gathers the flags of occurrences that have a tail. Without an occurrence list,
            // AudioStimRight is used as the only occurred event.
            if ((CBank != null) && (CBank.OccList != null))
            {
                foreach (GraphicOccurrence GrOcc in CBank.OccList)
                {
                    Occurrence Occ = GrOcc as Occurrence;
                    DataEvent OccEvent = (DataEvent)Occ.ID;
                    if (Occ.Tail != null) 
                        AllOccurredEvents |= OccEvent;
                }
            }
            else
                AllOccurredEvents = DataEvent.AudioStimRight;

            // If any member of a group occurred, the whole group is marked as occurred, so grouped
            // graduations appear together.
            if ((AllOccurredEvents & DataEvent.AnyAudioStimEvent) > 0) AllOccurredEvents |= DataEvent.AnyAudioStimEvent;
            if ((AllOccurredEvents & DataEvent.AnyUserEvent) > 0) AllOccurredEvents |= DataEvent.AnyUserEvent;
            if ((AllOccurredEvents & DataEvent.EventSyncGroup) > 0) AllOccurredEvents |= DataEvent.EventSyncGroup;
            
            AssignedEvents = 0;
            if (GradList != null)
            {
                foreach (DataEventGraduation Grad in GradList)
                {
                    AssignedEvents |= Grad.AssignedEvent;
                }

                DataEventCategory AvailableCategories = DataEventCategory.Unknown;
                // Only events that are both assigned to a graduation and have occurred are shown.
                DataEvent ShowedEvents = AllOccurredEvents & AssignedEvents;

                // Walks backwards so that a separator sees the categories of the visible
                // graduations after it. A separator with a category is shown only if that category
                // appears below it, while an uncategorised separator is always shown.
                for (int i = GradList.Count - 1; i >= 0; i--)
                {
                    DataEventGraduation G = GradList[i];

                    bool EventsSuitable = false;
                    if (G.IsSeparator)
                    {
                        if (G.Category != DataEventCategory.Unknown)
                        {
                            EventsSuitable = (G.Category & AvailableCategories) == G.Category;
                        }
                        else
                        {
                            EventsSuitable = true;
                        }
                    }
                    else
                    {
                        EventsSuitable = (G.AssignedEvent & ShowedEvents) != 0;
                    }

                    G.Visible = EventsSuitable;
                    
                    if (G.Visible)
                    {
                        G.PositionIndex = PositionCount;
                        PositionCount++;

                        AvailableCategories |= G.Category;
                    }
                }

                // The backward walk numbered the positions from the end, so they are reversed
                // here. For example, visible A, B, C get 2, 1, 0 in the loop and 0, 1, 2
                // afterwards.
                foreach (DataEventGraduation G in GradList)
                {
                    if (G.Visible)
                        G.PositionIndex = PositionCount - G.PositionIndex - 1;
                }

                float Height = this.VirtualRect.Height;
                int MinWide = CommonProc.FloorDown(WIDE_MIN * Height / 100d);
                int MaxWide = CommonProc.FloorDown(WIDE_MAX * Height / 100d);
                float PrevPrect = 0;
                foreach (DataEventGraduation G in GradList)
                {
                    if (G.Visible)
                    {
                        // With a height of 200 and 5 visible entries, position 1 gives 20 percent
                        // and a YBase of 40.
                        G.PercentLevel = ((float)G.PositionIndex / (float)PositionCount) * 100;
                        G.YBase = CommonProc.FloorDown(G.PercentLevel * Height / 100d);

                        if (!G.IsSeparator)
                        {
                            // The half-width is 0.375 of the gap to the previous visible entry's
                            // YBase, clamped to between 3 and 10 percent of the height. For
                            // example, YBase 40 after 25 gives 5.625, which is raised to the
                            // minimum of 6, so Y1 and Y2 become 34 and 46.
                            int Wide = CommonProc.FloorDown((double)((G.YBase - PrevPrect) * 0.375f));
                            if (Wide < MinWide) Wide = MinWide;
                            if (Wide > MaxWide) Wide = MaxWide;

                            G.Y1 = G.YBase - Wide;
                            G.Y2 = G.YBase + Wide;

                            if (Slot != null)
                            {
                                // The colour comes from the plot style element for this
                                // graduation's element type, with 0xFF000000 as the reserve value.
                                // Without a slot, the graduation keeps its previous colour.
                                G.Color = GraphicUtility.GetColorWithReserve(Slot.Board.MasterPlot.PlotPar.Style.Element[(int)G.ElementType].Col.ToUint(), 0xFF000000);
                            }
                        }
                        // Separators also advance the previous position, so the band after a
                        // separator is sized from the separator's line.
                        PrevPrect = G.YBase;
                    }
                }
            }
            // Counts every visible entry, separators included.
            TotalVisibleGraduationsCount = PositionCount;
        }

        /// <summary>
        /// Returns the first non-separator graduation whose event equals the given value exactly; a
        /// combined flag value matches only a graduation assigned that same combination.
        /// </summary>
        DataEventGraduation GetGraduation(DataEvent _event)
        {
            foreach (DataEventGraduation Grad in GradList)
            {
                if (Grad != null)
                {
                    if (!Grad.IsSeparator)
                    {
                        if (Grad.AssignedEvent == _event)
                        {
                            return Grad;
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Converts a graduation's band into the filler's coordinates: full width, offset down by
        /// the virtual rectangle's top.
        /// </summary>
        Rectangle GetVirtualRect(DataEventGraduation grad)
        {
            int left = this.VirtualRect.Left;
            int top = VirtualRect.Top + grad.Y1;
            int width = VirtualRect.Width;
            int height = grad.Y2 - grad.Y1;
            
            return new Rectangle(left, top, width, height);
        }
        
        public virtual bool SetupFillers()
        {
            DataBankOccurrence CBank = (Bank as DataBankOccurrence);

            // The child list is created on the first build and emptied on later builds, so old
            // children are never kept.
            if (Fillerlist == null)
                Fillerlist = new List<Filler>();
            else
                Fillerlist.Clear();

            List<GraphicOccurrence> GrOccList = null;
            if (Bank != null) GrOccList = CBank.OccList;
            
            if (GrOccList != null)
            {
                for (int i = 0; i < GrOccList.Count; i++)
                {
                    GraphicOccurrence GrOcc = GrOccList[i];
                    // Occurrences with no matching graduation get no child filler, so the child
                    // count can end up lower than the occurrence count.
                    DataEventGraduation G = GetGraduation((DataEvent)GrOcc.ID);
                    if (G == null)
                        continue;
                    // Writes the band colour onto the occurrence object itself, which the child
                    // then draws.
                    GrOcc.BackColor = G.Color;
                    FillerIntervalClustered Fil = new FillerIntervalClustered(this.Scaling, this.Grouping, this.RenderScope);
                    Fil.SetTargetOccurrence(GrOcc);
                    Fil.Slot = this.Slot;
                    Fil.Grouping = this.Grouping;
                    // Current-value updates are turned off for the children. The parent's own
                    // recalculation also reports no change.
                    Fil.CurrentValueUpdateEnabled = false;
                    Fil.UpdateRects(this.InternalRect, GetVirtualRect(G));
                    // Picks up any pending partial-redraw start index on the occurrence right
                    // away.
                    Fil.UpdatePartialStartIndex();
                    Fillerlist.Add(Fil);
                }
                
                // Returns true whenever an occurrence list exists, even when it is empty or none
                // of its entries matched a graduation.
                return true;
            }
            return false;
        }

        public override void Render(Graphics g, bool Partial)
        {
            if (Fillerlist != null)
            {
                foreach (Filler Fil in Fillerlist)
                {
                    Fil.Render(g, Partial);
                }
            }
        }

        public override void PrepareScaling(TrendSlotLayout Layout)
        {
            if (Scaling == null)
                return;

            Scaling.Params = new List<ScaleParameters>();

            ScaleParameters Par = GetStandardScaling(Layout, 1);
            Par.ScaleMode = VerticalScaleMode.LowHigh;

            Par.Levels = new List<RulerLevel>();
            // Uses the Visible and YBase values from the last SetupGraduations call. Separators
            // get no ruler level.
            foreach (DataEventGraduation Grad in GradList)
            {
                if (Grad.Visible)
                {
                    if (!Grad.IsSeparator)
                    {
                        Par.Levels.Add(new RulerLevel(Grad.Name, Grad.YBase));
                    }
                }
            }

            // Shifts the ruler down by the highlight margin, the slot border and the virtual
            // rectangle's top, so the levels line up with the bands.
            Par.TargetY = this.Slot.MarginHighlightWideness + Slot.BorderThickness + this.VirtualRect.Top;
            Par.RulerAttributes = ScaleDrawAttributes.ManualRange | ScaleDrawAttributes.BarHorizontal | ScaleDrawAttributes.SingleRuler |
                ScaleDrawAttributes.FLAG_15;
            Par.GridAttributes = ScaleDrawAttributes.FLAG_2 | ScaleDrawAttributes.GridOffByDefault;

            Scaling.Params.Add(Par);
        }

        /// <summary>
        /// Does nothing; this filler holds no current value to clear.
        /// </summary>
        public override void FrustrateCurrentValue()
        {
        }
        protected override CurrentValueRecalculateResult DoRecalculateCurrentValue(long ViewOffset, bool InputMode)
        {
            return CurrentValueRecalculateResult.NothingChanged;
        }
    }
}
