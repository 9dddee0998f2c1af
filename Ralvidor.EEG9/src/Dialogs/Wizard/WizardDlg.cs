/*
 * Runs a modal, multi-page setup wizard whose page set, captions and buttons depend on a global
 * mode, and shows one page at a time in the main panel, with toggle buttons on the left and
 * Prev/Next/Finish/Cancel at the bottom for moving between pages. SetUp stores the mode and
 * resource manager. It then engages an input and snapshots the settings, builds the pages and
 * their buttons, initializes and styles them, and opens a start page without AfterEnter; OnShown
 * completes that entry. Page moves funnel into the three-argument SwitchPage, which lets the
 * current page veto or redirect the move and checks key settings of pages passed on forward moves.
 * UpdateButtons recomputes page availability and button states after each move. Closing asks
 * QuitAllowed, then restores the snapshots if the wizard was cancelled, tears the pages down and
 * stores the window bounds.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Xml.Serialization;
using System.Threading;
using System.Windows.Forms;
using Ralvidor.CommonData;
using Ralvidor.EEG9.Controls;
using Ralvidor.EEG9.Managers;
using Ralvidor.Essentials;
using Ralvidor.Hardware;
using Ralvidor.ObsaNor;
using Ralvidor.Parameters;
using Ralvidor.SharedTypes;
using WeifenLuo.WinFormsUI.Docking;
using Elegant.Ui;
using MessageBoxButtons = System.Windows.Forms.MessageBoxButtons;
using MessageBox = System.Windows.Forms.MessageBox;
using Button = Elegant.Ui.Button;
using Label = Elegant.Ui.Label;
using Panel = Elegant.Ui.Panel;
using Ralvidor.EEG9.Protection;

#pragma warning disable IDE0066
#pragma warning disable CS0169

namespace Ralvidor.EEG9.Dialogs.Wizard
{
    public partial class WizardDlg: System.Windows.Forms.Form
	{
		#region "        Construction & Destruction                                                                                       "
		/// <summary>
		/// Debug layout switch. It is read by the constructor, CreateDivider and TuneView, so
		/// setting it after construction affects only later TuneView calls (debug colours).
		/// </summary>
		public bool _DebugMode = false;
		/// <summary>
		/// One-pixel left divider created in the constructor; SetUp hides it when the wizard has a
		/// single page.
		/// </summary>
		Divider divider = null;
		/// <summary>
		/// Selected by SetUp; drives InitGlobalMode, CreateDefaultPageList, Localize, the quit
		/// prompts and feature-change handling.
		/// </summary>
		public WizardGlobalMode GlobalMode;
		/// <summary>
		/// Set to true only by the Finish button. OnFormClosing reads it to choose between saving
		/// and cancelling, and always resets it afterwards, even when the close is vetoed.
		/// </summary>
		private bool SaveSettings = false;
		/// <summary>
		/// These four flags are set per mode in InitGlobalMode and applied to button visibility by
		/// UpdateButtons.
		/// </summary>
		private bool ButtonNextPrevAvailable = false;
		private bool ButtonFinishAvailable   = false;
		private bool ButtonRestartAvailable  = false;
		private bool ButtonOptionsAvailable  = false;
		/// <summary>
		/// When false, closing without Finish still keeps the edited settings: DeinitGlobalMode
		/// skips restoring the snapshots and pages are deinitialized as not cancelled.
		/// </summary>
		private bool SettingsCanBeCancelled  = true;
		/// <summary>
		/// Chooses which stored window bounds OnFormLoad applies and OnFormClosing saves.
		/// </summary>
		WindowsBoundsType BoundsType = WindowsBoundsType.Generic;
		/// <summary>
		/// Snapshots cloned at the end of InitGlobalMode; DeinitGlobalMode restores them on a
		/// cancel that is allowed.
		/// </summary>
		SystemParameters ReservedSysPar = null;
		InputDefaultParameters ReservedInputDefPar = null;
		/// <summary>
		/// True when the page list has exactly one page, e.g. the standalone impedance mode.
		/// </summary>
		private bool SinglePageMode = false;
		/// <summary>
		/// Makes the DPI scaling in TuneView happen once, although TuneView can run again after a
		/// language change.
		/// </summary>
		private bool PageScaled = false;
		public bool ImpedanceWasRestricted;

		private static NLog.Logger logger = NLog.LogManager.GetCurrentClassLogger();

		/// <summary>
		/// Must be created on the UI thread, because the SynchronizationContext captured here is
		/// that of the creating thread.
		/// </summary>
		internal WizardDlg(DocumentForm ParentDocForm)
		{
			this.ParentDocForm = ParentDocForm;
			context = SynchronizationContext.Current;

			// The divider is created before InitializeComponent, so it is the first control in the
			// form's collection.
			CreateDivider();

			InitializeComponent();

			if (_DebugMode)
			{
				panelMain.Padding = new Padding(12, 12, 12, 12);
				panelMain.Margin = new Padding(11, 11, 11, 11);
			}
			else
			{
				panelMain.Padding = new Padding(0, 0, 0, 0);
				panelMain.Margin = new Padding(0, 0, 0, 0);
			}

			// The feature protector holds this handler, so Destroy must be called to unsubscribe
			// before the form is dropped.
			Protector.Instance.EnabledChanged += OnEnabledFeaturesChanged;
		}

		/// <summary>
		/// Drops the external subscription and references; pages are destroyed separately by
		/// DestroyAll during closing.
		/// </summary>
		public void Destroy()
		{
			Protector.Instance.EnabledChanged -= OnEnabledFeaturesChanged;

			ParentDocForm = null;
			context = null;
			MasterInput = null;
			patInfo = null;
			if(ReservedSysPar != null) ReservedSysPar = null;
			if(ReservedInputDefPar  != null) ReservedInputDefPar = null;
		}

		/// <summary>
		/// Re-enters the current page (BeforeEnter, then UpdateButtons) when enabled features
		/// change, on the UI thread. Ambulatory mode ignores the event, and a disposed form or one
		/// without a window handle is skipped because Invoke needs a handle.
		/// </summary>
		private void OnEnabledFeaturesChanged(object sender, EnabledFeaturesChangedEventArgs e)
		{
			if (this.GlobalMode == WizardGlobalMode.Ambulatory)
			{
				return;
			}

			Exception xi = null;

			if (this.Disposing || this.IsDisposed)
			{
				return;
			}

			if (!this.IsHandleCreated)
			{
				return;
			}

			// The inner Invoke runs synchronously, so an exception from the page is caught into xi
			// before Invoke returns to this method.
			Action launch = () =>
			{
				this.Invoke(new Action(() =>
				{
					try
					{
						if (this.CurrentPage != null)
						{
							this.CurrentPage.BeforeEnter();
							this.UpdateButtons();
						}
					}
					catch (Exception xi_)
					{
						xi = xi_;
					}
				}));
			};

			// Off the UI thread the outer Invoke marshals the call, and the inner Invoke then runs
			// directly because it is already on that thread.
			if (this.InvokeRequired)
			{
				this.Invoke(new Action(() =>
				{
					launch();
				}));
			}
			else
			{
				launch();
			}

			// A page failure surfaces on the calling thread wrapped in a new exception, with the
			// original as its inner exception.
			if (xi != null)
			{
				throw new Exception("Forwarded exception", xi);
			}
		}

		private void CreateDivider()
		{
			// The divider receives the debug flag as it stands at construction time.
			divider = new Divider(_DebugMode);
			divider.Width = 1;
			divider.Dock = DockStyle.Left;
			this.Controls.Add(divider);
        }



        #endregion
        #region "        Global resources                                                                                       "
        /// <summary>
        /// Context of the thread that created the form; Destroy clears it.
        /// </summary>
        public SynchronizationContext context
		{
			get;
			private set;
		}

		/// <summary>
		/// Supplies the document sessions for the Information page list and the application options
		/// dialog for the Options button.
		/// </summary>
		internal DocumentForm ParentDocForm
		{
			get;
			private set;
		}

		/// <summary>
		/// Reset to Auto by InitGlobalMode, then chosen per mode and passed to ResMan.EngageInput.
		/// </summary>
		public Ralvidor.EEG9.Managers.EngageInputMode EngageMode
		{
			get;
			private set;
		} = Ralvidor.EEG9.Managers.EngageInputMode.Auto;

		/// <summary>
		/// Set by SetUp; when it is null, SetUp returns false before anything is engaged.
		/// </summary>
		public ResourceManager ResMan
		{
			get;
			private set;
		}

		/// <summary>
		/// Working Input composite passed from .GARLARA
		/// </summary>
		public InputComposite MasterInput
		{
			// Assigned from ResMan.EngageInput in InitGlobalMode and cleared by Destroy.
			get;
			set;
		}

		/// <summary>
		/// Current Peatient data for immediate update from Patient tab
		/// </summary>
		public PatientInformation patInfo
		{
			// Set by SetUp; it stays null when no patient information is passed.
			get;
			private set;
		}

		#endregion
		#region "        Global Config                                                                                       "
		/// <summary>
		/// Maps the global mode to input engagement, window bounds kind and button availability.
		/// For example, Ambulatory engages the device, shows Next/Prev, Finish, Restart and
		/// Options, shows the form in the taskbar and allows cancelling; Information engages a file
		/// input and disallows restoring settings on close.
		/// </summary>
		private void InitGlobalMode()
		{
			EngageMode = EngageInputMode.Auto;
			switch (GlobalMode)
			{
				case WizardGlobalMode.Information:
					{
						ButtonNextPrevAvailable = true;

						EngageMode = EngageInputMode.File;
						BoundsType = WindowsBoundsType.CaseInformationDlgEx;
						SettingsCanBeCancelled = false;
						ButtonOptionsAvailable = false;
					}
					break;
				case WizardGlobalMode.ImpedanceStandalone:
					{
						EngageMode = EngageInputMode.Device;
						BoundsType = WindowsBoundsType.ImpedanceWizard;
						SettingsCanBeCancelled = false;
						ButtonOptionsAvailable = false;
					}
					break;
				case WizardGlobalMode.Ambulatory:
					{
						ButtonNextPrevAvailable = true;
						ButtonFinishAvailable = true;
						ButtonRestartAvailable = true;

						EngageMode = EngageInputMode.Device;
						BoundsType = WindowsBoundsType.AmbulatoryWizard;
						ShowInTaskbar = true;
						SettingsCanBeCancelled = true;
						ButtonOptionsAvailable = true;
					}
					break;
				case WizardGlobalMode.BiofeedbackPrimary:
				case WizardGlobalMode.BiofeedbackSecondary:
					{
						ButtonNextPrevAvailable = true;
						ButtonFinishAvailable = true;
						ButtonRestartAvailable = true;

						EngageMode = EngageInputMode.Device;
						BoundsType = WindowsBoundsType.BioWizard;
						ShowInTaskbar = true;
						SettingsCanBeCancelled = true;
						ButtonOptionsAvailable = true;
					}
					break;
				case WizardGlobalMode.PSG:
				default:
					{
						EngageMode = EngageInputMode.Device;
						BoundsType = WindowsBoundsType.Generic;
						SettingsCanBeCancelled = true;
						ButtonOptionsAvailable = false;
					}
					break;
			}

			// The input is engaged before the snapshots are taken, so the snapshots reflect the
			// state right after engagement.
			MasterInput = ResMan.EngageInput(InputDataType.Numeric, EngageMode, false);
			// Clones are kept so that edits made through the wizard to the live parameter objects
			// do not reach the reserve copies.
			ReservedInputDefPar = ResMan.InputDefPar.Clone() as InputDefaultParameters;
			ReservedSysPar = Config.Data.SysPar.Clone() as SystemParameters;
		}

		/// <summary>
		/// A cancel restores the snapshots only when the mode allows it. For example, closing the
		/// Information wizard passes CancelMode true, but SettingsCanBeCancelled is false there, so
		/// nothing is restored and pages get Deinitialize(false).
		/// </summary>
		private void DeinitGlobalMode(bool CancelMode)
		{
			bool CancelModeReal = CancelMode && SettingsCanBeCancelled;
			if(CancelModeReal)
			{
				{
					ResMan.InputDefPar.TransferFrom(ReservedInputDefPar);
					// The live system parameters get a fresh clone, so the reserve copy itself is
					// never handed out.
					Config.Data.SysPar = ReservedSysPar.Clone() as SystemParameters;
				}
			}
			// Each page is deinitialized with the same effective cancel flag.
			foreach(WizardPage pg in PageList)
			{
				pg.Deinitialize(CancelModeReal);
			}
			switch(GlobalMode)
			{
				case WizardGlobalMode.Ambulatory:
				{
				}
				break;
			}
		}
		#endregion
		#region "        Public Interface                                                                                       "

		/// <summary>
		/// Modal dialog wizard setup
		/// </summary>
		public bool SetUp(WizardGlobalMode GlobalMode, ResourceManager ResMan, WizardPageType CurrentPageType, PatientInformation patInfo)
		{
			// Order matters: mode and ResMan first, then input engagement and snapshots, then
			// pages, then styling, then the start page. Returns false only when ResMan is null.
			logger.Info("Wizard Start. Mode: " + GlobalMode.ToString());
			this.GlobalMode = GlobalMode;
			this.ResMan = ResMan;

			if (this.ResMan == null)
			{
				return false;
			}

			InitGlobalMode();
			if (patInfo != null)
				this.patInfo = patInfo;
			else
				this.patInfo = null;

			// Clearing the navigation panel also removes the designer's hidden dummy toggle
			// button, so only page buttons remain for EqualizeButtons and Localize.
			PageList = null;
			CurrentPage = null;
			flowLayoutPanelNavigationGroup.Controls.Clear();

			CreateDefaultPageList();

			//Remember: no controls may be added during this call-up
			foreach (WizardPage pg in PageList)
			{
				pg.Initialize(this);
			}

			// Hiding the navigation column leaves the single page alone in the main panel.
			SinglePageMode = PageList.Count == 1;
			panelPageButtons.Visible = !SinglePageMode;
			divider.Visible = !SinglePageMode;

			// Styling and localization run before the start page is entered, so the first layout
			// already uses scaled sizes and final captions.
			TuneView();

			// Setup mode opens the requested page, or the default page when none matches, without
			// AfterEnter. OnShown calls AfterEnter once the form is visible.
			WizardPageKind startKind = WizardPageKind.Default;
			// The first page whose type matches wins; with several session pages, the first
			// session page is chosen.
			foreach (WizardPage pg in PageList)
			{
				if (pg.Pars.PageKind.PageType == CurrentPageType)
				{
					startKind = pg.Pars.PageKind;
					break;
				}
			}
			// Passing Unknown as the current kind means no page is left and no BeforeLeave runs.
			SwitchPage(WizardPageKind.Unknown, startKind, SwitchPageMode.Setup);

			// A new setup always starts as not saving.
			SaveSettings = false;

			return true;
		}

		/// <summary>
		/// Called from OnFormClosing after DeinitGlobalMode.
		/// </summary>
		private void DestroyAll()
		{
			if(PageList != null)
			{
				foreach(WizardPage pg in PageList)
				{
					pg.Destroy();
				}
			}
		}

		/// <summary>
		/// mediator from Lib.AppMainWindow.TuneAppearence()
		/// </summary>
		public void TuneView()
		{
			// Layout is suspended while colours, page styling and button sizes change, and is
			// resumed with a full layout even if a step throws.
			try
			{
				this.SuspendLayout();

				// SizingAndSpacing.ScaleFormDpi runs only on the first call; later calls skip it
				// through PageScaled.
				if (PageScaled == false)
				{
					SizingAndSpacing.ScaleFormDpi(this);
					PageScaled = true;
				}

				if (_DebugMode)
				{
					panelMain.BackColor = Color.Yellow;
					tableLayoutPanelButtons.BackColor = Color.Pink;
					panelCategories.BackColor = Color.Green;
					flowLayoutPanelNavigationGroup.BackColor = Color.Aquamarine;
				}
				else
				{
					// Outside debug mode the panels take the skin's panel colour and the
					// navigation strip is transparent over the categories panel.
					Color clrPanelBackground = Skin.GetPanelBackColor();
					panelMain.BackColor = clrPanelBackground;
					tableLayoutPanelButtons.BackColor = clrPanelBackground;
					panelCategories.BackColor = SystemColors.Window;
					flowLayoutPanelNavigationGroup.BackColor = Color.Transparent;
				}

				// Expects the page list to exist, which SetUp guarantees by building it before
				// calling TuneView.
				for (var i = 0; i < PageList.Count; i++)
				{
					WizardPage pg = PageList[i];
					pg.TuneView();
				}

				// Captions are set before sizing, because EqualizeButtons measures the localized
				// text.
				Localize();
				ResizeControls();
			}
			finally
			{
				this.ResumeLayout(true);
			}
		}

		/// <summary>
		/// Navigation buttons are equalized, then the Finish button is sized through
		/// SizingAndSpacing with a base width of 75.
		/// </summary>
		private void ResizeControls()
		{
			EqualizeButtons();
			SizingAndSpacing.SetButtonBaseWidth(buttonFinish, true, 75);
		}

		/// <summary>
		/// Gives every navigation button the width of the widest caption plus 16 pixels and a
		/// scaled height of 22, then widens the columns around them. Each child is cast to
		/// Elegant.Ui.Control, so only such controls may be placed in the navigation group.
		/// </summary>
		private void EqualizeButtons(bool workOnVisibleOnly = false)
		{
			Int32 matrixWidth;
			Int32 buttonHeight;
			float width = 0;
			float maxWidth = 0;

			try
			{
				flowLayoutPanelNavigationGroup.SuspendLayout();

				using (Graphics grfx = flowLayoutPanelNavigationGroup.CreateGraphics())
				{
					foreach (Elegant.Ui.Control inner in flowLayoutPanelNavigationGroup.Controls)
					{
						if (inner is Elegant.Ui.ButtonBase)
						{
							SizeF size = grfx.MeasureString(inner.Text, inner.Font);
							width = size.Width;
							if (width > maxWidth)
							{
								maxWidth = width;
							}
						}
					}
				}

				// Example: a widest caption measured at 84.3 pixels gives 100; at 100% scaling the
				// strip becomes 102 and the left panel 120.
				matrixWidth = (int)maxWidth + 16;
				buttonHeight = SizingAndSpacing.ScaledPixels(22);

				foreach (Elegant.Ui.Control inner in flowLayoutPanelNavigationGroup.Controls)
				{
					if (inner is Elegant.Ui.ButtonBase)
					{
						inner.Width = matrixWidth;
						inner.Height = buttonHeight;
					}
				}

				flowLayoutPanelNavigationGroup.Width = matrixWidth + SizingAndSpacing.ScaledPixels(2);
				panelPageButtons.Width = flowLayoutPanelNavigationGroup.Width + SizingAndSpacing.ScaledPixels(18);
				// The Options button follows the categories panel width as it stands when this
				// line runs.
				buttonOptions.Width = panelCategories.Width;
			}
			finally
			{
				flowLayoutPanelNavigationGroup.ResumeLayout();
			}
		}

		/// <summary>
		/// Sets the caption and Finish/Cancel texts per mode. PSG and any other mode keep the
		/// designer texts for the caption and Finish. Then it sets each page button's text and
		/// tooltip by page type, and finally the common buttons.
		/// </summary>
		private void Localize()
		{
			switch (GlobalMode)
			{
				case WizardGlobalMode.Information:
					{
						this.Text = Ralvidor.EEG9.Dialogs.Strings.CaseInformationDlgEx_Caption;

						buttonCancel.Text = CommonData.CommonStrings.Common_Close;
					}
					break;
				case WizardGlobalMode.ImpedanceStandalone:
					{
						this.Text = Ralvidor.EEG9.Dialogs.Strings.ImpedanceDlg_Caption;

						buttonCancel.Text = CommonData.CommonStrings.Common_Close;
					}
					break;
				case WizardGlobalMode.Ambulatory:
					{
						this.Text = Ralvidor.EEG9.Dialogs.Strings.AmbulatoryWizardDlg_Caption;

						buttonFinish.Text = Strings.AmbulatoryWizardDlg_ButtonOK_Text;
						buttonFinish.ScreenTip.Text = Strings.AmbulatoryWizardDlg_ButtonOK_Tip;

						buttonCancel.Text = CommonData.CommonStrings.Common_Quit;
					}
					break;
				case WizardGlobalMode.BiofeedbackPrimary:
					{
						// In test mode the biofeedback caption carries a primary or secondary
						// marker to tell the two wizards apart.
						if (Program.TestModeEnabled)
						{
							this.Text = Ralvidor.EEG9.Dialogs.Strings.BioWizardDlg_Caption + "(PRIMARY)";
						}
						else
						{
							this.Text = Ralvidor.EEG9.Dialogs.Strings.BioWizardDlg_Caption;
						}

						buttonFinish.Text = Ralvidor.EEG9.Dialogs.Strings.WizardDlg_ButtonOK_Text;
						buttonFinish.ScreenTip.Text = Ralvidor.EEG9.Dialogs.Strings.WizardDlg_ButtonOK_Tip;

						buttonCancel.Text = CommonData.CommonStrings.Common_Quit;
					}
					break;
				case WizardGlobalMode.BiofeedbackSecondary:
					{
						if (Program.TestModeEnabled)
						{
							this.Text = Ralvidor.EEG9.Dialogs.Strings.BioWizardDlg_Caption + "(SECONDARY)";
						}
						else
						{
							this.Text = Ralvidor.EEG9.Dialogs.Strings.BioWizardDlg_Caption;
						}

						buttonFinish.Text = Ralvidor.EEG9.Dialogs.Strings.WizardDlg_ButtonOK_Text;
						buttonFinish.ScreenTip.Text = Ralvidor.EEG9.Dialogs.Strings.WizardDlg_ButtonOK_Tip;

						buttonCancel.Text = CommonData.CommonStrings.Common_Quit;
					}
					break;
				default:
					{
					}
					break;
			}

			// Modes that show Finish get the wizard-quit tooltip on Cancel; the others get the
			// simple-close tooltip.
			if (GlobalMode == WizardGlobalMode.Ambulatory || GlobalMode == WizardGlobalMode.BiofeedbackPrimary || GlobalMode == WizardGlobalMode.BiofeedbackSecondary)
			{
				buttonCancel.ScreenTip.Text = Ralvidor.EEG9.Dialogs.Strings.WizardDlg_ButtonWizardQuit_Tip;
			}
			else
			{
				buttonCancel.ScreenTip.Text = Ralvidor.EEG9.Dialogs.Strings.WizardDlg_ButtonSimpleQuit_Tip;
			}

			if (PageList != null)
			{
				for (var i = 0; i < PageList.Count; i++)
				{
					WizardPage pg = PageList[i];
					ToggleButton ctrl = pg.Button;
					if (ctrl != null)
					{
						var pagetype = pg.Pars.PageKind.PageType;
						switch (pagetype)
						{
							case WizardPageType.Hardware:
								{
									ctrl.Text = Ralvidor.EEG9.Dialogs.Strings.ApplicationOptionsDlg_ToggleButtonDevices_Text;
									ctrl.ScreenTip.Text = Ralvidor.EEG9.Dialogs.Strings.ApplicationOptionsDlg_ToggleButtonDevices_Tip;
								}
								break;
							case WizardPageType.InputParameters:
								{
									ctrl.Text = Ralvidor.EEG9.Dialogs.Strings.ApplicationOptionsDlg_ToggleButtonInputParameters_Text;
									ctrl.ScreenTip.Text = Ralvidor.EEG9.Dialogs.Strings.ApplicationOptionsDlg_ToggleButtonInputParameters_Tip;
								}
								break;
							case WizardPageType.BioProtocols:
								{
									ctrl.Text = Ralvidor.EEG9.Dialogs.Strings.BioWizardlDlg_Page_Protocols;
									ctrl.ScreenTip.Text = Ralvidor.EEG9.Dialogs.Strings.BioWizardlDlg_PageButtonProtocols_Tip;
								}
								break;
							case WizardPageType.Impedance1:
							case WizardPageType.Impedance2:
							case WizardPageType.ImpedanceIntegrated:
								{
									// Numbered page kinds get "#n" appended; for example, the
									// standalone impedance page has data index 0 and is captioned
									// with "#1".
									ctrl.Text = GetButtonCaption(Strings.WizardDlg_Page_Impedance, pg.Pars.PageKind, false);
									ctrl.ScreenTip.Text = GetButtonCaption(Strings.WizardDlg_PageButtonImpedance_Tip, pg.Pars.PageKind, true);
								}
								break;
							case WizardPageType.PatientData:
								{
									ctrl.Text = Strings.CaseInformationDlgEx_buttonPatient_Text;
									ctrl.ScreenTip.Text = Strings.CaseInformationDlgEx_buttonPatient_Tip;
								}
								break;
							case WizardPageType.SessionData:
								{
									ctrl.Text = GetButtonCaption(Strings.CaseInformationDlgEx_buttonSession_Text, pg.Pars.PageKind, false);
									ctrl.ScreenTip.Text = GetButtonCaption(Strings.CaseInformationDlgEx_buttonSession_Tip, pg.Pars.PageKind, true);
								}
								break;
							case WizardPageType.ImpedanceData:
								{
									ctrl.Text = Strings.CaseInformationDlgEx_buttonImpedance_Text;
									ctrl.ScreenTip.Text = Strings.CaseInformationDlgEx_buttonImpedance_Tip;
								}
								break;
							case WizardPageType.Record:
								{
									ctrl.Text = Ralvidor.EEG9.Dialogs.Strings.AmbulatoryWizardDlg_Page_Final;
									ctrl.ScreenTip.Text = Ralvidor.EEG9.Dialogs.Strings.WizardDlg_PageButtonFinal_Tip;
								}
								break;
							case WizardPageType.Final:
								{
									ctrl.Text = Ralvidor.EEG9.Dialogs.Strings.WizardDlg_Page_Final;
									ctrl.ScreenTip.Text = Ralvidor.EEG9.Dialogs.Strings.WizardDlg_PageButtonFinal_Tip;
								}
								break;
						}
					}
				}
			}


			buttonPrev.Text = CommonData.CommonStrings.Common_Prev;
			buttonPrev.ScreenTip.Text = Ralvidor.EEG9.Dialogs.Strings.WizardDlg_GotoPrevPage_Tip;
			buttonNext.Text = CommonData.CommonStrings.Common_Next;
			buttonNext.ScreenTip.Text = Ralvidor.EEG9.Dialogs.Strings.WizardDlg_GotoNextPage_Tip;
			buttonOptions.Text = Ralvidor.EEG9.Dialogs.Strings.WizardDlg_SettingsBtn_Text;
			buttonOptions.ScreenTip.Text = Ralvidor.EEG9.Dialogs.Strings.WizardDlg_SettingsBtn_Tip;
		}
        #endregion

        #region "        Setup Pages                                                                                     "
        /// <summary>
        /// List order is the navigation order: Prev/Next scan it and UpdateButtons uses its first
        /// and last entries.
        /// </summary>
        private List<WizardPage> PageList = null;
		/// <summary>
		/// Null before setup and after a switch to Quit.
		/// </summary>
		WizardPage CurrentPage = null;

		/// <summary>
		/// Builds the page parameters for the mode, then creates one page object and one navigation
		/// button per parameter set. A page type without a case below yields no page and no button.
		/// </summary>
		void CreateDefaultPageList()
		{
			List<WizardPageParameters> PagePars = new List<WizardPageParameters>();
			switch (GlobalMode)
			{
				case WizardGlobalMode.Information:
					{
						PagePars.Add(new WizardPageParameters(new WizardPageKind(WizardPageType.PatientData, -1), available: false, expert: true, keycheck: true));

						// No session page is added when there is no document or it has no session
						// list.
						GARLARADocument docFile = (ParentDocForm != null ? ParentDocForm.DocumentFile : null);
						if ((docFile != null) && (docFile.root.Sessions != null))
						{
							// Despite its name, this counts the sessions that are not service
							// sessions.
							int serviceSessionCount = 0;
							foreach (var session in docFile.root.Sessions)
							{
								if(!session.IsService)
								{
									serviceSessionCount++;
								}
							}
							// Example: sessions [A, service, B] give two session pages with data
							// indexes 0 and 2, captioned "#1" and "#3"; a single such session
							// gives one unnumbered page (index -1).
							if (serviceSessionCount > 1)
							{
								serviceSessionCount = 0;
								for (int i = 0; i < docFile.root.Sessions.Count; i++)
								{
									if (!docFile.root.Sessions[i].IsService)
									{
										PagePars.Add(new WizardPageParameters(new WizardPageKind(WizardPageType.SessionData, i), available: false, expert: false, keycheck: true));
									}
								}
							}
							else
							{
								PagePars.Add(new WizardPageParameters(new WizardPageKind(WizardPageType.SessionData, -1), available: false, expert: false, keycheck: true));
							}
						}

						PagePars.Add(new WizardPageParameters(new WizardPageKind(WizardPageType.ImpedanceData, -1), available: false, expert: false, keycheck: true));
					}
					break;
				case WizardGlobalMode.ImpedanceStandalone:
					{
						// The only page of the standalone impedance mode, so SinglePageMode hides
						// the navigation column.
						PagePars.Add(new WizardPageParameters(new WizardPageKind(WizardPageType.Impedance1, 0)));
					}
					break;
				case WizardGlobalMode.Ambulatory:
					{
						PagePars.Add(new WizardPageParameters(new WizardPageKind(WizardPageType.Hardware, -1), available: true, expert: false, keycheck: true));
						PagePars.Add(new WizardPageParameters(new WizardPageKind(WizardPageType.InputParameters, -1), available: true, expert: false, keycheck: true));
						// The integrated impedance page starts unavailable; UpdateButtons sets its
						// availability from the commutation profile and the device.
						PagePars.Add(new WizardPageParameters(new WizardPageKind(WizardPageType.ImpedanceIntegrated, -1), available: false, expert: false, keycheck: true));
						PagePars.Add(new WizardPageParameters(new WizardPageKind(WizardPageType.Record, -1), available: true, expert: false, keycheck: true));
					}
					break;
				case WizardGlobalMode.BiofeedbackPrimary:
				case WizardGlobalMode.BiofeedbackSecondary:
					{
						// Biofeedback modes add a protocols page and end with a Final page instead
						// of Record.
						PagePars.Add(new WizardPageParameters(new WizardPageKind(WizardPageType.Hardware, -1), available: true, expert: true, keycheck: true));
						PagePars.Add(new WizardPageParameters(new WizardPageKind(WizardPageType.InputParameters, -1), available: true, expert: false, keycheck: true));
						PagePars.Add(new WizardPageParameters(new WizardPageKind(WizardPageType.BioProtocols, -1), available: true, expert: false, keycheck: true));
						PagePars.Add(new WizardPageParameters(new WizardPageKind(WizardPageType.ImpedanceIntegrated, -1), available: false, expert: false, keycheck: true));
						PagePars.Add(new WizardPageParameters(new WizardPageKind(WizardPageType.Final, -1), available: false, expert: false, keycheck: true));
					}
					break;
				case WizardGlobalMode.PSG:
				default:
					{
						PagePars.Add(new WizardPageParameters(new WizardPageKind(WizardPageType.Hardware, -1), available: true, expert: false, keycheck: true));
						PagePars.Add(new WizardPageParameters(new WizardPageKind(WizardPageType.InputParameters, -1), available: true, expert: false, keycheck: true));
						PagePars.Add(new WizardPageParameters(new WizardPageKind(WizardPageType.ImpedanceIntegrated, -1), available: false, expert: false, keycheck: true));
						PagePars.Add(new WizardPageParameters(new WizardPageKind(WizardPageType.SessionData, -1), available: false, expert: false, keycheck: false));
						PagePars.Add(new WizardPageParameters(new WizardPageKind(WizardPageType.Record, -1), available: true, expert: false, keycheck: true));
					}
					break;
			}

			// Page objects are created in parameter order, so buttons appear in the navigation
			// column in list order.
			PageList = new List<WizardPage>();

			foreach (WizardPageParameters ppars in PagePars)
			{
				WizardPage newpage = null;
				switch (ppars.PageKind.PageType)
				{
					case WizardPageType.Hardware:
						{
							newpage = new WizardHardwarePage(ppars);
						}
						break;
					case WizardPageType.InputParameters:
						{
							newpage = new WizardInputParametersPage(ppars);
						}
						break;
					case WizardPageType.BioProtocols:
						{
							newpage = new WizardBioProtocolPage(ppars);
						}
						break;
					case WizardPageType.Impedance1:
					case WizardPageType.Impedance2:
						{
							newpage = new WizardImpPage(ppars);
						}
						break;
					case WizardPageType.ImpedanceIntegrated:
						{
							newpage = new WizardImpIntegratedPage(ppars);
						}
						break;
					case WizardPageType.ImpedanceData:
						{
							newpage = new WizardImpDataPage(ppars);
						}
						break;
					case WizardPageType.PatientData:
						{
							newpage = new WizardPatientDataPage(ppars);
						}
						break;
					case WizardPageType.SessionData:
						{
							newpage = new WizardSessionDataPage(ppars);
						}
						break;
					case WizardPageType.Record:
						{
							newpage = new WizardRecordPage(ppars);
						}
						break;
					case WizardPageType.Final:
						{
							newpage = new WizardFinalPage(ppars);
						}
						break;
				}
				if (newpage != null)
				{
					newpage.Button = AddButton(newpage.Pars.PageKind);
					PageList.Add(newpage);
				}
			}
		}

		/// <summary>
		/// Appends the one-based data index when the kind has one; for example, DataIndex 2 gives
		/// "caption #3", and -1 returns the caption unchanged.
		/// </summary>
		string GetButtonCaption(string caption, WizardPageKind kind, bool ToolTip)
		{
			if (kind.DataIndex != -1)
			{
				return String.Format("{0} #{1}", caption, kind.DataIndex + 1);
			}
			else
			{
				return caption;
			}
		}

		/// <summary>
		/// Creates a navigation toggle button whose Tag holds the page kind code, which
		/// toggleButtonViewParams_PressedChanged turns back into a kind. The width and text are
		/// placeholders that EqualizeButtons and Localize replace, and the button is made
		/// non-selectable so it does not take focus.
		/// </summary>
		private ToggleButton AddButton(WizardPageKind kind)
		{
			ToggleButton tb = new ToggleButton();
			tb.Text = "#_" + kind.ToString();
			tb.Tag = kind.GetCode();
			tb.Width = 10;
			tb.FlatStyle = Elegant.Ui.FlatStyle.Flat;
			tb.TextAlign = ContentAlignment.MiddleLeft;
			tb.Padding = new Padding(0, 0, 0, 0);
			tb.Margin = new Padding(1, 1, 1, 1);
			tb.SetStyle(ControlStyles.Selectable, false);
			tb.PressedChanged += toggleButtonViewParams_PressedChanged;
			flowLayoutPanelNavigationGroup.Controls.Add(tb);
			return tb;
		}
        #endregion

        #region "        Page switching                                                                                     "
        /// <summary>
        /// Returns false for kinds not in the list.
        /// </summary>
        public bool GetPageAvailableState(WizardPageKind Kind)
		{
			int pgIdx = GetPageIndex(Kind);
			return ((pgIdx >= 0) && (pgIdx < PageList.Count)) ? PageList[pgIdx].Pars.Available : false;
		}

		/// <summary>
		/// Kinds not in the list are ignored; for example, in Information mode the integrated
		/// impedance kind is absent, so UpdateButtons' call changes nothing.
		/// </summary>
		private void SetPageAvailableState(WizardPageKind Kind, bool AvailableState)
		{
			int pgIdx = GetPageIndex(Kind);
			if ((pgIdx >= 0) && (pgIdx < PageList.Count))
			{
				PageList[pgIdx].Pars.Available = AvailableState;
			}
		}

		private WizardPage GetPage(WizardPageKind Kind)
		{
			int pgIdx = GetPageIndex(Kind);
			return ((pgIdx >= 0) && (pgIdx < PageList.Count)) ? PageList[pgIdx] : null;
		}

		/// <summary>
		/// Default resolves to the first page flagged Default, otherwise the first available page;
		/// any other kind resolves to its first exact match. Returns -1 when nothing matches, e.g.
		/// for Unknown or Quit.
		/// </summary>
		private int GetPageIndex(WizardPageKind Kind)
		{
			for (int i = 0; i < PageList.Count; i++)
			{
				if (Kind == WizardPageKind.Default)
				{
					if (PageList[i].Pars.Default)
					{
						return i;
					}
				}
				else if (PageList[i].Pars.PageKind == Kind)
				{
					return i;
				}
			}
			if ((Kind == WizardPageKind.Default) && (PageList != null))
			{
				for (int i = 0; i < PageList.Count; i++)
				{
					WizardPage page = PageList[i];
					if (page.Pars.Available)
					{
						return i;
					}
				}
			}
			return -1;
		}

		/// <summary>
		/// With a current page, that page decides where it may go; with none, only page
		/// availability counts.
		/// </summary>
		bool CanSwitchTo(WizardPageKind _Kind)
		{
			return (CurrentPage != null)
			? CurrentPage.CanSwitchTo(_Kind)
			: GetPageAvailableState(_Kind);
		}

		/// <summary>
		/// Moves one step in the sign's direction to the nearest page that CanSwitchTo accepts.
		/// When none is found, the current kind is requested again, which only refreshes the
		/// buttons.
		/// </summary>
		private void SwitchPage(int Direction)
		{
			WizardPageKind nextKind = WizardPageKind.Unknown;

			if (Direction == 0)
			{
				return;
			}

			int currentPageIndex = -1;
			if (CurrentPage != null)
			{
				currentPageIndex = GetPageIndex(CurrentPage.Pars.PageKind);
				nextKind = CurrentPage.Pars.PageKind;
			}
			// With no current page the scan starts from index 0, so a forward scan begins at index
			// 1.
			int currentPageIndexScaled = currentPageIndex;
			if (currentPageIndexScaled == -1)
			{
				currentPageIndexScaled = 0;
			}

			int pageCount = PageList.Count;

			if (Direction > 0)
			{
				// Example: pages [Hardware, InputParameters, ImpedanceIntegrated (unavailable),
				// Record] with InputParameters current: Next rejects index 2 and stops at Record.
				for (int i = currentPageIndexScaled + 1; i < pageCount; i++)
				{
					WizardPage page = PageList[i];
					if (CanSwitchTo(page.Pars.PageKind))
					{
						nextKind = page.Pars.PageKind;
						break;
					}
				}
			}
			else if (Direction < 0)
			{
				for (int i = currentPageIndexScaled - 1; i >= 0; i--)
				{
					WizardPage page = PageList[i];
					if (CanSwitchTo(page.Pars.PageKind))
					{
						nextKind = page.Pars.PageKind;
						break;
					}
				}
			}

			SwitchPage(nextKind, SwitchPageMode.Interaction);
		}

		/// <summary>
		/// Supplies the current page's kind, or Unknown when none is shown.
		/// </summary>
		private bool SwitchPage(WizardPageKind NewPageKind, SwitchPageMode Mode)
		{
			WizardPageKind currentkind = WizardPageKind.Unknown;
			if (CurrentPage != null)
			{
				currentkind = CurrentPage.Pars.PageKind;
			}
			return SwitchPage(currentkind, NewPageKind, Mode);
		}

		/// <summary>
		/// Performs a page change. The current page gets BeforeLeave and may redirect or veto
		/// through GetFollowingPage. Forward moves check key settings of the pages passed, and the
		/// resulting page is entered. Returns true only when a page was entered as requested or
		/// Quit was reached.
		/// </summary>
		private bool SwitchPage(WizardPageKind CurrentPageKind, WizardPageKind NewPageKind, SwitchPageMode Mode)
		{
			WizardPageKind realNewKind;
			WizardPageKind realCurrentKind;

			// Selecting the page that is already shown only refreshes the buttons.
			if (CurrentPageKind == NewPageKind)
			{
				UpdateButtons();
				return false;
			}

			// -1 when the current kind is Unknown.
			int currentIndex = GetPageIndex(CurrentPageKind);
			realNewKind = NewPageKind;
			realCurrentKind = CurrentPageKind;
			int newIndex = -1;
			// Quit maps to one past the last index, so a forward settings check covers every page
			// from the current one to the end.
			if (NewPageKind != WizardPageKind.Quit)
			{
				newIndex = GetPageIndex(NewPageKind);
			}
			else
			{
				newIndex = PageList.Count;
			}

			panelPageButtons.Refresh();

			bool finallyAllowed = true;
			if (CurrentPage != null)
			{
				CurrentPage.BeforeLeave(NewPageKind, Mode);

				// If the page answers with its own kind, the move is vetoed and only the buttons
				// are refreshed.
				realNewKind = CurrentPage.GetFollowingPage(CurrentPageKind, NewPageKind, Mode);
				finallyAllowed = realNewKind != CurrentPageKind;
				if (!finallyAllowed)
				{
					UpdateButtons();
					return false;
				}
			}

			bool backwards = true;

			// Cancel and backward moves skip the checks. On forward moves each reachable page with
			// KeySettings is checked; only the page being left is asked to restore its controls.
			// The first failing page becomes the destination instead. Example: from Hardware
			// towards Record, a failing InputParameters check lands on InputParameters.
			if (Mode != SwitchPageMode.Cancel)
			{
				if (newIndex > currentIndex)
				{
					int curIndexScaled = currentIndex;
					if (curIndexScaled == -1)
					{
						curIndexScaled = 0;
					}

					for (int i = curIndexScaled; i < newIndex; i++)
					{
						WizardPage page = PageList[i];
						if (CanSwitchTo(page.Pars.PageKind))
						{
							if (page.Pars.KeySettings)
							{
								bool restore = (page.Pars.PageKind == CurrentPageKind);
								backwards = page.CheckSettings(restore);
								if (!backwards)
								{
									realNewKind = page.Pars.PageKind;
									finallyAllowed = false;
									break;
								}
							}
							// Remembers the last page passed, as the fallback if the destination
							// turns out unavailable.
							realCurrentKind = page.Pars.PageKind;
						}
					}
				}
			}

			bool changed = false;

			if (CurrentPageKind != realNewKind)
			{
				if (realNewKind != WizardPageKind.Unknown)
				{
					// Reaching Quit leaves no current page, which lets the form close.
					if (realNewKind == WizardPageKind.Quit)
					{
						CurrentPage = null;
						changed = true;
					}
					else
					{
						CurrentPage = GetPage(realNewKind);
						// An unavailable destination falls back to the last page passed during the
						// checks, or to the page being left.
						if ((CurrentPage != null) && !CurrentPage.Pars.Available)
						{
							realNewKind = realCurrentKind;
							if (realNewKind != WizardPageKind.Unknown)
							{
								CurrentPage = GetPage(realNewKind);
							}
						}
					}
				}

				if (CurrentPage != null)
				{
					// Buttons are updated before BeforeEnter so the page sees current
					// availability; the page is then placed into the main panel.
					UpdateButtons();

					CurrentPage.BeforeEnter();
					UpdateCurrentPageLayout();

					// During setup the form is not yet shown, so AfterEnter is deferred to
					// OnShown.
					if (Mode != SwitchPageMode.Setup)
					{
						CurrentPage.AfterEnter();
					}

					if (finallyAllowed)
					{
						changed = true;
					}
					else
					{
						//Restoring controls
						CurrentPage.CheckSettings(true);
					}
				}
			}
			// Runs on every path that reaches the end, including when no page was entered.
			UpdateButtons();
			return changed;
		}
		#endregion

		#region "        UI Update                                                                                      "
		/// <summary>
		/// Decides whether the form may close. Without Finish, the Ambulatory and both biofeedback
		/// modes ask for confirmation, and a No keeps the form open; other modes do not ask.
		/// </summary>
		private bool QuitAllowed()
		{
			if(SaveSettings == false)
			{
				if (GlobalMode == WizardGlobalMode.Ambulatory)
				{
					if (MBox.ShowSplitted(Strings.AmbulatoryWizardDlg_AskQuit, SystemIcons.Question, MessageBoxButtons.YesNo, MBoxFlags.IconYesQuestion) != DialogResult.Yes)
					{
						return false;
					}
				}
				else if (GlobalMode == WizardGlobalMode.BiofeedbackPrimary)
				{
					if (MBox.ShowSplitted(Strings.BioWizardDlg_AskQuit, SystemIcons.Question, MessageBoxButtons.YesNo, MBoxFlags.IconYesQuestion) != DialogResult.Yes)
					{
						return false;
					}
				}
				else if (GlobalMode == WizardGlobalMode.BiofeedbackSecondary)
				{
					if (MBox.ShowSplitted(Strings.BioWizardDlg_AskQuit, SystemIcons.Question, MessageBoxButtons.YesNo, MBoxFlags.IconYesQuestion) != DialogResult.Yes)
					{
						return false;
					}
				}
			}

			// After Finish the Quit switch runs as an interaction, so every page from the current
			// one onward is checked and a failing check lands on that page and vetoes the close.
			// Without Finish it runs in Cancel mode, which skips the checks.
			SwitchPageMode mode = SwitchPageMode.Interaction;
			if(SaveSettings == false)
			{
				mode = SwitchPageMode.Cancel;
			}
			return SwitchPage(WizardPageKind.Quit, mode);
		}

		#endregion
		#region "        UI Event Handlers                                                                                      "
		private void OnFormLoad(object sender, EventArgs e)
		{
			// Applies the stored bounds for this mode, using 1024x768 as the reference rectangle
			// and the system scale factor; the designer sets a manual start position, so this
			// placement stands.
			Config.Data.LayoutPar.ApplyWindowsBoundsAttributes(this, BoundsType, new Rectangle(0, 0, 1024, 768), SizingAndSpacing.systemScaleFactor);
		}

		/// <summary>
		/// Completes the entry that SetUp deferred with Setup mode.
		/// </summary>
		private void OnShown(object sender, EventArgs e)
		{
			if (CurrentPage != null)
			{
				CurrentPage.AfterEnter();
			}
		}

		/// <summary>
		/// Runs the quit checks and can veto closing. Otherwise it deinitializes pages (restoring
		/// snapshots on an allowed cancel), destroys them and saves the window bounds.
		/// </summary>
		private void OnFormClosing(object sender, FormClosingEventArgs e)
		{
			// Captured before SaveSettings is reset below, so it reflects whether Finish led to
			// this close.
			bool Interrupted = !SaveSettings;
			try
			{
				if (!QuitAllowed())
				{
					e.Cancel = true;
					return;
				}
			}
			finally
			{
				// After a vetoed close the flag is cleared, so a later close counts as a cancel
				// unless Finish is pressed again.
				SaveSettings = false;
			}
			DeinitGlobalMode(Interrupted);
			DestroyAll();

			Config.Data.LayoutPar.StoreWindowsBoundsAttributes(this, BoundsType, false);
		}

		/// <summary>
		/// Set while UpdateButtons changes Pressed states, so the PressedChanged events it causes
		/// do not start page switches.
		/// </summary>
		bool UpdatingControls = false;
		/// <summary>
		/// Turns the button's Tag back into a page kind and asks for an interactive switch.
		/// Releasing the current page's button requests the same kind, which only refreshes the
		/// buttons and presses it again.
		/// </summary>
		private void toggleButtonViewParams_PressedChanged(object sender, EventArgs e)
		{
			if (UpdatingControls)
			{
				return;
			}
			ToggleButton target = sender as ToggleButton;
			if ((target != null) && (target.Tag != null))
			{
				WizardPageKind K = new WizardPageKind((int)target.Tag);
				if (K != WizardPageKind.Unknown)
				{
					SwitchPage(K, SwitchPageMode.Interaction);
				}
			}
		}

		private void buttonPrev_Click(object sender, EventArgs e)
		{
			SwitchPage(-1);
		}

		private void buttonNext_Click(object sender, EventArgs e)
		{
			SwitchPage(+1);
		}

		/// <summary>
		/// Setting DialogResult closes the modal dialog, so OnFormClosing runs with SaveSettings
		/// true.
		/// </summary>
		private void buttonFinish_Click(object sender, EventArgs e)
		{
			SaveSettings = true;
			DialogResult = DialogResult.OK;
		}

		/// <summary>
		/// The designer gives this button DialogResult.Cancel, so the form closes afterwards as a
		/// cancel.
		/// </summary>
		private void buttonCancel_Click(object sender, EventArgs e)
		{
			SaveSettings = false;
		}

		/// <summary>
		/// Only a current page that is a WizardImpPage and has an impedance page type restarts its
		/// device.
		/// </summary>
		private void buttonRestart_Click(object sender, EventArgs e)
		{
			if (CurrentPage != null)
			{
				if (RestartAvailable(CurrentPage.Pars.PageKind))
				{
					WizardImpPage ctrl = CurrentPage as WizardImpPage;
					if (ctrl != null)
					{
						ctrl.RestartDevice();
					}
				}
				else
				{
					MessageBox.Show("No Restart");
				}
			}
			else
			{
				MessageBox.Show("NOP");
			}
			UpdateButtons();
		}

		/// <summary>
		/// Runs only with a current page; the re-entry below happens only when the options dialog
		/// returns true.
		/// </summary>
		private void buttonOptions_Click(object sender, EventArgs e)
		{
			if (CurrentPage != null)
			{
				// Page edits are pushed into the settings first, so the options dialog sees them.
				// The page is entered again afterwards, BeforeEnter and AfterEnter as a page switch
				// does (the devices page's BeforeEnter lists the kept devices unidentified).
				CurrentPage.TransferSettingFromControls();

				Type pagetype = typeof(GeneralOptionsPage);
				LanguageID initialLanguage = Config.Data.Language;
				if (ParentDocForm.ShowApplicationOptions(pagetype, ApplicationOptionsFlags.Modal | ApplicationOptionsFlags.RestrictBioFeedGroups))
				{
					// Accepted options are pulled into the resource manager, and the chosen
					// commutation profile's file name is copied into its input defaults.
					ResMan.UpdateReferences(Config.Data.InputDefPar, Program.CommProfileList);

					CommutationProfile commProfile = Program.CommProfileList.OutItem as CommutationProfile;
					if (commProfile != null)
					{
						ResMan.InputDefPar.CommutationProfileFileName = commProfile.Parameters.CompactFileName;
					}

					// A language change needs a full restyle, because captions and button widths
					// depend on it.
					if (initialLanguage != Config.Data.Language)
					{
						TuneView();
					}

					CurrentPage.BeforeEnter();
					CurrentPage.AfterEnter();
				}
			}
		}

		/// <summary>
		/// Replaces the main panel's content with the current page. Layouts are suspended outer to
		/// inner, resumed inner to outer and then performed outer to inner, and the panels are
		/// repainted.
		/// </summary>
		private void UpdateCurrentPageLayout()
		{
			if (CurrentPage == null)
			{
				return;
			}
			TableLayoutPanel currentLayout = CurrentPage.layoutPanel;
			try
			{
				SuspendLayout();
				panelMain.SuspendLayout();
				CurrentPage.SuspendLayout();
				currentLayout.SuspendLayout();

				tableLayoutPanelButtons.SuspendLayout();

				panelMain.Controls.Clear();
				if (panelMain.Controls.Count > 0)
				{
					System.Windows.Forms.Control c = panelMain.Controls[0];
					if (c != null)
						c.Visible = false;
				}
				panelMain.Controls.Add(CurrentPage);
				CurrentPage.Visible = true;
				// The bottom button row and the main panel are moved to the front of the form's
				// z-order.
				tableLayoutPanelButtons.BringToFront();
				panelMain.BringToFront();
			}
			finally
			{
				this.tableLayoutPanelButtons.ResumeLayout(false);
				currentLayout.ResumeLayout(false);
				CurrentPage.ResumeLayout(false);
				this.panelMain.ResumeLayout(false);
				this.ResumeLayout(false);
				this.PerformLayout();
				panelMain.PerformLayout();
				CurrentPage.PerformLayout();
				currentLayout.PerformLayout();
				tableLayoutPanelButtons.PerformLayout();
			}
			Refresh();
			tableLayoutPanelButtons.Refresh();
			panelPageButtons.Refresh();
		}

		/// <summary>
		/// Pages lists update 
		/// </summary>
		public void UpdateButtons()
		{
			// Recomputes impedance page availability, then each page button's enabled and pressed
			// state, then the bottom buttons; UpdatingControls blocks feedback from Pressed
			// changes meanwhile.
			try
			{
				UpdatingControls = true;
				panelPageButtons.SuspendLayout();
				panelCategories.SuspendLayout();
				flowLayoutPanelNavigationGroup.SuspendLayout();
				tableLayoutPanelButtons.SuspendLayout();

				// Impedance is offered when the current commutation profile enables it, but is
				// withdrawn when a connected multichannel device reports an impedance restriction.
				CommutationProfile profile = Program.CommProfileList.GetLibraryItem_ByFileName(ResMan.InputDefPar.CommutationProfileFileName, false);
				bool ImpedancePageActive = profile.GetImpedanceEnabled();
				DeviceDescription descr = GetCurrentDeviceDescription();
				if ((descr != null) && (descr.State == DeviceState.Connected) && ((descr.Resource as Resource_MultiChannel) is Resource_MultiChannel resource))
				{
					if (resource.ImpedanceRestrictions != ImpedanceRestrictionCode.ImpedanceAllowed)
					{
						ImpedancePageActive = false;
					}
				}

				SetPageAvailableState(new WizardPageKind(WizardPageType.ImpedanceIntegrated, -1), ImpedancePageActive);

				WizardPageKind CurrentPageKind = WizardPageKind.Unknown;
				if (CurrentPage != null)
				{
					CurrentPageKind = CurrentPage.Pars.PageKind;
				}

				bool isfirstPage = false;
				bool islastpage = false;

				if (PageList != null)
				{
					for (int i = 0; i < PageList.Count; i++)
					{
						WizardPage page = PageList[i];

						// With a single page only the first-page flag is set. Example: the current
						// page at index 0 disables Prev, and at the last index disables Next; with
						// no current page both stay enabled.
						if (CurrentPageKind == page.Pars.PageKind)
						{
							if (i == 0)
								isfirstPage = true;
							else if (i == (PageList.Count - 1))
								islastpage = true;
						}

						if (page.Button != null)
						{
							// Enabled states are only recomputed while a page is shown.
							if (CurrentPage != null)
							{
								page.Button.Enabled = CanSwitchTo(page.Pars.PageKind);

							}
							page.Button.Pressed = CurrentPageKind == page.Pars.PageKind;
						}
					}
				}

				buttonPrev.Visible = this.ButtonNextPrevAvailable;
				buttonNext.Visible = this.ButtonNextPrevAvailable;
				buttonPrev.Enabled = !isfirstPage;
				buttonNext.Enabled = !islastpage;

				buttonFinish.Visible = this.ButtonFinishAvailable;
				buttonFinish.Enabled = true;

				bool cancelEnabled = false;
				if (CurrentPage != null)
				{
					cancelEnabled = CanSwitchTo(WizardPageKind.Quit);
				}

				bool RestartEnabled = false;
				// Restart stays hidden; its enabled state still follows whether the device
				// controller is idle.
				buttonRestart.Visible = RestartEnabled;
				buttonRestart.Enabled = Program.DeviceController.IsIdle;

				// The Options column and button are shown per mode, and enabled only while the
				// device controller is idle.
				flowLayoutPanelOptions.Visible = buttonOptions.Visible = this.ButtonOptionsAvailable;
				buttonOptions.Enabled = Program.DeviceController.IsIdle;
			}
			finally
			{
				this.tableLayoutPanelButtons.ResumeLayout(true);
				flowLayoutPanelNavigationGroup.ResumeLayout(true);
				panelCategories.ResumeLayout(true);
				panelPageButtons.ResumeLayout(true);
				UpdatingControls = false;
			}
			panelPageButtons.Refresh();
		}

		/// <summary>
		/// On the hardware page the device ticked there takes precedence; otherwise, or when none
		/// is ticked, it falls back to the main compatible device for the current input defaults.
		/// </summary>
		public DeviceDescription GetCurrentDeviceDescription()
		{
			if ((CurrentPage != null) && (CurrentPage.Pars.PageKind.PageType == WizardPageType.Hardware))
			{
				WizardHardwarePage page = CurrentPage as WizardHardwarePage;
				if (page != null)
				{
					DeviceDescription descr = page.GetCheckedDevice();
					if (descr != null)
					{
						return descr;
					}
				}
			}
			return DeviceDetector.GetMainCompatibleDeviceDescription(ResMan.InputDefPar);
		}

		public int GetSelectedSamplingFrequencyForRecord()
		{
			return GetSelectedSamplingFrequencyForRecord(GetCurrentDeviceDescription());
		}

		/// <summary>
		/// Returns 250 when there is no device or its resource is not multichannel; otherwise the
		/// resource validates the configured sampling frequency for the device's protocol class.
		/// </summary>
		public int GetSelectedSamplingFrequencyForRecord(DeviceDescription DevDesc)
		{
			int SamplingFrequency = 250;
			if (DevDesc != null)
			{
				Resource_MultiChannel Resource = DevDesc.Resource as Resource_MultiChannel;
				if (Resource != null)
				{
					SamplingFrequency = (int)Resource.ValidateSamplingFrequency(Config.Data.InputDefPar.SamplingFrequency, DevDesc.ProtocolClass, SamplingFrequencyMode.InputControl, Program.TestModeEnabled);
				}
			}
			return SamplingFrequency;
		}

		/// <summary>
		/// True only for the three impedance page types, whatever the page's data index.
		/// </summary>
		public bool RestartAvailable(WizardPageKind Kind)
		{
			if (Kind.PageType == WizardPageType.ImpedanceIntegrated || Kind.PageType == WizardPageType.Impedance1 || Kind.PageType == WizardPageType.Impedance2)
				return true;
			else
				return false;
		}

		#endregion
	}
}
