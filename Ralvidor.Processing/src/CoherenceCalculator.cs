using System.Diagnostics.Contracts;
using Ralvidor.Essentials;
using Ralvidor.CommonData;
using Ralvidor.ObsaNor;
using Ralvidor.Parameters;

namespace Ralvidor.Processing
{
	/// <summary>
	/// Представляет объект для выполнения операций по вычислению когерентности.
	/// </summary>
	public class CoherenceCalculator : SpectrumCalculator
	{
		#region C/Tor

		public CoherenceCalculator(Session session, CoherenceCalcParameters Params) : base(session, Params){}

		#endregion // C/Tor


		/// <summary>
		/// Coherence reports power coherence values instead of the base defaults.
		/// </summary>
		protected override void SetMeasureUnits()
		{
			DefaultDataValueProcMode = DataValueProcessingMode.POWER_COHERENCE;
			VerticalUnits = MeasureUnits.POWER_COHERENCE;
			HorizontalUnits = MeasureUnits.Hz;
		}


		/// <summary>
		/// Проверяет список сегментов на соответствие требованиям по минимальному количеству и длине.
		/// В случае успешной проверки возвращет true,
		/// в противном случае с соответствующем кодом и описанием ошибки - false.
		/// </summary>
		/// <returns>Возвращает true в случае успешной проверки списка сегментов на соответствие требованиям по минимальному количеству и длине, иначе false.</returns>
		override protected bool CheckSegmentList()
		{
			bool noSegs = false;

			if (this.SegmentCount == 0)
			{
				if (this.EntireIntervalExpandedOffsetLength < this.SegmentLength)
				{
					this.ErrorCode = EEG9ErrorCode.COH_CALCULATION_SIZE_TOO_SMALL;
					noSegs = true;
				}
				else
				{
					if (this.MultipleIntervalMode)
					{
						this.ErrorCode = EEG9ErrorCode.COH_CAPACITY_OF_SELECTED_INTERVALS_IS_NOT_ENOUGH;
					}
					else
					{
						this.ErrorCode = EEG9ErrorCode.COH_CAPACITY_OF_OVERALL_TRACE_IS_NOT_ENOUGH;
					}

					this.ErrorMessage = "";
					return false;
				}
			}
			if (this.SegmentCount == 1)
			{
				this.ErrorCode = EEG9ErrorCode.COH_CAPACITY_OF_INTERVALS_IS_NOT_ENOUGH;
				noSegs = true;
			}

			if (noSegs)
			{
				var spectrumParams = (this.ActiveParams as CoherenceCalcParameters);

				ShowTimeOptions op = ShowTimeOptions.SIGNIF_DIGIT_5 | ShowTimeOptions.SHOW_SECONDS;
				var newMinimumSize = this.SegmentLength;
				// The minimum length is 1.5 segment lengths when OverlapMode is 1 and 2 otherwise;
				// e.g. 1000 samples at 500 Hz gives 3 s or 4 s.
				if (spectrumParams.OverlapMode == 1) // 50
				{
					newMinimumSize = CommonProc.CeilUp(newMinimumSize * 1.5);
				}
				else
				{
					newMinimumSize = CommonProc.CeilUp(newMinimumSize * 2.0);
				}
				// The value is in seconds despite its name: samples divided by samples per second.
				var miliSec = (double)newMinimumSize / (double)this.session.Parameters.MasterSamplingFrequency;
				this.ErrorMessage = CommonProc.ShowTimeInterval(0.0, miliSec, false, true, ref op, true);

				return false;
			}

			return base.CheckSegmentList();
		}
	}
}
