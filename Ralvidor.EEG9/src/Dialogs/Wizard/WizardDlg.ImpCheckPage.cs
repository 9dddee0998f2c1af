/*
 * Builds and runs the impedance-check page of the wizard. On Initialize it adds a scale control,
 * an electrode head control, a head caption and an error tip to the designer grid, creates a
 * message timer and subscribes to impedance commands from the device controller's assembly line.
 * Entering the page engages EEG input and starts the head control's update task, and leaving stops
 * it. Incoming commands are marshalled through SyncContext to set the threshold, close the dialog,
 * or pick a critical state whose warning the timer shows after a delay. Scale and threshold edits
 * are written to ResMan.InputDefPar and passed to open EEG windows.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Ralvidor.Essentials;
using Ralvidor.Hardware;
using Ralvidor.ObsaNor;
using Ralvidor.CommonData;
using Ralvidor.EEG9.Controls;
using Ralvidor.EEG9.Managers;
using Ralvidor.EEG9.Controls.HeadControl_;

namespace Ralvidor.EEG9.Dialogs.Wizard
{
	internal partial class WizardImpPage: WizardPage
	{
		#region constants
		/// <summary>
		/// Unscaled height of the error tip; on non-data pages row 6 of the grid gets this plus 2,
		/// so 26 before scaling.
		/// </summary>
		protected int ErrorTipBaseHeight = 24;
		#endregion

		#region protected fields
		protected Controls.HeadControl_.HeadCaptionControl HeadCaption;
		protected Controls.HeadControl_.ImpedanceHeadControl ImpHeadControl;

		protected Controls.ImpedanceScaleControl ImpScaleControl;
		protected HeadControlCompound head_compound = null;
		protected IntegratedErrorTipControl ErrorControl;

		/// <summary>
		/// Ready marks a fresh start: SetMessageState never assigns it, so it lasts only until the
		/// first impedance command after entering, leaving or restarting.
		/// </summary>
		protected ImpedanceCriticalStates CurrentCriticalStates { get; set; } = ImpedanceCriticalStates.Ready;

		protected bool InputFailed = false;
		/// <summary>
		/// Delay in milliseconds before the next warning update is shown. StartDevice sets it to
		/// 100, and each SetMessageState call uses it and then sets it to 1000, so only the first
		/// update after a start is fast.
		/// </summary>
		protected int UpdateStateInterval = 100;
		#endregion

		#region private fields
		/// <summary>
		/// Warning text chosen by SetMessageState and shown by the timer; null when no warning
		/// applies.
		/// </summary>
		private String CriticalStateMessage;
		private System.Timers.Timer messagetimer;
		#endregion

		#region public methods
		public WizardImpPage()
		{
			InitializeComponent();
		}

		public WizardImpPage(WizardPageParameters Pars)
			: base(Pars)
		{
			InitializeComponent();
			layoutPanel = tableLayoutMain;
		}

		protected override Size GetAutoScrollSize()
		{
			// Fixed scroll extent of 500 by 440, whatever the grid currently holds.
			return new Size(500, 440);
		}

		internal override void Initialize(WizardDlg ParentDlg)
		{
			base.Initialize(ParentDlg);
			// Controls and the timer are created before the subscription below, so an incoming
			// command finds them in place.
			InitializeImpedanceControls();
			CreateTimer();
			
			Program.DeviceController.AssemblyLine.EventImpedanceCommand += OnImpedanceCommand;
			Program.DeviceController.AssemblyLine.ResetImpedanceDefaults();
		}
		public override void Destroy()
		{
			// The timer is destroyed first; a command that arrives before the unsubscribe then
			// meets a null timer and SetMessageState returns early.
			DestroyTimer();
			Program.DeviceController.AssemblyLine.EventImpedanceCommand -= OnImpedanceCommand;
			if (ImpScaleControl != null)
			{
				ImpScaleControl.Destroy();
			}

			if (head_compound != null)
			{
				head_compound.DestroyContents();
			}

			base.Destroy();
		}
		public override void TuneViewInternal()
		{
			if (HeadCaption != null)
			{
				HeadCaption.TuneView();
			}
		}

		#endregion

		#region protected methods
		protected override void ResizeControls()
		{
			if (HeadCaption != null)
			{
				HeadCaption.ResizeControls();
			}
			if (ImpScaleControl != null)
			{
				ImpScaleControl.ResizeControls();
			}
		}

		protected override void Localize()
		{
			labelImpedancePageCaption.Text = Strings.ImpedanceDlg_Caption;
			separatorImpedanceValues.Text = Strings.ImpedanceDlg_separatorElectrodeImpedance;

			if (ImpScaleControl != null)
			{
				ImpScaleControl.Localize();
			}
		}

		public override void BeforeEnter()
		{
			ImpHeadControl.Activate();
			CommutationProfile Commutation = null, commutationPO = null;
			// Engages EEG input and stores it on the dialog; the profile returned through
			// commutationPO drives electrode naming and the scale setup below.
			ParentDlg.MasterInput = ResMan.EngageInput(InputDataType.Eeg, ParentDlg.EngageMode, false, ref Commutation, ref commutationPO);

			ResMan.UpdateElectrodeNameMode(commutationPO);
			InitImpedanceControls(commutationPO);
			UpdateButtons();
		}
		public override void AfterEnter()
		{
			// Resetting to Ready makes OnImpedanceCommand force CriticalChanged on the next
			// command, so the warning state is recomputed from scratch.
			CurrentCriticalStates = ImpedanceCriticalStates.Ready;
			StartDevice();
		}
		public override void BeforeLeave(WizardPageKind NextPageKind, SwitchPageMode Mode)
		{
			CurrentCriticalStates = ImpedanceCriticalStates.Ready;
			// The device is stopped before the head's editing is cancelled and the control
			// deactivated, so no update task runs during that.
			StopDevice();

			if (head_compound != null)
			{
				head_compound.CancelEditing();
				head_compound.DeativateControl();
			}
		}
		#endregion

		#region private methods
		/// <summary>
		/// Places the runtime controls in the designer grid: the scale in column 1 over rows 1 to
		/// 5, the caption in column 0 row 2, the head in column 0 rows 3 and 4 (the 50-pixel row
		/// and the stretching row), and the error tip in row 6. Layout stays suspended and
		/// ControlsUpdating true for the whole build, and both are restored in finally even if a
		/// step throws.
		/// </summary>
		protected void InitializeImpedanceControls()
		{
			try
			{
				ControlsUpdating = true;
				this.SuspendLayout();
				this.tableLayoutMain.SuspendLayout();

				ImpScaleControl = new ImpedanceScaleControl();
				ImpScaleControl.Dock = DockStyle.Fill;
				ImpScaleControl.Margin = new Padding(14, 0, 14, 7);
				ImpScaleControl.AutoSizeMode = AutoSizeMode.GrowOnly;
				tableLayoutMain.Controls.Add(ImpScaleControl, 1, 1);
				tableLayoutMain.SetRowSpan(ImpScaleControl, 5);
				tableLayoutMain.SetColumnSpan(ImpScaleControl, 1);
				ImpScaleControl.ImpedanceOptionsChangedEvent += new ImpedanceOptionsChangedEventHandler(OnImpedanceOptionsChanged);

				// The head control receives RestartDevice as a callback only when the dialog
				// allows a restart for this page kind; otherwise it receives null.
				if (ParentDlg.RestartAvailable(Pars.PageKind))
				{
					ImpHeadControl = new ImpedanceHeadControl(this.RestartDevice);
				}
				else
				{
					ImpHeadControl = new ImpedanceHeadControl(null);
				}
				ImpHeadControl.BackColor = Color.Transparent;
				ImpHeadControl.Dock = DockStyle.Fill;
				ImpHeadControl.BackgroundImageLayout = ImageLayout.None;
				ImpHeadControl.Font = new Font("Segoe UI", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(204)));
				ImpHeadControl.Location = new Point(0, 0);
				ImpHeadControl.Margin = new Padding(14, 0, 0, 4);
				ImpHeadControl.Name = "ImpHeadControl";
				ImpHeadControl.TabStop = false;
				ImpHeadControl.Size = new Size(600, 600);
				tableLayoutMain.Controls.Add(ImpHeadControl, 0, 3);
				tableLayoutMain.SetRowSpan(ImpHeadControl, 2);
				tableLayoutMain.SetColumnSpan(ImpHeadControl, 1);

				HeadCaption = new HeadCaptionControl();
				HeadCaption.Dock = DockStyle.Fill;
				HeadCaption.Margin = new Padding(16, 0, 0, 0);
				tableLayoutMain.Controls.Add(HeadCaption, 0, 2);

				CreateMeasureErrorTip(tableLayoutMain);
			}
			finally
			{
				this.tableLayoutMain.ResumeLayout(false);
				this.ResumeLayout(false);
				ControlsUpdating = false;
			}
			// The compound wraps the finished head control and is required by UpdateHeadLayout;
			// every edit, select and connection-draw mode is then switched off.
			head_compound = new HeadControlCompound(ImpHeadControl);
			ImpHeadControl.SetModes(HeadEditMode.None, HeadSelectMode.None, HeadConnectionDrawMode.None);
		}
		protected void CreateMeasureErrorTip(Control ParentControl)
		{
			ErrorControl = new IntegratedErrorTipControl(false);
			ErrorControl.Visible = false;
			ErrorControl.Dock = DockStyle.Fill;
			ErrorControl.Height = SizingAndSpacing.ScaledPixels(ErrorTipBaseHeight);
			ErrorControl.Margin = new Padding(28, 0, 14, 0);
			tableLayoutMain.Controls.Add(ErrorControl, 0, 6);
			tableLayoutMain.SetRowSpan(ErrorControl, 1);
			// Data pages let row 6 size itself to the tip; other pages reserve a fixed height of
			// ErrorTipBaseHeight plus 2, so the row keeps its height whether or not the tip is
			// visible.
			if (Pars.PageKind.PageType == WizardPageType.ImpedanceData)
			{
				tableLayoutMain.RowStyles[6].SizeType = System.Windows.Forms.SizeType.AutoSize;
			}
			else
			{
				tableLayoutMain.RowStyles[6].SizeType = System.Windows.Forms.SizeType.Absolute;
				tableLayoutMain.RowStyles[6].Height = SizingAndSpacing.ScaledPixels(ErrorTipBaseHeight + 2);
			}
			ErrorControl.UpdateStateEx(false, "", false, false, "", null);
		}
		protected virtual bool AreValuesEnabled()
		{
			return true;
		}
		/// <summary>
		/// Configures the scale from the engaged master resource. With no resource the vendor stays
		/// Undefined and ThresholdSupported keeps its previous value. The method ends by rebuilding
		/// the head with an empty banner.
		/// </summary>
		protected void InitImpedanceControls(CommutationProfile Commutation)
		{
			Resource_MultiChannel resource = ResMan.GetMainMasterEngagedResource();			
			if (ImpScaleControl != null)
			{
				VendorID Vendor = VendorID.Undefined;
				if (resource != null)
				{
					Vendor = resource.Vendor;
					ImpScaleControl.ThresholdSupported = resource.IsImpedanceThresholdSupported;
				}
				ImpScaleControl.ImpValuesEnabled = AreValuesEnabled();
				ImpScaleControl.Setup(ResMan, Commutation, Vendor);
				ImpScaleControl.Enabled = true;				
				ImpScaleControl.UpdateButtons();
			}
			UpdateImpedanceControlBannerState("");
		}
		protected void UpdateImpedanceControlMode(String BannerText, CommutationProfile _Commutation)
		{
			if (ImpHeadControl == null)
			{
				return;
			}

			Color BannerColor = Color.FromArgb(255, 172, 185, 217);
			ImpHeadControl.SetActiveMode(HeadActiveMode.Default, BannerText, BannerColor);
			

			UpdateHeadLayout();

			
			ReferentKit refKit = ResMan.GetCurrentReferentKit();
			HeadCaption.SetParameters(ResMan, refKit, _Commutation, ResMan.IsInputSecured);


		

			// The reset button is offered only when a banner is given and input has failed:
			// StopDevice passes an empty string and can show it, while the final null call in
			// StartDevice never does.
			bool AddReset = (BannerText != null) && InputFailed;
			bool IsIdle = (Program.DeviceController.IsIdle);
            ImpHeadControl.UpdateButtons(AddReset, IsIdle);
			ImpHeadControl.Refresh();
		}

		protected virtual void UpdateImpedanceControlBannerState(String BannerText)
		{
			CommutationProfile commutationPO = null;
			ViewComposite viewComposite = null;

			viewComposite = ResMan?.session?.View;
			if (ImpHeadControl != null)
			{
				// Layers and electrode space are rebuilt on every call;
				// DeployImpedanceElectrodeSpace fills commutationPO, which reaches the caption
				// through UpdateImpedanceControlMode.
				ImpHeadControl.CreateLayers_();
				ImpHeadControl.SetResourceManager(ResMan);
				ImpHeadControl.DeployImpedanceElectrodeSpace(EngageInputMode.Auto, ref commutationPO);
			}

			UpdateImpedanceControlMode(BannerText, commutationPO);
		}

		/// <summary>
		/// Applies edits from the scale control. Mode is a bit set: value 1 stores the new scale,
		/// and value 2 stores the threshold but counts as a change only when the active scale's
		/// service is thresholdex. When not initializing, value 64 redraws the head at once, and
		/// any change is passed to every open EEG window and triggers an asynchronous redraw.
		/// </summary>
		protected virtual void OnImpedanceOptionsChanged(object sender, ImpedanceOptionsChangedEventArgs Args)
		{
			// While interaction is suspended nothing is written to InputDefPar.
			if (this.InteractionSuspended)
			{
				return;
			}

			bool Change = false;
			if (((int)Args.Mode & 1) != 0)
			{
				ResMan.InputDefPar.ImpedanceScaleCompactFileName = Args.Scale.Parameters.CompactFileName;
				ResMan.InputDefPar.ActiveImpedanceScale = Args.Scale;
				Change = true;
			}
			if (((int)Args.Mode & 2) != 0)
			{
				ResMan.InputDefPar.ImpedanceThresholdValue = Args.ThresholdValue;
				if ((ResMan.InputDefPar.ActiveImpedanceScale != null) && (ResMan.InputDefPar.ActiveImpedanceScale.Parameters.ServiceID == "thresholdex"))
				{
					Change = true;
				}
			}
			if (Args.Initializing == false)
			{
				if (((int)Args.Mode & 64) != 0)
				{
					if (ImpHeadControl != null)
					{
						ImpHeadControl.Render(true);
					}
				}
				if (Change)
				{
					if (ParentDocForm != null)
					{
						List<DocumentWindow> docs = ParentDocForm.GetDocumentWindows();
						if (docs != null)
						{
							foreach (var doc in docs)
							{
								var doc_ = doc as EEGWindow;
								if (doc_ != null)
								{
									doc_.DoImpedanceGradientScaleChanged(Args.Mode, Args.ThresholdValue);
								}
							}
						}
					}

					if (ImpHeadControl != null)
					{
						ImpHeadControl.RenderAsync();
					}
				}
			}
		}

		/// <summary>
		/// Shows only electrodes that are allowed, displayed on the head and valid; with no ResMan
		/// or electrode space the head gets an empty layout. Requires ImpHeadControl and
		/// head_compound, both built by InitializeImpedanceControls.
		/// </summary>
		protected void UpdateHeadLayout()
		{
			List<UIDItem> LayoutElectrodes = new List<UIDItem>();
			if (ResMan != null)
			{
				if (ResMan.electrodeSpace != null)
				{
					foreach (var rel in ResMan.electrodeSpace)
					{
						if (rel.Allowed && rel.DisplayedOnHead && rel.Valid)
						{
							LayoutElectrodes.Add(rel);
						}
					}
				}
			}
			ImpHeadControl.ResetElectrodeLayout(true);
			head_compound.ElectrodesAndConnectionsWasChanged(LayoutElectrodes, null, true, null);
		}

		public override void UpdateButtons()
		{
			try
			{
				ControlsUpdating = true;
				if (ImpScaleControl != null)
				{
					ImpScaleControl.UpdateButtons();
				}
			}
			finally
			{
				ControlsUpdating = false;
			}
		}
		#endregion

		#region task
		protected virtual int GetUpdateMilliseconds()
		{
			return 100;
		}
		/// <summary>
		/// Shows the connect banner, starts the head's update task on SyncContext at
		/// GetUpdateMilliseconds intervals, then redraws with no banner. UpdateStateInterval is
		/// reset to 100 so the first warning after a start appears quickly.
		/// </summary>
		protected virtual void StartDevice()
		{
			UpdateImpedanceControlBannerState(Strings.WizardDlg_ImpedanceState_Connect);

			if (ImpHeadControl != null)
			{
				ImpHeadControl.SetCriticalStates(CurrentCriticalStates);
				UpdateStateInterval = 100;
				ImpHeadControl.StartUpdateTask(SyncContext, GetUpdateMilliseconds());
			}

			UpdateImpedanceControlBannerState(null);
			UpdateButtons();
		}
		/// <summary>
		/// Shows the disconnect banner while stopping, then redraws with an empty banner and no
		/// profile and clears the error tip.
		/// </summary>
		protected virtual void StopDevice()
		{
			UpdateImpedanceControlBannerState(Strings.WizardDlg_ImpedanceState_Disconnect);

			if (ImpHeadControl != null)
			{
				ImpHeadControl.SetCriticalStates(CurrentCriticalStates);
				ImpHeadControl.StopUpdateTask();
			}

			UpdateImpedanceControlMode("", null);
			ErrorControl.UpdateStateEx(false, "", false, false, "", null);
		}

		public virtual void RestartDevice()
		{
			CurrentCriticalStates = ImpedanceCriticalStates.Ready;
			StartDevice();
		}

		#endregion
		
		#region iu update
		protected void CriticalChange(ImpedanceCriticalStates criticalStates)
		{
			// Send blocks the caller until SetMessageState has run on the page's synchronization
			// context.
			SyncContext.Send(new System.Threading.SendOrPostCallback(delegate (object state)
			{
				SetMessageState(criticalStates);
			}), null);
		}

		protected void ThresholdChange(int ThresholdValue)
		{
			var ThresholdValue_ = ThresholdValue;
			SyncContext.Send(new System.Threading.SendOrPostCallback(delegate (object state)
			{
				ImpScaleControl.SetThreshold(ThresholdValue_, false);
			}), null);
		}

		protected virtual void ProcessImpedanceCommand(ImpedanceCommand Cmd, int ThresholdValue, ImpedanceCriticalStates CriticalStates)
		{
			// The critical and threshold checks run only when some bit of the low byte is set;
			// YesComplete is tested regardless and closes the dialog on the context.
			if (((int)Cmd & 0xFF) != 0)
			{
				if ((Cmd & (ImpedanceCommand.CriticalChanged | ImpedanceCommand.ImpedanceCritical)) != 0)
				{
					CriticalChange(CriticalStates);
				}
				if ((Cmd & ImpedanceCommand.ThresholdChanged) != 0)
				{
					ThresholdChange(ThresholdValue);
				}
			}
			if ((Cmd & ImpedanceCommand.YesComplete) != 0)
			{
				SyncContext.Send(new System.Threading.SendOrPostCallback(delegate (object state)
				{
					ParentDlg.Close();
				}), null);
			}
		}

		internal void OnImpedanceCommand(object sender, ImpedanceEventArgs e)
		{
			ImpedanceCommand Cmd = e.command;
			ImpedanceCriticalStates CriticalStates = e.CriticalStates;
			int ThresholdValue = e.ThresholdValue;
			if (CurrentCriticalStates == ImpedanceCriticalStates.Ready)
			{
				// While the state is still Ready, the command is treated as a critical change, so
				// the first command after a start always updates the warning even if the device
				// reports no change.
				Cmd |= ImpedanceCommand.CriticalChanged;
			}
			ProcessImpedanceCommand(Cmd, ThresholdValue, CriticalStates);
		}

		/// <summary>
		/// Reduces the state flags to one state by priority Invalid, IncompatiblityResource, User,
		/// HighRef, then None; for example User plus HighRef gives User. The message text changes
		/// only when that state changes. The timer restarts on every call, so the tip and head
		/// update once the interval passes without a new call. Does nothing before CreateTimer or
		/// after DestroyTimer.
		/// </summary>
		public void SetMessageState(ImpedanceCriticalStates CriticalStates)
		{
			if (this.messagetimer == null)
			{
				return;
			}
			ImpedanceCriticalStates OldState = CurrentCriticalStates;
			if ((CriticalStates & ImpedanceCriticalStates.Invalid) != 0)
			{
				CurrentCriticalStates = ImpedanceCriticalStates.Invalid;
			}
			else if ((CriticalStates & ImpedanceCriticalStates.IncompatiblityResource) != 0)
			{
				CurrentCriticalStates = ImpedanceCriticalStates.IncompatiblityResource;
			}
			else if ((CriticalStates & ImpedanceCriticalStates.User) != 0)
			{
				CurrentCriticalStates = ImpedanceCriticalStates.User;
			}
			else if ((CriticalStates & ImpedanceCriticalStates.HighRef) != 0)
			{
				CurrentCriticalStates = ImpedanceCriticalStates.HighRef;
			}
			else
			{
				CurrentCriticalStates = ImpedanceCriticalStates.None;
			}

			if (OldState != CurrentCriticalStates)
			{
				switch (CurrentCriticalStates)
				{
					case ImpedanceCriticalStates.HighRef:
						CriticalStateMessage = Strings.ImpedanceDlg_Warning_HighRef;
						break;
					case ImpedanceCriticalStates.Invalid:
						CriticalStateMessage = Strings.ImpedanceDlg_Warning_UnsupportedSamplingRate;
						break;
					case ImpedanceCriticalStates.IncompatiblityResource:
						CriticalStateMessage = Strings.ImpedanceDlg_Warning_UnsupportedElectrodeType;
						break;
					case ImpedanceCriticalStates.User:
						CriticalStateMessage = "_User restricted";
						break;
					default:
						CriticalStateMessage = null;
						break;
				}
			}
#pragma warning disable S1199 // Nested blocks of code should not be used
			{
				if (this.messagetimer.Enabled)
				{
					this.messagetimer.Stop();
				}
				this.messagetimer.Interval = UpdateStateInterval;
				UpdateStateInterval = 1000;
				// The dialog is marked restricted when any of bits 1 to 7 is set in the chosen
				// state; bit 0 alone does not count.
				ParentDlg.ImpedanceWasRestricted = (((int)CurrentCriticalStates & 0xFE) != 0);
				this.messagetimer.Start();
			}
#pragma warning restore S1199 // Nested blocks of code should not be used
		}
		#endregion

		#region timer
		private void CreateTimer()
		{
			this.messagetimer = new System.Timers.Timer
			{
				Interval = 1000
			};
			this.messagetimer.Elapsed += OnMessagetimer_Elapsed;
		}
		/// <summary>
		/// Runs on a thread-pool thread, so the UI work is marshalled with Invoke: it applies the
		/// message and state and then stops the timer, so each start fires once. Exceptions from
		/// Invoke or the delegate are discarded.
		/// </summary>
		private void OnMessagetimer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
		{
			if (Created && !IsDisposed && !Disposing)
			{
				try
				{
					Invoke(new MethodInvoker(delegate
					{
						ErrorControl.UpdateStateEx(CriticalStateMessage);
						ImpHeadControl.SetCriticalStates(CurrentCriticalStates);
#pragma warning disable S1199 // Nested blocks of code should not be used
						{
							if (this.messagetimer != null)
							{
								this.messagetimer.Stop();
							}
						}
#pragma warning restore S1199 // Nested blocks of code should not be used
					}));
				}
				catch (Exception)
				{
				}
			}
		}
		/// <summary>
		/// The handler is unhooked and the field nulled so later SetMessageState calls return
		/// early.
		/// </summary>
		private void DestroyTimer()
		{
			if (this.messagetimer != null)
			{
				this.messagetimer.Elapsed -= OnMessagetimer_Elapsed;
				this.messagetimer.Stop();
				this.messagetimer.Dispose();
				this.messagetimer = null;
			}
		}
		#endregion

	}
}
