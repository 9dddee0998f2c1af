/*
 * Settings dialog for the screen fader presenter. It adds a display picker and a sound picker,
 * each with an Update button, to the layout inherited from PresenterSettingsDlg. The constructor
 * stores the presenter and builds the extra controls. InitControls sets up the switcher controls
 * and then calls Link, which fills two binding lists from the presenter's screen and mixer items
 * and preselects the ids stored in Pars. The Update buttons have the presenter re-enumerate its
 * items and refill the same lists. SaveParameters writes the selected ids back to Pars, and
 * Destroy clears the selections and cleans up both lists.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using Ralvidor.CommonData;
using Ralvidor.CommonData.GallerySupport;
using Ralvidor.EEG9.BioFeedback;
using Ralvidor.EEG9.Controls;
using Ralvidor.Media;

namespace Ralvidor.EEG9
	{
	public class ScreenFaderSettingsDlg
		: PresenterSettingsDlg
		, Dialogs.IPresenterParametersDlg
		{

		/// <summary>
		/// Id/name pairs for the display gallery: Value is the screen Id and the text is its Name.
		/// The instance is readonly and is only refilled with Clear and Add, so the DataSource
		/// binding set once in Link stays attached when the Update button repopulates it.
		/// </summary>
		private readonly BindingList<GalleryValue<string>> displaysSource
			= new BindingList<GalleryValue<string>>()
				{
				AllowEdit = true,
				AllowNew = true,
				AllowRemove = true,
				};

		/// <summary>
		/// Id/name pairs for the sound gallery. Value is always the raw mixer item name, while the
		/// shown text may be a localized replacement, so the saved AudioId does not depend on the
		/// UI language.
		/// </summary>
		private readonly BindingList<GalleryValue<string>> soundsSource
			= new BindingList<GalleryValue<string>> {
				AllowEdit = true,
				AllowNew = true,
				AllowRemove = true,
			};

		private Elegant.Ui.Label labelDisplayName;
		private Elegant.Ui.Label labelSound;
		private TextDropDownGallery galleryDisplays;
		private TextDropDownGallery gallerySounds;
		private Elegant.Ui.Button buttonUpdateDisplays;
		private Elegant.Ui.Button buttonUpdateSounds;
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// Supplies ScreenItems and MixerItems and the methods that refresh them. It is set only in
		/// the constructor and is used without a null check in Link and in both Update handlers.
		/// </summary>
		private ScreenFaderPresenter faderPresenter;

		/// <summary>
		/// Passes type 0 as the secondary presenter type to the base. CreateControls runs after the
		/// base constructor because it adds controls into tableLayoutPanelMain and switcherControl,
		/// which come from the base class.
		/// </summary>
		internal ScreenFaderSettingsDlg(BioFeedbackPresenterType PType, ScreenFaderPresenter faderPresenter, bool PrimaryEnabled, bool SecondaryEnabled)
			: base(PType, (BioFeedbackPresenterType)0, PrimaryEnabled, SecondaryEnabled)
			{
			this.faderPresenter = faderPresenter;
			CreateControls();
			}

		#region // CreateControls()
		/// <summary>
		/// Builds the two extra rows in code and places them into the switcher's table. The display
		/// row is row 2 and the sound row is row 10; in each, the label is in column 0, the gallery
		/// spans columns 1–4 and the Update button spans columns 5–6.
		/// </summary>
		private void CreateControls()
			{
			labelDisplayName = new Elegant.Ui.Label();
			labelSound = new Elegant.Ui.Label();
			galleryDisplays = new TextDropDownGallery();
			gallerySounds = new TextDropDownGallery();
			buttonUpdateDisplays = new Elegant.Ui.Button();
			buttonUpdateSounds = new Elegant.Ui.Button();
			// Layout is suspended and the galleries and their popups are put into BeginInit before
			// any properties are set. The matching ResumeLayout and EndInit calls come at the end
			// of this method, so properties are applied as one batch.
			tableLayoutPanelMain.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)galleryDisplays).BeginInit();
			((System.ComponentModel.ISupportInitialize)galleryDisplays.Popup).BeginInit();
			((System.ComponentModel.ISupportInitialize)gallerySounds).BeginInit();
			((System.ComponentModel.ISupportInitialize)gallerySounds.Popup).BeginInit();
			SuspendLayout();
			// 
			// labelDisplayName
			// 
			labelDisplayName.AutoSize = false;
			labelDisplayName.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			labelDisplayName.Location = new System.Drawing.Point(0, 0);
			labelDisplayName.Name = "labelDisplayName";
			labelDisplayName.Size = new System.Drawing.Size(50, 17);
			labelDisplayName.TabIndex = 52;
			labelDisplayName.Text = "Display:";
			labelDisplayName.Dock = DockStyle.Top;
			labelDisplayName.Margin = new Padding(28, 2, 7, 0);
			labelDisplayName.TextAlignment = System.Drawing.ContentAlignment.TopRight;
			// 
			// labelSound
			// 
			labelSound.AutoSize = false;
			labelSound.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			labelSound.Location = new System.Drawing.Point(0, 0);
			labelSound.Name = "labelSound";
			labelSound.Size = new System.Drawing.Size(50, 17);
			labelSound.TabIndex = 52;
			// This placeholder text, like the other label and button texts set here, is replaced
			// by Localize when that method runs.
			labelSound.Text = "_Sound:";
			labelSound.Dock = DockStyle.Top;
			labelSound.Margin = new Padding(28, 2, 7, 0);
			labelSound.TextAlignment = System.Drawing.ContentAlignment.TopRight;
			// 
			// buttonUpdateDisplays
			// 
			buttonUpdateDisplays.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			buttonUpdateDisplays.Id = "9af37602-0012-42c4-a8ba-56e29a56299e";
			buttonUpdateDisplays.Location = new System.Drawing.Point(469, 0);
			buttonUpdateDisplays.Margin = new Padding(0, 0, 14, 0);
			buttonUpdateDisplays.Name = "buttonUpdateDisplays";
			buttonUpdateDisplays.Size = new System.Drawing.Size(73, 22);
			buttonUpdateDisplays.TabIndex = 3;
			buttonUpdateDisplays.Text = "_Update";
			// The handler refreshes the display list from the presenter. See
			// buttonUpdateDisplays_Click.
			buttonUpdateDisplays.Click += buttonUpdateDisplays_Click;
			// 
			// buttonUpdateSounds
			// 
			buttonUpdateSounds.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			buttonUpdateSounds.Id = "cf2753ae-2d73-40d8-b53c-0dbcc5072654";
			buttonUpdateSounds.Location = new System.Drawing.Point(469, 0);
			buttonUpdateSounds.Margin = new Padding(0, 0, 14, 0);
			buttonUpdateSounds.Name = "buttonUpdateSounds";
			buttonUpdateSounds.Size = new System.Drawing.Size(73, 22);
			buttonUpdateSounds.TabIndex = 13;
			buttonUpdateSounds.Text = "_Update";
			buttonUpdateSounds.Click += buttonUpdateSounds_Click;
			// 
			// galleryDisplays
			// 
			galleryDisplays.AutoEllipsis = true;
			galleryDisplays.AutoScrollMinSize = new System.Drawing.Size(0, 0);
			galleryDisplays.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
			galleryDisplays.CustomOwnerDraw = true;
			galleryDisplays.DefaultPreferedSizeMode = false;
			galleryDisplays.DrawHeaderFromSelected = true;
			galleryDisplays.ExpandButtonVisible = false;
			galleryDisplays.ExpandedLayout = false;
			galleryDisplays.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			galleryDisplays.HeaderText = null;
			galleryDisplays.Id = "ece3cc2c-5fcb-465e-b8d2-134694b4666a";
			galleryDisplays.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			galleryDisplays.ImageToTextSpace = 2;
			galleryDisplays.InformativenessFixedLevel = "Elegant.Ui.GalleryInformativenessLevel:DropDownSmallImage";
			galleryDisplays.InformativenessMaximumLevel = "Elegant.Ui.GalleryInformativenessLevel:DropDownSmallImage";
			galleryDisplays.ItemCategoryFilterDropDownVisible = false;
			galleryDisplays.ItemDrawMode = Elegant.Ui.GalleryItemDrawMode.DependOnMode;
			// This 12-pixel height is only the initial value; ResizeControls sets both galleries
			// to 24.
			galleryDisplays.ItemHeight = 12;
			galleryDisplays.ItemWidth = 260;
			galleryDisplays.Dock = DockStyle.Top;
			galleryDisplays.Location = new System.Drawing.Point(54, 0);
			galleryDisplays.Margin = new Padding(0, 0, 7, 0);
			galleryDisplays.Name = "galleryDisplays";
			galleryDisplays.Popup.KeepPopupsWithOffsetPlacementWithinPlacementArea = false;
			galleryDisplays.Popup.PlacementMode = Elegant.Ui.PopupPlacementMode.BestFit;
			galleryDisplays.Popup.RedirectKeyboardInputToChild = false;
			galleryDisplays.Popup.Size = new System.Drawing.Size(100, 100);
			galleryDisplays.PopupMaximumItemsInRowCount = 1;
			galleryDisplays.PopupMinimumItemsInRowCount = 1;
			galleryDisplays.PopupResizeMode = Elegant.Ui.GalleryPopupResizeMode.InCellsAndAvailableFixedSize;
			galleryDisplays.ScaleBounds = false;
			galleryDisplays.ScaleItemsBounds = true;
			galleryDisplays.Size = new System.Drawing.Size(86, 22);
			galleryDisplays.TabIndex = 0;
			galleryDisplays.Text = "galleryDisplays";
			galleryDisplays.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			galleryDisplays.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
			galleryDisplays.UseMnemonic = false;
			// 
			// gallerySounds
			// 
			gallerySounds.AutoEllipsis = true;
			gallerySounds.AutoScrollMinSize = new System.Drawing.Size(0, 0);
			gallerySounds.CustomOwnerDraw = true;
			gallerySounds.DefaultPreferedSizeMode = true;
			gallerySounds.DrawHeaderFromSelected = true;
			gallerySounds.ExpandButtonVisible = false;
			gallerySounds.ExpandedLayout = false;
			gallerySounds.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			gallerySounds.HeaderText = null;
			gallerySounds.Id = "d62d7945-8a71-4cfe-bff0-db33554f9193";
			gallerySounds.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			gallerySounds.ImageToTextSpace = 4;
			gallerySounds.InformativenessFixedLevel = "Elegant.Ui.GalleryInformativenessLevel:DropDownSmallImage";
			gallerySounds.InformativenessMaximumLevel = "Elegant.Ui.GalleryInformativenessLevel:DropDownSmallImage";
			gallerySounds.ItemCategoryFilterDropDownVisible = false;
			gallerySounds.ItemDrawMode = Elegant.Ui.GalleryItemDrawMode.DependOnMode;
			gallerySounds.ItemHeight = 12;
			gallerySounds.ItemWidth = 260;
			gallerySounds.Dock = DockStyle.Top;
			gallerySounds.Location = new System.Drawing.Point(75, 0);
			gallerySounds.Margin = new Padding(0, 0, 7, 0);
			gallerySounds.Name = "gallerySounds";
			gallerySounds.Popup.KeepPopupsWithOffsetPlacementWithinPlacementArea = false;
			gallerySounds.Popup.PlacementMode = Elegant.Ui.PopupPlacementMode.BestFit;
			gallerySounds.Popup.RedirectKeyboardInputToChild = false;
			gallerySounds.Popup.Size = new System.Drawing.Size(100, 100);
			gallerySounds.PopupMaximumItemsInRowCount = 1;
			gallerySounds.PopupMinimumItemsInRowCount = 1;
			gallerySounds.PopupResizeMode = Elegant.Ui.GalleryPopupResizeMode.InCellsAndAvailableFixedSize;
			gallerySounds.ScaleBounds = false;
			gallerySounds.ScaleItemsBounds = true;
			gallerySounds.Size = new System.Drawing.Size(99, 22);
			gallerySounds.TabIndex = 12;
			gallerySounds.Text = "gallerySounds";
			gallerySounds.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			gallerySounds.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
			gallerySounds.UseMnemonic = false;
			// 
			// switcherControl
			// 
			switcherControl.tableLayoutPanelMain.Controls.Add(labelDisplayName, 0, 2);
			switcherControl.tableLayoutPanelMain.Controls.Add(galleryDisplays, 1, 2);
			switcherControl.tableLayoutPanelMain.SetColumnSpan(galleryDisplays, 4);
			switcherControl.tableLayoutPanelMain.Controls.Add(buttonUpdateDisplays, 5, 2);
			switcherControl.tableLayoutPanelMain.SetColumnSpan(buttonUpdateDisplays, 2);
			switcherControl.tableLayoutPanelMain.Controls.Add(labelSound, 0, 10);
			switcherControl.tableLayoutPanelMain.Controls.Add(gallerySounds, 1, 10);
			switcherControl.tableLayoutPanelMain.SetColumnSpan(gallerySounds, 4);
			switcherControl.tableLayoutPanelMain.Controls.Add(buttonUpdateSounds, 5, 10);
			switcherControl.tableLayoutPanelMain.SetColumnSpan(buttonUpdateSounds, 2);

			// Resumes layout and ends initialization, mirroring the suspend and BeginInit calls at
			// the top of the method.
			tableLayoutPanelMain.ResumeLayout(false);
			tableLayoutPanelMain.PerformLayout();
			((System.ComponentModel.ISupportInitialize)galleryDisplays.Popup).EndInit();
			((System.ComponentModel.ISupportInitialize)galleryDisplays).EndInit();
			((System.ComponentModel.ISupportInitialize)gallerySounds.Popup).EndInit();
			((System.ComponentModel.ISupportInitialize)gallerySounds).EndInit();
			ResumeLayout(false);
			}
		#endregion
		#region // Destroy()
		/// <summary>
		/// The base cleanup runs first. The selections are then cleared before both lists are
		/// cleaned up, so neither gallery still holds a selected item from a list being cleaned.
		/// </summary>
		public override void Destroy()
			{
			base.Destroy();
			galleryDisplays.SelectedItem = null;
			gallerySounds.SelectedItem = null;
			displaysSource?.CleanUp(true);
			soundsSource?.CleanUp(true);
			}
		#endregion
		#region // InitControls()
		/// <summary>
		/// When switcherControl exists, Pars must be a PresenterParametersFileList1, or the cast
		/// throws InvalidCastException. Its audio and picture flags decide which parts of the
		/// switcher are enabled. Link runs last, after both switchers are set up.
		/// </summary>
		public override void InitControls()
			{
			if (switcherControl != null)
				{
				switcherControl.Setup(PType, Pars, ((PresenterParametersFileList1)Pars).Flags.AudioEnabled(), ((PresenterParametersFileList1)Pars).Flags.PictureEnabled());
				}
			if (switcherControlRest != null)
				{
				// The rest switcher uses the shared CommonPars with both parts enabled.
				switcherControlRest.Setup((BioFeedbackPresenterType)999, CommonPars, true, true);
				}
			Link();
			}
		#endregion
		#region // Link()
		/// <summary>
		/// Fills both galleries and preselects the stored choices. If Pars is not
		/// PresenterParametersScreenFader, it returns before touching the lists and before setting
		/// any DataSource, so both galleries stay unbound. Each call clears the lists first, so
		/// calling it again does not duplicate entries.
		/// </summary>
		private void Link()
			{
			PresenterParametersScreenFader Pars = this.Pars as PresenterParametersScreenFader;
			if (Pars == null)
				{
				return;
				}

			displaysSource.Clear();
			soundsSource.Clear();

			var pres = this.faderPresenter.ScreenItems;
			foreach (var screen in pres)
				{
				displaysSource.Add(new GalleryValue<string>(screen.Id, screen.Name));
				}
			// An empty DisplayId, which SaveParameters writes when nothing was selected, falls
			// back to the primary screen's DeviceName. That fallback finds a match only if
			// ScreenItems ids use the same form as Screen.DeviceName.
			string displayID = Pars.DisplayId;
			if (string.IsNullOrEmpty(displayID))
				{
			// Устройство из формуляра не задано
			var primaryScreen = Screen.PrimaryScreen;
					// сделаем устройство по умолчанию первичным
					displayID = primaryScreen.DeviceName;
				}
			// The selection is the item whose Value equals displayID, otherwise the first item,
			// otherwise null if there are no screens. For example, if the stored id names a screen
			// that is no longer listed and three screens remain, the first of the three is
			// selected.
			var cpres = displaysSource.FirstOrDefault(d => d.Value == displayID) ?? displaysSource.FirstOrDefault();
			galleryDisplays.DataSource = displaysSource;
			galleryDisplays.SelectedItem = cpres;


			// Each mixer item keeps its raw name as Value. Only the "%SYSTEMSOUNDS" entry gets
			// localized display text.
			var pres1 = faderPresenter.MixerItems;
			foreach (AudioMixerItem item in pres1)
				{
				string name = item.Name;
				if (name == "%SYSTEMSOUNDS")
				    {
				    name = Strings.Biofeedback_SettingsDlg_SystemSounds;
				    }
				soundsSource.Add(new GalleryValue<string>(item.Name, name));
				}
			var mixerID = Pars.AudioId;
			// The same rule applies as for displays, but with no primary-device fallback. An empty
			// or unknown AudioId selects the first mixer, or null when the list is empty.
			var cpres1 = soundsSource.FirstOrDefault(m => m.Value == mixerID) ?? soundsSource.FirstOrDefault();
			gallerySounds.DataSource = soundsSource;
			gallerySounds.SelectedItem = cpres1;
			}
		#endregion

		#region // Localize()
		/// <summary>
		/// Base localization runs first, then this dialog's own texts replace the placeholders set
		/// in CreateControls. Both Update buttons share one caption string but have separate
		/// tooltips.
		/// </summary>
		protected override void Localize()
			{
			base.Localize();
			//Название Display
			labelDisplayName.Text = Strings.Biofeedback_SettingsDlg_labelDisplayName;
			galleryDisplays.ScreenTip.Text = Strings.Biofeedback_SettingsDlg_galleryDisplays_Tip;
			buttonUpdateDisplays.Text = Strings.Biofeedback_SettingsDlg_buttonUpdate;
			buttonUpdateDisplays.ScreenTip.Text = Strings.Biofeedback_SettingsDlg_buttonUpdateDisplays_Tip;

			labelSound.Text = Strings.Biofeedback_SettingsDlg_labelSoundName;
			gallerySounds.ScreenTip.Text = Strings.Biofeedback_SettingsDlg_gallerySounds_Tip;
			buttonUpdateSounds.Text = Strings.Biofeedback_SettingsDlg_buttonUpdate;
			buttonUpdateSounds.ScreenTip.Text = Strings.Biofeedback_SettingsDlg_buttonUpdateSounds_Tip;
			}
		#endregion
		#region ResizeControls()
		/// <summary>
		/// The base sizing runs first, then the label and gallery widths are adjusted. The item
		/// height is raised from the 12 set in CreateControls to 24.
		/// </summary>
		protected override void ResizeControls()
			{
			base.ResizeControls();

			SizingAndSpacing.SetLabelWidth(labelDisplayName, true);
			SizingAndSpacing.SetLabelWidth(labelSound, true);
			SizingAndSpacing.SetTextDropDownGalleryWidth(galleryDisplays, true, false);
			SizingAndSpacing.SetTextDropDownGalleryWidth(gallerySounds, true, false);
			galleryDisplays.ItemHeight = 24;
			gallerySounds.ItemHeight = 24;

			}
		#endregion

		/// <summary>
		/// The list is cleared before UpdateScreenslist, then refilled from the refreshed
		/// ScreenItems. It does not set DataSource, so it relies on the binding made in Link.
		/// </summary>
		private void buttonUpdateDisplays_Click(object sender, EventArgs e)
		{
			displaysSource.Clear();

			faderPresenter.UpdateScreenslist();

			var pres = faderPresenter.ScreenItems;
			foreach (var screen in pres)
			{
				displaysSource.Add(new GalleryValue<string>(screen.Id, screen.Name));
			}
			// After a refresh the first screen is always selected, not the previous choice or the
			// stored DisplayId. With no screens the selection becomes null, and SaveParameters
			// then stores an empty DisplayId.
			GalleryValue<string> cpres = displaysSource.FirstOrDefault();
			galleryDisplays.SelectedItem = cpres;
		}

		/// <summary>
		/// Mirrors the display refresh for mixers, again relying on the DataSource set in Link.
		/// </summary>
		private void buttonUpdateSounds_Click(object sender, EventArgs e)
		{
			soundsSource.Clear();

			faderPresenter.UpdateMixersList();

			var pres = faderPresenter.MixerItems;
			foreach (AudioMixerItem item in pres)
			{
				// The value and the display name are kept separate, so only the shown text of
				// "%SYSTEMSOUNDS" is localized and the stored id stays the raw name.
				string value = item.Name;
				string name = item.Name;
				if (name == "%SYSTEMSOUNDS")
				{
					name = Strings.Biofeedback_SettingsDlg_SystemSounds;
				}
				soundsSource.Add(new GalleryValue<string>(value, name));
			}
			// As with displays, the first mixer is selected after a refresh, or null if
			// UpdateMixersList produced no items.
			GalleryValue<string> cpres = soundsSource.FirstOrDefault();
			gallerySounds.SelectedItem = cpres;
		}

		#region // SaveParameters()
		/// <summary>
		/// Returns false without writing anything when Pars is not PresenterParametersScreenFader.
		/// Otherwise it always returns true and writes both ids. A missing selection is stored as
		/// an empty string, which Link later turns into the primary screen for displays and the
		/// first mixer for sounds.
		/// </summary>
		protected override bool SaveParameters()
			{
			PresenterParametersScreenFader Pars = this.Pars as PresenterParametersScreenFader;
			if (Pars == null)
				{
				return false;
				}

			// Only the gallery item's Value (the mixer name) is stored, never its possibly
			// localized display text.
			string mixerID = "";
			GalleryValue<string> cpres1 = gallerySounds.SelectedItem as GalleryValue<string>;
			if (cpres1 != null)
				{
				mixerID = cpres1.Value;
				}
			Pars.AudioId = mixerID;

			string displayID = "";
			// The display id is the ScreenItems Id of the selected entry, the same value Link
			// matches against when the dialog is reopened.
			GalleryValue<string> cpres = galleryDisplays.SelectedItem as GalleryValue<string>;
			if (cpres != null)
				{
				displayID = cpres.Value;
				}
			Pars.DisplayId = displayID;
			return true;
			}
		#endregion

		#region // Dispose(), InitializeComponent()

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
			{
			}
		#endregion
		}
	}
