/*
 * Edits biofeedback protocols on a working clone of the program's protocol library: the channel
 * appointment (device, primary and secondary electrode), the formula bands, the smoothing and the
 * tracking mode. Initialize clones the library and the biofeedback config and picks the input
 * protocol. BeforeEnter rebuilds the electrode space and loads li.CurrentItem into the controls
 * through SetupCurrentItem. Edits arrive through OnUIDDataChange, OnGridChanged and the slider,
 * and ExtractAll writes the controls back into the current protocol whenever the selection moves
 * or settings are transferred. CheckSettings validates joints and bands and rebuilds the "bfb"
 * service montage, and Deinitialize either commits the clone or restores the config snapshot. The
 * appointment mode is derived from ResMan on each read, and the UID popup and selector are static
 * and shared by every page instance.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Collections.Generic;
using Ralvidor.CommonData;
using Elegant.Ui;
using MessageBoxButtons = System.Windows.Forms.MessageBoxButtons;
using Ralvidor.EEG9;
using Ralvidor.EEG9.Controls;
using Ralvidor.EEG9.GridEditor;
using Ralvidor.EEG9.Managers;
using Ralvidor.Parameters;
using Ralvidor.Essentials;
using Ralvidor.ObsaNor;
using Ralvidor.CommonData.GallerySupport;

namespace Ralvidor.EEG9.Dialogs.Wizard
{
	using Strings=Ralvidor.EEG9.Properties.Strings;

	/// <summary>
	/// A wizard page whose lifetime runs Initialize, then BeforeEnter and AfterEnter on each visit,
	/// BeforeLeave, TransferSettingFromControls and CheckSettings when leaving, Deinitialize at the
	/// end and Destroy last.
	/// </summary>
	internal class WizardBioProtocolPage:WizardPage
	{
		/// <summary>
		/// Records which drop-down opened the shared selector, so OnUIDDataChange knows which UID
		/// of the appointment to overwrite. It holds Unknown, its first value, until a menu opens,
		/// and with Unknown the switch in OnUIDDataChange writes no UID.
		/// </summary>
		private enum BFBElectrodeMode
		{
			Unknown,
			PrimaryHeadLocation,
			SecondaryHeadLocation,
			PrimaryElectrode,
			SecondaryElectrode,
			DeviceElectrode,
		}
		/// <summary>
		/// Chooses how UpdateUIDItemsAttributes marks the electrode space items. HeadLocation uses
		/// the subtype filter, while PrimaryElectrode and SecondaryElectrode both take the same
		/// electrode branch there.
		/// </summary>
		private enum UIDItemsAttributesMode_
		{
			PrimaryElectrode,
			SecondaryElectrode,
			HeadLocation,
		}

		
		/// <summary>
		/// Passed to GetDefaultObject for each row added with the add button. It keeps the ID of
		/// the last protocol that had a channel config, even when the protocol shown now has none.
		/// </summary>
		private int DefaultChannelConfigID = -1;

		/// <summary>
		/// The working copy of Program.BioProtList. Every edit on the page lands here, and only
		/// Deinitialize without cancel copies it back to the program list.
		/// </summary>
		private BioProtocolLibrary bioLib;
		/// <summary>
		/// A copy of the config's biofeedback parameters, taken before Initialize can write a new
		/// protocol file name into the config. Deinitialize in cancel mode puts a copy of it back.
		/// </summary>
		private BioFeedbackCalcParameters Reserved_BioCalcPars;
		/// <summary>
		/// Created in CreateFormulaView. While it exists, UpdateExpressionArray draws the band set
		/// into it and leaves the description label text unchanged.
		/// </summary>
		private FormulaView formmulaView;

		/// <summary>
		/// Binds the protocol gallery, its buttons, the name box and the icon gallery to bioLib.
		/// Its CurrentItem is the protocol that every read and write on the page works on.
		/// </summary>
		private LibraryInterface<Ralvidor.CommonData.BioProtocol> li;
		/// <summary>
		/// Holds exactly the Above and Below entries added by PopulateTrackingModes.
		/// SetupCurrentItem selects the entry whose Value equals the protocol's tracking mode, and
		/// ExtractAll reads the selection back.
		/// </summary>
		private BindingList<GalleryValue<BioTrackingMode>> TrackingModeGallerySource = new BindingList<GalleryValue<BioTrackingMode>>() { AllowEdit = true, AllowNew = true, AllowRemove = true };

		/// <summary>
		/// True in BFB Secondary mode. ActionAllowed, GetGridEditMode and UpdateProtocolButtons
		/// read it to refuse library actions and to disable editing.
		/// </summary>
		private bool SecondaryReadOnly;

		/// <summary>
		/// Passed as the test index to every protocol accessor on the page, so the test, formula,
		/// smooth factor, tracking mode and appointment all refer to the same test.
		/// </summary>
		private int ActiveTestIndex_;
		/// <summary>
		/// Created in SetupEditor over dgvFormulaItems. SetupCurrentItem loads the protocol formula
		/// into it, ExtractAll writes the grid back, and UpdateLayout extracts a scratch copy from
		/// it to compute errors and the picture.
		/// </summary>
		private FormulaGridEditor FormulaEditor;

		/// <summary>
		/// The popup and selector are static and shared by every page instance. Each instance adds
		/// its own DataChange handler here and removes it in Destroy, otherwise a destroyed page
		/// would keep receiving selections.
		/// </summary>
		private static Popup HostPopup;
		/// <summary>
		/// Created once in InitializePopupMenu as the child of HostPopup. Each time a drop-down
		/// opens, ShowUIDSelectorMenu calls Setup on it with the current UID of the matching field.
		/// </summary>
		private static Ralvidor.EEG9.Controls.UIDSelector UIDSelectorMenu;
		/// <summary>
		/// Set by ShowUIDSelectorMenu just before the shared selector is prepared. Because the
		/// three drop-downs share one selector, the drop-down opened last decides which field the
		/// next DataChange writes.
		/// </summary>
		private BFBElectrodeMode CurrentElectrodeMode;

		/// <summary>
		/// Builds the designer controls and binds the tracking-mode gallery to its list, which
		/// stays empty until Initialize calls PopulateTrackingModes.
		/// </summary>
		public WizardBioProtocolPage( WizardPageParameters Pars ):base( Pars)
		{
			InitializeComponent();
			ParametersPageBase.FitSpanningControls(separatorParameters, separatorFormulaConfig, flowLayoutPaneltemProperties);
			// Overrides the designer's docking so the protocol properties panel fills its table
			// cell.
			flowLayoutPaneltemProperties.Dock = DockStyle.Fill;

			//--- Change Line color for some labels
			dropDownDeviceUID.ForeColor = System.Drawing.Color.Red;
			// All three UID drop-downs start with a red text color, and SetupChannelConfig decides
			// per drop-down whether the theme color covers it.
			dropDownPrimaryUID.ForeColor = System.Drawing.Color.Red;
			dropDownSecondaryUID.ForeColor = System.Drawing.Color.Red;
			//---
			this.layoutPanel = tableLayoutMain;

			// The gallery is bound to the list object itself, so the entries added later appear
			// without binding again.
			galleryTrackingMode.DataSource = TrackingModeGallerySource;
			galleryTrackingMode.ItemTooltipTextPropertyName = "UserValue";
		}
		/// <summary>
		/// Read fresh from ResMan every time, and many methods read it several times. For example,
		/// a GlobalDeviceMode of 6 gives 6 &amp; 2 = 2, which is Classic, and 5 gives 5 &amp; 2 =
		/// 0, which is Bipolar.
		/// </summary>
		private Ralvidor.CommonData.ChannelAppointmentMode ActiveAppointmentMode
		{
			get
			{
				// Bit 2 of GlobalDeviceMode chooses Classic (set) or Bipolar (clear). With no
				// ResMan the mode is Unknown, and Unknown matches neither branch anywhere on this
				// page.
				if(ResMan != null) return ((((int)ResMan.GlobalDeviceMode & 2)>0)?ChannelAppointmentMode.Classic:ChannelAppointmentMode.Bipolar);
				return ChannelAppointmentMode.Unknown;
			}
		}
		/// <summary>
		/// The order matters. The library clone and its InItem are chosen first, then the popup,
		/// library interface, formula editor, tracking entries and formula view are built, and
		/// InitializeLibrary runs last because it needs li, bioLib.InItem and the editor to exist.
		/// </summary>
		internal override void Initialize( WizardDlg ParentDlg )
		{
			base.Initialize( ParentDlg );

			// The primary and secondary caption labels are emptied and hidden here.
			// UpdateProtocolButtons still toggles their Enabled state later.
			this.labelPrimaryUID.Text = "";
			this.labelSecondaryUID.Text = "";
			this.labelPrimaryUID.Visible = false;
			this.labelSecondaryUID.Visible = false;
			//---
			this.labelCombination.Text = "_Combination";

			// The device drop-down gets its own small image in place of the one set in the
			// designer.
			dropDownDeviceUID.DefaultSmallImage = global::Ralvidor.EEG9.Properties.Resources.TableHeaderElectrodeRole_16;
			//---

			bioLib =Program.BioProtList.Clone() as BioProtocolLibrary;
			// The snapshot is taken before the primary branch below may write a new file name into
			// the config, so a cancel also undoes that write.
			Reserved_BioCalcPars = Config.Data.ProcCalcPar.BioFeedbackPar.Clone() as BioFeedbackCalcParameters;
			// Primary mode resolves the protocol by its file name. An empty name falls back to any
			// library item, then to the "default" service item, and the chosen name is written
			// back to the config.
			if(ParentDlg.GlobalMode == WizardGlobalMode.BiofeedbackPrimary)
			{
				// The file name stored in the config decides which protocol opens in primary mode.
				string PrimaryProtocolFile = Config.Data.ProcCalcPar.BioFeedbackPar.BioProtocolFilename;
				if(string.IsNullOrEmpty(PrimaryProtocolFile ))
				{
					LibraryItem anyLibraryItem = bioLib.GetAnyItem(true);
					if(anyLibraryItem == null)
					{
						anyLibraryItem = bioLib.GetServiceItem("default", true, true, true);
					}
					if(anyLibraryItem != null)
					{
						// The compact file name of the fallback item becomes both the lookup key
						// below and the value stored in the config.
						PrimaryProtocolFile = anyLibraryItem.Parameters.CompactFileName;
						Config.Data.ProcCalcPar.BioFeedbackPar.BioProtocolFilename = PrimaryProtocolFile;
					}

				}
				bioLib.InItem = bioLib.GetLibraryItem_ByFileName(PrimaryProtocolFile,false);
				// When the stored file name matches nothing, any item is taken so that InItem is
				// set whenever the library has items.
				if(bioLib.InItem == null )
				{
					bioLib.InItem = bioLib.GetAnyItem(false);
				}
			}
			else
			{
				// Stays null when the config carries no BFB_Parameters, and EmphasizeCurrentItem
				// then receives null.
				BioProtocol protocolFromBioCalcPars = null;

				if((Config.Data.ProcCalcPar.BioFeedbackPar.BFB_Parameters != null))
				{
					protocolFromBioCalcPars = Config.Data.ProcCalcPar.BioFeedbackPar.BFB_Parameters.Protocol;
				}
				
				// Secondary mode has no file name and marks the protocol carried inside
				// BFB_Parameters instead, which may be null.
				bioLib.EmphasizeCurrentItem(protocolFromBioCalcPars, false);
			}
			// The popup is wired before the library interface, so the drop-downs already share the
			// selector when the first protocol is shown.
			InitializePopupMenu();
			SetupLibraryInterface();
			SetupEditor(ParentDlg);
			PopulateTrackingModes();

			// The formula view has to exist before InitializeLibrary, so that
			// UpdateExpressionArray draws into the view from the first protocol shown onward.
			CreateFormulaView();
			InitializeLibrary();

		}
		/// <summary>
		/// Only a clone of bioLib goes to Program.BioProtList, so the page's working copy never
		/// becomes the program list itself.
		/// </summary>
		internal override void Deinitialize(bool CancelMode)
		{
			// On OK the edited library clone replaces the program list. On Cancel the biofeedback
			// parameters saved in Initialize are restored. Both paths then sync the library.
			if(!CancelMode) Program.BioProtList = bioLib.Clone() as BioProtocolLibrary;
			else Config.Data.ProcCalcPar.BioFeedbackPar = Reserved_BioCalcPars.Clone() as BioFeedbackCalcParameters;
			Program.BioProtList.Sync(false, true);
		}

		/// <summary>
		/// The description label is hidden and docked to the top. The view is added to column 4,
		/// row 4 of the main table, the cell the designer also gives the label, with a 28 pixel
		/// left margin.
		/// </summary>
		private void CreateFormulaView()
		{
			labelExpressionDescription.Visible=false;
			labelExpressionDescription.Dock = DockStyle.Top;
			labelExpressionDescription.AutoSize = true;

			formmulaView = new FormulaView();
			tableLayoutMain.Controls.Add( formmulaView,4,4);
			formmulaView.Dock = DockStyle.Top;
			formmulaView.Margin = new Padding(28,0,7,0);
		}
		/// <summary>
		/// Destroy drops bioLib and the snapshot, so Deinitialize, which clones both, cannot run
		/// after it. The selector unsubscribe happens before the base teardown.
		/// </summary>
		public override void Destroy()
		{
			if (formmulaView != null)
			{
				formmulaView.Destroy();
			}

			bioLib = null;
			Reserved_BioCalcPars = null;
			DeinitializePopuMenu();
			base.Destroy();
		}
		/// <summary>
		/// The five channel-config labels each get the width their text needs.
		/// </summary>
		private void ResizeLabels()
		{
			SizingAndSpacing.SetLabelWidth(this.labelDeviceUID, true);
			SizingAndSpacing.SetLabelWidth(this.labelPrimaryUID, true);
			SizingAndSpacing.SetLabelWidth(this.labelSecondaryUID, true);
			SizingAndSpacing.SetLabelWidth(this.labelCombination, true);
			SizingAndSpacing.SetLabelWidth(this.labelCombinationName, true);
		}
		/// <summary>
		/// The three protocol property labels are sized and then equalized, so the boxes after them
		/// line up. The protocol gallery row height scales with the system factor, for example 36 ×
		/// 1.5 = 54 pixels at 150 percent. FormulaEditor is null until Initialize has run
		/// SetupEditor, hence the check.
		/// </summary>
		protected override void ResizeControls()
		{
			Elegant.Ui.Control[] labels = { labelTbBandName, labelTbBandShortcut, labelDdBandIcon,};
			foreach (Elegant.Ui.Label label in labels)
			{
				SizingAndSpacing.SetLabelWidth(label, true);
			}
			SizingAndSpacing.EqualizeControlsWidth(labels);

			//---
			ResizeLabels();
			//---

			galleryProtocols.ItemHeight = (int)(36 * SizingAndSpacing.systemScaleFactor);
			if (FormulaEditor != null)
			{
				FormulaEditor.ResizeControls();
			}
			listBoxErrors.ResizeControls();

			galleryTrackingMode.ItemWidth = SizingAndSpacing.ScaledPixels(200);
		}
		/// <summary>
		/// Sets every visible text from the localized strings. It also replaces the separator text
		/// that SetupChannelConfig may have set in test mode.
		/// </summary>
		protected override void Localize()
		{
			labelCaption.Text = Strings.BioProtocolDlg_Caption;
			separatorParameters.Text = Strings.BioProtocolDlg_separatorLibrary;
			separatorParameters.Invalidate();
			separatorChannelConfig.Text = Strings.BioProtocolDlg_separatorChannelConfig;
			separatorChannelConfig.Invalidate();
			separatorCalcParameters.Text = Strings.BioProtocolDlg_separatorTrainingParameters;
			separatorFormulaConfig.Invalidate();
			separatorFormulaConfig.Text = Strings.BioProtocolDlg_separatorFormulaItems;
			separatorFormulaConfig.Invalidate();
			separatorFormula.Text = Strings.BioProtocolDlg_separatorFormulaView;
			separatorFormula.Invalidate();

			labelDdBandIcon.Text = Strings.ApplicationOptionsDlg_labelIcon;
			labelTbBandName.Text = Strings.ApplicationOptionsDlg_labelName;
			labelTbBandShortcut.Text = Strings.ApplicationOptionsDlg_labelShortcut;

			labelDeviceUID.Text = Strings.BioProtocolDlg_labelDeviceID_Text;
			// The chained assignment gives the label and the drop-down the same tooltip.
			dropDownDeviceUID.ScreenTip.Text = labelDeviceUID.ScreenTip.Text = Strings.BioProtocolDlg_labelDeviceID_Text;

			labelCombination.Text = Strings.BioProtocolDlg_labelDerivation_Text;
			dropDownPrimaryUID.ScreenTip.Text = Strings.BioProtocolDlg_galleryPrimaryID_Tip;
			dropDownSecondaryUID.ScreenTip.Text = Strings.BioProtocolDlg_gallerySecondaryID_Tip;
			labelCombinationName.Text = Strings.BioProtocolDlg_labelDerivationName_Text;
			textBoxCombinationName.ScreenTip.Text = labelCombinationName.ScreenTip.Text = Strings.BioProtocolDlg_labelDerivationName_Tip;

			labelSmoothFactor.Text = Strings.BioProtocolDlg_labelSmoothFactor_Text;
			sliderSmooth.ScreenTip.Text = labelSmoothFactor.ScreenTip.Text = Strings.BioProtocolDlg_labelSmoothFactor_Tip;
			sliderSmooth.NextButtonScreenTipData.Text = Strings.BioProtocolDlg_labelSmoothFactor_Next_Tip;
			sliderSmooth.PreviousButtonScreenTipData.Text = Strings.BioProtocolDlg_labelSmoothFactor_Prev_Tip;

			labelTrackingMode.Text = Strings.BioProtocolDlg_labelCriteria_Text;
			galleryTrackingMode.ScreenTip.Text = labelTrackingMode.ScreenTip.Text = Strings.BioProtocolDlg_labelCriteria_Tip;

			separatorErrors.Text = Strings.ApplicationOptionsDlg_separatorErrorList;



			//---
			buttonAddProtocol.ScreenTip.Text = Strings.BioProtocolDlg_ButtonAddProtocol_Tip;
			buttonCopyProtocol.ScreenTip.Text = Strings.BioProtocolDlg_ButtonDublicateProtocol_Tip;
			buttonUpProtocol.ScreenTip.Text = Strings.BioProtocolDlg_buttonUpProtocol_Tip;
			buttonDownProtocol.ScreenTip.Text = Strings.BioProtocolDlg_buttonDownProtocol_Tip;
			buttonDeleteProtocol.ScreenTip.Text = Strings.BioProtocolDlg_buttonDeleteProtocol_Tip;
			//--
			buttonAddItem.ScreenTip.Text = Strings.BioProtocolDlg_ButtonAddFormulaItem_Tip;
			buttonCopyItem.ScreenTip.Text = Strings.BioProtocolDlg_buttonCopyFormulaItem_Tip;
			buttonUpItem.ScreenTip.Text = Strings.BioProtocolDlg_buttonUpFormulaItem_Tip;
			buttonDownItem.ScreenTip.Text = Strings.BioProtocolDlg_buttonDownFormulaItem_Tip;
			buttonDeleteItem.ScreenTip.Text = Strings.BioProtocolDlg_buttonDeleteFormulaItem_Tip;
			//--
			textBoxProtocolName.ScreenTip.Text = Strings.BioProtocolDlg_ProtocolName_Tip;
			galleryProtocolIcon.ScreenTip.Text = Strings.BioProtocolDlg_ProtocolIcon_Tip;
			// FormulaEditor is checked because it only exists after Initialize.
			if (FormulaEditor != null) FormulaEditor.Localize();
		}
		private void UpdateElectrodeSpace()
		{
			// The electrode space is limited to bipolar, eye and referent types. The AB and other
			// ENG bio subtypes are removed and only the BFB bipolar subtype is added back.
			UTID utid = UTID.ENG_BIP | UTID.EYE | UTID.REF;
			USTID ustid = USTID.All & (~USTID.AB);
			ustid = ustid & (~USTID.ENG_ALL_BIO);
			ustid = ustid | USTID.ENG_BIP_BFB;
			ustid = ustid | USTID.REF_ALL ;
			ustid = ustid | USTID.EYE_ALL;
			// BeforeEnter and CheckSettings both call this before PrepareElectrodeSpace, so the
			// attributes are computed over this restricted space.
			ResMan.UpdateElectrodeSpace(utid, ustid);
		}
		/// <summary>
		/// Engages the merged input and stores it on ParentDlg.MasterInput. GetErrors, UpdateLayout
		/// and UpdateUIDItemsAttributes read that value, and the two profiles returned by reference
		/// are not used here.
		/// </summary>
		private void PrepareElectrodeSpace()
		{
			CommutationProfile cp = null;
			CommutationProfile mmcp = null;
			// MasterInput must be engaged before the item attributes are computed, because
			// UpdateUIDItemsAttributes exits early without it.
			this.ParentDlg.MasterInput = ResMan.EngageInput(InputDataType.Merged, EngageInputMode.Auto, false, ref cp, ref mmcp);
			// The primary electrode attributes are computed here, so the drop-down colors in
			// SetupChannelConfig use the input engaged just before.
			UpdateUIDItemsAttributes(UIDItemsAttributesMode_.PrimaryElectrode);
		}
		/// <summary>
		/// Runs on every entry. It rebuilds the electrode space, adjusts the device controls to the
		/// mode, and reloads the current protocol into the controls.
		/// </summary>
		public override void BeforeEnter()
		{
			// update electrode space
			UpdateElectrodeSpace();
			// Must follow UpdateElectrodeSpace, which sets the space whose items this pass marks.
			PrepareElectrodeSpace();
			try
			{
				// Layout stays suspended while the device controls change visibility, and the
				// finally block resumes it even if ResMan throws.
				this.SuspendLayout();
				this.flowLayoutPanelChannels.SuspendLayout();
				// ShowAllUIDs is set to false before the appointment mode is read for the device
				// drop-down visibility. Only Classic shows the device electrode.
				ResMan.ShowAllUIDs = false;
				ChannelAppointmentMode Mode = this.ActiveAppointmentMode;
				// In Bipolar or Unknown mode both device controls are hidden.
				labelDeviceUID.Visible = (Mode == ChannelAppointmentMode.Classic);
				dropDownDeviceUID.Visible = (Mode == ChannelAppointmentMode.Classic);
			}
			finally
			{
				this.flowLayoutPanelChannels.ResumeLayout(true);
				this.ResumeLayout(true);
			}
			// On first entry, the protocol chosen in Initialize becomes the current item.
			if(li.CurrentItem == null)
			{
				li.SetCurrentItem(li.Library.InItem as BioProtocol);
			}
			// Reloads the controls from li.CurrentItem on every entry, so values extracted on an
			// earlier visit are shown again.
			SetupCurrentItem();

		}
		public override void AfterEnter()
		{
			GalleryExt.SetGalleryItemWidth(galleryProtocols);
		}
		public override void BeforeLeave(WizardPageKind NextPageKind, SwitchPageMode Mode )
		{
			// Force instantiating of the editor content to the formula
			if(FormulaEditor != null) 
				FormulaEditor.CommitEditing();

			base.BeforeLeave(NextPageKind,Mode);
		}

		/// <summary>
		/// ExtractAll writes the controls into the current protocol, and in primary mode it also
		/// writes the protocol file name that CheckSettings looks up.
		/// </summary>
		public override void TransferSettingFromControls()
		{
			ExtractAll();

		}
		/// <summary>
		/// The electrode space is rebuilt before checking, so joint validation sees the current
		/// device state. The method returns false whenever the joint or band error list is not
		/// empty, whether or not a message is shown.
		/// </summary>
		public override bool CheckSettings(bool ShowMessagesEnabled)
		{
			UpdateElectrodeSpace();
			PrepareElectrodeSpace();
			// The appointment mode is written to the config before validating, so it is stored
			// even when the check fails.
			Config.Data.ProcCalcPar.BioFeedbackPar.AppointmentMode = this.ActiveAppointmentMode;

			// Stays null unless a test, channel config and appointment are all found.
			// UpdateServiceBFBMontage then builds its placeholder channel.
			ChannelAppointment CurrentChAppointment = null;
			BioProtocol CurrentSettingsProtocol = null;

			if(ParentDlg.GlobalMode == WizardGlobalMode.BiofeedbackPrimary)
			{
				// In primary mode the protocol is looked up again by the stored file name, which
				// ExtractAll has just updated. If none is found, the first library item is used.
				CurrentSettingsProtocol = bioLib.GetLibraryItem_ByFileName(Config.Data.ProcCalcPar.BioFeedbackPar.BioProtocolFilename, false);		
			}
			else if(ParentDlg.GlobalMode == WizardGlobalMode.BiofeedbackSecondary)
			{
				if((Config.Data.ProcCalcPar.BioFeedbackPar.BFB_Parameters != null))
				{
					CurrentSettingsProtocol = Config.Data.ProcCalcPar.BioFeedbackPar.BFB_Parameters.Protocol;
				}
			}

			if(CurrentSettingsProtocol == null)//--- get the first protocol
			{
				CurrentSettingsProtocol = bioLib.GetAnyItem(true) as Ralvidor.CommonData.BioProtocol;
			}

			// With no protocol at all, validation is skipped and the montage is still rebuilt with
			// a null appointment.
			if(CurrentSettingsProtocol != null)
			{
				BioTestFormula currentSettingsFormula = null;
				BioTestChannelConfig CurrentChannelConfig=null;
				// One list collects the joint errors first and then the band errors, and any entry
				// in it fails the check.
				GridErrorList JointList = new GridErrorList();
				// The test is requested with the same flag used for formulas elsewhere on the
				// page.
				BioProtocolTest currentSettingsTest = CurrentSettingsProtocol.GetTest(ActiveTestIndex_, true);
				if(currentSettingsTest != null)
				{
					//--- Looking for active appointment
					CurrentChannelConfig = currentSettingsTest.GetAnyChannelConfig(true);
					
					if(CurrentChannelConfig != null)
						CurrentChAppointment = CurrentChannelConfig.GetChannelAppointment(ActiveAppointmentMode, true);
						
						// An appointment without a name gets the standard derivation name before
						// it reaches the montage.
						if(CurrentChAppointment != null && string.IsNullOrEmpty(CurrentChAppointment.Name))
							CurrentChAppointment.Name = GetStandardCombinationlName(CurrentChAppointment);
					
					// A null channel config is passed on deliberately, and GetErrors then adds a
					// NoChannelAppointment entry.
					GetErrors(CurrentChannelConfig, this.ParentDlg.MasterInput, JointList);
				}
				// The formula is checked even when no test was found.
				currentSettingsFormula = CurrentSettingsProtocol.GetFormula(ActiveTestIndex_, true);
				// This uses the page's own band rules on the stored formula, not the editor's grid
				// check that UpdateLayout uses.
				GetErrors(currentSettingsFormula, JointList);

				if(JointList.Count > 0)
				{
					if(ShowMessagesEnabled)
					{
						// The text opens with two empty lines and then has one "- description"
						// line per error, in list order.
						System.Text.StringBuilder COOperations = new System.Text.StringBuilder();

						COOperations.AppendLine("");
						COOperations.AppendLine("");
						foreach (var bfbError in JointList)
						{
							// ErrorMode 0 marks a band error from the formula check. Any other
							// value marks a montage joint error.
							if(bfbError.ErrorMode == 0)
							{
								COOperations.AppendFormat("- {0}\n", ((BandGridError)bfbError.ErrorCode).GetBandsErrorDescription());
							}
							else
							{
								COOperations.AppendFormat("- {0}\n", ((LeadJointType)bfbError.ErrorCode).GetMontageErrorDescription());

							}
						}
						// The joined error lines are placed into the localized message through its
						// {0} slot.
						var TextToMB = $"{string.Format(Strings.BioWizardDlg_ProtocolErrors, COOperations.ToString())}";
						// The message is shown left aligned with an error icon and only an OK
						// button.
						MBox.ShowSplitted(TextToMB, System.Drawing.SystemIcons.Error,MessageBoxButtons.OK,MBoxFlags.AlignLeft);
					}
					return false;
				}
			}

			// The "bfb" service montage is rebuilt only after a successful check, with a null
			// appointment when no test or channel config was found.
			UpdateServiceBFBMontage( CurrentChAppointment );
			return true;
		}
		//*** Lower-level logic of choice in the library***
		private void SetupLibraryInterface(ShortсutRemapDelegate<Ralvidor.CommonData.BioProtocol> remap = null, ShortCutRemoveDelegate<Ralvidor.CommonData.BioProtocol> remove = null)
		{
			li = new LibraryInterface<BioProtocol>(
				( ) =>
				{
					BioProtocol newItem = new BioProtocol();
					newItem.Parameters = new LibraryItemParameters()
						{
							Name = Strings.BioProtocolDlg_NewProtocol,
							Status = LibraryItemStatus.UserItem|LibraryItemStatus.HistoryItem,
							Thumbnail = "Bio_00_32",
						};
					return newItem;
				}
				)
			{
				// Each button and gallery is handed to the interface, which handles add, copy,
				// move and delete for the protocol gallery.
				ButtonAdd = buttonAddProtocol,
				ButtonCopy = buttonCopyProtocol,
				ButtonDelete = buttonDeleteProtocol,
				ButtonMoveDown = buttonDownProtocol,
				ButtonMoveUp = buttonUpProtocol,
				GalleryIcon = galleryProtocolIcon,
				GalleryLibrary = galleryProtocols,
				TextBoxName = textBoxProtocolName,
				IconPattern = "Bio_{0}_32",
				ParentControl = this
			};

			//
			// Subscribe for library item change operations
			//
			li.BeforeCurrentItemChanged +=	new EventHandler(this.li_BeforeCurrentItemChanged);
			// Before a selection change the old protocol is extracted, and after it the new one is
			// loaded, so the grid never mixes two protocols.
			li.AfterCurrentItemChanged +=	new EventHandler(this.li_AfterCurrentItemChanged);
		}
		/// <summary>
		/// Binds bioLib to the library interface, sets the visibility and permission rules, fills
		/// the icon gallery and selects InItem. ControlsUpdating is reset in the finally block even
		/// on failure.
		/// </summary>
		public void InitializeLibrary()
		{
			try
			{
				// ControlsUpdating suppresses change handlers while the library and gallery are
				// being wired.
				this.ControlsUpdating = true;
				// Must be set before ActionAllowed can be asked, since the lambda reads this
				// field.
				this.SecondaryReadOnly = (ParentDlg.GlobalMode == WizardGlobalMode.BiofeedbackSecondary);
				li.Library = bioLib;
				li.Library.InItem = this.bioLib.InItem;
				// In BFB Secondary mode the gallery shows only the input protocol.
				li.VisibleItems = (p) =>
				{
					// when in BFB Secondary, show only the input item
					return (ParentDlg.GlobalMode != WizardGlobalMode.BiofeedbackSecondary) || (p == bioLib.InItem);
				};
				// For example, in primary mode a service protocol allows CREATE_ITEM_COPY but
				// refuses deletion, while a user protocol allows every action.
				li.ActionAllowed = (item, action) =>
				{
					// BFB Secondary is fully read-only, and every library action is refused.
					if (this.SecondaryReadOnly) return false;		// when in BFB Secondary, readonly
					if (item == null)
					{
						// BioProtocol library is never empty, but allow adding when somehow is
						if (action == Ralvidor.EEG9.Application_Options.LibraryInterface.ActionControlElement.ADD_ITEM) return true;
						return false;
					}
					// Service protocols may be copied or reordered, but not edited, renamed or
					// deleted.
					if (item.IsService)
					{
						switch (action)
						{
							case Ralvidor.EEG9.Application_Options.LibraryInterface.ActionControlElement.CREATE_ITEM_COPY:
							case Ralvidor.EEG9.Application_Options.LibraryInterface.ActionControlElement.MOVE_ITEM_DOWN:
							case Ralvidor.EEG9.Application_Options.LibraryInterface.ActionControlElement.MOVE_ITEM_UP: return true;
							default: return false;
						}
					}
					return true;
				};
				// The icon gallery is filled before the main gallery is refreshed and an item
				// selected.
				li.PopulateIconsGallery();
				li.UpdateMainGalleryEnvironment(li.Library.InItem, true, false);
				// The interface's current item starts as the protocol chosen in Initialize, which
				// BeforeEnter also uses when nothing is current.
				li.SetCurrentItem(li.Library.InItem as BioProtocol);
			}
			finally
			{
				this.ControlsUpdating = false;
			}
		}
		/// <summary>
		/// Loads li.CurrentItem into the controls in a fixed order: channel config, formula with
		/// its edit mode, smooth slider and tracking mode. It then refreshes errors, picture and
		/// highlights, and the buttons.
		/// </summary>
		private void SetupCurrentItem()
		{
			// Only test index 0 is ever edited on this page.
			ActiveTestIndex_ = 0;
			try
			{
				this.ControlsUpdating = true;
				this.SuspendLayout();
				// A null current protocol leaves the channel controls, grid, slider and tracking
				// gallery as they were, and only the layout and buttons refresh.
				BioProtocol protocol = li.CurrentItem;
				BioTestFormula formula = null;
				if (protocol != null)
				{
					SetupChannelConfig(protocol);
					formula = protocol.GetFormula(ActiveTestIndex_, true);
					// The edit mode is decided once per protocol, so a service or read-only
					// protocol loads into a grid with no editing.
					GridEditMode editMode = GetGridEditMode(protocol);
					if (formula != null)
					{
						FormulaEditor.Load(formula, editMode);
					}
					else
					{
						FormulaEditor.Load(null, GridEditMode.Nothing);
					}	

					int smoothFactor = protocol.GetSmoothFactor(ActiveTestIndex_, true);
					// The slider runs opposite to the stored smooth factor. With Maximum 10000, a
					// factor of 2500 puts the slider at 7500. ExtractAll applies the same
					// subtraction to turn it back.
					sliderSmooth.Value = sliderSmooth.Maximum - smoothFactor; 

					BioTrackingMode Mode = protocol.GetTrackingMode(ActiveTestIndex_, true);
					// The tracking entry is looked up by value, so this works only while the list
					// holds an entry for each mode the protocol can carry.
					var CurrentGalleryValue = TrackingModeGallerySource.FirstOrDefaultOrFirst(x => (x.Value == Mode));
					this.galleryTrackingMode.SelectedItem = CurrentGalleryValue;
				}
				// All three parts are refreshed because a whole new protocol has just been loaded.
				UpdateLayout(true, true, true);
				UpdateButtons();
			}
			finally
			{
				// Layout is resumed without an immediate layout pass, and ControlsUpdating is
				// cleared after it.
				this.ResumeLayout(false);
				this.ControlsUpdating = false;
			}
		}
		/// <summary>
		/// Creates the grid editor over dgvFormulaItems with the wizard dialog as its owner form
		/// and connects the grid change and error text callbacks.
		/// </summary>
		private void SetupEditor(System.Windows.Forms.Form owner)
		{
			System.Windows.Forms.Form f = owner;
			this.FormulaEditor = new FormulaGridEditor(dgvFormulaItems, f);
			FormulaEditor.CreateBinding();
			// Grid edits reach OnGridChanged, which decides which parts of the page to refresh.
			FormulaEditor.EventGridChanged += this.OnGridChanged;
			// The error list asks OnJointListBoxGetItemParameters for each row's text.
			listBoxErrors.EventGetItemParameters += this.OnJointListBoxGetItemParameters;
		}

		/// <summary>
		/// Shows the formula's band set either in formmulaView or, when there is no view, as text
		/// in the description label.
		/// </summary>
		private void UpdateExpressionArray(BioTestFormula formula)
		{
			if (formula == null)
			{
				labelExpressionDescription.Text = Strings.BioProtocolDlg_Formula_NotAssigned;
				return; 
			}

			// A formula without a band set leaves exArr null, and the view then receives null.
			BandSet bandSet = formula.GetBandSet();
			ExpressionArray exArr = null;
			if (bandSet != null)
			{
				// The array is built with the default column availability and a summarised
				// description.
				exArr = ExpressionArray.Create(bandSet,ColumnEnabledState.DefaultAvailability, ExpressionArrayDescriptionMode.Summarised);
				if (formmulaView == null) labelExpressionDescription.Text = exArr.Description;
			}
			else
			{
				if (formmulaView == null) labelExpressionDescription.Text = Strings.BioProtocolDlg_Formula_NotAssigned;
			}
			// The view is given the array and redrawn at once with the activity, bitmap and band
			// layers.
			if (formmulaView != null)
			{
				formmulaView.SetExpressionArray(exArr, FormulaView.DrawActivityUnion | FormulaView.DrawBitmapUnion| FormulaView.DrawBands);
				formmulaView.Render();
			}
		}
		/// <summary>
		/// Fills the device, primary and secondary drop-downs and the name box from the appointment
		/// for the active mode, and colors the drop-downs by validity. It also records the channel
		/// config ID for new formula rows.
		/// </summary>
		private void SetupChannelConfig(BioProtocol protocol)
		{
			// The primary electrode attributes are refreshed before the UID items are read for
			// their logical names.
			UpdateUIDItemsAttributes(UIDItemsAttributesMode_.PrimaryElectrode);
			if (protocol != null)
			{
				BioProtocolTest test = protocol.GetTest(ActiveTestIndex_, true);
				if (test != null)
				{
					// Of the test's channel configs, the page works only with the one this call
					// returns.
					BioTestChannelConfig tc = test.GetAnyChannelConfig(true);
					if (tc != null)
					{
						// New formula rows are bound to this channel config ID. It stays -1 until
						// a protocol with a channel config has been loaded.
						DefaultChannelConfigID = tc.ID;
						ChannelAppointment chap = tc.GetChannelAppointment(ActiveAppointmentMode, true);
						UIDItem item = null;
						string uidLogicalName = null;
						// The device drop-down keeps its previous text when the device UID is not
						// in the electrode space.
						UIDItem DeviceUIDItem = ResMan.electrodeSpace.GetItem(chap.DeviceUID);
						if (DeviceUIDItem != null)
						{
							uidLogicalName = DeviceUIDItem.CommutationLogicalName;
							this.dropDownDeviceUID.Text = uidLogicalName;
							this.dropDownDeviceUID.Invalidate();
						}

						// Chooses which validity rules color the drop-downs below.
						bool IsClassicMode = (ActiveAppointmentMode == ChannelAppointmentMode.Classic);
						item = ResMan.electrodeSpace.GetItem(chap.FirstUID);
						if (item != null)
						{
							uidLogicalName = item.CommutationLogicalName;
							this.dropDownPrimaryUID.Text = uidLogicalName;
						}
						else
						{
							// A primary UID that is not in the electrode space shows as "???". A
							// missing secondary shows as empty.
							this.dropDownPrimaryUID.Text = "???";
						}
						this.dropDownPrimaryUID.Invalidate();

						item = ResMan.electrodeSpace.GetItem(chap.SecondUID);
						if (item != null)
						{
							uidLogicalName = item.CommutationLogicalName;
							this.dropDownSecondaryUID.Text = uidLogicalName;
						}
						else
						{
							this.dropDownSecondaryUID.Text = "";
						}
						this.dropDownSecondaryUID.Invalidate();

						bool primaryUIDValidState = true;
						bool primaryCombinatorialUIDValidState = true;
						bool secondaryCombinatorialUIDValidState = true;

						// In Bipolar mode, the primary and secondary drop-downs turn red according
						// to the problems the joint type reports. The referent and common problems
						// also mark the secondary, and common problems mark both.
						if (IsClassicMode == false)
						{
							// The referent channel states are brought up to date with the engaged
							// input before the joint type is evaluated.
							ReferentKitEx currentReferentKitWithAFG = ResMan.GetCurrentReferentKit();
							currentReferentKitWithAFG.UpdateREFChannelStates(ResMan.EngagedInput);

							ReferentOperationMode currentMainReferentMode = currentReferentKitWithAFG.GetMainMode();

							UID primaryUIDWithCorrection = chap.FirstUID;
							// A1 and A2 are swapped for their _mod twins before the joint type is
							// evaluated. GetErrors, UpdateUIDItemsAttributes and
							// UpdateServiceBFBMontage do the same swap, so validation, menu
							// attributes and the montage agree.
							if (primaryUIDWithCorrection == UID.ENG_BIP_A1)
							{
								primaryUIDWithCorrection = UID.ENG_BIP_A1_mod;
							}
							if (primaryUIDWithCorrection == UID.ENG_BIP_A2)
							{
								primaryUIDWithCorrection = UID.ENG_BIP_A2_mod;
							}
							// The joint type is computed from the swapped primary and the
							// unchanged secondary under the current referent kit.
							var currentAppoitmentJointType = Session.GetJointType(ResMan.EngagedInput, primaryUIDWithCorrection, chap.SecondUID, currentReferentKitWithAFG);

							if (currentAppoitmentJointType.IsPrimaryProblem() == true)
							{
								primaryCombinatorialUIDValidState = false;
							}
							if (currentAppoitmentJointType.IsSecondaryProblem() == true)
							{
								secondaryCombinatorialUIDValidState = false;
							}
							if (currentAppoitmentJointType.IsReferentProblem() == true)
							{
								secondaryCombinatorialUIDValidState = false;
							}
							if (currentAppoitmentJointType.IsCommonProblem() == true)
							{
								primaryCombinatorialUIDValidState = false;
								secondaryCombinatorialUIDValidState = false;
							}

						}
						else
						{
							// In Classic mode, only the device drop-down can turn red, and only
							// when its UID is invalid as primary.
							if (DeviceUIDItem != null)
							{
								if (DeviceUIDItem.ValidAsPrimary == false)
								{
									primaryUIDValidState = false;
								}
							}
						}

						// When the stored name is empty, the standard name is generated and shown.
						var ChannelConfig_ComplexName = chap.Name;
						if (string.IsNullOrEmpty(ChannelConfig_ComplexName))
						{
							ChannelConfig_ComplexName = GetStandardCombinationlName(chap);
							// The generated name is stored in the appointment itself, so showing a
							// protocol is enough to give its appointment a name.
							chap.Name = ChannelConfig_ComplexName;
						}
						textBoxCombinationName.Text = ChannelConfig_ComplexName;
						// In test mode the separator shows the config ID and the appointment mode.
						// Localize puts the localized caption back when it runs again.
						if (Program.TestModeEnabled == true)
						{
							separatorChannelConfig.Text = "#Channel config. ID = " + tc.ID.ToString() + " MODE = " + chap.Mode.ToString();
						}


						// UseVisualThemeForForeground set to false leaves the red ForeColor from
						// the constructor visible. This is how invalid UIDs are highlighted.
						this.dropDownDeviceUID.UseVisualThemeForForeground = primaryUIDValidState;
						this.dropDownPrimaryUID.UseVisualThemeForForeground = primaryCombinatorialUIDValidState;
						this.dropDownSecondaryUID.UseVisualThemeForForeground = secondaryCombinatorialUIDValidState;
					}
				}
			}
		}

		/// <summary>
		/// Enables the channel controls and settings from the current protocol and the read-only
		/// state, and writes the smooth value label. Nothing is changed when no protocol is
		/// current.
		/// </summary>
		private void UpdateProtocolButtons()
		{
			BioProtocol currentBioProtocol = li.CurrentItem;
			if (currentBioProtocol == null)
				return;

			bool primaryUIDExistState = false;
			bool secondaryUIDExistState = false;

			BioProtocolTest test = currentBioProtocol.GetTest(ActiveTestIndex_, true);
			if (test != null)
			{
				BioTestChannelConfig tc = test.GetAnyChannelConfig(true);
				if (tc != null)
				{
					ChannelAppointment chap = tc.GetChannelAppointment(ActiveAppointmentMode, true);
					// An appointment whose secondary is MANUAL or AMI counts as having no
					// secondary, so its secondary drop-down is disabled. ValidateUIDCombination
					// sets AMI for any primary that is not ENG_BIP.
					if (chap != null)
					{
						// refchannel appointment
						secondaryUIDExistState = (chap.SecondUID != UID.MANUAL && chap.SecondUID != UID.AMI);
						primaryUIDExistState = true;
					}
				}
			}

			bool currentBioProtocolIsService = true;
			if (currentBioProtocol != null)
			{
				currentBioProtocolIsService = currentBioProtocol.IsService;
			}
			// Editing is allowed only for non-service protocols outside BFB Secondary mode, and
			// only when an appointment exists.
			bool bEditMode = (!currentBioProtocolIsService) && !this.SecondaryReadOnly && primaryUIDExistState;
			this.labelDeviceUID.Enabled = this.dropDownDeviceUID.Enabled = bEditMode;

			this.labelPrimaryUID.Enabled = 
			this.labelCombinationName.Enabled =
			this.dropDownPrimaryUID.Enabled =
			this.textBoxCombinationName.Enabled= bEditMode;
			// The secondary controls need both edit permission and an existing secondary.
			this.labelSecondaryUID.Enabled = this.dropDownSecondaryUID.Enabled = bEditMode && secondaryUIDExistState;
			// Tracking mode and smoothing depend only on the read-only state, so they stay
			// editable for service protocols.
			this.galleryTrackingMode.Enabled = this.labelTrackingMode.Enabled = !this.SecondaryReadOnly;



			// The two slider ends show fixed localized texts instead of a number.
			if (this.sliderSmooth.Value == this.sliderSmooth.Minimum)
				this.labelSmoothValue.Text = Strings.BioProtocolDlg_labelSmoothFactor_Min_Text;
			else if (this.sliderSmooth.Value == this.sliderSmooth.Maximum)
				this.labelSmoothValue.Text = Strings.BioProtocolDlg_labelSmoothFactor_Max_Text;
			else
			{
				// Between the two ends the label shows the raw slider value divided by 1000 with
				// two decimals. For example, 7500 shows as "7.50".
				int si = this.sliderSmooth.Value; double sd = ((double)si)/1000.0;
				this.labelSmoothValue.Text = String.Format("{0:F2}",sd);
			}
			// The slider and its value label share the read-only rule of the tracking mode
			// gallery.
			this.sliderSmooth.Enabled = this.labelSmoothValue.Enabled = !this.SecondaryReadOnly;
		}

		/// <summary>
		/// The popup and selector are created only on the first call by any instance, and later
		/// instances reuse them.
		/// </summary>
		private void InitializePopupMenu()
		{
			if (HostPopup == null)
			{
				HostPopup = new Popup();
				// The popup opens to the right of the drop-down and is not closed automatically
				// when hidden.
				HostPopup.PlacementMode = PopupPlacementMode.Right;
				HostPopup.AutoCloseOnHide = false;
			}
			if (UIDSelectorMenu == null)
			{
				UIDSelectorMenu = new Ralvidor.EEG9.Controls.UIDSelector(HostPopup);
				HostPopup.Child = UIDSelectorMenu;
			}

			// All three drop-downs open the same popup, so only one UID menu can be shown at a
			// time.
			dropDownDeviceUID.Popup = HostPopup;
			dropDownPrimaryUID.Popup = HostPopup;
			dropDownSecondaryUID.Popup = HostPopup;

			// This subscription is balanced by DeinitializePopuMenu, which Destroy calls.
			UIDSelectorMenu.DataChange += this.OnUIDDataChange;
		}

		private void DeinitializePopuMenu()
		{
			// Removes only this instance's handler, leaving the shared popup and selector in place
			// for other pages.
			UIDSelectorMenu.DataChange -= this.OnUIDDataChange;
		}

		/// <summary>
		/// Adds the Above and Below entries, with header text drawing, to the tracking-mode list
		/// inside the list's Populate call.
		/// </summary>
		private void PopulateTrackingModes()
		{
			TrackingModeGallerySource.Populate(() =>
			{
				TrackingModeGallerySource.Add(
					new GalleryValue<BioTrackingMode>(
						BioTrackingMode.Above, 
						Strings.BioProtocolDlg_Criteria_Above,
						null, null, null,
						GalleryValueFlags.DrawHeaderText));

				TrackingModeGallerySource.Add(
					new GalleryValue<BioTrackingMode>(
						BioTrackingMode.Below, 
						Strings.BioProtocolDlg_Criteria_Below,
						null, null, null,
						GalleryValueFlags.DrawHeaderText));
			});
		}

		//*** event/method of central library interface ***

		private void li_BeforeCurrentItemChanged(object sender, EventArgs e)
		{
			// Grid values are extracted into the outgoing protocol before the selection moves on.
			if(InteractionSuspended) return;
			ExtractAll();
		}
		/// <summary>
		/// When interaction is suspended the new protocol is not loaded, and the controls keep
		/// showing the previous one.
		/// </summary>
		private void li_AfterCurrentItemChanged(object sender, EventArgs e)
		{
			if(InteractionSuspended) return;
			SetupCurrentItem();
			UpdateButtons();
		}


		//*** UID selection menu

		private bool ShowUIDSelectorMenu(BFBElectrodeMode ElectrodeMode, UIDSelectorOptions options)
		{
			CurrentElectrodeMode = ElectrodeMode;
			// MANUAL is the start value whenever the protocol, test, channel config or appointment
			// is missing.
			UID initialUID = UID.MANUAL;
			BioProtocol currentBioProtocol = li.CurrentItem;

			if (currentBioProtocol != null)
			{
				var test = currentBioProtocol.GetTest(ActiveTestIndex_, true);
				if (test != null)
				{
					var tc = test.GetAnyChannelConfig(true);
					if (tc != null)
					{
						var chap = tc.GetChannelAppointment(ActiveAppointmentMode, true);
						if (chap != null)
						{
							// Head-location and electrode modes read the same UID field, so
							// Classic and Bipolar edit the same FirstUID and SecondUID.
							switch (CurrentElectrodeMode)
							{
								case BFBElectrodeMode.DeviceElectrode: initialUID = chap.DeviceUID; break;
								case BFBElectrodeMode.PrimaryHeadLocation:
								case BFBElectrodeMode.PrimaryElectrode: initialUID = chap.FirstUID; break;
								case BFBElectrodeMode.SecondaryHeadLocation:
								case BFBElectrodeMode.SecondaryElectrode: initialUID = chap.SecondUID; break;
							}
						}
					}
				}
			}


			// Apart from the initial UID and the options, every call passes the same fixed
			// arguments.
			bool altered = UIDSelectorMenu.Setup(ResMan, initialUID, null, UID.MANUAL, 0, options);

			return altered;
		}
		/// <summary>
		/// Prepares the device menu only when the popup is about to open, and closing it does
		/// nothing here.
		/// </summary>
		private void dropDownDeviceUID_IsPopupOpenChanging(object sender, IsPopupOpenChangingEventArgs e)
		{
			UIDSelectorOptions options = UIDSelectorOptions.None;
			if (e.NewIsPopupOpenValue)
			{
				options |= UIDSelectorOptions.PrimaryMode;
				options |= UIDSelectorOptions.AverageAvailable | UIDSelectorOptions.AverageUnavailable;
				UpdateUIDItemsAttributes(UIDItemsAttributesMode_.PrimaryElectrode);
				// Opening the device menu recomputes the attributes in electrode mode with the
				// primary filter.
				ShowUIDSelectorMenu(BFBElectrodeMode.DeviceElectrode, options);
			}
		}
		/// <summary>
		/// Chooses the menu contents by mode. Classic lists head locations, and Bipolar lists
		/// electrodes with the primary option set.
		/// </summary>
		private void dropDownPrimaryUID_IsPopupOpenChanging(object sender, IsPopupOpenChangingEventArgs e)
		{
			if (e.NewIsPopupOpenValue)
			{
				UIDSelectorOptions options = UIDSelectorOptions.None;
				options |= UIDSelectorOptions.AverageAvailable | UIDSelectorOptions.AverageUnavailable;
				ChannelAppointmentMode appointmentMode = this.ActiveAppointmentMode;
				// The mode is read once into a local, so both checks see the same value.
				if (appointmentMode == ChannelAppointmentMode.Classic)
				{
					// In Classic mode the primary and secondary menus list head locations, not
					// electrodes.
					UpdateUIDItemsAttributes(UIDItemsAttributesMode_.HeadLocation);
					ShowUIDSelectorMenu(BFBElectrodeMode.PrimaryHeadLocation, options);
				}
				else if (appointmentMode == ChannelAppointmentMode.Bipolar)
				{
					options |= UIDSelectorOptions.PrimaryMode;
					UpdateUIDItemsAttributes(UIDItemsAttributesMode_.PrimaryElectrode);
					ShowUIDSelectorMenu(BFBElectrodeMode.PrimaryElectrode, options);
				}
			}
		}
		/// <summary>
		/// Mirrors the primary handler, except that the Bipolar branch uses the secondary electrode
		/// attributes and never sets PrimaryMode.
		/// </summary>
		private void dropDownSecondaryUID_IsPopupOpenChanging(object sender, IsPopupOpenChangingEventArgs e)
		{
			if (e.NewIsPopupOpenValue)
			{
				UIDSelectorOptions options = UIDSelectorOptions.None;
				options |= UIDSelectorOptions.AverageAvailable | UIDSelectorOptions.AverageUnavailable;
				ChannelAppointmentMode appointmentMode = this.ActiveAppointmentMode;
				if (appointmentMode == ChannelAppointmentMode.Classic)
				{
					UpdateUIDItemsAttributes(UIDItemsAttributesMode_.HeadLocation);
					ShowUIDSelectorMenu(BFBElectrodeMode.SecondaryHeadLocation, options);
				}
				else if (appointmentMode == ChannelAppointmentMode.Bipolar)
				{
					// With SecondaryElectrode the attributes are computed by the same electrode
					// branch as for the primary.
					UpdateUIDItemsAttributes(UIDItemsAttributesMode_.SecondaryElectrode);
					ShowUIDSelectorMenu(BFBElectrodeMode.SecondaryElectrode, options);
				}
			}
		}

		/// <summary>
		/// Classic names take the form "device: primary-secondary", with the device named against
		/// AMI. Bipolar names give the pair only. Without an electrode space the name is the two
		/// UID enum names joined by "-".
		/// </summary>
		string GetStandardCombinationlName(ChannelAppointment chap)
		{
			// For example, a Classic appointment gives a name of the form "device: pair", where
			// each part comes from the electrode space.
			if (this.ActiveAppointmentMode == ChannelAppointmentMode.Classic)
			{
				if (ResMan.electrodeSpace != null)
				{
					var UIDString = ResMan.electrodeSpace.GetComplexName(chap.DeviceUID,UID.AMI);
					var UIDNames = ResMan.electrodeSpace.GetComplexName(chap.FirstUID, chap.SecondUID);
					return string.Format("{0}: {1}", UIDString, UIDNames);
				}
			}
			else
			{
				if (ResMan.electrodeSpace != null)
				{
					return ResMan.electrodeSpace.GetComplexName(chap.FirstUID, chap.SecondUID);
				}
			}
			// For example, with no electrode space, FirstUID ENG_BIP_A1 and SecondUID AMI give
			// "ENG_BIP_A1-AMI".
			return chap.FirstUID.ToString() + "-" + chap.SecondUID.ToString();

		}
		/// <summary>
		/// Writes the selected UID into the appointment field chosen by CurrentElectrodeMode, fixes
		/// the secondary and regenerates the name when it was still standard. It then redraws the
		/// channel controls and the error list.
		/// </summary>
		private void OnUIDDataChange(object sender, UIDSelectorChangeEventArgs e)
		{
			BioProtocol CurrentProtocol = li.CurrentItem;
			if (CurrentProtocol != null)
			{
				var test = CurrentProtocol.GetTest(ActiveTestIndex_, true);
				if (test != null)
				{
					var tc = test.GetAnyChannelConfig(true);
					if (tc != null)
					{
						var chap = tc.GetChannelAppointment(ActiveAppointmentMode, true);
						if (chap != null)
						{
							// The standard name is computed before the UID changes, so it can be
							// compared with the stored name.
							var ChCompexName = GetStandardCombinationlName(chap);
							bool FlagIsChanged = false;
							// The name is regenerated after the UID change only when it still
							// equals the standard name computed before the change (ignoring
							// surrounding spaces). A name the user customized is kept. If either
							// name is empty, it is always regenerated.
							if (!string.IsNullOrEmpty(ChCompexName) && !string.IsNullOrEmpty(chap.Name))
							{
								FlagIsChanged = (ChCompexName.Trim() != chap.Name.Trim());
							}
							switch (CurrentElectrodeMode)
							{
								case BFBElectrodeMode.DeviceElectrode: chap.DeviceUID = e.SelectedUID; break;
								case BFBElectrodeMode.PrimaryHeadLocation:
								case BFBElectrodeMode.PrimaryElectrode: chap.FirstUID = e.SelectedUID; break;
								case BFBElectrodeMode.SecondaryHeadLocation:
								case BFBElectrodeMode.SecondaryElectrode: chap.SecondUID = e.SelectedUID; break;
							}
							chap.Mode = ActiveAppointmentMode; // a chosen electrode appoints the channel in the page's mode (no longer AddAll)
							// ValidateUIDCombination may rewrite SecondUID before the name is
							// regenerated, so the new name reflects the corrected pair. Its result
							// is not used.
							ValidateUIDCombination(chap);
							if (!FlagIsChanged)
							{
								chap.Name = GetStandardCombinationlName(chap);
							}

						}
					}
				}
			}
			// Runs even without a current protocol, so the drop-down texts and colors always
			// reflect the stored appointment.
			SetupChannelConfig(CurrentProtocol);
			UpdateLayout(true, false, true);
			UpdateButtons();
		}

		/// <summary>
		/// Adjusts the secondary UID to suit the primary's type, in place. The return value reports
		/// true when the pair is kept or the secondary was replaced, except for an EYE secondary
		/// and an unchanged AMI.
		/// </summary>
		bool ValidateUIDCombination(ChannelAppointment chap)
		{
			// Every branch depends on the primary's type. Only an ENG_BIP primary can keep a
			// secondary other than AMI.
			var firstUIDType = UIDDefaultsEx.GetType(chap.FirstUID);
			if (firstUIDType == UTID.ENG_BIP)
			{
				var secondUIDType = UIDDefaultsEx.GetType(chap.SecondUID);
				if ((secondUIDType == UTID.ENG_BIP) || secondUIDType == UTID.REF)
				{
					return true;
				}
				else if (secondUIDType == UTID.EYE)
				{
					// An EYE secondary with an ENG_BIP primary is left unchanged and only reported
					// as false.
					return false;
				}
				else if (chap.SecondUID == UID.AMI)
				{
					// за унифицированным REF
					var refKit = ResMan.GetCurrentReferentKit();
					ReferentOperationMode refMode = refKit.GetMainMode();

					// An AMI secondary paired with an ENG_BIP primary is replaced by the default
					// secondary for that primary under the current referent main mode.
					chap.SecondUID = ReferentForge.GetDefaultSecondaryUID(chap.FirstUID, refMode, GenericAlign.Absent);
					return true;
				}
				else
				{
					// значит вторая в биполярных отведениях - какая-то секция 
					chap.SecondUID = UID.MANUAL;
					// A secondary of any type not tested above ends as AMI.
					chap.SecondUID = UID.AMI;

					return true;
				}
			}
			else
			{
				// A primary that is not ENG_BIP always ends with an AMI secondary. The result is
				// true only when the secondary actually changed.
				if (chap.SecondUID != UID.AMI)
				{
					// For example, a REF primary with an ENG_BIP secondary ends with an AMI
					// secondary and returns true.
					chap.SecondUID = UID.AMI;
					return true;
				}
			}
			// An AMI secondary under a primary that is not ENG_BIP is already in place and returns
			// false.
			return false;
		}

		//*** Button click events

		//--- collection of target events/methods ---

		private void buttonAddItem_Click(object sender, EventArgs e)
		{
			// The new row is bound to the channel config of the last protocol loaded and inserted
			// at the editor's current position.
			FormulaGridObject newObj = FormulaEditor.GetDefaultObject(DefaultChannelConfigID);
			FormulaEditor.AddObjectAtCurrent(newObj);
		}
		private void buttonCopyItem_Click(object sender, EventArgs e)
		{
			FormulaEditor.DuplicateSelectedRows();
		}
		private void buttonUpItem_Click(object sender, EventArgs e)
		{
			FormulaEditor.MoveSelectedUp();
		}
		private void buttonDownItem_Click(object sender, EventArgs e)
		{
			FormulaEditor.MoveSelectedDown();
		}
		private void buttonDeleteItem_Click(object sender, EventArgs e)
		{
			FormulaEditor.DeleteAllSelected();
		}

		/// <summary>
		/// Selecting an error while interaction is suspended leaves the grid selection as it is.
		/// </summary>
		private void listBoxErrors_SelectionChanged(object sender, EventArgs e)
		{
			if (InteractionSuspended) return;
			if (listBoxErrors.SelectedItem != null)
			{
				// Selecting an error selects the grid rows it refers to.
				GridError error = listBoxErrors.SelectedItem as GridError;
				// Each error carries the grid row indices it refers to.
				this.FormulaEditor.SetSelectedByError(error.Indices);
			}
		}
		
		/// <summary>
		/// Writes the name as soon as the box loses focus, so a renamed appointment is stored even
		/// when the protocol selection never changes.
		/// </summary>
		private void textBoxCombinationName_Leave(object sender, EventArgs e)
		{
			var CurrentProtocol = li.CurrentItem;
			if (CurrentProtocol != null)
			{
				var test = CurrentProtocol.GetTest(ActiveTestIndex_, true);
				if (test != null)
				{
					var tc = test.GetAnyChannelConfig(true);
					if (tc != null)
					{
						var activeMode = ActiveAppointmentMode;
						// Unknown mode has no appointment to rename.
						if (activeMode != ChannelAppointmentMode.Unknown)
						{
							var chap = tc.GetChannelAppointment(activeMode, true);
							if(chap != null)
							{
								// The text is taken as typed, without trimming.
								var chName = textBoxCombinationName.Text;
								// An empty name box falls back to the standard derivation name, so
								// a stored name is never empty.
								if(string.IsNullOrEmpty(chName))
								{
									chap.Name = GetStandardCombinationlName(chap);
								}
								else
								{
									chap.Name = chName;
								}
							}
						}
					}
				}

			}
		}




		//*** Callback notifications ***

		private void OnGridChanged(object sender, GridChangedEventArgs e)
		{
			// Turns the change level and column into refresh flags. For example, a Row change
			// refreshes only the picture and buttons, while a Grid change in the Color column
			// refreshes errors and highlights and repaints the grid.
			if (InteractionSuspended) return;
			//---
			bool fullUpdatePicture = false;
			bool fullUpdateErrors = false;
			bool fullUpdateHighlights = false;
			bool bUpdateButtons = false;
			bool UpdateFormulaGrid = false;
			//---
			if (e.Level == GlobalGridChangeLevel.LowestCell)
			{
				// A single-cell change only refreshes the buttons.
				bUpdateButtons = true;
			}
			// Row level is compared for equality, while Highest below is tested as a bit mask.
			if (e.Level == GlobalGridChangeLevel.Row)
			{
				bUpdateButtons = true;
				fullUpdatePicture = true;
			}
			// Any Highest-level bit forces a full refresh of picture, errors, highlights, grid and
			// buttons.
			if ((e.Level & GlobalGridChangeLevel.Highest)>0)
			{
				UpdateFormulaGrid = true;
				fullUpdatePicture = true;
				fullUpdateErrors = true;
				fullUpdateHighlights = true;
				bUpdateButtons = true;
			}
			// Grid-level changes always repaint the grid and refresh whatever the column type
			// below asks for.
			if (e.Level == GlobalGridChangeLevel.Grid)
			{
				UpdateFormulaGrid = true;
				switch (e.ColumnType)
				{
					case GridEditorColumnType.Selection:
						{
							fullUpdatePicture = true;
							fullUpdateErrors = true;
							fullUpdateHighlights = true;
							break;
						}
					case GridEditorColumnType.Frequency:
					case GridEditorColumnType.LowHz:
					case GridEditorColumnType.HighHz:
					// The formula grid's band edges.
					case GridEditorColumnType.Left:
					case GridEditorColumnType.Right:
						{
							fullUpdateHighlights = true;
							fullUpdatePicture = true;
							fullUpdateErrors = true;
							break;
						}
					// Toggling Enabled (the formula grid's Active check box) changes only the error list.
					case GridEditorColumnType.Enabled:
					case GridEditorColumnType.Active:
						{
							fullUpdateErrors = true;
							break;
						}
					case GridEditorColumnType.Color:
					case GridEditorColumnType.Comment:
						{
							fullUpdateErrors = true;
							fullUpdateHighlights = true;
							break;
						}
					default: break;

				}
			}
			// UpdateLayout is called once with all the flags that were raised.
			if (fullUpdateErrors | fullUpdatePicture | fullUpdateHighlights)
			{
				UpdateLayout(fullUpdateErrors, fullUpdatePicture, fullUpdateHighlights);
			}
			if (UpdateFormulaGrid)
			{
				// Repaints the grid so the new highlights or values become visible.
				FormulaEditor.Grid.Invalidate();
			}
			if (bUpdateButtons)
			{
				UpdateButtons();
			}
		}

		//--- Form notifications ---
		private void tableLayoutMain_Resize(object sender, EventArgs e)
		{

		}

		/// <summary>
		/// A slider move only refreshes the buttons and the value label. The factor reaches the
		/// protocol in ExtractAll.
		/// </summary>
		private void sliderSmooth_ValueChanged(object sender, SliderValueChangedEventArgs e)
		{
			if (this.InteractionSuspended) return;
			UpdateButtons();
		}
		/// <summary>
		/// Writes the grid, appointment name, smooth factor and tracking mode into li.CurrentItem.
		/// The page calls it before the selection changes and from TransferSettingFromControls.
		/// </summary>
		private void ExtractAll()
		{
			BioProtocol bp = li.CurrentItem;
			if (bp != null)
			{
				// Only primary mode marks the protocol as a user and history item and records its
				// file name as the active protocol.
				if(ParentDlg.GlobalMode == WizardGlobalMode.BiofeedbackPrimary)
				{
					bp.Parameters.Status = Ralvidor.CommonData.LibraryItemStatus.UserItem | Ralvidor.CommonData.LibraryItemStatus.HistoryItem;
					Config.Data.ProcCalcPar.BioFeedbackPar.BioProtocolFilename = bp.Parameters.CompactFileName;
				}
				// The flag asks GetFormula to create the formula when it is missing, so Extract
				// always has a target.
				BioTestFormula bf = bp.GetFormula(ActiveTestIndex_, true);//---Take - if not exit create
				// A null formula leaves the grid contents unsaved.
				if (bf != null)
				{
					FormulaEditor.Extract(bf);
				}
				// This asks the protocol directly for the appointment of the active test and mode.
				var ch = bp.GetChannelAppointment(ActiveTestIndex_, -1, ActiveAppointmentMode, true);
				if (ch != null)
				{
					string chName = this.textBoxCombinationName.Text;
					if(string.IsNullOrEmpty(chName))
					{
						chName = GetStandardCombinationlName(ch);
					}
					ch.Name = chName;
				}

				// This is the inverse of the mapping in SetupCurrentItem. A slider value of 7500
				// stores 10000 - 7500 = 2500.
				bp.SetSmoothFactor(ActiveTestIndex_, true, sliderSmooth.Maximum - sliderSmooth.Value);

				// With nothing selected, the protocol keeps its stored tracking mode.
				var CurrentGalleryValue = galleryTrackingMode.SelectedItem as GalleryValue<BioTrackingMode>;
				if(CurrentGalleryValue != null)
				{
					BioTrackingMode Mode = CurrentGalleryValue.Value;
					bp.SetTrackingMode(ActiveTestIndex_, true, Mode);
				}

			}
		}
		/// <summary>
		/// Recomputes the error list, the formula picture and the grid highlights as the flags ask.
		/// The errors are always computed, even when the list is not refreshed.
		/// </summary>
		public void UpdateLayout(bool UpdateJoints, bool UpdatePicture, bool UpdateHighlights)
		{
			// The errors and the picture come from the grid's current content, extracted into a
			// new formula, not from the stored protocol formula.
			BioTestFormula formula = new BioTestFormula();
			// A scratch formula is used, so the stored protocol is not changed while the grid is
			// being edited.
			FormulaEditor.Extract(formula);
			GridErrorList JointList = new GridErrorList();
			BioProtocol bfb = li.CurrentItem;
			if (bfb != null)
			{
				var test = bfb.GetTest(ActiveTestIndex_, true);
				if (test != null)
				{
					// The channel config is fetched here with -1, while other methods call
					// GetAnyChannelConfig.
					BioTestChannelConfig tc = test.GetChannelConfig(-1, true);
					// The band errors that follow come from the editor's own check of the grid,
					// not from this page's GetErrors for formulas.
					GetErrors(tc, ParentDlg.MasterInput, JointList);
				}
			}
			// Joint errors are collected first and the grid's band errors are appended after them,
			// in the same list.
			FormulaEditor.GetErrors(JointList);



			// Highlights are refreshed before the controls are suspended.
			if (UpdateHighlights)
				FormulaEditor.UpdateAllHighlights();
			// ControlsUpdating is raised so that handlers reacting to these control changes are
			// skipped while the list and picture are refilled.
			try
			{
				this.ControlsUpdating = true;
				this.SuspendLayout();
				this.tableLayoutMain.SuspendLayout();

				// The picture is drawn from the scratch formula, so it follows unsaved grid edits.
				if (UpdatePicture == true)
				{
					// picture
					UpdateExpressionArray(formula);
				}
				if (UpdateJoints == true)
				{
					if (UpdateJoints == true)
					{
						// joints
						listBoxErrors.Visible = separatorErrors.Visible = (JointList.Count > 0);
						listBoxErrors.SetGridErrorList(JointList);
						listBoxErrors.UpdateSelection(JointList);
					}
					listBoxErrors.UpdateSelection(JointList);

				}
			}
			finally
			{
				this.ControlsUpdating = false;
				this.ResumeLayout();
				this.tableLayoutMain.ResumeLayout();
			}

		}
		/// <summary>
		/// Refreshes the protocol and channel controls first, and then the five formula item
		/// buttons from the editor's permissions.
		/// </summary>
		public override void UpdateButtons()
		{
			//--- TCO-y (конфиг каналов) 
			UpdateProtocolButtons();

			// The flag stays true only when the editor or grid is missing. In that case all item
			// buttons are disabled.
			bool itemButtonsUpdateComplete = true;
			// The item buttons follow the editor's enable flags only when both the editor and the
			// grid exist.
			if ((FormulaEditor != null) && (dgvFormulaItems != null))
			{
				// formula buttons
				buttonAddItem.Enabled = FormulaEditor.AddEnabled;
				buttonCopyItem.Enabled = FormulaEditor.CopyEnabled;
				buttonDeleteItem.Enabled = FormulaEditor.RemoveEnabled;
				buttonUpItem.Enabled = FormulaEditor.MoveUpEnabled;
				buttonDownItem.Enabled = FormulaEditor.MoveDownEnabled;
				itemButtonsUpdateComplete = false;
			}
			if (itemButtonsUpdateComplete)
			{
				buttonAddItem.Enabled = false;
				buttonCopyItem.Enabled = false;
				buttonUpItem.Enabled = false;
				buttonDownItem.Enabled = false;
				buttonDeleteItem.Enabled = false;
			}
		}

		//--- check errors ---

		void GetErrors(BioTestChannelConfig channelConfig, InputComposite Input, GridErrorList JointList)
		{
			if (channelConfig == null)
			{
				// A missing channel config or appointment counts as NoChannelAppointment.
				JointList.Add((uint)LeadJointType.NoChannelAppointment, -1, 1, -1, false);
				return;
			}
			// The appointment is looked up for the mode active now, so switching the device mode
			// changes which appointment is checked.
			var chap = channelConfig.GetChannelAppointment(ActiveAppointmentMode, true);

			if (chap != null)
			{
				// The referent kit with current reference states is used, the same kind
				// UpdateUIDItemsAttributes uses.
				ReferentKitEx currentReferentKitWithAFG = ResMan.GetCurrentReferentKitWithRefStates();

				// Only Bipolar appointments are checked against the joint rules. Classic adds no
				// joint errors here.
				if (ActiveAppointmentMode == ChannelAppointmentMode.Bipolar)
				{
					// The A1/A2 swap must match the one in SetupChannelConfig, or the error list
					// and the red highlighting would disagree.
					UID primaryUIDWithCorrection = chap.FirstUID;
					if (primaryUIDWithCorrection == UID.ENG_BIP_A1)
					{
						primaryUIDWithCorrection = UID.ENG_BIP_A1_mod;
					}
					if (primaryUIDWithCorrection == UID.ENG_BIP_A2)
					{
						primaryUIDWithCorrection = UID.ENG_BIP_A2_mod;
					}

					// Unlike SetupChannelConfig, this call passes a fifth argument of false.
					var currentAppointmentJointType = Session.GetJointType(Input, primaryUIDWithCorrection, chap.SecondUID, currentReferentKitWithAFG, false);
					if (!currentAppointmentJointType.IsValid())
					{
						// The low 8 bits of the joint type are masked off before the code goes
						// into the list. For example, 0x00012345 is stored as 0x00012300, so
						// variants that differ only in the low byte give the same error entry.
						JointList.Add((uint)currentAppointmentJointType & 0xFFFFFF00u, -1, 1, -1, false);
					}
				}
			}
			else
			{
				JointList.Add((uint)LeadJointType.NoChannelAppointment, -1, 1, -1, false);
			}
		}

		/// <summary>
		/// Adds band errors for the formula's items into the list. For example, three enabled 8 to
		/// 12 Hz bands give three Duplicate entries, since each item is compared with every enabled
		/// item before it, giving 0 + 1 + 2.
		/// </summary>
		void GetErrors(BioTestFormula formula, GridErrorList JointList)
		{
			// Without a list, nothing is checked.
			if (JointList == null) return;

			// A null formula or one with no items reports NoItems only, and the remaining checks
			// are skipped.
			if ((formula == null) || (formula.Items == null) || (formula.Items.Count == 0))
			{
				JointList.Add((uint)BandGridError.NoItems);
				return;
			}
			bool BOSEnabled = false;
			// Disabled items are skipped entirely, both as the checked item and as the earlier
			// item in the duplicate search.
			for (int i = 0; i < formula.Items.Count; i++)
			{
				BioTestFormulaItem item = formula.Items[i];
				if (item.EnabledState != BioFormulaItemEnabledState.Disabled)
				{
					BOSEnabled = true;
					// A band whose lower edge is not below its upper edge is an error. For
					// example, 8 to 8 Hz or 12 to 8 Hz.
					if (item.RangeFrom >= item.RangeTo)
					{
						JointList.Add((uint)BandGridError.FrequencyRange);
					}
					// check for duplicates
					for (int j = i - 1; j >= 0; j--)
					{
						// Items are compared only with earlier items, so each equal pair is
						// reported once.
						BioTestFormulaItem itemx = formula.Items[j];
						if (itemx.EnabledState != BioFormulaItemEnabledState.Disabled)
						{
							if (item.RangeFrom == itemx.RangeFrom && item.RangeTo == itemx.RangeTo)
							{
								JointList.Add((uint)BandGridError.Duplicate);
							}
						}
					}
				}
			}
			// At least one band must be not Disabled, otherwise AllBandsDisabled is reported.
			if (BOSEnabled == false)
			{
				// Only one AllBandsDisabled entry is added, however many items there are.
				JointList.Add((uint)BandGridError.AllBandsDisabled);
			}
		}

		/// <summary>
		/// Rebuilds the "bfb" service montage from the appointment, or from a placeholder when none
		/// is given. Nothing happens when the service item is not found.
		/// </summary>
		private void UpdateServiceBFBMontage(ChannelAppointment chappointment)
		{
			// The service montage is cleared and ends with one channel (every channel of the input for
			// an AddAll appointment). It is also made the configured input montage and synced.
			ViewComposite currentService = Program.MontageList.GetServiceItem("bfb",true,true,true);
			if (currentService != null)
			{
				// The old channels are removed first, so the montage never keeps channels from an
				// earlier check.
				currentService.Channels.Clear();
				ViewCompositeChannel newChannel = new ViewCompositeChannel();
				if(chappointment != null)
				{
					// Classic uses the device electrode against AMI. Bipolar uses the primary
					// against the chosen secondary.
					if (chappointment.Mode == ChannelAppointmentMode.Classic)
					{
						newChannel.UID = chappointment.DeviceUID;
						newChannel.REF_UID = UID.AMI;
					}
					else if (chappointment.Mode == ChannelAppointmentMode.Bipolar)
					{
						newChannel.UID = chappointment.FirstUID;
						// The montage channel gets the same A1/A2 _mod swap that validation uses,
						// so it records the UID that was checked.
						if (newChannel.UID == UID.ENG_BIP_A1)
						{
							newChannel.UID = UID.ENG_BIP_A1_mod;
						}
						if (newChannel.UID == UID.ENG_BIP_A2)
						{
							newChannel.UID = UID.ENG_BIP_A2_mod;
						}
						newChannel.REF_UID = chappointment.SecondUID;
					}
					else if (chappointment.Mode == ChannelAppointmentMode.AddAll && ParentDlg.MasterInput != null)
					{
						// Every channel of the device is appointed: the channels of the input's default montage.
						currentService.Channels.AddRange(Program.MontageList.GenerateDeviceDefaultMontage(ParentDlg.MasterInput).Channels);
						// With a null newChannel the name assignment and the final Add are
						// skipped, and only the default montage's channels remain.
						newChannel = null;
					}
					if (newChannel != null)
						newChannel.Name= chappointment.Name;
				}
				else
				{
					// With no appointment, a placeholder channel on ENG_MNT_Zero against AMI keeps
					// the montage non-empty.
					newChannel.UID = UID.ENG_MNT_Zero;
					newChannel.REF_UID = UID.AMI;
					newChannel.Name= "???";
				}

				// Name, thumbnail and status are reset on every rebuild, so edits made to them
				// elsewhere do not survive a check.
				currentService.Parameters.Name = Strings.MontagesOptionsPage_ServiceBFBMontage;
				currentService.Parameters.Thumbnail = "MontageBFB_32";
				if (newChannel != null)
					currentService.Channels.Add(newChannel);
				currentService.Parameters.Status = Ralvidor.CommonData.LibraryItemStatus.UserItem | Ralvidor.CommonData.LibraryItemStatus.HistoryItem;
				Config.Data.InputDefPar.MontageFileName = currentService.Parameters.CompactFileName;
				Program.MontageList.Sync(false, true);
			}
		}
		/// <summary>
		/// Supplies each error row's text. Mode_ 0 means a band error, and any other value means a
		/// montage joint error described for its device index, the same split CheckSettings uses
		/// for its message.
		/// </summary>
		private void OnJointListBoxGetItemParameters(object sender, ErrorListBoxGetItemParametersEventArgs e)
		{
			// This mirrors the ErrorMode check in CheckSettings, so the list and the message
			// describe errors alike.
			if (e.Mode_ == 0)
			{
				e.Text = ((BandGridError)e.Code).GetBandsErrorDescription();
			}
			else
			{
				e.Text = ((LeadJointType)e.Code).GetMontageErrorDescription(e.DeviceIndex);
			}
		}
		private GridEditMode GetGridEditMode(BioProtocol protocol)
		{
			// Null, service or BFB Secondary protocols load the grid with no editing allowed.
			if (protocol == null) return GridEditMode.Nothing;
			if (SecondaryReadOnly) return GridEditMode.Nothing;
			if (protocol.IsService) return GridEditMode.Nothing;
			return GridEditMode.All;
		}
		/// <summary>
		/// Recomputes, for each item of the electrode space, whether it is valid as primary or
		/// secondary and what names it shows. The results drive the selector menu and the device
		/// drop-down color.
		/// </summary>
		private void UpdateUIDItemsAttributes(UIDItemsAttributesMode_ mode)
		{
			InputComposite Input = this.ParentDlg.MasterInput;
			// The referent kit is read before the early returns, and the joint checks below use
			// it.
			ReferentKitEx rki = ResMan.GetCurrentReferentKitWithRefStates();
			// The item attributes are left as they are when there is no engaged input or electrode
			// space.
			if (Input == null) return;
			if (ResMan.electrodeSpace == null) return;
			// Each item is processed on its own, and the attributes of one item never depend on
			// another.
			foreach (UIDItem item in ResMan.electrodeSpace)
			{

				// Attributes are reset on every pass so that flags from the previous mode (head
				// location or electrode) do not carry over.
				item.SetDefaultAttributes();
				var UIDFromUIDItem = item.uid;
				// A1 and A2 map to their _mod twins, and BION UIDs map to their twin UID. The type
				// and validity below are then judged on the mapped UID, while item.uid stays
				// unchanged.
				if (UIDFromUIDItem == UID.ENG_BIP_A1)
				{
					UIDFromUIDItem = UID.ENG_BIP_A1_mod;
				}
				else if (UIDFromUIDItem == UID.ENG_BIP_A2)
				{
					UIDFromUIDItem = UID.ENG_BIP_A2_mod;
				}
				else if(UIDFromUIDItem.IsBION())
				{
					UIDFromUIDItem = UIDFromUIDItem.GetTwinUID();
				}
				
				// The type is taken from the mapped UID, so an A1 item is judged as its _mod twin.
				UTID UIDFromUIDItemType = UIDDefaultsEx.GetType(UIDFromUIDItem);
				if (mode == UIDItemsAttributesMode_.HeadLocation)
				{
					// For head locations, only ENG_BIP items of subtype C or Mnt are selectable.
					// All others are first marked invalid for both roles.
					item.ValidAsPrimary = false;
					item.ValidAsSecondary = false;
					if (UIDFromUIDItemType == UTID.ENG_BIP)
					{
						var UIDFromUIDItemSubType = UIDFromUIDItem.GetSubType();
						if (((UIDFromUIDItemSubType == USTID.ENG_BIP_C) || (UIDFromUIDItemSubType == USTID.ENG_BIP_Mnt)))
						{
							item.ValidAsPrimary = true;
							item.ValidAsSecondary = true;
						}
					}
				}
				else
				{
					// An item with no electrode instance in the input keeps the defaults set
					// above.
					Electrode er = Input.Commutation.GetElectrodeInstance(UIDFromUIDItem, true);
					if (er != null)
					{
						InputCompositeChannel cChannel = Input.GetChannel(UIDFromUIDItem);
						var IsComplexUID = UIDFromUIDItem.IsComplex();
						//---
						IHardwareResource deviceResource = this.ResMan.GetMasterEngagedResource(er.DeviceIndex);
						item.PhysicalName = er.LogicalUID.DiscoverName(deviceResource, UIDNameType.Full);
						// A UID with an input channel takes the channel's name and alignment, and
						// complex UIDs are shown in the menu only in that case.
						if (cChannel != null)
						{
							if (IsComplexUID)
							{
								item.DisplayedInMenu = true;
							}
							item.CommutationLogicalName = cChannel.Name;
							item.Align = cChannel.Align;
						}
						else
						{
							// Without a channel the name comes from the electrode itself, and the
							// alignment is Absent.
							item.CommutationLogicalName = er.DiscoverName(deviceResource, InputDataType.Merged);
							item.Align = GenericAlign.Absent;
						}
						// POLYGRAPHY electrodes are never offered as primary or secondary.
						if (er.PhysicalUID != UID.POLYGRAPHY)
						{
							if (er.PhysicalUID.IsAverageReferent())
							{
								item.ValidAsPrimary = false;
								// Bit 1 of GlobalDeviceMode decides whether an average referent
								// may serve as secondary. It can never be primary.
								item.ValidAsSecondary = (((int)ResMan.GlobalDeviceMode & 1) > 0);
							}
							else
							{

								// Each side is tested alone, with MANUAL as the other end of the
								// pair.
								var primaryUIDMode = Session.GetJointType(Input, UIDFromUIDItem, UID.MANUAL, rki, true);
								// The secondary test passes item.uid without the mapping above,
								// while the primary test uses the mapped UID.
								var secondaryUIDMode = Session.GetJointType(Input, UID.MANUAL, item.uid, rki, true);
								item.ValidAsPrimary = primaryUIDMode.IsValid();
								item.ValidAsSecondary = secondaryUIDMode.IsValid();

							}
						}
						else
						{
							item.ValidAsPrimary = false;
							item.ValidAsSecondary = false;

						}
					}
				}
			}
		}

		/// <summary>
		/// Disposes the designer components container before the base class disposes the page.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Builds the designer layout. The main table has 5 columns and 13 rows, and
		/// CreateFormulaView relies on column 4, row 4 of it.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.tableLayoutMain = new System.Windows.Forms.TableLayoutPanel();
			this.flowLayoutPanelGalleryButtons = new System.Windows.Forms.FlowLayoutPanel();
			this.buttonAddProtocol = new Elegant.Ui.Button();
			this.buttonCopyProtocol = new Elegant.Ui.Button();
			this.buttonUpProtocol = new Elegant.Ui.Button();
			this.buttonDownProtocol = new Elegant.Ui.Button();
			this.buttonDeleteProtocol = new Elegant.Ui.Button();
			this.flowLayoutPanelChannels = new System.Windows.Forms.FlowLayoutPanel();
			this.labelDeviceUID = new Elegant.Ui.Label();
			this.dropDownDeviceUID = new Elegant.Ui.DropDown();
			this.labelCombination = new Elegant.Ui.Label();
			this.labelPrimaryUID = new Elegant.Ui.Label();
			this.dropDownPrimaryUID = new Elegant.Ui.DropDown();
			this.labelTire = new Elegant.Ui.Label();
			this.labelSecondaryUID = new Elegant.Ui.Label();
			this.dropDownSecondaryUID = new Elegant.Ui.DropDown();
			this.labelCombinationName = new Elegant.Ui.Label();
			this.textBoxCombinationName = new Elegant.Ui.TextBox();
			this.labelCaption = new Elegant.Ui.Label();
			this.separatorParameters = new Elegant.Ui.Separator();
			this.dgvFormulaItems = new System.Windows.Forms.DataGridView();
			this.galleryProtocols = new GalleryExt();
			this.separatorChannelConfig = new Elegant.Ui.Separator();
			this.separatorFormulaConfig = new Elegant.Ui.Separator();
			this.flowLayoutPanelFormulaButtons = new System.Windows.Forms.FlowLayoutPanel();
			this.buttonAddItem = new Elegant.Ui.Button();
			this.buttonCopyItem = new Elegant.Ui.Button();
			this.buttonUpItem = new Elegant.Ui.Button();
			this.buttonDownItem = new Elegant.Ui.Button();
			this.buttonDeleteItem = new Elegant.Ui.Button();
			this.listBoxErrors = new Ralvidor.EEG9.GridEditor.GridErrorListBox();
			this.separatorCalcParameters = new Elegant.Ui.Separator();
			this.separatorFormula = new Elegant.Ui.Separator();
			this.labelExpressionDescription = new Elegant.Ui.Label();
			this.separatorErrors = new Elegant.Ui.Separator();
			this.flowLayoutPaneltemProperties = new System.Windows.Forms.FlowLayoutPanel();
			this.labelTbBandName = new Elegant.Ui.Label();
			this.textBoxProtocolName = new Elegant.Ui.TextBox();
			this.labelTbBandShortcut = new Elegant.Ui.Label();
			this.textBoxProtocolShortcut = new Elegant.Ui.TextBox();
			this.labelDdBandIcon = new Elegant.Ui.Label();
			this.galleryProtocolIcon = new Ralvidor.EEG9.Controls.ImageDropDownGallery();
			this.tableLayoutPanelSettings = new System.Windows.Forms.TableLayoutPanel();
			this.galleryTrackingMode = new Ralvidor.EEG9.Controls.TextDropDownGallery();
			this.sliderSmooth = new Elegant.Ui.Slider();
			this.labelSmoothValue = new Elegant.Ui.Label();
			this.labelSmoothFactor = new Elegant.Ui.Label();
			this.labelTrackingMode = new Elegant.Ui.Label();
			this.tableLayoutMain.SuspendLayout();
			this.flowLayoutPanelGalleryButtons.SuspendLayout();
			this.flowLayoutPanelChannels.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.dgvFormulaItems)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.galleryProtocols)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.galleryProtocols.Popup)).BeginInit();
			this.flowLayoutPanelFormulaButtons.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.listBoxErrors)).BeginInit();
			this.flowLayoutPaneltemProperties.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.galleryProtocolIcon)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.galleryProtocolIcon.Popup)).BeginInit();
			this.tableLayoutPanelSettings.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.galleryTrackingMode)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.galleryTrackingMode.Popup)).BeginInit();
			this.SuspendLayout();
			// 
			// tableLayoutMain
			// 
			this.tableLayoutMain.BackColor = System.Drawing.Color.FromArgb(192, 192, 255);
			this.tableLayoutMain.ColumnCount = 5;
			this.tableLayoutMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 34.1721F));
			this.tableLayoutMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.tableLayoutMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 36.2604F));
			this.tableLayoutMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.tableLayoutMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 29.5675F));
			this.tableLayoutMain.Controls.Add(this.flowLayoutPanelGalleryButtons, 1, 2);
			this.tableLayoutMain.Controls.Add(this.flowLayoutPanelChannels, 2, 2);
			this.tableLayoutMain.Controls.Add(this.labelCaption, 0, 0);
			this.tableLayoutMain.Controls.Add(this.separatorParameters, 0, 1);
			this.tableLayoutMain.Controls.Add(this.dgvFormulaItems, 2, 4);
			this.tableLayoutMain.Controls.Add(this.galleryProtocols, 0, 2);
			this.tableLayoutMain.Controls.Add(this.separatorChannelConfig, 2, 1);
			this.tableLayoutMain.Controls.Add(this.separatorFormulaConfig, 2, 3);
			this.tableLayoutMain.Controls.Add(this.flowLayoutPanelFormulaButtons, 3, 4);
			this.tableLayoutMain.Controls.Add(this.listBoxErrors, 2, 8);
			this.tableLayoutMain.Controls.Add(this.separatorCalcParameters, 2, 9);
			this.tableLayoutMain.Controls.Add(this.separatorFormula, 4, 3);
			this.tableLayoutMain.Controls.Add(this.labelExpressionDescription, 4, 4);
			this.tableLayoutMain.Controls.Add(this.separatorErrors, 2, 7);
			this.tableLayoutMain.Controls.Add(this.flowLayoutPaneltemProperties, 0, 8);
			this.tableLayoutMain.Controls.Add(this.tableLayoutPanelSettings, 2, 10);
			this.tableLayoutMain.GrowStyle = System.Windows.Forms.TableLayoutPanelGrowStyle.FixedSize;
			this.tableLayoutMain.Location = new System.Drawing.Point(42, 13);
			this.tableLayoutMain.Name = "tableLayoutMain";
			this.tableLayoutMain.RowCount = 13;
			this.tableLayoutMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tableLayoutMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tableLayoutMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tableLayoutMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tableLayoutMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tableLayoutMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tableLayoutMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tableLayoutMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tableLayoutMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tableLayoutMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tableLayoutMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tableLayoutMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
			this.tableLayoutMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 21F));
			this.tableLayoutMain.Size = new System.Drawing.Size(1152, 782);
			this.tableLayoutMain.TabIndex = 1;
			this.tableLayoutMain.TabStop = true;
			this.tableLayoutMain.Resize += new System.EventHandler(this.tableLayoutMain_Resize);
			// 
			// flowLayoutPanelGalleryButtons
			// 
			this.flowLayoutPanelGalleryButtons.AutoSize = true;
			this.flowLayoutPanelGalleryButtons.Controls.Add(this.buttonAddProtocol);
			this.flowLayoutPanelGalleryButtons.Controls.Add(this.buttonCopyProtocol);
			this.flowLayoutPanelGalleryButtons.Controls.Add(this.buttonUpProtocol);
			this.flowLayoutPanelGalleryButtons.Controls.Add(this.buttonDownProtocol);
			this.flowLayoutPanelGalleryButtons.Controls.Add(this.buttonDeleteProtocol);
			this.flowLayoutPanelGalleryButtons.Dock = System.Windows.Forms.DockStyle.Fill;
			this.flowLayoutPanelGalleryButtons.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
			this.flowLayoutPanelGalleryButtons.Location = new System.Drawing.Point(375, 89);
			this.flowLayoutPanelGalleryButtons.Margin = new System.Windows.Forms.Padding(5, 11, 0, 0);
			this.flowLayoutPanelGalleryButtons.Name = "flowLayoutPanelGalleryButtons";
			this.tableLayoutMain.SetRowSpan(this.flowLayoutPanelGalleryButtons, 6);
			this.flowLayoutPanelGalleryButtons.Size = new System.Drawing.Size(28, 482);
			this.flowLayoutPanelGalleryButtons.TabIndex = 1;
			// 
			// buttonAddProtocol
			// 
			this.buttonAddProtocol.Id = "6d89ac61-17ee-49a6-94d8-2bb66e0625df";
			this.buttonAddProtocol.Location = new System.Drawing.Point(0, 0);
			this.buttonAddProtocol.Name = "buttonAddProtocol";
			this.buttonAddProtocol.Size = new System.Drawing.Size(28, 28);
			this.buttonAddProtocol.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
				new Elegant.Ui.ControlImage("Normal", global::Ralvidor.EEG9.Properties.Resources.LibraryItemAdd_16)});
			this.buttonAddProtocol.TabIndex = 0;
			// 
			// buttonCopyProtocol
			// 
			this.buttonCopyProtocol.Id = "4c8ff180-77a5-44c9-9b73-f6c9dc1b591a";
			this.buttonCopyProtocol.Location = new System.Drawing.Point(2, 35);
			this.buttonCopyProtocol.Margin = new System.Windows.Forms.Padding(2, 7, 0, 0);
			this.buttonCopyProtocol.Name = "buttonCopyProtocol";
			this.buttonCopyProtocol.Size = new System.Drawing.Size(24, 24);
			this.buttonCopyProtocol.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
				new Elegant.Ui.ControlImage("Normal", global::Ralvidor.EEG9.Properties.Resources.LibraryItemCopy_16)});
			this.buttonCopyProtocol.TabIndex = 1;
			// 
			// buttonUpProtocol
			// 
			this.buttonUpProtocol.Id = "9c48f8f4-111d-4c5a-9a85-e07b3ed5cb0d";
			this.buttonUpProtocol.Location = new System.Drawing.Point(2, 73);
			this.buttonUpProtocol.Margin = new System.Windows.Forms.Padding(2, 14, 0, 0);
			this.buttonUpProtocol.Name = "buttonUpProtocol";
			this.buttonUpProtocol.Size = new System.Drawing.Size(24, 24);
			this.buttonUpProtocol.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
				new Elegant.Ui.ControlImage("Normal", global::Ralvidor.EEG9.Properties.Resources.LibraryItemUp_16)});
			this.buttonUpProtocol.TabIndex = 2;
			// 
			// buttonDownProtocol
			// 
			this.buttonDownProtocol.Id = "5e618e14-a938-400b-916f-a22eeb026833";
			this.buttonDownProtocol.Location = new System.Drawing.Point(2, 104);
			this.buttonDownProtocol.Margin = new System.Windows.Forms.Padding(2, 7, 0, 0);
			this.buttonDownProtocol.Name = "buttonDownProtocol";
			this.buttonDownProtocol.Size = new System.Drawing.Size(24, 24);
			this.buttonDownProtocol.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
				new Elegant.Ui.ControlImage("Normal", global::Ralvidor.EEG9.Properties.Resources.LibraryItemDown_16)});
			this.buttonDownProtocol.TabIndex = 3;
			// 
			// buttonDeleteProtocol
			// 
			this.buttonDeleteProtocol.Id = "4ebcf96f-d07c-499a-b348-f13578c6d6ce";
			this.buttonDeleteProtocol.Location = new System.Drawing.Point(2, 142);
			this.buttonDeleteProtocol.Margin = new System.Windows.Forms.Padding(2, 14, 0, 0);
			this.buttonDeleteProtocol.Name = "buttonDeleteProtocol";
			this.buttonDeleteProtocol.Size = new System.Drawing.Size(24, 24);
			this.buttonDeleteProtocol.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
				new Elegant.Ui.ControlImage("Normal", global::Ralvidor.EEG9.Properties.Resources.LibraryItemDelete_16)});
			this.buttonDeleteProtocol.TabIndex = 4;
			// 
			// flowLayoutPanelChannels
			// 
			this.flowLayoutPanelChannels.AutoSize = true;
			this.tableLayoutMain.SetColumnSpan(this.flowLayoutPanelChannels, 3);
			this.flowLayoutPanelChannels.Controls.Add(this.labelDeviceUID);
			this.flowLayoutPanelChannels.Controls.Add(this.dropDownDeviceUID);
			this.flowLayoutPanelChannels.Controls.Add(this.labelCombination);
			this.flowLayoutPanelChannels.Controls.Add(this.labelPrimaryUID);
			this.flowLayoutPanelChannels.Controls.Add(this.dropDownPrimaryUID);
			this.flowLayoutPanelChannels.Controls.Add(this.labelTire);
			this.flowLayoutPanelChannels.Controls.Add(this.labelSecondaryUID);
			this.flowLayoutPanelChannels.Controls.Add(this.dropDownSecondaryUID);
			this.flowLayoutPanelChannels.Controls.Add(this.labelCombinationName);
			this.flowLayoutPanelChannels.Controls.Add(this.textBoxCombinationName);
			this.flowLayoutPanelChannels.Dock = System.Windows.Forms.DockStyle.Top;
			this.flowLayoutPanelChannels.Location = new System.Drawing.Point(431, 78);
			this.flowLayoutPanelChannels.Margin = new System.Windows.Forms.Padding(28, 0, 14, 14);
			this.flowLayoutPanelChannels.Name = "flowLayoutPanelChannels";
			this.flowLayoutPanelChannels.Size = new System.Drawing.Size(707, 60);
			this.flowLayoutPanelChannels.TabIndex = 3;
			// 
			// labelDeviceUID
			// 
			this.labelDeviceUID.AutoSize = false;
			this.labelDeviceUID.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.labelDeviceUID.Location = new System.Drawing.Point(0, 0);
			this.labelDeviceUID.Margin = new System.Windows.Forms.Padding(0, 0, 7, 0);
			this.labelDeviceUID.Name = "labelDeviceUID";
			this.labelDeviceUID.Size = new System.Drawing.Size(86, 23);
			this.labelDeviceUID.TabIndex = 14;
			this.labelDeviceUID.Text = "_DeviceUID";
			this.labelDeviceUID.TextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// dropDownDeviceUID
			// 
			this.dropDownDeviceUID.Id = "a1cb278d-e42d-4c4f-9769-a67a40d5bc18";
			this.dropDownDeviceUID.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.dropDownDeviceUID.Location = new System.Drawing.Point(93, 0);
			this.dropDownDeviceUID.Margin = new System.Windows.Forms.Padding(0, 0, 21, 0);
			this.dropDownDeviceUID.Name = "dropDownDeviceUID";
			this.dropDownDeviceUID.Padding = new System.Windows.Forms.Padding(3);
			this.dropDownDeviceUID.Size = new System.Drawing.Size(60, 23);
			this.dropDownDeviceUID.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
				new Elegant.Ui.ControlImage("Normal", global::Ralvidor.EEG9.Properties.Resources.TableHeaderActive_16)});
			this.dropDownDeviceUID.TabIndex = 0;
			this.dropDownDeviceUID.Text = "D_UID";
			this.dropDownDeviceUID.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.dropDownDeviceUID.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
			this.dropDownDeviceUID.IsPopupOpenChanging += new System.EventHandler<Elegant.Ui.IsPopupOpenChangingEventArgs>(this.dropDownDeviceUID_IsPopupOpenChanging);
			// 
			// labelCombination
			// 
			this.labelCombination.AutoSize = false;
			this.labelCombination.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.labelCombination.Location = new System.Drawing.Point(174, 0);
			this.labelCombination.Margin = new System.Windows.Forms.Padding(0, 0, 7, 0);
			this.labelCombination.Name = "labelCombination";
			this.labelCombination.Size = new System.Drawing.Size(61, 23);
			this.labelCombination.TabIndex = 14;
			this.labelCombination.Text = "_Combination";
			this.labelCombination.TextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// labelPrimaryUID
			// 
			this.labelPrimaryUID.AutoSize = false;
			this.labelPrimaryUID.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.labelPrimaryUID.Location = new System.Drawing.Point(242, 0);
			this.labelPrimaryUID.Name = "labelPrimaryUID";
			this.labelPrimaryUID.Size = new System.Drawing.Size(50, 23);
			this.labelPrimaryUID.TabIndex = 14;
			this.labelPrimaryUID.Text = "_PUID";
			this.labelPrimaryUID.TextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// dropDownPrimaryUID
			// 
			this.dropDownPrimaryUID.Id = "826544bb-886b-4a0b-8d78-cf5f055c93b3";
			this.dropDownPrimaryUID.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.dropDownPrimaryUID.Location = new System.Drawing.Point(292, 0);
			this.dropDownPrimaryUID.Name = "dropDownPrimaryUID";
			this.dropDownPrimaryUID.Padding = new System.Windows.Forms.Padding(3);
			this.dropDownPrimaryUID.Size = new System.Drawing.Size(50, 23);
			this.dropDownPrimaryUID.TabIndex = 1;
			this.dropDownPrimaryUID.Text = "P_UID";
			this.dropDownPrimaryUID.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.dropDownPrimaryUID.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
			this.dropDownPrimaryUID.IsPopupOpenChanging += new System.EventHandler<Elegant.Ui.IsPopupOpenChangingEventArgs>(this.dropDownPrimaryUID_IsPopupOpenChanging);
			// 
			// labelTire
			// 
			this.labelTire.AutoSize = false;
			this.labelTire.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.labelTire.Location = new System.Drawing.Point(342, 0);
			this.labelTire.Name = "labelTire";
			this.labelTire.Size = new System.Drawing.Size(17, 23);
			this.labelTire.TabIndex = 16;
			this.labelTire.Text = " - ";
			this.labelTire.TextAlignment = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// labelSecondaryUID
			// 
			this.labelSecondaryUID.AutoSize = false;
			this.labelSecondaryUID.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.labelSecondaryUID.Location = new System.Drawing.Point(359, 0);
			this.labelSecondaryUID.Name = "labelSecondaryUID";
			this.labelSecondaryUID.Size = new System.Drawing.Size(50, 23);
			this.labelSecondaryUID.TabIndex = 16;
			this.labelSecondaryUID.Text = "_SUID";
			this.labelSecondaryUID.TextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// dropDownSecondaryUID
			// 
			this.flowLayoutPanelChannels.SetFlowBreak(this.dropDownSecondaryUID, true);
			this.dropDownSecondaryUID.Id = "aeeae1a3-ec29-4f2d-b84a-2b1a9973b6b2";
			this.dropDownSecondaryUID.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.dropDownSecondaryUID.Location = new System.Drawing.Point(409, 0);
			this.dropDownSecondaryUID.Margin = new System.Windows.Forms.Padding(0, 0, 21, 0);
			this.dropDownSecondaryUID.Name = "dropDownSecondaryUID";
			this.dropDownSecondaryUID.Padding = new System.Windows.Forms.Padding(3);
			this.dropDownSecondaryUID.Size = new System.Drawing.Size(50, 23);
			this.dropDownSecondaryUID.TabIndex = 2;
			this.dropDownSecondaryUID.Text = "S_UID";
			this.dropDownSecondaryUID.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.dropDownSecondaryUID.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
			this.dropDownSecondaryUID.IsPopupOpenChanging += new System.EventHandler<Elegant.Ui.IsPopupOpenChangingEventArgs>(this.dropDownSecondaryUID_IsPopupOpenChanging);
			// 
			// labelCombinationName
			// 
			this.labelCombinationName.AutoSize = false;
			this.labelCombinationName.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.labelCombinationName.Location = new System.Drawing.Point(0, 30);
			this.labelCombinationName.Margin = new System.Windows.Forms.Padding(0, 7, 7, 0);
			this.labelCombinationName.Name = "labelCombinationName";
			this.labelCombinationName.Size = new System.Drawing.Size(57, 23);
			this.labelCombinationName.TabIndex = 16;
			this.labelCombinationName.Text = "_Name:";
			this.labelCombinationName.TextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// textBoxCombinationName
			// 
			this.textBoxCombinationName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right)));
			this.flowLayoutPanelChannels.SetFlowBreak(this.textBoxCombinationName, true);
			this.textBoxCombinationName.Id = "c186ebce-9f27-4780-b157-0315805a89f0";
			this.textBoxCombinationName.Location = new System.Drawing.Point(64, 30);
			this.textBoxCombinationName.Margin = new System.Windows.Forms.Padding(0, 7, 0, 7);
			this.textBoxCombinationName.MaxLength = 256;
			this.textBoxCombinationName.Name = "textBoxCombinationName";
			this.textBoxCombinationName.Size = new System.Drawing.Size(122, 23);
			this.textBoxCombinationName.TabIndex = 3;
			this.textBoxCombinationName.TextEditorWidth = 116;
			this.textBoxCombinationName.Leave += new System.EventHandler(this.textBoxCombinationName_Leave);
			// 
			// labelCaption
			// 
			this.labelCaption.AutoSize = false;
			this.labelCaption.BackgroundImage = global::Ralvidor.EEG9.Properties.Resources.BackgroundRalvidor;
			this.labelCaption.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
			this.tableLayoutMain.SetColumnSpan(this.labelCaption, 5);
			this.labelCaption.Dock = System.Windows.Forms.DockStyle.Top;
			this.labelCaption.Font = new System.Drawing.Font("Segoe UI", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.labelCaption.ForeColor = System.Drawing.Color.FromArgb(0, 51, 153);
			this.labelCaption.ImageToTextSpace = 11;
			this.labelCaption.Location = new System.Drawing.Point(0, 0);
			this.labelCaption.Margin = new System.Windows.Forms.Padding(0, 0, 0, 7);
			this.labelCaption.Name = "labelCaption";
			this.labelCaption.Padding = new System.Windows.Forms.Padding(25, 5, 0, 5);
			this.labelCaption.Size = new System.Drawing.Size(1152, 42);
			this.labelCaption.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
				new Elegant.Ui.ControlImage("Normal", global::Ralvidor.EEG9.Properties.Resources.OptionsPageBioProtocols_32)});
			this.labelCaption.TabIndex = 122;
			this.labelCaption.Text = "_Bio protocols";
			this.labelCaption.TextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// separatorParameters
			// 
			this.separatorParameters.AutoSize = false;
			this.tableLayoutMain.SetColumnSpan(this.separatorParameters, 2);
			this.separatorParameters.Dock = System.Windows.Forms.DockStyle.Top;
			this.separatorParameters.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.separatorParameters.Id = "9209ec48-9de4-414e-b46e-6f04a705717b";
			this.separatorParameters.Location = new System.Drawing.Point(14, 49);
			this.separatorParameters.Margin = new System.Windows.Forms.Padding(14, 0, 0, 7);
			this.separatorParameters.Name = "separatorParameters";
			this.separatorParameters.Padding = new System.Windows.Forms.Padding(5, 0, 0, 0);
			this.separatorParameters.Size = new System.Drawing.Size(389, 22);
			this.separatorParameters.TabIndex = 46;
			this.separatorParameters.TabStop = false;
			this.separatorParameters.Text = "_Parameters";
			// 
			// dgvFormulaItems
			// 
			this.dgvFormulaItems.AllowUserToAddRows = false;
			this.dgvFormulaItems.AllowUserToDeleteRows = false;
			this.dgvFormulaItems.AllowUserToResizeColumns = false;
			this.dgvFormulaItems.AllowUserToResizeRows = false;
			this.dgvFormulaItems.AutoSizeRowsMode = System.Windows.Forms.DataGridViewAutoSizeRowsMode.DisplayedCells;
			this.dgvFormulaItems.BackgroundColor = System.Drawing.Color.White;
			this.dgvFormulaItems.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.dgvFormulaItems.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.None;
			this.dgvFormulaItems.ColumnHeadersHeight = 25;
			this.dgvFormulaItems.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
			this.dgvFormulaItems.Dock = System.Windows.Forms.DockStyle.Fill;
			this.dgvFormulaItems.EditMode = System.Windows.Forms.DataGridViewEditMode.EditProgrammatically;
			this.dgvFormulaItems.GridColor = System.Drawing.Color.LightGray;
			this.dgvFormulaItems.Location = new System.Drawing.Point(431, 182);
			this.dgvFormulaItems.Margin = new System.Windows.Forms.Padding(28, 0, 0, 14);
			this.dgvFormulaItems.Name = "dgvFormulaItems";
			this.dgvFormulaItems.RowHeadersVisible = false;
			this.dgvFormulaItems.RowHeadersWidth = 51;
			this.dgvFormulaItems.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
			this.tableLayoutMain.SetRowSpan(this.dgvFormulaItems, 3);
			this.dgvFormulaItems.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.dgvFormulaItems.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
			this.dgvFormulaItems.Size = new System.Drawing.Size(365, 346);
			this.dgvFormulaItems.TabIndex = 4;
			// 
			// galleryProtocols
			// 
			this.galleryProtocols.AutoScrollMinSize = new System.Drawing.Size(0, 0);
			this.galleryProtocols.Dock = System.Windows.Forms.DockStyle.Fill;
			this.galleryProtocols.ExpandButtonVisible = false;
			this.galleryProtocols.Id = "ee4a21b0-e03b-4207-b421-bb93ade05dc1";
			this.galleryProtocols.ItemDrawMode = Elegant.Ui.GalleryItemDrawMode.OwnerDraw;
			this.galleryProtocols.ItemHeight = 40;
			this.galleryProtocols.ItemWidth = 40;
			this.galleryProtocols.Location = new System.Drawing.Point(28, 78);
			this.galleryProtocols.Margin = new System.Windows.Forms.Padding(28, 0, 0, 14);
			this.galleryProtocols.MaximumItemsInRowCount = 1;
			this.galleryProtocols.MinimumItemsInRowCount = 1;
			this.galleryProtocols.MinimumSize = new System.Drawing.Size(100, 0);
			this.galleryProtocols.Name = "galleryProtocols";
			this.galleryProtocols.Popup.KeepPopupsWithOffsetPlacementWithinPlacementArea = false;
			this.galleryProtocols.Popup.PlacementMode = Elegant.Ui.PopupPlacementMode.Bottom;
			this.galleryProtocols.Popup.RedirectKeyboardInputToChild = false;
			this.galleryProtocols.Popup.Size = new System.Drawing.Size(100, 100);
			this.tableLayoutMain.SetRowSpan(this.galleryProtocols, 6);
			this.galleryProtocols.Size = new System.Drawing.Size(342, 479);
			this.galleryProtocols.TabIndex = 0;
			// 
			// separatorChannelConfig
			// 
			this.separatorChannelConfig.AutoSize = false;
			this.tableLayoutMain.SetColumnSpan(this.separatorChannelConfig, 3);
			this.separatorChannelConfig.Dock = System.Windows.Forms.DockStyle.Top;
			this.separatorChannelConfig.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.separatorChannelConfig.Id = "e2894205-e494-410b-b88c-b1d44f9f6be1";
			this.separatorChannelConfig.Location = new System.Drawing.Point(417, 49);
			this.separatorChannelConfig.Margin = new System.Windows.Forms.Padding(14, 0, 14, 7);
			this.separatorChannelConfig.Name = "separatorChannelConfig";
			this.separatorChannelConfig.Padding = new System.Windows.Forms.Padding(5, 0, 0, 0);
			this.separatorChannelConfig.Size = new System.Drawing.Size(721, 22);
			this.separatorChannelConfig.TabIndex = 119;
			this.separatorChannelConfig.Text = "_Channel Config";
			// 
			// separatorFormulaConfig
			// 
			this.separatorFormulaConfig.AutoSize = false;
			this.tableLayoutMain.SetColumnSpan(this.separatorFormulaConfig, 2);
			this.separatorFormulaConfig.Dock = System.Windows.Forms.DockStyle.Top;
			this.separatorFormulaConfig.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.separatorFormulaConfig.Id = "0a754b73-b5f4-4dfb-a50c-44b22960dd33";
			this.separatorFormulaConfig.Location = new System.Drawing.Point(417, 152);
			this.separatorFormulaConfig.Margin = new System.Windows.Forms.Padding(14, 0, 0, 7);
			this.separatorFormulaConfig.Name = "separatorFormulaConfig";
			this.separatorFormulaConfig.Padding = new System.Windows.Forms.Padding(5, 0, 0, 0);
			this.separatorFormulaConfig.Size = new System.Drawing.Size(414, 23);
			this.separatorFormulaConfig.TabIndex = 119;
			this.separatorFormulaConfig.Text = "_Formula Config";
			// 
			// flowLayoutPanelFormulaButtons
			// 
			this.flowLayoutPanelFormulaButtons.AutoSize = true;
			this.flowLayoutPanelFormulaButtons.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.flowLayoutPanelFormulaButtons.Controls.Add(this.buttonAddItem);
			this.flowLayoutPanelFormulaButtons.Controls.Add(this.buttonCopyItem);
			this.flowLayoutPanelFormulaButtons.Controls.Add(this.buttonUpItem);
			this.flowLayoutPanelFormulaButtons.Controls.Add(this.buttonDownItem);
			this.flowLayoutPanelFormulaButtons.Controls.Add(this.buttonDeleteItem);
			this.flowLayoutPanelFormulaButtons.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
			this.flowLayoutPanelFormulaButtons.Location = new System.Drawing.Point(803, 196);
			this.flowLayoutPanelFormulaButtons.Margin = new System.Windows.Forms.Padding(7, 14, 0, 0);
			this.flowLayoutPanelFormulaButtons.Name = "flowLayoutPanelFormulaButtons";
			this.tableLayoutMain.SetRowSpan(this.flowLayoutPanelFormulaButtons, 3);
			this.flowLayoutPanelFormulaButtons.Size = new System.Drawing.Size(28, 166);
			this.flowLayoutPanelFormulaButtons.TabIndex = 5;
			// 
			// buttonAddItem
			// 
			this.buttonAddItem.Id = "9e4fa952-f919-42f1-b09b-886009ade63b";
			this.buttonAddItem.Location = new System.Drawing.Point(0, 0);
			this.buttonAddItem.Name = "buttonAddItem";
			this.buttonAddItem.Size = new System.Drawing.Size(28, 28);
			this.buttonAddItem.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
				new Elegant.Ui.ControlImage("Normal", global::Ralvidor.EEG9.Properties.Resources.LibraryItemAdd_16)});
			this.buttonAddItem.TabIndex = 10;
			this.buttonAddItem.Click += new System.EventHandler(this.buttonAddItem_Click);
			// 
			// buttonCopyItem
			// 
			this.buttonCopyItem.Id = "55a25b91-7e69-4abb-82ee-c15c35e67023";
			this.buttonCopyItem.Location = new System.Drawing.Point(2, 35);
			this.buttonCopyItem.Margin = new System.Windows.Forms.Padding(2, 7, 0, 0);
			this.buttonCopyItem.Name = "buttonCopyItem";
			this.buttonCopyItem.Size = new System.Drawing.Size(24, 24);
			this.buttonCopyItem.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
				new Elegant.Ui.ControlImage("Normal", global::Ralvidor.EEG9.Properties.Resources.LibraryItemCopy_16)});
			this.buttonCopyItem.TabIndex = 11;
			this.buttonCopyItem.Click += new System.EventHandler(this.buttonCopyItem_Click);
			// 
			// buttonUpItem
			// 
			this.buttonUpItem.Id = "e590b71f-d8a4-427b-9074-d0da9836ba60";
			this.buttonUpItem.Location = new System.Drawing.Point(2, 73);
			this.buttonUpItem.Margin = new System.Windows.Forms.Padding(2, 14, 0, 0);
			this.buttonUpItem.Name = "buttonUpItem";
			this.buttonUpItem.Size = new System.Drawing.Size(24, 24);
			this.buttonUpItem.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
				new Elegant.Ui.ControlImage("Normal", global::Ralvidor.EEG9.Properties.Resources.LibraryItemUp_16)});
			this.buttonUpItem.TabIndex = 0;
			this.buttonUpItem.Click += new System.EventHandler(this.buttonUpItem_Click);
			// 
			// buttonDownItem
			// 
			this.buttonDownItem.Id = "40af325e-5aec-4eb1-b6f5-b8d66443404e";
			this.buttonDownItem.Location = new System.Drawing.Point(2, 104);
			this.buttonDownItem.Margin = new System.Windows.Forms.Padding(2, 7, 0, 0);
			this.buttonDownItem.Name = "buttonDownItem";
			this.buttonDownItem.Size = new System.Drawing.Size(24, 24);
			this.buttonDownItem.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
				new Elegant.Ui.ControlImage("Normal", global::Ralvidor.EEG9.Properties.Resources.LibraryItemDown_16)});
			this.buttonDownItem.TabIndex = 1;
			this.buttonDownItem.Click += new System.EventHandler(this.buttonDownItem_Click);
			// 
			// buttonDeleteItem
			// 
			this.buttonDeleteItem.Id = "845ed32d-dc61-4448-b45c-40d2e10b8fee";
			this.buttonDeleteItem.Location = new System.Drawing.Point(2, 142);
			this.buttonDeleteItem.Margin = new System.Windows.Forms.Padding(2, 14, 0, 0);
			this.buttonDeleteItem.Name = "buttonDeleteItem";
			this.buttonDeleteItem.Size = new System.Drawing.Size(24, 24);
			this.buttonDeleteItem.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
				new Elegant.Ui.ControlImage("Normal", global::Ralvidor.EEG9.Properties.Resources.LibraryItemDelete_16)});
			this.buttonDeleteItem.TabIndex = 2;
			this.buttonDeleteItem.Click += new System.EventHandler(this.buttonDeleteItem_Click);
			// 
			// listBoxErrors
			// 
			this.listBoxErrors.AutoScroll = true;
			this.tableLayoutMain.SetColumnSpan(this.listBoxErrors, 3);
			this.listBoxErrors.Dock = System.Windows.Forms.DockStyle.Top;
			this.listBoxErrors.FormattingEnabled = false;
			this.listBoxErrors.Id = "0c339aa6-4697-43fa-bc04-7bb8becc615e";
			this.listBoxErrors.ItemDrawMode = Elegant.Ui.ListBoxItemDrawMode.OwnerDraw;
			this.listBoxErrors.Items.AddRange(new object[] {
				"111111111111111111111111111111111",
				"33333333333333333333333333333",
				"555555555555555555555555555555555",
				"66666666666666666666666666666",
				"7777777777777777777777777777777777777777777777777777"});
			this.listBoxErrors.Location = new System.Drawing.Point(431, 571);
			this.listBoxErrors.Margin = new System.Windows.Forms.Padding(28, 0, 14, 14);
			this.listBoxErrors.MultipleSelection = true;
			this.listBoxErrors.Name = "listBoxErrors";
			this.listBoxErrors.Size = new System.Drawing.Size(707, 51);
			this.listBoxErrors.TabIndex = 7;
			this.listBoxErrors.Text = "listBox1";
			this.listBoxErrors.UserDefinedFixedHeight = 18;
			this.listBoxErrors.SelectionChanged += new System.EventHandler(this.listBoxErrors_SelectionChanged);
			// 
			// separatorCalcParameters
			// 
			this.separatorCalcParameters.AutoSize = false;
			this.tableLayoutMain.SetColumnSpan(this.separatorCalcParameters, 3);
			this.separatorCalcParameters.Dock = System.Windows.Forms.DockStyle.Top;
			this.separatorCalcParameters.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.separatorCalcParameters.Id = "03b56a42-6bcd-4d9e-b8b3-9f43253d57fe";
			this.separatorCalcParameters.Location = new System.Drawing.Point(417, 636);
			this.separatorCalcParameters.Margin = new System.Windows.Forms.Padding(14, 0, 14, 7);
			this.separatorCalcParameters.Name = "separatorCalcParameters";
			this.separatorCalcParameters.Padding = new System.Windows.Forms.Padding(5, 0, 0, 0);
			this.separatorCalcParameters.Size = new System.Drawing.Size(721, 22);
			this.separatorCalcParameters.TabIndex = 123;
			this.separatorCalcParameters.Text = "_Calc Parameters";
			// 
			// separatorFormula
			// 
			this.separatorFormula.AutoSize = false;
			this.separatorFormula.Dock = System.Windows.Forms.DockStyle.Top;
			this.separatorFormula.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.separatorFormula.Id = "ecb74182-d921-433d-a796-c74e529f180f";
			this.separatorFormula.Location = new System.Drawing.Point(845, 152);
			this.separatorFormula.Margin = new System.Windows.Forms.Padding(14, 0, 14, 7);
			this.separatorFormula.Name = "separatorFormula";
			this.separatorFormula.Padding = new System.Windows.Forms.Padding(5, 0, 0, 0);
			this.separatorFormula.Size = new System.Drawing.Size(293, 22);
			this.separatorFormula.TabIndex = 124;
			this.separatorFormula.Text = "_Fomula";
			// 
			// labelExpressionDescription
			// 
			this.labelExpressionDescription.Dock = System.Windows.Forms.DockStyle.Fill;
			this.labelExpressionDescription.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.labelExpressionDescription.Location = new System.Drawing.Point(845, 189);
			this.labelExpressionDescription.Margin = new System.Windows.Forms.Padding(14, 7, 14, 40);
			this.labelExpressionDescription.Name = "labelExpressionDescription";
			this.labelExpressionDescription.Padding = new System.Windows.Forms.Padding(0, 4, 0, 4);
			this.labelExpressionDescription.Size = new System.Drawing.Size(293, 209);
			this.labelExpressionDescription.TabIndex = 32;
			this.labelExpressionDescription.Text = "_Expr description";
			// 
			// separatorErrors
			// 
			this.separatorErrors.AutoSize = false;
			this.tableLayoutMain.SetColumnSpan(this.separatorErrors, 3);
			this.separatorErrors.Dock = System.Windows.Forms.DockStyle.Top;
			this.separatorErrors.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.separatorErrors.Id = "68a3a63e-d802-4b1e-a06b-75d94fcb5448";
			this.separatorErrors.Location = new System.Drawing.Point(417, 542);
			this.separatorErrors.Margin = new System.Windows.Forms.Padding(14, 0, 14, 7);
			this.separatorErrors.Name = "separatorErrors";
			this.separatorErrors.Padding = new System.Windows.Forms.Padding(5, 0, 0, 0);
			this.separatorErrors.Size = new System.Drawing.Size(721, 22);
			this.separatorErrors.TabIndex = 119;
			this.separatorErrors.Text = "_Errors";
			// 
			// flowLayoutPaneltemProperties
			// 
			this.flowLayoutPaneltemProperties.AutoSize = true;
			this.flowLayoutPaneltemProperties.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.tableLayoutMain.SetColumnSpan(this.flowLayoutPaneltemProperties, 2);
			this.flowLayoutPaneltemProperties.Controls.Add(this.labelTbBandName);
			this.flowLayoutPaneltemProperties.Controls.Add(this.textBoxProtocolName);
			this.flowLayoutPaneltemProperties.Controls.Add(this.labelTbBandShortcut);
			this.flowLayoutPaneltemProperties.Controls.Add(this.textBoxProtocolShortcut);
			this.flowLayoutPaneltemProperties.Controls.Add(this.labelDdBandIcon);
			this.flowLayoutPaneltemProperties.Controls.Add(this.galleryProtocolIcon);
			this.flowLayoutPaneltemProperties.Location = new System.Drawing.Point(42, 571);
			this.flowLayoutPaneltemProperties.Margin = new System.Windows.Forms.Padding(42, 0, 14, 14);
			this.flowLayoutPaneltemProperties.Name = "flowLayoutPaneltemProperties";
			this.tableLayoutMain.SetRowSpan(this.flowLayoutPaneltemProperties, 4);
			this.flowLayoutPaneltemProperties.Size = new System.Drawing.Size(218, 94);
			this.flowLayoutPaneltemProperties.TabIndex = 2;
			// 
			// labelTbBandName
			// 
			this.labelTbBandName.AutoSize = false;
			this.labelTbBandName.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.labelTbBandName.Location = new System.Drawing.Point(0, 0);
			this.labelTbBandName.Name = "labelTbBandName";
			this.labelTbBandName.Size = new System.Drawing.Size(72, 23);
			this.labelTbBandName.TabIndex = 0;
			this.labelTbBandName.Text = "Name";
			this.labelTbBandName.TextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// textBoxProtocolName
			// 
			this.textBoxProtocolName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right)));
			this.flowLayoutPaneltemProperties.SetFlowBreak(this.textBoxProtocolName, true);
			this.textBoxProtocolName.Id = "0a09a269-f014-41c9-9965-9bc490955ab7";
			this.textBoxProtocolName.Location = new System.Drawing.Point(72, 0);
			this.textBoxProtocolName.Margin = new System.Windows.Forms.Padding(0, 0, 21, 4);
			this.textBoxProtocolName.Name = "textBoxProtocolName";
			this.textBoxProtocolName.Size = new System.Drawing.Size(125, 23);
			this.textBoxProtocolName.TabIndex = 0;
			this.textBoxProtocolName.TextEditorWidth = 119;
			// 
			// labelTbBandShortcut
			// 
			this.labelTbBandShortcut.AutoSize = false;
			this.labelTbBandShortcut.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.labelTbBandShortcut.Location = new System.Drawing.Point(0, 27);
			this.labelTbBandShortcut.Name = "labelTbBandShortcut";
			this.labelTbBandShortcut.Size = new System.Drawing.Size(72, 23);
			this.labelTbBandShortcut.TabIndex = 2;
			this.labelTbBandShortcut.Text = "Shortcut";
			this.labelTbBandShortcut.TextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
			this.labelTbBandShortcut.Visible = false;
			// 
			// textBoxProtocolShortcut
			// 
			this.textBoxProtocolShortcut.AcceptsReturn = true;
			this.textBoxProtocolShortcut.AcceptsTab = true;
			this.flowLayoutPaneltemProperties.SetFlowBreak(this.textBoxProtocolShortcut, true);
			this.textBoxProtocolShortcut.Id = "acb89d20-ff87-43e5-9609-df38c3ee2f5e";
			this.textBoxProtocolShortcut.Location = new System.Drawing.Point(72, 27);
			this.textBoxProtocolShortcut.Margin = new System.Windows.Forms.Padding(0, 0, 1, 4);
			this.textBoxProtocolShortcut.Name = "textBoxProtocolShortcut";
			this.textBoxProtocolShortcut.Size = new System.Drawing.Size(125, 23);
			this.textBoxProtocolShortcut.TabIndex = 1;
			this.textBoxProtocolShortcut.TextEditorWidth = 119;
			this.textBoxProtocolShortcut.Visible = false;
			this.textBoxProtocolShortcut.WordWrap = false;
			// 
			// labelDdBandIcon
			// 
			this.labelDdBandIcon.AutoSize = false;
			this.labelDdBandIcon.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.labelDdBandIcon.Location = new System.Drawing.Point(0, 54);
			this.labelDdBandIcon.Name = "labelDdBandIcon";
			this.labelDdBandIcon.Size = new System.Drawing.Size(72, 23);
			this.labelDdBandIcon.TabIndex = 4;
			this.labelDdBandIcon.Text = "Icon";
			this.labelDdBandIcon.TextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// galleryProtocolIcon
			// 
			this.galleryProtocolIcon.AutoScrollMinSize = new System.Drawing.Size(0, 0);
			this.galleryProtocolIcon.DefaultPreferedSizeMode = true;
			this.galleryProtocolIcon.DisableInactiveTextStyle = false;
			this.galleryProtocolIcon.DrawHeaderFromSelected = true;
			this.galleryProtocolIcon.DrawItemInfoInHeader = true;
			this.galleryProtocolIcon.ExpandButtonVisible = false;
			this.galleryProtocolIcon.ExpandedLayout = false;
			this.galleryProtocolIcon.HeaderImage = null;
			this.galleryProtocolIcon.HeaderText = null;
			this.galleryProtocolIcon.Id = "ee57af6d-986e-46a1-9a99-bf0ba5b74036";
			this.galleryProtocolIcon.InformativenessFixedLevel = "Elegant.Ui.GalleryInformativenessLevel:DropDownLargeImage";
			this.galleryProtocolIcon.ItemCategoryFilterDropDownVisible = false;
			this.galleryProtocolIcon.ItemDrawMode = Elegant.Ui.GalleryItemDrawMode.OwnerDraw;
			this.galleryProtocolIcon.ItemHeight = 40;
			this.galleryProtocolIcon.ItemWidth = 40;
			this.galleryProtocolIcon.Location = new System.Drawing.Point(72, 54);
			this.galleryProtocolIcon.MaximumItemsInRowCount = 4;
			this.galleryProtocolIcon.MaxInRibbonTextLength = 100;
			this.galleryProtocolIcon.MinimumItemsInRowCount = 4;
			this.galleryProtocolIcon.Name = "galleryProtocolIcon";
			this.galleryProtocolIcon.Popup.Font = new System.Drawing.Font("Segoe UI", 9F);
			this.galleryProtocolIcon.Popup.KeepPopupsWithOffsetPlacementWithinPlacementArea = false;
			this.galleryProtocolIcon.Popup.PlacementMode = Elegant.Ui.PopupPlacementMode.Bottom;
			this.galleryProtocolIcon.Popup.RedirectKeyboardInputToChild = false;
			this.galleryProtocolIcon.Popup.Size = new System.Drawing.Size(100, 100);
			this.galleryProtocolIcon.PopupMaximumItemsInRowCount = 4;
			this.galleryProtocolIcon.PopupResizeMode = Elegant.Ui.GalleryPopupResizeMode.None;
			this.galleryProtocolIcon.ScaleBounds = false;
			this.galleryProtocolIcon.ScaleItemsBounds = true;
			this.galleryProtocolIcon.SelectedIsNullImage = null;
			this.galleryProtocolIcon.SelectedIsNullText = null;
			this.galleryProtocolIcon.Size = new System.Drawing.Size(60, 40);
			this.galleryProtocolIcon.TabIndex = 2;
			this.galleryProtocolIcon.UseMnemonic = false;
			// 
			// tableLayoutPanelSettings
			// 
			this.tableLayoutPanelSettings.ColumnCount = 3;
			this.tableLayoutMain.SetColumnSpan(this.tableLayoutPanelSettings, 3);
			this.tableLayoutPanelSettings.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 40.69565F));
			this.tableLayoutPanelSettings.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 59.30435F));
			this.tableLayoutPanelSettings.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.tableLayoutPanelSettings.Controls.Add(this.galleryTrackingMode, 1, 0);
			this.tableLayoutPanelSettings.Controls.Add(this.sliderSmooth, 1, 1);
			this.tableLayoutPanelSettings.Controls.Add(this.labelSmoothValue, 2, 1);
			this.tableLayoutPanelSettings.Controls.Add(this.labelSmoothFactor, 0, 1);
			this.tableLayoutPanelSettings.Controls.Add(this.labelTrackingMode, 0, 0);
			this.tableLayoutPanelSettings.Dock = System.Windows.Forms.DockStyle.Top;
			this.tableLayoutPanelSettings.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.tableLayoutPanelSettings.GrowStyle = System.Windows.Forms.TableLayoutPanelGrowStyle.FixedSize;
			this.tableLayoutPanelSettings.Location = new System.Drawing.Point(431, 665);
			this.tableLayoutPanelSettings.Margin = new System.Windows.Forms.Padding(28, 0, 28, 7);
			this.tableLayoutPanelSettings.Name = "tableLayoutPanelSettings";
			this.tableLayoutPanelSettings.RowCount = 2;
			this.tableLayoutPanelSettings.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tableLayoutPanelSettings.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tableLayoutPanelSettings.Size = new System.Drawing.Size(693, 69);
			this.tableLayoutPanelSettings.TabIndex = 127;
			// 
			// galleryTrackingMode
			// 
			this.galleryTrackingMode.AutoEllipsis = true;
			this.galleryTrackingMode.AutoScrollMinSize = new System.Drawing.Size(0, 0);
			this.galleryTrackingMode.CustomOwnerDraw = true;
			this.galleryTrackingMode.DefaultPreferedSizeMode = true;
			this.galleryTrackingMode.Dock = System.Windows.Forms.DockStyle.Top;
			this.galleryTrackingMode.DrawHeaderFromSelected = true;
			this.galleryTrackingMode.ExpandButtonVisible = false;
			this.galleryTrackingMode.ExpandedLayout = false;
			this.galleryTrackingMode.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.galleryTrackingMode.HeaderText = null;
			this.galleryTrackingMode.Id = "de0fff95-4978-464c-8181-fdfb262167de";
			this.galleryTrackingMode.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.galleryTrackingMode.InformativenessFixedLevel = "Elegant.Ui.GalleryInformativenessLevel:DropDownSmallImage";
			this.galleryTrackingMode.InformativenessMaximumLevel = "Elegant.Ui.GalleryInformativenessLevel:DropDownSmallImage";
			this.galleryTrackingMode.ItemCategoryFilterDropDownVisible = false;
			this.galleryTrackingMode.ItemDrawMode = Elegant.Ui.GalleryItemDrawMode.OwnerDraw;
			this.galleryTrackingMode.ItemHeight = 24;
			this.galleryTrackingMode.ItemWidth = 80;
			this.galleryTrackingMode.Location = new System.Drawing.Point(271, 0);
			this.galleryTrackingMode.Margin = new System.Windows.Forms.Padding(4, 0, 4, 7);
			this.galleryTrackingMode.MinimumItemsInRowCount = 1;
			this.galleryTrackingMode.Name = "galleryTrackingMode";
			this.galleryTrackingMode.Popup.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.galleryTrackingMode.Popup.KeepPopupsWithOffsetPlacementWithinPlacementArea = false;
			this.galleryTrackingMode.Popup.PlacementMode = Elegant.Ui.PopupPlacementMode.Bottom;
			this.galleryTrackingMode.Popup.RedirectKeyboardInputToChild = false;
			this.galleryTrackingMode.Popup.Size = new System.Drawing.Size(100, 100);
			this.galleryTrackingMode.PopupMaximumItemsInRowCount = 1;
			this.galleryTrackingMode.PopupMinimumItemsInRowCount = 1;
			this.galleryTrackingMode.PopupResizeMode = Elegant.Ui.GalleryPopupResizeMode.None;
			this.galleryTrackingMode.ScaleBounds = false;
			this.galleryTrackingMode.ScaleItemsBounds = true;
			this.galleryTrackingMode.Size = new System.Drawing.Size(382, 26);
			this.galleryTrackingMode.TabIndex = 127;
			this.galleryTrackingMode.Text = "_Tracking...";
			this.galleryTrackingMode.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.galleryTrackingMode.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
			this.galleryTrackingMode.UseMnemonic = false;
			// 
			// sliderSmooth
			// 
			this.sliderSmooth.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right)));
			this.sliderSmooth.AutoSize = false;
			this.sliderSmooth.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.sliderSmooth.Id = "025b2bb6-30a6-40b5-88f4-f25322e30f2f";
			this.sliderSmooth.LargeChange = 1000;
			this.sliderSmooth.Location = new System.Drawing.Point(271, 37);
			this.sliderSmooth.Margin = new System.Windows.Forms.Padding(4, 4, 0, 0);
			this.sliderSmooth.Maximum = 10000;
			this.sliderSmooth.Name = "sliderSmooth";
			this.sliderSmooth.Size = new System.Drawing.Size(386, 30);
			this.sliderSmooth.SmallChange = 10;
			this.sliderSmooth.TabIndex = 0;
			this.sliderSmooth.TickFrequency = 1000;
			this.sliderSmooth.ValueChanged += new Elegant.Ui.SliderValueChangedEventHandler(this.sliderSmooth_ValueChanged);
			// 
			// labelSmoothValue
			// 
			this.labelSmoothValue.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.labelSmoothValue.Location = new System.Drawing.Point(664, 41);
			this.labelSmoothValue.Margin = new System.Windows.Forms.Padding(7, 8, 0, 7);
			this.labelSmoothValue.Name = "labelSmoothValue";
			this.labelSmoothValue.Size = new System.Drawing.Size(28, 15);
			this.labelSmoothValue.TabIndex = 125;
			this.labelSmoothValue.Text = "100%";
			this.labelSmoothValue.TextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// labelSmoothFactor
			// 
			this.labelSmoothFactor.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.labelSmoothFactor.Location = new System.Drawing.Point(0, 40);
			this.labelSmoothFactor.Margin = new System.Windows.Forms.Padding(0, 7, 0, 0);
			this.labelSmoothFactor.Name = "labelSmoothFactor";
			this.labelSmoothFactor.Size = new System.Drawing.Size(260, 15);
			this.labelSmoothFactor.TabIndex = 126;
			this.labelSmoothFactor.Text = "_Smoth factor sldfsdlfkj  sldfkjsdlfksdj sdlfkjsdklfj:";
			this.labelSmoothFactor.TextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// labelTrackingMode
			// 
			this.labelTrackingMode.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.labelTrackingMode.Location = new System.Drawing.Point(0, 7);
			this.labelTrackingMode.Margin = new System.Windows.Forms.Padding(0, 7, 0, 0);
			this.labelTrackingMode.Name = "labelTrackingMode";
			this.labelTrackingMode.Size = new System.Drawing.Size(99, 15);
			this.labelTrackingMode.TabIndex = 126;
			this.labelTrackingMode.Text = "_Trfackinbg Mode:";
			this.labelTrackingMode.TextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// WizardBioProtocolPage
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.BackColor = System.Drawing.Color.Blue;
			this.Controls.Add(this.tableLayoutMain);
			this.Name = "WizardBioProtocolPage";
			this.Size = new System.Drawing.Size(1410, 828);
			this.tableLayoutMain.ResumeLayout(false);
			this.tableLayoutMain.PerformLayout();
			this.flowLayoutPanelGalleryButtons.ResumeLayout(false);
			this.flowLayoutPanelChannels.ResumeLayout(false);
			this.flowLayoutPanelChannels.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.dgvFormulaItems)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.galleryProtocols.Popup)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.galleryProtocols)).EndInit();
			this.flowLayoutPanelFormulaButtons.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.listBoxErrors)).EndInit();
			this.flowLayoutPaneltemProperties.ResumeLayout(false);
			this.flowLayoutPaneltemProperties.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.galleryProtocolIcon.Popup)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.galleryProtocolIcon)).EndInit();
			this.tableLayoutPanelSettings.ResumeLayout(false);
			this.tableLayoutPanelSettings.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.galleryTrackingMode.Popup)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.galleryTrackingMode)).EndInit();
			this.ResumeLayout(false);

		}

		/// <summary>
		/// Container for the designer components, disposed in Dispose.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		/// <summary>
		/// The main table, also assigned to the base layoutPanel in the constructor.
		/// </summary>
		private System.Windows.Forms.TableLayoutPanel tableLayoutMain;
		private Elegant.Ui.Separator separatorParameters;
		private GalleryExt galleryProtocols;
		private System.Windows.Forms.FlowLayoutPanel flowLayoutPanelGalleryButtons;
		private Elegant.Ui.Button buttonAddProtocol;
		private Elegant.Ui.Button buttonCopyProtocol;
		private Elegant.Ui.Button buttonUpProtocol;
		private Elegant.Ui.Button buttonDownProtocol;
		private Elegant.Ui.Button buttonDeleteProtocol;
		/// <summary>
		/// Shows the joint and band errors collected by UpdateLayout, and is hidden while the list
		/// is empty.
		/// </summary>
		private Ralvidor.EEG9.GridEditor.GridErrorListBox listBoxErrors;
		private Elegant.Ui.Separator separatorErrors;
		private Elegant.Ui.Separator separatorChannelConfig;
		private Elegant.Ui.Separator separatorFormulaConfig;
		/// <summary>
		/// The formula grid, driven entirely through FormulaEditor and edited only
		/// programmatically.
		/// </summary>
		private System.Windows.Forms.DataGridView dgvFormulaItems;
		private System.Windows.Forms.FlowLayoutPanel flowLayoutPanelChannels;
		private Elegant.Ui.Label labelPrimaryUID;
		private Elegant.Ui.Label labelSecondaryUID;
		private Elegant.Ui.Label labelCombinationName;
		/// <summary>
		/// Holds the appointment name, which ExtractAll and the Leave handler store, falling back
		/// to the standard name when empty.
		/// </summary>
		private Elegant.Ui.TextBox textBoxCombinationName;
		private System.Windows.Forms.FlowLayoutPanel flowLayoutPaneltemProperties;
		private Elegant.Ui.Label labelTbBandName;
		private Elegant.Ui.TextBox textBoxProtocolName;
		private Elegant.Ui.Label labelTbBandShortcut;
		/// <summary>
		/// Kept hidden, and no code on the page reads it.
		/// </summary>
		private Elegant.Ui.TextBox textBoxProtocolShortcut;
		private Elegant.Ui.Label labelDdBandIcon;
		private Ralvidor.EEG9.Controls.ImageDropDownGallery galleryProtocolIcon;
		private System.Windows.Forms.FlowLayoutPanel flowLayoutPanelFormulaButtons;
		private Elegant.Ui.Button buttonAddItem;
		private Elegant.Ui.Button buttonCopyItem;
		private Elegant.Ui.Button buttonUpItem;
		private Elegant.Ui.Button buttonDownItem;
		private Elegant.Ui.Button buttonDeleteItem;
		private Elegant.Ui.Label labelExpressionDescription;
		private Elegant.Ui.Label labelCaption;
		/// <summary>
		/// Shows the primary UID's logical name, or "???" when the UID is not in the electrode
		/// space.
		/// </summary>
		private Elegant.Ui.DropDown dropDownPrimaryUID;
		private Elegant.Ui.DropDown dropDownSecondaryUID;
		private Elegant.Ui.Label labelDeviceUID;
		/// <summary>
		/// Visible only in Classic mode, where the montage channel uses the device UID against AMI.
		/// </summary>
		private Elegant.Ui.DropDown dropDownDeviceUID;
		private Elegant.Ui.Label labelCombination;
		/// <summary>
		/// Shows the " - " between the primary and secondary drop-downs.
		/// </summary>
		private Elegant.Ui.Label labelTire;
		private Elegant.Ui.Separator separatorCalcParameters;
		/// <summary>
		/// Runs up to 10000 in the designer and stands for the stored smooth factor reversed, as
		/// SetupCurrentItem and ExtractAll compute it.
		/// </summary>
		private Elegant.Ui.Slider sliderSmooth;
		private Elegant.Ui.Separator separatorFormula;
		private System.Windows.Forms.TableLayoutPanel tableLayoutPanelSettings;
		/// <summary>
		/// Written only by UpdateProtocolButtons, which shows the end texts or the value divided by
		/// 1000.
		/// </summary>
		private Elegant.Ui.Label labelSmoothValue;
		private Elegant.Ui.Label labelSmoothFactor;
		private Elegant.Ui.Label labelTrackingMode;
		/// <summary>
		/// Offers the Above and Below tracking modes from TrackingModeGallerySource.
		/// </summary>
		private Ralvidor.EEG9.Controls.TextDropDownGallery galleryTrackingMode;
	}
}
