using System;

using Ralvidor.ObsaNor;
using Ralvidor.Parameters;
using Ralvidor.Processing;

namespace Ralvidor.EEG9
{
	/// <summary>
	/// The processing window of the coherence between the leads of each pair (or of each lead with the others).
	/// </summary>
	internal class CoherenceWindow : AdvancedProcessingWindow
	{
		internal CoherenceWindow(DocumentForm form, String SessionID, String WindowID)
			: base(form, SessionID, WindowID)
		{
		}

		public override ProcessingType GetWindowType()
		{
			return ProcessingType.Coherence;
		}

		/// <summary>A pair's coherence between its two leads; a lead's, its mean coherence with the other leads.</summary>
		protected override DataValueProcessingMode LinkDataMode
		{
			get { return DataValueProcessingMode.inter_hemispheric_coherence; }
		}

		protected override CalculatorBase CreateCalculator(Session session)
		{
			return new CoherenceCalculator(session, (CoherenceCalcParameters)Config.Data.ProcCalcPar.CoherenceCalc.Clone());
		}

		public override string GetWindowCaption()
		{
			return Strings.ProcessingWindow_Title_Coherence;
		}

		public override string GetWindowContentsCaption()
		{
			return Strings.Processing_Type_Coherence;
		}
	}
}
