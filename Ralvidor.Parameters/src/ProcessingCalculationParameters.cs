/*
 * Collects the parameter blocks for each calculation type, the processing-type usage list and the
 * interval preferences. Validate makes every block exist and be validated, resetting all blocks to
 * defaults when ForceReset is set. It also rebuilds the processing-type list unless that list
 * starts with Measurement. SortProcessingTypes moves heavily used types forward, and
 * GetTrendCalculationParameters links the trend block to the biofeedback block before handing it
 * out. Clone relies on Validate having filled every block.
 */
namespace Ralvidor.Parameters
{
	using System;
	using System.Collections.Generic;
	using System.Xml.Serialization;

	using Ralvidor.CommonData;

	public class ProcessingCalculationParameters : IParametersBase, ICloneable
	{
		[XmlElement("Artifacts")]
		public ArtifactDetectionParameters ArtDetect;

		[XmlElement("Spikes")]
		public SpikeDetectionParameters SpikeDetect;

		[XmlElement("ICA")]
		public IcaParameters IcaCalc;

		[XmlElement("Spectrum")]
		public SpectrumCalcParameters SpectrumCalc;

		[XmlElement("Coherence")]
		public CoherenceCalcParameters CoherenceCalc;

		[XmlElement("Correlation")]
		public CorrelationCalcParameters CorrelationCalc;

		[XmlElement("Indices")]
		public IndicesCalcParameters IndicesCalc;

		[XmlElement("AmpMapping")]
		public AmpMappingCalcParameters AmpMappingCalc;
		
		[XmlElement("Maps")]
		public MapCalcParameters MapCalc;

		[XmlElement("Measure")]
		public MeasureCalcParameters MeasureCalc;

		[XmlElement("Combine")]
		public CombineCalcParameters CombineCalc;

		[XmlElement("ExtEvent")]
		public ExternalEventDetectorParameters ExtEventPar;

		[XmlElement("Trends")]
		public TrendArrayCalcParameters TrendPar;

		[XmlElement("BioFeedback")]
		public BioFeedbackCalcParameters BioFeedbackPar;

		/// <summary>
		/// Changes the stored TrendPar in place and returns it rather than a copy, so PublishMode
		/// stays set for later callers. Returns null when TrendPar is null, as it is before
		/// Validate.
		/// </summary>
		public TrendArrayCalcParameters GetTrendCalculationParameters(bool PublishMode)
		{
			if(TrendPar != null)
			{
				// Trend parameters share the same BioFeedbackPar instance instead of a copy.
				TrendPar.BioFeedPars = this.BioFeedbackPar;
				TrendPar.PublishMode = PublishMode;
			}
			return TrendPar;
		}

		[XmlElement("ActiveProcType")]
		public ProcessingType ActiveProcessingType = ProcessingType.Measurement;

		[XmlElement("ProcessType")]
		public List<ProcessingTypeValue> ProcessingTypeList;
		
		[XmlAttribute("LastProcToFirst")]
		public bool MoveLastProcessingTypeToFirst = true;
		/// <summary>
		/// Margin by which a later entry's use count must exceed the earlier one's before
		/// SortProcessingTypes swaps them.
		/// </summary>
		private const int ProcUseCountDiff = 3;

		/// <summary>
		/// This is not a full sort: for each position i it swaps in any later entry whose UseCount
		/// is more than ProcUseCountDiff above the current one. Counts [2, 6, 10] become [6, 2, 10]
		/// then [10, 2, 6] at i = 0, then [10, 6, 2] at i = 1, returning true. Counts [2, 5] stay
		/// put because 5 is not above 2 + 3. If this moves a type other than Measurement to index
		/// 0, the next Validate rebuilds the list with fresh entries.
		/// </summary>
		public bool SortProcessingTypes()
		{
			bool Changed = false;
			if (this.ProcessingTypeList != null)
			{
				for (int i = 0; i < this.ProcessingTypeList.Count; i++)
				{
					for (int j = i + 1; j < this.ProcessingTypeList.Count; j++)
					{
						if (this.ProcessingTypeList[j].UseCount > this.ProcessingTypeList[i].UseCount + ProcUseCountDiff)
						{
							ProcessingTypeValue Buf = this.ProcessingTypeList[j];
							this.ProcessingTypeList[j] = this.ProcessingTypeList[i];
							this.ProcessingTypeList[i] = Buf;
							Changed = true;
						}
					}
				}
			}
			return Changed;
		}

		[XmlElement("IntervalPrefs")]
		public IntervalPreferences IntervalPrefs;
		
		/// <summary>
		/// ref lets a null or reset block be replaced in the owning field. Validate then runs on
		/// every block, new or loaded, after any defaults are applied.
		/// </summary>
		public void Check<T>(ref T Pars, bool ForceReset) where T : CalcParametersBase, new ()
		{
			if(Pars == null || ForceReset)
			{
				Pars = new T();
				Pars.SetDefaults();
			}
			Pars.Validate();
		}

		/// <summary>
		/// Every calculation block is non-null after this, which Clone depends on.
		/// </summary>
		void IParametersBase.Validate(bool ForceReset)
		{
			this.Check(ref this.ArtDetect, ForceReset);
			this.Check(ref this.SpikeDetect, ForceReset);
			this.Check(ref this.IcaCalc, ForceReset);
			this.Check(ref this.SpectrumCalc, ForceReset);

			this.Check(ref this.IndicesCalc, ForceReset);

			this.Check(ref this.CorrelationCalc, ForceReset);
			this.Check(ref this.CoherenceCalc, ForceReset);
			this.Check(ref this.AmpMappingCalc, ForceReset);
			this.Check(ref this.MeasureCalc, ForceReset);
			this.Check(ref this.CombineCalc, ForceReset);
			this.Check(ref this.MapCalc, ForceReset);
			this.Check(ref this.ExtEventPar, ForceReset);
			this.Check(ref this.TrendPar, ForceReset);

			this.Check(ref this.BioFeedbackPar, ForceReset);

			if (this.IntervalPrefs == null)
			{
				this.IntervalPrefs = new IntervalPreferences();
			}

			//	Заполняем список типов обработки, если он не заполнен, или заполнен появлением Measurement
			bool AddProcTypeList = true;
			// A rebuild happens for a null or empty list, or for any list whose first entry is not
			// Measurement. For example, [Spectrum, Measurement] becomes the six defaults and loses
			// its stored use counts.
			if (this.ProcessingTypeList != null && this.ProcessingTypeList.Count > 0 && this.ProcessingTypeList[0].ProcType == ProcessingType.Measurement)
			{
				AddProcTypeList = false;	//	To reset after change in default order
			}

			if (AddProcTypeList)
			{
				this.ProcessingTypeList = new List<ProcessingTypeValue>();
				this.ProcessingTypeList.Add(new ProcessingTypeValue(ProcessingType.Measurement));
				this.ProcessingTypeList.Add(new ProcessingTypeValue(ProcessingType.Spectrum));
				this.ProcessingTypeList.Add(new ProcessingTypeValue(ProcessingType.ERP));
				this.ProcessingTypeList.Add(new ProcessingTypeValue(ProcessingType.ERQ));
				this.ProcessingTypeList.Add(new ProcessingTypeValue(ProcessingType.Window_10s));
				this.ProcessingTypeList.Add(new ProcessingTypeValue(ProcessingType.Video));
			}
		}

		/// <summary>
		/// Each calculation block is cloned without a null check, so Validate must have run first
		/// to fill them. IntervalPrefs may be null and stays null in the copy. ProcessingTypeList
		/// and its entries are copied for the clone.
		/// </summary>
		public object Clone()
		{
			ProcessingCalculationParameters ret = (ProcessingCalculationParameters)this.MemberwiseClone();

			ret.ArtDetect = (ArtifactDetectionParameters)this.ArtDetect.Clone();
			ret.SpikeDetect = (SpikeDetectionParameters)this.SpikeDetect.Clone();
			ret.IcaCalc = (IcaParameters)this.IcaCalc.Clone();
			ret.CoherenceCalc = (CoherenceCalcParameters)this.CoherenceCalc.Clone();
			ret.CorrelationCalc = (CorrelationCalcParameters)this.CorrelationCalc.Clone();
			ret.SpectrumCalc = (SpectrumCalcParameters)this.SpectrumCalc.Clone();
			ret.IndicesCalc = (IndicesCalcParameters)this.IndicesCalc.Clone();
			ret.AmpMappingCalc = (AmpMappingCalcParameters)this.AmpMappingCalc.Clone();
			ret.MapCalc = (MapCalcParameters)this.MapCalc.Clone();
			ret.MeasureCalc = (MeasureCalcParameters)this.MeasureCalc.Clone();
			ret.CombineCalc = (CombineCalcParameters)this.CombineCalc.Clone();
			ret.ExtEventPar = (ExternalEventDetectorParameters)this.ExtEventPar.Clone();
			ret.TrendPar = (TrendArrayCalcParameters)this.TrendPar.Clone();

			// The clone's BioFeedbackPar is a separate object, so calling
			// GetTrendCalculationParameters on the clone links the clone's trend block to the
			// clone's own biofeedback block.
			ret.BioFeedbackPar = (BioFeedbackCalcParameters)this.BioFeedbackPar.Clone();

			if (this.ProcessingTypeList != null)
			{
				// Entries are rebuilt from ProcType and UseCount, so the clone's counts change
				// independently of the original's.
				ret.ProcessingTypeList = this.ProcessingTypeList.ConvertAll(p => new ProcessingTypeValue(p.ProcType) { UseCount = p.UseCount });
			}

			if(this.IntervalPrefs != null)
			{
				ret.IntervalPrefs = this.IntervalPrefs.Clone() as IntervalPreferences;
			}
			else
			{
				ret.IntervalPrefs = null;
			}

			return ret;
		}
	}
}
