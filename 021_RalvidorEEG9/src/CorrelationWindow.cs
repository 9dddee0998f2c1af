using System;

using Ralvidor.ObsaNor;
using Ralvidor.Parameters;
using Ralvidor.Processing;

namespace Ralvidor.EEG9
{
	/// <summary>
	/// The processing window of the cross-correlation of the leads of each pair.
	/// </summary>
	internal class CorrelationWindow : AdvancedProcessingWindow
	{
		internal CorrelationWindow(DocumentForm form, String SessionID, String WindowID)
			: base(form, SessionID, WindowID)
		{
		}

		public override ProcessingType GetWindowType()
		{
			return ProcessingType.Correlation;
		}

		/// <summary>A pair's cross-correlation function about its zero lag; a lead's, its own.</summary>
		protected override DataValueProcessingMode LinkDataMode
		{
			get { return DataValueProcessingMode.special_working_debug_mode_1; }
		}

		protected override CalculatorBase CreateCalculator(Session session)
		{
			return new CorrelationCalculator(session, (CorrelationCalcParameters)Config.Data.ProcCalcPar.CorrelationCalc.Clone(), WindowPar.ActiveBand);
		}

		public override string GetWindowCaption()
		{
			return Strings.ProcessingWindow_Title_Correlation;
		}

		public override string GetWindowContentsCaption()
		{
			return Strings.Processing_Type_Correlation;
		}
	}
}
