using System.Collections.Generic;

using Ralvidor.CommonData;
using Ralvidor.Essentials;
using Ralvidor.ObsaNor;
using Ralvidor.Parameters;
using Ralvidor.Processing;

namespace Ralvidor.EEG9
{
	/// <summary>
	/// A processing window over a fibre calculator (spectra, coherence, correlation, indices): a plot
	/// of each processing link's result, its bands' values in the table and on a map each. The
	/// windows of each kind give their processing type and calculator; the mapping window its own
	/// columns, one map each.
	/// </summary>
	internal class AdvancedProcessingWindow : ProcessingWindow
	{
		public AdvancedProcessingWindow()
		{
		}

		internal AdvancedProcessingWindow(DocumentForm form, string SessionID, string WindowID)
			: base(form, SessionID, WindowID)
		{
		}

		/// <summary>The chart layouts (each its own gains) fitted, measured, to the data last calculated.</summary>
		private readonly HashSet<SubViewModeBaseParameters> ChartsFitted = new HashSet<SubViewModeBaseParameters>();

		/// <summary>The calculator of the window's kind over the session, with the settings' parameters.</summary>
		protected virtual CalculatorBase CreateCalculator(Session session)
		{
			return null;
		}

		/// <summary>A run calculates the current chunk alone, else every chunk, the current one shown.</summary>
		protected virtual bool ChunkIsolated
		{
			get { return true; }
		}

		/// <summary>How the links read the calculator's fibres: as they are, unless the window's kind says otherwise.</summary>
		protected virtual DataValueProcessingMode LinkDataMode
		{
			get { return DataValueProcessingMode.Default; }
		}

		protected override void CreateControls()
		{
			CreateHolder();
			CreatePlotContainer();
			CreateTopoContainer();
			CreateTableContainer();
			CreateScrollBars(true, true);
		}

		protected override bool RecalculateCurrentIntervalList(RecalculateMode RecalcMode)
		{
			Session session = GetBoundSession();
			InitializeChunking(0, ChunkIsolated);
			ProcessMan.Title = GetWindowCaption();
			return ProcessMan.Launch(CreateCalculator(session), session, IntervalMode.COMMON_LIST_EVENTS_SIMPLIFIED_LONG_BASELINE, GetProgressOptions(RecalcMode), null);
		}

		/// <summary>
		/// Each link reads its own fibre (a pair its cross fibre): indices their zero crossings or
		/// their extrema, as the window's value mode says, the others their first fraction.
		/// </summary>
		public override void ConnectCalculatorToProcessingList()
		{
			FibreCalculator calc = ProcessMan.Processor as FibreCalculator;
			if (calc == null || calc.Fibres == null)
				return;
			WindowPar.VerticalUnits = calc.VerticalUnits;
			WindowPar.HorizontalUnits = calc.HorizontalUnits;
			int fraction = ((WindowPar.AlternateValueMode & GlobalValueProcessingMode.IndExtremum) != 0) ? 1 : 0;
			foreach (ProcessingLink link in LinkMan.List)
			{
				link.ResetActiveData();
				DataCut cut = link.AddActiveDataCut(calc.Fibres.Length, calc.OverallDataDensityFactor, calc.Fibres.SamplingFrequency, LinkDataMode);
				cut.EndPointIndex = 0;
				cut.FractionIndex = fraction;
			}
		}

		/// <summary>
		/// One column a valid band of the window's band set (the library's standard set while it names
		/// none, or an empty one); expression bands only with the relations shown, the set given the
		/// default relation (its first band over its second) where it has none, as the spectrum panel
		/// gives it.
		/// </summary>
		public override void CreateColumnList()
		{
			ColumnMan.List.Clear();
			ColumnMan.ExprArray = new ExpressionArray();
			WindowPar.ActiveBands = Program.BandSetList.GetLibraryItem_ByFileName(WindowPar.BandSetCompactFileName_, false);
			if (WindowPar.ActiveBands == null || WindowPar.ActiveBands.Entries.Count == 0)
				WindowPar.ActiveBands = Program.BandSetList.GetServiceItem(BandSetLibrary.BandSet_Std, true);
			WindowPar.BandSetCompactFileName_ = WindowPar.ActiveBands.Parameters.CompactFileName;
			if (WindowPar.ActiveBands != null)
			{
				bool relations = WindowPar.RelationBandEnabled && WindowPar.RelationBandAvailable;
				if (relations && WindowPar.ActiveBands.Entries.Exists(b => (b.EnabledState & ColumnEnabledState.IsValid) != 0)
					&& !WindowPar.ActiveBands.Entries.Exists(b => (b.EnabledState & ColumnEnabledState.IsValid) != 0 && b.ExpressionAssigned))
					WindowPar.ActiveBands.Entries.Add(BandSet.CreateDefaultExpressionBand());
				foreach (Band band in WindowPar.ActiveBands.Entries)
				{
					if ((band.EnabledState & ColumnEnabledState.IsValid) == 0 || (band.ExpressionAssigned && !relations))
						continue;
					ProcessingColumnBand column = ColumnMan.BandToColumn(band, ColumnMan.List.Count);
					column.Units = WindowPar.VerticalUnits;
					column.Data = new NumericValue[LinkMan.List.Count];
					ColumnMan.AddColumn(column);
				}
			}
			ColumnMan.CountColumns();
		}

		/// <summary>
		/// Each link's value in each band over the band's range (summed, averaged... as the window's
		/// range mode says); the expression columns from those values.
		/// </summary>
		public override void UpdateColumnData()
		{
			foreach (ProcessingLink link in LinkMan.List)
			{
				foreach (ProcessingColumnBand column in ColumnMan.List)
				{
					if (column.ExpressionMode)
						continue;
					double value = link.GetRangeValue(0, column.From, column.To, WindowPar.RangeMode);
					if (column.Expr != null)
						column.Expr.AssignFixedValue(value);
					column.Data[link.Index].Value = value;
					column.Data[link.Index].State = ColumnDataState.DATA_READY;
				}
				foreach (ProcessingColumnBand column in ColumnMan.List)
				{
					if (!column.ExpressionMode)
						continue;
					column.Data[link.Index].Value = column.Expr.Calculate();
					column.Data[link.Index].State = ColumnDataState.DATA_READY;
				}
			}
		}

		/// <summary>
		/// The plots' slice of the window's chart layout: one plot that takes every link's layer in
		/// the unified layout, else a plot of each link, one under another in the vertical layout,
		/// laid out as the scalp's leads are in the others (a line where a link is no lead).
		/// </summary>
		public override void CreatePlotArray()
		{
			PlotCon.Slice_List.Clear();
			PlotProcessContainerSlice slice = new PlotProcessContainerSlice(0);
			PlotCon.Slice_List.Add(slice);
			slice.SetParameters(WindowPar.GetSliceLayoutParameters<SliceLayoutPlotParameters>(WindowPar.ProcType, GlobalProcessingViewMode.Plot));
			slice.Pars.GetSubViewModeParameters<SubViewModePlotParameters>(WindowPar.ProcType, WindowPar.PlotSubViewMode).SetMandatory(WindowPar.ProcType);
			slice.Pars.ActivateSubViewMode(WindowPar.ProcType, WindowPar.PlotSubViewMode);
			PlotCon.ActiveSlice = slice;
			bool unified = WindowPar.PlotSubViewMode.IsUnifiedPlots();
			foreach (ProcessingLink link in LinkMan.List)
			{
				Plot plot = new Plot();
				plot.Par = slice.Pars;
				plot.ProcLinkIndex = unified ? -1 : link.Index;
				slice.AddElement(plot);
				if (unified)
					break;
			}
			slice.VirtualElementListCount = slice.ElementList.Count;
			ChartAllocationMode allocation = (LinkMan.MonopolarLinksCount == LinkMan.List.Count) ? ChartAllocationMode.Grid : ChartAllocationMode.VerticalLine;
			if (unified)
				allocation = ChartAllocationMode.Singular;
			else if (WindowPar.PlotSubViewMode == GlobalSubViewMode.Vertical)
				allocation = ChartAllocationMode.VerticalLine;
			PlotCon.Allocate(slice, allocation);
		}

		public override void ReinitializeMapStructures()
		{
			TopoCon.ReinitializeInterpolationMapStructure(true);
			TopoCon.ReinitializeLigatureMapStructure();
		}

		/// <summary>A map of each band shown on maps: interpolated, or of ligatures in the ligature maps' slice.</summary>
		public override void CreateTopoArray()
		{
			foreach (TopoProcessContainerSlice slice in TopoCon.Slice_List)
			{
				slice.UniformFill = false;
				slice.ClearElements();
				foreach (ProcessingColumnNumeric column in ColumnMan.List)
				{
					if ((column.EnabledState & ColumnEnabledState.MAP) == 0)
						continue;
					TopoBase topo = (slice.Pars.ViewMode == GlobalProcessingViewMode.Ligature) ? (TopoBase)new TopoLigature() : new TopoInterpolation();
					topo.ColumnIndex = column.Index;
					topo.Par = slice.Pars;
					slice.AddElement(topo);
				}
				slice.VirtualElementListCount = slice.ElementList.Count;
			}
		}

		/// <summary>The band's values at the electrodes of the monopolar links; the others stay empty.</summary>
		protected override void AssignInterpolationMapValues(TopoInterpolation topo)
		{
			ProcessingColumnNumeric column = (ProcessingColumnNumeric)ColumnMan.List[topo.ColumnIndex];
			topo.Title = column.Title;
			topo.Units = column.Units;
			topo.AdvancedExpression = column.ExpressionMode;
			if (topo.Electrode == null)
				return;
			for (int i = 0; i < topo.Electrode.Length; i++)
				topo.Electrode[i] = new TopoElectrode(0, TopoElectrodeData.State.EMPTY);
			foreach (ProcessingLink link in LinkMan.List)
			{
				if (link.Monopolar && link.ElectrodeIndex != -1)
					topo.Electrode[link.ElectrodeIndex] = new TopoElectrode(column.Data[link.Index].Value, column.Data[link.Index].State);
			}
		}

		/// <summary>
		/// The stages of MeasurementWindow's update, with the plots beside the maps and the table:
		/// links and their data, columns, plots and maps, values, settings, drawing.
		/// </summary>
		public override void Complex_Update(ProcUpdateMode mode, bool UpdateDependent)
		{
			if (!ContentsCreated || ProcessMan == null || ProcessMan.Processor == null)
				return;
			bool chain = (mode & ProcUpdateMode.END_PROCESSING_START_CALCULATION) != 0;
			if ((mode & ProcUpdateMode.GLOBAL_VALUE_PROCESSING_MODE) != 0)
			{
				ValidateViewModeParameters();
				CreateProcessingLinkList();
				ConnectCalculatorToProcessingList();
				if (chain)
					mode |= ProcUpdateMode.RECALCULATE_MONTAGE;
			}
			if ((mode & ProcUpdateMode.RECALCULATE_MONTAGE) != 0)
			{
				if (PlotCon != null)
					CreatePlotArray();
				if (ProcessMan.Processor is FibreCalculator)
					LinkMan.PopulateData(((FibreCalculator)ProcessMan.Processor).Fibres, WindowPar, ((PlotProcessContainerSlice)PlotCon.ActiveSlice).Pars);
				CreateColumnList();
				CreateTopoArray();
				ReinitializeMapStructures();
				RestructureTable();
				// The plots built anew stand from their area's start: the scroll bars with them.
				if (chain)
					mode |= ProcUpdateMode.UPDATE_DATA | ProcUpdateMode.AdjustScrollBars;
			}
			if ((mode & ProcUpdateMode.UPDATE_DATA) != 0)
			{
				ActivateViewModeParameters();
				UpdateColumnData();
				UpdateColumnMinMax();
				if (WindowPar.ViewMode.IsTables())
				{
					UpdateTableAppearance();
					TableCon.UpdateValues();
				}
				AssignAllMapValues();
				if (chain)
					mode |= ProcUpdateMode.UPDATE_SETTINGS;
			}
			// An appearance's change builds the layered presentation anew: the plots and maps are
			// transformed again (the plots' interpolation is applied as they transform).
			if ((mode & (ProcUpdateMode.UPDATE_SETTINGS | ProcUpdateMode.BuildLayeredPresentation)) != 0)
			{
				CheckErrors();
				if (WindowPar.ViewMode.IsCharts())
					TransformPlotArray();
				else if (WindowPar.ViewMode.IsTopos())
					TransformTopoArray();
				UpdateWindowLayoutParameters();
				if (chain)
					mode |= ProcUpdateMode.REDRAW_CONTENTS;
			}
			if ((mode & (ProcUpdateMode.REDRAW_CONTENTS | ProcUpdateMode.BuildLayeredPresentation | ProcUpdateMode.RenderDisplay | ProcUpdateMode.InvalidateDisplay)) != 0)
			{
				UpdateInfoPanel();
				ComplexUpdateRedraw(mode);
				// New data fill each chart layout's plots' height as the layout is next drawn, its plots
				// measured (the first fit, ValidateGains' in Measure, comes before Measure tells the
				// plots their data's sign): data calculated in another view or layout (its units
				// chosen there), and after a restart, whose gains read back 0, not "never set".
				if (chain)
					ChartsFitted.Clear();
				if (WindowPar.ViewMode.IsCharts() && !PlotCon.ActiveSlice.Pars.ActiveSubViewModePars.PrivateRect.IsEmpty
					&& ChartsFitted.Add(PlotCon.ActiveSlice.Pars.ActiveSubViewModePars))
				{
					PlotCon.FitVerticalScale(null);
					ComplexUpdateRedraw(mode);
				}
			}
		}
	}
}
