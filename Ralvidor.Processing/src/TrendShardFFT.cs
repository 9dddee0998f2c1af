/*
 * Cuts each channel's samples into fixed-length portions and turns each portion into trend values.
 * The shredder base feeds every segment into a ShredderEx with one lane per distinct wrapper,
 * splits it by PortionLength and PortionShift, and writes the mean, minimum and maximum of each
 * portion to stats banks. TrendShardFFT reuses that path but replaces each portion with the
 * amplitude spectrum of a windowed FFT of Depth samples, stores it in its FFT core bank and
 * refreshes the band banks built on that core. TrendShardRandom fills its banks with random arrays
 * without reading samples. Parameters must be set before PreProcessData, which sizes buffers and
 * creates the shredder that ProcessSegment needs.
 */
using System;
using System.Collections.Generic;
using Ralvidor.ObsaNor;
using Ralvidor.CommonData;
using Ralvidor.Essentials;

using Ralvidor.Ipp;
using ipp = Ralvidor.Ipp;

namespace Ralvidor.Processing
{
    /// <summary>
    /// Base class for windowed FFT (Fast Fourier Transform) data shard.
    /// Acts as layouted virtual function proxy for real FFT functionality in concrete inheritors.  
    /// </summary>
    public class TrendShardFFT : TrendShardShredder
    {
        /// <summary>
        /// Number of samples in each FFT window, 2 raised to DepthExp; it also sets PortionLength
        /// and the trace group.
        /// </summary>
        protected int Depth;
        /// <summary>
        /// Number of spectrum values kept from each window, half of Depth, because the upper half
        /// of a real signal's spectrum mirrors the lower half.
        /// </summary>
        int ResultFFTLength;

        protected IppStatus status;
        /// <summary>
        /// FFT specification allocated by CreateIPPRelatedData and released by
        /// DestroyIPPRelatedData.
        /// </summary>
        protected unsafe IppsFFTSpec_C_32f* pfft_struct_C_32f;
        /// <summary>
        /// Window coefficients, Depth long, together with their sum in WindowSum; the sum scales
        /// the spectrum in ProcessShredderPortions.
        /// </summary>
        protected float[] win;
        protected float WindowSum;

        /// <summary>
        /// False for the rectangle window, whose coefficients are all one, so FFT skips the
        /// multiplication.
        /// </summary>
        private bool WindowMultiplyEnabled = true;

        /// <summary>
        /// Work buffers of Depth values, allocated in PreProcessData and overwritten by every FFT
        /// call.
        /// </summary>
        private float[] redata;
        private float[] imdata;
        int DepthExp = 1;
        FFTWindowType windowType = FFTWindowType.Rectangle;
        
        /// <summary>
        /// Passed as the work buffer to the forward FFT.
        /// </summary>
        protected unsafe byte* buff = null;

        /// <summary>
        /// Class constructor.
        /// </summary>
        public unsafe TrendShardFFT(TrendShardArrayCalculator TrendCalc, TrendKind Kind)
            : base(TrendCalc, Kind)
        {
        }

        /// <summary>
        /// Derives the window size and step from the spectrum parameters. Example: 1000 Hz and a
        /// 256 ms window give roughLength 256; GetWindowDepth turns that into DepthExp, and with
        /// DepthExp 8, Depth is 256, ResultFFTLength is 128 and PortionLength is 256.
        /// </summary>
        public override void SetCalculationParameters(TrendCalculationParameters CalcParams)
        {
            if (CalcParams is TrendSpectrumCalculationParameters sp)
            {
                int roughLength = CommonProc.FloorDown((TrendCalc.SamplingFrequency * sp.WindowWidth_MS) / 1000.0);

                sp.GetWindowDepth(roughLength, out DepthExp);
                // Stores the calculator's sampling frequency in the parameters object that was
                // passed in.
                sp.SamplingFrequency = TrendCalc.SamplingFrequency;
                Depth = (int)Math.Pow(2, DepthExp);

                // The step between window starts defaults to a whole window, so windows do not
                // overlap.
                int overlappedLength = Depth;
                // OverlapFactor is read in thousandths of Depth; values of 0 or less, or 1000 and
                // up, keep the full step. Example: Depth 256 and OverlapFactor 500 give a step of
                // 128, so consecutive windows share half their samples.
                if ((sp.OverlapFactor > 0) && (sp.OverlapFactor < 1000))
                {
                    overlappedLength = (sp.OverlapFactor * Depth) / 1000;
                }

                // A small factor can round down to zero, for example 3 × 256 / 1000 = 0, so the
                // step is raised to one sample and is never zero.
                if (overlappedLength <= 0)
                {
                    overlappedLength = 1;
                }

                ResultFFTLength = Depth / 2;

                windowType = sp.WindowType;
                WindowMultiplyEnabled = (windowType == FFTWindowType.Rectangle) ? false : true;

                PortionLength = Depth;
                PortionShift = overlappedLength;
            }
            else
            {
                // Without spectrum parameters a message is shown and 128-sample portions are used.
                // The method returns before PortionCount and ResultDataPortionLength are set, and
                // Depth keeps its earlier value.
                System.Windows.Forms.MessageBox.Show("Error: No calculation parameters for FFT based shard!");
                PortionLength = 128;
                PortionShift = 128;
                return;
            }

            // Each element comes from one FFT. ResultDataPortionLength also sets the length of
            // each shredder lane's rdata in InitShredders.
            PortionCount = 1;
            ResultDataPortionLength = ResultFFTLength;
        }

        /// <summary>
        /// Releases the base class data, including the shredder, and then the IPP FFT
        /// specification.
        /// </summary>
        public override void Destroy()
        {
            base.Destroy();
            
            DestroyIPPRelatedData();
        }

        /// <summary>
        /// Band kinds are never owned by this shard, even when their ID matches.
        /// ProcessShredderPortions therefore writes only core banks directly and reaches band banks
        /// through the core they reference.
        /// </summary>
        public override bool Belongs(DataBankGeneric bank)
        {
            if ((bank.Kind.BaseType == TrendKindBaseType.Power) ||
                (bank.Kind.BaseType == TrendKindBaseType.SpectralDensity) ||
                (bank.Kind.BaseType == TrendKindBaseType.Correlation) ||
                (bank.Kind.BaseType == TrendKindBaseType.Coherence))
            {
                return false;
            }

            return bank.ShardInstanceID == InstanceID;
        }

        /// <summary>
        /// The slot's banks: the core bank of its leads holds each window's amplitude spectrum
        /// (Depth / 2 values, Density bins a hertz), of the slot's own kind where the slot shows
        /// the spectrum; a band (power, expression, index), density, correlation or coherence
        /// slot reads a band bank of its own kind over an FFTCORE core, one value for each band
        /// its band set gives.
        /// </summary>
        public override void UpdateBanks(TrendSlotLayout SlotLayout, List<Wrapper> WrappersList)
        {
            if (TrendCalc.Banks == null)
            {
                return;
            }

            TrendBaseDataType baseType = SlotLayout.Kind.BaseType;
            bool bandsKind = (baseType == TrendKindBaseType.Power) ||
                (baseType == TrendKindBaseType.SpectralDensity) ||
                (baseType == TrendKindBaseType.Correlation) ||
                (baseType == TrendKindBaseType.Coherence);
            // Band kinds need an FFT core of the same Modification to read from; other kinds use
            // the slot's own kind as the core.
            TrendKind coreKind = bandsKind ? new TrendKind(TrendKindBaseType.FFTCore, SlotLayout.Kind.Modification) : SlotLayout.Kind;

            // An existing bank is looked up first, then one among the old banks. A new one is
            // created only when the slot must be recalculated, so the slot may end up with no
            // core.
            DataBankElements<DataElementArray> core = GetExistingDataBank(coreKind, SlotLayout.ChannelConfigMode, WrappersList, SlotLayout.MatrixCompactFileName, true) as DataBankElements<DataElementArray>;
            if (core == null)
            {
                core = GetExistingFromOldDataBanks(coreKind, SlotLayout, WrappersList) as DataBankElements<DataElementArray>;
            }
            if (core == null && SlotLayout.RequiresRecalculation)
            {
                core = new DataBankElements<DataElementArray>(coreKind);
                core.SetArrayLength(ResultFFTLength);
                // Density is Depth divided by the sampling frequency. Example: 256 / 1000 Hz =
                // 0.256, the reciprocal of the 3.90625 Hz spacing between bins.
                core.Density = (double)Depth / TrendCalc.SamplingFrequency;
                TrendCalc.Banks.AddValueBank(core);
                SetupDataBank(SlotLayout, core, WrappersList, true);
            }

            // Non-band slots are finished once the core is settled; a band slot without a core
            // gets no band bank.
            if (!bandsKind || core == null)
            {
                return;
            }

            DataBankGeneric bands = GetExistingDataBank(TrendCalc.Banks, SlotLayout.Kind, SlotLayout.ChannelConfigMode, WrappersList, SlotLayout.MatrixCompactFileName, false);
            if (bands == null)
            {
                bands = GetExistingFromOldDataBanks(SlotLayout.Kind, SlotLayout, WrappersList);
            }
            // A band bank is built only when the slot gives active bands.
            if (bands == null && SlotLayout.RequiresRecalculation && SlotLayout.ActiveBands != null)
            {
                DataBankBands bandBank = new DataBankBands(SlotLayout.Kind, core);
                RequiredBandsMode bandsMode = SlotLayout.GetBandsMode();
                bandBank.SetBandConfiguration(SlotLayout.ActiveBands, SlotLayout.ValueMode, bandsMode);

                int valueCount = 0;
                // Counts the bands that yield a value. A band with an expression needs the
                // Expressions bit in bandsMode and any other band needs the Variables bit; in both
                // cases the band must be enabled as a variable. Example: three variable-enabled
                // bands, one of them with an expression, under a Variables-only mode give a length
                // of 2.
                foreach (Band band in SlotLayout.ActiveBands.Entries)
                {
                    RequiredBandsMode takes = band.ExpressionAssigned ? RequiredBandsMode.Expressions : RequiredBandsMode.Variables;
                    if ((bandsMode & takes) != 0 && (band.EnabledState & ColumnEnabledState.IsVariable) != 0)
                    {
                        valueCount++;
                    }
                }
                bandBank.SetArrayLength(valueCount);
                TrendCalc.Banks.AddValueBank(bandBank);
                SetupDataBank(SlotLayout, bandBank, WrappersList, true);
            }
        }

        /// <summary>
        /// GetTraceGroup()
        /// </summary>
        /// <param name="kind">Not used, kept for universal virtual function signature</param>
        /// <returns>FFT core signature plus FFT depth, as Trace Group number.</returns>
        protected override int GetTraceGroup(TrendKind kind)
        {
            // Example: Depth 256 gives 0x09000000 + 256 = 0x09000100, so FFT shards with different
            // depths get different groups.
            int groupFFT = Depth;
            // FFT core shard TraceGroup is the FFT core signature plus the FFT depth
            return 0x09000000 + groupFFT;
        }

        /// <summary>
        /// Allocates the FFT specification for 2^DepthExp points and builds the window. An IPP
        /// status error returns false. A thrown exception is mapped to its own bank error code,
        /// clears the calculator's error message and returns false, and PreProcessData then stops
        /// before creating shredders.
        /// </summary>
        protected virtual unsafe bool CreateIPPRelatedData(FFTWindowType wType, int DepthExp)
        {
            try
            {
                IppsFFTSpec_C_32f * fft = null;
                status = Ipp.sp.ippsFFTInitAlloc_C_32f(&fft, DepthExp, 2, IppHintAlgorithm.Medium);
                // The pointer is stored before the status check, so a non-null specification is
                // later released by DestroyIPPRelatedData even when this method returns false.
                pfft_struct_C_32f = fft;

                if (status != IppStatus.NoError)
                {
                    return false;
                }

                if (wType != FFTWindowType.None)
                {
                    float rout = 0.0f;
                    win = new float[Depth];
                    fixed (float* pw = &win[0])
                    {
                        // The window starts as all ones and each case multiplies its shape in
                        // place. The rectangle case leaves the ones, so WindowSum equals Depth,
                        // for example 256.
                        Ipp.sp.ippsSet_32f(1.0f, pw, Depth);
                        switch (wType)
                        {
                            case FFTWindowType.BlackmanStd:
                                Ipp.sp.ippsWinBlackmanStd_32f_I(pw, Depth); break;
                            case FFTWindowType.Hamming:
                                Ipp.sp.ippsWinHamming_32f_I(pw, Depth); break;
                            case FFTWindowType.Hann:
                                Ipp.sp.ippsWinHann_32f_I(pw, Depth); break;
                            case FFTWindowType.Kaiser:
                                Ipp.sp.ippsWinKaiser_32f_I(pw, Depth, 1.0f); break;
                            case FFTWindowType.Bartlett:
                                Ipp.sp.ippsWinBartlett_32f_I(pw, Depth); break;
                            case FFTWindowType.Rectangle:
                                break;
                        }
                        // WindowSum is the sum of the coefficients, the window's gain, which is
                        // divided out when the spectrum is scaled.
                        Ipp.sp.ippsSum_32f(pw, Depth, &rout, IppHintAlgorithm.Medium);
                        WindowSum = rout;
                    }
                }
                else
                {
                    // Without a window the samples are used as they are, the same as a rectangle.
                    win = new float[Depth];
                    for (int i = 0; i < Depth; i++)
                    {
                        win[i] = 1.0f;
                    }
                    WindowSum = Depth;
                }
            }
            catch (OutOfMemoryException)
            {
                bankErrorCode = DataBankErrorCode.InitMemoryFailure;
                TrendCalc.ErrorMessage = "";
                return false;
            }
            catch (DllNotFoundException)
            {
                bankErrorCode = DataBankErrorCode.IPPResourceFailure;
                TrendCalc.ErrorMessage = "";
                return false;
            }
            catch (Exception)
            {
                bankErrorCode = DataBankErrorCode.IPPFailure;
                TrendCalc.ErrorMessage = "";
                return false;
            }
            return true;
        }

        /// <summary>
        /// Frees the FFT specification if one was allocated; exceptions from the release are
        /// caught, so a failed release does not stop Destroy.
        /// </summary>
        private unsafe void DestroyIPPRelatedData()
        {
            if (pfft_struct_C_32f != null)
            {
                try
                {
                    Ipp.sp.ippsFFTFree_C_32f(pfft_struct_C_32f);
                }
                catch (Exception)
                { }
            }
        }

        /// <summary>
        /// Returns the power of one window in each bin as re² + im², Depth / 2 values in a new
        /// array. The data is copied into the Depth-long work buffers, so it must not be longer
        /// than Depth; the imaginary part starts at zero. PreProcessData must have run first.
        /// </summary>
        public unsafe float[] FFT(float[] data)
        {     
            for (int i = 0; i < data.Length; i++)
            {
                redata[i] = data[i];
                imdata[i] = 0f;
            }

            fixed (float* s = &redata[0], si = &imdata[0])
            {
                fixed (float* ww = &win[0])
                {
                    if (WindowMultiplyEnabled)
                    {
                        // Applies the window in place to the real buffer and to the all-zero
                        // imaginary buffer.
                        Ipp.sp.ippsMul_32f_I(ww, s, Depth);
                        Ipp.sp.ippsMul_32f_I(ww, si, Depth);
                    }

                    // In-place complex forward transform of Depth points.
                    status = Ipp.sp.ippsFFTFwd_CToC_32f_I(s, si, pfft_struct_C_32f, buff);
                }
            }

            float[] result = new float[ResultFFTLength];

            int len = result.Length;
            fixed (float* sr = &redata[0], si = &imdata[0], dr = &result[0])
            {
                // Only bins 0 to Depth/2 − 1 are converted, the non-negative frequencies; for
                // example 128 of 256.
                Ipp.sp.ippsPowerSpectr_32f(sr, si, dr, len);
            }

            return result; // New output array
        }

        /// <summary>
        /// The order of steps matters. The work buffers and window need Depth from
        /// SetCalculationParameters, and InitShredders uses ResultDataPortionLength as the length
        /// of each lane's rdata. It then marks whether any valid wrapper has a negative weight, for
        /// every recalculated owned bank with weighted channels; such banks can receive negative
        /// values from the signed square root in ProcessShredderPortions.
        /// </summary>
        protected override bool PreProcessData()
        {
            redata = new float[Depth];
            imdata = new float[Depth];

            if (CreateIPPRelatedData(windowType, DepthExp) == false)
                return false;

            if (InitShredders() == false)
            {
                bankErrorCode = DataBankErrorCode.ShredderCreate;
                return false;
            }


            foreach (DataBankGeneric bank in TrendCalc.Banks)
            {
                if (bank.Recalculated == false)
                {
                    continue;
                }

                if (Belongs(bank) == false)
                {
                    continue;
                }

                var bankElements = bank as DataBankTracedElements;

                bankElements.Stats.NegativePresent = false;

                if ((bankElements.ProcessWrappersList == null) || (bankElements.ChannelConfigMode != TrendChannelConfigurationMode.WeighedChannels))
                {
                    continue;
                }

                foreach (Wrapper sww in bankElements.ProcessWrappersList)
                {
                    if (sww.RequiredChannelValid && (sww.Weight < 0))
                    {
                        bankElements.Stats.NegativePresent = true;
                    }
                }
            }

            UpdataDefaultTracerOffsetInc((int)PortionLength);

            return true;
        }

        /// <summary>
        /// For each group of PortionCount portions, fills every lane's rdata with a power spectrum.
        /// It then combines the lanes of each owned FFT core bank into one amplitude array, stored
        /// at the offset of the group's first portion, and refreshes the band banks built on that
        /// core. Returns true if at least one element was added.
        /// </summary>
        protected override bool ProcessShredderPortions(List<ShredderDataBlockBounds> slist)
        {
            bool ret = false;

            for (int i = 0; i < slist.Count; i += PortionCount)
            {
                long offs = slist[i].Offset;

                foreach (ShredderLane lane in shredder.Lanes)
                {
                    if (PortionCount == 1)
                    {
                        // Windowed FFT handling
                        ShredderDataBlock ssdb = shredder.GetDataBlock(lane, slist[i], PortionLength);
                        lane.rdata = FFT(ssdb.ResultData);
                    }
                    else
                    {
                        // Averaging FFT calculation
                        float portCount = PortionCount;

                        float[] sum = new float[ResultDataPortionLength];

                        // Spectra of the group are averaged bin by bin. Example: bins of 4 and 6
                        // over two portions give 5.
                        for (int k = i; k < i + PortionCount; k++)
                        {
                            ShredderDataBlock ssdb = shredder.GetDataBlock(lane, slist[k], PortionLength);
                            float[] fftres = FFT(ssdb.ResultData);
                            for (int j = 0; j < sum.Length; j++)
                            {
                                sum[j] += fftres[j];
                            }
                        }
                        
                        for (int j = 0; j < sum.Length; j++)
                        {
                            lane.rdata[j] = sum[j] / portCount;
                        }
                    }
                }

                // The scale factor is (2 / WindowSum)², so the square root of power × kw equals
                // 2·|X| / WindowSum, the single-sided amplitude. Example: a rectangle window with
                // Depth 256 gives kw = 4 / 65536.
                float kw = 4.0f / (WindowSum * WindowSum);

                foreach (DataBankGeneric bank in TrendCalc.Banks)
                {
                    if (bank.Recalculated == false)
                    {
                        continue;
                    }

                    if (Belongs(bank) == false)
                    {
                        continue;
                    }

                    // Owned banks other than FFT cores only trigger a message and get no element.
                    if (bank.Kind.BaseType != TrendKindBaseType.FFTCore)
                    {
                        System.Windows.Forms.MessageBox.Show("ERROR: NON FFT CORE SHREDDERING...");
                    }
                    else
                    {
                        var bankElements = bank as DataBankTracedElements;
                        
                        var data = bankElements.CreateDataElement() as DataElementArray;
                        if (data != null)
                        {
                            if (bankElements.ProcessWrappersList != null)
                            {
                                float[] scumm = new float[ResultDataPortionLength];

                                int cumm1 = 0;

                                // Weighted mode sums weight × power over the valid lanes and
                                // divides by the number of lanes, not by the sum of the weights. A
                                // negative sum is stored as the negative square root of its
                                // magnitude, so the sign is kept. Example: scumm −8 and fftfactor
                                // 0.5 give −2.
                                if (bankElements.ChannelConfigMode == TrendChannelConfigurationMode.WeighedChannels)
                                {
                                    foreach (Wrapper wrapper in bankElements.ProcessWrappersList)
                                    {
                                        if (wrapper.RequiredChannelValid == false)
                                        {
                                            continue;
                                        }

                                        ShredderLane lane = shredder.GetLane(wrapper.ProcessorIndex);
                                        if (lane == null)
                                        {
                                            continue;
                                        }

                                        float w = wrapper.Weight;
                                        for (int j = 0; j < ResultDataPortionLength; j++)
                                        {
                                            scumm[j] += lane.rdata[j] * w;
                                        }

                                        cumm1++;
                                    }

                                    if (cumm1 > 0)
                                    {
                                        float fftfactor = kw / cumm1;

                                        for (int j = 0; j < data.Values.Length; j++)
                                        {
                                            if (scumm[j] > 0)
                                            {
                                                data.Values[j] = (float)Math.Sqrt(scumm[j] * fftfactor);
                                            }
                                            else
                                            {
                                                data.Values[j] = -(float)Math.Sqrt(-scumm[j] * fftfactor);
                                            }
                                        }
                                    }
                                }
                                else if (bankElements.ProcessWrappersList.Count > 1)
                                {
                                    // Unweighted banks with several wrappers average the valid
                                    // lanes' power before the square root. Example: powers 2 and 6
                                    // with kw 1 give sqrt(8 / 2) = 2.
                                    foreach (Wrapper wrapper in bankElements.ProcessWrappersList)
                                    {
                                        if (wrapper.RequiredChannelValid == false)
                                        {
                                            continue;
                                        }

                                        ShredderLane lane = shredder.GetLane(wrapper.ProcessorIndex);
                                        if (lane == null)
                                        {
                                            continue;
                                        }

                                        for (int j = 0; j < ResultDataPortionLength; j++)
                                        {
                                            scumm[j] += lane.rdata[j];
                                        }

                                        cumm1++;
                                    }

                                    if (cumm1 > 0)
                                    {
                                        float fftfactor = kw / cumm1;

                                        for (int j = 0; j < data.Values.Length; j++)
                                        {
                                            data.Values[j] = (float)Math.Sqrt(scumm[j] * fftfactor);
                                        }
                                    }
                                }
                                else
                                {
                                    // If this single wrapper's lane is missing, continue skips the
                                    // rest of this bank, including AddDataElement and the band
                                    // update.
                                    Wrapper wrapper = bankElements.ProcessWrappersList[0];

                                    ShredderLane lane = shredder.GetLane(wrapper.ProcessorIndex);
                                    if (lane == null)
                                    {
                                        continue;
                                    }

                                    float fftfactor = kw;

                                    for (int j = 0; j < data.Values.Length; j++)
                                    {
                                        data.Values[j] = (float)Math.Sqrt(lane.rdata[j] * fftfactor);
                                    }
                                }
                            }
                            // The element is stored at the offset of the group's first portion.
                            if (AddDataElement(bankElements, data, offs, UpdateStatsMode.None, -1))
                            {
                                ret = true;
                            }

                            // Update each band bank that depends on the updated FFT core bank.
                            if (TrendCalc.GlobalMode == GlobalTrendCalculatorMode.CyclediffRecovery)
                            {
                                // In CyclediffRecovery mode, band banks are not refreshed here.
                                continue;
                            }

                            foreach (DataBankGeneric bankparent in TrendCalc.Banks)
                            {
                                if ((bankparent.Kind.BaseType == TrendKindBaseType.Power) ||
                                    (bankparent.Kind.BaseType == TrendKindBaseType.SpectralDensity) ||
                                    (bankparent.Kind.BaseType == TrendKindBaseType.Correlation) ||
                                    (bankparent.Kind.BaseType == TrendKindBaseType.Coherence))
                                {
                                    DataBankBands FBrB = bankparent as DataBankBands;

                                    if (FBrB == null)
                                    {
                                        continue;
                                    }

                                    if (FBrB.FFTCoreBank != bankElements)
                                    {
                                        continue;
                                    }

                                    // start is the core count minus the band count, so tendecs
                                    // equals the band bank's element count. Example: a core with
                                    // 10 elements and a band bank with 7 give start 3, tendecs 7
                                    // and end 10.
                                    int start = bankElements.DataElementCount - FBrB.DataElementCount;
                                    int end = bankElements.DataElementCount;
                                    int tendecs = bankElements.DataElementCount - start;

                                    FBrB.TransformValuesPartial(tendecs,end);
                                }
                            }
                        }
                    }
                }
            }
            return ret;
        }

    }

    /// <summary>
    /// Fills its banks with random arrays in PreProcessData without reading any samples.
    /// </summary>
    public class TrendShardRandom : TrendShardBase
    {
        public TrendShardRandom(TrendShardArrayCalculator TrendCalc, TrendKind Kind)
            : base(TrendCalc, Kind)
        {
        }

        /// <summary>
        /// Tries kind.BaseType + Modification, then adds 1, 2 and so on until neither Banks nor
        /// Old_Banks has a bank for that group, so the group matches no existing one. Example: if
        /// the sum is 40 and 40 is taken, 41 is returned.
        /// </summary>
        protected override int GetTraceGroup(TrendKind kind)
        {
            int i = 0;
            int group;
            // Dirty trick, will be overriden later. This code searches for all tracers
            // of type kind in all banks and returns random group for its tracers,
            // common for all of them. The second purpose of this loop is to guarentee
            // no tracer record will have the same TraceUID as other TUIDs in any bank.
            do
            {
                group = (int)kind.BaseType + kind.Modification + i++;
            }
            while ((TrendCalc.GetDataBank(TrendCalc.Old_Banks, group) != null) || (TrendCalc.GetDataBank(TrendCalc.Banks, group) != null));
            return group;
        }

        /// <param name="SlotLayout"></param>
        /// <param name="WrappersList"></param>
        public override void UpdateBanks(TrendSlotLayout SlotLayout, List<Wrapper> WrappersList)
        {
            // Only a missing bank is set up; an existing one is left as it is. The new bank's
            // array length is one more than GetRandom(10), and its fill step, BankFillerIndex, is
            // GetRandom(1000) + 25.
            DataBankTracedElements bank = GetExistingDataBank(SlotLayout, SlotLayout.InstanceID) as DataBankTracedElements;
            if (bank == null)
            {
                if (SlotLayout.RequiresRecalculation)
                {
                    int bankDepthRandom = CommonProc.GetRandom(10) + 1;
                    bank = new DataBankElements<DataElementArray>(SlotLayout.Kind);
                    bank.SetArrayLength(bankDepthRandom);
                    bank.BankFillerIndex = CommonProc.GetRandom(1000) + 25;
                    TrendCalc.Banks.AddValueBank(bank);
                }
                if (bank != null)
                {
                    SetupDataBank(SlotLayout, bank, WrappersList, true);
                }
            }
        }

        private void GenerateData()
        {
            foreach (DataBankGeneric bank in TrendCalc.Banks)
            {
                if (Belongs(bank) == false)
                {
                    continue;
                }
                var bankElements = bank as DataBankTracedElements;

                if (bankElements == null)
                {
                    continue;
                }

                int fillStep = bank.BankFillerIndex;

                int start = 0;
                // Adds elements at offsets 0, fillStep, 2·fillStep and so on while below
                // SegmentTickTotalStop. The do-while adds one element at offset 0 even when the
                // stop is 0. Example: step 100 and stop 250 give offsets 0, 100 and 200.
                do
                {
                    var data = bankElements.CreateDataElement() as DataElementArray;
                    for (int i = 0; i < bankElements.ValuesArrayLength; i++)
                    {
                        // Each value is GetRandom(100) minus 50.
                        data.Values[i] = CommonProc.GetRandom(100) - 50;
                    }
                    AddDataElement(bankElements, data, start, UpdateStatsMode.Values, -1);

                    start += fillStep;
                }
                while (start < TrendCalc.SegmentTickTotalStop);
            }
        }

        protected override bool PreProcessData()
        {
            GenerateData();
            return true;
        }
    }

    /// <summary>
    /// Base for shards that cut samples into portions; on its own it stores the mean, minimum and
    /// maximum of each portion.
    /// </summary>
    public class TrendShardShredder : TrendShardBase
    {
        protected long LastIntervalStop = 0;
        protected ShredderEx shredder;
        protected List<Wrapper> ShredderWrapperList;
        /// <summary>
        /// ShredderInited and OriginOffset are per-segment state reset by ProcessSegment. The
        /// portion is added to the shredder once, and every lane is filled at the offset that call
        /// returned.
        /// </summary>
        private bool ShredderInited = false;
        private long OriginOffset;

        public TrendShardShredder(TrendShardArrayCalculator TrendCalc, TrendKind Kind)
            : base(TrendCalc, Kind)
        {
        }

        public override void Destroy()
        {
            base.Destroy();

            if (shredder != null)
            {
                shredder.Destroy();
                shredder = null;
            }
        }

        /// <summary>
        /// PortionLength is the number of samples per portion, PortionShift the samples between
        /// portion starts, PortionCount the portions combined into one element, and
        /// ResultDataPortionLength the values in each lane result.
        /// </summary>
        protected long PortionLength { get; set; }
        protected int PortionCount { get; set; }
        protected long PortionShift { get; set; }
        protected long ResultDataPortionLength { get; set; }

        /// <summary>
        /// Without shredder parameters, PortionLength falls back to 500 ticks. Portions do not
        /// overlap because the shift equals the length, and the 3 result values hold the mean,
        /// minimum and maximum.
        /// </summary>
        public override void SetCalculationParameters(TrendCalculationParameters CalcParams)
        {
            if (CalcParams is TrendShredderCalculationParameters shp)
            {
                PortionLength = CalcParams.GetTicks(shp.ShredderPortionMilliseconds, TrendCalc.SamplingFrequency);
            }
            else
            {
                // shit happens:
                PortionLength = 500;
            }
            PortionCount = 1;
            PortionShift = PortionLength;
            ResultDataPortionLength = 3;
        }

        /// <param name="SlotLayout"></param>
        /// <param name="WrappersList"></param>
        public override void UpdateBanks(TrendSlotLayout SlotLayout, List<Wrapper> WrappersList)
        {
            if (TrendCalc.Banks == null)
            {
                return;
            }

            // Looks in the current banks, then the old banks, and creates a 3-value stats bank
            // only when recalculation is required. Only a newly created bank is passed to
            // SetupDataBank.
            DataBankTracedElements bankStats = GetExistingDataBank(SlotLayout, WrappersList) as DataBankTracedElements;
            if (bankStats == null)
            {
                bankStats = GetExistingFromOldDataBanks(SlotLayout.Kind, SlotLayout, WrappersList) as DataBankTracedElements;
            }

            if (bankStats == null)
            {
                if (SlotLayout.RequiresRecalculation)
                {
                    bankStats = new DataBankElements<DataElementStats>(SlotLayout.Kind);
                    bankStats.SetArrayLength(3);
                    TrendCalc.Banks.AddValueBank(bankStats);
                }
                if (bankStats != null)
                {
                    SetupDataBank(SlotLayout, bankStats, WrappersList, true);
                }
            }
        }

        protected virtual bool InitShredders()
        {
            if (TrendCalc.Banks == null)
            {
                return false;
            }

            long stripLength;

            // stripLength of 2x SegmentLength is optimal for Task of ANY LENGTH
            stripLength = TrendCalc.SegmentLength * 2 + PortionLength * 2;

            long excessStrip;
            // In CyclediffRecovery the shredder gets SegmentTickTotalStop as excessStrip; in other
            // modes it gets −1.
            if (TrendCalc.GlobalMode == GlobalTrendCalculatorMode.CyclediffRecovery)
            {
                excessStrip = TrendCalc.SegmentTickTotalStop;
            }
            else
            {
                excessStrip = -1;
            }

            int ResultDataLaneLength = (int)ResultDataPortionLength;
            shredder = new ShredderEx(stripLength, excessStrip, true);

            // First, run through all segments bank wrappers and create all needed lanes:

            ShredderWrapperList = new List<Wrapper>();
            // Wrappers that share a lane reuse it: each wrapper gets the lane's ProcessorIndex,
            // but ShredderWrapperList holds only the wrapper that created the lane, so each source
            // is read once per segment.
            foreach (DataBankGeneric bank in TrendCalc.Banks)
            {
                if (Belongs(bank) == false)
                {
                    continue;
                }

                if (bank.ProcessWrappersList == null)
                {
                    continue;
                }

                foreach (Wrapper wrapper in bank.ProcessWrappersList)
                {
                    ShredderLane lane = shredder.GetLane(wrapper);
                    if (lane == null)
                    {
                        lane = shredder.CreateLane(wrapper, ResultDataLaneLength);

                        if (lane != null)
                        {
                            ShredderWrapperList.Add(wrapper);
                        }
                    }
                    if (lane != null)
                    {
                        wrapper.ProcessorIndex = lane.Index;
                    }
                }
            }
            // Returns true even when no lane was created; it is false only when there is no bank
            // list.
            return true;
        }

        protected override bool PreProcessData()
        {
            LastIntervalStop = 0;
            bool ok = InitShredders();

            if (!ok)
            {
                bankErrorCode = DataBankErrorCode.ShredderCreate;
                return false;
            }
            UpdataDefaultTracerOffsetInc((int)PortionLength);
            return ok;
        }

        /// <param name="interval"></param>
        public override bool ProcessSegment(TickInterval interval)
        {
            // Copies this segment's samples for each listed wrapper into the shredder, splits the
            // buffered data into portions and hands them to ProcessShredderPortions. Returns that
            // result, or false when there is no shredder or there are too few portions.
            bool pr = false;
            ShredderInited = false;
            OriginOffset = 0;
            
            if (shredder == null)
            {
                return false;
            }

            if (ShredderWrapperList != null)
            {
                foreach (Wrapper wrapper in ShredderWrapperList)
                {                   
                    ViewCompositeChannel ch1 = wrapper.channel_ as ViewCompositeChannel;
                    if (ch1 == null)
                    {
                        continue;
                    }

                    SegmentedDataBuilder<float> sdbt = TrendCalc.sreader.GetSegmentedDataBuilder(ch1.DataSourceID) as SegmentedDataBuilder<float>;
                    if (sdbt == null)
                    {
                        continue;
                    }

                    float[] source = (sdbt as SegmentedDataBuilder<float>).segment_data[ch1.DataIndex];

                    long srclen = source.Length;

                    if (interval.Length < srclen)
                    {
                        srclen = interval.Length; // Speed optimization
                    }

                    // The first usable wrapper adds the portion, sized by its own srclen, and sets
                    // the offset at which every lane is filled.
                    if (!ShredderInited)
                    {
                        long ss = interval.Start;
                        OriginOffset = shredder.AddPortion(srclen, ss);
                        ShredderInited = true;
                    }

                    ShredderLane lane = shredder.GetLane(wrapper.ProcessorIndex);
                    if (lane != null)
                    {
                        shredder.FillPortionData(lane, source, OriginOffset, srclen);
                    }
                }
            }

            // With length 256 and shift 128, each new portion starts 128 samples after the
            // previous one.
            List<ShredderDataBlockBounds> slist = shredder.Split(PortionLength, PortionShift);

            if (slist != null && slist.Count > 0)
            {
                if (slist.Count >= PortionCount)
                {
                    if (shredder == null)
                    {
                        System.Windows.Forms.MessageBox.Show("FATAL ERROR: SHREDDER NULL");
                    }
                    else
                    {
                        pr = ProcessShredderPortions(slist);
                    }
                }
                else
                {
                    System.Windows.Forms.MessageBox.Show("FATAL ERROR: TOO FEW PORTIONS. Combined: " + slist.Count.ToString() + " Required: " + PortionCount.ToString());
                }
            }

            LastIntervalStop = interval.Stop;
            
            // A broken interval must not be continued.
            if (interval.Broken)
            {
                LastIntervalStop = -100000;
            }

            return pr;
        }

        /// <param name="slist"></param>
        protected virtual bool ProcessShredderPortions(List<ShredderDataBlockBounds> slist)
        {
            // Each lane gets rdata[0] as the mean of its portion means, rdata[1] as the lowest and
            // rdata[2] as the highest sample over the group. Example: portions [1,3] and [2,6]
            // give a mean of (2 + 4) / 2 = 3, a minimum of 1 and a maximum of 6.
            bool ret = false;
            // Process portion:
            for (int i = 0; i < slist.Count; i += PortionCount)
            {
                long offs = slist[i].Offset;

                foreach (ShredderLane lane in shredder.Lanes)
                {
                    // Calculate all stat parameters here (do not use ResultData as stat vector):
                    float minValue = float.MaxValue;
                    float maxValue = float.MinValue;
                    float average = 0;
                    float portCount = PortionCount;
                    for (int k = i; k < i + PortionCount; k++)
                    {
                        ShredderDataBlock ssdb = shredder.GetDataBlock(lane, slist[k], PortionLength);

                        float aver = 0;
                        float minim = float.MaxValue;
                        float maxim = float.MinValue;
                        for (int j = 0; j < ssdb.ResultData.Length; j++)
                        {
                            if (ssdb.ResultData[j] < minim)
                            {
                                minim = ssdb.ResultData[j];
                            }

                            if (ssdb.ResultData[j] > maxim)
                            {
                                maxim = ssdb.ResultData[j];
                            }

                            aver += ssdb.ResultData[j];
                        }
                        float av = aver / ssdb.ResultData.Length;
                        average += av;
                        

                        if (minim < minValue)
                        {
                            minValue = minim;
                        }
                        if (maxim > maxValue)
                        {
                            maxValue = maxim;
                        }
                    }
                    lane.rdata[0] = average / portCount;
                    lane.rdata[1] = minValue;
                    lane.rdata[2] = maxValue;
                }

                foreach (DataBankGeneric bank in TrendCalc.Banks)
                {
                    if (bank.Recalculated == false)
                    {
                        continue;
                    }

                    if (Belongs(bank) == false)
                    {
                        continue;
                    }

                    var bankElements = bank as DataBankTracedElements;
                    if (bankElements == null)
                    {
                        continue;
                    }

                    var data = bankElements.CreateDataElement() as DataElementStats;
                    if (data != null)
                    {
                        if (bankElements.ProcessWrappersList != null)
                        {
                            // Across the valid lanes, Values[0] is the mean of the lane means,
                            // Values[1] the lowest minimum and Values[2] the highest maximum. With
                            // no valid lane, the element is still added with the values
                            // CreateDataElement gave it.
                            float blackVoltageStat = float.MinValue;
                            float whiteVoltageStat = float.MaxValue;
                            float blackVal = 0;

                            int cumm1 = 0;
                            foreach (Wrapper wrapper in bankElements.ProcessWrappersList)
                            {
                                if (wrapper.RequiredChannelValid == false)
                                {
                                    continue;
                                }

                                ShredderLane lane = shredder.GetLane(wrapper.ProcessorIndex);
                                if (lane == null)
                                {
                                    continue;
                                }

                                blackVal += lane.rdata[0];
                                if (lane.rdata[1] < whiteVoltageStat)
                                {
                                    whiteVoltageStat = lane.rdata[1];
                                }
                                if (lane.rdata[2] > blackVoltageStat)
                                {
                                    blackVoltageStat = lane.rdata[2];
                                }
                                cumm1++;
                            }
                            if (cumm1 > 0)
                            {
                                data.Values[0] = blackVal / cumm1;
                                data.Values[1] = whiteVoltageStat;
                                data.Values[2] = blackVoltageStat;
                            }
                        }

                        // Stored at the offset of the group's first portion with
                        // UpdateStatsMode.Stats; the method returns true once any element has been
                        // added.
                        if (AddDataElement(bankElements, data, offs, UpdateStatsMode.Stats, -1))
                        {
                            ret = true;
                        }
                    }
                }
            }
            return ret;
        }
    }
}
