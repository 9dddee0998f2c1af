/*
 * Computes averaged power and cross spectra for the channels in ProcessWrappersList.
 * CreateProcessData fixes the FFT depth, builds and checks segments, and prepares the IPP FFT and
 * window. Each ProcessSegment call then windows and transforms every channel's segment in place
 * and adds each channel pair's products into that pair's fibre. PostProcessData scales the sums by
 * the window sum and the segment count. DestroyProcessData frees the FFT spec. GetAlignedTicks and
 * ValidateIntervalChunking turn durations in seconds into a whole number of segments per chunk.
 */
using System;
using System.Collections.Generic;

using Ralvidor.CommonData;
using Ralvidor.Essentials;
using Ralvidor.ObsaNor;
using Ralvidor.Ipp;
using Ralvidor.Parameters;

namespace Ralvidor.Processing
{
    public class SpectrumCalculator : FibreCalculator
    {
        /// <summary>
        /// Work buffer handed to the forward FFT; ProcessSegment sets it to null before each
        /// transform.
        /// </summary>
        protected unsafe byte* buff = null;
        protected IppStatus status;
        /// <summary>
        /// FFT specification from ippsFFTInitAlloc_C_32f, used by every ProcessSegment call and
        /// released in DestroyProcessData.
        /// </summary>
        protected unsafe IppsFFTSpec_C_32f* pfft_struct_C_32f;
        /// <summary>
        /// Window of Depth weights multiplied into each segment before the FFT; WindowSum holds the
        /// sum of those weights for PostProcessData.
        /// </summary>
        protected float[] win;
        protected float WindowSum;
        protected int Depth;
        protected int WindowsCount;
        /// <summary>
        /// When true the fibres form a triangle, one per channel pair including each channel with
        /// itself, and ProcessSegment fills them with the products of each pair.
        /// </summary>
        protected Boolean MutualEnabled = true;

        public unsafe SpectrumCalculator(Session session, SpectrumCalcParameters Params) : base(session, Params)
        {
        }

        protected override Boolean CheckSegmentList()
        {
            // With no segments, the error says why: the whole expanded interval is shorter than
            // one segment, every selected interval was too short, or the active one failed.
            if (SegmentCount == 0)
            {
                ShowTimeOptions timeoptions = ShowTimeOptions.ShowMilliseconds | ShowTimeOptions.Trim | ShowTimeOptions.LeadZeros;
                if (EntireIntervalExpandedOffsetLength < SegmentLength)
                {
                    ErrorCode = EEG9ErrorCode.FFTSegmentLonger;
                    // Segment duration in seconds for the message: 512 ticks at 250 samples per
                    // second is 2.048 s.
                    Double seg = (Double)SegmentLength / (Double)session.Parameters.MasterSamplingFrequency;
                    ErrorMessage = CommonData.CommonProc.ShowTimeInterval(0, seg, false, true, ref timeoptions, true, false);
                }
                else
                {
                    if (MultipleIntervalMode)
                    {
                        ErrorCode = EEG9ErrorCode.FFTAllSelectedIntervalsShorter;
                    }
                    else
                    {
                        ErrorCode = EEG9ErrorCode.FFTActiveIntervalProcessFailed;
                    }
                    ErrorMessage = "";
                }
                return false;
            }
            return base.CheckSegmentList();
        }

        /// <summary>
        /// Rounds up to a power of two: 250 halves seven times to 1, giving 128, which is below 250
        /// and so doubles to 256; 256 itself stays 256.
        /// </summary>
        static Int32 AlignSF(Int32 sf)
        {
            Int32 res = sf;
            Int32 pow = 0;
            while (res >= 2)
            {
                res = res >> 1;
                pow++;
            }
            Int32 result = 1 << pow;
            if (result < sf)
            {
                result = result << 1;
            }
            return result;
        }

        /// <summary>
        /// Maps a power-of-two rate back to a round rate, 256 to 250 and both 64 and 128 to 125;
        /// other rates round to the nearest 100, 1000 or 10000 by size, with 100 as the floor, so
        /// 384 becomes 400.
        /// </summary>
        static Int32 DisalignSF(Int32 SF)
        {
            switch (SF)
            {
                case 64: return 125;
                case 128: return 125;
                case 256: return 250;
                case 512: return 500;
                case 1024: return 1000;
                case 2048: return 2000;
                case 4096: return 4000;
                case 8192: return 8000;
                default:
                    Int32 result = 0;
                    if (SF < 100)
                        result = 100;
                    else if (SF < 1000)
                        result = (Int32)(SF / 100.0 + 0.5) * 100;
                    else if (SF < 10000)
                        result = (Int32)(SF / 1000.0 + 0.5) * 1000;
                    else
                        result = (Int32)(SF / 10000.0 + 0.5) * 10000;
                    return result;
            }
        }

        static Int64 GetAlignedTicks(Single[] secs, Int64 SegmentLength, Int32 SamplingFrequency, ref Int32 Index_)
        {
            Boolean CeilBool = false; //Alignment is always floor
            Boolean isAlignedToBase = false;
            // Segment length counts as aligned when it is a multiple of 128, or of 32 when it is
            // shorter than 128; the rate is tested the same way.
            if (SegmentLength >= 128)
                isAlignedToBase = (SegmentLength % 128) == 0;
            else
                isAlignedToBase = (SegmentLength % 32) == 0;

            Boolean isSFAligned = false;
            if (SamplingFrequency >= 128)
                isSFAligned = (SamplingFrequency % 128) == 0;
            else
                isSFAligned = (SamplingFrequency % 32) == 0;

            Int32 sf = SamplingFrequency;

            // The rate is converted to match the segment: a power-of-two segment with a decimal
            // rate uses the next power of two, and a non-aligned segment with an aligned rate uses
            // the round decimal rate.
            if (isAlignedToBase && !isSFAligned)
            {
                sf = AlignSF(SamplingFrequency);
            }
            else if (!isAlignedToBase)
            {
                if (isSFAligned)
                {
                    sf = DisalignSF(SamplingFrequency);
                }
            }
            Int32 i = Index_;
            Int64 result = 0;
            // Starting at Index_, each entry other than -1 is converted to ticks; an Index_ of 0
            // or less skips the loop and returns 0.
            while (i > 0)
            {
                Double t = secs[i];
                if (t != -1)
                {
                    Int64 td = 0;
                    Int32 tdi = (Int32)(t * sf);
                    // The tick count is at least one segment and is otherwise floored to a
                    // multiple of it: with a segment of 256, 3.5 s at 256 gives 896, floored to
                    // 768.
                    if (tdi <= SegmentLength)
                    {
                        td = SegmentLength;
                    }
                    else if (tdi % SegmentLength == 0)
                    {
                        td = tdi;
                    }
                    else if (CeilBool)
                    {
                        td = (Int32)((Double)tdi / SegmentLength + 0.5) * SegmentLength;
                    }
                    else
                    {
                        td = (tdi / SegmentLength) * SegmentLength;
                    }
                    Boolean found = false;
                    // The floored count is accepted only if some entry, searched from the start,
                    // converts to exactly that many ticks; Index_ then moves to that entry.
                    for (Int32 j = 0; j < secs.Length; j++)
                    {
                        if ((Int32)(secs[j] * sf) == td)
                        {
                            found = true;
                            result = td;
                            i = j;
                            break;
                        }
                    }
                    if (found) break;
                }
                i++;
                // Running past the end sets Index_ to 0 and returns 0.
                if (i >= secs.Length)
                {
                    i = 0;
                    break;
                }
                if (i == 0) break;
            }
            Index_ = i;
            return result;
        }

        protected override Boolean ValidateIntervalChunking(Int32 TotalSegmentCount)
        {
            if (Chunking == null) return false;
            if (Chunking.ModeList.Seconds == 0) return false;
            if (SegmentLength == 0) return false;
            // Navigation and mode switching are enabled even when a later check returns false.
            Chunking.NavigationEnabled = true;
            Chunking.ModeSwitchEnabled = true;
            // Chunk length in ticks, a whole multiple of SegmentLength, or 0 when no usable entry
            // is found.
            Int64 alignedTicks = GetAlignedTicks(Chunking.ModeList.SecondsArray, SegmentLength, session.Parameters.MasterSamplingFrequency, ref Chunking.ModeList.Index);
            if (alignedTicks == 0) return false;
            Chunking.RequiredSegmentCount = (Int32)(alignedTicks / SegmentLength);

            if (Chunking.RequiredSegmentCount < 0) return false;
            if (Chunking.RequiredSegmentCount > TotalSegmentCount) return false;
            Chunking.EntireCoverMode = Chunking.RequiredSegmentCount == TotalSegmentCount;

            // For example, 18 segments in chunks of 4 give 16 aligned segments and 4 chunks, and
            // the last 2 segments fall outside any chunk.
            Chunking.AlignedTotalSegmentCount = (TotalSegmentCount / Chunking.RequiredSegmentCount) * Chunking.RequiredSegmentCount;
            Chunking.TotalChunkCount = TotalSegmentCount / Chunking.RequiredSegmentCount;
            return true;
        }

        protected override void SetMeasureUnits()
        {
            // Spectra are in squared microvolts against frequency in hertz, computed from ADC
            // values.
            DefaultDataValueProcMode = DataValueProcessingMode.ADC;
            VerticalUnits = MeasureUnits.uV2;
            HorizontalUnits = MeasureUnits.Hz;
        }

        public override Boolean CreateProcessData(List<TickInterval> IntervalList)
        {
            SpectrumCalcParameters pp = (SpectrumCalcParameters)ActiveParams;
            FibreArrayMode mode = FibreArrayMode.Linear;
            if (MutualEnabled)
            {
                mode = FibreArrayMode.Triangle;
            }
            CreateFibres(ProcessWrappersList.Count, mode);
            SetMeasureUnits();
            // InitFFTCoreParameters fixes SegmentLength from the FFT depth, so it must run before
            // CreateSegmentList cuts the intervals, and the IPP setup after it relies on Depth.
            if (!InitFFTCoreParameters())
                return false;
            CreateSegmentList(IntervalList, session.Depository.ArtifactList);
            if (!CheckSegmentList())
                return false;
            // One spectrum is accumulated per segment, so the segment count becomes the divisor
            // used in PostProcessData.
            WindowsCount = SegmentCount;
            if (!CreateIPPRelatedData(pp.WindowType, pp.DepthExp))
                return false;
            // Applies the fraction count and resolution set by InitFFTCoreParameters to every
            // fibre.
            for (Int32 i = 0; i < Fibres.ComplexSize; i++)
            {
                Fibres.SetFibreParameters(i, FibreFractions, FibreResolution, OverallDataDensityFactor, 1000);
            }
            Boolean success = InitializeSegmentedDataProcessing((Composite)session.ActiveView, SegmentLength);
            if (!success)
                return false;
            success = InitializeAdditionalSegmentedDataSources(AdditionalSegmentCount, AdditionalSegmentLength);
            if (!success)
                return false;
            SubProcessingsCount = WindowsCount;
            SubProcessingsIterationsCount = 1;
            return true;
        }

        protected virtual unsafe Boolean CreateIPPRelatedData(FFTWindowType wType, Int32 DepthExp)
        {
            try
            {
                IppsFFTSpec_C_32f* pfft_ = null;
                // Allocates a complex FFT of order DepthExp, that is 2^DepthExp points, which must
                // equal Depth because each segment of Depth samples is transformed in place.
                status = sp.ippsFFTInitAlloc_C_32f(&pfft_, DepthExp, 2, IppHintAlgorithm.Default);
                pfft_struct_C_32f = pfft_;
                if (status != IppStatus.NoError)
                {
                    ErrorCode = EEG9ErrorCode.FFTIPPError;
                    ErrorMessage = status.ToString();
                    return false;
                }
                if (wType != FFTWindowType.NONE)
                {
                    Single sum = 0;
                    win = new Single[Depth];
                    fixed (Single* pwin = &win[0])
                    {
                        // The window starts as all ones and the IPP calls multiply their shape
                        // into it in place; RECTANGULAR and unknown types keep the ones.
                        sp.ippsSet_32f(1.0f, pwin, Depth);
                        switch (wType)
                        {
                            case FFTWindowType.BLACKMAN:
                                sp.ippsWinBlackmanStd_32f_I(pwin, Depth);
                                break;
                            case FFTWindowType.HAMMING:
                                sp.ippsWinHamming_32f_I(pwin, Depth);
                                break;
                            case FFTWindowType.HANN:
                                sp.ippsWinHann_32f_I(pwin, Depth);
                                break;
                            case FFTWindowType.KAISER:
                                sp.ippsWinKaiser_32f_I(pwin, Depth, 1);
                                break;
                            case FFTWindowType.TRIANGULAR:
                                sp.ippsWinBartlett_32f_I(pwin, Depth);
                                break;
                            case FFTWindowType.RECTANGULAR:
                                break;
                            default:
                                break;
                        }
                        // WindowSum is the sum of the weights, which is Depth for a rectangle.
                        sp.ippsSum_32f(pwin, Depth, &sum, IppHintAlgorithm.Default);

                        WindowSum = sum;
                    }
                }
                else
                {
                    // Without a window the samples are used as they are, the same as a rectangle.
                    win = new Single[Depth];
                    for (int i = 0; i < Depth; i++) win[i] = 1.0f;
                    WindowSum = Depth;
                }
            }
            catch (OutOfMemoryException)
            {
                ErrorCode = EEG9ErrorCode.FFTNoMemory;
                ErrorMessage = "";
                return false;
            }
            catch (DllNotFoundException e)
            {
                ErrorCode = EEG9ErrorCode.FFTIPPDLLMissed;
                ErrorMessage = e.Message;
                return false;
            }
            catch (Exception e)
            {
                ErrorCode = EEG9ErrorCode.FFTIPPCodeFailed;
                ErrorMessage = e.Message;
                return false;
            }
            return true;
        }

        protected virtual Boolean InitFFTCoreParameters()
        {
            SpectrumCalcParameters pp = (SpectrumCalcParameters)ActiveParams;
            // The depth in samples comes from the parameter's window width at the master sampling
            // rate, and a segment is exactly one window.
            Int32 WinWidth = pp.GetWindowWidth(session.Parameters.MasterSamplingFrequency);
            Depth = pp.GetWindowDepth(WinWidth);
            SegmentLength = Depth;
            SegmentShift = pp.GetDepthShift(Depth);
            // One extra segment of the same length is read per channel and passed as the imaginary
            // input of the complex FFT.
            AdditionalSegmentCount = 1;
            AdditionalSegmentLength = SegmentLength;
            // Half the depth in bins; with 512 samples at 250 per second the factor is 512/250 =
            // 2.048 bins per hertz, about 0.488 Hz per bin.
            FibreResolution = Depth >> 1;
            FibreSplit = 0;
            FibreFractions = 2;
            OverallDataDensityFactor = (Double)(FibreResolution * 2) / (Double)session.Parameters.MasterSamplingFrequency;
            // Every segment must be full length, since the FFT needs exactly Depth samples.
            SegmentVariableLengthEnabled = false;
            SegmentVariableLengthLastEnabled = false;
            SegmentBrokenEnabled = false;
            return true;
        }

        public override unsafe void DestroyProcessData()
        {
            if (ShowMessages) Console.WriteLine("SpectrumCalc. destroy processdata");
            // Errors while freeing are ignored so that the base cleanup still runs.
            if (pfft_struct_C_32f != null)
            {
                try { sp.ippsFFTFree_C_32f(pfft_struct_C_32f); }
                catch (Exception) { }
            }
            base.DestroyProcessData();
        }

        protected override unsafe Boolean ProcessSegment(TickInterval interval)
        {
            Single[] data = null;
            Single[] data2 = null;
            Single[] dataadd = null;
            Single[] dataadd2 = null;

            sreader.ClearAdditionalSegments();
            for (Int32 n = 0; n < ProcessWrappersList.Count; n++)
            {
                ViewCompositeChannel cch = ProcessWrappersList[n].channel_ as ViewCompositeChannel;
                if (cch != null)
                {
                    SegmentedDataBuilder<Single> sb = sreader.GetSegmentedDataBuilder(cch.DataSourceID) as SegmentedDataBuilder<Single>;
                    if (sb != null)
                    {
                        data = sb.segment_data[cch.DataIndex];
                        dataadd = sb.additional_segment_data[0][cch.DataIndex];
                        buff = null;
                        // The window is applied to both inputs in place and the transform
                        // overwrites them, so from here on these segment arrays hold the spectrum,
                        // not the samples.
                        fixed (Single* pdataall = &data[0], pdataall2 = &dataadd[0], pwin = &win[0])
                        {
                            sp.ippsMul_32f_I(pwin, pdataall, Depth);
                            sp.ippsMul_32f_I(pwin, pdataall2, Depth);
                            status = sp.ippsFFTFwd_CToC_32f_I(pdataall, pdataall2, pfft_struct_C_32f, buff);
                        }
                        if (status != IppStatus.NoError)
                        {
                            ErrorCode = EEG9ErrorCode.FFTIPPError;
                            ErrorMessage = status.ToString();
                            return false;
                        }
                        if (MutualEnabled)
                        {
                            // Pairs run only over channels up to n; channels before n were
                            // transformed in earlier passes and channel n just now, so every
                            // product is between spectra.
                            for (Int32 i2 = 0; i2 <= n; i2++)
                            {
                                ViewCompositeChannel cch2 = ProcessWrappersList[i2].channel_ as ViewCompositeChannel;
                                if (cch2 != null)
                                {
                                    SegmentedDataBuilder<Single> sb2 = sreader.GetSegmentedDataBuilder(cch2.DataSourceID) as SegmentedDataBuilder<Single>;
                                    if (sb2 != null)
                                    {
                                        data2 = sb2.segment_data[cch2.DataIndex];
                                        dataadd2 = sb2.additional_segment_data[0][cch2.DataIndex];
                                        Int32 cc = Fibres.GetFibreIndex(n, i2);
                                        Fibre c = Fibres[cc];
                                        for (Int32 i = 0; i < c.Length; i++)
                                        {
                                            // Products are added rather than stored, so the fibre
                                            // holds the sum over all segments until
                                            // PostProcessData scales it.
                                            c.Fractions[0].Data[i] += CommonProc.Complex_Mul_Real(data[i], data2[i], dataadd[i], dataadd2[i], true);
                                            c.Fractions[1].Data[i] += CommonProc.Complex_Mul_Imag(data[i], data2[i], dataadd[i], dataadd2[i], true);
                                        }
                                    }
                                }
                            }
                        }
                        if (Cancelled) return false;
                    }
                }
            }
            FireProgressMeterCommand(ProgressMeterCommand.Increment);
            if (Cancelled) return false;
            if (ShowMessages) Console.WriteLine("SpecCalc. ProcessSegment complete.");
            return true;
        }

        public override Boolean PostProcessData()
        {
            if (ShowMessages) Console.WriteLine("SpecCalc. post process data");
            if (ShowMessages) Console.WriteLine("SpecCalc. SubRanges " + SubProcessingsCount + " Segments " + WindowsCount);
            // Scale for the averaged spectra is 4 over WindowSum squared times the segment count;
            // a rectangle of 256 over 10 segments gives 4 / (65536 · 10) ≈ 6.1e-6.
            Single DC = (Single)(4.0 / (WindowSum * WindowSum * WindowsCount));
            Int32 FFTLength = Depth >> 1;
            for (Int32 n = 0; n < Fibres.ComplexSize; n++)
            {
                Fibre fib = Fibres[n];

                for (Int32 i = 0; i < fib.Length; i++)
                {
                    // Only bins 0 to Depth / 2 inclusive are scaled.
                    if (i > FFTLength) break;
                    fib.Fractions[0].Data[i] *= DC;
                    fib.Fractions[1].Data[i] *= DC;
                }
            }
            return true;
        }
    }
}
