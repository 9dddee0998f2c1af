using System;

using Ralvidor.CommandManagement;
using Ralvidor.CommonData;

namespace Ralvidor.EEG9
{
	/// <summary>
	/// The form's commands by the IDs its panels, menus and keys name, registered before the
	/// panels attach their controls to them. A command whose job this form does not carry out
	/// yet stays disabled.
	/// </summary>
	internal partial class DocumentForm
	{
		/// <summary>The commands no handler of the form carries out yet; they stay disabled.</summary>
		private static readonly string[] PendingCommandIDs =
		{
			"AMB_END", "ARTHIDEALL", "ARTMARK", "ARTSHOWALL", "ASYMM", "CAL", "CONCL_AUTODESC", "CONC_TPL",
			"COPY", "COPYDOC", "COPYSCR", "COPYTOCONT", "DATABASE", "EPOCHMARK", "GAINDEC", "GAININC",
			"HELP", "HSDOWN", "HSUP", "IMP", "IMP_MON", "INFO", "LEADS_ALLTOMASTER", "LEADS_HIDE", "LEADS_HIDEALL",
			"LEADS_SHOWALL", "LEADS_SHOWMASTER", "LIGAS", "LOC_EXTR", "MARKERFIND", "MARKERL", "MARKERR",
			"MON", "MSRCOMB", "MSRINTERVAL", "MSTSCAN", "P_MSR", "PRINT", "PRINTSCR", "REC", "RECALC",
			"RELAT", "REVIEW", "SELECTALL", "SPEEDDEC", "SPEEDINC", "SPIKESDET", "STOP", "TABLES", "TELE",
			"TEST", "TR_CALCALL", "TR_SW", "TR_TIME", "TR_TIMEINFO", "VAMP", "VID_MARKER", "VNORM", "VPOWER",
			"VSAMP", "VSDOWN", "VSUP", "ZERO", "ZOOMFIT",
		};

		private void RegisterCommands()
		{
			// Stimulation
			Register("FLASHSTART", delegate { SelectFlashStimProgram(null, StimulationState.On); }, delegate (Command cmd) { cmd.Enabled = FlashStimulationEnabled_External; });
			Register("FLASHSTOP", delegate { SwitchProgramRunningState(StimulationState.Off); }, null);
			Register("FLASHPAUSE", delegate { SwitchProgramRunningState(StimulationState.Pause); }, null);
			Register("FLASHPLUS", delegate { SetFlashStimulationFrequency(FactorSetMode.Inc, 0); }, null);
			Register("FLASHMINUS", delegate { SetFlashStimulationFrequency(FactorSetMode.Dec, 0); }, null);
			Register("AUDIOSTART", delegate { SelectAudioStimProgram(null, StimulationState.TryReverse); }, null);

			// Scenario programs
			Register("SCENSTART", delegate { ScenarioMan.Start(); }, delegate (Command cmd) { cmd.Enabled = ScenarioManagerEnabled; });
			Register("SCENPAUSE", delegate (Command cmd) { ScenarioPauseCommand(cmd.Sender); }, delegate (Command cmd) { cmd.Enabled = ScenarioManagerEnabled; });
			Register("SCENSTOP", delegate { ScenarioStopCommand(); }, delegate (Command cmd) { cmd.Enabled = ScenarioManagerEnabled; });

			// Information panels
			Register("MEASURE", delegate { SwitchContentState(ContentType.MeasureInfoPanel); }, null);
			Register("CHARTS", delegate { SwitchContentState(ContentType.SpectrumInfoPanel); }, null);
			Register("MAPS", delegate { SwitchContentState(ContentType.TopoInfoPanel); }, null);
			Register("VID_WND1", delegate { SwitchContentState(ContentType.MediaWindow1); }, null);
			Register("VID_WND2", delegate { SwitchContentState(ContentType.MediaWindow2); }, null);

			// Trends' time line
			Register("TR_ABSTIME", delegate { TrendSwitchAbsoluteTime(); }, delegate (Command cmd) { cmd.Enabled = TrendsGlobalAvailable; });

			foreach (string id in PendingCommandIDs)
				Register(id, null, delegate (Command cmd) { cmd.Enabled = false; });
		}

		private void Register(string ID, Command.ExecuteHandler Execute, Command.UpdateHandler Update)
		{
			if (controller[ID] == null)
				controller.Add(new Command(ID, Execute, Update));
		}
	}
}
