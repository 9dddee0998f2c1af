using System;
using System.Diagnostics;

using Ralvidor.CommonData;
using Ralvidor.Essentials;
using Ralvidor.Parameters;

namespace Ralvidor.EEG9
{
	/// <summary>
	/// The navigator's state, the scenario programs, the flash and sound stimulation programs
	/// and the manual timer of a document form.
	/// </summary>
	internal partial class DocumentForm
	{
		/// <summary>How a stimulation factor is changed: one step up, one step down, or set.</summary>
		public enum FactorSetMode
		{
			Inc,
			Dec,
			Set,
		}

		#region Navigator

		public NavigationBarMode NavigatorMode
		{
			get { return Config.Data.LayoutPar.NavigatorMode; }
			set { Config.Data.LayoutPar.NavigatorMode = value; }
		}

		/// <summary>The navigator's groups that are expanded.</summary>
		public NavigationBarPageType NavigatorPages
		{
			get { return Config.Data.LayoutPar.NavigatorPages; }
			set { Config.Data.LayoutPar.NavigatorPages = value; }
		}

		public NavigationBarTimerMode NavigatorTimerMode
		{
			get { return Config.Data.LayoutPar.NavigatorTimerMode; }
			set { Config.Data.LayoutPar.NavigatorTimerMode = value; }
		}

		/// <summary>The navigator was hidden by the user.</summary>
		public void CloseNavigator()
		{
			UpdateCommands();
		}

		#endregion

		#region Scenario programs

		/// <summary>A scenario program other than the manual one leads the examination.</summary>
		public bool ScenarioManagerEnabled
		{
			get { return ScenarioMan != null && ScenarioMan.Enabled; }
		}

		/// <summary>
		/// Makes the program the active one (the one the settings name) and the one the scenario
		/// manager runs; the navigator shows the scenario's groups, then lists its entries (the
		/// listing lays the groups out: UpdateModeLayout resumes the bar's layout without doing it).
		/// </summary>
		public void AdoptScenarioProgram(ScenarioProgram program)
		{
			if (program == null)
				return;
			Program.ScenarioProgList.ActiveItem = program;
			Config.Data.SysPar.ScenarioProgCompactFileName = program.Parameters.CompactFileName;
			ScenarioMan.CurrentProgram = program;
			NavigationBarHostWindow navigator = Navigator;
			if (navigator != null)
			{
				navigator.UpdateModeLayout();
				navigator.PopulateScenarioEntryGallery(program);
			}
			UpdateSelectors(SelectorScope.ScenarioManager);
		}

		/// <summary>
		/// Stops the scenario; at its end, its question (stop the data input?) answered Yes, the input
		/// too, as STOP stops it (the record kept). SCENSTOP stops the scenario only.
		/// </summary>
		public void ScenarioStopCommand(bool InputToo = true)
		{
			ScenarioMan.Stop();
			UpdateSelectors(SelectorScope.ScenarioManager);
			if (InputToo && IsInputing)
				SwitchInputState(false, false, true);
		}

		public void ScenarioPauseCommand(object sender)
		{
			ScenarioMan.Pause();
			UpdateSelectors(SelectorScope.ScenarioManager);
		}

		/// <summary>Selects the entry in the galleries that list the program's entries.</summary>
		public void SelectScenarioEntry(ScenarioProgramEntry entry)
		{
			NavigationBarHostWindow navigator = Navigator;
			if (navigator != null)
				navigator.SelectScenarioEntry(entry);
		}

		/// <summary>Redraws the gallery item of the entry (its progress).</summary>
		public void UpdateScenarioEntryGalleryItem(ScenarioProgramEntry entry)
		{
			NavigationBarHostWindow navigator = Navigator;
			if (navigator != null)
				navigator.UpdateScenarioEntryGalleryItem(entry);
		}

		public void UpdateEntriesGallery()
		{
			NavigationBarHostWindow navigator = Navigator;
			if (navigator != null)
				navigator.UpdateEntriesGallery();
		}

		private NavigationBarHostWindow Navigator
		{
			get { return DockManager.GetContent(ContentType.NavigatorWindow, false) as NavigationBarHostWindow; }
		}

		#endregion

		#region Stimulation

		/// <summary>Flash stimulation can be chosen: the auxiliary device is the photic stimulator and no scenario leads the examination.</summary>
		public bool FlashStimulationEnabled_External
		{
			get { return !ScenarioManagerEnabled && Config.Data.InputDefPar.GetSelectedAuxHardwareClassID(HardwareClassID.UndefinedHardware) == HardwareClassID.ILSFlashLS; }
		}

		/// <summary>Sound stimulation can be chosen: the auxiliary device is the sound stimulator.</summary>
		public bool AudioStimulationEnabled_External
		{
			get { return Config.Data.InputDefPar.GetSelectedAuxHardwareClassID(HardwareClassID.UndefinedHardware) == HardwareClassID.ILSAudioAudioLS; }
		}

		/// <summary>Selects the flash program (or, with null, keeps the active one) and runs it as State asks.</summary>
		public void SelectFlashStimProgram(FlashStimProgram program, StimulationState State)
		{
			AdoptFlashStimProgram(program, State);
			SwitchProgramRunningState(State);
		}

		public void SelectAudioStimProgram(AudioStimProgram program, StimulationState State)
		{
			if (program != null)
				Program.AudioStimProgList.ActiveItem = program;
			UpdateSelectors(SelectorScope.DS_AUDIO_STIM_PROGRAM_LIST);
			SwitchProgramRunningState(State);
		}

		/// <summary>Makes the flash program the active one, without starting or stopping it.</summary>
		public void AdoptFlashStimProgram(FlashStimProgram program, StimulationState State)
		{
			if (program != null)
				Program.FlashStimProgList.ActiveItem = program;
			UpdateSelectors(SelectorScope.DS_FLASH_STIM_PROGRAM_LIST | SelectorScope.Stimulation);
		}

		/// <summary>
		/// On and Off start and stop the active program; TryReverse switches it over;
		/// TryKeepRunning starts it anew only when one is running.
		/// </summary>
		public void SwitchProgramRunningState(StimulationState State)
		{
			bool running = Program.DeviceController.StimState != StimulationState.Off && Program.DeviceController.StimState != StimulationState.None;
			switch (State)
			{
				case StimulationState.TryReverse:
					State = running ? StimulationState.Off : StimulationState.On;
					break;
				case StimulationState.TryKeepRunning:
					if (!running)
						return;
					State = StimulationState.On;
					break;
			}
			Program.DeviceController.SetStimulationState(State);
			UpdateSelectors(SelectorScope.Stimulation);
		}

		/// <summary>The flash frequency of the manual program, one step up or down, or set, within 1 and the maximum.</summary>
		public void SetFlashStimulationFrequency(FactorSetMode Mode, int Value)
		{
			SetManualFactor(Program.FlashStimProgList.GetServiceItem(FlashStimProgLibrary.Program_Manual, false, false, true) as FlashStimProgram, Mode, Value, FlashStimProgram.FrequencyMax);
		}

		/// <summary>The sound period of the manual program, one step up or down, or set.</summary>
		public void SetAudioStimulationPeriod(FactorSetMode Mode, int Value)
		{
			SetManualFactor(Program.AudioStimProgList.GetServiceItem(AudioStimProgLibrary.Program_Manual, false, false, true) as AudioStimProgram, Mode, Value, int.MaxValue);
		}

		private void SetManualFactor(StimProgram program, FactorSetMode Mode, int Value, int Max)
		{
			if (program == null || program.Entries.Count == 0)
				return;
			int factor = program.Entries[0].FactorValue;
			switch (Mode)
			{
				case FactorSetMode.Inc: factor++; break;
				case FactorSetMode.Dec: factor--; break;
				default: factor = Value; break;
			}
			program.Entries[0].FactorValue = Math.Max(1, Math.Min(Max, factor));
			if (Program.DeviceController.StimState != StimulationState.Off && Program.DeviceController.StimState != StimulationState.None)
				Program.DeviceController.SetStimulationState(StimulationState.SwitchFactor);
			UpdateSelectors(SelectorScope.Stimulation);
		}

		#endregion

		#region Manual timer

		private readonly Stopwatch manualTimer = new Stopwatch();

		/// <summary>Ticks while the manual timer runs: the navigator's timer counts.</summary>
		private System.Windows.Forms.Timer manualTimerTick;

		public bool ManualTimer_Running
		{
			get { return manualTimer.IsRunning; }
		}

		public void ManualTimerStart()
		{
			manualTimer.Start();
			if (manualTimerTick == null)
			{
				manualTimerTick = new System.Windows.Forms.Timer();
				manualTimerTick.Interval = 500;
				manualTimerTick.Tick += delegate { UpdateTimerFeatures(); };
				FormClosed += delegate { manualTimerTick.Dispose(); };
			}
			manualTimerTick.Start();
			UpdateSelectors(SelectorScope.TimerFeatures);
		}

		/// <summary>Stops the timer at zero, as the navigator shows it after its Stop.</summary>
		public void ManualTimerStop()
		{
			manualTimer.Reset();
			manualTimerTick?.Stop();
			UpdateSelectors(SelectorScope.TimerFeatures);
		}

		/// <summary>Sets the timer back to zero; a running one goes on counting from there.</summary>
		public void ManualTimerReset()
		{
			if (manualTimer.IsRunning)
				manualTimer.Restart();
			else
				manualTimer.Reset();
			UpdateSelectors(SelectorScope.TimerFeatures);
		}

		/// <summary>
		/// The navigator's timer group set from the active session's timers, which it reads: the
		/// manual timer's count, the probe timer (which nothing counts here) at zero.
		/// </summary>
		private void UpdateTimerFeatures()
		{
			ObsaNor.Session session = GetActiveSession();
			if (session != null)
			{
				session.Parameters.ManualTimer = CommonProc.ShowTimeOffset(Math.Floor(manualTimer.Elapsed.TotalSeconds), ShowTimeOptions.OnlyAssigned, ShowTimeMode.Short);
				if (session.Parameters.LocalTimer == null)
					session.Parameters.LocalTimer = CommonProc.ShowTimeOffset(0, ShowTimeOptions.OnlyAssigned, ShowTimeMode.Short);
			}
			NavigationBarHostWindow navigator = Navigator;
			if (navigator != null)
				navigator.UpdateTimerFeatures(session);
		}

		#endregion
	}
}
