/*
 * Draws a body-position trend as a stepped band, reads its current value and exports it as text.
 * Each tail cluster of the target occurrence is one position held over time. PrepareScaling turns
 * each graduation's percent level into a pixel height and stores it in the graduation itself.
 * DrawClusteredIntervalOccurrence turns the clusters' sample offsets into X spans, and
 * DrawSingleCluster fills each span up to its graduation's height. LastX and LastY carry the
 * previous span's right edge and level from one span to the next, so adjacent steps are joined by
 * vertical contour lines; PrepareScaling must run before drawing, or graduation heights are stale.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using Ralvidor.CommonData;
using Ralvidor.Essentials;
using Ralvidor.GARLARAView;
using Ralvidor.ObsaNor.Depository;
using Ralvidor.Parameters;


namespace Ralvidor.GARLARAView.Dashboard
    {
    class FillerBodyPos : FillerIntervalClustered
        {
        /// <summary>
        /// Graduations supplied by the caller; each one's Y is written by PrepareScaling and read
        /// while drawing.
        /// </summary>
        System.Collections.Generic.List<BodyPosGraduation> GradList;
        /// <summary>
        /// Fixed slot per body position holding the index of its graduation in GradList; slots 0 to
        /// 5 are the six L-zone positions and slot 6 is UNDEFINED.
        /// </summary>
        int[] GradIndex;
        /// <summary>
        /// Last active body position seen by DoRecalculateCurrentValue, used to detect changes.
        /// </summary>
        GeneralizedBodyPosition _currentBodyPosValue;
        Point TotalPrev = Point.Empty;

        public FillerBodyPos(DashScaling Scaling, System.Collections.Generic.List<BodyPosGraduation> _GradList, FillerGroupingParameters Grouping = null) : base(Scaling, Grouping, FillerRenderScope.BACKGROUND | FillerRenderScope.LINE | FillerRenderScope.CURSOR)
            {
            GradList = _GradList;

            // Only slots 0 to 6 are filled below; GetGraduation treats any negative index as
            // absent.
            GradIndex = new int[10];
            for (int c = 0; c < GradIndex.Length; c++)
                GradIndex[c] = CONST.INVALID; // Reset all preset indexes.

            if (GradList != null) // This is null in LITE.
                {
                // If two graduations share a body position, the later index overwrites the earlier
                // one.
                for (int c = 0; c < GradList.Count; c++)
                    {
                    GeneralizedBodyPosition Pos = GradList[c].BodyPos;
                    switch (Pos)
                        {
                        case GeneralizedBodyPosition.LZoneLeftLeg:      GradIndex[0] = c; break;
                        case GeneralizedBodyPosition.LZoneRightLeg:     GradIndex[1] = c; break;
                        case GeneralizedBodyPosition.LZoneLeftArm:      GradIndex[2] = c; break;
                        case GeneralizedBodyPosition.LZoneRightArm:     GradIndex[3] = c; break;
                        case GeneralizedBodyPosition.LZoneSittingRight: GradIndex[4] = c; break;
                        case GeneralizedBodyPosition.LZoneSittingLeft:  GradIndex[5] = c; break;
                        case GeneralizedBodyPosition.UNDEFINED:         GradIndex[6] = c; break;
                        }
                    }
                }

            UpdateMode = FillerUpdateMode.Occurrence;

            TotalPrev = Point.Empty;
            }

        public override bool SetTargetOccurrence(GraphicOccurrence TargetOccurrence)
            {
            return base.SetTargetOccurrence(TargetOccurrence);
            }

        protected override void DrawSingleCluster(Graphics g, int X1, int X2, int Y1, int Y2, uint col, TailCluster cluster, SectionDrawMode DrawMode)
            {
            // Cluster IDs are cast straight to body positions, so a cluster's ID selects its
            // graduation.
            BodyPosGraduation CurrentGraduation = GetGraduation((GeneralizedBodyPosition)cluster.ID);

            // With no graduation (not even an UNDEFINED fallback) nothing is filled; only the
            // vertical join down to the bottom edge Y2 is drawn, and the level is tracked as Y2.
            if (CurrentGraduation == null)
                {
                int ShiftedY2 = Y2;

                if ((X1 - LastX) == 0) //Try to draw a nontransparent vertical line
                    {
                    if (LastY > ShiftedY2)
                        g.DrawLine(ContourPen, LastX, LastY, X1, ShiftedY2);
                    else 
                        g.DrawLine(ContourPen, LastX, LastY + 1, X1, ShiftedY2);
                    }

                LastX = X2;
                LastY = ShiftedY2;

                return;
                }

            // Graduation Y is relative to the band top; for example PercentLevel 25 and
            // TargetHeight 200 give Y 50, so with Y1 10 the fill starts at row 59 and runs down to
            // Y2.
            int ModLevel        = CurrentGraduation.Y + Y1 - 1;
            FillSection(g, X1, X2, ModLevel, Y2, CurrentGraduation.Color, SectionDrawMode.Solid);

            // When this span starts exactly where the previous one ended, a vertical line joins
            // the old level to the new one; starting at LastY + 1 going downward avoids drawing
            // the previous top pixel twice, and equal levels draw nothing.
            if ((X1 - LastX) == 0) //Try to draw a nontransparent vertical line
                {
                if (LastY > ModLevel)
                    g.DrawLine(ContourPen, LastX, LastY, X1, ModLevel);
                else 
                    if (LastY < ModLevel)
                        g.DrawLine(ContourPen, LastX, LastY + 1, X1, ModLevel);
                }

            // The top edge is only drawn for spans wider than one pixel, so narrow slivers add no
            // horizontal stroke.
            if ((X2 - X1) > 1)
                {
                // The pen color is the graduation color with its top byte forced by the mask.
                using (Pen pn = new Pen(GraphicUtility.IntToColor(CurrentGraduation.Color | 0XDF000000)))
                    {
                    g.DrawLine(pn, X1, ModLevel, X2, ModLevel);
                    g.DrawLine(pn, X1, ModLevel - 1, X2, ModLevel - 1); // Make this line boldface
                    }
                }

            // These become the starting point for the next span's vertical join.
            LastX = X2;
            LastY = ModLevel;
            }

        protected override void DrawClusteredIntervalOccurrence(Graphics g, GraphicOccurrence Occ, int StartClusterIndex, int Top, int Bottom, SectionDrawMode DrawMode, bool Partial)
            {
            if (Occ == null) return;
            if (Occ.Tail == null) return;
            if (Occ.Tail.Clusters == null) return;
            if (Occ.Tail.Clusters.Items == null) return;

            DashScrollerTrend TrendSlot = Slot as DashScrollerTrend;
            long EndOffset = 0;
            long StartOffset = 0;
            int iXStart = 0;
            int iXEnd = 0;
            UInt32 col = Occ.BackColor;
            int tmp;
            
            // Drawing starts one cluster before the requested index, so the cluster already in
            // effect at the start of the range is drawn too.
            if (StartClusterIndex > 0)
                    tmp = StartClusterIndex - 1;
            else    tmp = 0;

            long MaxExpandedOffset = Slot.Board.BoundSession.Parameters.TotalCollapsedSampleCountMax;
            // Right edge used for the final cluster, which has no successor to end at.
            int TotalX = CollapsedOffsetToX(MaxExpandedOffset);

            for (int i = tmp; i < Occ.Tail.Clusters.Items.Count; i++)
                {
                TailCluster cluster = Occ.Tail.Clusters.Items[i];

                // The last cluster runs from its own start to TotalX, and the method returns right
                // after drawing it.
                if (i + 1 >= Occ.Tail.Clusters.Items.Count) // Last cluster
                    {
                    if (Slot.Board.Pars.Layout.TimeLinePar.VariableTotalSamplesMode)
                        {
                        EndOffset = cluster.ExpandedInputOffsetStart;
                        iXStart = CollapsedOffsetToX(EndOffset);
                        iXEnd = TotalX;

                        // LastX is put back to its value from before this call, so after the final
                        // cluster LastX stays at the cluster's start while LastY still takes its
                        // level.
                        int _LastX = LastX;
                        DrawSingleCluster(g, iXStart, iXEnd, Top, Bottom, col, cluster, DrawMode);
                        LastX = _LastX;
                        }
                    else
                        {
                        bool PartiallyInside = false;
                        // Outside variable-total mode the expanded start is mapped to a collapsed
                        // offset through the exclude list; the partial-overlap flag is not used.
                        EndOffset = Slot.Board.BoundSession.Depository.ExcludeIntervalList.GetLeftEdgeCollapsedOffset(cluster.ExpandedOffsetStart, ref PartiallyInside);
                        iXStart = CollapsedOffsetToX(EndOffset);
                        iXEnd = TotalX;
                        DrawSingleCluster(g, iXStart, iXEnd, Top, Bottom, col, cluster, DrawMode);
                        }

                    return;
                    }

                TailCluster NextCluster = Occ.Tail.Clusters.Items[i + 1];

                // Each span runs from this cluster's start to the next cluster's start; while
                // inputing, input offsets are used directly without exclude mapping.
                if (Slot.Board.BoundSession.Parameters.Inputing)
                    {
                    EndOffset   = cluster.ExpandedInputOffsetStart;
                    StartOffset = NextCluster.ExpandedInputOffsetStart;
                    }
                else // No excludes allowed while inputing
                    {
                    bool PartiallyInside = false;
                    EndOffset = Slot.Board.BoundSession.Depository.ExcludeIntervalList.GetLeftEdgeCollapsedOffset(cluster.ExpandedOffsetStart, ref PartiallyInside);
                    bool PartiallyInside1 = false;
                    StartOffset = Slot.Board.BoundSession.Depository.ExcludeIntervalList.GetLeftEdgeCollapsedOffset(NextCluster.ExpandedOffsetStart, ref PartiallyInside1);
                    }

                // A cluster starting beyond the slot's sample limit ends the loop, so it and every
                // later cluster are not drawn.
                if (EndOffset > Slot.TotalSamplesMax)
                    break;

                // A span that begins inside the limit but ends beyond it is clipped at the limit.
                if (StartOffset > Slot.TotalSamplesMax)
                    StartOffset = Slot.TotalSamplesMax;

                iXStart = CollapsedOffsetToX(EndOffset);
                iXEnd   = CollapsedOffsetToX(StartOffset);
                DrawSingleCluster(g, iXStart, iXEnd, Top, Bottom, col, cluster, DrawMode);
                }
            }

        /// <summary>
        /// Returns the graduation for one of the six L-zone positions if one was registered; any
        /// other position, or an L-zone with no graduation, falls back to the UNDEFINED graduation,
        /// and null is returned only when that is missing too.
        /// </summary>
        BodyPosGraduation GetGraduation(GeneralizedBodyPosition Pos)
            {
            switch (Pos)
                {
                case GeneralizedBodyPosition.LZoneLeftLeg:      if (GradIndex[0] >= 0) return GradList[GradIndex[0]]; break;
                case GeneralizedBodyPosition.LZoneRightLeg:     if (GradIndex[1] >= 0) return GradList[GradIndex[1]]; break;
                case GeneralizedBodyPosition.LZoneLeftArm:      if (GradIndex[2] >= 0) return GradList[GradIndex[2]]; break;
                case GeneralizedBodyPosition.LZoneRightArm:     if (GradIndex[3] >= 0) return GradList[GradIndex[3]]; break;
                case GeneralizedBodyPosition.LZoneSittingRight: if (GradIndex[4] >= 0) return GradList[GradIndex[4]]; break;
                case GeneralizedBodyPosition.LZoneSittingLeft:  if (GradIndex[5] >= 0) return GradList[GradIndex[5]]; break;
                }

            if (GradIndex[6] >= 0) return GradList[GradIndex[6]]; 

            return null;
            }

        /// <summary>
        /// Replaces all scale parameters with one fixed scale whose ruler levels are the
        /// graduations; also sets each graduation's Y, which DrawSingleCluster depends on.
        /// </summary>
        public override void PrepareScaling(TrendSlotLayout Layout)
            {
            if (Scaling == null) return;
            Scaling.Params = new List<ScaleParameters>();

            ScaleParameters ScalePars = GetStandardScaling(Layout, 1.0f);
            ScalePars.ScaleMode = VerticalScaleMode.FIXED;
            ScalePars.Levels = new List<RulerLevel>();

            if (GradList != null) // This is null in LITE. 
                {
                for (int i = 0; i < GradList.Count; ++i)
                    {
                    BodyPosGraduation CurrGrad = GradList[i];
                    // Percent of the target height, floored; for example 37.5 percent of 120
                    // pixels gives 45.
                    int iLevel = CommonProc.FloorDown((CurrGrad.PercentLevel * ScalePars.TargetHeight)/100.0);
                    ScalePars.Levels.Add(new RulerLevel(CurrGrad.Name, iLevel));
                    CurrGrad.Y = iLevel;
                    }
                }

            // The scale starts below the highlight margin and the border, measured from the
            // filler's virtual top.
            ScalePars.TargetY = Slot.MarginHighlightWideness + Slot.BorderThickness + VirtualRect.Top;
            ScalePars.RulerAttributes = ScaleDrawAttributes.BODY_POS;
            ScalePars.GridAttributes = ScaleDrawAttributes.BODY_POS_GRIDLINES;

            Scaling.Params.Add(ScalePars);
            }

        /// <summary>
        /// Clearing the cached value to NONE makes the next recalculation report Updated unless the
        /// active position is itself NONE.
        /// </summary>
        public override void FrustrateCurrentValue()
            {
            _currentBodyPosValue = GeneralizedBodyPosition.NONE;
            }

        /// <summary>
        /// The view offset and input mode are ignored; the value is always the session's active
        /// body position, and Updated is returned only when it differs from the cached one.
        /// </summary>
        protected override CurrentValueRecalculateResult DoRecalculateCurrentValue(long ViewOffset, bool InputMode)
            {
            GeneralizedBodyPosition Pos = Slot.Board.BoundSession.Parameters.ActiveBodyPosition;
            if (_currentBodyPosValue != Pos)
                {
                _currentBodyPosValue = Pos;
                return CurrentValueRecalculateResult.Updated;
                }

            return CurrentValueRecalculateResult.NothingChanged;
            }

        /// <summary>
        /// Produces one line per cluster: the detailed absolute time of its start, a tab, and its
        /// graduation name (empty if none). Returns an empty builder when the slot is not a trend
        /// slot.
        /// </summary>
        public override System.Text.StringBuilder GetExportText()
            {
            System.Text.StringBuilder SB = new System.Text.StringBuilder();
            DashScrollerTrend TrendSlot = Slot as DashScrollerTrend;


            if (TrendSlot != null)
                {
                Ralvidor.ObsaNor.Session Session = TrendSlot.Board.BoundSession;
                Char Delimiter = '\t';

                // The bound is Count - 1, so the last cluster is never exported, and an occurrence
                // with zero or one cluster yields no lines.
                for (int iIndex = 0; iIndex < (TargetOccurrence.Tail.Clusters.Items.Count - 1); iIndex++)
                    {
                    TailCluster Cluster = TargetOccurrence.Tail.Clusters.Items[iIndex];

                    DateTime AbsoluteDateTime = Session.GetAbsoluteDateTime_ExportDefault(Cluster.ExpandedOffsetStart);
                    SB.Append(AbsoluteDateTime.ToDetailedTimeString());
                    SB.Append(Delimiter);

                    string Name = "";
                    BodyPosGraduation BPG = GetGraduation((GeneralizedBodyPosition)Cluster.ID);
                    if (BPG != null)
                        {
                        Name = BPG.Name;
                        }
                    SB.Append(Name);

                    SB.Append(Environment.NewLine);
                    }
                }

            return SB;
            }
        }
    }
