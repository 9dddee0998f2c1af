/*
 * Builds the list of processing links for a channel processor, one link per non-null wrapper. It
 * keeps the existing list whenever the rebuilt one matches it by scope and first endpoint, so the
 * current link objects and their state survive an unchanged rebuild. When the list is replaced,
 * SetLinksDefaults recomputes the master and monopolar flags. PopulateDataIndependent then fills
 * the data cuts of one target link with spectrum values read through GetOriginalData, optionally
 * as signed percentages, and gathers value ranges for that link and for the whole manager.
 * GetOriginalData picks a fibre fraction, or a signed square or fourth root, according to the
 * processing mode.
 */
using System;
using System.Collections.Generic;
using Ralvidor.Processing;
using Ralvidor.CommonData;
using Ralvidor.Parameters;
using Ralvidor.Essentials;
using Ralvidor.ObsaNor;

namespace Ralvidor.EEG9
{
    /// <summary>
    /// Each link this manager builds has a single endpoint bound to one wrapper, with its endpoint
    /// electrode index set to -1.
    /// </summary>
    public class ProcessingLinkManagerLight : ProcessingLinkManagerBase
    {
        public ProcessingLinkManagerLight()
        {
        }

        /// <summary>
        /// Returns true only when the link has an endpoint whose WrapperIndex falls inside
        /// calc.ProcessWrappersList and that wrapper reports being active in spectrum. A null or
        /// empty endpoint list, or an out-of-range index, gives false. PopulateDataIndependent uses
        /// it to skip links that have no spectrum data.
        /// </summary>
        public bool WrapperActiveForFibres(ProcessingLink plink, ChannelDataProcessor calc)
        {
            bool result = false;
            if (plink.EndPoint != null && plink.EndPoint.Count > 0)
            {
                if (plink.EndPoint[0].WrapperIndex >= 0 && plink.EndPoint[0].WrapperIndex < calc.ProcessWrappersList.Count)
                {
                    Wrapper wrp = calc.ProcessWrappersList[plink.EndPoint[0].WrapperIndex];
                    if (wrp.ActiveFlags.ActiveInSpectrum())
                    {
                        result = true;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Сравнение формируемого списка с задействованным
        /// </summary>
        private bool ProcListsAreEqual(List<ProcessingLink> list1, List<ProcessingLink> list2)
        {
            // A null list on either side counts as different, so a null current List always leads
            // CreateProcessingLinkList to install the new one.
            if (list1 == null || list2 == null)
            {
                return false;
            }
            if (list1.Count != list2.Count)
            {
                return false;
            }
            // Links are compared pairwise by position. Only Scope_UID, the endpoint count and the
            // first endpoint (through TheSameAs) are checked, so a change of Name or Index alone
            // does not make the lists differ.
            for (int i = 0; i < list1.Count; i++)
            {
                if (list1[i].Scope_UID != list2[i].Scope_UID)
                {
                    return false;
                }
                if (list1[i].EndPoint == null || list2[i].EndPoint == null)
                {
                    return false;
                }
                if (list1[i].EndPoint.Count != list2[i].EndPoint.Count)
                {
                    return false;
                }
                if (!list1[i].EndPoint[0].TheSameAs(list2[i].EndPoint[0]))
                {
                    return false;
                }
            }
            return true;
        }

       
        //Общая часть обработкек списков 2х типов
        
        public override void CreateProcessingLinkList(ChannelDataProcessor ChProc, PairSet Pairs = null)
        {
            // A new list is built on every call, but it is installed only if it differs from the
            // current List.
            List<ProcessingLink> list = new List<ProcessingLink>();
            
            if (ChProc == null)
            {
                //выключен группировщик в фоновом режиме. или не выбраны данные для сравнения 
                // очищаем список  
                ClearProcessingLinkList();
                // Even for a null processor, List ends up as an empty list rather than null.
                this.List = list;
                return;
            }
            
            // index_ advances only for non-null wrappers, so Index counts links while WrapperIndex
            // keeps the wrapper position. With wrappers [A, null, B], B gets Index 1 and
            // WrapperIndex 2.
            int index_ = 0;
            for (int i = 0; i < ChProc.ProcessWrappersList.Count; i++)
            {
                Wrapper w = ChProc.ProcessWrappersList[i];
                if (w != null)
                {
                    // The lines below fill EndPoint[0] directly and rely on this constructor
                    // having created that single endpoint.
                    ProcessingLink prLink = new ProcessingLink(1);
                    prLink.Index = index_++;
                    prLink.Name = w.Name;
                    // Wrappers active in topography are scoped by their secondary UID. All others
                    // fall back to the leads registrator scope, which SetLinksDefaults never marks
                    // monopolar.
                    if (w.ActiveFlags.ActiveInTopos())
                    {
                        prLink.Scope_UID = w.SecondaryUID;
                    }
                    else
                    {
                        //на данных не работает топографическое отображение. оно работает только на  первичных топообъектах.
                        prLink.Scope_UID = UID._LeadsRegistrator;
                    }
                    prLink.EndPoint[0].UID = w.PrimaryUID;
                    prLink.EndPoint[0].WrapperIndex = i;
                    prLink.EndPoint[0].ElectrodeLink = w.ElectrodeInstance;
                    prLink.EndPoint[0].ElectrodeIndex = -1;
                    list.Add(prLink);
                }
            }

            // Replacing the list only when it differs keeps the existing link objects, and
            // whatever they hold, while the wrapper set is unchanged. Defaults are recomputed only
            // for a newly installed list.
            bool ListDiffs = !ProcListsAreEqual(list, this.List);
            if (ListDiffs)
            {
                ClearProcessingLinkList();
                this.List = list;
                this.SetLinksDefaults(false);
            }
        }

        /// <summary>
        /// Задание признака монополярности и пар
        /// </summary>
        protected override void SetLinksDefaults(bool PairsMode)
        {
            // MonoList is rebuilt first because each link below is matched against it.
            this.MonoList = this.ConstructMonopolarProcLinkList();
            // The counter is rebuilt from zero and ends equal to the number of links marked
            // monopolar in this pass.
            MonopolarLinksCount = 0;

            foreach (ProcessingLink plink in List)
            {
                // Flags are reset for each link as the loop reaches it, before it is classified.
                plink.Monopolar = false;
                plink.Ligature = false;
                plink.ElectrodeIndex = -1;

                if (plink.EndPoint.Count != 0)
                {
                    UTID type = UIDDefaultsEx.GetType(plink.EndPoint[0].UID); 
                    // Any link with at least one endpoint becomes master; a link without endpoints
                    // is left non-master and non-monopolar.
                    plink.Master = true;
                    //для данных монополярная опция не определена
                    if (plink.Scope_UID != UID._LeadsRegistrator)
                    {
                        // Only scopes related to GlobalMonopolarScopeUID are candidates, and only
                        // when some link in MonoList coincides with this one.
                        if (plink.Scope_UID.AreRelatedReferents(GlobalMonopolarScopeUID))
                        {
                            foreach (ProcessingLink mono in MonoList)
                            {
                                if (LinksCoincide( plink, mono))
                                {
                                    bool hasSecondary = false;
                                    // Marking is skipped when any link in List already carries
                                    // Monopolar for the same primary UID. This keeps a second link
                                    // with that UID from being marked after the first one.
                                    foreach (ProcessingLink haveproc in List)
                                    {
                                        if (haveproc.Monopolar &&
                                            haveproc.EndPoint[0].UID == plink.EndPoint[0].UID) 
                                            
                                        {
                                            hasSecondary = true;
                                            break;
                                        }
                                    }
                                    if (hasSecondary)
                                    {
                                        // Leaving the MonoList search here keeps the link
                                        // non-monopolar.
                                        break;
                                    }
                                    //определили как монополярный
                                    plink.Monopolar = true;
                                    MonopolarLinksCount++;
                                    break;
                                }
                            }
                        }
                        
                    }
                }
            }
        }

        /// <summary>
        /// Fills the cuts of TargetProcLink only, matched by reference within List, and records the
        /// per-link and overall value ranges. The window's unit labels are set from
        /// AlternateValueMode before any null check, so they change even when no data is computed.
        /// </summary>
        public void PopulateDataIndependent(FibreCalculator fibreCalc, WindowLayoutParameters WindowPar, ProcessingLink TargetProcLink)
        {
            // Ranges start inverted so that the first CheckMin or CheckMax always replaces them.
            // Any range left untouched is set to 0 at the end.
            OverallActiveCutValueMin = double.MaxValue;
            OverallActiveCutValueMax = double.MinValue;
            OverallMasterActiveCutValueMin = double.MaxValue;
            OverallMasterActiveCutValueMax = double.MinValue;

            bool normalized = WindowPar.ValueNormMode != NormalizationMode.None;
            // режим использования альтернативных вычислений для обработки (+ Спектры)
            bool Asymmetry = false;
            DataValueProcessingMode procMode = DataValueProcessingMode.Default;
            // Power keeps the default processing mode and only sets the units. AbsolutePower and
            // RelativePower make GetOriginalData read fraction 0 or fraction 1. Percent is chosen
            // whenever normalization is on, and any other mode leaves VerticalUnits as it was.
            switch (WindowPar.AlternateValueMode)
            {
                case GlobalValueProcessingMode.Power:
                    WindowPar.VerticalUnits = normalized ? MeasureUnits.Percent : MeasureUnits.Square_Microvolt;
                    break;
                case GlobalValueProcessingMode.AbsolutePower:
                    procMode = DataValueProcessingMode.ModeAbsolute;
                    WindowPar.VerticalUnits = normalized ? MeasureUnits.Percent : MeasureUnits.Microvolt;

                    break;
                case GlobalValueProcessingMode.RelativePower:
                    procMode = DataValueProcessingMode.ModeRelative;
                    WindowPar.VerticalUnits = normalized ? MeasureUnits.Percent : MeasureUnits.Decibel;
                    break;
            }
            WindowPar.HorizontalUnits = MeasureUnits.Hertz;

            // A missing calculator, fibre array or target link zeroes all four overall ranges and
            // leaves every cut untouched.
            if (fibreCalc == null)
            {
                ResetOverallRanges();
                return;
            }
            FibreArray fibres = fibreCalc.Fibres;
           
            if (fibres == null)
            {
                ResetOverallRanges();
                return;
            }
            if (TargetProcLink == null)
            {
                ResetOverallRanges();
                return;
            }

            foreach (ProcessingLink plink in this.List)
            {
                if (plink == null)
                {
                    continue;
                }
                if (!this.WrapperActiveForFibres(plink, fibreCalc))
                {// данные неактивны в спектрах
                    continue;
                }
                if (TargetProcLink != plink)
                {
                    continue;
                }

                // The per-link range starts inverted and is fed only from the first cut below.
                plink.CutsIntegralValueMin = double.MaxValue;
                plink.CutsIntegralValueMax = double.MinValue;
                double cut_NewValueMin = 0;
                double cut_NewValueMax = 0;
                // A link without cuts is skipped before the overall ranges are updated, so its
                // per-link range keeps the inverted start values.
                if (plink.ActiveDataCutList == null)
                {
                    continue;
                }
                int count = plink.ActiveDataCutList.Count;
                for (int i = 0; i < plink.ActiveDataCutList.Count; i++)
                {
                    DataCut cut = plink.ActiveDataCutList[i];

                    // Local extremes start inverted with index -1, and CheckAsLocalMin/Max update
                    // them as values are written.
                    cut.Local_NegativePresent = false; //есть ли отрицательные значения в данном столбце
                    cut.LocalValueMin = double.MaxValue;
                    cut.LocalValueMinIndex = -1;
                    cut.LocalValueMax = double.MinValue;
                    cut.LocalValueMaxIndex = -1;
                    cut.ZeroValue = 0;

                    // тут происходит масштабирование значение до начальных условий
                    DataValueProcessingMode processingMode = cut.DataValueProcMode;
                    bool bNormalize = false;
                    double stockwell_avg = 0;

                    // Cuts with an explicit mode keep that mode and are never normalized. Only
                    // default-mode cuts take the window's alternate mode and its normalization
                    // setting.
                    if (processingMode == DataValueProcessingMode.Default)
                    {
                        if (procMode != DataValueProcessingMode.Default)
                        {
                            processingMode = procMode;
                        }
                        bNormalize = normalized;

                        //получение локальных данных для стоквеля, находим среднее значенеи
                        if (bNormalize)
                        {
                            // stockwell_avg accumulates the sum of absolute values over all depth
                            // samples; it is not divided by the sample count.
                            for (int j = 0; j < cut.DepthResolution; j++)
                            {
                                float testValue = GetOriginalData(processingMode, plink, fibres,
                                                                    cut.EndPointIndex, cut.FractionIndex
                                                                    , j, Asymmetry);
                                stockwell_avg += Math.Abs(testValue);
                            }

                            // For an all-zero cut the sum is replaced by 1, which avoids a
                            // division by zero; the scaled values below then stay zero.
                            if (stockwell_avg == 0)
                            {//ошибочный вариант, не должно быть в идеале
                                stockwell_avg = 1;
                            }
                        }
                    }

                    for (int j = 0; j < cut.DepthResolution; j++)
                    {
                        double testValue = this.GetOriginalData(processingMode, plink, fibres,
                                                            cut.EndPointIndex, cut.FractionIndex
                                                            , j, Asymmetry);
                        //выраженные в процентах
                        if (bNormalize)
                        {
                            // Each value becomes its share of the absolute sum in percent, keeping
                            // its sign. For values 2, -3 and 5 the sum is 10, giving 20, -30 and
                            // 50. Zero takes the negative branch and stays zero.
                            if (testValue > 0)
                            {
                                testValue = (float)Math.Abs(100.0 * testValue / stockwell_avg);
                            }
                            else
                            {
                                testValue = -(float)Math.Abs(100.0 * testValue / stockwell_avg);
                            }
                        }

                        cut.Values[j] = testValue;
                        // Local extremes are tracked only from index 3 on, so the first three
                        // depth samples never become LocalValueMin or LocalValueMax.
                        if (j > 2)
                        {
                            cut.CheckAsLocalMin(j);
                            cut.CheckAsLocalMax(j);
                        }

                        //  Negative_Present не имеет смысла для ММК
                        if (cut.Values[j] < 0)
                        {
                            cut.Local_NegativePresent = true;
                        }
                    }
                    // Only the first cut feeds the per-link range and the values passed on to the
                    // overall ranges. Later cuts update only their own local fields.
                    if (i == 0)
                    {
                        CommonProc.CheckMin(cut.LocalValueMin, ref plink.CutsIntegralValueMin);
                        CommonProc.CheckMax(cut.LocalValueMax, ref plink.CutsIntegralValueMax);
                        cut_NewValueMin = cut.LocalValueMin;
                        cut_NewValueMax = cut.LocalValueMax;
                    }
                }

                CommonProc.CheckMin(cut_NewValueMin, ref this.OverallActiveCutValueMin);
                CommonProc.CheckMax(cut_NewValueMax, ref this.OverallActiveCutValueMax);

                // Master links also widen the master-only ranges; SetLinksDefaults marks every
                // link that has an endpoint as master.
                if (plink.Master)
                {
                    CommonProc.CheckMin(cut_NewValueMin, ref this.OverallMasterActiveCutValueMin);
                    CommonProc.CheckMax(cut_NewValueMax, ref this.OverallMasterActiveCutValueMax);
                }
            }

            // A range that no link updated still holds its inverted start value and is reset
            // to 0.
            if (OverallActiveCutValueMin == double.MaxValue)
            {
                OverallActiveCutValueMin = 0;
            }
            if (OverallActiveCutValueMax == double.MinValue)
            {
                OverallActiveCutValueMax = 0;
            }
            if (OverallMasterActiveCutValueMin == double.MaxValue)
            {
                OverallMasterActiveCutValueMin = 0;
            }
            if (OverallMasterActiveCutValueMax == double.MinValue)
            {
                OverallMasterActiveCutValueMax = 0;
            }
        }

        /// <summary>
        /// Used by the early exits of PopulateDataIndependent. Unlike the checks at its end, it
        /// zeroes all four ranges unconditionally.
        /// </summary>
        private void ResetOverallRanges()
        {
            OverallActiveCutValueMin = 0;
            OverallActiveCutValueMax = 0;
            OverallMasterActiveCutValueMin = 0;
            OverallMasterActiveCutValueMax = 0;
        }

       
        /// <summary>
        /// Reads one sample from the fibre found by GetFibreIndex, with the endpoint's WrapperIndex
        /// passed as both arguments. Default reads the requested fraction, ModeAbsolute always
        /// reads fraction 0 and ModeRelative always reads fraction 1. Any mode without a case
        /// returns 0, and Asymmetry and PrimaryRequest are not read here.
        /// </summary>
        protected override float GetOriginalData(DataValueProcessingMode ProcessingMode, ProcessingLink ProcLink, FibreArray fibres, int EndPointIndex, int FractionIndex, int DataIndex, bool Asymmetry, bool PrimaryRequest = true) 
        {
            float value_ = 0;
            switch(ProcessingMode)
                {
                    case DataValueProcessingMode.Default:
                        {
                            ProcessingLinkEndPoint endPoint = ProcLink.EndPoint[EndPointIndex];
                            int fibreIndex = fibres.GetFibreIndex(endPoint.WrapperIndex, endPoint.WrapperIndex);
                            value_ = fibres[fibreIndex].Fractions[FractionIndex].Data[DataIndex];
                            break;
                        }
                    case DataValueProcessingMode.ModeAbsolute:
                        {
                            ProcessingLinkEndPoint endPoint = ProcLink.EndPoint[EndPointIndex];
                            int fibreIndex = fibres.GetFibreIndex(endPoint.WrapperIndex, endPoint.WrapperIndex);
                            value_ = fibres[fibreIndex].Fractions[0].Data[DataIndex];
                            break;
                        }
                        
                    case DataValueProcessingMode.ModeRelative:
                        {
                            ProcessingLinkEndPoint endPoint = ProcLink.EndPoint[EndPointIndex];
                            int fibreIndex = fibres.GetFibreIndex(endPoint.WrapperIndex, endPoint.WrapperIndex);
                            
                            value_ = fibres[fibreIndex].Fractions[1].Data[DataIndex];
                            break;
                        }
                        
                    // Both root modes read from the link's first endpoint and the requested
                    // fraction, take the square root of the magnitude and restore the sign.
                    // ModeSQRTSQRT does this twice, a signed fourth root: -16 gives -4, then -2.
                    case DataValueProcessingMode.ModeSQRT:
                    case DataValueProcessingMode.ModeSQRTSQRT:
                        {
                          if(true)
                          {
                            ProcessingLinkEndPoint endPoint = ProcLink.EndPoint[0];
                            int fibreIndex = fibres.GetFibreIndex(endPoint.WrapperIndex, endPoint.WrapperIndex);
                            value_ = fibres[fibreIndex].Fractions[FractionIndex].Data[DataIndex];
                            
                            if (value_ < 0)
                            {
                              value_ = -(float) Math.Sqrt((float) Math.Abs(value_));
                            }
                            else
                            {
                              value_ = (float) Math.Sqrt((float) value_);
                            }
                            
                            if(ProcessingMode == DataValueProcessingMode.ModeSQRTSQRT)
                            {//второй извлекать корень
                              if (value_ < 0)
                              {
                                value_ = -(float) Math.Sqrt((float) Math.Abs(value_));
                              }
                              else
                              {
                                value_ = (float) Math.Sqrt((float) value_);
                              }
                            }
                          }
                          
                          break;
                        }
                        
                }        
            return value_;
        }
    }
}
