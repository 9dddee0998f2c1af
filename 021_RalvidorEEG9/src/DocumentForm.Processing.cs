using System;
using System.Collections.Generic;
using System.Windows.Forms;

using Ralvidor.CommandManagement;
using Ralvidor.CommonData;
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
			Register("COPYTO", delegate { PublishManagerEx.Launch(GetActiveDocumentWindow(true), PublishTarget.File, PublishDataFormat.Default, PublishFlags.Visual); },
				delegate (Command cmd) { cmd.Enabled = ActiveProcessingContent != null; });

			// The active processing window's view modes: charts (in each chart layout), maps, ligature maps
			RegisterViewMode("CHARTS", GlobalProcessingViewMode.Plot, null, p => p.ChartMode_Available);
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
		}

		/// <summary>
		/// Opens a processing window of that type on the active window's session and calculates it
		/// over the intervals (the markers' selection, else the whole record, when none are given).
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
			RecalculateProcessingWindow(window);
			return window;
		}

		/// <summary>The processing window calculates its result anew and builds its data and display from it.</summary>
		private void RecalculateProcessingWindow(ProcessingWindow window)
		{
			window.Recalculate(RecalculateMode.Standard, window.ProcessManLink.ChunkIndex);
			window.Complex_Update(ProcUpdateMode.GLOBAL_VALUE_PROCESSING_MODE | ProcUpdateMode.END_PROCESSING_START_CALCULATION, false);
			UpdateCommands();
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
				WindowLayoutParameters layout = ((IProcessingDockContent)ActiveProcessingContent).WindowPar;
				if (SubMode.HasValue)
					layout.PlotSubViewMode = SubMode.Value;
				SelectProcessingViewMode(Mode);
			}, delegate (Command cmd)
			{
				IProcessingDockContent content = ActiveProcessingContent as IProcessingDockContent;
				cmd.Enabled = (content != null) && Available(content.WindowPar);
				cmd.Checked = cmd.Enabled && content.WindowPar.ViewMode == Mode && (!SubMode.HasValue || content.WindowPar.PlotSubViewMode == SubMode.Value);
			});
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
