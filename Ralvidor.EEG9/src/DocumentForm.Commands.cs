using System;
using System.Collections.Generic;
using System.Linq;

using Ralvidor.CommandManagement;
using Ralvidor.CommonData;
using Ralvidor.CommonData.Composite;
using Ralvidor.EEG9.Dialogs;
using Ralvidor.GARLARAView;
using Ralvidor.ObsaNor;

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
			"CONCL_AUTODESC", "HELP",
		};

		private void RegisterCommands()
		{
			// Stimulation
			Register("FLASHSTART", delegate { SelectFlashStimProgram(null, StimulationState.On); }, delegate (Command cmd) { cmd.Enabled = FlashStimulationEnabled_External; });
			Register("FLASHSTOP", delegate { SwitchProgramRunningState(StimulationState.Off); }, null);
			Register("FLASHPAUSE", delegate { SwitchProgramRunningState(StimulationState.Pause); }, null);
			Register("FLASHPLUS", delegate { SetFlashStimulationFrequency(FactorSetMode.Inc, 0); }, null);
			Register("FLASHMINUS", delegate { SetFlashStimulationFrequency(FactorSetMode.Dec, 0); }, null);
			Register("AUDIOSTART", delegate { SelectAudioStimProgram(null, StimulationState.TryReverse); }, delegate (Command cmd) { cmd.Enabled = AudioStimulationEnabled_External; });
			Register("AUDIOSTOP", delegate { SwitchProgramRunningState(StimulationState.Off); }, null);
			Register("AUDIOPAUSE", delegate { SwitchProgramRunningState(StimulationState.Pause); }, null);
			Register("AUDIOPLUS", delegate { SetAudioStimulationPeriod(FactorSetMode.Inc, 0); }, null);
			Register("AUDIOMINUS", delegate { SetAudioStimulationPeriod(FactorSetMode.Dec, 0); }, null);
			Register("INPUTSET", delegate { ShowApplicationOptions(typeof(InputOptionsPageEx), ApplicationOptionsFlags.Single); }, null);

			// Scenario programs
			Register("SCENSTART", delegate { ScenarioMan.Start(); }, delegate (Command cmd) { cmd.Enabled = ScenarioManagerEnabled; cmd.Checked = cmd.Enabled && ScenarioMan.State == ScenarioState.InProgress; });
			Register("SCENPAUSE", delegate (Command cmd) { ScenarioPauseCommand(cmd.Sender); }, delegate (Command cmd) { cmd.Enabled = ScenarioManagerEnabled; cmd.Checked = cmd.Enabled && ScenarioMan.State == ScenarioState.Pause; });
			Register("SCENSTOP", delegate { ScenarioStopCommand(false); }, delegate (Command cmd) { cmd.Enabled = ScenarioManagerEnabled; });

			// Video windows
			Register("VID_WND1", delegate { MediaMan.SwitchMediaWindowState(0); }, null);
			Register("VID_WND2", delegate { MediaMan.SwitchMediaWindowState(1); }, null);

			// Trends' time line
			Register("TR_ABSTIME", delegate { TrendSwitchAbsoluteTime(); }, delegate (Command cmd) { cmd.Enabled = TrendsGlobalAvailable; });

			// The active EEG window's view: gains (finest first, as the group editor lists them) and speeds (shortest screen first)
			Command.UpdateHandler ViewOpen = delegate (Command cmd) { cmd.Enabled = GetActiveSession() != null; };
			Register("GAININC", delegate { StepGain(-1); }, ViewOpen);
			Register("GAINDEC", delegate { StepGain(1); }, ViewOpen);
			Register("SPEEDINC", delegate { StepSpeed(-1); }, ViewOpen);
			Register("SPEEDDEC", delegate { StepSpeed(1); }, ViewOpen);
			Register("TELE", delegate { SwitchTelescope(); }, delegate (Command cmd) { ViewOpen(cmd); cmd.Checked = cmd.Enabled && GetActiveSession().Parameters.TelescopeMode == 1; });

			RegisterAcquisitionCommands();
			RegisterImpedanceCommands();
			RegisterTrendCommands();
			RegisterPrintCommands();
			RegisterViewCommands();
			RegisterAnalysisCommands();
			RegisterDocumentCommands();
			RegisterReviewCommands();
			RegisterAddOnCommands();
			RegisterBiofeedbackCommands();
			RegisterVideoCommands();

			foreach (string id in PendingCommandIDs)
				Register(id, null, delegate (Command cmd) { cmd.Enabled = false; });
		}

		partial void RegisterAcquisitionCommands();
		partial void RegisterImpedanceCommands();
		partial void RegisterTrendCommands();
		partial void RegisterPrintCommands();
		partial void RegisterViewCommands();
		partial void RegisterAnalysisCommands();
		partial void RegisterDocumentCommands();
		partial void RegisterReviewCommands();
		partial void RegisterAddOnCommands();
		partial void RegisterBiofeedbackCommands();
		partial void RegisterVideoCommands();

		/// <summary>Moves the gain of every group of the active view whose sensitivity is not locked Step places along the gains.</summary>
		private void StepGain(int Step)
		{
			Session session = GetActiveSession();
			List<GainCode> gains = LeadGroupParametersEditor.GainCodes;
			foreach (LeadGroup group in session.View.GroupManager.Groups.Where(g => !g.SensitivityLocked))
			{
				int index = gains.FindIndex(c => c.GainCodeToGainFactor() == group.Gain.GainCodeToGainFactor()) + Step;
				group.Gain = gains[Math.Max(0, Math.Min(gains.Count - 1, index))];
			}
			GetOriginalEegWindow(session).ComplexUpdate(PlotViewUpdateMode.SetDerivationList, DashboardUpdateMode.None, DerivationsUpdateMode.All);
			UpdateSelectors(SelectorScope.GroupGains);
		}

		/// <summary>Moves the active view Step places along the speeds its session may take, through the plot's own speed change.</summary>
		private void StepSpeed(int Step)
		{
			EEGWindow window = GetActiveDocumentWindow(true) as EEGWindow;
			Session session = window.GetBoundSession();
			SpeedModePermissions permissions = session.Parameters.GetSpeedModePermissions();
			List<SpeedCode> speeds = SpeedCodeExtentions.GetValuesList(Config.Data.SysPar.GetActiveSpeedModeInterface(permissions), permissions).Where(c => c.IsFactor()).ToList();
			int index = Math.Max(0, Math.Min(speeds.Count - 1, speeds.IndexOf(session.Parameters.SpeedCode) + Step));
			window.FirePerformViewOperation(ViewOperationEx.DISPLAYS | ViewOperationEx.SCHOTS_SPEEDROUND, (long)speeds[index]);
			window.ComplexUpdate(PlotViewUpdateMode.LAYOUT, DashboardUpdateMode.All);
			UpdateCommands();
		}

		/// <summary>Shows or hides the active EEG window's telescope (its zoomed-out bar).</summary>
		private void SwitchTelescope()
		{
			EEGWindow window = GetActiveDocumentWindow(true) as EEGWindow;
			window.SetTelescopeMode(window.GetBoundSession().Parameters.TelescopeMode == 1 ? 0 : 1);
			window.UpdateTelescopeState();
			UpdateCommands();
		}

		private void Register(string ID, Command.ExecuteHandler Execute, Command.UpdateHandler Update)
		{
			if (controller[ID] == null)
				controller.Add(new Command(ID, Execute, Update));
		}
	}
}
