/*
 * Edits the default input parameters kept in AppSharedData.conf.InputDefPar: commutation profile,
 * montage, referents, speed, sampling frequency, gains, sensitivity and filters. SessionStarted
 * must run first, because it stores the shared data and creates the two child controls in rows 2
 * and 4 of the table layout. BeforePageEnter refreshes the electrode space, engages hardware
 * input, and sets up both controls with option flags chosen from the dialog mode and edit rights.
 * SaveConfigParameters copies the control values back and widens ComplexUpdateSelectorScope, while
 * the selection handler writes some choices into the configuration at once.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Elegant.Ui;
using Ralvidor.CommonData;
using Ralvidor.Essentials;
using Ralvidor.Essentials.Filtering;
using Ralvidor.EEG9.Controls;
using Ralvidor.EEG9.Managers;
using Ralvidor.ObsaNor;
using Ralvidor.Parameters;
using Ralvidor.SharedTypes;

namespace Ralvidor.EEG9
{
	internal class InputOptionsPageEx : ParametersPageBase
	{
		/// <summary>
		/// Stays null until SessionStarted creates it, which is why most methods check it first;
		/// SaveConfigParameters does not check it.
		/// </summary>
		private InputConfigControl inputConfig;

		private ChannelParamControl channelConfig;

		private IContainer components;

		private Elegant.Ui.Label labelChannelSettings;

		private ContextMenuExtenderProvider contextMenuExtenderProvider1;

		private Separator sepEegChannels;

		private Separator sepAllChannels;

		private TableLayoutPanel tableLayoutPanelInput;

		public override TableLayoutPanel GetTableLayoutPanel()
		{
			return tableLayoutPanelInput;
		}


		/// <summary>
		/// ProcessControls runs after InitializeComponent so that the designer-created controls
		/// already exist; SessionStarted repeats the call for the controls it adds later.
		/// </summary>
		internal InputOptionsPageEx(ApplicationOptionsDlg AppOptDlg) : base(AppOptDlg, true)
		{
			InitializeComponent();
			ProcessControls(this);
		}

		protected override Size GetMinScrollSize()
		{
			return new Size(600, 300);
		}

		public override void InitializePage()
		{
			//empty
		}

		/// <summary>
		/// Builds a USTID mask by OR-ing fixed constants onto a starting value and passes it with a
		/// UTID to ResMan. BeforePageEnter calls this before engaging input.
		/// </summary>
		private void UpdateElectrodeSpace()
		{
			UTID tid = (UTID)131120;
			USTID ust = (USTID)805306870;
			ust |= (USTID)536870920;
			ust |= (USTID)536870913;
			ust |= (USTID)4096;
			ust |= (USTID)8192;
			ust |= (USTID)33554432;
			ust |= (USTID)134217728;
			AppSharedData.ResMan.UpdateElectrodeSpace(tid, ust);
		}

		public override void BeforePageEnter(bool Initialiation)
		{
			UpdateElectrodeSpace();
			InputComposite composite = AppSharedData.ResMan.EngageInput(InputDataType.Hardware, EngageInputMode.Device, false);
			AppSharedData.ResMan.ShowAllUIDs = false;
			InputControlOptions configOptions = InputControlOptions.InputConfigOptionsDefault;
			// These flags are added only when the dialog lacks the Single flag;
			// SaveConfigParameters later reads MontageApplyEnabled to decide whether to touch the
			// montage library.
			if ((AppOptionsDlg.Flags & ApplicationOptionsFlags.Single) == 0)
			{
				configOptions |= InputControlOptions.MontageApplyEnabled | InputControlOptions.Default;
			}
			InputControlOptions channelOptions = InputControlOptions.ChannelSettingsDefault;
			// Editing is offered only when the input is not secured and InputDefPar reports itself
			// as user-editable; otherwise both controls keep their default, non-edit options.
			if (!AppSharedData.ResMan.IsInputSecured && AppSharedData.conf.InputDefPar.IsUserEditable())
			{
				// Add controls for mains frequency, preamp type and amplifier type.
				configOptions |= InputControlOptions.FreqsEnabled
								   | InputControlOptions.NotchInterfaceMode
								   | InputControlOptions.EditEnabled;
				channelOptions |= InputControlOptions.EditEnabled;
			}
			if (inputConfig != null)
			{
				inputConfig.Setup(AppSharedData.ResMan, AppSharedData.MontageLib, AppSharedData.conf.SysPar, configOptions, this.AppOptionsDlg.ParentDocForm.ExternalAppMode);
				// Set up edit events
				inputConfig.MontageEditAction = () =>
				{
					// The lambdas run later, so the dialog reference is checked when they fire
					// rather than when they are set.
					if (this.AppOptionsDlg != null)
						this.AppOptionsDlg.SwitchPage(PageID.Montages, false, false);
				};
				inputConfig.CommutationEditAction = () =>
				{
					if (this.AppOptionsDlg != null)
						this.AppOptionsDlg.SwitchPage(PageID.Commutations, false, false);
				};
				// The handler is added on every entry, and BeforePageLeave removes it, so that
				// repeated visits do not stack duplicate subscriptions.
				inputConfig.EventSelectedItemChanged += OnInputControlSelectedItemChanged;
			}
			if (channelConfig != null)
			{
				FilterListOptions options = AppSharedData.conf.SysPar.GetActiveFiltersOptions();
				channelConfig.Setup(AppSharedData.ResMan, options, channelOptions);
			}
		}

		public override void BeforePageLeave()
		{
			if (inputConfig != null)
			{
				inputConfig.EventSelectedItemChanged -= OnInputControlSelectedItemChanged;
			}
		}

		public override void SaveConfigParameters()
		{
			AppSharedData.conf.InputDefPar.CommutationProfileFileName = inputConfig.GetCommutationProfileCompactFileName();
			string oldMontageName = AppSharedData.conf.InputDefPar.MontageFileName;
			AppSharedData.conf.InputDefPar.MontageFileName = inputConfig.GetMontageCompactFileName();
			// For example, if the compact name returned by the control equals the stored one,
			// montageChanged is false and no new OutItem is built.
			bool montageChanged = AppSharedData.conf.InputDefPar.MontageFileName != oldMontageName;

			ReferentKit referentKit = inputConfig.GetSelectedReferentKit(true, true);
			AppSharedData.conf.InputDefPar.SetReferentKit(referentKit);

			if (inputConfig.MontageApplyEnabled)
			{
				// called from ApplicationOptions dialog
				if (montageChanged)
				{
					// A changed montage installs a fresh ViewComposite with the service ID
					// "inputdefault" as the library's OutItem.
					ViewComposite viewComposite = new ViewComposite();
					viewComposite.Parameters.ServiceID = "inputdefault";
					AppSharedData.MontageLib.OutItem = viewComposite;
				}
				// With no session, OutItem also becomes ActiveItem. If the montage did not change,
				// this is whatever OutItem already held.
				if (AppSharedData.ResMan.session == null)
				{
					// Select applied montage because it's just 
					// applied, not checked.
					AppSharedData.MontageLib.ActiveItem = AppSharedData.MontageLib.OutItem;
				}
			}
			// If session is active, don't do anything,
			// because the parameters will take effect only
			// at the next session start.
			AppSharedData.conf.InputDefPar.Speed = inputConfig.GetSpeedCode();
			// Frequency and gains are written only when their feature is enabled; otherwise the
			// previously stored values stay unchanged.
			if (inputConfig.FreqsEnabled)
			{
				AppSharedData.conf.InputDefPar.SamplingFrequency = inputConfig.GetSamplingFrequency();
			}
			if (inputConfig.EEGGainsEnabled)
			{
				AppSharedData.conf.InputDefPar.HardGainEEG = inputConfig.GetHardGainEEG();
			}
			if (inputConfig.PolyGainsEnabled)
			{
				AppSharedData.conf.InputDefPar.HardGainPoly = inputConfig.GetHardGainPoly();
			}
			// Channel settings are saved on every call, whatever the edit flags were.
			AppSharedData.conf.InputDefPar.Sens = channelConfig.GetSensitivity();
			AppSharedData.conf.InputDefPar.LowPass = channelConfig.GetLowPass();
			AppSharedData.conf.InputDefPar.HighPass = channelConfig.GetHighPass();
			AppSharedData.conf.InputDefPar.Notch = channelConfig.GetNotch();
			// Bits are OR-ed in and never cleared here, so they add to whatever scope other code
			// has already requested.
			AppSharedData.ComplexUpdateSelectorScope |= SelectorScope.ReferentsGroup
			                                            | SelectorScope.AmplifierLibrary
			                                            | SelectorScope.MontageLibrary
			                                            | SelectorScope.NotchFilters
			                                            | SelectorScope.CommutationLibrary;
		}


		/// <summary>
		/// Controls are created only once. Rows 2 and 4 lie between the separators in rows 1 and 3,
		/// and switching those rows to AutoSize replaces the 50 percent sizing set by the designer.
		/// </summary>
		internal override void SessionStarted(ApplOptSessionSharedData AppSharedData)
		{
			this.AppSharedData = AppSharedData;
			if (inputConfig == null)
			{
				inputConfig = new InputConfigControl();
				inputConfig.Margin = new Padding(28, 0, 14, 14);
				inputConfig.Dock = DockStyle.Fill;
				tableLayoutPanelInput.Controls.Add(inputConfig, 0, 2);
				tableLayoutPanelInput.RowStyles[2].SizeType = SizeType.AutoSize;
				tableLayoutPanelInput.SetColumnSpan(inputConfig, 2);
				ProcessControls(inputConfig);
			}
			if (channelConfig == null)
			{
				channelConfig = new ChannelParamControl();
				channelConfig.Margin = new Padding(28, 0, 14, 14);
				channelConfig.Dock = DockStyle.Fill;
				tableLayoutPanelInput.Controls.Add(channelConfig, 0, 4);
				tableLayoutPanelInput.RowStyles[4].SizeType = SizeType.AutoSize;
				tableLayoutPanelInput.SetColumnSpan(channelConfig, 2);
				ProcessControls(channelConfig);
			}
		}

		public override void SessionOver()
		{
			// This page doesn't depend on the session,
			// so we empty this method.
		}

		public override void TuneView()
		{
			this.SuspendLayout();
			try
			{
				// PageScaled limits DPI scaling to one pass per page, so repeated TuneView calls
				// only localize and resize.
				if (!this.PageScaled)
				{
					SizingAndSpacing.ScaleFormDpi(this);
					PageScaled = true;
				}
				this.Localize();
				this.ResizeControls();
			}
			finally
			{
				// The finally block resumes layout even if localizing or resizing throws.
				this.ResumeLayout();
			}
		}

		private void ResizeControls()
		{
			if (inputConfig != null)
			{
				inputConfig.ResizeControls();
			}
			if (channelConfig != null)
			{
				channelConfig.ResizeControls();
			}
		}

		private void Localize()
		{
			this.labelChannelSettings.Text = Strings.InputParametersPage_Caption;
			this.sepAllChannels.Text = Strings.InputParametersPage_SeparatorCommon;
			// The separators are invalidated so that the new text is repainted.
			this.sepAllChannels.Invalidate();
			this.sepEegChannels.Text = Strings.InputParametersPage_SepEegChannels;
			this.sepEegChannels.Invalidate();

			if (inputConfig != null)
			{
				inputConfig.Localize();
			}
			if (channelConfig != null)
			{
				channelConfig.Localize();
			}
		}

		private void OnInputControlSelectedItemChanged(object sender, InputConfigSelectedItemChangedEventArgs e)
		{
			// Selection changes are ignored while interaction is suspended.
			if (InteractionSuspended)
				return;

			if (e.ItemType == InputConfigItemType.Commutation)
			{
				AppSharedData.conf.InputDefPar.CommutationProfileFileName = inputConfig.GetCommutationProfileCompactFileName();
				// The new commutation profile name is stored first, and then input is engaged
				// again.
				InputComposite composite = AppSharedData.ResMan.EngageInput(InputDataType.Hardware, EngageInputMode.Device, false);
			}
			if (e.ItemType == InputConfigItemType.ReferentEx)
			{
				ReferentKit referentKit = inputConfig.GetSelectedReferentKit(true, true);
				AppSharedData.conf.InputDefPar.SetReferentKit(referentKit);
			}
			// Changing the notch mode repopulates the channel filter list from the system
			// parameters.
			if (e.ItemType == InputConfigItemType.NotchInterfaceMode && channelConfig != null)
			{
				FilterListOptions options = AppSharedData.conf.SysPar.GetActiveFiltersOptions();
				channelConfig.PopulateAndSelectFilters(options);
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region "Windows Form Designer generated code"

		/// <summary>
		/// The table has six rows: caption, "All channels" separator, input control, "EEG channels"
		/// separator, channel control and a 28-pixel bottom row. With GrowStyle FixedSize, controls
		/// can be placed only in these predefined cells.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.sepAllChannels = new Elegant.Ui.Separator();
			this.sepEegChannels = new Elegant.Ui.Separator();
			this.contextMenuExtenderProvider1 = new Elegant.Ui.ContextMenuExtenderProvider(this.components);
			this.tableLayoutPanelInput = new System.Windows.Forms.TableLayoutPanel();
			this.labelChannelSettings = new Elegant.Ui.Label();
			this.tableLayoutPanelInput.SuspendLayout();
			this.SuspendLayout();
			//
			// sepAllChannels
			//
			this.sepAllChannels.AutoSize = false;
			this.tableLayoutPanelInput.SetColumnSpan(this.sepAllChannels, 2);
			this.sepAllChannels.Dock = System.Windows.Forms.DockStyle.Fill;
			this.sepAllChannels.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, (byte)(204));
			this.sepAllChannels.Id = "34384d87-7a30-405d-a0cf-c71cd2b4984c";
			this.sepAllChannels.Location = new System.Drawing.Point(14, 49);
			this.sepAllChannels.Margin = new System.Windows.Forms.Padding(14, 0, 14, 7);
			this.sepAllChannels.Name = "sepAllChannels";
			this.sepAllChannels.Padding = new System.Windows.Forms.Padding(5, 0, 0, 0);
			this.sepAllChannels.Size = new System.Drawing.Size(607, 22);
			this.sepAllChannels.TabIndex = 1;
			this.sepAllChannels.Text = "All channels";
			//
			// sepEegChannels
			//
			this.sepEegChannels.AutoSize = false;
			this.tableLayoutPanelInput.SetColumnSpan(this.sepEegChannels, 2);
			this.sepEegChannels.Dock = System.Windows.Forms.DockStyle.Fill;
			this.sepEegChannels.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, (byte)(204));
			this.sepEegChannels.Id = "2221a0a0-7510-48e5-ba4e-afbb0a7abe8f";
			this.sepEegChannels.Location = new System.Drawing.Point(14, 197);
			this.sepEegChannels.Margin = new System.Windows.Forms.Padding(14, 0, 14, 7);
			this.sepEegChannels.Name = "sepEegChannels";
			this.sepEegChannels.Padding = new System.Windows.Forms.Padding(5, 0, 0, 0);
			this.sepEegChannels.Size = new System.Drawing.Size(607, 22);
			this.sepEegChannels.TabIndex = 3;
			this.sepEegChannels.Text = "EEG channels";
			//
			// tableLayoutPanelInput
			//
			this.tableLayoutPanelInput.AutoScroll = true;
			this.tableLayoutPanelInput.BackColor = Color.Transparent;
			this.tableLayoutPanelInput.ColumnCount = 2;
			this.tableLayoutPanelInput.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
			this.tableLayoutPanelInput.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
			this.tableLayoutPanelInput.Controls.Add(this.sepEegChannels, 0, 3);
			this.tableLayoutPanelInput.Controls.Add(this.labelChannelSettings, 0, 0);
			this.tableLayoutPanelInput.Controls.Add(this.sepAllChannels, 0, 1);
			this.tableLayoutPanelInput.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tableLayoutPanelInput.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, (byte)(204));
			this.tableLayoutPanelInput.GrowStyle = System.Windows.Forms.TableLayoutPanelGrowStyle.FixedSize;
			this.tableLayoutPanelInput.Location = new System.Drawing.Point(0, 0);
			this.tableLayoutPanelInput.Margin = new System.Windows.Forms.Padding(0);
			this.tableLayoutPanelInput.Name = "tableLayoutPanelInput";
			this.tableLayoutPanelInput.RowCount = 6;
			this.tableLayoutPanelInput.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tableLayoutPanelInput.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tableLayoutPanelInput.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
			this.tableLayoutPanelInput.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tableLayoutPanelInput.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
			this.tableLayoutPanelInput.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 28F));
			this.tableLayoutPanelInput.Size = new System.Drawing.Size(635, 373);
			this.tableLayoutPanelInput.TabIndex = 1;
			//
			// labelChannelSettings
			//
			this.labelChannelSettings.AutoSize = false;
			this.labelChannelSettings.BackgroundImage = global::Ralvidor.EEG9.Properties.Resources.BackgroundRalvidor;
			this.labelChannelSettings.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
			this.tableLayoutPanelInput.SetColumnSpan(this.labelChannelSettings, 2);
			this.labelChannelSettings.Dock = System.Windows.Forms.DockStyle.Top;
			this.labelChannelSettings.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, (byte)(204));
			this.labelChannelSettings.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(51)))), ((int)(((byte)(153)))));
			this.labelChannelSettings.ImageToTextSpace = 11;
			this.labelChannelSettings.Location = new System.Drawing.Point(0, 0);
			this.labelChannelSettings.Margin = new System.Windows.Forms.Padding(0, 0, 0, 7);
			this.labelChannelSettings.Name = "labelChannelSettings";
			this.labelChannelSettings.Padding = new System.Windows.Forms.Padding(25, 5, 0, 5);
			this.labelChannelSettings.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
				new Elegant.Ui.ControlImage("Normal", global::Ralvidor.EEG9.Properties.Resources.OptionsPageInputParams_32)});
			this.labelChannelSettings.Size = new System.Drawing.Size(635, 42);
			this.labelChannelSettings.TabIndex = 0;
			this.labelChannelSettings.Text = "Settings wich will be applied at new exam startup.";
			this.labelChannelSettings.TextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
			//
			// InputOptionsPageEx
			//
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.BackColor = Color.Transparent;
			this.Controls.Add(this.tableLayoutPanelInput);
			this.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, (byte)(204));
			this.Margin = new Padding(0);
			this.Name = "InputOptionsPageEx";
			this.Size = new System.Drawing.Size(635, 373);
			this.tableLayoutPanelInput.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion
	}
}
