/*
 * Computes cross-correlation curves for every pair of processed channels, each channel paired with
 * itself and with every channel listed before it, one segment at a time. It then measures the
 * extremes of the averaged curves. CreateProcessData picks the segment and fibre geometry through
 * the mode's init method: InitFFTCoreParameters for spectrum mode or InitConvolutionParameters for
 * direct cross-correlation. For each segment, ProcessSegment runs the matching Prepare methods,
 * and each of them normalises a pair's curve and passes it to StoreInFibres. When MsrDataCut is
 * non-null, fraction 1 of each fibre sums the segments of one chunk, and every full chunk is
 * measured into its own MeasureSetDataCut. Otherwise fraction 0 sums all segments, and
 * PostProcessData divides by the segment count and measures the result.
 */
using System;
using System.Collections.Generic;

using Ralvidor.Essentials;
using Ralvidor.CommonData;

using Ralvidor.ObsaNor;
using Ralvidor.Parameters;
using ipp = Ralvidor.Ipp;

namespace Ralvidor.Processing
{
	/// <summary>
	/// Калькулятор кросскорреляционных функций между каналами, рассчитываемых через спектр мощности (БПФ) или непосредственной кросскорреляцией сегментов.
	/// </summary>
	public class CorrelationCalculator : SpectrumCalculator
	{
		/// <summary>
		/// Список комплектов измерений, полученных по фрагментам накопления сегментов.
		/// </summary>
		public List<MeasureSetDataCut> MsrDataCut;
		/// <summary>
		/// Комплекты измерений для каждой из фибр.
		/// </summary>
		public  MeasureSet[] CurrentMsrSet;

		/// <summary>
		/// Template measure set built from the parameters; each fibre gets its own copy in
		/// CurrentMsrSet.
		/// </summary>
		public MeasureSet MasterMsrSet;
		/// <summary>
		/// Template holding only the strong-extremum position and absolute value, copied into every
		/// per-chunk and averaged set.
		/// </summary>
		private MeasureSet MasterDataCutMsrSet;

		/// <summary>
		/// Число сегментов, накопленных в текущем фрагменте.
		/// </summary>
		private int AccumulatedSegmentIndex;

		/// <summary>
		/// Число сегментов в одном фрагменте накопления.
		/// </summary>
		private int AccumulatedSegmentMax;

		/// <summary>
		/// Counts completed chunks; the chunk whose number equals Chunking.ChunkIndex has its curve
		/// copied into fraction 0.
		/// </summary>
		private int AccumulatedChunkIndex;

		/// <summary>
		/// Tick span from the first segment of the current chunk to its last, stamped onto that
		/// chunk's measure sets.
		/// </summary>
		private long AccumulatedSegmentStart;
		private long AccumulatedSegmentStop;

		/// <summary>
		/// True only when a band is given and the session has no FIR filter of its own. In spectrum
		/// mode it limits the FFT bins used; in convolution mode it installs a temporary band
		/// filter.
		/// </summary>
		private bool CutRangeEnabled;

		/// <summary>
		/// FFT bin bounds of the band in the positive half (CutFrom1 up to CutTo1) and mirrored
		/// into the negative half (CutTo2 up to CutFrom2).
		/// </summary>
		private int CutFrom1;
		private int CutTo1;
		private int CutFrom2;
		private int CutTo2;

		private FirSpecification Fir_Spec;
		private int OrderShift;

		/// <summary>
		/// Признак того, что на время расчёта в параметры сеанса установлен временный FIR-фильтр.
		/// </summary>
		private bool TemporaryFilterActive;

		/// <summary>
		/// Stores a clone of the band, or null, in the parameters; InitFFTCoreParameters and
		/// InitConvolutionParameters read it from there.
		/// </summary>
		public CorrelationCalculator(Session session, CorrelationCalcParameters Params, Band ActiveBand)
			: base(session, Params)
		{
			(ActiveParams as CorrelationCalcParameters).ActiveBand = (ActiveBand != null) ? (Band)ActiveBand.Clone() : null;
		}


		protected override bool CheckSegmentList()
		{
			return base.CheckSegmentList();
		}

		/// <summary>
		/// Correlation on the vertical axis and lag on the horizontal axis.
		/// </summary>
		protected override void SetMeasureUnits()
		{
			DefaultDataValueProcMode = DataValueProcessingMode.CorrelationMode;
			VerticalUnits = MeasureUnits.Correlation;
			HorizontalUnits = MeasureUnits.CorrelationShift;
		}

		public override bool CreateProcessData(List<TickInterval> IntervalList)
		{
			CorrelationCalcParameters SpecCalcParam = (CorrelationCalcParameters)ActiveParams;

			// Triangle mode gives fibres for channel pairs when mutual processing is on; otherwise
			// the array is linear.
			FibreArrayMode am = FibreArrayMode.Linear;

			if (MutualEnabled)
				am = FibreArrayMode.Triangle;

			CreateFibres(ProcessWrappersList.Count, am);

			SetMeasureUnits();

			// Must be set before the mode-specific init below, because both init methods read it.
			CutRangeEnabled = SpecCalcParam.ActiveBand != null && session.Parameters.FirSpec == null;

			switch (SpecCalcParam.CalculationMode)
			{
				case CorrelationCalculationMode.PowerSpectrum:
					if (!InitFFTCoreParameters()) return false;
					break;
				case CorrelationCalculationMode.Convolution:
					if (!InitConvolutionParameters()) return false;
					break;
				default:
					return false;
			}
			// Replaces the single fraction set by both init methods. Fraction 0 holds the reported
			// curve and fraction 1 the per-chunk running sum.
			FibreFractions = 2;

			CreateSegmentList(IntervalList, session.Depository.ArtifactList);
			if (!CheckSegmentList()) return false;
			// WindowsCount is the averaging divisor PostProcessData uses when chunks are off.
			WindowsCount = SegmentCount;

			// Only spectrum mode needs the IPP FFT structures used by PrepareHalfFFT and
			// PrepareCrossInvertedFFT.
			if (SpecCalcParam.CalculationMode == CorrelationCalculationMode.PowerSpectrum)
				if (!base.CreateIPPRelatedData(SpecCalcParam.WindowType, SpecCalcParam.DepthExp)) return false;

			// Overrides the density set in InitFFTCoreParameters after the cut bins were computed
			// from it: the lags are the record's samples, so a millisecond holds the rate's
			// thousandth of a point (0.5 at 500 Hz).
			OverallDataDensityFactor = session.Parameters.MasterSamplingFrequency / 1000.0;

			// Every fibre gets two fractions of FibreResolution points, with density in points per
			// millisecond.
			for (int i = 0; i < Fibres.ComplexSize; i++)
				Fibres.SetFibreParameters(i, FibreFractions, FibreResolution, OverallDataDensityFactor, 1000);

			if (!InitializeSegmentedDataProcessing((Composite)session.ActiveView, SegmentLength)) return false;

			// In spectrum mode these are the four Depth-long spectrum buffers that PrepareHalfFFT
			// fills.
			if (!InitializeAdditionalSegmentedDataSources(AdditionalSegmentCount, AdditionalSegmentLength)) return false;

			// One sub-processing per segment drives progress reporting.
			SubProcessingsCount = this.SegmentCount;
			SubProcessingsIterationsCount = 1;

			MasterMsrSet = new MeasureSet();
			MasterMsrSet.Spread(SpecCalcParam.MsrSet, 0f);
			MasterMsrSet.SetDefaults();
			MasterMsrSet.Sort();

			CurrentMsrSet = new MeasureSet[Fibres.ComplexSize];

			// Separate copies, so that measuring one fibre never overwrites another fibre's items.
			for (int i = 0; i < Fibres.ComplexSize; i++)
			{
				CurrentMsrSet[i] = new MeasureSet();
				CurrentMsrSet[i].Spread(MasterMsrSet, 0f);
				CurrentMsrSet[i].SetDefaults();
			}

			MasterDataCutMsrSet = new MeasureSet();
			MasterDataCutMsrSet.AddItem(MeasureID.StrongExtremumPosition, default(MeasureUnits), 0.0f, false);
			MasterDataCutMsrSet.AddItem(MeasureID.StrongExtremumAbsoluteValue, default(MeasureUnits), 0.0f, false);

			// A non-null list switches StoreInFibres and ProcessSegment into chunk mode; null
			// means accumulating the whole record into fraction 0.
			if (!Chunking.Isolated)
			{
				MsrDataCut = new List<MeasureSetDataCut>();
			}
			else MsrDataCut = null;

			AccumulatedSegmentIndex = 0;
			AccumulatedChunkIndex = 0;

			// Without chunking, the single chunk spans all segments, so exactly one cut is
			// produced once the last segment is processed.
			if (Chunking.Active)
			{
				AccumulatedSegmentMax = Chunking.RequiredSegmentCount;
			}
			else
			{
				// При обычной проработке, равно числу всех обработанных сегментов
				AccumulatedSegmentMax = SegmentCount;
			}

			return true;
		}

		/// <summary>
		/// Each segment is zero-padded to Depth, twice its length, so the inverse FFT of the
		/// spectrum product gives a linear rather than wrap-around correlation. For example, if
		/// GetWindowDepth returns 1024, segments are 512 samples long.
		/// </summary>
		protected override bool InitFFTCoreParameters()
		{
			CorrelationCalcParameters SpecCalcParam = (CorrelationCalcParameters)ActiveParams;

			int CalcWindowWidth = SpecCalcParam.GetWindowWidth(session.Parameters.MasterSamplingFrequency);
			CalcWindowWidth = CalcWindowWidth * 2;

			Depth = SpecCalcParam.GetWindowDepth(CalcWindowWidth);

			SegmentLength = Depth / 2;

			// Segments follow each other without overlap.
			SegmentShift = SegmentLength;

			/*
		 * Дополнительные буферы ресурсов
		 */
			AdditionalSegmentCount = 4;
			AdditionalSegmentLength = Depth;

			/*
		 * Параметры блоков хранения ресурсов устройств отображения
		 */
			FibreResolution = Depth;
			// Index Depth/2 is zero lag in every fibre.
			FibreSplit = (FibreResolution >> 1);
			FibreFractions = 1;

			// Multiplying this by half a frequency gives its FFT bin, since bins are fs/Depth
			// apart.
			OverallDataDensityFactor = (double)FibreResolution * 2.0f / session.Parameters.MasterSamplingFrequency;

			if (CutRangeEnabled)
			{
				// For example, with Depth 1024 at 512 Hz the factor is 4; a band of 8–13 Hz gives
				// CutFrom1 = 16 + 1 = 17, CutTo1 = 26 + 1 = 27, CutFrom2 = 1007 and CutTo2 = 997.
				CutFrom1 = (CommonProc.FloorDown(OverallDataDensityFactor * SpecCalcParam.ActiveBand.From * 0.5)) + 1;
				CutTo1 = (CommonProc.FloorDown(OverallDataDensityFactor * SpecCalcParam.ActiveBand.To * 0.5)) + 1;
				CutFrom2 = Depth - CutFrom1;
				CutTo2 = Depth - CutTo1;
			}

			// Every segment must have exactly SegmentLength samples, because the Prepare loops
			// index the data up to that length.
			SegmentVariableLengthEnabled = false;
			SegmentVariableLengthLastEnabled = false;
			SegmentBrokenEnabled = false;

			return true;
		}

		/// <summary>
		/// For each channel whose data comes from a float segment builder, subtracts the segment
		/// mean and forward-transforms both zero-padded layouts in place. Channels of other kinds
		/// keep the buffers as ClearAdditionalSegments left them.
		/// </summary>
		private unsafe void PrepareHalfFFT()
		{
			unsafe
			{
				sreader.ClearAdditionalSegments();

				float[] Sign = null;
				/*
				 * Вычисление дополнительных сегментов, вдвое длиннее основных
				 * В первом случае данные сегмента идут в начале, а остаток заполняется нулями,
				 * во втором -- нули предшествуют данным сегмента
				 */
				for (int i = 0; i < ProcessWrappersList.Count; i++)
				{
					if (ProcessWrappersList[i].channel_ is ViewCompositeChannel vcc)
					{
						if (sreader.GetSegmentedDataBuilder(vcc.DataSourceID) is SegmentedDataBuilder<float> sdb)
						{
							Sign = sdb.segment_data[vcc.DataIndex];

							float sum = 0;
							for (int d = 0; d < SegmentLength; d++)
							{
								sum += Sign[d];
							}

							// The mean is taken over SegmentLength samples, so the transform sees
							// a zero-mean segment.
							float average_value = sum / SegmentLength;

							int ip = 0;

							for (int d = 0; d < AdditionalSegmentLength; d++)
							{
								// Обработка первого сегмента
								if (d < SegmentLength)
								{
									// ip starts at 0, so the segment occupies indices 0 to
									// SegmentLength-1.
									sdb.additional_segment_data[0][vcc.DataIndex][d] = Sign[ip++] - average_value;
								} else
								{
									sdb.additional_segment_data[0][vcc.DataIndex][d] = 0;
								}
								// The input is real, so the imaginary part is zero before the
								// transform.
								sdb.additional_segment_data[1][vcc.DataIndex][d] = 0;
							}

							fixed (float* psignal = &sdb.additional_segment_data[0][vcc.DataIndex][0])
							fixed (float* psignalI = &sdb.additional_segment_data[1][vcc.DataIndex][0])
							{
								status = ipp.sp.ippsFFTFwd_CToC_32f_I(psignal, psignalI, pfft_struct_C_32f, buff);
							}

							// Restarted so that the segment is copied into indices SegmentLength
							// to AdditionalSegmentLength-1.
							ip = 0;

							for (int d = 0; d < AdditionalSegmentLength; d++)
							{
								// Обработка второго сегмента
								if (d >= SegmentLength)
								{
									sdb.additional_segment_data[2][vcc.DataIndex][d] = Sign[ip++] - average_value;
								} else
								{
									sdb.additional_segment_data[2][vcc.DataIndex][d] = 0;
								}
								sdb.additional_segment_data[3][vcc.DataIndex][d] = 0;
							}

							fixed (float* psignal = &sdb.additional_segment_data[2][vcc.DataIndex][0])
							fixed (float* psignalI = &sdb.additional_segment_data[3][vcc.DataIndex][0])
							{
								status = ipp.sp.ippsFFTFwd_CToC_32f_I(psignal, psignalI, pfft_struct_C_32f, buff);
							}

							if (Cancelled) return;
						}
					}
				}
			}
		}

		/// <summary>
		/// Must run after PrepareHalfFFT, because it reads that method's spectrum buffers. For
		/// every pair with iwn2 &lt;= iwn1, including a channel with itself, it combines the first
		/// channel's data-first spectrum bin by bin with the second channel's data-second spectrum.
		/// It then inverse-transforms the product and stores the resulting lag curve.
		/// </summary>
		private unsafe void PrepareCrossInvertedFFT()
		{
			unsafe
			{
				float[] Sign1, Sign1I, Sign2, Sign2I;

				// Reused across pairs; every bin is rewritten for each pair, so no values carry
				// over.
				float[] cs1 = new float[Depth];
				float[] cs1I = new float[Depth];

				// Перебор первого канала
				for (int iwn1 = 0; iwn1 < ProcessWrappersList.Count; iwn1++)
				{
					if (ProcessWrappersList[iwn1].channel_ is ViewCompositeChannel vcc1)
					{
						if (sreader.GetSegmentedDataBuilder(vcc1.DataSourceID) is SegmentedDataBuilder<float> sdb1)
						{
							Sign1 = sdb1.additional_segment_data[0][vcc1.DataIndex];
							Sign1I = sdb1.additional_segment_data[1][vcc1.DataIndex];

							// Перебор второго канала
							for (int iwn2 = 0; iwn2 <= iwn1; iwn2++)
							{
								if (ProcessWrappersList[iwn2].channel_ is ViewCompositeChannel vcc2)
								{

									if (sreader.GetSegmentedDataBuilder(vcc2.DataSourceID) is SegmentedDataBuilder<float> sdb2)
									{

										Sign2 = sdb2.additional_segment_data[2][vcc2.DataIndex];
										Sign2I = sdb2.additional_segment_data[3][vcc2.DataIndex];

										float vector_dispersion_0 = 0;
										float vector_dispersion_1 = 0;

										for (int k = 0; k < cs1.Length; k++)
										{
											// The kept bins are the band in both spectrum halves.
											// With the example bounds 17, 27, 997 and 1007, bins
											// 17–26 and 998–1007 are kept and the rest become
											// zero.
											if (!CutRangeEnabled || ((k >= CutFrom1 && k < CutTo1) || (k > CutTo2 && k <= CutFrom2)))
											{
												// Energies add up only over the kept bins, so the
												// normalisation matches the band actually used.
												vector_dispersion_0 += Sign1[k] * Sign1[k] + Sign1I[k] * Sign1I[k];
												vector_dispersion_1 += Sign2[k] * Sign2[k] + Sign2I[k] * Sign2I[k];
												
												cs1[k] = CommonProc.Complex_Mul_Real(Sign1[k], Sign2[k], Sign1I[k], Sign2I[k], true);
												cs1I[k] = CommonProc.Complex_Mul_Imag(Sign1[k], Sign2[k], Sign1I[k], Sign2I[k], true);
											}
											else
											{
												cs1[k] = 0;
												cs1I[k] = 0;
											}
										}

										// Zeroing bin 0 removes any remaining constant component.
										// This happens after the energy sums, so bin 0 still
										// counts there whenever it is in the band.
										cs1[0] = 0;
										cs1I[0] = 0;

										fixed (float* psignal = &cs1[0])
										fixed (float* psignalI = &cs1I[0])
										{
											status = ipp.sp.ippsFFTInv_CToC_32f_I(psignal, psignalI, pfft_struct_C_32f, buff);
										}

										// Сохранение в фибру собственно кросскорреляционной функции
										int FibreGolIndex = Fibres.GetFibreIndex(iwn1, iwn2);

										Fibre CurFibre = Fibres[FibreGolIndex];

										// The geometric mean of the two per-bin mean energies; a
										// zero here makes StoreInFibres add nothing for this pair.
										float SCorr = (float)Math.Sqrt(vector_dispersion_0 / Depth * vector_dispersion_1 / Depth);

										// Not straight: StoreInFibres reads this result in reverse
										// index order.
										StoreInFibres(CurFibre, cs1, SCorr, false);
									}
								}
							}


							if (Cancelled) return;
						}
					}
				}
			}
		}

		/// <summary>
		/// When a band is set, installs a band filter of order 640 in the session and reprocesses
		/// the view data, so that the segments read afterwards are filtered. TemporaryFilterActive
		/// tells PostProcessData to remove the filter again. If the coefficients fail, it records
		/// the error and returns false without installing the filter.
		/// </summary>
		public bool InitConvolutionParameters()
		{
			CorrelationCalcParameters specCalcParam = (CorrelationCalcParameters)ActiveParams;

			TemporaryFilterActive = false;

			if (CutRangeEnabled)
			{
				// Создание FIR-фильтра с заданной полосой
				int OrderFIRRange = 640;

				double pHighFrequency = specCalcParam.ActiveBand.From;
				double pLowFrequency = specCalcParam.ActiveBand.To;

				Fir_Spec = new FirSpecification(pHighFrequency, pLowFrequency, OrderFIRRange);

				if (Fir_Spec.RecalculateCoefficients(session.Parameters.MasterSamplingFrequency))
				{
					this.session.Parameters.FirSpec = Fir_Spec;
					this.session.ProcessViewDataShell(true, false);
					TemporaryFilterActive = true;
				}
				else
				{
					ErrorCode = EEG9ErrorCode.FirParametersIncorrect;
					ErrorMessage = Fir_Spec.GetTextDescription(true, true);
					return false;
				}
			}

			// Depth is twice the segment length, so that it holds every lag from -SegmentLength to
			// SegmentLength-1. For example, 500-sample segments give Depth 1000 with zero lag at
			// index 500.
			int CalcWindowWidth = specCalcParam.GetWindowWidth(session.Parameters.MasterSamplingFrequency);

			OrderShift = 0;

			SegmentLength = CalcWindowWidth;

			SegmentShift = SegmentLength;

			Depth = (int)SegmentLength;
			Depth = Depth * 2;
			FibreFractions = 1;

			FibreSplit = (Depth >> 1);
			FibreResolution = Depth;

			SegmentVariableLengthEnabled = false;
			SegmentVariableLengthLastEnabled = false;
			SegmentBrokenEnabled = false;

			return true;
		}

		/// <summary>
		/// Same pair loop as PrepareConvolution, but each signal's mean is removed before the
		/// cross-correlation. The normaliser still uses the sum of squares of the raw samples.
		/// </summary>
		private unsafe void PrepareConvolutionNormalized()
		{
			unsafe
			{
				float[] Sign, Sign1;
				float[] cs;
				float sum0, sum1;

				cs = new float[Depth];

				float orig_mean_value_0 = 0;
				// Allocated with Depth points but filled only up to the segment length; the
				// cross-correlation reads no more than that.
				float[] DataZMean = new float[Depth];

				float orig_mean_value_1 = 0;
				float[] Data1ZMean = new float[Depth];

				for (int wn1 = 0; wn1 < ProcessWrappersList.Count; wn1++)
				{
					if (ProcessWrappersList[wn1].channel_ is ViewCompositeChannel vcc1)
					{
						if (sreader.GetSegmentedDataBuilder(vcc1.DataSourceID) is SegmentedDataBuilder<float> sdb1)
						{
							Sign = sdb1.segment_data[vcc1.DataIndex];

							orig_mean_value_0 = 0;
							sum0 = 0;

							for (int i = 0; i < Sign.Length; i++)
							{
								orig_mean_value_0 += Sign[i] * Sign[i];
								sum0 += Sign[i];
							}

							float avexadd = sum0 / Sign.Length;

							for (int i = 0; i < Sign.Length; i++)
							{
								DataZMean[i] = Sign[i] - avexadd;
							}

							// Перебор каналов до текущего включительно
							for (int wn2 = 0; wn2 <= wn1; wn2++)
							{
								if (ProcessWrappersList[wn2].channel_ is ViewCompositeChannel vcc2)
								{
									if (sreader.GetSegmentedDataBuilder(vcc2.DataSourceID) is SegmentedDataBuilder<float> sdb2)
									{
										Sign1 = sdb2.segment_data[vcc2.DataIndex];

										orig_mean_value_1 = 0;
										sum1 = 0;

										for (int i = 0; i < Sign.Length; i++)
										{
											orig_mean_value_1 += Sign1[i] * Sign1[i];
											sum1 += Sign1[i];
										}

										float avexadd1 = sum1 / Sign1.Length;

										for (int i = 0; i < Sign1.Length; i++)
										{
											Data1ZMean[i] = Sign1[i] - avexadd1;
										}

										fixed (float* psignal = &DataZMean[0])
										fixed (float* psignalI = &Data1ZMean[0])
										fixed (float* x = &cs[0])
										{
											int cmpLng = (int)SegmentLength;
											// The lowest lag is -SegmentLength and Depth lags are
											// produced, so output index SegmentLength is zero lag.
											status = ipp.sp.ippsCrossCorr_32f(psignalI, cmpLng, psignal, cmpLng, x, Depth, -cmpLng);
										}

										int FibreGolIndex = Fibres.GetFibreIndex(wn1, wn2);

										Fibre CurFibre = Fibres[FibreGolIndex];

										float SCorr = (float)Math.Sqrt(orig_mean_value_0 * orig_mean_value_1);

										StoreInFibres(CurFibre, cs, SCorr, true);
									}
								}
							}

							if (Cancelled) return;
						}
					}
				}
			}
		}

		/// <summary>
		/// For each pair with wn2 &lt;= wn1, cross-correlates the raw segments directly and
		/// normalises by the square root of the product of their energies. For a channel with
		/// itself, the zero-lag point is E / sqrt(E·E) = 1 before averaging.
		/// </summary>
		private unsafe void PrepareConvolution()
		{
			unsafe
			{
				float[] Sign, Sign1;
				float[] cs;
				float sum0, sum1;

				cs = new float[Depth];

				for (int wn1 = 0; wn1 < ProcessWrappersList.Count; wn1++)
				{
					if (ProcessWrappersList[wn1].channel_ is ViewCompositeChannel vcc1)
					{
						if (sreader.GetSegmentedDataBuilder(vcc1.DataSourceID) is SegmentedDataBuilder<float> sdb1)
						{
							Sign = sdb1.segment_data[vcc1.DataIndex];

							sum0 = 0;

							for (int i = 0; i < Sign.Length; i++)
							{
								sum0 += Sign[i] * Sign[i];
							}

							for (int wn2 = 0; wn2 <= wn1; wn2++)
							{
								if (ProcessWrappersList[wn2].channel_ is ViewCompositeChannel vcc2)
								{
									if (sreader.GetSegmentedDataBuilder(vcc2.DataSourceID) is SegmentedDataBuilder<float> sdb2)
									{
										Sign1 = sdb2.segment_data[vcc2.DataIndex];

										sum1 = 0;

										for (int i = 0; i < Sign.Length; i++)
										{
											sum1 += Sign1[i] * Sign1[i];
										}

										fixed (float* psignal = &Sign[0]) // сигнал 1, длина = SegmentLength
										fixed (float* psignalI = &Sign1[0]) // сигнал 2, длина = SegmentLength
										fixed (float* x = &cs[0]) // результат корреляции, длина = (2 * SegmentLength)
										{
											int cmpLng = (int)SegmentLength;
											// Lags run from -SegmentLength upward across Depth
											// points, matching FibreSplit = SegmentLength as zero
											// lag.
											status = ipp.sp.ippsCrossCorr_32f(psignal, cmpLng, psignalI, cmpLng, x, Depth, -cmpLng);
										}

										int FibreGolIndex = Fibres.GetFibreIndex(wn1, wn2);

										Fibre CurFibre = Fibres[FibreGolIndex];

										float SCorr = (float)Math.Sqrt(sum0 * sum1);

										StoreInFibres(CurFibre, cs, SCorr, true);
									}
								}
							}

							if (Cancelled) return;
						}
					}
				}
			}
		}

		/// <summary>
		/// Adds one segment's correlation, divided by SCorr, into the fibre. A zero SCorr (all-zero
		/// signal) adds nothing, only clearing fraction 1 at a chunk's first segment, yet it still
		/// counts in the later averaging divisor.
		/// </summary>
		private void StoreInFibres(Fibre fibre, float[] sourcedata, float SCorr, bool Straight)
		{
			if (SCorr != 0)
			{
				int FibreArrLength = fibre.Length;

				int srcdataindex;

				// Straight copies index for index. Otherwise fibre index i takes source index
				// Depth - i; with Depth 1024, fibre 1 takes 1023, fibre 512 takes 512 and fibre
				// 1023 takes 1.
				if (Straight)
				{
					if (MsrDataCut != null)
					{
						for (int i = 0; i < FibreArrLength; i++)
						{
							// At the first segment of a chunk the running sum is overwritten, so
							// the previous chunk's values are dropped without an explicit clear.
							if (AccumulatedSegmentIndex == 0)
							{
								// Первый сегмент фрагмента перезаписывает данные фибры
								fibre.Fractions[1].Data[i] = sourcedata[i] / SCorr;
							}
							else
							{
								// Добавление очередного шага сегмента
								fibre.Fractions[1].Data[i] += sourcedata[i] / SCorr;
							}
						}
					}
					else
					{
						for (int i = 0; i < FibreArrLength; i++)
						{
							// Whole-record mode only ever adds; the division by the segment count
							// happens in PostProcessData.
							fibre.Fractions[0].Data[i] += (float)(sourcedata[i] / SCorr);
						}
					}
				}
				else
				{
					// Обнуление нулевого отсчёта накопительного раздела данных
					fibre.Fractions[1].Data[0] = 0f;

					for (int i = 1; i < FibreArrLength; i++)
					{
						srcdataindex = (int)(Depth - i);

						if (MsrDataCut != null)
						{
							if (AccumulatedSegmentIndex == 0)
							{
								// Первый сегмент фрагмента перезаписывает данные фибры
								fibre.Fractions[1].Data[i] = sourcedata[srcdataindex] / SCorr;
							}
							else
							{
								// Добавление очередного шага сегмента
								fibre.Fractions[1].Data[i] += sourcedata[srcdataindex] / SCorr;
							}
						}
						else
						{
							fibre.Fractions[0].Data[i] += sourcedata[srcdataindex] / SCorr;
						}
					}
				}
			}
			else if (MsrDataCut != null && AccumulatedSegmentIndex == 0)
			{
				// Первый сегмент фрагмента без энергии очищает накопительный раздел
				for (int i = 0; i < fibre.Length; i++)
					fibre.Fractions[1].Data[i] = 0f;
			}
		}


		/// <summary>
		/// Обработка сегмента данных.
		/// </summary>
		/// <param name="interval">Интервал сегмента данных.</param>
		protected override bool ProcessSegment(TickInterval interval)
		{
			// Other calculation modes compute nothing here but still advance the chunk counters.
			switch (((CorrelationCalcParameters)(ActiveParams)).CalculationMode)
			{
				case CorrelationCalculationMode.PowerSpectrum:
					PrepareHalfFFT();
					PrepareCrossInvertedFFT();
					break;

				case CorrelationCalculationMode.Convolution:
					PrepareConvolution();
					break;
			}

			if (Cancelled) return false;

			// Chunk mode: AccumulatedSegmentMax segments are summed into fraction 1, then
			// measured. Trailing segments that do not fill a chunk produce no cut.
			if (MsrDataCut != null)
			{
				if (AccumulatedSegmentIndex == 0)
					AccumulatedSegmentStart = interval.Start;

				AccumulatedSegmentIndex++;

				if (AccumulatedSegmentIndex >= AccumulatedSegmentMax)
				{
					AccumulatedSegmentStop = interval.Stop;

					// Turns the chunk's sum into a mean; with 10 segments per chunk the factor is
					// 0.1.
					float CorrectionFactor = 1 / (float)AccumulatedSegmentMax;
					// Reset before the next segment, so that its StoreInFibres call overwrites
					// fraction 1.
					AccumulatedSegmentIndex = 0;

					// Создать новый и добавить в конец списка
					if (MsrDataCut == null)
						MsrDataCut = new List<MeasureSetDataCut>();

					MeasureSetDataCut msrdatacut = new MeasureSetDataCut(Fibres.ComplexSize);

					foreach (MeasureSet msrset in msrdatacut.Set)
					{
						for (int i = 0; i < msrdatacut.Set.Length; i++)
						{
							msrdatacut.Set[i] = new MeasureSet();
							msrdatacut.Set[i].Spread(MasterDataCutMsrSet, 0f);
							msrdatacut.Set[i].SetDefaults();
						}
					}

					MsrDataCut.Add(msrdatacut);

					// Scales fraction 1 in place, so the copy below already holds averaged values
					// and is measured with factor 1.
					MeasureData(msrdatacut.Set, 1, CorrectionFactor, AccumulatedSegmentStart, AccumulatedSegmentStop);

					// Если это выбранный фрагмент, его результаты переносятся в основной раздел фибр
					if (AccumulatedChunkIndex == Chunking.ChunkIndex)
					{
						for (int i = 0; i < Fibres.ComplexSize; i++)
						{
							for (int k = 0; k < Fibres[i].Length; k++)
							{
								Fibres[i].Fractions[0].Data[k] = Fibres[i].Fractions[1].Data[k];
							}
						}

						MeasureData(CurrentMsrSet, 0, 1.0f, AccumulatedSegmentStart, AccumulatedSegmentStop);
					}

					AccumulatedChunkIndex++;
				}
			}

			// Reports progress once per segment.
			FireProgressMeterCommand(ProgressMeterCommand.Progress, 0, null);

			if (Cancelled) return false;

			if (ShowMessages) Console.WriteLine("SpecCalc. ProcessSegment complete.");
			return true;
		}

		/// <summary>
		/// Обработка результирующих данных. 
		/// </summary>
		public override bool PostProcessData()
		{
			// Removes the band filter installed by InitConvolutionParameters and reprocesses the
			// view data back to unfiltered values.
			if (TemporaryFilterActive)
			{
				session.Parameters.FirSpec = null;
				this.session.ProcessViewDataShell(true, true);
			}

			if (MsrDataCut == null)
			{
				long s0 = SegmentTickTotalStart;
				long s1 = SegmentTickTotalStop;

				// For example, 20 segments give a factor of 0.05 on the summed fraction 0.
				float CorrectionFactor = 1.0f / (float)WindowsCount;

				MeasureData(CurrentMsrSet, 0, CorrectionFactor, s0, s1);
			}

			// Needs at least two cuts. It averages each fibre's strong-extremum value and position
			// over all cuts and appends the result as one more cut marked Averaged; for example,
			// positions of 40 and 60 ms give 50 ms.
			if ((ActiveParams as CorrelationCalcParameters).AverageDataCutEnabled)
			{
				if (MsrDataCut != null)
				{
					float Count = (float)MsrDataCut.Count;
					
					if (Count > 1)
					{
						MeasureSetDataCut msrcomplexres = new MeasureSetDataCut(Fibres.ComplexSize);

						for (int i = 0; i < msrcomplexres.Set.Length; i++)
						{
							msrcomplexres.Set[i] = new MeasureSet();
							msrcomplexres.Set[i].Spread(MasterDataCutMsrSet, 0f);
							msrcomplexres.Set[i].SetDefaults();
							msrcomplexres.Set[i].Averaged = true;
						}

						// Начало интервала расчета
						msrcomplexres.Set[0].TickStart = MsrDataCut[0].Set[0].TickStart;

						// Конец интервала расчета
						msrcomplexres.Set[0].TickStop = MsrDataCut[MsrDataCut.Count - 1].Set[0].TickStop;

						for (int k = 0; k < Fibres.ComplexSize; k++)
						{
							float strongextremumvalue = 0;
							float strongextremumpos = 0;

							for (int i = 0; i < MsrDataCut.Count; i++)
							{
								foreach (MeasureItem Item in this.MsrDataCut[i].Set[k].items)
								{
									switch (Item.ID)
									{
										case MeasureID.StrongExtremumAbsoluteValue:
											strongextremumvalue += Item.Value;
											break;

										case MeasureID.StrongExtremumPosition:
											strongextremumpos += Item.Value;
											break;
									}
								}
							}

							foreach (MeasureItem Item in msrcomplexres.Set[k].items)
							{
								switch (Item.ID)
								{
									case MeasureID.StrongExtremumAbsoluteValue:
										Item.Value = strongextremumvalue / Count;
										break;

									case MeasureID.StrongExtremumPosition:
										Item.Value = strongextremumpos / Count;
										break;
								}
							}
						}

						// Записываем как любую другую запись в конец списка
						MsrDataCut.Add(msrcomplexres);
					}
				}
			}
			return true;
		}

		/// <summary>
		/// Scales the given fraction of every fibre in place by fCorrectionFactor, then fills
		/// MsrSet. Positions are lags relative to FibreSplit, divided by the data density. Example:
		/// index 612, split 512, density 0.5 (500 Hz) gives lag 200 ms.
		/// </summary>
		private void MeasureData(MeasureSet[] MsrSet, int FibreFraction, float fCorrectionFactor, long Start, long Stop)
		{
			Fibre CurFibre;
			double MinValue;
			double MaxValue;
			int nMaxPos, nMinPos;

			// Zero lag, used as the origin of every position.
			int SplitPos = FibreSplit;

			double ArrayDataDensity = this.OverallDataDensityFactor;

			int FibreArrLength;

			// Вычисление измерений по каждой из фибр
			for (int i = 0; i < Fibres.ComplexSize; i++)
			{
				CurFibre = Fibres[i];

				MinValue = double.MaxValue;
				MaxValue = double.MinValue;

				nMinPos = -1;
				nMaxPos = -1;

				MsrSet[i].TickStart = Start;
				MsrSet[i].TickStop = Stop;

				FibreArrLength = CurFibre.Fractions[FibreFraction].Data.Length;

				double[] p_buf = new double[FibreArrLength];

				for (int nCounter = 0; nCounter < CurFibre.Length; nCounter++)
				{
					// Нормировка результатов расчёта
					CurFibre.Fractions[FibreFraction].Data[nCounter] = CurFibre.Fractions[FibreFraction].Data[nCounter] * fCorrectionFactor;

					p_buf[nCounter] = CurFibre.Fractions[FibreFraction].Data[nCounter];

					#region Вычисление экстремумов

					// Strict comparisons keep the first index when values tie.
					if (p_buf[nCounter] < MinValue)
					{
						MinValue = p_buf[nCounter];
						nMinPos = nCounter;
					}

					if (p_buf[nCounter] > MaxValue)
					{
						MaxValue = p_buf[nCounter];
						nMaxPos = nCounter;
					}

					#endregion
				}

				int FirstMaximumPos = -1, FirstMinimumPos = -1, NearestExtremumPos = -1;

				foreach (MeasureItem Item in MsrSet[i].items)
				{
					switch (Item.ID)
					{
						case MeasureID.MinimumValue:
							Item.Value = (float)MinValue;
							break;

						case MeasureID.MaximumValue:
							Item.Value = (float)MaxValue;
							break;

						case MeasureID.CentralValue:
							// The value at zero lag.
							Item.Value = (float)p_buf[SplitPos];
							break;

						case MeasureID.FirstMaximumPosition:
							FirstMaximumPos = CommonProc.GetExtremumPosition(p_buf, +1, SplitPos, 0);
							Item.Value = (float)((FirstMaximumPos - SplitPos) / ArrayDataDensity);
							break;

						case MeasureID.FirstMinimumPosition:
							FirstMinimumPos = CommonProc.GetExtremumPosition(p_buf, -1, SplitPos, 0);
							Item.Value = (float)((FirstMinimumPos - SplitPos) / ArrayDataDensity);
							break;

						// Uses the position found by an earlier item in the same set; if that item
						// comes later or is absent, the position is still -1 and the value is 0.
						case MeasureID.FirstMinimumValue:
							if (FirstMinimumPos >= 0 && FirstMinimumPos < FibreArrLength)
							{
								Item.Value = (float)p_buf[FirstMinimumPos];
							}
							else
							{
								Item.Value = 0;
							}
							break;

						case MeasureID.FirstMaximumValue:
							if (FirstMaximumPos >= 0 && FirstMaximumPos < FibreArrLength)
							{
								Item.Value = (float)p_buf[FirstMaximumPos];
							}
							else
							{
								Item.Value = 0;
							}
							break;

						case MeasureID.NearestExtremumPosition:
							NearestExtremumPos = CommonProc.GetNearestExtremumPosition(p_buf, SplitPos, 0);
							Item.Value = (float)((NearestExtremumPos - SplitPos) / ArrayDataDensity);
							break;

						case MeasureID.NearestExtremumAbsoluteValue:
							if (NearestExtremumPos >= 0 && NearestExtremumPos < FibreArrLength)
							{
								Item.Value = (float)Math.Abs(p_buf[NearestExtremumPos]);
							}
							else
							{
								Item.Value = 0;
							}
							break;

						case MeasureID.StrongExtremumAbsoluteValue:
							// When both extremes have equal magnitude, the minimum wins.
							if (Math.Abs(MaxValue) > Math.Abs(MinValue))
								Item.Value = (float)Math.Abs(MaxValue);
							else
								Item.Value = (float)(Math.Abs(MinValue));
							break;

						case MeasureID.StrongExtremumPosition:
							Item.Value = 0;
							if (Math.Abs(MaxValue) > Math.Abs(MinValue))
							{
								if (nMaxPos >= 0 && nMaxPos < FibreArrLength)
								{
									Item.Value = (float)((nMaxPos - SplitPos) / ArrayDataDensity);
								}
							}
							else if (nMinPos >= 0 && nMinPos < FibreArrLength)
							{
								Item.Value = (float)((nMinPos - SplitPos) / ArrayDataDensity);
							}
							break;

						#region Поля, которые не вычисляются

						case MeasureID.MaximumPositiveValueAmplitudeOfFirstComponent:
							Item.Value = 0;
							break;

						case MeasureID.MinimumNegativeValueAmplitudeOfFirstComponent:
							Item.Value = 0;
							break;

						case MeasureID.AmplitudeOfFirstSpontaneousOscillation:
							Item.Value = 0;
							break;

						case MeasureID.SecondMaximumAmplitude:
							Item.Value = 0;
							break;

						#endregion
					}
				}
			}
		}
	}
}
