/*
 * Keeps the processing links of a montage and derives two things from them: the monopolar subset
 * and single statistics over stretches of per-link data. ConstructMonopolarProcLinkList makes two
 * passes over List. The first pass marks scalp electrode links and counts how often each reference
 * and scope occurs. The second pass keeps links that use the winning reference. GetRangeValue
 * converts a fractional span into sample indices and reduces the link's data cut over that span to
 * one value. The virtual members are empty defaults here and are filled in by subclasses.
 */
using System;
using System.Collections.Generic;

using Ralvidor.CommonData;
using Ralvidor.Essentials;
using Ralvidor.ObsaNor;
using Ralvidor.Parameters;
using Ralvidor.Processing;

namespace Ralvidor.EEG9 {

    public class ProcessingLinkManagerBase {
        public List<ProcessingLink> List;
        /// <summary>
        /// Not filled in this class; GetMonoList returns it as it stands.
        /// </summary>
        protected List<ProcessingLink> MonoList;

        /// <summary>
        /// A monopolar list with fewer than this many links is cleared, so callers see either an
        /// empty list or at least three links.
        /// </summary>
        public const int MonoValidMin = 3;

        public ProcessingLinkManagerBase() {
            List = new List<ProcessingLink>();
        }
        public void ClearProcessingLinkList() {
            List.Clear();
        }

        public double OverallActiveCutValueMax;
        public double OverallActiveCutValueMin;
        public double OverallMasterActiveCutValueMax;
        public double OverallMasterActiveCutValueMin;

        public int ActiveFibreArrayIndex;
        public List<FibreArray> FibreArrayList;

        public bool PairsModeEnabled { get; protected set; }
        public int PairsCount { get; protected set; }

        public int MonopolarLinksCount { get; protected set; }
        public virtual List<ProcessingLink> GetMonoList() { return MonoList; }

        public UID GlobalMonopolarScopeUID { get; private set; }
        public UID GlobalLigatureScopeUID { get; private set; }
        protected List<ProcessingLink> ConstructMonopolarProcLinkList() {
            // Both scope UIDs are reset before counting, so a run that finds no reference leaves
            // them at the general default and not at the previous run's values.
            GlobalMonopolarScopeUID = UID.RalvidorBioelectricTransborderSignalsRef;
            GlobalLigatureScopeUID = UID.RalvidorBioelectricTransborderSignalsRef;

            List<ProcessingLink> Res = new List<ProcessingLink>();
            var RM = new ReferentManager();
            foreach (ProcessingLink PL in List) {
                // OnScalp is cleared on every link and set again only for links whose first
                // endpoint is an electrode-subtype channel with a linked electrode and a
                // non-negative Theta; the second pass relies on this flag.
                PL.OnScalp = false;
                if (PL.EndPoint.Count > 0) {
                    UTID utid = UIDDefaultsEx.GetType(PL.EndPoint[0].UID);
                    if (utid == UTID.Channel) {
                        USTID ustid = UIDDefaultsEx.GetSubType(PL.EndPoint[0].UID);
                        var Electrode = PL.EndPoint[0].ElectrodeLink;
                        if ((Electrode != null) && !(Electrode.Coords.Theta < 0) && ((ustid & USTID.Electrode) != 0)) {
                            // A two-endpoint link is counted under its second endpoint as the
                            // reference; a single-endpoint link counts its own scope as the
                            // reference.
                            if (PL.EndPoint.Count == 2) {
                                RM.Increment(PL.EndPoint[1].UID, PL.Scope_UID);
                            } else {
                                RM.Increment(PL.Scope_UID, PL.Scope_UID);
                            }
                            PL.OnScalp = true;
                        }
                    }
                }
            }

            var Ref = RM.GetMaxRefReference();
            GlobalLigatureScopeUID = RM.GetMaxScopeUID();
            // When no reference was counted, the monopolar scope falls back to the default; the
            // ligature scope is taken from the counter regardless.
            GlobalMonopolarScopeUID = Ref != null ? Ref.scopeuid : UID.RalvidorBioelectricTransborderSignalsRef;
            if (Ref == null)
                return Res;
            // A most-used reference that fewer than three links share gives an empty result.
            if (Ref.Count < 3)
                return Res;

            var RefUid = Ref.uid;
            foreach (ProcessingLink PL in List) {
                if (PL.OnScalp && UIDDefaultsEx.AreRelatedReferents(PL.Scope_UID, GlobalMonopolarScopeUID)) {
                    // Single-endpoint links always pass this test; two-endpoint links pass only
                    // when their reference is related to the winning reference.
                    if (PL.EndPoint.Count != 2 || (UIDDefaultsEx.AreRelatedReferents(PL.EndPoint[1].UID, RefUid))) {
                        bool LinkAlreadyDefined = false;
                        // Links are deduplicated by first endpoint, and the first link met in List
                        // wins. For example, two links from the same channel to the same reference
                        // yield one entry.
                        foreach (ProcessingLink P in Res) {
                            if (P.EndPoint[0].UID == PL.EndPoint[0].UID) {
                                LinkAlreadyDefined = true;
                                break;
                            }
                        }

                        if (!LinkAlreadyDefined)
                            Res.Add(PL);

                    }
                }
            }

            // Example: if three links pass the reference count but two share a first endpoint,
            // only two remain after deduplication, and the list is cleared.
            if (Res.Count < MonoValidMin)
                Res.Clear();

            return Res;
        }

        /// <summary>
        /// Two links coincide when their endpoint counts match. With two endpoints both UIDs must
        /// be equal in order; with any other count only the first endpoint is compared, so such
        /// links need at least one endpoint.
        /// </summary>
        protected bool LinksCoincide(ProcessingLink link1, ProcessingLink link2) {
            if (link1.EndPoint.Count == link2.EndPoint.Count) {
                if (link1.EndPoint.Count == 2) {
                    return (link1.EndPoint[0].UID == link2.EndPoint[0].UID) && (link1.EndPoint[1].UID == link2.EndPoint[1].UID);
                } else {
                    return (link1.EndPoint[0].UID == link2.EndPoint[0].UID);
                }
            }
            return false;
        }

        public virtual void CreateProcessingLinkList(ChannelDataProcessor ChProc, PairSet Pairs = null) {
        }

        /// <summary>
        /// By default every link reports itself as enabled; SetEnabledState ignores changes unless
        /// overridden.
        /// </summary>
        public virtual bool GetEnabledState(int LinkIndex) {
            return true;
        }
        public virtual void SetEnabledState(int LinkIndex, bool State) {
        }

        protected virtual void SetLinksDefaults(bool PairsMode) {
        }

        public virtual void PopulateData(FibreArray fibres, WindowLayoutParameters WindowPar, SliceLayoutPlotParameters SlicePar) {
        }

        protected virtual float GetOriginalData(DataValueProcessingMode ProcessingMode, ProcessingLink ProcLink, FibreArray fibres, int EndPointIndex, int FractionIndex, int DataIndex, bool Asymmetry, bool PrimaryRequest = true) {
            return 0;
        }

        double GetRangeValue(ProcessingLink ProcLink, int DataCutIndex, int iFrom, int iTo, RangeProcessingMode Mode) {
            return GetRangeValue_(ProcLink, DataCutIndex, iFrom, iTo, Mode);
        }

        /// <summary>
        /// Returns 0 when there is no cut list, when DataCutIndex is out of range, or when the span
        /// is empty after iTo is clamped to the value count. iFrom is not clamped. The end index is
        /// exclusive.
        /// </summary>
        static double GetRangeValue_(ProcessingLink ProcLink, int DataCutIndex, int iFrom, int iTo, RangeProcessingMode Mode) {
            if (ProcLink.ActiveDataCutList == null)
                return 0;

            if (DataCutIndex < 0 || DataCutIndex >= ProcLink.ActiveDataCutList.Count) {
                return 0;
            }

            if (iTo >= ProcLink.ActiveDataCutList[DataCutIndex].Values.Length) {
                iTo = ProcLink.ActiveDataCutList[DataCutIndex].Values.Length;
            }

            double[] src = ProcLink.ActiveDataCutList[DataCutIndex].Values;

            if (iFrom < iTo) {
                double SummaValue = 0;
                double MaxValue = double.MinValue;
                double MinValue = double.MaxValue;
                int Count = 0;
                // One pass gathers the sum, maximum, minimum and count, and Mode then picks one of
                // them. Example: values {2, -5, 3} with iFrom 0 and iTo 10 clamp iTo to 3, giving
                // Summa 0, Max 3, Min -5, ArithmeticMean 0 and CountIntegral 3.
                for (int i = iFrom; i < iTo; i++) {
                    SummaValue += src[i];
                    if (src[i] > MaxValue) MaxValue = src[i];
                    if (src[i] < MinValue) MinValue = src[i];

                    Count++;
                }

                switch (Mode) {
                    case RangeProcessingMode.Summa: return SummaValue;
                    case RangeProcessingMode.Max: return MaxValue;
                    case RangeProcessingMode.Min: return MinValue;
                    case RangeProcessingMode.Amplitude:
                        // Amplitude returns the signed extreme with the larger magnitude, so for
                        // {2, -5, 3} it gives -5; when the magnitudes tie, the maximum is
                        // returned.
                        if (Math.Abs(MinValue) > MaxValue)
                            return MinValue;
                        return MaxValue;
                    case RangeProcessingMode.ArithmeticMean:
                        if (Count > 0) {
                            return SummaValue / (float) (Count);
                        }
                        return 0;
                    case RangeProcessingMode.CountIntegral: {
                            return Count;
                        }
                    // Modes not listed fall back to the sum.
                    default: return SummaValue;
                }
            }
            return 0;
        }

        /// <summary>
        /// Positions are scaled by the cut's DataDensityFactor before flooring; with a factor of
        /// 256, 0.5 and 1.0 become 128 and 256 before FloorDown. DataCutIndex is read here before
        /// the inner bounds check, so it must already be valid.
        /// </summary>
        public static double GetRangeValue(ProcessingLink ProcLink, int DataCutIndex, double fFrom, double fTo, RangeProcessingMode LocalRangeMode) {
            if (ProcLink.ActiveDataCutList != null) {
                double df = ProcLink.ActiveDataCutList[DataCutIndex].DataDensityFactor;
                return GetRangeValue_(ProcLink, DataCutIndex, CommonProc.FloorDown(df * fFrom), CommonProc.FloorDown(df * fTo), LocalRangeMode);
            }

            return 0;
        }
    }
}
