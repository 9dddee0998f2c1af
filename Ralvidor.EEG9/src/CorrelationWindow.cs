using System;

using Ralvidor.CommonData;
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

		/// <summary>The measures the calculator makes of each link's correlation: its strongest extremum's lag and absolute value.</summary>
		private static readonly MeasureID[] Measures = { MeasureID.StrongExtremumPosition, MeasureID.StrongExtremumAbsoluteValue };

		/// <summary>Every chunk calculated: the calculator measures each chunk (its MsrDataCut) only so.</summary>
		protected override bool ChunkIsolated
		{
			get { return false; }
		}

		/// <summary>
		/// A column, and a map, a measure of the calculator's: the lag of each link's strongest
		/// extremum from the zero lag, in the lags' units, and its absolute value. The window keeps
		/// its band set, whose single band the calculation may take.
		/// </summary>
		public override void CreateColumnList()
		{
			base.CreateColumnList();
			ColumnMan.List.Clear();
			foreach (MeasureID id in Measures)
			{
				ProcessingColumnNumeric column = new ProcessingColumnNumeric();
				column.Index = ColumnMan.List.Count;
				column.EnabledState = ColumnEnabledState.Used;
				column.Title = id.ToString();
				column.Units = (id == MeasureID.StrongExtremumPosition) ? WindowPar.HorizontalUnits : WindowPar.VerticalUnits;
				column.Data = new NumericValue[LinkMan.List.Count];
				ColumnMan.AddColumn(column);
			}
			ColumnMan.CountColumns();
		}

		/// <summary>
		/// Each link's measures of the chunk shown, from its fibre (a pair's cross fibre); its lag
		/// mirrored where the link reads its fibre mirrored.
		/// </summary>
		public override void UpdateColumnData()
		{
			CorrelationCalculator calc = (CorrelationCalculator)ProcessMan.Processor;
			MeasureSetDataCut cut = calc.MsrDataCut[ProcessMan.ChunkIndex];
			foreach (ProcessingLink link in LinkMan.List)
			{
				int first = link.EndPoint[0].WrapperIndex;
				MeasureSet set = cut.Set[calc.Fibres.GetFibreIndex(first, (link.EndPoint.Count == 2) ? link.EndPoint[1].WrapperIndex : first)];
				foreach (ProcessingColumnNumeric column in ColumnMan.List)
				{
					double value = set.GetMeasureItem(Measures[column.Index]).Value;
					column.Data[link.Index].Value = (link.ReversedWrappers && column.Index == 0) ? -value : value;
					column.Data[link.Index].State = ColumnDataState.DATA_READY;
				}
			}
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
