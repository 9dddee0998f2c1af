/*
 * Browses impedance readings that are already stored in the current session. On Initialize, the
 * page scans the session depository for graphic UID-data occurrences and classifies them as none,
 * a single point or multiple points. Multiple points fill a gallery with timestamped entries. The
 * chosen occurrence, CurrentUIDDataOccurrence, is the shared state: AdoptImpedanceValues copies
 * its per-UID values into each engaged resource's impedance array and then refreshes the head
 * control. BeforeEnter engages device input and rebuilds the controls. AfterEnter and BeforeLeave
 * start and stop the device only when the session holds impedance data.
 */
using Ralvidor.CommonData;
using Ralvidor.CommonData.GallerySupport;
using Ralvidor.Converters;
using Ralvidor.EEG9.Controls;
using Ralvidor.EEG9.Dialogs.Wizard;
using Ralvidor.EEG9.Managers;
using Ralvidor.EEG9.Properties;
using Ralvidor.Essentials;
using Ralvidor.Hardware;
using Ralvidor.ObsaNor;
using Ralvidor.ObsaNor.Depository;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Ralvidor.EEG9.Dialogs.Wizard
{
	/// <summary>
	/// Impedance data browsing.
	/// </summary>
	internal class WizardImpDataPage : WizardImpPage
	{
		/// <summary>
		/// Set to the first found occurrence during analysis and replaced on gallery selection;
		/// UpdateButtons uses it to pick the matching gallery item.
		/// </summary>
		private Occurrence CurrentUIDDataOccurrence = null; // Currently displayed occurrence that containes UID data for displaying

		// Endicates whether the session contains any impedance data at all.
		private ImpedanceStorageType ImpStorageType = ImpedanceStorageType.None;

		/// <summary>
		/// Backing list for the point gallery, filled only when the session holds more than one
		/// occurrence and released in Destroy.
		/// </summary>
		private BindingList<GalleryValue<Occurrence>> ImpedanceSelectorSource = new BindingList<GalleryValue<Occurrence>>()
		{
			AllowEdit = true,
			AllowNew = true,
			AllowRemove = true
		};

		/// <summary>
		/// Constructor
		/// </summary>
		public WizardImpDataPage()
		{
			// Parameterless constructor only builds the designer controls; it does not set
			// layoutPanel or hide the extra table.
			InitializeComponent();
		}

		public WizardImpDataPage(WizardPageParameters Pars)
			: base(Pars)
		{
			InitializeComponent();
			// InitOtherControls adds the extra parameter table into row 7 of this panel, so
			// layoutPanel must point at it first.
			layoutPanel = tableLayoutMain;
			// Hidden until InitCheckPointsControls shows it for multiple stored points.
			tableLayoutOtherParameters.Visible = false;
		}

		// Обеспечивает развёртывание страницы с заполнением нулями а также вставку контролов
		internal override void Initialize(WizardDlg ParentDlg)
		{
			// This will setup all sub-controls
			base.Initialize(ParentDlg);

			// Moves the extra table into the main layout before any data is loaded.
			InitOtherControls();

			// Maintain legacy behavior
			ImpScaleControl.ThresholdState = ThresholdAvailabilityState.Off;

			// Binding happens before ProcessSessionData, so the items added by Populate appear in
			// the bound gallery.
			galleryImpedancePoints.DataSource = ImpedanceSelectorSource;
			galleryImpedancePoints.ItemTooltipTextPropertyName = nameof(GalleryValue<Occurrence>.UserValue);
			ProcessSessionData();
		}

		public override void Destroy()
		{
			bool debugMode = DebugMode;
			// Gallery entries are released before the base page tears down its own controls.
			GalleryExtentions.CleanUp(ImpedanceSelectorSource, true);

			base.Destroy();
		}

		protected override void ResizeControls()
		{
			base.ResizeControls();

			// One item row plus 2 pixels, so the collapsed gallery shows a single strip of
			// 24-unit-high items.
			galleryImpedancePoints.Height = SizingAndSpacing.ScaledPixels(24) + 2;
			galleryImpedancePoints.ItemHeight = SizingAndSpacing.ScaledPixels(24);
			galleryImpedancePoints.ItemWidth = SizingAndSpacing.ScaledPixels(80);
		}

		protected override void Localize()
		{
			base.Localize();
			labelImpedancePageCaption.Text = Strings.CaseInformationDlgEx_PageImpedanceCaption;
			separatorImpedanceValues.Text = Strings.CaseInformationDlgEx_separatorImpedanceValues;
			separatorImpedancePoints.Text = Strings.CaseInformationDlgEx_separatorImpedanceDataSwitch;
			galleryImpedancePoints.ScreenTip.Text = Strings.CaseInformationDlgEx_galleryImpedances_Tip;
		}

		// Обеспечивает подготовку страницы (вызывается непосредственно перед тем как страница становится видимой)
		public override void BeforeEnter()
		{
			bool debugMode = DebugMode;

			CommutationProfile prof = null;
			CommutationProfile tran = null;
			// The dialog's master input is re-engaged each time the page is entered; the profile
			// returned through tran is passed to InitImpedanceControls.
			ParentDlg.MasterInput = ResMan.EngageInput(
				InputDataType.Device,
				ParentDlg.EngageMode,
				false,
				ref prof,
				ref tran);
			
			// Order matters: impedance controls first, then the stored values and gallery
			// visibility, then the gallery selection.
			InitImpedanceControls(tran);
			InitCheckPointsControls();
			UpdateButtons();
		}

		// Обеспечивает выполнение операций после появления страницы
		public override void AfterEnter()
		{
			bool debugMode = DebugMode;

			// Without stored data, nothing is started, so BeforeLeave performs the matching check
			// before stopping.
			if (ImpStorageType != ImpedanceStorageType.None)
			{
				CurrentCriticalStates = ImpedanceCriticalStates.None;
				StartDevice();
			}
		}

		// Обеспечивает выполнение операций непосредственно перед закрытием страницы
		public override void BeforeLeave(WizardPageKind NextPageKind, SwitchPageMode Mode)
		{
			if (ImpStorageType != ImpedanceStorageType.None)
			{
				CurrentCriticalStates = ImpedanceCriticalStates.None;
				StopDevice();
			}
		}

		private void InitOtherControls()
		{
			try
			{
				// ControlsUpdating and the layout suspension are always undone in finally, even if
				// a row style index throws.
				ControlsUpdating = true;
				SuspendLayout(); 
				tableLayoutMain.SuspendLayout();
				tableLayoutOtherParameters.SuspendLayout();

				tableLayoutOtherParameters.RowStyles[0].SizeType = SizeType.AutoSize;
				tableLayoutOtherParameters.RowStyles[0].Height = 20;
				tableLayoutOtherParameters.RowStyles[1].SizeType = SizeType.AutoSize;
				tableLayoutOtherParameters.RowStyles[1].Height = 20;
				tableLayoutOtherParameters.RowStyles[2].SizeType = SizeType.AutoSize;
				tableLayoutOtherParameters.RowStyles[2].Height = 20;
				tableLayoutOtherParameters.RowStyles[3].SizeType = SizeType.AutoSize;
				tableLayoutOtherParameters.RowStyles[3].Height = 20;

				// Requires the main layout to define at least eight row styles; otherwise
				// RowStyles[7] throws.
				layoutPanel.Controls.Add(tableLayoutOtherParameters, 0, 7);
				layoutPanel.RowStyles[7].SizeType = SizeType.AutoSize;

				tableLayoutOtherParameters.Margin = new Padding(14, 0, 0, 14);
				tableLayoutOtherParameters.Dock = DockStyle.Fill;
				tableLayoutOtherParameters.AutoSize = true;
			}
			finally
			{
				tableLayoutOtherParameters.ResumeLayout();
				tableLayoutMain.ResumeLayout();
				ResumeLayout();
				ControlsUpdating = false;
			}
		}

		private void InitCheckPointsControls()
		{
			// If CurrentUIDDataOccurrence is null (no data), AdoptImpedanceValues returns before
			// touching the arrays.
			AdoptImpedanceValues(CurrentUIDDataOccurrence);
			tableLayoutOtherParameters.Visible = (ImpStorageType == ImpedanceStorageType.MultiplePoints);
			ErrorControl.Visible = false;
			separatorImpedancePoints.Visible = (ImpStorageType == ImpedanceStorageType.MultiplePoints) || (ImpStorageType == ImpedanceStorageType.Monitoring);
			separatorImpedancePoints.Invalidate();
		}

		protected override bool AreValuesEnabled()
		{
			// Value controls are enabled only when the session holds at least one stored reading.
			return ImpStorageType != ImpedanceStorageType.None;
		}

		/// <summary>
		/// Selects and activates correct topography mode based on resource context and stream virtuality.
		/// </summary>
		/// <param name="BannerText"></param>
		protected override void UpdateImpedanceControlBannerState(string BannerText)
		{
			// The incoming BannerText is ignored; it is replaced by the no-data message, or by
			// null when data exists.
			if (ImpStorageType == ImpedanceStorageType.None)
			{
				BannerText = Strings.CaseInformationDlgEx_NoImpedanceData_Text;
			}
			else
			{
				BannerText = null;
			}

			// tran is passed by reference and may be filled by the file-mode electrode deployment
			// before it reaches UpdateImpedanceControlMode.
			CommutationProfile tran = null; // no emitters involved
			
			if (ImpHeadControl != null)
			{
				ImpHeadControl.CreateLayers_();
				ImpHeadControl.SetResourceManager(ResMan);
				ImpHeadControl.DeployImpedanceElectrodeSpace(EngageInputMode.File, ref tran);
			}

			UpdateImpedanceControlMode(BannerText, tran);
		}

		private void galleryImpedancePoints_SelectedItemChanged(object sender, Elegant.Ui.GallerySelectedItemChangedEventArgs e)
		{
			// Selection changes made by the code while interaction is suspended are not treated as
			// user choices.
			if (InteractionSuspended)
			{
				return;
			}

			var item = galleryImpedancePoints.SelectedItem;
			if (item != null)
			{
				GalleryValue<Occurrence> galleryValue = (GalleryValue<Occurrence>)item;
				if (galleryValue != null)
				{
					// The as-cast yields null for a non-graphic value, and AdoptImpedanceValues
					// then returns without changes.
					Occurrence occurrence = galleryValue.Value as GraphicOccurrence;
					CurrentUIDDataOccurrence = occurrence;
					AdoptImpedanceValues(occurrence);
					UpdateButtons();
				}
			}
		}

		// Обеспечивает обновление управляющих элементов
		public override void UpdateButtons()
		{
			try
			{
				ControlsUpdating = true;
				// Matches by reference; in the single-point case the list is empty, so the gallery
				// selection becomes null.
				GalleryValue<Occurrence> occ = ImpedanceSelectorSource.FirstOrDefault(x => x.Value == CurrentUIDDataOccurrence);
				galleryImpedancePoints.SelectedItem = occ;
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

		/// <summary>
		/// Indicates the update interval of impedances when acting in the monitoring mode.
		/// </summary>
		/// <returns></returns>
		protected override int GetUpdateMilliseconds()
		{
			// Stored data does not change, so a one-second refresh is enough.
			return 1000;
		}

		protected override void ProcessImpedanceCommand(ImpedanceCommand Cmd, int ThresholdValue, ImpedanceCriticalStates CriticalStates)
		{
			// The command is tested as bit flags: for example, Cmd 6 has a nonzero low byte, 6 &
			// 12 = 4 clears the critical states, and 6 & 2 = 2 applies the threshold.
			if (((int)Cmd & 0xFF) > 0)
			{
				if (((int)Cmd & 12) > 0) // Backup and restore point
				{
					ImpHeadControl.SetCriticalStates(ImpedanceCriticalStates.None);
				}

				if (((int)Cmd & 2) > 0) // Scale change
				{
					ThresholdChange(ThresholdValue);
				}
			}
		}

		// Обеспечивает заполнение и отрисовку страницы статистики
		private void ProcessSessionData()
		{
			Ralvidor.ObsaNor.Session session = ResMan.session;
			AnalyseImpedanceSessionData(session);
		}

		// Performs analysis of impedance UID occurrences in the supplied session.
		private void AnalyseImpedanceSessionData(Session session)
		{
			if (session == null)
			{
				return;
			}

			// Reset first, so a rerun with fewer occurrences does not keep the previous
			// classification.
			ImpStorageType = ImpedanceStorageType.None;
			// Only graphic occurrences whose global type is UID data count as impedance readings.
			List<Occurrence> occurList = (from Occurrence x in session.Depository.Occurrences
										  where x is GraphicOccurrence && x.GlobalType == Const.OccurrenceGlobalType.UIDData
										  select x).ToList();

			if (occurList == null || occurList.Count == 0)
			{
				ImpStorageType = ImpedanceStorageType.None;
			}
			else if (occurList.Count == 1) // Only one data entry
			{
				CurrentUIDDataOccurrence = occurList[0];
				ImpStorageType = ImpedanceStorageType.SinglePoint;
			}
			else if (occurList.Count > 1)
			{
				// Multiple points: the first occurrence becomes current and each one gets a
				// gallery item labelled with its long time and carrying its full date-time text.
				ImpedanceSelectorSource.Populate(() =>
				{
					CurrentUIDDataOccurrence = occurList[0];
					foreach (var occur in occurList)
					{
						var s = occur.AbsoluteDateTime.ToLongTimeString();
						var value = occur.AbsoluteDateTime.ToString();
						var value1 = new GalleryValue<Occurrence>(occur, s, Resources.TimerManual_16, null, value, GalleryValueFlags.Enabled);
						ImpedanceSelectorSource.Add(value1);
					}
				}, true);

				ImpStorageType = ImpedanceStorageType.MultiplePoints;
			}

			// In information mode the impedance arrays are rebuilt from the session commutation,
			// so that stored values have elements to land on.
			if (GlobalMode == WizardGlobalMode.Information && ImpStorageType != ImpedanceStorageType.None)
			{
				ReferentKitEx curKit = session.GetReferentKit();
				List<Resource_MultiChannel> resList = ResMan.GetMasterEngagedResources();

				for (int i = 0; i < resList.Count; ++i)
				{
					Resource_MultiChannel res = resList[i];
					res.PopulateEmitterFactory(true, InputDataType.Device);

					List<Electrode> electrodeList = null;
					if (session.Input.Commutation != null)
					{
						// Electrodes come from the session's own commutation; if there is none, a
						// null list is handed to the emitter factory.
						electrodeList = ((CommutationProfile)(session.Input.Commutation)).Electrodes;
					}

					res.EmitterFactory.SetElectrodeList(electrodeList);
					
					// A fresh array per resource, so elements from an earlier build do not remain.
					res.ImpedanceArray = new ImpedanceElementArray(null, null);
					for (int j = 0; j < res.EmitterFactory.EmitterCount; j++)
					{
						EmitterDescription description = res.EmitterFactory.GetEmitterDescription(j);
						UID UID = description.UID;
						UID localUID = res.GetRemappedUID(UID);
						int UIDIndex = res.EmitterFactory.GetEmitterDescriptionIndex(UID);
						int recordIndex = -1;
						// Stored one-based: a description with hardware index 0 becomes element
						// hardware index 1. The record index stays -1.
						int hardwareIndex = description.HardwareIndex + 1;
						ImpedanceElement element = new ImpedanceElement(localUID, UIDIndex, recordIndex, hardwareIndex);
						res.ImpedanceArray.Add(element);
					}

					// The referent kit mode is taken by the same position i as the resource in the
					// engaged list.
					var mode = curKit.GetMode(i);

					// Indices are prepared only after every emitter has been added.
					res.ImpedanceArray.PrepareIndices();
					DeviceController.UpdateImpedanceElementAttributes(res, null, mode, session != null);
				}

				UpdateImpedanceControlBannerState("");
			}
		}

		// Updates UI element status based on DFX data.
		private void AdoptImpedanceValues(Occurrence occ)
		{
			List<Resource_MultiChannel> resList = ResMan.GetMasterEngagedResources();
			ReferentKit curKit = ResMan.GetCurrentReferentKit();

			for (int i = 0; i < resList.Count; ++i)
			{
				Resource_MultiChannel res = resList[i];
				// A null resource or array ends the whole method, skipping the remaining resources
				// and the banner refresh.
				if (res == null)
				{
					return;
				}

				if (res.ImpedanceArray == null)
				{
					return;
				}

				// With a null occurrence, no element is changed and the banner is not refreshed,
				// unless the resource list is empty.
				if (occ == null)
				{
					return;
				}

				var mode = curKit.GetMode(i);
				foreach (InfoChannelElement element in res.ImpedanceArray)
				{
					OccurrenceUIDDataEntry entry = null;
					// Linear search for the first entry whose UID equals the element's logical
					// UID.
					foreach (OccurrenceUIDDataEntry item in occ.UIDData.Entries)
					{
						if (item.UID == element.LogicalUID)
						{
							entry = item;
							break;
						}
					}

					// A stored value of -1 marks an electrode outside the montage: for example, an
					// entry of -1 gives ResultValue -1 with PresentInMontage and Active false,
					// while 5200 gives ResultValue 5200 with both true.
					element.ResultValue = 0;
					if (entry != null)
					{
						element.ResultValue = entry.Value;
						((ImpedanceElement)element).PresentInMontage = element.Active = entry.Value != -1;
					}
					else
					{
						// UIDs with no stored entry are shown as zero and marked inactive and not
						// in the montage.
						element.ResultValue = 0;
						((ImpedanceElement)element).PresentInMontage = false;
						element.Active = false;
					}
					((ImpedanceElement)element).HardwareReferent = ReferentForge.IsUIDHardwareRerefentElectrode(element.LogicalUID, mode);
				}
			}

			// The head control is redrawn once, after all resources have been updated.
			UpdateImpedanceControlBannerState(null);
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			// Only the designer container is disposed here; the base handles the rest.
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.separatorImpedancePoints = new Elegant.Ui.Separator();
			this.galleryImpedancePoints = new Ralvidor.EEG9.Controls.ImageDropDownGallery();
			this.tableLayoutOtherParameters = new System.Windows.Forms.TableLayoutPanel();
			this.checkBoxDummy = new Elegant.Ui.CheckBox();
			((System.ComponentModel.ISupportInitialize)(this.galleryImpedancePoints)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.galleryImpedancePoints.Popup)).BeginInit();
			this.tableLayoutOtherParameters.SuspendLayout();
			this.SuspendLayout();
			// 
			// separatorImpedancePoints
			// 
			this.separatorImpedancePoints.AutoSize = false;
			this.tableLayoutOtherParameters.SetColumnSpan(this.separatorImpedancePoints, 2);
			this.separatorImpedancePoints.Dock = System.Windows.Forms.DockStyle.Top;
			this.separatorImpedancePoints.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.separatorImpedancePoints.Id = "e7b4104b-c63e-4598-86a1-7641b50cef34";
			this.separatorImpedancePoints.Location = new System.Drawing.Point(0, 0);
			this.separatorImpedancePoints.Margin = new System.Windows.Forms.Padding(0, 0, 0, 7);
			this.separatorImpedancePoints.Name = "separatorImpedancePoints";
			this.separatorImpedancePoints.Padding = new System.Windows.Forms.Padding(5, 0, 0, 0);
			this.separatorImpedancePoints.Size = new System.Drawing.Size(691, 22);
			this.separatorImpedancePoints.TabIndex = 48;
			this.separatorImpedancePoints.Text = "_Impedance Data Selection";
			// 
			// galleryImpedancePoints
			// 
			this.galleryImpedancePoints.AutoScrollMinSize = new System.Drawing.Size(0, 0);
			this.tableLayoutOtherParameters.SetColumnSpan(this.galleryImpedancePoints, 2);
			this.galleryImpedancePoints.DefaultPreferedSizeMode = false;
			this.galleryImpedancePoints.DisableInactiveTextStyle = false;
			this.galleryImpedancePoints.Dock = System.Windows.Forms.DockStyle.Fill;
			this.galleryImpedancePoints.DrawHeaderFromSelected = false;
			this.galleryImpedancePoints.DrawItemInfoInHeader = true;
			this.galleryImpedancePoints.ExpandButtonVisible = false;
			this.galleryImpedancePoints.ExpandedLayout = false;
			this.galleryImpedancePoints.HeaderImage = null;
			this.galleryImpedancePoints.HeaderText = null;
			this.galleryImpedancePoints.Id = "aef6602d-4307-4cca-9055-a251d9b647fe";
			this.galleryImpedancePoints.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.galleryImpedancePoints.ImageToTextSpace = 0;
			this.galleryImpedancePoints.InformativenessFixedLevel = "Elegant.Ui.GalleryInformativenessLevel:Expanded";
			this.galleryImpedancePoints.InformativenessMinimumLevel = "Elegant.Ui.GalleryInformativenessLevel:Expanded";
			this.galleryImpedancePoints.ItemCategoryFilterDropDownVisible = false;
			this.galleryImpedancePoints.ItemDrawMode = Elegant.Ui.GalleryItemDrawMode.FontAndColors;
			this.galleryImpedancePoints.ItemHeight = 28;
			this.galleryImpedancePoints.Items.AddRange(new object[] {
            new Elegant.Ui.GalleryItem(null, null, null, null)});
			this.galleryImpedancePoints.ItemWidth = 80;
			this.galleryImpedancePoints.Location = new System.Drawing.Point(14, 29);
			this.galleryImpedancePoints.Margin = new System.Windows.Forms.Padding(14, 0, 0, 7);
			this.galleryImpedancePoints.MaximumItemsInRowCount = 999;
			this.galleryImpedancePoints.MaxInRibbonTextLength = 300;
			this.galleryImpedancePoints.MinimumItemsInRowCount = 1;
			this.galleryImpedancePoints.Name = "galleryImpedancePoints";
			this.galleryImpedancePoints.Popup.KeepPopupsWithOffsetPlacementWithinPlacementArea = false;
			this.galleryImpedancePoints.Popup.PlacementMode = Elegant.Ui.PopupPlacementMode.BestFit;
			this.galleryImpedancePoints.Popup.RedirectKeyboardInputToChild = false;
			this.galleryImpedancePoints.Popup.Size = new System.Drawing.Size(100, 100);
			this.galleryImpedancePoints.PopupMaximumItemsInRowCount = 999;
			this.galleryImpedancePoints.PopupMinimumItemsInRowCount = 1;
			this.galleryImpedancePoints.PopupResizeMode = Elegant.Ui.GalleryPopupResizeMode.Both;
			this.galleryImpedancePoints.ScaleBounds = true;
			this.galleryImpedancePoints.ScaleItemsBounds = true;
			this.galleryImpedancePoints.SelectedIsNullImage = null;
			this.galleryImpedancePoints.SelectedIsNullText = null;
			this.galleryImpedancePoints.Size = new System.Drawing.Size(677, 30);
			this.galleryImpedancePoints.TabIndex = 46;
			this.galleryImpedancePoints.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
			this.galleryImpedancePoints.UseMnemonic = false;
			this.galleryImpedancePoints.SelectedItemChanged += new System.EventHandler<Elegant.Ui.GallerySelectedItemChangedEventArgs>(this.galleryImpedancePoints_SelectedItemChanged);
			// 
			// tableLayoutOtherParameters
			// 
			this.tableLayoutOtherParameters.BackColor = System.Drawing.Color.Transparent;
			this.tableLayoutOtherParameters.ColumnCount = 2;
			this.tableLayoutOtherParameters.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 72.10526F));
			this.tableLayoutOtherParameters.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 27.89474F));
			this.tableLayoutOtherParameters.Controls.Add(this.checkBoxDummy, 0, 3);
			this.tableLayoutOtherParameters.Controls.Add(this.galleryImpedancePoints, 0, 1);
			this.tableLayoutOtherParameters.Controls.Add(this.separatorImpedancePoints, 0, 0);
			this.tableLayoutOtherParameters.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.tableLayoutOtherParameters.Location = new System.Drawing.Point(23, 607);
			this.tableLayoutOtherParameters.Margin = new System.Windows.Forms.Padding(0);
			this.tableLayoutOtherParameters.Name = "tableLayoutOtherParameters";
			this.tableLayoutOtherParameters.RowCount = 4;
			this.tableLayoutOtherParameters.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tableLayoutOtherParameters.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tableLayoutOtherParameters.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tableLayoutOtherParameters.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tableLayoutOtherParameters.Size = new System.Drawing.Size(691, 143);
			this.tableLayoutOtherParameters.TabIndex = 49;
			// 
			// checkBoxDummy
			// 
			this.checkBoxDummy.Id = "fd4bb257-8e17-4b75-88b0-49b5e569cf6f";
			this.checkBoxDummy.Location = new System.Drawing.Point(0, 104);
			this.checkBoxDummy.Margin = new System.Windows.Forms.Padding(0, 0, 14, 0);
			this.checkBoxDummy.Name = "checkBoxDummy";
			this.checkBoxDummy.Size = new System.Drawing.Size(122, 28);
			this.checkBoxDummy.TabIndex = 0;
			this.checkBoxDummy.Text = "_Dummy";
			this.checkBoxDummy.Visible = false;
			// 
			// WizardImpDataPage
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.BackColor = System.Drawing.Color.Blue;
			this.Controls.Add(this.tableLayoutOtherParameters);
			this.Name = "WizardImpDataPage";
			this.Size = new System.Drawing.Size(832, 816);
			this.Controls.SetChildIndex(this.tableLayoutOtherParameters, 0);
			((System.ComponentModel.ISupportInitialize)(this.galleryImpedancePoints.Popup)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.galleryImpedancePoints)).EndInit();
			this.tableLayoutOtherParameters.ResumeLayout(false);
			this.tableLayoutOtherParameters.PerformLayout();
			this.ResumeLayout(false);

		}
		#endregion

		private System.ComponentModel.IContainer components = null;
		private Elegant.Ui.Separator separatorImpedancePoints;
		private Ralvidor.EEG9.Controls.ImageDropDownGallery galleryImpedancePoints;
		private System.Windows.Forms.TableLayoutPanel tableLayoutOtherParameters;
		/// <summary>
		/// Kept invisible; it occupies row 3 of the extra parameter table.
		/// </summary>
		private Elegant.Ui.CheckBox checkBoxDummy;
	}
}
