/*
 * Builds the list of processing links that the plots draw, and fills each link's data cuts with
 * values. A link stands for one channel wrapper or for a pair of wrappers.
 * ProcessingLinkManager.CreateProcessingLinkList builds the list in one of two ways: from a pair
 * set, or from every non-null wrapper. It then calls SetLinksDefaults to mark master, monopolar
 * and ligature links and to sync the enabled states, and LocateOppositeLinks to pair each link
 * with its mirror for asymmetry. Callers add cuts to each link through AddActiveDataCut.
 * PopulateData then reads each cut's values from a FibreArray through GetOriginalData, can scale
 * them to percent, and tracks minima and maxima per cut, per link and overall.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Ralvidor.Essentials;
using Ralvidor.Parameters;
using Ralvidor.CommonData;
using Ralvidor.Processing;
using Ralvidor.ObsaNor;
namespace Ralvidor.EEG9
{
    /// <summary>
    /// A numeric processing column that also carries a From–To range; ToString returns Title, so
    /// lists and combo boxes show the column by its title.
    /// </summary>
    public class ProcessingColumnBand : ProcessingColumnNumeric
    {
        public ProcessingColumnBand()
        { }

        public override string ToString()
        { return Title;}

        /// <summary>
        /// Lower and upper bounds of the band; nothing in this class checks that From is not above
        /// To.
        /// </summary>
        public double From;
        public double To;
    }


    //класс хранит параметры канала обработки
    public class ProcessingLink
    {
        /// <summary>
        /// Position of the link in the manager's List, numbered from 0 in the order links are
        /// created; EnabledMan's states are addressed by this position, not by wrapper index.
        /// </summary>
        public int Index;
        /// <summary>
        /// Set by SetLinksDefaults: true when the first end point's UID type is UTID.R, or for
        /// every link when no link qualifies.
        /// </summary>
        public bool Master;
        public string Name;
        /// <summary>
        /// In pair mode this is the first wrapper's SecondaryUID, otherwise the wrapper's own
        /// SecondaryUID; SetLinksDefaults tests it against the global monopolar and ligature
        /// scopes, and LocateOppositeLinks compares it for single-wrapper links.
        /// </summary>
        public UID Scope_UID;
        public List<ProcessingLinkEndPoint> EndPoint;  //индексы начальных точек канала обработки.
        /// <summary>
        /// Filled by LocateOppositeLinks; when the window asks for asymmetry, GetOriginalData
        /// subtracts this link's value, and a null here makes the asymmetry value 0.
        /// </summary>
        public ProcessingLink OppositeLink = null; //если среднее арифметическое...
        public bool OnScalp;

        /// <summary>
        /// Set by SetLinksDefaults only for a link in the global monopolar scope that coincides
        /// with a scalp link from MonoList.
        /// </summary>
        public bool Monopolar;
        /// <summary>
        /// Set only in pair mode, for links whose scope is related to the global ligature scope.
        /// </summary>
        public bool Ligature;
        /// <summary>
        /// Set in pair mode to true when the second wrapper's index is greater than the first's; in
        /// single-wrapper mode it is always false.
        /// </summary>
        public bool ReversedWrappers; //для монополярных связей совпадать с направлением обратным направление нужно чтобы "КОРРЕКЦИЯ ФАЗ" работала правильно.

        /// <summary>
        /// Lowest LocalValueMin and highest LocalValueMax over the link's active cuts, recomputed
        /// by PopulateData; they stay at float.MaxValue and float.MinValue when the link has no
        /// cuts.
        /// </summary>
        public double CutsIntegralValueMin;
        public double CutsIntegralValueMax;

        public double LocalBandMin;
        public double LocalBandMax;
        //индивидуальный номер, чтобы можно было отличить от других образов схемы
        public uint IndividualityID;

        /// <summary>
        /// Creates EndPointCount default end points so callers can assign EndPoint[0] and
        /// EndPoint[1] directly; the manager passes 1 for a single-wrapper link and 2 for a pair
        /// link.
        /// </summary>
        public ProcessingLink(int EndPointCount)
        {
            EndPoint = new List<ProcessingLinkEndPoint>();
            for (int i = 0; i < EndPointCount; i++)
            {
                EndPoint.Add
                (
                    new ProcessingLinkEndPoint()
                );
            }
        }

        /// <summary>
        /// Creates the cut list on first use and empties it otherwise, so the same list instance is
        /// kept between resets.
        /// </summary>
        public void ResetActiveData()
        {
            if (ActiveDataCutList == null)
            {
                ActiveDataCutList = new List<DataCut>();
            }
            ActiveDataCutList.Clear();
        }

        /// <summary>
        /// Appends a new cut and returns it, so the caller can set which end point and fraction it
        /// reads; the cut's position in the list is the DataCutIndex that GetRangeValue takes.
        /// </summary>
        public DataCut AddActiveDataCut(int DepthResolution, double DataStretchFactor, double SamplingFrequency, DataValueProcessingMode DataValueProcMode)
        {
            if (ActiveDataCutList == null)
            {
                ResetActiveData();
            }
            // A depth of 0 is raised to 1, so every cut holds at least one value.
            if (DepthResolution == 0)
            {
                DepthResolution = 1;
            }

            DataCut C = new DataCut(DepthResolution, DataStretchFactor, SamplingFrequency, DataValueProcMode);
            ActiveDataCutList.Add(C);
            return C;
        }

        /// <summary>
        /// Stays null until ResetActiveData or AddActiveDataCut runs; PopulateData skips links
        /// whose list is null.
        /// </summary>
        public List<DataCut> ActiveDataCutList;

        /// <summary>The value over the range fFrom-fTo (Hz) of the link's data cut of that index.</summary>
        public double GetRangeValue(int DataCutIndex, double fFrom, double fTo, RangeProcessingMode Mode)
        {
            // Delegates to the shared static implementation in the base manager and passes this
            // link as the source.
            return ProcessingLinkManagerBase.GetRangeValue(this, DataCutIndex, fFrom, fTo, Mode);
        }

        /// <summary>
        /// -1 means no electrode; SetLinksDefaults resets it to -1 for every link.
        /// </summary>
        public int ElectrodeIndex = -1;
        public float SuggestedCurveFactor = 1000;

        /// <summary>
        /// Builds a debug label from the first end point's UID, the second one only when there are
        /// exactly two, the scope in braces, and the Monopolar and Ligature flags. For example, a
        /// pair link gives "X Y  {S} False False ".
        /// </summary>
        public override string ToString()
        {
            StringBuilder Text = new StringBuilder();
            if (EndPoint.Count > 0)
            {
                Text.Append(EndPoint[0].UID);
                Text.Append(" ");
                if (EndPoint.Count == 2)
                {
                    Text.Append(EndPoint[1].UID);
                    Text.Append(" ");
                }
            }

            Text.Append(" {");
            Text.Append(Scope_UID);
            Text.Append("} ");

            Text.Append(Monopolar);
            Text.Append(" ");

            Text.Append(Ligature);
            Text.Append(" ");

            return Text.ToString();
        }
    }


    /// <summary>
    /// Owns the link list for one channel processor. It builds the links, keeps the per-link
    /// enabled states, and produces the plotted values.
    /// </summary>
    public class ProcessingLinkManager : ProcessingLinkManagerBase
    {
        /// <summary>
        /// Reset and recounted by SetLinksDefaults; AsymmetryLinksCount is reset there and counted
        /// up by LocateOppositeLinks, so it holds the number of links with an opposite after one
        /// call of each.
        /// </summary>
        public int LigaturesCount { get; private set; }
        public int MasterLinksCount { get; private set; }
        public int AsymmetryLinksCount { get; private set; }

        /// <summary>
        /// Keeps the per-link enabled states with a checksum and a count of the list they were made
        /// for; SetLinksDefaults resets the states only when either of these changes.
        /// </summary>
        LinkEnabledManager EnabledMan = new LinkEnabledManager();


        public ProcessingLinkManager() { }


        /// <summary>
        /// Pair mode is chosen by passing a non-null PairSet; with null, every wrapper becomes its
        /// own link. Both branches clear the old list first and number the links from 0.
        /// </summary>
        public override void CreateProcessingLinkList(ChannelDataProcessor ChProc, PairSet Pairs = null)
        {
            if (Pairs != null)
            {
                // PairsModeEnabled is read by GetOriginalData to choose how coherence is computed.
                PairsModeEnabled = true;
                PairsCount = Pairs.Entries.Count;
                int Cnt = 0;
                int LinkIndex = 0;
                ClearProcessingLinkList();
                //вариант с использованием пар
                foreach (Pair P in Pairs.Entries)
                {
                    // Pairs whose EnabledState is 0 add no link.
                    if (P.EnabledState != 0)
                    {
                        UID Scope_UID = UIDDefaults.None;
                        // Every wrapper whose PrimaryUID matches the pair's first UID is tried,
                        // each with its own scope, so one pair can yield several links, one per
                        // matching first wrapper.
                        for (int WrapperIndex_0 = 0; WrapperIndex_0 < ChProc.ProcessWrappersList.Count; WrapperIndex_0++)
                        {
                            Cnt++;
                            Wrapper W_0 = ChProc.ProcessWrappersList[WrapperIndex_0];
                            if (W_0 != null)
                            {
                                if (W_0.PrimaryUID == P.FirstUID)
                                {
                                    Scope_UID = W_0.SecondaryUID;
                                    // -1 means that no second wrapper was found with the pair's
                                    // second UID and a related scope; in that case this first
                                    // wrapper adds no link.
                                    int WrapperIndex_1 = -1;
                                    for (int WrapperIndex1 = 0; WrapperIndex1 < ChProc.ProcessWrappersList.Count; WrapperIndex1++)
                                    {
                                        Cnt++;
                                        Wrapper W_1 = ChProc.ProcessWrappersList[WrapperIndex1];
                                        if (W_1 != null)
                                        {
                                            if (W_1.PrimaryUID == P.SecondUID)
                                            {
                                                // The second end must have a scope related to the
                                                // first end's scope, so both ends of a link are read
                                                // against related references; only the first such
                                                // wrapper is taken.
                                                if (W_1.SecondaryUID.AreRelatedReferents(Scope_UID))
                                                {
                                                    WrapperIndex_1 = WrapperIndex1;
                                                    break;
                                                }
                                            }
                                        }
                                    }
                                    if (WrapperIndex_1 != -1)
                                    {
                                        int WrapperIndex_0_W = WrapperIndex_0;

                                        Wrapper W_1 = ChProc.ProcessWrappersList[WrapperIndex_1];
                                        ProcessingLink Lnk = new ProcessingLink(2);
                                        Lnk.Index = LinkIndex++;
                                        // With no name on the pair, the link is named from both
                                        // channels, for example "Fp1  |  Fp2", using session
                                        // channel names where the session has them.
                                        if (string.IsNullOrEmpty(P.Name))
                                        {
                                            Lnk.Name = string.Format("{0}  |  {1}", GetSessionUIDName(ChProc.session, W_0.PrimaryUID), GetSessionUIDName(ChProc.session, W_1.PrimaryUID));
                                        }
                                        else
                                        {
                                            Lnk.Name = P.Name;
                                        }

                                        Lnk.Scope_UID = Scope_UID;

                                        Lnk.EndPoint[0].UID = W_0.PrimaryUID;
                                        Lnk.EndPoint[0].WrapperIndex = WrapperIndex_0;
                                        Lnk.EndPoint[0].ElectrodeLink = W_0.ElectrodeInstance;
                                        Lnk.EndPoint[0].ElectrodeIndex = -1;

                                        Lnk.EndPoint[1].UID = W_1.PrimaryUID;
                                        Lnk.EndPoint[1].WrapperIndex = WrapperIndex_1;
                                        Lnk.EndPoint[1].ElectrodeLink = W_1.ElectrodeInstance;
                                        Lnk.EndPoint[1].ElectrodeIndex = -1;

                                        // True when the second wrapper comes later in
                                        // ProcessWrappersList than the first; GetOriginalData then
                                        // reads the cross fibre mirrored.
                                        Lnk.ReversedWrappers = WrapperIndex_1 > WrapperIndex_0_W;
                                        // Pair links get IndividualityID 0, while single-wrapper
                                        // links copy the wrapper's own ID.
                                        Lnk.IndividualityID = 0;

                                        List.Add(Lnk);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                PairsModeEnabled = false;
                PairsCount = 0;
                int LinkIndex = 0;
                ClearProcessingLinkList();
                //вариант с обычными обертками
                for (int WrapperIndex = 0; WrapperIndex < ChProc.ProcessWrappersList.Count; WrapperIndex++)
                {
                    // Null wrappers are skipped without taking a link index, so Index can differ
                    // from WrapperIndex; the link keeps WrapperIndex in its end point.
                    Wrapper W = ChProc.ProcessWrappersList[WrapperIndex];
                    if (W != null)
                    {
						{
							ProcessingLink Lnk = new ProcessingLink(1);
							Lnk.Index = LinkIndex++;
							Lnk.Name = W.Name;
							Lnk.Scope_UID = W.SecondaryUID;

							Lnk.EndPoint[0].UID = W.PrimaryUID;
							Lnk.EndPoint[0].WrapperIndex = WrapperIndex;
							Lnk.EndPoint[0].ElectrodeLink = W.ElectrodeInstance;
							Lnk.EndPoint[0].ElectrodeIndex = -1;

							Lnk.ReversedWrappers = false;
							Lnk.IndividualityID = W.IndividualityID;

							List.Add(Lnk);
						}
                    }
                }
            }

            // SetLinksDefaults must come before LocateOppositeLinks, because it resets
            // AsymmetryLinksCount, which LocateOppositeLinks then counts up.
            SetLinksDefaults(Pairs != null);
            LocateOppositeLinks();
        }

        /// <summary>
        /// With no enabled-state manager, every link counts as enabled.
        /// </summary>
        public override bool GetEnabledState(int LinkIndex)
        {
            if (EnabledMan == null)
            { return true; }
            return EnabledMan.GetState(LinkIndex);
        }

        /// <summary>
        /// Does nothing when there is no enabled-state manager, so the state change is not stored.
        /// </summary>
        public override void SetEnabledState(int LinkIndex, bool State)
        {
            if (EnabledMan != null)
            {
                EnabledMan.SetState(LinkIndex, State);
            }
        }

        /// <summary>
        /// Recomputes the per-link flags and counters from scratch and, when the list differs from
        /// the one the enabled states were made for, resets those states to defaults.
        /// </summary>
        protected override void SetLinksDefaults(bool PairsMode)
        {
            MonoList = ConstructMonopolarProcLinkList();
            MonopolarLinksCount = 0;
            LigaturesCount = 0;
            MasterLinksCount = 0;
            AsymmetryLinksCount = 0;


            //try calcualting LinksCheckSum
            int P_UID_Sum = 0;
            int S_UID_Sum = 0;
            int Scope_UID_Sum = 0;

            foreach (var Lnk in List)
            {
                Lnk.Monopolar = false;
                Lnk.Ligature = false;
                Lnk.ElectrodeIndex = -1;

                // Links without end points keep all flags false and add nothing to the sums.
                if (Lnk.EndPoint.Count == 0)
                {
                    continue;
                }

                UTID utid;
                utid = UIDDefaultsEx.GetType(Lnk.EndPoint[0].UID);
                if (utid == UTID.R)
                {
                    Lnk.Master = true;
                    MasterLinksCount++;
                }
                else
                {
                    Lnk.Master = false;
                }

                // UIDs are summed as ints; only the low byte of each sum is kept in the checksum.
                P_UID_Sum += (int)Lnk.EndPoint[0].UID;
                Scope_UID_Sum += (int)Lnk.Scope_UID;
                if (Lnk.EndPoint.Count > 1)
                {
                    S_UID_Sum += (int)Lnk.EndPoint[1].UID;
                }
                if (UIDDefaultsEx.AreRelatedReferents(Lnk.Scope_UID, GlobalMonopolarScopeUID))
                {
                    foreach (var MonoLinkOnScalp in MonoList)
                    {
                        // LinksCoincide decides whether this link matches a scalp link built by
                        // ConstructMonopolarProcLinkList; only the first match is considered.
                        if (LinksCoincide(Lnk, MonoLinkOnScalp))
                        {
                            //это монополярная связь, которая располагается непосредственно на скальпе
                            //к последовательности индексов могут добавиться несколько, когда используем пары
                            //тогда нужно отметить только одну связь, иначе количество неправильный
                            //количество и данные будут некорректны
                            bool monoPresented = false;
                            // The whole list is scanned for a link already marked monopolar with
                            // the same first UID, so among fresh links only the earliest one for
                            // each first UID is marked.
                            foreach (var exSystLink in List)
                            {
                                if (exSystLink.Monopolar && exSystLink.EndPoint[0].UID == Lnk.EndPoint[0].UID)
                                {
                                    monoPresented = true;
                                    break;
                                }
                            }

                            if (monoPresented)
                            {
                                break;
                            }

                            Lnk.Monopolar = true;
                            MonopolarLinksCount++;
                            break;
                        }
                    }
                }
                //проверим ли это лигатура
                if (PairsMode && UIDDefaultsEx.AreRelatedReferents(Lnk.Scope_UID, GlobalLigatureScopeUID))
                {
                    Lnk.Ligature = true;
                    LigaturesCount++;
                }
            }


            // Enabled states are kept in separate sets for the two modes: 1 for pairs, 0 for
            // single wrappers.
            EnabledMan.LinkSetIndex = PairsMode ? 1 : 0;
            // Packs the low bytes of the link count and of the three sums into one int. For
            // example, 19 links with P_UID_Sum 300 give 0x13 in the lowest byte and 0x2C (300 &
            // 0xFF) in the next.
            int CheckSum = ((List.Count & 0xFF) << 0) |
                (P_UID_Sum & 0xFF) << 8 |
                (S_UID_Sum & 0xFF) << 16 |
                (Scope_UID_Sum & 0xFF) << 24;

            // Only a changed checksum or count resets the states, so a rebuild that gives the same
            // list keeps the enabled choices; two lists with the same count and the same low bytes
            // of the sums count as the same list.
            if (EnabledMan.LinksCheckSum != CheckSum || EnabledMan.Count != List.Count)
            {
                EnabledMan.LinksCheckSum = CheckSum;
                EnabledMan.Count = List.Count;

                for (int i = 0; i < List.Count; i++)
                {
                    var Lnk = List[i];

                    if (!PairsMode)
                    {
                        //если пары не определны по умолчанию отображаем только кривые с опорой на ушах
                        if (Lnk.EndPoint.Count != 0)
                        {
                            UTID utid;
                            utid = UIDDefaultsEx.GetType(Lnk.EndPoint[0].UID);
                            bool state = utid == UTID.R;
                            // Test mode overrides the default and enables every single-wrapper
                            // link.
                            if (Program.TestModeEnabled)
                            {
                                state = true;
                            }
                            // Links without end points are not given a state here.
                            EnabledMan.SetState(i, state);
                        }
                    }
                    else
                    {
                        //если пары определены показываем все
                        EnabledMan.SetState(i, true);
                    }
                }
            }
            // This runs after the enabled states are set, so the default visibility still follows
            // the real R-type test.
            if (MasterLinksCount == 0)//если мастер-связи не найдены выставляем все связи как мастер-связи
            {
                foreach (var L in List)
                {
                    L.Master = true;
                    MasterLinksCount++;
                }
            }
        }

        /// <summary>
        /// For each link, searches for a link whose first end point has the opposite UID and whose
        /// reference mirrors this link's reference. Only the first such link is kept; a link whose
        /// first UID has no opposite keeps null. All links in the list must have the same number of
        /// end points, which holds because one mode builds them all.
        /// </summary>
        public void LocateOppositeLinks()
        {
            foreach (var Link in List)
            {
                Link.OppositeLink = null;
                UID OppositeUID = Link.EndPoint[0].UID.GetOppositeUID();
                if (OppositeUID != UIDDefaults.None)
                {
                    for (int LinkIndex = 0; LinkIndex < List.Count; LinkIndex++)
                    {
                        var EvalLink = List[LinkIndex];
                        if (EvalLink.EndPoint[0].UID == OppositeUID)
                        {
                            // Single-wrapper links compare their scopes; pair links compare their
                            // second end points instead.
                            UID LinkUID = Link.Scope_UID;
                            UID EvalLinkUID = EvalLink.Scope_UID;
                            if (Link.EndPoint.Count == 2)
                            {
                                LinkUID = Link.EndPoint[1].UID;
                                EvalLinkUID = EvalLink.EndPoint[1].UID;
                            }

                            bool CheckResult = false;
                            // Ear references A1 and A2, and T5 and T6, count as mirrors of each
                            // other. Any other reference must be equal: a link referenced to A1
                            // matches only an opposite link referenced to A2.
                            switch (LinkUID)
                            {
                                case UIDDefaults.A1: if (EvalLinkUID == UIDDefaults.A2) CheckResult = true; break;
                                case UIDDefaults.A2: if (EvalLinkUID == UIDDefaults.A1) CheckResult = true; break;
                                case UIDDefaults.T5: if (EvalLinkUID == UIDDefaults.T6) CheckResult = true; break;
                                case UIDDefaults.T6: if (EvalLinkUID == UIDDefaults.T5) CheckResult = true; break;
                                default: if (EvalLinkUID == LinkUID) CheckResult = true; break;
                            }

							if (CheckResult)
							{
								Link.OppositeLink = EvalLink;
								AsymmetryLinksCount++;
								break;
							}
						}
                    }
                }
            }
        }

        /// <summary>
        /// Run after cuts are added. It fills every cut of every link with values for the current
        /// window settings, and sets the per-cut, per-link and overall minimum and maximum that the
        /// plot scales by.
        /// </summary>
        public override void PopulateData(FibreArray fibres, WindowLayoutParameters WindowPar, SliceLayoutPlotParameters SlicePar)
        {
            // The minima start at MaxValue and the maxima at MinValue, so the first value checked
            // replaces them.
            SlicePar.GlobalNegativePresent = false;
            OverallActiveCutValueMin = double.MaxValue;
            OverallActiveCutValueMax = double.MinValue;
            OverallMasterActiveCutValueMin = double.MaxValue;
            OverallMasterActiveCutValueMax = double.MinValue;

            bool normMode = WindowPar.ValueNormMode != NormalizationMode.Off;

            DataValueProcessingMode dataValueMode = DataValueProcessingMode.default_mode;
            // The window's value mode either leaves default_mode, in which case each cut uses its
            // own DataValueProcMode, or forces one mode on every cut; it also sets the vertical
            // units, which become percent when normalization is on. The two debug modes leave the
            // units unchanged.
            switch (WindowPar.AlternateValueMode)
            {
                case GlobalValueProcessingMode.amplitudes: WindowPar.VerticalUnits = normMode ? MeasureUnits.perc : MeasureUnits.uV; break;
                case GlobalValueProcessingMode.amplitudes_in_power: dataValueMode = DataValueProcessingMode.power_in_amplitudes; WindowPar.VerticalUnits = normMode ? MeasureUnits.perc : MeasureUnits.uVpow; break;
                case GlobalValueProcessingMode.amplitudes_in_sqrt_units: dataValueMode = DataValueProcessingMode.sqrt_amplitudes_in_amplitudes; WindowPar.VerticalUnits = normMode ? MeasureUnits.perc : MeasureUnits.sqrt_units; break;
                case GlobalValueProcessingMode.special_working_debug_mode_1: dataValueMode = DataValueProcessingMode.first_fr_as_sqrt_units; break;
                case GlobalValueProcessingMode.special_working_debug_mode_2: dataValueMode = DataValueProcessingMode.second_fr_as_sqrt_units; break;
            }

            foreach (var Lnk in List)
            {
                if (Lnk != null)
                {
                    Lnk.CutsIntegralValueMin = float.MaxValue;
                    Lnk.CutsIntegralValueMax = float.MinValue;

                    // These hold the last cut's minimum and maximum, so the overall ranges below
                    // take each link's last active cut; a link with an empty cut list adds 0 to
                    // both.
                    double CutMin = 0;
                    double CutMax = 0;

                    if (Lnk.ActiveDataCutList != null)
                    {
                        int ActiveDataCount = Lnk.ActiveDataCutList.Count;
                        for (int CutIndex = 0; CutIndex < Lnk.ActiveDataCutList.Count; CutIndex++)
                        {
                            DataCut C = Lnk.ActiveDataCutList[CutIndex];

                            C.Local_NegativePresent = false;
                            C.LocalValueMin = float.MaxValue;
                            C.LocalValueMinIndex = -1;
                            C.LocalValueMax = float.MinValue;
                            C.LocalValueMaxIndex = -1;
                            C.ZeroValue = 0;

                            var EP = Lnk.EndPoint[C.EndPointIndex];

                            var dataProcMode = dataValueMode == DataValueProcessingMode.default_mode ? C.DataValueProcMode : dataValueMode;

                            var normSum = 0d;

                            // The normalizer is the sum of absolute values over the cut's whole
                            // depth, read with the window's asymmetry setting. A sum of 0 is
                            // replaced by 1 to avoid a division by zero, which leaves every value
                            // at 0.
                            if (normMode)
                            {
                                for (int DataIndex = 0; DataIndex < C.DepthResolution; DataIndex++)
                                {
                                    var originalData = GetOriginalData(dataProcMode, Lnk, fibres, C.EndPointIndex, C.FractionIndex, DataIndex, WindowPar.Asymmetry);

                                    normSum += Math.Abs(originalData);
                                }

                                if (normSum == 0)
                                    normSum = 1;
                            }

                            // This branch runs only for cuts whose own mode is
                            // special_working_debug_mode_1 while the window leaves default_mode in
                            // place. Its values are never normalized and are read without
                            // asymmetry.
                            if (dataProcMode == DataValueProcessingMode.special_working_debug_mode_1)
                            {
                                //первый тестовый режим проходим центральную точку
                                // (the zero lag, in the middle of the lags: the plot puts its axis there)
                                SlicePar.ZeroDataIndex = C.DepthResolution / 2;
                                // The upper half, from the zero lag up, is filled first; then the
                                // loop below fills from the zero lag down to index 1. For a depth
                                // of 64 that is 32..63 and then 32..1; index 0 is never written
                                // and keeps whatever it held before.
                                for (int DataIndex = SlicePar.ZeroDataIndex; DataIndex < C.DepthResolution; DataIndex++)
                                {
                                    C.Values[DataIndex] = GetOriginalData(dataProcMode, Lnk, fibres, C.EndPointIndex, C.FractionIndex, DataIndex, false);
                                    C.CheckAsLocalMin(DataIndex);
                                    C.CheckAsLocalMax(DataIndex);
                                }

                                for (int DataIndex = SlicePar.ZeroDataIndex; DataIndex > 0; DataIndex--)
                                {
                                    C.Values[DataIndex] = GetOriginalData(dataProcMode, Lnk, fibres, C.EndPointIndex, C.FractionIndex, DataIndex, false);
                                    C.CheckAsLocalMin(DataIndex);
                                    C.CheckAsLocalMax(DataIndex);
                                }
                                C.ZeroValue = C.Values[SlicePar.ZeroDataIndex];
                                // Forced true, so the plot always keeps room for negative values
                                // in this mode.
                                C.Local_NegativePresent = true;
                            }
                            else
                            {
                                for (int DataIndex = 0; DataIndex < C.DepthResolution; DataIndex++)
                                {
                                    //получим исходные данные
                                    var originalData = GetOriginalData(dataProcMode, Lnk, fibres, C.EndPointIndex, C.FractionIndex, DataIndex, WindowPar.Asymmetry);

                                    if (normMode)
                                    {
                                        // The sign is kept and only the size is scaled. For
                                        // example, values 2, -3 and 5 give normSum 10, and so 20,
                                        // -30 and 50 percent.
                                        if (originalData > 0)
                                            originalData = (float)Math.Abs(100 * originalData / normSum);
                                        else
                                            originalData = -(float)Math.Abs(100 * originalData / normSum);
                                    }

                                    C.Values[DataIndex] = originalData;
                                    //пропускаем первые три значения
                                    //примечание: долны пропускаться не первые 3, а все значения до нулевого
                                    //т.к. точки до нулевого индекса содержат неиспользуемые значения
                                    if (DataIndex > 2)
                                    {
                                        C.CheckAsLocalMin(DataIndex);
                                        C.CheckAsLocalMax(DataIndex);
                                    }

                                    // Unlike the minimum and maximum checks, the negative test
                                    // covers every index, the first three included.
                                    if (C.Values[DataIndex] < 0)
                                    {
                                        C.Local_NegativePresent = true;
                                    }
                                }
                            }
                            // Each cut widens the link's own range; a single negative cut also
                            // marks the whole slice as having negatives.
                            CommonProc.CheckMin(C.LocalValueMin, ref Lnk.CutsIntegralValueMin);
                            CommonProc.CheckMax(C.LocalValueMax, ref Lnk.CutsIntegralValueMax);
                            CutMin = C.LocalValueMin;
                            CutMax = C.LocalValueMax;
                            if (C.Local_NegativePresent)
                            {
                                SlicePar.GlobalNegativePresent = true;
                            }
                        }

                        CommonProc.CheckMin(CutMin, ref OverallActiveCutValueMin);
                        CommonProc.CheckMax(CutMax, ref OverallActiveCutValueMax);

                        if (Lnk.Master)
                        {
                            CommonProc.CheckMin(CutMin, ref OverallMasterActiveCutValueMin);
                            CommonProc.CheckMax(CutMax, ref OverallMasterActiveCutValueMax);
                        }
                    }
                }
            }

            //когда ни одной кривой не включено, например во время анимации обходом
            //такие костыли еще иногда возвращаются
            if (OverallActiveCutValueMin >= double.MaxValue)
            {
                // The sentinels are turned back into 0, so the axis range stays finite when no cut
                // was seen.
                OverallActiveCutValueMin = 0;
            }

            if (OverallActiveCutValueMax <= double.MinValue)
            {
                OverallActiveCutValueMax = 0;
            }

            if (OverallMasterActiveCutValueMin >= double.MaxValue)
            {
                OverallMasterActiveCutValueMin = 0;
            }

            if (OverallMasterActiveCutValueMax <= double.MinValue)
            {
                OverallMasterActiveCutValueMax = 0;
            }
        }

        /// <summary>
        /// Returns one value of one cut position for a link, chosen by the processing mode. With
        /// asymmetry, this primary request subtracts the value of the opposite link.
        /// </summary>
        protected override float GetOriginalData(DataValueProcessingMode ProcessingMode, ProcessingLink ProcLink, FibreArray fibres, int EndPointIndex, int FractionIndex, int DataIndex, bool Asymmetry, bool PrimaryRequest = true)
        {
            float value = 0;

            switch (ProcessingMode)
            {
                case DataValueProcessingMode.default_mode:
                    {
                        var EP = ProcLink.EndPoint[EndPointIndex];
                        // GetFibreIndex with the same wrapper twice selects that wrapper's own
                        // fibre, not a cross fibre.
                        var fibreIndex = fibres.GetFibreIndex(EP.WrapperIndex, EP.WrapperIndex);
                        value = fibres[fibreIndex].Fractions[FractionIndex].Data[DataIndex];

                        break;
                    }
                // These two modes ignore FractionIndex and always read fraction 0 or fraction 1.
                case DataValueProcessingMode.first_fr_as_sqrt_units:
                    {
                        var EP = ProcLink.EndPoint[EndPointIndex];
                        var fibreIndex = fibres.GetFibreIndex(EP.WrapperIndex, EP.WrapperIndex);
                        value = fibres[fibreIndex].Fractions[0].Data[DataIndex];

                        break;
                    }
                case DataValueProcessingMode.second_fr_as_sqrt_units:
                    {
                        var EP = ProcLink.EndPoint[EndPointIndex];
                        var fibreIndex = fibres.GetFibreIndex(EP.WrapperIndex, EP.WrapperIndex);
                        value = fibres[fibreIndex].Fractions[1].Data[DataIndex];
                        break;
                    }
                case DataValueProcessingMode.power_in_amplitudes:
                case DataValueProcessingMode.sqrt_amplitudes_in_amplitudes:
                    {
                        // These modes always read end point 0, whatever end point the cut names.
                        var Ep = ProcLink.EndPoint[0];
                        var fibreIndex = fibres.GetFibreIndex(Ep.WrapperIndex, Ep.WrapperIndex);
                        value = fibres[fibreIndex].Fractions[FractionIndex].Data[DataIndex];

                        // A signed square root: the sign is kept and the root of the size is
                        // taken, so 16 gives 4 and -16 gives -4.
                        if (value < 0)
                        {
                            value = -(float)Math.Sqrt(Math.Abs(value));
                        }
                        else
                        {
                            value = (float)Math.Sqrt(value);
                        }
                        // A second signed root gives the fourth root overall, so 16 gives 2 and
                        // -16 gives -2.
                        if (ProcessingMode == DataValueProcessingMode.sqrt_amplitudes_in_amplitudes)
                        {
                            if (value < 0)
                            {
                                value = -(float)Math.Sqrt(Math.Abs(value));
                            }
                            else
                            {
                                value = (float)Math.Sqrt(value);
                            }
                        }
                        break;
                    }
                case DataValueProcessingMode.special_working_debug_mode_1:
                    {
                        var EP_0 = ProcLink.EndPoint[0].WrapperIndex;
                        var EP_1 = EP_0;
                        // A pair link reads the cross fibre of its two wrappers; a single-wrapper
                        // link pairs its wrapper with itself.
                        if (ProcLink.EndPoint.Count == 2)
                        {
                            EP_1 = ProcLink.EndPoint[1].WrapperIndex;
                        }
                        var fIndex2 = fibres.GetFibreIndex(EP_0, EP_1);
                        if (ProcLink.ReversedWrappers)//сравнить с заднего конца
                        {
                            // When the link's wrappers were found in reverse order, the data is
                            // read from the back end of the fibre, its lags mirrored about the zero
                            // lag in its middle (the first, the lowest lag, has no mirror: it stays).
                            DataIndex = (fibres[fIndex2].Fractions[FractionIndex].Data.Length - DataIndex) % fibres[fIndex2].Fractions[FractionIndex].Data.Length;
                        }
                        value = fibres[fIndex2].Fractions[FractionIndex].Data[DataIndex];

                        break;
                    }
                case DataValueProcessingMode.inter_hemispheric_coherence:
                    {
                        var Ep = ProcLink.EndPoint[0].WrapperIndex;

                        // In pair mode, coherence is taken between the two end points, and a
                        // wrapper compared with itself gives 1. Otherwise the first wrapper's
                        // coherence is averaged over every other one of the BaseSize wrappers,
                        // giving 0 when there are none.
                        if (PairsModeEnabled)
                        {
                            var epp = ProcLink.EndPoint[1].WrapperIndex;
                            if (Ep != epp)
                            {
                                value = GetCoherence(fibres, Ep, epp, DataIndex);
                            }
                            else
                            {
                                value = 1;
                            }
                        }
                        else
                        {
                            float sum = 0;
                            int cnt = 0;
                            for (int i2 = 0; i2 < fibres.BaseSize; i2++)
                            {
                                int ep2 = i2;
                                if (Ep != ep2)
                                {
                                    sum += GetCoherence(fibres, Ep, ep2, DataIndex);
                                    cnt++;
                                }
                            }
                            if (cnt > 0)
                            {
                                value = sum / cnt;
                            }
                            else
                            {
                                value = 0;
                            }
                        }
                        break;
                    }
                default:
                    {
                        var Ep = ProcLink.EndPoint[EndPointIndex];
                        var fibreIndex = fibres.GetFibreIndex(Ep.WrapperIndex, Ep.WrapperIndex);
                        value = fibres[fibreIndex].Fractions[FractionIndex].Data[DataIndex];
                        break;
                    }
            }

            if (Asymmetry)
            {
                // The opposite value is requested with Asymmetry and PrimaryRequest both false, so
                // it is a plain value and the recursion stops after one level. For example, 12
                // minus an opposite value of 9 gives 3; with no opposite link the result is 0.
                if (PrimaryRequest)
                {
                    var OpposLink = ProcLink.OppositeLink;
                    if (OpposLink != null)
                    {
                        var oppositeValue = GetOriginalData(ProcessingMode, OpposLink, fibres, EndPointIndex, FractionIndex, DataIndex, false, false);
                        value -= oppositeValue;
                    }
                    else
                    {
                        value = 0;
                    }
                }
            }
            return value;
        }

        /// <summary>
        /// Treats fractions 0 and 1 of each fibre as two components. It divides the squared size of
        /// the cross fibre by the square root of the product of the two own fibres' squared sizes.
        /// </summary>
        float GetCoherence(FibreArray SourceFibres, int WrapperIndex1, int WrapperIndex2, int FibreDataIndex)
        {
            Fibre Curr_Fibre = SourceFibres[SourceFibres.GetFibreIndex(WrapperIndex1, WrapperIndex2)];
            Fibre Curr_Fibre1 = SourceFibres[SourceFibres.GetFibreIndex(WrapperIndex1)];
            Fibre Curr_Fibre2 = SourceFibres[SourceFibres.GetFibreIndex(WrapperIndex2)];
            {
                float x1 = Curr_Fibre.Fractions[0].Data[FibreDataIndex];
                float y1 = Curr_Fibre.Fractions[1].Data[FibreDataIndex];
                float x2 = Curr_Fibre1.Fractions[0].Data[FibreDataIndex];
                float y2 = Curr_Fibre2.Fractions[0].Data[FibreDataIndex];
                float x3 = Curr_Fibre1.Fractions[1].Data[FibreDataIndex];
                float y3 = Curr_Fibre2.Fractions[1].Data[FibreDataIndex];
                float part = x1 * x1 + y1 * y1;
                float m1 = x2 * x2 + x3 * x3;
                float m2 = y2 * y2 + y3 * y3;
                double devider = Math.Sqrt(m1 * m2);
                float resultingValue;
                // When an own fibre is all zero, the result is 1 if the cross fibre is zero too,
                // and 0 otherwise.
                if (devider == 0)
                {
                    if (part == 0)
                    {
                        return 1;
                    }
                    else
                    {
                        return 0;
                    }
                }
                else
                {
                    // For example, cross components (3, 4) give part 25; own fibres (5, 0) and (5,
                    // 0) give m1 = m2 = 25 and a divider of 25, so the result is 1.
                    resultingValue = part / (float)devider;
                    return resultingValue;
                }
            }
        }

        /// <summary>
        /// Combines the positions of all links' first end points into one mask: bit Hemi goes in
        /// the upper 16 bits and bit Sect in the lower 16. Hemi 1 with Sect 3 gives 0x20008. UIDs
        /// with no arrangement (-1) add nothing, and each link must have at least one end point.
        /// </summary>
        public static UInt32 GetMonopolarArrangementFlags(List<ProcessingLink> List)
        {
            uint flags = 0;
            foreach (var Lnk in List)
            {
                var UID = Lnk.EndPoint[0].UID;

                int Hemi = -1;
                int Sect = -1;
                UID.GetArrangeIndices(ref Hemi, ref Sect);

                if (Hemi != -1 && Sect != -1)
                {
                    uint h = ((uint)1) << Hemi;
                    uint s = ((uint)1) << Sect;
                    flags |= h << 16 | s;
                }
            }
            return flags;
        }

        /// <summary>
        /// Prefers the channel name from the session's input and falls back to the UID's default
        /// name when there is no session or no such channel.
        /// </summary>
        string GetSessionUIDName(Session session, UID uid)
        {
            if (session != null)
            {
                var c = session.Input.GetChannel(uid);
                if (c != null)
                    return c.Name;
            }

            return uid.GetDefaultUIDName();
        }

        /// <summary>
        /// Returns null for no scope. Either ear scope is shown as both ear names, for example
        /// "A1/A2", and either of T5 and T6 likewise; any other scope is shown by its own name.
        /// </summary>
        public string GetScopeUIDName(Session session, UID uid)
        {
            if (uid == UIDDefaults.None)
            {
                return null;
            }
            else if ((uid == UIDDefaults.A1) || (uid == UIDDefaults.A2))
            {
                return string.Format("{0}/{1}", GetSessionUIDName(session, UIDDefaults.A1), GetSessionUIDName(session, UIDDefaults.A2));
            }
            else if ((uid == UIDDefaults.T5) || (uid == UIDDefaults.T6))
            {
                return string.Format("{0}/{1}", GetSessionUIDName(session, UIDDefaults.T5), GetSessionUIDName(session, UIDDefaults.T6));
            }
            else if (uid == UIDDefaults.Session)
            {
                return GetSessionUIDName(session, UIDDefaults.Session);
            }
            return GetSessionUIDName(session, uid);
        }
    }
}
