/*
 * Computes an amplitude-integrated EEG trend from shredder portions. Each portion of each lane is
 * decimated to a target rate, band-pass filtered by a FIR and passed through an envelope detector,
 * and the lane keeps the envelope's min and max. For each recalculated bank this shard owns, the
 * lane values of its valid channels are then averaged into one element, which is added at an
 * offset moved back by the FIR and envelope delays. PreProcessData must run first: it picks the
 * target rate, builds the filters, and only then builds the per-channel state, whose sizes come
 * from the filter. In modifications 8 and 9 a portion is one sample, and elements carry delayed
 * input, filtered and envelope samples instead of min and max.
 */
using System.Collections.Generic;
using System;
using Ralvidor.Essentials;
using Ralvidor.Parameters;
using Ralvidor.ObsaNor;
using Ralvidor.CommonData;
using Ralvidor.Processing.Advanced.OmniFiltering;

namespace Ralvidor.Processing
{
	public class TrendShardAEEG:TrendShardShredder
	{
		public static bool DebugMode=false;

		/// <summary>
		/// Chosen by TrendParams.EnvMode in SetCalculationParameters; passed to filter creation,
		/// and its text starts the bank description.
		/// </summary>
		EnvelopeSpecification Envelope_Spec=null;

		/// <summary>
		/// True for trend modifications 8 and 9. It switches the portion length to one sample,
		/// DataSize to 4, and the per-lane output to the delayed signal samples.
		/// </summary>
		bool AlgorithmDebugMode = true;

		/// <summary>
		/// Set when FIRMode is ServiceItem; CreateFiltering then requires an "aeeg" FIR
		/// specification for the target rate.
		/// </summary>
		bool ParksMcClellanEnabled = true;

		string calcDesc;

		OmniFilteringAEEG flt;

		/// <summary>
		/// Floats per bank element: 2 (min, max) normally, 4 in algorithm debug mode. It is copied
		/// to ResultDataPortionLength.
		/// </summary>
		int DataSize = 2;

		/// <summary>
		/// Overwritten from TrendCalc.SamplingFrequency in PreProcessData, which also derives the
		/// target rate of 250 or 256 from it.
		/// </summary>
		public int SourceSamplingFrequency = 500;

		public int TargetSamplingFrequency = 250;

		/// <summary>
		/// Per-channel filter state carried from one portion to the next: FIR delay line, envelope
		/// history and, for debug output, two draw-delay buffers. One instance exists per wrapper,
		/// found by Wrapper.ProcessorIndex.
		/// </summary>
		class ChannelDetectParams
		{
			public double[] envhistory;

			public double[] firdelayline;


			public class SignalDrawDelayBuffer
			{
				private double[] DrawDelayLine;
				private int DrawDelayLinePointer;

				public SignalDrawDelayBuffer(int Length)
				{
					DrawDelayLine=new double[Length];
					DrawDelayLinePointer=0;
				}

				/// <summary>
				/// Only rewinds the pointer; values already stored stay in the array.
				/// </summary>
				public void Reset()
				{
					DrawDelayLinePointer=0;
				}

				/// <summary>
				/// Writes Value at pointer mod length, then reads slot (pointer − DelayOffset) mod
				/// length. Example: length 4, delay 2, pointer 5 writes slot 1 and reads slot 3,
				/// the value written two calls earlier. While the pointer is below DelayOffset the
				/// remainder is negative and slot 0 is read instead.
				/// </summary>
				public double GetDrawDelayedValue(int DelayOffset,double Value)
				{
					int i=DrawDelayLinePointer % DrawDelayLine.Length;

					DrawDelayLine[i]=Value;

					i=(DrawDelayLinePointer-DelayOffset) % DrawDelayLine.Length;

					if (i<0)
					{
						i=0;
					}

					DrawDelayLinePointer++;
					return DrawDelayLine[i];
				}
			}


			public SignalDrawDelayBuffer drawDelayFIR {get; private set;}
			 
			public SignalDrawDelayBuffer drawDelayEnv {get; private set;}
			 
			

			public ChannelDetectParams()
			{
			}

			/// <summary>
			/// A draw-delay buffer is created only for a positive delay, otherwise its property is
			/// null. Both histories start as new zero-filled arrays.
			/// </summary>
			public void CreateDelayLine(int FirDrawDelay,int EnvDrawDelay,int FirHistoryLength,int EnvHistoryLength)
			{
				if (FirDrawDelay>0)
				{
					this.drawDelayFIR=new SignalDrawDelayBuffer(FirDrawDelay);
				}
				else
				{
					this.drawDelayFIR=null;
				}

				if (EnvDrawDelay>0)
				{
					this.drawDelayEnv=new SignalDrawDelayBuffer(EnvDrawDelay);
				}
				else
				{
					this.drawDelayEnv=null;
				}

				firdelayline=new double[FirHistoryLength];
				envhistory=new double[EnvHistoryLength];

			}



		}	

		/// <summary>
		/// Built by CreateChannelDetectArray; null when there are no wrappers, which makes
		/// ProcessShredderPortions return false.
		/// </summary>
		List<ChannelDetectParams> ChDetectList = null;

		/// <summary>
		/// Delays in samples: half the FIR order and a fixed 10 for the envelope. Both are
		/// subtracted from each portion offset so the elements line up with the input.
		/// </summary>
		int FIRDrawDelay = 0;
		int ENVDrawDelay = 0;


		public TrendShardAEEG(TrendShardArrayCalculator TrendCalc,TrendKind Kind):base(TrendCalc,Kind)
		{
		}

		public override void Destroy()
		{
			base.Destroy();

			if (flt!=null)
			{
				this.flt.DestroyAllFilters();
			}

			if (ChDetectList!=null)
			{
				ChDetectList.Clear();
			}
		}

		/// <summary>
		/// Portion length is ShredderPortionMilliseconds converted to ticks at the calculator rate,
		/// or one tick in debug mode. With one portion per step and a shift equal to the length,
		/// portions follow each other without overlap.
		/// </summary>
		public override void SetCalculationParameters(TrendCalculationParameters CalcParams)
		{
			TrendAEEGCalculationParameters TrendParams=CalcParams as TrendAEEGCalculationParameters;

			Envelope_Spec=TrendParams.GetEnvelope(TrendParams.EnvMode);

			if (TrendParams!=null)
			{
				AlgorithmDebugMode=false;
				if (trendKind.Modification==8 || trendKind.Modification==9)
				{
					AlgorithmDebugMode=true;
				}

				if (!AlgorithmDebugMode)
				{
					this.PortionLength=TrendParams.GetTicks(TrendParams.ShredderPortionMilliseconds,this.TrendCalc.SamplingFrequency);
				}
				else
				{
					this.PortionLength=1;
				}

				ParksMcClellanEnabled=(TrendParams.FIRMode==FirProfileSelectionMode.ServiceItem);

			}

			PortionCount=1;
			PortionShift=PortionLength;


			if (AlgorithmDebugMode)
			{
				DataSize=4;
			}


			ResultDataPortionLength=DataSize;


			if (PortionLength==1)
			{
				this.calcDesc=String.Format("{0};  Interval=1",Envelope_Spec.ToString());
			}
			else
			{
				this.calcDesc=String.Format("{0};  Interval=[{1}]{2:G}sec",Envelope_Spec.ToString(),PortionLength,TrendParams.ShredderPortionMilliseconds/1000);
			}
		}

		/// <summary>
		/// Fails when there are no wrappers or no filter. Per-channel FIR history covers two
		/// seconds at the target rate (500 samples at 250 Hz), and the debug buffers are twice
		/// their delays. ProcessorIndex is assigned in list order, so each lane finds its own
		/// state.
		/// </summary>
		private bool CreateChannelDetectArray()
		{
			int n=this.ShredderWrapperList.Count;

			if (n>0)
			{
				this.ChDetectList=new List<ChannelDetectParams>(n);
			}
			else
			{
				this.ChDetectList=null;
				return false;
			}

			int FirSz=0;

			if (this.flt!=null)
			{
				FirSz=this.flt.GetFIROrder();
			}
			else
			{
				return false;
			}

			this.FIRDrawDelay=FirSz/2;
			this.ENVDrawDelay=10;

			int FirLen=TargetSamplingFrequency*2;
			int EnvLen=this.flt.GetEnvelopeHistoryLength();

			int ProcessorIndex=0;


			foreach (Wrapper wr in this.ShredderWrapperList)
			{
				ChannelDetectParams Ch=new ChannelDetectParams();

				Ch.CreateDelayLine(FIRDrawDelay*2,ENVDrawDelay*2,FirLen,EnvLen);
				ChDetectList.Add(Ch);
				wr.ProcessorIndex=ProcessorIndex;
				ProcessorIndex++;
			}

			return true;
		}

		/// <summary>
		/// Looks for a bank this shard owns, then for one adopted from the old banks, which is
		/// already set up by that lookup. A new bank of DataSize floats is created only when the
		/// layout requires recalculation.
		/// </summary>
		public override void UpdateBanks(TrendSlotLayout SlotLayout,List<Wrapper> WrappersList)
		{
			if (TrendCalc.Banks==null)
			{
				return;
			}


			DataBankTracedElements bank = this.GetExistingDataBank(SlotLayout, WrappersList) as DataBankTracedElements;

			if (bank==null)
			{
				bank=this.GetExistingFromOldDataBanks(SlotLayout.Kind, SlotLayout, WrappersList) as DataBankTracedElements;
			}



			if (bank==null)
			{
				if (SlotLayout.RequiresRecalculation)
				{
					int DataLen=DataSize;

					bank=new DataBankElements<DataElementArray>(SlotLayout.Kind);
					bank.SetArrayLength(DataLen);
					TrendCalc.Banks.AddValueBank(bank);
				}

				if (bank!=null)
				{
					this.SetupDataBank(SlotLayout,bank,WrappersList);
				}
			}
		}


		/// <summary>
		/// A new filter object is made on each call. The FIR specification is looked up only in
		/// Parks-McClellan mode; on failure PreProcessData reads flt.Fir_Spec to choose the error
		/// code.
		/// </summary>
		public bool CreateFiltering()
		{
			this.flt=new OmniFilteringAEEG();

			FirSpecification AeegFir=null;

			if (ParksMcClellanEnabled)
			{
				AeegFir=(TrendCalc.ActiveParams as TrendArrayCalcParameters).ConfigPars.FirSpecList.GetServiceItem("aeeg",TargetSamplingFrequency);
				if (AeegFir==null)
				{
					return false;
				}
			}

			return this.flt.CreateAllFilters(TargetSamplingFrequency,AeegFir,Envelope_Spec);
		}



		/// <summary>
		/// Order matters: rate selection, filters, then channel state sized from the filter, then
		/// bank descriptions.
		/// </summary>
		protected override bool PreProcessData()
		{
			if (!base.PreProcessData())
			{
				return false;
			}

			string fltDesc = null;
			SourceSamplingFrequency = TrendCalc.SamplingFrequency;

			// For example 1000 Hz gives target 250 and a decimation step of 4, and 512 Hz gives
			// 256 with step 2. Any other rate is a parameter error.
			switch (SourceSamplingFrequency)
			{
				case 250:
					this.TargetSamplingFrequency=250;
					break;
				case 256:
				case 512:
					this.TargetSamplingFrequency=256;
					break;
				case 500:
				case 1000:
				case 2000:
					this.TargetSamplingFrequency=250;
					break;

				default:
					bankErrorCode=DataBankErrorCode.CalculationParametersError;
					break;
			}

			if (bankErrorCode!=DataBankErrorCode.NoError)
			{
				return false;
			}

			if (!CreateFiltering())
			{
				if (flt.Fir_Spec==null)
				{
					bankErrorCode=DataBankErrorCode.FIRSpecNotFound;
				}
				else
				{
					bankErrorCode=DataBankErrorCode.FIRFactoryError;
				}

				return false;
			}


			if (!CreateChannelDetectArray())
			{
				bankErrorCode=DataBankErrorCode.Unexpected;
				return false;
			}


			// "Parks" when the FIR specification's service ID is "aeeg" in any letter case,
			// otherwise "Std". The description holds the bank hash as 8 hex digits, the filter tag
			// and calcDesc.
			fltDesc = "Std";
			if (flt!=null && flt.Fir_Spec!=null && flt.Fir_Spec.Parameters.ServiceID!=null && flt.Fir_Spec.Parameters.ServiceID.ToLower()=="aeeg")
			{
				fltDesc = "Parks";
			}

			foreach (DataBankGeneric b in TrendCalc.Banks)
			{
				if (b.Recalculated && Belongs(b))
				{
					b.Description = String.Format("#{0:X8}; F={1}; {2}",b.GetHashCode(),fltDesc,calcDesc);
				}
			}

			return (bankErrorCode==DataBankErrorCode.NoError);
		}



		/// <summary>
		/// Returns true when any added element's tracer check returned true.
		/// </summary>
		protected override bool ProcessShredderPortions(List<ShredderDataBlockBounds> slist)
		{
			bool RequiresProcessing=false;

			if (ChDetectList==null)
			{
				return false;
			}

			if (flt==null)
			{
				return false;
			}

			for (int k=0;k<slist.Count;k+=this.PortionCount)
			{

				long Offset=slist[k].Offset;
				

				foreach (ShredderLane wr in this.shredder.Lanes)
				{
					ShredderDataBlock datablk=shredder.GetDataBlock(wr,slist[k],this.PortionLength);

					int dataLen=(int)slist[k].Length;
					
					Wrapper WrLin=wr.WrapperLink;

					if (WrLin.ProcessorIndex>=0 && WrLin.ProcessorIndex<=this.ChDetectList.Count)
					{
						
						ChannelDetectParams ChDetect=this.ChDetectList[WrLin.ProcessorIndex];

						// The length is clamped to the portion length, the block's data and the
						// bound's length, whichever is smallest.
						int FirBankLength=(int)(this.PortionLength);

						if (FirBankLength>datablk.ResultData.Length)
						{
							FirBankLength=datablk.ResultData.Length;
						}

						if (FirBankLength>dataLen)
						{
							FirBankLength=dataLen;
						}

						int TargetBankLength=FirBankLength;
						
						double [] FirProcessingBank=null;

						if (SourceSamplingFrequency!=TargetSamplingFrequency) 
						{
							int Step=SourceSamplingFrequency/TargetSamplingFrequency;

							// Decimation keeps every Step-th sample without prior low-pass
							// filtering; a remainder is dropped unless no sample would be left,
							// e.g. 7 samples with Step 2 give 3.
							TargetBankLength=FirBankLength/Step;
							if (TargetBankLength==0 && FirBankLength>0)
							{
								TargetBankLength=1;
							}
							
							FirProcessingBank=new double[TargetBankLength];
							int j=0;
							for (int i=0;i<TargetBankLength;i++)
							{
								FirProcessingBank[i]=datablk.ResultData[j];
								j=j+Step;
							}
						}
						else
						{
							// The FIR and envelope steps work on this copy, and its values are
							// read afterwards as the envelope.
							FirProcessingBank=new double[TargetBankLength];

							for (int i=0;i<TargetBankLength;i++)
							{
								FirProcessingBank[i]=datablk.ResultData[i];
							}

						}

						if (!this.AlgorithmDebugMode)
						{
							try
							{

								// FIR first, then envelope on the filtered signal, both in place.
								// Their per-channel histories make consecutive portions continue
								// one filtered stream.
								this.flt.ProcessDataFIR(FirProcessingBank,ChDetect.firdelayline,0,TargetBankLength);
								this.flt.Envelope.ProcessData(FirProcessingBank,ChDetect.envhistory,0,TargetBankLength);

								double max=Math.Max(FirProcessingBank[0],0);
								double min=Math.Max(FirProcessingBank[0],0);

								List<double> bankSorted=new List<double>();

								for (int i=0;i<FirProcessingBank.Length;i++)
								{
									double x=FirProcessingBank[i];

									// Negative envelope values are clamped to zero before the min
									// and max. min and max start from the clamped first sample.
									if (x<0)
									{
										x=0;
									}

									if (x<min)
									{
										min=x;
									}

									if (x>max)
									{
										max=x;
									}

									if (!Double.IsNaN(x))
									{
										bankSorted.Add(x);
									}
								}

								bankSorted.Sort();

								// The lane holds this channel's min and max; the channel values
								// are averaged into the bank elements below.
								wr.rdata[0]=(float)min;
								wr.rdata[1]=(float)max;

							}
							catch (Exception)
							{
								// A failed lane is marked, and left out of the bank's values below.
								wr.rdata[0]=float.NaN;
								wr.rdata[1]=float.NaN;
							}
						}
						else
						{
							//	отладка алгоритма, детектор AEEG не влияет на остальную обработку

							// bandpass
							double outValue=ChDetect.drawDelayFIR.GetDrawDelayedValue(this.FIRDrawDelay+this.ENVDrawDelay,FirProcessingBank[0]);
							wr.rdata[0]=(float)outValue;

							//  FIR and enveloping
							this.flt.ProcessDataFIR(FirProcessingBank,ChDetect.firdelayline,0,TargetBankLength);

							if (ChDetect.drawDelayEnv!=null)
							{
								outValue=ChDetect.drawDelayEnv.GetDrawDelayedValue(this.ENVDrawDelay,FirProcessingBank[0]);
							}
							else
							{
								outValue=FirProcessingBank[0];
							}

							// Modification 9 keeps the signed filtered value; modification 8 keeps
							// its magnitude.
							if (trendKind.Modification==9)
							{
								wr.rdata[1]=(float)outValue;
							}
							else
							{
								wr.rdata[1]=(float)Math.Abs(outValue);
							}

							//	detector black box
							this.flt.Envelope.ProcessData(FirProcessingBank,ChDetect.envhistory,0,TargetBankLength);
							
							wr.rdata[2]=(float)FirProcessingBank[0];
						}
					}
				}
			

				// Any exception while filling banks ends this portion's bank pass, and the loop
				// moves to the next portion.
				try
				{
					foreach (DataBankGeneric b in this.TrendCalc.Banks)
					{
						if (b.Recalculated && Belongs(b))
						{
							DataBankTracedElements bank=b as DataBankTracedElements;

							if (bank!=null)
							{
								DataElementArray element=bank.CreateDataElement() as DataElementArray;

								if (element!=null)
								{
									if (b.ProcessWrappersList!=null)
									{
										// Example: two valid lanes with minima 3 and 5 give an
										// element minimum of 4.
										float[] cumulativeData = new float[ResultDataPortionLength];
										int CumulativeChannelCount = 0;

										foreach (Wrapper wr in b.ProcessWrappersList)
										{
											if (wr.RequiredChannelValid)
											{
												ShredderLane lane=this.shredder.GetLane(wr.ProcessorIndex);

												if (lane!=null && !float.IsNaN(lane.rdata[0]))
												{
													for (int j=0;j<this.ResultDataPortionLength;j++)
													{
														cumulativeData[j]+=lane.rdata[j];
													}
													
													++CumulativeChannelCount;
												}
											}
										}

										// Values are averaged over the valid channels; with no
										// valid channel the element keeps its initial values.
										if (CumulativeChannelCount>0)
										{
											for (int j=0;j<element.Values.Length;j++)
											{
												element.Values[j]=cumulativeData[j]/CumulativeChannelCount;
											}
										}
									}

									// Example: offset 100, FIR order 64 gives 100 − 32 − 10 = 58.
									// Offsets below zero are clamped to 0.
									long CompensatedOffset = Offset-FIRDrawDelay-ENVDrawDelay;
									if (CompensatedOffset<0)
									{
										CompensatedOffset=0;
									}

									if (CompensatedOffset>=0 && AddDataElement(bank,element,CompensatedOffset,UpdateStatsMode.NoUpdate))
									{
										RequiresProcessing=true;
									}
								
								}
							}
						}
					}
				}
				catch (Exception)
				{
				}
			}
	
			return RequiresProcessing;
		}

		/// <summary>
		/// Nothing is left to finish after the portions.
		/// </summary>
		protected override bool PostProcessData()
		{
			return true;
		}
	
	}



}
