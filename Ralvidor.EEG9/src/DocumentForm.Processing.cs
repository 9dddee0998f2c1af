using System;
using System.Collections.Generic;
using System.Windows.Forms;

using Elegant.Ui;

using Ralvidor.CommandManagement;
using Ralvidor.CommonData;
using Ralvidor.CommonData.GallerySupport;
using Ralvidor.EEG9.Dialogs;
using Ralvidor.Essentials;
using Ralvidor.ObsaNor;
using Ralvidor.ObsaNor.Depository;
using Ralvidor.Parameters;
using WeifenLuo.WinFormsUI.Docking;

namespace Ralvidor.EEG9
{
	/// <summary>
	/// The processing windows: each opened by its ribbon button over the markers' selection (else
	/// the whole record) or by the compute wizard over the intervals it picks, and the active
	/// window's view modes, units, band relations, asymmetry and index modes.
	/// </summary>
	internal partial class DocumentForm
	{
		private void RegisterProcessingCommands()
		{
			Command.UpdateHandler DocumentOpen = delegate (Command cmd) { cmd.Enabled = GetActiveDocumentWindow(true) != null; };
			Register("MEASURE", delegate { OpenProcessingWindow(ProcessingType.Measurement, null); }, DocumentOpen);
			Register("SPECTRUM", delegate { OpenProcessingWindow(ProcessingType.Spectrum, null); }, DocumentOpen);
			Register("COHERENCE", delegate { OpenProcessingWindow(ProcessingType.Coherence, null); }, DocumentOpen);
			Register("CORRELATION", delegate { OpenProcessingWindow(ProcessingType.Correlation, null); }, DocumentOpen);
			Register("INDICES", delegate { OpenProcessingWindow(ProcessingType.Indices, null); }, DocumentOpen);
			Register("MAPPING", delegate { OpenProcessingWindow(ProcessingType.Mapping, null); }, DocumentOpen);
			Register("COMPUTE", delegate { ComputeWizard(); }, DocumentOpen);
			Register("COPYTO", delegate { CopyProcessingWindowToFile(); },
				delegate (Command cmd) { cmd.Enabled = ActiveProcessingContent != null; });

			// The active processing window's view modes: charts (in the window's opening layout, and in
			// each chart layout), maps, ligature maps
			RegisterViewMode("CHARTS", GlobalProcessingViewMode.Plot, GlobalSubViewMode.Automatical, p => p.ChartMode_Available);
			RegisterViewMode("CHART_DIST", GlobalProcessingViewMode.Plot, GlobalSubViewMode.Distribution, p => p.ChartModeDistrAvailable);
			RegisterViewMode("CHART_VERT", GlobalProcessingViewMode.Plot, GlobalSubViewMode.Vertical, p => p.ChartModeVertAvailable);
			RegisterViewMode("CHART_UNIF", GlobalProcessingViewMode.Plot, GlobalSubViewMode.Unified, p => p.ChartModeUnifiedAvailable);
			RegisterViewMode("CHART_HYST", GlobalProcessingViewMode.Plot, GlobalSubViewMode.Histogram, p => p.ChartModeHystoAvailable);
			RegisterViewMode("MAPS", GlobalProcessingViewMode.Scalp, null, p => p.MapsModeAvailable);
			RegisterViewMode("LIGAS", GlobalProcessingViewMode.Ligature, null, p => p.LigatureModeAvailable);

			// Its values: in percent of their sum, the bands' relations, the asymmetry of the opposite leads, the indices' kind
			RegisterWindowSwitch("VNORM", p => p.ValueControlAvailable, p => p.ValueNormMode != NormalizationMode.None,
				p => p.ValueNormMode = (p.ValueNormMode == NormalizationMode.None) ? NormalizationMode.Custom : NormalizationMode.None);
			RegisterWindowSwitch("RELAT", p => p.RelationBandAvailable, p => p.RelationBandEnabled, p => p.RelationBandEnabled = !p.RelationBandEnabled);
			RegisterWindowSwitch("ASYMM", p => p.AsymmetryPossible, p => p.Asymmetry, p => p.Asymmetry = !p.Asymmetry);
			RegisterWindowSwitch("ZERO", p => p.ProcType == ProcessingType.Indices, p => (p.AlternateValueMode & GlobalValueProcessingMode.IndExtremum) == 0,
				p => p.AlternateValueMode &= ~GlobalValueProcessingMode.IndExtremum);
			RegisterWindowSwitch("LOC_EXTR", p => p.ProcType == ProcessingType.Indices, p => (p.AlternateValueMode & GlobalValueProcessingMode.IndExtremum) != 0,
				p => p.AlternateValueMode |= GlobalValueProcessingMode.IndExtremum);

			// Its bands, pairs and single band, from their libraries (the single band of the window's band set)
			RegisterGallery("BANDS", p => p.BandsAvailableMode > 0, p => Program.BandSetList.ToList(), p => p.ActiveBands,
				(p, item) => p.BandSetCompactFileName_ = ((LibraryItem)item).Parameters.CompactFileName);
			RegisterGallery("PAIRS", p => p.PairsAvailableMode > 0, p => Program.PairSetList.ToList(), p => p.ActivePairs, delegate (WindowLayoutParameters p, object item)
			{
				p.PairsMode = (PairsMode)(-1);
				p.PairSetCompactFileName = ((LibraryItem)item).Parameters.CompactFileName;
			});
			RegisterGallery("SINGLEBAND", p => p.SingleBandsAvailable, p => (p.ActiveBands == null) ? new List<Band>() : p.ActiveBands.Entries, p => p.ActiveBand,
				(p, item) => p.ActiveBand = (Band)((Band)item).Clone());

			// The measure window's measures, a set each
			RegisterMeasureSet("MSET_LR", MeasureID.COORD_LEFT, MeasureID.COORD_RIGHT);
			RegisterMeasureSet("MSET_DIFF", MeasureID.COORD_DIFF);
			RegisterMeasureSet("MSET_MINMAX", MeasureID.F_MIN, MeasureID.F_MAX);
			RegisterMeasureSet("MSET_AMP", MeasureID.F_AMP);
			RegisterMeasureSet("MSET_MEAN", MeasureID.F_MEAN);
			RegisterMeasureSet("MSET_FREQ", MeasureID.F_MEAN_FREQ);
			RegisterMeasureSet("MSET_STDDEV", MeasureID.F_STDDEV);

			// The appearance: the plots' fill, interpolation, contour and scale; the maps' electrodes,
			// scale and gradient; the tables' extremes and average; global or local normalisation
			string[] fills = { "None", "Smart", "Vertical", "Horizontal", "Bands", "Gradient" };
			foreach (string fill in fills)
				RegisterAppearance("APP_FILL_" + fill, AppearanceParameter.FillMode, (int)Enum.Parse(typeof(PlotFillMode), fill), w => w.WindowPar.ViewMode.IsCharts() ? w.PlotCon : null, w => (int)((IndividualParametersPlot)w.ActiveSubViewModePars.ActiveIndPars).FillMode);
			RegisterAppearance("APP_INTERP", AppearanceParameter.InterpolationMode, null, w => w.WindowPar.ViewMode.IsCharts() ? w.PlotCon : null, null);
			RegisterAppearance("APP_CONTOUR", AppearanceParameter.ContourMode, null, w => w.WindowPar.ViewMode.IsCharts() ? w.PlotCon : null, null);
			RegisterAppearance("APP_PLOTSCALE", AppearanceParameter.RulerVerticalMode, null, w => w.WindowPar.ViewMode.IsCharts() ? w.PlotCon : null, PlotScaleShown);
			RegisterAppearance("APP_HEAD", AppearanceParameter.TopoStyle, null, w => w.WindowPar.ViewMode.IsTopos() ? w.TopoCon : null, null);
			RegisterAppearance("APP_ELECTRODES", AppearanceParameter.TopoElectrodeMode, null, w => w.WindowPar.ViewMode.IsTopos() ? w.TopoCon : null, null);
			RegisterAppearance("APP_MAPSCALE", AppearanceParameter.TopoGradientScaleMode, null, w => w.WindowPar.ViewMode.IsTopos() ? w.TopoCon : null, null);
			RegisterAppearance("APP_MINMAX", AppearanceParameter.HighlightMaximum, null, TableAppearance, w => TableAppearance(w).HighlightMaximum);
			RegisterAppearance("APP_AVERAGE", AppearanceParameter.ShowAverage, null, TableAppearance, w => TableAppearance(w).ShowAverage);
			RegisterAppearance("APP_NORMGLOBAL", AppearanceParameter.NormMode, (int)NormalizationMode.Global, w => w.WindowPar.ViewMode.IsTables() ? null : w, w => (int)w.ActiveSubViewModePars.NormMode);
			RegisterAppearance("APP_NORMLOCAL", AppearanceParameter.NormMode, (int)NormalizationMode.Local, w => w.WindowPar.ViewMode.IsTables() ? null : w, w => (int)w.ActiveSubViewModePars.NormMode);
			RegisterGallery("SCALES", p => (p.ViewMode.IsCharts() || p.ViewMode.IsTopos()) && ((ProcessingWindow)ActiveProcessingContent).ActiveSubViewModePars != null
				&& ((ProcessingWindow)ActiveProcessingContent).ActiveSubViewModePars.ActiveIndPars != null, p => Program.GradientScaleList.ToList(),
				p => ((ProcessingWindow)ActiveProcessingContent).ActiveSubViewModePars.ActiveIndPars.Active_GradientScale, delegate (WindowLayoutParameters p, object item)
				{
					IndividualParametersBase pars = ((ProcessingWindow)ActiveProcessingContent).ActiveSubViewModePars.ActiveIndPars;
					pars.Active_GradientScale = (GradientScale)item;
					pars.GradientScale_CompactFileName = ((GradientScale)item).Parameters.CompactFileName;
				});
		}

		/// <summary>
		/// The processing pages' galleries and sets: the bands, pairs and single band, the measure
		/// sets; the appearance page's plots, tables and gradient scales.
		/// </summary>
		private void CreateProcessingPages()
		{
			string modes = Strings.Ribbon_TabPageProcessingModes_Text, appearance = Strings.Ribbon_TabPageProcessingAppearance_Text;
			foreach (string[] gallery in new[] { new[] { Strings.Ribbon_GroupBands_Text, "BANDS", Strings.Ribbon_GalleryBands_Tip }, new[] { Strings.Ribbon_GalleryPairs_Text, "PAIRS", Strings.Ribbon_GalleryPairs_Tip },
				new[] { Strings.Ribbon_GroupSingleBand_Text, "SINGLEBAND", Strings.Ribbon_GallerySingleBands_Tip } })
			{
				AddPage(modes, null, gallery[0], new string[0]);
				AddGallery(controller[gallery[1]], gallery[2]);
			}
			AddPage(modes, null, Strings.Ribbon_GroupMeasureSet_Text, new string[] { "MSET_LR", Strings.Ribbon_toggleButtonMeasureSetLeftRight, "MSET_DIFF", Strings.Ribbon_toggleButtonMeasureSetDiff,
				"MSET_MINMAX", Strings.Ribbon_toggleButtonMeasureSetMinMax, "MSET_AMP", Strings.Ribbon_toggleButtonMeasureSetAmp, "MSET_MEAN", Strings.Ribbon_toggleButtonMeasureSetMean,
				"MSET_FREQ", Strings.Ribbon_toggleButtonMeasureSetFreq, "MSET_STDDEV", Strings.Ribbon_toggleButtonMeasureSetStdDev });
			AddPage(appearance, null,
				Strings.Ribbon_Proc_Appearance_GroupPlots, new string[] { "APP_FILL_None", Strings.Ribbon_Proc_Appearance_PlotFillMode_None, "APP_FILL_Smart", Strings.Ribbon_Proc_Appearance_PlotFillMode_Smart,
					"APP_FILL_Vertical", Strings.Ribbon_Proc_Appearance_PlotFillMode_Vertical, "APP_FILL_Horizontal", Strings.Ribbon_Proc_Appearance_PlotFillMode_Horizontal,
					"APP_FILL_Bands", Strings.Ribbon_Proc_Appearance_PlotFillMode_Bands, "APP_FILL_Gradient", Strings.Ribbon_Proc_Appearance_PlotFillMode_Gradient,
					"APP_INTERP", Strings.Ribbon_Proc_Appearance_PlotInterpolation, "APP_CONTOUR", Strings.Ribbon_Proc_Appearance_PlotContour, "APP_PLOTSCALE", Strings.Ribbon_Proc_Appearance_PlotVerticalScale },
				Strings.Ribbon_Proc_Appearance_GroupTables, new string[] { "APP_MINMAX", Strings.Ribbon_Proc_Appearance_TableMinMax, "APP_AVERAGE", Strings.Ribbon_Proc_Appearance_TableAverage },
				Strings.Ribbon_Proc_Appearance_GroupGradientScales, new string[0]);
			AddGallery(controller["SCALES"], Strings.Ribbon_GalleryGradientScales_Tip);
		}

		/// <summary>
		/// Opens a processing window of that type on the active window's session and calculates it
		/// over the intervals (the markers' selection, else the whole record, when none are given);
		/// null when that calculation failed.
		/// </summary>
		internal ProcessingWindow OpenProcessingWindow(ProcessingType Type, List<Occurrence> Intervals)
		{
			Session session = GetActiveDocumentWindow(true).GetBoundSession();
			ProcessingWindow window = null;
			switch (Type)
			{
				case ProcessingType.Measurement: window = new MeasurementWindow(this, session.ID, null); break;
				case ProcessingType.Spectrum: window = new SpectrumWindow(this, session.ID, null); break;
				case ProcessingType.Coherence: window = new CoherenceWindow(this, session.ID, null); break;
				case ProcessingType.Correlation: window = new CorrelationWindow(this, session.ID, null); break;
				case ProcessingType.Indices: window = new IndicesWindow(this, session.ID, null); break;
				case ProcessingType.Mapping: window = new MappingWindow(this, session.ID, null); break;
			}
			if (Intervals == null)
			{
				Occurrence interval = session.Depository.MarkersIntervalPresent ? session.Depository.MarkersOccurrence
					: new GraphicOccurrence(GlobalOccurrenceType.WholeRecord, 0, session.Parameters.TotalExpandedSampleCountMax, IntervalVisibilityState.Active | IntervalVisibilityState.Visible);
				Intervals = new List<Occurrence> { interval };
			}
			window.ProcessMan.SetProcessIntervalOccurrenceList(Intervals);
			window.CreateContents();
			window.UpdateWindowCaption();
			window.Show(dockPanel, DockState.Document);
			if (!RecalculateProcessingWindow(window))
			{
				// A window whose first calculation fails (its error told) has nothing to show: it closes.
				window.Close();
				return null;
			}
			return window;
		}

		/// <summary>The active processing window published into an RTF file the user names (the file target writes to its file name).</summary>
		private void CopyProcessingWindowToFile()
		{
			using (SaveFileDialog dialog = new SaveFileDialog())
			{
				dialog.Filter = "RTF (*.rtf)|*.rtf";
				if (dialog.ShowDialog(this) == DialogResult.OK)
					PublishManagerEx.Launch(GetActiveDocumentWindow(true), PublishTarget.File, PublishDataFormat.Default, PublishFlags.Visual, dialog.FileName);
			}
		}

		/// <summary>The processing window calculates its result anew and builds its data and display from it; false when the calculation failed.</summary>
		private bool RecalculateProcessingWindow(ProcessingWindow window)
		{
			bool calculated = window.Recalculate(RecalculateMode.Standard, window.ProcessManLink.ChunkIndex);
			window.Complex_Update(ProcUpdateMode.GLOBAL_VALUE_PROCESSING_MODE | ProcUpdateMode.END_PROCESSING_START_CALCULATION, false);
			UpdateCommands();
			return calculated;
		}

		/// <summary>The compute wizard: a processing type and the intervals to calculate it over, then its window.</summary>
		private void ComputeWizard()
		{
			using (ComputerWizardDlgEx dlg = new ComputerWizardDlgEx())
			{
				dlg.Setup(GetActiveDocumentWindow(true).GetBoundSession(), Config.Data.ProcCalcPar.IntervalPrefs);
				if (dlg.ShowDialog(this) != DialogResult.OK)
					return;
				Config.Data.ProcCalcPar.IntervalPrefs = dlg.IntervalPrefs;
				OpenProcessingWindow(Config.Data.ProcCalcPar.ActiveProcessingType, dlg.GetOccurrenceList());
			}
		}

		/// <summary>A view mode of the active processing window (with a chart layout, when given), offered where its layout allows it.</summary>
		private void RegisterViewMode(string ID, GlobalProcessingViewMode Mode, GlobalSubViewMode? SubMode, Func<WindowLayoutParameters, bool> Available)
		{
			Register(ID, delegate
			{
				IProcessingDockContent content = (IProcessingDockContent)ActiveProcessingContent;
				if (SubMode.HasValue && content.WindowPar.PlotSubViewMode != SubMode.Value)
				{
					// The plots of the new layout (a plot of each link, or one of them all) are built anew.
					content.WindowPar.PlotSubViewMode = SubMode.Value;
					content.Complex_Update(ProcUpdateMode.RECALCULATE_MONTAGE);
				}
				SelectProcessingViewMode(Mode);
			}, delegate (Command cmd)
			{
				IProcessingDockContent content = ActiveProcessingContent as IProcessingDockContent;
				cmd.Enabled = (content != null) && Available(content.WindowPar);
				cmd.Checked = cmd.Enabled && content.WindowPar.ViewMode == Mode && (!SubMode.HasValue || content.WindowPar.PlotSubViewMode == SubMode.Value);
			});
		}

		/// <summary>
		/// A gallery's command: its items (a library's items, or the bands of a set) named in the
		/// gallery of the active processing window's layout; the item chosen goes into the layout,
		/// and the window calculates anew.
		/// </summary>
		private void RegisterGallery(string ID, Func<WindowLayoutParameters, bool> Available, Func<WindowLayoutParameters, System.Collections.IEnumerable> Items,
			Func<WindowLayoutParameters, object> Selected, Action<WindowLayoutParameters, object> Select)
		{
			Register(ID, delegate (Command cmd)
			{
				GalleryValue<object> item = ((Gallery)cmd.Sender).SelectedItem as GalleryValue<object>;
				if (item == null)
					return;
				ProcessingWindow window = (ProcessingWindow)ActiveProcessingContent;
				Select(window.WindowPar, item.Value);
				RecalculateProcessingWindow(window);
			}, delegate (Command cmd)
			{
				IProcessingDockContent content = ActiveProcessingContent as IProcessingDockContent;
				cmd.Enabled = (content != null) && Available(content.WindowPar);
				List<GalleryValue<object>> items = new List<GalleryValue<object>>();
				if (cmd.Enabled)
					foreach (object item in Items(content.WindowPar))
						items.Add(new GalleryValue<object>(item, (item is Band) ? ((Band)item).Name : ((LibraryItem)item).Parameters.Name));
				foreach (Gallery gallery in cmd.CommandInstances)
				{
					gallery.DataSource = items;
					gallery.SelectedItem = cmd.Enabled ? items.Find(i => i.Value == Selected(content.WindowPar)) : null;
				}
			});
		}

		/// <summary>
		/// A measure set of the measure window: its measures go into the window's and the
		/// settings' measures, or out of them, and the window measures anew.
		/// </summary>
		private void RegisterMeasureSet(string ID, params MeasureID[] Measures)
		{
			Register(ID, delegate
			{
				MeasurementWindow window = (MeasurementWindow)ActiveProcessingContent;
				List<MeasureID> shown = new List<MeasureID>(window.WindowPar.MeasureIDList);
				MeasureSet set = Config.Data.ProcCalcPar.MeasureCalc.Set;
				bool add = !Array.TrueForAll(Measures, m => shown.Contains(m));
				foreach (MeasureID id in Measures)
				{
					shown.Remove(id);
					set.items.RemoveAll(m => m.ID == id);
					if (add)
					{
						shown.Add(id);
						set.items.Add(new MeasureItem(id, true));
					}
				}
				window.SetMeasureIDList(shown);
				RecalculateProcessingWindow(window);
			}, delegate (Command cmd)
			{
				MeasurementWindow window = ActiveProcessingContent as MeasurementWindow;
				cmd.Enabled = window != null;
				cmd.Checked = cmd.Enabled && Array.TrueForAll(Measures, m => window.WindowPar.MeasureIDList.Contains(m));
			});
		}

		/// <summary>
		/// An appearance parameter of the active processing window, set to the value (or switched, with
		/// none) where the window has the container it acts on (the table's in the table's mode, the
		/// others' once their data is there); checked when the window's value is it (or set, for a
		/// switch).
		/// </summary>
		private void RegisterAppearance(string ID, AppearanceParameter Param, int? Value, Func<ProcessingWindow, object> Container, Func<ProcessingWindow, int> Current)
		{
			Register(ID, delegate
			{
				IProcessingDockContent content = (IProcessingDockContent)ActiveProcessingContent;
				if (Value.HasValue)
					content.SetAppearanceParameter(Param, Value.Value, true);
				else
					content.SwitchAppearanceParameter(Param);
				// A table takes its extremes and average as it loads its values (a repaint keeps its rows).
				if (content.WindowPar.ViewMode.IsTables())
					content.Complex_Update(ProcUpdateMode.UPDATE_DATA | ProcUpdateMode.REDRAW_CONTENTS);
				UpdateCommands();
			}, delegate (Command cmd)
			{
				ProcessingWindow window = ActiveProcessingContent as ProcessingWindow;
				cmd.Enabled = (window != null) && Container(window) != null && (window.WindowPar.ViewMode.IsTables()
					|| (window.ActiveSubViewModePars != null && window.ActiveSubViewModePars.ActiveIndPars != null));
				int current = 0;
				if (cmd.Enabled && Current != null)
					current = Current(window);
				else if (cmd.Enabled)
					window.GetAppearanceParameter(Param, out current);
				cmd.Checked = cmd.Enabled && (Value.HasValue ? current == Value.Value : current != 0);
			});
		}

		/// <summary>1 where the plots' vertical scale shows values (the switch's other state shows proportions).</summary>
		private static int PlotScaleShown(ProcessingWindow window)
		{
			int mode;
			window.GetAppearanceParameter(AppearanceParameter.RulerVerticalMode, out mode);
			return (mode == (int)RulerMode.Values) ? 1 : 0;
		}

		/// <summary>The settings' appearance of the window's table (which its table takes), in its table's mode; else null.</summary>
		private static AppearanceParametersTables TableAppearance(ProcessingWindow window)
		{
			return window.WindowPar.ViewMode.IsTables() ? Config.Data.ProcAppearPar.GetParameters<AppearanceParametersTables>(window.WindowPar.ProcType, window.WindowPar.ViewMode) : null;
		}

		/// <summary>A switch of the active processing window's values; the window calculates its results anew from its result.</summary>
		private void RegisterWindowSwitch(string ID, Func<WindowLayoutParameters, bool> Available, Func<WindowLayoutParameters, bool> State, Action<WindowLayoutParameters> Switch)
		{
			Register(ID, delegate
			{
				IProcessingDockContent content = (IProcessingDockContent)ActiveProcessingContent;
				Switch(content.WindowPar);
				content.Complex_Update(ProcUpdateMode.GLOBAL_VALUE_PROCESSING_MODE | ProcUpdateMode.END_PROCESSING_START_CALCULATION);
				UpdateCommands();
			}, delegate (Command cmd)
			{
				IProcessingDockContent content = ActiveProcessingContent as IProcessingDockContent;
				cmd.Enabled = (content != null) && Available(content.WindowPar);
				cmd.Checked = cmd.Enabled && State(content.WindowPar);
			});
		}
	}
}
