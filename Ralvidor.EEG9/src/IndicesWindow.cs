/*
 * Plugs the indices computation into the advanced processing window. The base class drives the
 * window, and this subclass supplies only the window type, the two captions and a calculator built
 * for the session from the cloned indices parameters of the configuration.
 */
using System;

using Ralvidor.ObsaNor;
using Ralvidor.Parameters;
using Ralvidor.Processing;

namespace Ralvidor.EEG9
{
	/// <summary>
	/// The processing window of the indices: each lead's zero-crossing or extremum frequencies.
	/// </summary>
	internal class IndicesWindow : AdvancedProcessingWindow
	{
		internal IndicesWindow(DocumentForm form, String SessionID, String WindowID)
			: base(form, SessionID, WindowID)
		{
		}

		public override ProcessingType GetWindowType()
		{
			return ProcessingType.Indices;
		}

		protected override CalculatorBase CreateCalculator(Session session)
		{
			return new Indices_Calculator(session, (IndicesCalcParameters)Config.Data.ProcCalcPar.IndicesCalc.Clone());
		}

		public override string GetWindowCaption()
		{
			return Strings.ProcessingWindow_Title_Indices;
		}

		public override string GetWindowContentsCaption()
		{
			return Strings.Processing_Type_Indices;
		}
	}
}
