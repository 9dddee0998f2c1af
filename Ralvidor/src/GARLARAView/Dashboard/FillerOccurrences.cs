/*
 * Paints occurrence highlights onto a dashboard filler's band. Derived fillers register the
 * occurrence types they handle through SetOccurrenceTypeList or SetOccurrenceTypeDescriptionList,
 * and Supports then checks against that list. DrawBackgroundHighlights walks an occurrence list
 * and maps each active occurrence's sample range to X with CollapsedOffsetToX. It picks a draw
 * mode from the occurrence's type and tail, then hands ranges to FillSection or FillProbeSection
 * and draws tick marks for single positions. Each type description also keeps the last drawn X and
 * index, so a partial redraw of only the newest occurrence can continue where the previous call
 * stopped.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using Ralvidor.Essentials;
using Ralvidor.CommonData;
using Ralvidor.ObsaNor;
using Ralvidor.ObsaNor.Depository;

namespace Ralvidor.GARLARAView.Dashboard {
    public abstract class FillerOccurrences : Filler {

        /// <summary>
        /// Stays null until a type list is set, so Supports returns false for every type until
        /// then; entries also carry the LastX/LastIndex state used by partial redraws.
        /// </summary>
        protected List<FillerOccurrenceTypeDescription> fillerOccTypeDescList;
        /// <summary>
        /// When true, non-probe occurrences without a Tail are skipped instead of being drawn as
        /// single-position marks.
        /// </summary>
        protected bool MustHaveTail = true;


        public FillerOccurrences(DashScaling Scaling, FillerGroupingParameters Grouping, FillerRenderScope RenderScope) : base(Scaling, Grouping, RenderScope) {
            UpdateMode = FillerUpdateMode.Occurrence;
        }
        public FillerOccurrences(List<GlobalOccurrenceType> OccurrenceTypeList, DashScaling Scaling, FillerGroupingParameters Grouping, FillerRenderScope RenderScope) : base(Scaling, Grouping, RenderScope) {
            SetOccurrenceTypeList(OccurrenceTypeList);
            UpdateMode = FillerUpdateMode.Occurrence;
        }
        /// <summary>
        /// Passes null scaling and grouping to the base, so only the render scope is set here.
        /// </summary>
        public FillerOccurrences(List<GlobalOccurrenceType> OccurrenceTypeList, FillerRenderScope RenderScope) : base(null, null, RenderScope) {
            SetOccurrenceTypeList(OccurrenceTypeList);
            UpdateMode = FillerUpdateMode.Occurrence;
        }
        protected bool Supports(GlobalOccurrenceType OccType) {
            // True only when a list exists and holds an entry with the same OccType.
            return !((fillerOccTypeDescList == null) || (fillerOccTypeDescList.Find(i => i.OccType == OccType) == null));
        }
        protected void SetOccurrenceTypeList(List<GlobalOccurrenceType> OccurrenceTypeList) {
            List<FillerOccurrenceTypeDescription> pl = new List<FillerOccurrenceTypeDescription>();
            // The list must not be null, since foreach on null throws; every type starts with
            // SectionDrawMode.Default.
            foreach(GlobalOccurrenceType pOccType in OccurrenceTypeList) {
                pl.Add(new FillerOccurrenceTypeDescription(pOccType, SectionDrawMode.Default));
            }
            SetOccurrenceTypeDescriptionList(pl);
        }
        protected void SetOccurrenceTypeDescriptionList(List<FillerOccurrenceTypeDescription> fillerOccurrenceTypeDescList) {
            // Stores the caller's list reference, so later changes the caller makes to that list
            // are seen here.
            fillerOccTypeDescList = fillerOccurrenceTypeDescList;
        }
        protected virtual void FillProbeSection(Graphics g, GraphicOccurrence occ, int X1, int X2, int Y1, int Y2, uint color, SectionDrawMode drawmode, bool SectionStart) {
            // Only the masked mode bits are compared here, while the checks below compare the
            // whole drawmode value.
            if ((drawmode & SectionDrawMode.ModeMask) == SectionDrawMode.Transparent) {
                // In transparent mode an occurrence without visible text draws nothing.
                if ((occ != null) && !string.IsNullOrWhiteSpace(occ.Text))
                    FillSection(g, X1, X2, Y1, Y2, color, drawmode);
            } else {
                // Height of the top band, scaled from 3 pixels.
                int piMargin = Slot.Board.Pars.GetScaledPixels(3);
                var pColor = GraphicUtility.IntToColor(color, false);
                var pFill = System.Drawing.Color.FromArgb(200, pColor.B, pColor.G, pColor.R);
                using (var B = new SolidBrush(pFill))
                    g.FillRectangle(B, new Rectangle(X1, Y1 + 1, X2 - X1, piMargin));
                // Ligature marks are drawn only at the start of a section, so a partial redraw
                // that extends an existing section adds only more band.
                if (SectionStart) {
                    if (drawmode == SectionDrawMode.ProbeLigature) {
                        using (var Pn = new Pen(pFill, 1)) {
                            for (int pi = 0; pi < 3; pi++) {
                                // Three 1-pixel columns whose length shrinks by one each, giving a
                                // slanted edge under the band's left end.
                                g.DrawLine(Pn, X1 + pi, Y1 + 1 + piMargin, X1 + pi, Y1 + 1 + piMargin + piMargin - pi);
                            }
                        }
                    }
                    using (var B = new SolidBrush(pFill)) {
                        if (drawmode == SectionDrawMode.ProbeLigatureWithLine) {
                            // A 5-pixel-wide bar from just below the band down to Y2 minus the
                            // band height.
                            g.FillRectangle(B, X1, Y1 + 1 + piMargin, 5, Y2 - piMargin - (Y1 + 1 + piMargin));
                        } else if ((occ != null) && !string.IsNullOrWhiteSpace(occ.DisplayedText) && drawmode == SectionDrawMode.ProbeLigatureWithLineAndText) {
                            g.FillRectangle(B, X1, Y1 + 1 + piMargin, 5, Y2 - piMargin - (Y1 + 1 + piMargin));
                            using (var f = new Font("Segoe UI", 12)) {
                                g.DrawString(occ.DisplayedText, f, B, X1 + 8, Y1);
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Partial draws only the last occurrence and links it to the previous call's end point;
        /// otherwise every occurrence in the list is drawn.
        /// </summary>
        protected void DrawBackgroundHighlights(Graphics g, FillerOccurrenceTypeDescription foDesc, List<Occurrence> OccList, bool Partial) {
            if (OccList == null) return;
            if (OccList.Count == 0) return;
            // y1 and y2 are inset one pixel from the filler's VirtualRect; x1 and x2 are set for
            // each occurrence.
            int n, y1 = VirtualRect.Top + 1, y2 = VirtualRect.Bottom - 1, x1, x2;
            long TotalSamples = Slot.TotalSamplesMax;
            int lidx = -1;
            List<Occurrence> l2consider = null;
            if (Partial) {
                l2consider = new List<Occurrence>();
                // lidx is the last index in both modes, so in full mode every drawn range records
                // Count-1 as LastIndex.
                lidx = OccList.Count - 1;
                if ((lidx < 0) || (lidx >= OccList.Count)) return;
                l2consider.Add(OccList[lidx]);
            } else {
                l2consider = OccList;
                lidx = OccList.Count - 1;
            }
            // Set false only when a partial redraw continues an already started section, which
            // suppresses the ligature marks.
            bool SectionStart = true;
            // The explicit GraphicOccurrence loop type casts each item, so any other Occurrence
            // subtype throws an InvalidCastException.
            foreach (GraphicOccurrence occ in l2consider) {
                if (occ != null) {
                    if ((occ.Status == OccurrenceStatus.Active) || (occ.Status == OccurrenceStatus.ActiveTail)) {
                        uint BGCol = 0;
                        // Probes are coloured by BackColor, other types by FrameColor.
                        if (occ.GlobalType == GlobalOccurrenceType.Probe) {
                            BGCol = (occ as GraphicOccurrence).BackColor;
                        } else {
                            if (MustHaveTail && (occ.Tail == null)) continue;
                            BGCol = (occ as GraphicOccurrence).FrameColor;
                        }
                        long TailOffsetStart = 0;
                        long TailOffsetStop = 0;
                        SectionDrawMode drawmode = SectionDrawMode.None;
                        var oPars = Slot.Board.BoundSession.Parameters;
                        // Outside input mode, ranges use collapsed offsets: probes use their own
                        // length, tailed occurrences use their tail's range, and the type picks
                        // the draw mode.
                        if (oPars.Inputing == false) {
                            if (occ.GlobalType == GlobalOccurrenceType.Probe) {
                                TailOffsetStart = occ.CollapsedOffset;
                                TailOffsetStop = occ.CollapsedOffset + occ.CollapsedLength;
                                drawmode = foDesc.DrawMode;
                            } else if (occ.Tail != null) {
                                TailOffsetStart = occ.Tail.CollapsedOffsetStart;
                                TailOffsetStop = occ.Tail.CollapsedOffsetStop;
                                if (occ.GlobalType == GlobalOccurrenceType.Concentration) {
                                    if (occ.Tail.IsCollapsed()) {
                                        drawmode = SectionDrawMode.Splitter;
                                    } else {
                                        drawmode = SectionDrawModeExtentions.Factor(SectionDrawMode.Transparent, 85);
                                    }
                                } else if (occ.GlobalType == GlobalOccurrenceType.ElMarker) {
                                    drawmode = SectionDrawModeExtentions.Factor(SectionDrawMode.Transparent, 85);
                                } else if(occ.GlobalType == GlobalOccurrenceType.Broadcast) {
                                    drawmode = SectionDrawModeExtentions.Factor(SectionDrawMode.Transparent, 85);
                                } else {
                                    drawmode = SectionDrawMode.BottomLigature;
                                }
                            } else {
                                // A tailless occurrence gets stop -1, which sends it to the
                                // single-position marks below.
                                if (MustHaveTail) continue;
                                TailOffsetStart = occ.CollapsedOffset;
                                TailOffsetStop = -1;
                            }
                        } else {
                            // In input mode only probes are drawn, using expanded input offsets.
                            if(occ.GlobalType == GlobalOccurrenceType.Probe) {
                                if (occ.ExpandedLength >= 0) {
                                    TailOffsetStart = occ.ExpandedInputOffset;
                                    TailOffsetStop = occ.ExpandedInputOffset + occ.ExpandedLength;
                                } else {
                                    var FreeConserveSampleStop = oPars.FreeConserveSampleStop;
                                    TailOffsetStart = occ.ExpandedInputOffset;
                                    TailOffsetStop = FreeConserveSampleStop;
                                }
                                drawmode = foDesc.DrawMode;
                            } else {
                                continue;
                            }
                        }
                        // Ranges starting past the sample total are skipped; a stop past it is
                        // clamped, e.g. TotalSamples 1000 with start 900 and stop 1200 draws 900
                        // to 1000.
                        if (TailOffsetStart <= TotalSamples) {
                            // A stop of zero or less means a single position rather than a range.
                            if (TailOffsetStop > 0) {
                                if (TailOffsetStop > TotalSamples) TailOffsetStop = TotalSamples;
                                // x2 holds the left edge (start) and x1 later becomes the right
                                // edge (stop).
                                x2 = x1 = CollapsedOffsetToX(TailOffsetStart);
                                if (Partial) {
                                    // Same occurrence as the last call: start from the stored
                                    // LastX, where -1000 means no stored position, so only the new
                                    // part is filled.
                                    if (foDesc.LastIndex == lidx) {
                                        int x2save2 = x2;
                                        if (foDesc.LastX != -1000)
                                            x2 = foDesc.LastX;
                                        if (x2 != x2save2)
                                            SectionStart = false;
                                    } else {
                                        // A new occurrence: fill the gap from the previous end to
                                        // this start in the previous occurrence's BackColor, with
                                        // no start marks.
                                        if ((foDesc.LastX != -1000) && (foDesc.LastIndex >= 0) && (foDesc.LastIndex < OccList.Count)) {
                                            uint lastcolor = ((OccList[foDesc.LastIndex] as GraphicOccurrence).BackColor);
                                            FillProbeSection(g, occ as GraphicOccurrence, foDesc.LastX, x2, y1, y2, lastcolor, foDesc.DrawMode, false);
                                        }
                                    }
                                }
                                if (drawmode == SectionDrawMode.Splitter) {
                                    // Here x1 still equals x2, so the splitter is drawn at the
                                    // start position, and LastX is not updated.
                                    FillSection(g, x2, x1, y1, y2, BGCol, drawmode);
                                } else {
                                    x1 = CollapsedOffsetToX(TailOffsetStop);
                                    if (foDesc.OccType == GlobalOccurrenceType.Probe) {
                                        // Probes are filled only when the range has positive
                                        // width.
                                        if (x2 < x1) {
                                            FillProbeSection(g, occ as GraphicOccurrence, x2, x1, y1, y2, BGCol, drawmode, SectionStart);
                                        }
                                    } else {
                                        FillSection(g, x2, x1, y1, y2, BGCol, drawmode);
                                    }
                                    // Stored so the next partial call can resume from this end
                                    // point.
                                    foDesc.LastX = x1;
                                    foDesc.LastIndex = lidx;
                                }
                            } else {
                                x1 = CollapsedOffsetToX(TailOffsetStart);
                                int ystart = y1 + 1;
                                // Location draws two 2-pixel ticks at the bottom, 2 pixels apart,
                                // and Marker draws a full-height red line.
                                if (occ.GlobalType == GlobalOccurrenceType.Location) {
                                    g.DrawLine(Pens.Black, x1, y2 - 2, x1, y2);
                                    g.DrawLine(Pens.Black, x1 + 2, y2 - 2, x1 + 2, y2);
                                } else if (occ.GlobalType == GlobalOccurrenceType.Marker) {
                                    g.DrawLine(Pens.Red, x1 + 1, ystart, x1 + 1, y2);
                                } else {
                                    if ((uint)occ.DispStyle == 4384) {
                                        g.DrawLine(Pens.Black, x1 + 1, ystart, x1 + 1, y2);
                                    } else {
                                        Pen P = Pens.Black;
                                        switch (occ.LinkMode) {
                                            default: g.DrawLine(P, x1, ystart, x1, y2);
                                                break;
                                            case LabelLinkMode.PadLine:
                                                // Altitude is in ten-thousandths of the height, e.g.
                                                // height 100 and Altitude 5000 give a dot 50 pixels
                                                // below ystart.
                                                n = (y2 - ystart) * occ.Altitude;
                                                n /= 10000;
                                                n += ystart;
                                                g.DrawRectangle(P, x1, n - 1, 1, 1);
                                                break;
                                            case LabelLinkMode.PadPoint:
                                                g.DrawRectangle(P, x1, ystart, 1, 1);
                                                break;
                                            case LabelLinkMode.PadSegment:
                                                g.DrawRectangle(P, x1, y2 - 2, 1, 1);
                                                break;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
    }
}
