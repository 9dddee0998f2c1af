/*
 * Builds and drives a settings panel where the user picks a picture source and an audio source, an
 * effect for each, and a fade or volume factor, and it writes each choice into an
 * IFilePlayListSupported2 parameter object. Setup must run first: it stores the presenter type and
 * parameters, creates only the drop-down galleries whose flags are set, fixes visibility and tab
 * order, and then calls UpdateControls to fill and sync every enabled area. Each source area
 * refreshes in the same order: fill the gallery's binding list, select the item that matches the
 * active playlist, then enable, fill or validate the dependent text box, button and error label.
 * Gallery, slider, check box, toggle and text box handlers write back into the parameters and
 * rerun the matching refresh. All refreshes share the UpdatingControls flag, which the handlers
 * check so the change events raised by a refresh do not feed back into the parameters.
 */
using Elegant.Ui;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Ralvidor.CommonData;
using Ralvidor.CommonData.GallerySupport;
using PlayList = Ralvidor.CommonData.PlayList;
using Ralvidor.EEG9.Dialogs.PlayList;
using Ralvidor.EEG9.Properties;
using Ralvidor.Media.Player;
using Ralvidor.Parameters;

namespace Ralvidor.EEG9.Controls
{
	public partial class PresenterMediaSwitcherControl : UserControl
	{
		/// <summary>
		/// Its int values are stored as gallery item values and as AudioEffectID.
		/// OnGalleryAudioEffect_SelectedItemChanged maps None, Pause and VolumeFade to their own
		/// AudioControlMode and every other member to Distort. UpdateAudioEffectSelection maps back
		/// by the numbers 0, 1 and 2, so those three members must keep their positions at the top.
		/// </summary>
		public enum AudioEffectType : int
		{
			None,
			Pause,
			VolumeFade,
			Noise,
			Tones,
			Static,
			Filter,
			Distort,
			Alien,
			Bass,
			Difference,
			Test
		}

		/// <summary>
		/// Value carried by each item of the picture and audio mode galleries. Library playlist
		/// entries share one mode and differ only by LibraryItemFileName, so the pair of fields is
		/// what tells two library entries apart when an item is matched.
		/// </summary>
		private struct PlayModeSelect
		{
			public PresenterPlayListCustomizationMode Mode;
			public string LibraryItemFileName;

			/// <summary>
			/// Used for library playlist entries, which need the list's file name to be found again
			/// by UpdatePictureSelection or UpdateAudioSelection.
			/// </summary>
			public PlayModeSelect(PresenterPlayListCustomizationMode Mode, string LibraryItemFileName) : this()
			{
				this.Mode = Mode;
				this.LibraryItemFileName = LibraryItemFileName;
			}

			/// <summary>
			/// Used for the fixed entries. The file name stays null, so matching compares null with
			/// the null lower-cased name of a non-library selection.
			/// </summary>
			public PlayModeSelect(PresenterPlayListCustomizationMode Mode) : this()
			{
				this.Mode = Mode;
				this.LibraryItemFileName = null;
			}
		}

		#region Private Members
		/// <summary>
		/// Each gallery is created in CreateGalleries only when its flag is set and otherwise stays
		/// null, which is why every use below checks for null first.
		/// </summary>
		private ImageDropDownGallery galleryPictureMode;
		private ImageDropDownGallery galleryAudioMode;
		private ImageDropDownGallery galleryPictureEffect;
		private ImageDropDownGallery galleryAudioEffect;

		/// <summary>
		/// The binding lists are the gallery data sources and are refilled through Populate on each
		/// refresh. PlayModeSelect items serve the two mode galleries and plain int items serve the
		/// two effect galleries.
		/// </summary>
		private BindingList<GalleryValue<PlayModeSelect>> audioModesSource = new BindingList<GalleryValue<PlayModeSelect>>() { AllowEdit = true, AllowNew = true, AllowRemove = true };
		private BindingList<GalleryValue<PlayModeSelect>> pictureModesSource = new BindingList<GalleryValue<PlayModeSelect>>() { AllowEdit = true, AllowNew = true, AllowRemove = true };
		private BindingList<GalleryValue<int>> pictureEffectSource = new BindingList<GalleryValue<int>>() { AllowEdit = true, AllowNew = true, AllowRemove = true };
		private BindingList<GalleryValue<int>> audioEffectSource = new BindingList<GalleryValue<int>>() { AllowEdit = true, AllowNew = true, AllowRemove = true };

		/// <summary>
		/// The playlist dialog is created on the first edit and kept for later edits. The picture
		/// path passes false and the audio path passes true, so whichever edit runs first decides
		/// the constructor argument for every later edit.
		/// </summary>
		private PlayListDlgEx dlg = null;

		/// <summary>
		/// Read only in PopulatePictureSelection, where BFPT_GAME_SHOOT switches the text of the
		/// picture-off entry.
		/// </summary>
		public BioFeedbackPresenterType MasterPType;

		/// <summary>
		/// Set by Setup and replaced by UpdateControls. Most members dereference it without a
		/// check, so no handler or refresh may run before Setup.
		/// </summary>
		private IFilePlayListSupported2 Pars;
		private BioFeedbackPresenterType PresenterType;
		#endregion
		#region Constructor
		public PresenterMediaSwitcherControl()
		{
			//
			// Required for Windows Forms Designer support
			//
			InitializeComponent();

			// The control sizes itself to its content. The skin's panel colour replaces the
			// designer colour, and the table is made transparent so that colour shows through it.
			this.AutoSize = true;
			this.BackColor = Skin.GetPanelBackColor();
			this.tableLayoutPanelMain.BackColor = Color.Transparent;
		}
		#endregion
		#region Create/Destroy
		/// <summary>
		/// Creates one gallery for each enabled flag, configures it with layout suspended and
		/// inside BeginInit/EndInit, places it in the table and hooks its selection event. The
		/// finally block resumes layout and ends initialization even when a property assignment
		/// throws.
		/// </summary>
		private void CreateGalleries()
		{
			if (Pars.Flags.PictureSelectEnabled())
			{
				this.galleryPictureMode = new ImageDropDownGallery();
			}
			if (Pars.Flags.PictureEffectEnabled())
			{
				this.galleryPictureEffect = new ImageDropDownGallery();
			}
			if (Pars.Flags.AudioSelectEnabled())
			{
				this.galleryAudioMode = new ImageDropDownGallery();
			}
			if (Pars.Flags.AudioEffectEnabled())
			{
				this.galleryAudioEffect = new ImageDropDownGallery();
			}

			// Layout of the table and of this control stays suspended until every gallery is
			// configured and placed, so the table lays out once instead of once per property.
			try
			{
				tableLayoutPanelMain.SuspendLayout();
				if (galleryPictureMode != null)
				{
					((ISupportInitialize)galleryPictureMode).BeginInit();
					((ISupportInitialize)galleryPictureMode.Popup).BeginInit();
				}
				if (galleryPictureEffect != null)
				{
					((ISupportInitialize)galleryPictureEffect).BeginInit();
					((ISupportInitialize)galleryPictureEffect.Popup).BeginInit();
				}
				if (galleryAudioMode != null)
				{
					((ISupportInitialize)galleryAudioMode).BeginInit();
					((ISupportInitialize)galleryAudioMode.Popup).BeginInit();
				}
				if (galleryAudioEffect != null)
				{
					((ISupportInitialize)galleryAudioEffect).BeginInit();
					((ISupportInitialize)galleryAudioEffect.Popup).BeginInit();
				}
				SuspendLayout();

				if (galleryPictureMode != null)
				{
					galleryPictureMode.AutoEllipsis = true;
					galleryPictureMode.AutoScrollMinSize = new Size(0, 0);
					galleryPictureMode.DefaultPreferedSizeMode = true;
					galleryPictureMode.DisableInactiveTextStyle = false;
					galleryPictureMode.DrawHeaderFromSelected = true;
					galleryPictureMode.DrawItemInfoInHeader = true;
					galleryPictureMode.ExpandButtonVisible = false;
					galleryPictureMode.ExpandedLayout = false;
					galleryPictureMode.Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point, 204);
					galleryPictureMode.HeaderImage = null;
					galleryPictureMode.HeaderText = null;
					galleryPictureMode.Id = "99deac5a-f633-4e55-aa33-2841c5416f12";
					galleryPictureMode.ImageAlign = ContentAlignment.MiddleLeft;
					galleryPictureMode.ImageToTextSpace = 4;
					galleryPictureMode.InformativenessFixedLevel = "Elegant.Ui.GalleryInformativenessLevel:DropDownSmallImage";
					galleryPictureMode.InformativenessMaximumLevel = "Elegant.Ui.GalleryInformativenessLevel:DropDownSmallImage";
					galleryPictureMode.ItemCategoryFilterDropDownVisible = false;
					galleryPictureMode.ItemDrawMode = GalleryItemDrawMode.TextOnly;
					// This ItemHeight of 12 is overwritten with 24 when the gallery is bound
					// below; the later value is the one that takes effect.
					galleryPictureMode.ItemHeight = 12;
					// The item widths differ per gallery: 360 for the picture modes, 260 for the
					// audio modes, 460 for the picture effects and 160 for the audio effects.
					galleryPictureMode.ItemWidth = 360;
					galleryPictureMode.Dock = DockStyle.Top;
					galleryPictureMode.Location = new Point(28, 32);
					galleryPictureMode.Margin = new Padding(28, 0, 7, 0);
					galleryPictureMode.MaxInRibbonTextLength = 300;
					galleryPictureMode.Name = "galleryPictureMode";
					galleryPictureMode.Popup.KeepPopupsWithOffsetPlacementWithinPlacementArea = false;
					galleryPictureMode.Popup.PlacementMode = PopupPlacementMode.BestFitVertical;
					galleryPictureMode.Popup.RedirectKeyboardInputToChild = false;
					galleryPictureMode.Popup.Size = new Size(100, 100);
					galleryPictureMode.PopupMaximumItemsInRowCount = 1;
					galleryPictureMode.PopupMinimumItemsInRowCount = 1;
					galleryPictureMode.PopupResizeMode = GalleryPopupResizeMode.None;
					galleryPictureMode.ScaleBounds = false;
					galleryPictureMode.ScaleItemsBounds = true;
					galleryPictureMode.SelectedIsNullImage = null;
					galleryPictureMode.SelectedIsNullText = null;
					galleryPictureMode.Size = new Size(180, 24);
					galleryPictureMode.TabIndex = 1;
					galleryPictureMode.TextAlign = ContentAlignment.MiddleLeft;
					galleryPictureMode.TextImageRelation = TextImageRelation.ImageBeforeText;
					galleryPictureMode.UseMnemonic = false;
				}

				if (galleryAudioMode != null)
				{
					galleryAudioMode.AutoEllipsis = true;
					galleryAudioMode.AutoScrollMinSize = new Size(0, 0);
					galleryAudioMode.DefaultPreferedSizeMode = true;
					galleryAudioMode.DisableInactiveTextStyle = false;
					galleryAudioMode.DrawHeaderFromSelected = true;
					galleryAudioMode.DrawItemInfoInHeader = true;
					galleryAudioMode.ExpandButtonVisible = false;
					galleryAudioMode.ExpandedLayout = false;
					galleryAudioMode.Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point, 204);
					galleryAudioMode.HeaderImage = null;
					galleryAudioMode.HeaderText = null;
					galleryAudioMode.Id = "692b899c-929e-4c7a-a809-829208267723";
					galleryAudioMode.ImageAlign = ContentAlignment.MiddleLeft;
					galleryAudioMode.ImageToTextSpace = 4;
					galleryAudioMode.InformativenessFixedLevel = "Elegant.Ui.GalleryInformativenessLevel:DropDownSmallImage";
					galleryAudioMode.InformativenessMaximumLevel = "Elegant.Ui.GalleryInformativenessLevel:DropDownSmallImage";
					galleryAudioMode.ItemCategoryFilterDropDownVisible = false;
					galleryAudioMode.ItemDrawMode = GalleryItemDrawMode.TextOnly;
					galleryAudioMode.ItemHeight = 12;
					galleryAudioMode.ItemWidth = 260;
					galleryAudioMode.Location = new Point(28, 154);
					galleryAudioMode.Margin = new Padding(28, 0, 7, 0);
					galleryAudioMode.MaxInRibbonTextLength = 300;
					galleryAudioMode.Name = "galleryAudioMode";
					galleryAudioMode.Popup.KeepPopupsWithOffsetPlacementWithinPlacementArea = false;
					galleryAudioMode.Popup.PlacementMode = PopupPlacementMode.BestFitVertical;
					galleryAudioMode.Popup.RedirectKeyboardInputToChild = false;
					galleryAudioMode.Popup.Size = new Size(100, 100);
					galleryAudioMode.PopupMaximumItemsInRowCount = 1;
					galleryAudioMode.PopupMinimumItemsInRowCount = 1;
					galleryAudioMode.PopupResizeMode = GalleryPopupResizeMode.None;
					galleryAudioMode.ScaleBounds = false;
					galleryAudioMode.ScaleItemsBounds = true;
					galleryAudioMode.SelectedIsNullImage = null;
					galleryAudioMode.SelectedIsNullText = null;
					galleryAudioMode.Size = new Size(180, 24);
					galleryAudioMode.TabIndex = 7;
					galleryAudioMode.TextAlign = ContentAlignment.MiddleLeft;
					galleryAudioMode.TextImageRelation = TextImageRelation.ImageBeforeText;
					galleryAudioMode.UseMnemonic = false;
				}

				if (galleryPictureEffect != null)
				{
					galleryPictureEffect.AutoEllipsis = true;
					galleryPictureEffect.AutoScrollMinSize = new Size(0, 0);
					galleryPictureEffect.DefaultPreferedSizeMode = true;
					galleryPictureEffect.DisableInactiveTextStyle = false;
					galleryPictureEffect.DrawHeaderFromSelected = true;
					galleryPictureEffect.DrawItemInfoInHeader = true;
					galleryPictureEffect.ExpandButtonVisible = false;
					galleryPictureEffect.ExpandedLayout = false;
					galleryPictureEffect.Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point, 204);
					galleryPictureEffect.HeaderImage = null;
					galleryPictureEffect.HeaderText = null;
					galleryPictureEffect.Id = "f3ebad9c-64c6-49b3-b466-47cf73c80000";
					galleryPictureEffect.ImageAlign = ContentAlignment.MiddleLeft;
					galleryPictureEffect.ImageToTextSpace = 4;
					galleryPictureEffect.InformativenessFixedLevel = "Elegant.Ui.GalleryInformativenessLevel:DropDownSmallImage";
					galleryPictureEffect.InformativenessMaximumLevel = "Elegant.Ui.GalleryInformativenessLevel:DropDownSmallImage";
					galleryPictureEffect.ItemCategoryFilterDropDownVisible = false;
					galleryPictureEffect.ItemDrawMode = GalleryItemDrawMode.TextOnly;
					galleryPictureEffect.ItemHeight = 12;
					galleryPictureEffect.Dock = DockStyle.Top;
					galleryPictureEffect.ItemWidth = 460;
					galleryPictureEffect.Location = new Point(428, 91);
					galleryPictureEffect.MaxInRibbonTextLength = 300;
					galleryPictureEffect.Name = "galleryPictureEffect";
					galleryPictureEffect.Popup.KeepPopupsWithOffsetPlacementWithinPlacementArea = false;
					galleryPictureEffect.Popup.PlacementMode = PopupPlacementMode.BestFitVertical;
					galleryPictureEffect.Popup.RedirectKeyboardInputToChild = false;
					galleryPictureEffect.Popup.Size = new Size(100, 100);
					galleryPictureEffect.PopupMaximumItemsInRowCount = 1;
					galleryPictureEffect.PopupMinimumItemsInRowCount = 1;
					galleryPictureEffect.PopupResizeMode = GalleryPopupResizeMode.None;
					galleryPictureEffect.ScaleBounds = false;
					galleryPictureEffect.ScaleItemsBounds = true;
					galleryPictureEffect.SelectedIsNullImage = null;
					galleryPictureEffect.SelectedIsNullText = null;
					galleryPictureEffect.Size = new Size(200, 24);
					galleryPictureEffect.TabIndex = 2;
					galleryPictureEffect.TextAlign = ContentAlignment.MiddleLeft;
					galleryPictureEffect.TextImageRelation = TextImageRelation.ImageBeforeText;
					galleryPictureEffect.UseMnemonic = false;
				}

				if (galleryAudioEffect != null)
				{
					galleryAudioEffect.AutoEllipsis = true;
					galleryAudioEffect.AutoScrollMinSize = new Size(0, 0);
					galleryAudioEffect.DefaultPreferedSizeMode = true;
					galleryAudioEffect.DisableInactiveTextStyle = false;
					galleryAudioEffect.DrawHeaderFromSelected = true;
					galleryAudioEffect.DrawItemInfoInHeader = true;
					galleryAudioEffect.ExpandButtonVisible = false;
					galleryAudioEffect.ExpandedLayout = false;
					galleryAudioEffect.Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point, 204);
					galleryAudioEffect.HeaderImage = null;
					galleryAudioEffect.HeaderText = null;
					galleryAudioEffect.Id = "f3eb6d9c-64c6-49b3-b366-47cf73c81000";
					galleryAudioEffect.ImageAlign = ContentAlignment.MiddleLeft;
					galleryAudioEffect.ImageToTextSpace = 4;
					galleryAudioEffect.InformativenessFixedLevel = "Elegant.Ui.GalleryInformativenessLevel:DropDownSmallImage";
					galleryAudioEffect.InformativenessMaximumLevel = "Elegant.Ui.GalleryInformativenessLevel:DropDownSmallImage";
					galleryAudioEffect.ItemCategoryFilterDropDownVisible = false;
					galleryAudioEffect.ItemDrawMode = GalleryItemDrawMode.TextOnly;
					galleryAudioEffect.ItemHeight = 12;
					galleryAudioEffect.Dock = DockStyle.Top;
					galleryAudioEffect.ItemWidth = 160;
					galleryAudioEffect.Location = new Point(428, 91);
					galleryAudioEffect.MaxInRibbonTextLength = 160;
					galleryAudioEffect.Name = "galleryAudioEffect";
					galleryAudioEffect.Popup.KeepPopupsWithOffsetPlacementWithinPlacementArea = false;
					galleryAudioEffect.Popup.PlacementMode = PopupPlacementMode.BestFitVertical;
					galleryAudioEffect.Popup.RedirectKeyboardInputToChild = false;
					galleryAudioEffect.Popup.Size = new Size(100, 100);
					galleryAudioEffect.PopupMaximumItemsInRowCount = 1;
					galleryAudioEffect.PopupMinimumItemsInRowCount = 1;
					galleryAudioEffect.PopupResizeMode = GalleryPopupResizeMode.None;
					galleryAudioEffect.ScaleBounds = false;
					galleryAudioEffect.ScaleItemsBounds = true;
					galleryAudioEffect.SelectedIsNullImage = null;
					galleryAudioEffect.SelectedIsNullText = null;
					galleryAudioEffect.Size = new Size(180, 24);
					galleryAudioEffect.TabIndex = 8;
					galleryAudioEffect.TextAlign = ContentAlignment.MiddleLeft;
					galleryAudioEffect.TextImageRelation = TextImageRelation.ImageBeforeText;
					galleryAudioEffect.UseMnemonic = false;
				}

				// Binding, placement and event hookup come last. The handlers are attached only
				// after every property is set, so none of the assignments above can reach them.
				if (galleryPictureMode != null)
				{
					galleryPictureMode.DataSource = pictureModesSource;
					galleryPictureMode.ItemHeight = 24;
					// The picture mode gallery goes into column 0, row 2, beside the picture text
					// box in column 1 of the same row.
					this.tableLayoutPanelMain.Controls.Add(this.galleryPictureMode, 0, 2);
					galleryPictureMode.SelectedItemChanged += new EventHandler<GallerySelectedItemChangedEventArgs>(this.OnGalleryPictureMode_SelectedItemChanged);
				}
				if (galleryAudioMode != null)
				{
					galleryAudioMode.DataSource = audioModesSource;
					galleryAudioMode.ItemHeight = 24;
					// The audio mode gallery goes into column 0, row 10, matching the audio text
					// box row.
					this.tableLayoutPanelMain.Controls.Add(this.galleryAudioMode, 0, 10);
					galleryAudioMode.SelectedItemChanged += new EventHandler<GallerySelectedItemChangedEventArgs>(this.OnGalleryAudioMode_SelectedItemChanged);
				}
				if (galleryPictureEffect != null)
				{
					galleryPictureEffect.DataSource = pictureEffectSource;
					galleryPictureEffect.ItemHeight = 24;
					// The effect galleries sit in column 1 of rows 4 and 12, next to the effect
					// labels in column 0, and span four columns like the sliders under them.
					galleryPictureEffect.Margin = new Padding(0, 7, 7, 0);
					this.tableLayoutPanelMain.Controls.Add(this.galleryPictureEffect, 1, 4);
					this.tableLayoutPanelMain.SetColumnSpan(galleryPictureEffect, 4);
					galleryPictureEffect.SelectedItemChanged += new EventHandler<GallerySelectedItemChangedEventArgs>(this.OnGalleryPictureEffect_SelectedItemChanged);
				}
				if (galleryAudioEffect != null)
				{
					galleryAudioEffect.DataSource = audioEffectSource;
					galleryAudioEffect.ItemHeight = 24;
					galleryAudioEffect.Margin = new Padding(0, 7, 7, 0);
					this.tableLayoutPanelMain.Controls.Add(this.galleryAudioEffect, 1, 12);
					this.tableLayoutPanelMain.SetColumnSpan(galleryAudioEffect, 4);
					galleryAudioEffect.SelectedItemChanged += new EventHandler<GallerySelectedItemChangedEventArgs>(this.OnGalleryAudioEffect_SelectedItemChanged);
				}
			}
			finally
			{
				// Table layout resumes first. EndInit then runs on each popup before its gallery,
				// the reverse of the BeginInit order, and this control's own layout resumes last.
				tableLayoutPanelMain.ResumeLayout(false);
				tableLayoutPanelMain.PerformLayout();
				if (galleryPictureMode != null)
				{
					((ISupportInitialize)galleryPictureMode.Popup).EndInit();
					((ISupportInitialize)galleryPictureMode).EndInit();
				}
				if (galleryPictureEffect != null)
				{
					((ISupportInitialize)galleryPictureEffect.Popup).EndInit();
					((ISupportInitialize)galleryPictureEffect).EndInit();
				}
				if (galleryAudioMode != null)
				{
					((ISupportInitialize)galleryAudioMode.Popup).EndInit();
					((ISupportInitialize)galleryAudioMode).EndInit();
				}
				if (galleryAudioEffect != null)
				{
					((ISupportInitialize)galleryAudioEffect.Popup).EndInit();
					((ISupportInitialize)galleryAudioEffect).EndInit();
				}
				ResumeLayout(false);
				PerformLayout();
			}
		}

		/// <summary>
		/// Public hook for the host to resize labels and check boxes to their current text. It runs
		/// after Localize changes the strings. Both individual toggle buttons get a scaled minimum
		/// width of 180 pixels.
		/// </summary>
		public void ResizeControls()
		{
			SizingAndSpacing.SetLabelWidth(labelPictureFactor, true);
			SizingAndSpacing.SetLabelWidth(labelPictureFactorFrom, true);
			SizingAndSpacing.SetLabelWidth(labelPictureFactorTo, true);
			SizingAndSpacing.SetLabelWidth(labelErrorPicture, true);

			SizingAndSpacing.SetLabelWidth(labelAudioFactor, true);
			SizingAndSpacing.SetLabelWidth(labelAudioFactorFrom, true);
			SizingAndSpacing.SetLabelWidth(labelAudioFactorTo, true);
			SizingAndSpacing.SetLabelWidth(labelErrorAudio, true);

			SizingAndSpacing.SetCheckBoxWidth(this.checkBoxShowBanner);
			SizingAndSpacing.SetCheckBoxWidth(this.checkBoxShowFactorGauge);

			// Minumum size of individual switcher buttons
			this.buttonIndAudio.Width = SizingAndSpacing.ScaledPixels(180);
			this.buttonIndPicture.Width = SizingAndSpacing.ScaledPixels(180);
		}

		/// <summary>
		/// Matches the control height to the table's height. It is called after a mode change
		/// because the error labels appear or disappear and change the table's height.
		/// </summary>
		public void UpdateLayout()
		{
			this.Height = this.tableLayoutPanelMain.Height;
		}

		/// <summary>
		/// Wired to the table's Resize event in InitializeComponent, so this control's size follows
		/// the auto-sized table.
		/// </summary>
		private void tableLayoutPanelSettings_Resize(object sender, EventArgs e)
		{
			this.Size = this.tableLayoutPanelMain.Size;
		}

		private void DestroyControls()
		{
		}
		#endregion
		#region Access
		/// <summary>
		/// Picks the list that gallery choices and file edits apply to. It returns the secondary
		/// list only for the media switcher presenter and only while that list exists and is
		/// Active; otherwise it returns the primary list. Toggling Active therefore redirects every
		/// later edit.
		/// </summary>
		private FilePlayListParameters ActivePicturePlayList
		{
			get
			{
				if (IndividualSwitcherAvailable)
				{
					if (Pars.SecondaryPicturePlayList != null && Pars.SecondaryPicturePlayList.Active)
					{
						return Pars.SecondaryPicturePlayList;
					}
				}
				return Pars.PicturePlayList;
			}
		}
		/// <summary>
		/// Same choice for audio: the secondary audio list when the switcher presenter has it
		/// Active, otherwise the primary AudioPlayList.
		/// </summary>
		private FilePlayListParameters ActiveAudioPlayList
		{
			get
			{
				if (IndividualSwitcherAvailable)
				{
					if (Pars.SecondaryAudioPlayList != null && Pars.SecondaryAudioPlayList.Active)
					{
						return Pars.SecondaryAudioPlayList;
					}
				}
				return Pars.AudioPlayList;
			}
		}

		/// <summary>
		/// The individual toggle buttons and the secondary lists take part only for the media
		/// switcher presenter.
		/// </summary>
		private bool IndividualSwitcherAvailable => (PresenterType == BioFeedbackPresenterType.BFPT_MEDIA_SWITCHER);
		#endregion

		/// <summary>
		/// True when Setup decides to show the banner or factor gauge option, so the host can read
		/// whether the options row holds anything.
		/// </summary>
		public bool OptionsVisible { get; private set; }

		#region Inhibit update recursion
		/// <summary>
		/// Guard against feedback loops. Each refresh sets it before changing control values and
		/// clears it in a finally block, and each handler returns at once while it is true.
		/// </summary>
		private bool UpdatingControls = false;

		#endregion
		/// <summary>
		/// Entry point that must run once before anything else. ShowImage needs pictures enabled on
		/// the switcher presenter, and ShowGame needs test mode on a game shoot or media transition
		/// presenter. For example, BFPT_GAME_SHOOT in test mode gives ShowGame true, so the gauge
		/// check box appears, the banner check box stays hidden and OptionsVisible is true.
		/// </summary>
		public void Setup(BioFeedbackPresenterType PresenterType, IFilePlayListSupported2 Pars, bool AudioEnabled, bool PictureEnabled)
		{
			this.PresenterType = PresenterType;
			this.Pars = Pars;
			bool ShowImage = PictureEnabled && PresenterType == BioFeedbackPresenterType.BFPT_MEDIA_SWITCHER;
			bool ShowGame = Program.TestModeEnabled && (PresenterType == BioFeedbackPresenterType.BFPT_GAME_SHOOT ||PresenterType == BioFeedbackPresenterType.BFPT_MEDIA_TRANSITION);
			OptionsVisible = ShowImage || ShowGame;

			try
			{
				// Set before CreateGalleries and the visibility changes so that events raised
				// during construction are ignored.
				UpdatingControls = true;
				tableLayoutPanelMain.SuspendLayout();
				SuspendLayout();

				CreateGalleries();

				// Picture controls take tab stops 0 to 7 and audio controls 10 to 17, so Tab walks
				// the whole picture section before the audio section.
				buttonIndPicture.TabIndex = 0;
				if (galleryPictureMode != null)
				{
					galleryPictureMode.TabIndex = 1;
				}
				textBoxPicture.TabIndex = 4;
				buttonSelectPicture.TabIndex = 5;
				sliderPicture.TabIndex = 6;
				if (galleryPictureEffect != null)
				{
					galleryPictureEffect.TabIndex = 7;
				}
				buttonIndAudio.TabIndex = 10;
				if (galleryAudioMode != null)
				{
					galleryAudioMode.TabIndex = 11;
				}
				textBoxAudio.TabIndex = 14;
				buttonSelectAudio.TabIndex = 15;
				sliderAudio.TabIndex = 16;
				if (galleryAudioEffect != null)
				{
					galleryAudioEffect.TabIndex = 17;
				}
				//	Audio Choice
				separatorAudioSettings.Visible = AudioEnabled;

				// The mode gallery follows AudioEnabled, while the file text box and browse button
				// follow the audio select flag, so these two settings can differ.
				if (this.galleryAudioMode != null)
					galleryAudioMode.Visible = AudioEnabled;

				this.textBoxAudio.Visible = this.Pars.Flags.AudioSelectEnabled();
				this.buttonSelectAudio.Visible = this.Pars.Flags.AudioSelectEnabled();

				labelDummyAudio.Visible = AudioEnabled;
				// The spacer label keeps its table cell but shows blanks instead of its "100%"
				// text from InitializeComponent.
				labelDummyAudio.Text = "      ";

				if (this.galleryAudioEffect != null)
				{
					// The chained assignment gives the effect label and the effect gallery the
					// same visibility from the audio effect flag. Without a gallery the label is
					// hidden.
					this.labelAudioEffect.Visible = this.galleryAudioEffect.Visible = this.Pars.Flags.AudioEffectEnabled();
				}
				else
				{
					this.labelAudioEffect.Visible = false;
				}
				// The slider's visibility comes from the slider flag, and the factor label, the
				// minimum label and the value box then copy the slider's visibility.
				this.labelAudioFactorTo.Visible = this.sliderAudio.Visible = this.Pars.Flags.AudioSliderEnabled();
				this.labelAudioFactorFrom.Visible = this.labelAudioFactor.Visible = this.textBoxAudioFactorValue.Visible = this.sliderAudio.Visible;

				//	Picture Choice
				separatorPictureSettings.Visible = PictureEnabled;

				if (this.galleryPictureMode != null)
					galleryPictureMode.Visible = PictureEnabled;

				this.textBoxPicture.Visible = this.Pars.Flags.PictureSelectEnabled();
				this.buttonSelectPicture.Visible = this.Pars.Flags.PictureSelectEnabled();

				labelDummyPicture.Visible = PictureEnabled;
				labelDummyPicture.Text = "      ";

				//	Picture Options
				checkBoxShowBanner.Visible = ShowImage;
				checkBoxShowFactorGauge.Visible = ShowGame;
				this.flowLayoutPanelPictureOptions.Visible = ShowImage || ShowGame;

				// Row 7 holds the options flow panel. It auto-sizes when there are options;
				// otherwise it is fixed at 40 pixels, so the gap between the picture and audio
				// sections stays.
				if (OptionsVisible)
				{
					tableLayoutPanelMain.RowStyles[7].SizeType = SizeType.AutoSize;
				}
				else
				{
					tableLayoutPanelMain.RowStyles[7].SizeType = SizeType.Absolute;
					tableLayoutPanelMain.RowStyles[7].Height = 40;
				}

				if (this.galleryPictureEffect != null)
				{
					this.labelPictureEffect.Visible = this.Pars.Flags.PictureEffectEnabled();
				}
				else
				{
					this.labelPictureEffect.Visible = false;
				}
				this.labelPictureFactorTo.Visible = this.sliderPicture.Visible = this.Pars.Flags.PictureSliderEnabled();
				this.labelPictureFactorFrom.Visible = this.labelPictureFactor.Visible = this.textBoxPictureFactorValue.Visible = this.sliderPicture.Visible;

				// Both toggles need the switcher presenter and the matching media enabled. The
				// non-short-circuit & gives the same result as && for these bool operands.
				buttonIndAudio.Visible = IndividualSwitcherAvailable & AudioEnabled;
				buttonIndPicture.Visible = IndividualSwitcherAvailable & PictureEnabled;

				// Without the toggle buttons the separators widen to all seven columns and get a
				// right margin of 14, so they fill the space the buttons would use.
				if (!IndividualSwitcherAvailable)
				{
					this.tableLayoutPanelMain.SetColumnSpan(this.separatorPictureSettings, 7);
					this.tableLayoutPanelMain.SetColumnSpan(this.separatorAudioSettings, 7);

					separatorAudioSettings.Margin = new Padding(14, 0, 14, 7);
					separatorPictureSettings.Margin = new Padding(14, 0, 14, 7);
				}

				separatorAudioSettings.Dock = DockStyle.Top;
				separatorPictureSettings.Dock = DockStyle.Top;

				// Fills and syncs every enabled area while the flag from above is still set.
				UpdateControls(this.Pars);
			}
			finally
			{
				// The table resumes before this control so the control's layout uses the table's
				// final size. The flag is cleared last.
				tableLayoutPanelMain.ResumeLayout(true);
				ResumeLayout(true);
				PerformLayout();

				UpdatingControls = false;
			}
		}

		/// <summary>
		/// Public refresh that takes a new parameter object and reruns each area whose flag is set,
		/// audio before picture, then the check boxes and a layout pass. Galleries are not created
		/// here, so an area whose gallery was not built in Setup is skipped by its null check.
		/// </summary>
		public void UpdateControls(IFilePlayListSupported2 Pars)
		{
			this.Pars = Pars;

			if (Pars.Flags.AudioSelectEnabled())
			{
				SetupAudioSelection();
			}
			if (Pars.Flags.AudioSliderEnabled())
			{
				UpdateAudioSliderSettings();
			}
			if (Pars.Flags.AudioEffectEnabled())
			{
				SetupAudioEffectSelection();
			}

			if (Pars.Flags.PictureSelectEnabled())
			{
				SetupPictureSelection();
			}
			if (Pars.Flags.PictureSliderEnabled())
			{
				UpdatePictureSliderSettings();
			}
			if (Pars.Flags.PictureEffectEnabled())
			{
				SetupPictureEffectSelection();
			}
			UpdateButtons();
			this.PerformLayout();
		}

		/// <summary>
		/// Only game shoot and media transition presenters have a gauge setting. The check box is
		/// ticked when FactorGaugeMode is 1; any other value leaves it clear.
		/// </summary>
		private void UpdateButtons()
		{
			switch (this.PresenterType)
			{
				case BioFeedbackPresenterType.BFPT_GAME_SHOOT:
				case BioFeedbackPresenterType.BFPT_MEDIA_TRANSITION:
					PresenterParametersGame pars = this.Pars as PresenterParametersGame;
					if (pars != null)
					{
						checkBoxShowFactorGauge.Checked = pars.FactorGaugeMode == 1;
					}
					break;
			}
		}

		/// <summary>
		/// Passes each of the four gallery binding lists to CleanUp with true. The galleries and
		/// the playlist dialog are not touched here.
		/// </summary>
		public void Destroy()
		{
			pictureModesSource.CleanUp(true);
			audioModesSource.CleanUp(true);
			pictureEffectSource.CleanUp(true);
			audioEffectSource.CleanUp(true);
		}

		/// <summary>
		/// Applies localized texts by presenter type. The game shoot branch sets only the audio
		/// separator, so the picture separator keeps its earlier text. Galleries that do not exist
		/// yet are skipped, so calling this before Setup leaves their tips unset.
		/// </summary>
		public void Localize()
		{
			if (PresenterType == BioFeedbackPresenterType.BFPT_MEDIA_SWITCHER)
			{
				separatorPictureSettings.Text = Strings.Biofeedback_SettingsDlg_separatorPictureParameters;
				separatorAudioSettings.Text = Strings.Biofeedback_SettingsDlg_separatorSoundParameters;
			}
			else if (PresenterType == BioFeedbackPresenterType.BFPT_MEDIA_TRANSITION)
			{
				separatorPictureSettings.Text = Strings.Biofeedback_SettingsDlg_separatorVideoParameters;
				separatorAudioSettings.Text = Strings.Biofeedback_SettingsDlg_separatorSoundParameters;
			}
			else if (PresenterType == BioFeedbackPresenterType.BFPT_GAME_SHOOT)
			{
				separatorAudioSettings.Text = Strings.Biofeedback_SettingsDlg_separatorSoundParameters;
			}
			else if (PresenterType == BioFeedbackPresenterType.BFPT_STROOP)
			{
				separatorPictureSettings.Text = Strings.Biofeedback_SettingsDlg_separatorVideoParameters;
				separatorAudioSettings.Text = Strings.Biofeedback_SettingsDlg_separatorSoundParameters;
			}
			else
			{
				separatorPictureSettings.Text = Strings.Biofeedback_SettingsDlg_separatorPictureParameters;
				separatorAudioSettings.Text = Strings.Biofeedback_SettingsDlg_separatorSoundParameters;
			}

			// The picture mode tip talks about video for media transition and about a background
			// picture for every other type.
			if (galleryPictureMode != null)
			{
				if (PresenterType == BioFeedbackPresenterType.BFPT_MEDIA_TRANSITION)
				{
					galleryPictureMode.ScreenTip.Text = Strings.Biofeedback_SettingsDlg_galleryVideoMode_Tip;
				}
				else
				{
					galleryPictureMode.ScreenTip.Text = Strings.Biofeedback_SettingsDlg_galleryPictureBackgroundMode_Tip;
				}
			}

			// Training-type presenters get the audio train tip, the switcher gets the rest tip,
			// and all others get the background tip.
			if (galleryAudioMode != null)
			{
				if (PresenterType == BioFeedbackPresenterType.BFPT_BIOFEEDBACK ||
					PresenterType == BioFeedbackPresenterType.BFPT_AUTOGEN ||
					PresenterType == BioFeedbackPresenterType.BFPT_EXTFEEDBACK ||
					PresenterType == BioFeedbackPresenterType.BFPT_EXTFEEDBACK_LAB)
				{
					galleryAudioMode.ScreenTip.Text = Strings.Biofeedback_SettingsDlg_galleryAudioTrainMode_Tip;
				}
				else if (PresenterType == BioFeedbackPresenterType.BFPT_MEDIA_SWITCHER)
				{
					galleryAudioMode.ScreenTip.Text = Strings.Biofeedback_SettingsDlg_galleryAudioRestMode_Tip;
				}
				else
				{
					galleryAudioMode.ScreenTip.Text = Strings.Biofeedback_SettingsDlg_galleryAudioBackgroundMode_Tip;
				}
			}

			if (galleryPictureEffect != null)
			{
				galleryPictureEffect.ScreenTip.Text = Strings.Biofeedback_SettingsDlg_DistortionType_Tip;
			}

			if (labelPictureEffect != null)
			{
				labelPictureEffect.Text =  Strings.Biofeedback_SettingsDlg_DistortionType_Text;
				labelPictureEffect.ScreenTip.Text = Strings.Biofeedback_SettingsDlg_DistortionType_Tip;
			}

			// The audio effect gallery and its label use fixed underscore-prefixed texts, not
			// Strings entries.
			if (galleryAudioEffect != null)
            {
                galleryAudioEffect.ScreenTip.Text = "_Effect";
            }

            if (labelAudioEffect != null)
            {
                labelAudioEffect.Text = "_Effect:";
                labelAudioEffect.ScreenTip.Text = Strings.Biofeedback_SettingsDlg_DistortionType_Tip;
            }

            // The audio slider texts are set for Fade mode here, which also enables the slider.
            // UpdateAudioEffectSelection later applies the mode actually stored in the parameters.
            UpdatePictureSliderStrings();
			UpdateAudioSliderStrings(AudioControlMode.Fade);

			textBoxPicture.ScreenTip.Text = Strings.Biofeedback_SettingsDlg_textFileEdit_Tip;
			textBoxAudio.ScreenTip.Text = Strings.Biofeedback_SettingsDlg_textFileEdit_Tip;

			// The individual rest texts are applied only for the switcher presenter, the only type
			// that shows the toggle buttons.
			if (this.PresenterType == BioFeedbackPresenterType.BFPT_MEDIA_SWITCHER)
			{
				buttonIndPicture.Text = Strings.Biofeedback_SettingsDlg_buttonIndividualRest_Text;
				buttonIndPicture.ScreenTip.Text = Strings.Biofeedback_SettingsDlg_buttonIndividualRest_Tip;
				buttonIndAudio.Text = Strings.Biofeedback_SettingsDlg_buttonIndividualRest_Text;
				buttonIndAudio.ScreenTip.Text = Strings.Biofeedback_SettingsDlg_buttonIndividualRest_Tip;
			}

			checkBoxShowFactorGauge.Text = "_Show Factor Gauge";
			checkBoxShowFactorGauge.ScreenTip.Text = "_Show Factor gauge in presenter screen";
			checkBoxShowBanner.Text = "_Show Banner";
			checkBoxShowBanner.ScreenTip.Text = "_Show Stage Banner in right bottom corner";
		}

		/// <summary>
		/// Media transition sliders control distortion and all other types control fade, so only
		/// the caption and tip set changes. The minimum and maximum labels are set even when the
		/// slider is null.
		/// </summary>
		private void UpdatePictureSliderStrings()
		{
			if (sliderPicture != null)
			{
				if (this.PresenterType == BioFeedbackPresenterType.BFPT_MEDIA_TRANSITION)
				{
					labelPictureFactor.Text = Strings.Biofeedback_SettingsDlg_DistortionFactor_Text;
					sliderPicture.KeyTip = sliderPicture.ScreenTip.Text = Strings.Biofeedback_SettingsDlg_DistortionFactor_Tip;
					sliderPicture.PreviousButtonScreenTipData.Text = Strings.Biofeedback_SettingsDlg_DistortionFactor_Dec_Tip;
					sliderPicture.NextButtonScreenTipData.Text = Strings.Biofeedback_SettingsDlg_DistortionFactor_Inc_Tip;
				}
				else
				{
					labelPictureFactor.Text = Strings.Biofeedback_SettingsDlg_VideoFadeFactor_Text;
					sliderPicture.KeyTip = sliderPicture.ScreenTip.Text = Strings.Biofeedback_SettingsDlg_VideoFadeFactor_Tip;
					sliderPicture.PreviousButtonScreenTipData.Text = Strings.Biofeedback_SettingsDlg_VideoFadeFactor_Dec_Tip;
					sliderPicture.NextButtonScreenTipData.Text = Strings.Biofeedback_SettingsDlg_VideoFadeFactor_Inc_Tip;
				}
			}
			labelPictureFactorFrom.Text = Strings.Biofeedback_SettingsDlg_FactorMin;
			labelPictureFactorTo.Text = Strings.Biofeedback_SettingsDlg_FactorMax;
		}

		/// <summary>
		/// Distort mode changes only the three labels and leaves the slider tips as they were;
		/// every other mode gets the sound fade texts. The slider and its labels are enabled except
		/// for Effect and None. For example, Pause maps to Effect and disables them, while Noise
		/// maps to Distort and enables them with the distortion labels.
		/// </summary>
		private void UpdateAudioSliderStrings(AudioControlMode mode)
		{
			if (sliderAudio != null)
			{
				if (mode == AudioControlMode.Distort)
				{
					labelAudioFactor.Text = "_Distortion Factor";
					labelAudioFactorFrom.Text = "_min";
					labelAudioFactorTo.Text = "_max";
				}
				else
				{
					labelAudioFactor.Text = Strings.Biofeedback_SettingsDlg_SoundFadeFactor_Text;
					labelAudioFactorFrom.Text = Strings.Biofeedback_SettingsDlg_FactorMin;
					labelAudioFactorTo.Text = Strings.Biofeedback_SettingsDlg_FactorMax;
					sliderAudio.KeyTip = sliderAudio.ScreenTip.Text = Strings.Biofeedback_SettingsDlg_SoundFadeFactor_Tip;
					sliderAudio.PreviousButtonScreenTipData.Text = Strings.Biofeedback_SettingsDlg_SoundFadeFactor_Dec_Tip;
					sliderAudio.NextButtonScreenTipData.Text = Strings.Biofeedback_SettingsDlg_SoundFadeFactor_Inc_Tip;
				}
				labelAudioFactorFrom.Enabled = labelAudioFactorTo.Enabled = labelAudioFactor.Enabled = textBoxAudioFactorValue.Enabled = sliderAudio.Enabled = (mode != AudioControlMode.Effect && mode != AudioControlMode.None);
			}
		}
		#region Picture
		/// <summary>
		/// Order matters: UpdatePictureSelection searches the list Populate has just filled, and
		/// UpdatePictureSelectionParameters reads the Mode that the selection step may have reset.
		/// </summary>
		private void SetupPictureSelection()
		{
			if (galleryPictureMode == null)
			{
				return;
			}
			PopulatePictureSelection();
			UpdatePictureSelection();
			UpdatePictureSelectionParameters();
		}

		/// <summary>
		/// Programmatic changes are ignored. The Library_Editing item acts as a command that opens
		/// the playlist dialog rather than a mode to store. On OK the dialog path has already
		/// rebuilt and reselected the gallery; otherwise the edit item is assigned back as the
		/// selection. Both branches return before the refresh below.
		/// </summary>
		private void OnGalleryPictureMode_SelectedItemChanged(object sender, GallerySelectedItemChangedEventArgs e)
		{
			if (UpdatingControls)
			{
				return;
			}
			object o = galleryPictureMode.SelectedItem;
			if (o == null)
			{
				return;
			}
			GalleryValue<PlayModeSelect> mode = o as GalleryValue<PlayModeSelect>;
			if (mode != null)
			{
				if (mode.Value.Mode == PresenterPlayListCustomizationMode.Library_Editing)
				{
					if (!EditPicturePlayList_(true))
					{
						galleryPictureMode.SelectedItem = mode;
					}
					return;
				}
				else
				{
					// Any other entry copies its mode and library file name into the active list,
					// either primary or secondary. The refresh that follows then enables and
					// validates the dependent controls.
					ActivePicturePlayList.Mode = mode.Value.Mode;
					ActivePicturePlayList.LibraryItemFileName = mode.Value.LibraryItemFileName;
				}
			}
			UpdatePictureSelectionParameters();
			UpdateLayout();
		}
		/// <summary>
		/// Lets the user pick picture or video files. More than one file becomes a new library
		/// playlist and switches the active list to it; a single file becomes the active list's
		/// custom file name, and its folder is remembered. The single-file branch leaves Mode as it
		/// is.
		/// </summary>
		private void BrowsePictureFile()
		{
			if (Pars.PicturePlayList == null)
			{
				return;
			}
			// List type, title and starting folder come from the primary PicturePlayList even when
			// the secondary list is active, while the result goes to ActivePicturePlayList.
			string Mask = FilePlayListParameters.GetSearchPattern(Pars.PicturePlayList.PlayListType);
			OpenFileDialog dlg = new OpenFileDialog
			{
				Filter = string.Format("{0} {1}|{2} (*.*)|*.*", CommonStrings.Common_AllSupportedFiles_Mask, FilePlayListParameters.GetFileFilter(Mask), CommonStrings.Common_AllFiles_Mask),
				FilterIndex = 1,
				Multiselect = true // true if more then one file
			};

			if (Pars.PicturePlayList.PlayListType == PlayList.PlayListType.PictureList)
			{
				dlg.Title = Strings.Biofeedback_SettingsDlg_PictureOpen_Title;
			}
			else if (Pars.PicturePlayList.PlayListType == PlayList.PlayListType.VideoList)
			{
				dlg.Title = Strings.Biofeedback_SettingsDlg_VideoOpen_Title;
			}
			dlg.InitialDirectory = Config.Data.PathPar.GetPlayListPath(Pars.PicturePlayList.PlayListType);
			if (dlg.ShowDialog() == DialogResult.OK)
			{
				if (dlg.FileNames != null && dlg.FileNames.Length > 1)
				{
					string DefaultName = Strings.PlaylistDlg_DefaultName;
					// Create builds a library playlist from the selected files under the default
					// name. The new list adds a gallery entry, so the whole gallery is repopulated
					// and then selected by its compact file name.
					PlayList.FilePlayList list = Program.PlayListList.Create(null, DefaultName, Pars.PicturePlayList.PlayListType, dlg.FileNames);
					if (list != null)
					{
						ActivePicturePlayList.Mode = PresenterPlayListCustomizationMode.PlayList_Library;
						ActivePicturePlayList.LibraryItemFileName = list.Parameters.CompactFileName;

						PopulatePictureSelection();
						UpdatePictureSelection();
						UpdatePictureSelectionParameters();
						return;
					}
				}
				else
				{
					ActivePicturePlayList.CustomFileName = dlg.FileName;
					Config.Data.PathPar.SetPlayListPath(Pars.PicturePlayList.PlayListType, CommonProc.ExtractPath(dlg.FileName, true));
					UpdatePictureSelectionParameters();
				}
			}
		}
		/// <summary>
		/// Opens the playlist dialog on the active list's CustomPlayList_, creating an empty one if
		/// needed and handing it to the library as InItem before Setup. It returns true only when
		/// the dialog closes with OK. AddNewEnabled is true from the gallery's edit entry and false
		/// from the edit button.
		/// </summary>
		private bool EditPicturePlayList_(bool AddNewEnabled)
		{
			if (dlg == null)
			{
				dlg = new PlayListDlgEx(false);
			}
			{
				if (ActivePicturePlayList.CustomPlayList_ == null)
				{
					ActivePicturePlayList.CustomPlayList_ = new PlayList.FilePlayList();
				}
				Program.PlayListList.InItem = ActivePicturePlayList.CustomPlayList_;
			}

			if (dlg.Setup(ActivePicturePlayList.CustomPlayList_.ListType, false, AddNewEnabled))
			{
				if (dlg.ShowDialog() == DialogResult.OK)
				{
					// With a resulting list the active list switches to that library entry;
					// without one it falls back to the fixed black picture.
					if (dlg.ResultPlayList != null)
					{
						ActivePicturePlayList.Mode = PresenterPlayListCustomizationMode.PlayList_Library;
						ActivePicturePlayList.LibraryItemFileName = dlg.ResultPlayList.Parameters.CompactFileName;
					}
					else
					{
						ActivePicturePlayList.Mode = (PresenterPlayListCustomizationMode.FixedFile | PresenterPlayListCustomizationMode.PictureBlack);
						ActivePicturePlayList.LibraryItemFileName = null;
					}
					// The dialog's library replaces the program-wide playlist library, and the
					// section is rebuilt so the gallery shows added, renamed or removed lists.
					Program.PlayListList = dlg.ResultLibrary;
					SetupPictureSelection();
					return true;
				}
			}
			return false;
		}
		/// <summary>
		/// The button edits the current list in library mode and browses for files in every other
		/// mode, matching the text UpdatePictureSelectionParameters gives it.
		/// </summary>
		private void buttonSelectPicture_Click(object sender, EventArgs e)
		{
			if (ActivePicturePlayList.Mode == PresenterPlayListCustomizationMode.PlayList_Library)
			{
				EditPicturePlayList_(false);
			}
			else
			{
				BrowsePictureFile();
			}
		}

		/// <summary>
		/// Text typed into the box is taken as the custom file name when focus leaves, and the
		/// refresh validates it and shows any error.
		/// </summary>
		private void textBoxPicture_Leave(object sender, EventArgs e)
		{
			ActivePicturePlayList.CustomFileName = this.textBoxPicture.Text;
			UpdatePictureSelectionParameters();
		}

		/// <summary>
		/// Fills the picture mode list in display order. Media transition offers only the custom
		/// video entry. Other types offer, in turn, an off entry, a test-mode colour entry, white,
		/// black and custom. Library lists of the picture list's type follow, and the edit entry is
		/// always last.
		/// </summary>
		private void PopulatePictureSelection()
		{
			try
			{
				UpdatingControls = true;
				pictureModesSource.Populate(()=> {
					if (PresenterType == BioFeedbackPresenterType.BFPT_MEDIA_TRANSITION)
					{
						AddPlayModeSelect(pictureModesSource, PresenterPlayListCustomizationMode.PictureFileCustom, Strings.Biofeedback_SettingsDlg_VideoFileCustom);
					}
					else
					{
						// The off entry requires the PictureCanBeOff flag and an Active secondary
						// list, so it appears only while the individual toggle is on.
						if ((Pars.Flags & PresenterSettingsFlags.PictureCanBeOff) > 0)
						{
							bool BothPictureAvailable = false;
							if (Pars.SecondaryPicturePlayList != null)
							{
								BothPictureAvailable = Pars.SecondaryPicturePlayList.Active;
							}
							if (BothPictureAvailable)
							{
								string PictureOffText = Strings.Biofeedback_SettingsDlg_PictureOff;
								// When the master presenter is a game shoot, the off entry is
								// labelled as showing the game instead.
								if (MasterPType == BioFeedbackPresenterType.BFPT_GAME_SHOOT)
								{
									PictureOffText = Strings.Biofeedback_SettingsDlg_PictureOfGame;
								}
								AddPlayModeSelect(pictureModesSource, PresenterPlayListCustomizationMode.NoData, PictureOffText);
							}
						}
						if (Program.TestModeEnabled)
						{
							AddPlayModeSelect(pictureModesSource, PresenterPlayListCustomizationMode.BackgroundSettJView1, "colorFF00FF (test)");
						}
						// Fixed entries combine FixedFile with a colour flag in one mode value, so
						// white and black stay separate items while both still pass the FixedFile
						// bit test.
						PresenterPlayListCustomizationMode FixedListMode = (PresenterPlayListCustomizationMode.FixedFile | PresenterPlayListCustomizationMode.PictureWhite);
						AddPlayModeSelect(pictureModesSource, FixedListMode, Strings.Biofeedback_SettingsDlg_PictureFile_White);

						FixedListMode = (PresenterPlayListCustomizationMode.FixedFile | PresenterPlayListCustomizationMode.PictureBlack);
						AddPlayModeSelect(pictureModesSource, FixedListMode, Strings.Biofeedback_SettingsDlg_PictureFile_Black);

						AddPlayModeSelect(pictureModesSource, PresenterPlayListCustomizationMode.PictureFileCustom, Strings.Biofeedback_SettingsDlg_PictureFile_Custom);
					}
					// Only library lists whose type matches the primary picture list are offered.
					// Their names are shown in square brackets.
					PlayList.PlayListType type = Pars.PicturePlayList.PlayListType;
					foreach (PlayList.FilePlayList list in Program.PlayListList)
					{
						if (list.ListType == type)
						{
							string ListText = string.Format("[{0}]", list.Parameters.Name);
							AddPlayModeSelect(pictureModesSource, PresenterPlayListCustomizationMode.PlayList_Library, ListText, list.Parameters.CompactFileName);
						}
					}

					AddPlayModeSelect(pictureModesSource, PresenterPlayListCustomizationMode.Library_Editing, Strings.Biofeedback_SettingsDlg_CustomListAdd);
				},true);
			}
			finally
			{
				UpdatingControls = false;
			}
		}
		/// <summary>
		/// Selects the item whose mode equals the active list's mode and whose file name matches it
		/// without regard to case. Non-library entries match because both names are null. Without a
		/// match the first item is selected and written back, so the parameters never hold a mode
		/// the gallery cannot show. For example, Mode NoData while the secondary is inactive has no
		/// off entry, so outside test mode white is chosen.
		/// </summary>
		private void UpdatePictureSelection()
		{
			try
			{
				UpdatingControls = true;
				string Name = null;
				if (ActivePicturePlayList.LibraryItemFileName != null)
				{
					Name = ActivePicturePlayList.LibraryItemFileName.ToLower();
				}
				var SelectItem = pictureModesSource.FirstOrDefault(m => m.Value.Mode == ActivePicturePlayList.Mode && m.Value.LibraryItemFileName?.ToLower() == Name);
				if (SelectItem == null && pictureModesSource.Count > 0)
				{
					SelectItem = pictureModesSource.FirstOrDefault();
					ActivePicturePlayList.Mode = SelectItem.Value.Mode;
					ActivePicturePlayList.LibraryItemFileName = SelectItem.Value.LibraryItemFileName;
				}
				galleryPictureMode.SelectedItem = SelectItem;
			}
			finally
			{
				UpdatingControls = false;
			}
		}
		/// <summary>
		/// Brings the dependent controls in line with the active list's mode. Modes with no file to
		/// type disable the text box and button; custom mode enables both and validates the file;
		/// library mode looks the list up by name. Modes not handled by any branch leave these
		/// controls as they were.
		/// </summary>
		private void UpdatePictureSelectionParameters()
		{
			if (!Pars.Flags.PictureSelectEnabled())
			{
				return;
			}
			try
			{
				UpdatingControls = true;
				bool BothPictureAvailable = false;
				if (Pars.SecondaryPicturePlayList != null)
				{
					BothPictureAvailable = Pars.SecondaryPicturePlayList.Active;
				}
				// The toggle shows whether the secondary list is Active, and the assignment
				// happens with the flag set so its PressedChanged handler ignores it.
				this.buttonIndPicture.Pressed = BothPictureAvailable;

				// Tests the bit, not equality, because fixed modes carry a colour flag as well.
				// For example, FixedFile|PictureBlack & FixedFile equals FixedFile, so it counts
				// as fixed.
				bool FixedPicture = ((ActivePicturePlayList.Mode & PresenterPlayListCustomizationMode.FixedFile) == PresenterPlayListCustomizationMode.FixedFile);

				if (FixedPicture)
				{
					textBoxPicture.Enabled = false;
					buttonSelectPicture.Enabled = false;
					textBoxPicture.Text = "";
					labelErrorPicture.Visible = false;
				}
				else if (ActivePicturePlayList.Mode == PresenterPlayListCustomizationMode.NoData)
				{
					textBoxPicture.Enabled = false;
					buttonSelectPicture.Enabled = false;
					textBoxPicture.Text = "";
					labelErrorPicture.Visible = false;
				}
				else if (ActivePicturePlayList.Mode == PresenterPlayListCustomizationMode.PlayList_DefaultList)
				{
					textBoxPicture.Enabled = false;
					buttonSelectPicture.Enabled = false;
					// The default file name shown depends on whether this is the switcher
					// presenter.
					textBoxPicture.Text = ActivePicturePlayList.GetDefaultFileName(PresenterType == BioFeedbackPresenterType.BFPT_MEDIA_SWITCHER);
					labelErrorPicture.Visible = false;
				}
				else if (ActivePicturePlayList.Mode == PresenterPlayListCustomizationMode.PictureFileCustom)
				{
					textBoxPicture.Enabled = true;
					buttonSelectPicture.Enabled = true;
					textBoxPicture.Text = ActivePicturePlayList.CustomFileName;
					MediaFileErrorCode error = MediaFileErrorCode.ErrorNone;
					// An empty custom name reports a missing-file error without touching the disk.
					// A non-empty name is checked by ValidatePictureFile against the active list's
					// type.
					if (!string.IsNullOrEmpty(ActivePicturePlayList.CustomFileName))
					{
						error = ValidatePictureFile(ActivePicturePlayList.PlayListType, ActivePicturePlayList.CustomFileName);
					}
					else
					{
						error = MediaFileErrorCode.ErrorMissingFilePlayList;
					}
					labelErrorPicture.Text = error.GetFileValidateErrorString();
					labelErrorPicture.Visible = (error != MediaFileErrorCode.ErrorNone);
				}
				else if (ActivePicturePlayList.Mode == PresenterPlayListCustomizationMode.PlayList_Library)
				{
					textBoxPicture.Enabled = false;
					buttonSelectPicture.Enabled = true;
					string name = "";
					// CustomPlayList_ is overwritten by the library lookup and becomes null when
					// no list has that name. The box then shows an empty description and the
					// empty-playlist error, and the next edit starts from a new empty list.
					ActivePicturePlayList.CustomPlayList_ = Program.PlayListList.GetLibraryItem_ByFileName(ActivePicturePlayList.LibraryItemFileName);
					if (ActivePicturePlayList.CustomPlayList_ != null)
					{
						name = ActivePicturePlayList.CustomPlayList_.GetDescription();
					}
					textBoxPicture.Text = name;

					MediaFileErrorCode error = MediaFileErrorCode.ErrorNone;
					if (string.IsNullOrEmpty(name))
					{
						error = MediaFileErrorCode.ErrorEmptyFilePlayList;
					}
					labelErrorPicture.Text = error.GetFileValidateErrorString();
					labelErrorPicture.Visible = (error != MediaFileErrorCode.ErrorNone);
				}
				// The button text follows the click routing: edit the list in library mode, select
				// a file otherwise.
				if (ActivePicturePlayList.Mode != PresenterPlayListCustomizationMode.PlayList_Library)
				{
					buttonSelectPicture.Text = Strings.Biofeedback_SettingsDlg_buttonSelectFile_Text;
					buttonSelectPicture.ScreenTip.Text = Strings.Biofeedback_SettingsDlg_buttonSelectFile_Tip;
				}
				else
				{
					buttonSelectPicture.Text = Strings.Biofeedback_SettingsDlg_buttonEditList_Text;
					buttonSelectPicture.ScreenTip.Text = Strings.Biofeedback_SettingsDlg_buttonEditList_Tip;
				}

				// On the switcher presenter the banner check box mirrors ShowStageBanner. The
				// value is set while the flag is up, so CheckBoxShowBanner_CheckedChanged does not
				// write it back.
				if (PresenterType == BioFeedbackPresenterType.BFPT_MEDIA_SWITCHER)
				{
					bool Flag = false;
					PresenterParametersCommon pars = this.Pars as PresenterParametersCommon;
					if (pars != null)
					{
						Flag = pars.ShowStageBanner;
					}
					this.checkBoxShowBanner.Checked = Flag;
				}
			}
			finally
			{
				UpdatingControls = false;
			}
		}

		/// <summary>
		/// Flips the secondary list's Active state instead of reading Pressed. Because the off
		/// entry and ActivePicturePlayList both depend on Active, the gallery is repopulated as
		/// well as reselected. Without a secondary list nothing changes.
		/// </summary>
		private void buttonCommonPicture_PressedChanged(object sender, EventArgs e)
		{
			if (UpdatingControls)
			{
				return;
			}
			if (Pars.SecondaryPicturePlayList != null)
			{
				Pars.SecondaryPicturePlayList.Active = !Pars.SecondaryPicturePlayList.Active;
				PopulatePictureSelection();
				UpdatePictureSelection();
				UpdatePictureSelectionParameters();
				UpdateButtons();
			}
		}

		/// <summary>
		/// Only the switcher presenter with PresenterParametersCommon stores the banner choice; for
		/// other types the click has no effect.
		/// </summary>
		private void CheckBoxShowBanner_CheckedChanged(object sender, EventArgs e)
		{
			if (UpdatingControls)
				return;

			if (PresenterType == BioFeedbackPresenterType.BFPT_MEDIA_SWITCHER)
			{
				PresenterParametersCommon pars = this.Pars as PresenterParametersCommon;
				if (pars != null)
				{
					pars.ShowStageBanner = this.checkBoxShowBanner.Checked;
				}
			}
		}

		private void checkBoxShowFactorGauge_CheckedChanged(object sender, EventArgs e)
		{
			if (UpdatingControls)
				return;
			// The gauge setting is stored as 1 when checked and 0 when clear, and UpdateButtons
			// then reads it back into the check box.
			if (this.PresenterType == BioFeedbackPresenterType.BFPT_GAME_SHOOT ||
				this.PresenterType == BioFeedbackPresenterType.BFPT_MEDIA_TRANSITION)
			{
				PresenterParametersGame pars = this.Pars as PresenterParametersGame;
				if (pars != null)
				{
					pars.FactorGaugeMode = checkBoxShowFactorGauge.Checked ? 1 : 0;
					UpdateButtons();
				}
			}
		}

		/// <summary>
		/// The slider value is stored directly as FadeFrom, and the refresh then redraws the range
		/// and the factor text from the parameters.
		/// </summary>
		private void sliderPicture_ValueChanged(object sender, SliderValueChangedEventArgs e)
		{
			if (UpdatingControls)
			{
				return;
			}
			PresenterParametersMediaSwitcher pars = this.Pars as PresenterParametersMediaSwitcher;
			if (pars != null)
			{
				pars.FadeFrom = this.sliderPicture.Value;
				UpdatePictureSliderSettings();
			}
		}
		/// <summary>
		/// The slider runs from 10 to FadeTo and shows FadeFrom. The text box shows FadeFrom
		/// divided by 10 with two significant digits; for example, FadeFrom 55 gives 5.5 and
		/// FadeFrom 10 gives 1.
		/// </summary>
		private void UpdatePictureSliderSettings()
		{
			try
			{
				UpdatingControls = true;
				PresenterParametersMediaSwitcher pars = this.Pars as PresenterParametersMediaSwitcher;
				if (pars != null)
				{

					sliderPicture.Minimum = 10;
					sliderPicture.Maximum = pars.FadeTo;
					sliderPicture.Value = pars.FadeFrom;

					float percent = (float)(pars.FadeFrom) / 10;
					textBoxPictureFactorValue.Text = string.Format("{0:G2}", percent);
				}
			}
			finally
			{
				UpdatingControls = false;
			}
		}

		/// <summary>
		/// Only media transition presenters add distortion entries; for other types the lambda adds
		/// none and UpdatePictureEffectSelection clears the selection. Each VideoDistortionMode is
		/// stored as its int value, and every listed mode has a text, so all eight are added.
		/// </summary>
		private void SetupPictureEffectSelection()
		{
			if (galleryPictureEffect == null)
			{
				return;
			}
			try
			{
				UpdatingControls = true;
				pictureEffectSource.Populate(()=> {
					if (PresenterType == BioFeedbackPresenterType.BFPT_MEDIA_TRANSITION)
					{
						List<VideoDistortionMode> DistortionList = new List<VideoDistortionMode>();
						DistortionList.Add(VideoDistortionMode.None);
						DistortionList.Add(VideoDistortionMode.Fade);
						DistortionList.Add(VideoDistortionMode.Compress);
						DistortionList.Add(VideoDistortionMode.Noise);
						DistortionList.Add(VideoDistortionMode.Wave);
						DistortionList.Add(VideoDistortionMode.Sine);
						DistortionList.Add(VideoDistortionMode.Pixelise);
						DistortionList.Add(VideoDistortionMode.Puzzle);
						foreach (VideoDistortionMode mode in DistortionList)
						{
							string Text = null;
							switch (mode)
							{
								case VideoDistortionMode.None:
									Text = Strings.Biofeedback_SettingsDlg_DistortionType_None;
									break;
								case VideoDistortionMode.Fade:
									Text = Strings.Biofeedback_SettingsDlg_DistortionType_Fade;
									break;
								case VideoDistortionMode.Compress:
									Text = "_Compression";
									break;
								case VideoDistortionMode.Noise:
									Text = Strings.Biofeedback_SettingsDlg_DistortionType_Noise;
									break;
								case VideoDistortionMode.Wave:
									Text = Strings.Biofeedback_SettingsDlg_DistortionType_Wave;
									break;
								case VideoDistortionMode.Sine:
									Text = Strings.Biofeedback_SettingsDlg_DistortionType_Sine;
									break;
								case VideoDistortionMode.Pixelise:
									Text = Strings.Biofeedback_SettingsDlg_DistortionType_Pixel;
									break;
								case VideoDistortionMode.Puzzle:
									Text = Strings.Biofeedback_SettingsDlg_DistortionType_Puzzle;
									break;
							}
							if (Text != null)
							{
								pictureEffectSource.Add(new GalleryValue<int>((int)mode, Text, null, null, null, GalleryValueFlags.Enabled));
							}
						}
					}
				},true);
			}
			finally
			{
				UpdatingControls = false;
			}
			// Runs after the flag is cleared because UpdatePictureEffectSelection sets and clears
			// it on its own.
			UpdatePictureEffectSelection();
		}

		private void OnGalleryPictureEffect_SelectedItemChanged(object sender, GallerySelectedItemChangedEventArgs e)
		{
			if (UpdatingControls)
			{
				return;
			}
			object o = galleryPictureEffect.SelectedItem;
			if (o == null)
			{
				return;
			}
			GalleryValue<int> modeEffect = o as GalleryValue<int>;
			// The chosen mode's int is stored as PictureEffectID on the media switcher parameters;
			// no other state changes.
			if (modeEffect != null)
			{
				(this.Pars as PresenterParametersMediaSwitcher).PictureEffectID = modeEffect.Value;
			}
		}

		/// <summary>
		/// Selects the entry whose value equals PictureEffectID. An unknown ID falls back to the
		/// first entry and is written back; for example, an ID missing from the list becomes the
		/// None mode on a media transition presenter. An empty list clears the selection.
		/// </summary>
		public void UpdatePictureEffectSelection()
		{
			try
			{
				UpdatingControls = true;
				PresenterParametersMediaSwitcher MPars = this.Pars as PresenterParametersMediaSwitcher;
				if (MPars != null)
				{
					if (pictureEffectSource.Count > 0)
					{
						var SelectItem = pictureEffectSource.FirstOrDefault(m => m.Value == MPars.PictureEffectID);
						if (SelectItem == null)
						{
							SelectItem = pictureEffectSource.FirstOrDefault();
							MPars.PictureEffectID = SelectItem.Value;
						}
						galleryPictureEffect.SelectedItem = SelectItem;
					}
					else
					{
						galleryPictureEffect.SelectedItem = null;
					}
				}
			}
			finally
			{
				UpdatingControls = false;
			}
		}
		#endregion
		#region Audio
		/// <summary>
		/// Same three-step order as the picture section: fill the list, select the match, refresh
		/// the dependent controls.
		/// </summary>
		private void SetupAudioSelection()
		{
			if (galleryAudioMode == null)
			{
				return;
			}
			PopulateAudioSelection();
			UpdateAudioSelection();
			UpdateAudioSelectionParameters();
		}
		/// <summary>
		/// Mirrors the picture handler: the edit entry opens the playlist dialog, and any other
		/// entry copies its mode and file name into ActiveAudioPlayList before the refresh.
		/// </summary>
		private void OnGalleryAudioMode_SelectedItemChanged(object sender, GallerySelectedItemChangedEventArgs e)
		{
			if (UpdatingControls)
			{
				return;
			}
			object o = galleryAudioMode.SelectedItem;
			if (o == null)
			{
				return;
			}
			GalleryValue<PlayModeSelect> mode = o as GalleryValue<PlayModeSelect>;
			if (mode != null)
			{
				if (mode.Value.Mode == PresenterPlayListCustomizationMode.Library_Editing)
				{
					if (!EditAudioPlayList_(true))
					{
						galleryAudioMode.SelectedItem = mode;
					}
					return;
				}
				else
				{
					ActiveAudioPlayList.Mode = mode.Value.Mode;
					ActiveAudioPlayList.LibraryItemFileName = mode.Value.LibraryItemFileName;
				}
			}
			UpdateAudioSelectionParameters();
			UpdateLayout();
		}
		/// <summary>
		/// Unlike the picture browse, the chosen folder is remembered before the branch, so it is
		/// saved for both one and several files. Several files always create an AudioList playlist.
		/// </summary>
		private void BrowseAudioFile()
		{
			if (Pars.AudioPlayList == null)
			{
				return;
			}
			string Mask = FilePlayListParameters.GetSearchPattern(Pars.AudioPlayList.PlayListType);
			OpenFileDialog dlg = new OpenFileDialog
			{
				Filter = string.Format("{0} {1}|{2} (*.*)|*.*", CommonStrings.Common_AllSupportedFiles_Mask, FilePlayListParameters.GetFileFilter(Mask), CommonStrings.Common_AllFiles_Mask),
				FilterIndex = 1,
				Multiselect = true, // true if more then one file
				Title = Strings.Biofeedback_SettingsDlg_SoundOpen_Title
			};
			dlg.InitialDirectory = Config.Data.PathPar.GetPlayListPath(Pars.AudioPlayList.PlayListType);
			if (dlg.ShowDialog() == DialogResult.OK)
			{
				Config.Data.PathPar.SetPlayListPath(Pars.AudioPlayList.PlayListType, CommonProc.ExtractPath(dlg.FileName, true));
				if (dlg.FileNames != null && dlg.FileNames.Length > 1)
				{
					string DefaultName = Strings.PlaylistDlg_DefaultName;
					PlayList.FilePlayList list = Program.PlayListList.Create(null, DefaultName, PlayList.PlayListType.AudioList, dlg.FileNames);
					if (list != null)
					{
						ActiveAudioPlayList.Mode = PresenterPlayListCustomizationMode.PlayList_Library;
						ActiveAudioPlayList.LibraryItemFileName = list.Parameters.CompactFileName;

						PopulateAudioSelection();
						UpdateAudioSelection();
						UpdateAudioSelectionParameters();
						return;
					}
				}
				else
				{
					// A single file switches the active list to the custom-file mode, the same
					// mode the audio gallery's custom entry uses, and stores the path.
					ActiveAudioPlayList.Mode = PresenterPlayListCustomizationMode.PictureFileCustom;
					ActiveAudioPlayList.CustomFileName = dlg.FileName;
					UpdateAudioSelectionParameters();
				}
			}
		}

		/// <summary>
		/// Follows EditPicturePlayList_, but an OK with no resulting list turns audio off with
		/// NoData instead of choosing a fixed file.
		/// </summary>
		private bool EditAudioPlayList_(bool AddNewEnabled)
		{
			if (dlg == null)
			{
				dlg = new PlayListDlgEx(true);
			}
			{
				if (ActiveAudioPlayList.CustomPlayList_ == null)
				{
					ActiveAudioPlayList.CustomPlayList_ = new PlayList.FilePlayList();
				}
				Program.PlayListList.InItem = ActiveAudioPlayList.CustomPlayList_;
			}

			if (dlg.Setup(ActiveAudioPlayList.CustomPlayList_.ListType, true, AddNewEnabled))
			{
				if (dlg.ShowDialog() == DialogResult.OK)
				{
					if (dlg.ResultPlayList != null)
					{
						ActiveAudioPlayList.Mode = PresenterPlayListCustomizationMode.PlayList_Library;
						ActiveAudioPlayList.LibraryItemFileName = dlg.ResultPlayList.Parameters.CompactFileName;
					}
					else
					{
						ActiveAudioPlayList.Mode = PresenterPlayListCustomizationMode.NoData;
						ActiveAudioPlayList.LibraryItemFileName = null;
					}
					Program.PlayListList = dlg.ResultLibrary;
					SetupAudioSelection();
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Edits the current list in library mode and browses for a file in every other mode.
		/// </summary>
		private void buttonSelectAudio_Click(object sender, EventArgs e)
		{
			if (ActiveAudioPlayList.Mode == PresenterPlayListCustomizationMode.PlayList_Library)
			{
				EditAudioPlayList_(false);
			}
			else
			{
				BrowseAudioFile();
			}
		}

		/// <summary>
		/// Stores the typed audio path when focus leaves, and the refresh validates it with the
		/// audio player check.
		/// </summary>
		private void textBoxAudio_Leave(object sender, EventArgs e)
		{
			ActiveAudioPlayList.CustomFileName = this.textBoxAudio.Text;
			UpdateAudioSelectionParameters();
		}

		/// <summary>
		/// Order of entries: off when AudioCanBeOff is set, then default, then custom, then the
		/// audio library lists by plain name without brackets, and the edit entry last. No entry
		/// depends on the secondary list's Active state.
		/// </summary>
		private void PopulateAudioSelection()
		{
			try
			{
				UpdatingControls = true;
				audioModesSource.Populate(()=> {
					if ((Pars.Flags & PresenterSettingsFlags.AudioCanBeOff) > 0)
					{
						AddPlayModeSelect(audioModesSource, PresenterPlayListCustomizationMode.NoData, Strings.Biofeedback_SettingsDlg_SoundOff);
					}
					AddPlayModeSelect(audioModesSource, PresenterPlayListCustomizationMode.PlayList_DefaultList, Strings.Biofeedback_SettingsDlg_SoundFileDefault);
					AddPlayModeSelect(audioModesSource, PresenterPlayListCustomizationMode.PictureFileCustom, Strings.Biofeedback_SettingsDlg_SoundFileCustom);

					foreach (PlayList.FilePlayList list in Program.PlayListList)
					{
						if (list.ListType == PlayList.PlayListType.AudioList)
						{
							string ListText = list.Parameters.Name;
							AddPlayModeSelect(audioModesSource, PresenterPlayListCustomizationMode.PlayList_Library, ListText, list.Parameters.CompactFileName);
						}
					}

					AddPlayModeSelect(audioModesSource, PresenterPlayListCustomizationMode.Library_Editing, Strings.Biofeedback_SettingsDlg_CustomListAdd);
				},true);
			}
			finally
			{
				UpdatingControls = false;
			}
		}
		/// <summary>
		/// Same matching as UpdatePictureSelection. For example, Mode NoData without the
		/// AudioCanBeOff flag finds no off entry, so the default-list entry is selected and written
		/// back.
		/// </summary>
		private void UpdateAudioSelection()
		{
			try
			{
				UpdatingControls = true;
				string Name = null;
				if (ActiveAudioPlayList.LibraryItemFileName != null)
				{
					Name = ActiveAudioPlayList.LibraryItemFileName.ToLower();
				}
				var SelectItem = audioModesSource.FirstOrDefault(m => m.Value.Mode == ActiveAudioPlayList.Mode && m.Value.LibraryItemFileName?.ToLower() == Name);
				if (SelectItem == null && audioModesSource.Count > 0)
				{
					SelectItem = audioModesSource.FirstOrDefault();
					ActiveAudioPlayList.Mode = SelectItem.Value.Mode;
					ActiveAudioPlayList.LibraryItemFileName = SelectItem.Value.LibraryItemFileName;
				}
				galleryAudioMode.SelectedItem = SelectItem;
			}
			finally
			{
				UpdatingControls = false;
			}
		}
		/// <summary>
		/// Audio has no fixed-file branch. Custom files are checked by
		/// WasapiAudioPlayer.ValidateFile rather than by decoding a bitmap, and an empty name
		/// reports a missing file.
		/// </summary>
		private void UpdateAudioSelectionParameters()
		{
			if (!Pars.Flags.AudioSelectEnabled())
			{
				return;
			}
			try
			{
				UpdatingControls = true;

				bool BothAudioAvailable = false;
				if (Pars.SecondaryAudioPlayList != null)
				{
					BothAudioAvailable = Pars.SecondaryAudioPlayList.Active;
				}
				this.buttonIndAudio.Pressed = BothAudioAvailable;

				if (ActiveAudioPlayList.Mode == PresenterPlayListCustomizationMode.NoData)
				{
					textBoxAudio.Enabled = false;
					buttonSelectAudio.Enabled = false;
					textBoxAudio.Text = "";
					labelErrorAudio.Visible = false;
				}
				else if (ActiveAudioPlayList.Mode == PresenterPlayListCustomizationMode.PlayList_DefaultList)
				{
					textBoxAudio.Enabled = false;
					buttonSelectAudio.Enabled = false;
					textBoxAudio.Text = ActiveAudioPlayList.GetDefaultFileName(PresenterType == BioFeedbackPresenterType.BFPT_MEDIA_SWITCHER);
					labelErrorAudio.Visible = false;
				}
				else if (ActiveAudioPlayList.Mode == PresenterPlayListCustomizationMode.PictureFileCustom)
				{
					textBoxAudio.Enabled = true;
					buttonSelectAudio.Enabled = true;
					textBoxAudio.Text = ActiveAudioPlayList.CustomFileName;
					MediaFileErrorCode error = MediaFileErrorCode.ErrorNone;
					if (!string.IsNullOrEmpty(ActiveAudioPlayList.CustomFileName))
					{
						error = WasapiAudioPlayer.ValidateFile(ActiveAudioPlayList.CustomFileName);
					}
					else
					{
						error = MediaFileErrorCode.ErrorMissingFilePlayList;
					}
					labelErrorAudio.Text = error.GetFileValidateErrorString();
					labelErrorAudio.Visible = (error != MediaFileErrorCode.ErrorNone);
				}
				else if (ActiveAudioPlayList.Mode == PresenterPlayListCustomizationMode.PlayList_Library)
				{
					textBoxAudio.Enabled = false;
					buttonSelectAudio.Enabled = true;
					string name = "";
					// As on the picture side, the lookup replaces CustomPlayList_, and an unknown
					// name leaves it null and shows the empty-playlist error.
					ActiveAudioPlayList.CustomPlayList_ = Program.PlayListList.GetLibraryItem_ByFileName(ActiveAudioPlayList.LibraryItemFileName);
					if (ActiveAudioPlayList.CustomPlayList_ != null)
					{
						name = ActiveAudioPlayList.CustomPlayList_.GetDescription();
					}
					textBoxAudio.Text = name;

					MediaFileErrorCode error = MediaFileErrorCode.ErrorNone;
					if (string.IsNullOrEmpty(name))
					{
						error = MediaFileErrorCode.ErrorEmptyFilePlayList;
					}
					labelErrorAudio.Text = error.GetFileValidateErrorString();
					labelErrorAudio.Visible = (error != MediaFileErrorCode.ErrorNone);
				}
				if (ActiveAudioPlayList.Mode != PresenterPlayListCustomizationMode.PlayList_Library)
				{
					buttonSelectAudio.Text = Strings.Biofeedback_SettingsDlg_buttonSelectFile_Text;
					buttonSelectAudio.ScreenTip.Text = Strings.Biofeedback_SettingsDlg_buttonSelectFile_Tip;
				}
				else
				{
					buttonSelectAudio.Text = Strings.Biofeedback_SettingsDlg_buttonEditList_Text;
					buttonSelectAudio.ScreenTip.Text = Strings.Biofeedback_SettingsDlg_buttonEditList_Tip;
				}
			}
			finally
			{
				UpdatingControls = false;
			}
		}

		/// <summary>
		/// Flips the secondary audio list's Active state. No repopulate is needed because the audio
		/// entries do not depend on Active; only the selection and the dependent controls follow
		/// the newly active list.
		/// </summary>
		private void buttonCommonAudio_PressedChanged(object sender, EventArgs e)
		{
			if (UpdatingControls)
			{
				return;
			}
			if (Pars.SecondaryAudioPlayList != null)
			{
				Pars.SecondaryAudioPlayList.Active = !Pars.SecondaryAudioPlayList.Active;
				UpdateAudioSelection();
				UpdateAudioSelectionParameters();
				UpdateButtons();
			}
		}

		/// <summary>
		/// The slider is inverted: VolumeTo is 90 minus the slider value and VolumeFrom_fixed is
		/// reset to 0. For example, slider 30 stores VolumeTo 60.
		/// </summary>
		private void sliderAudio_ValueChanged(object sender, SliderValueChangedEventArgs e)
		{
			if (UpdatingControls)
			{
				return;
			}
			PresenterParametersMediaSwitcher pars = this.Pars as PresenterParametersMediaSwitcher;
			if (pars != null)
			{
				pars.VolumeFrom_fixed = 0;
				pars.VolumeTo = (90 - this.sliderAudio.Value);
				UpdateAudioSliderSettings();
			}
		}
		/// <summary>
		/// Reverses the mapping for display on a 0 to 90 range. VolumeTo 60 gives slider 30 and
		/// text (30+10)/10 = 4; VolumeTo 90 gives slider 0 and text 1; VolumeTo 0 gives slider 90
		/// and text 10.
		/// </summary>
		private void UpdateAudioSliderSettings()
		{
			try
			{
				UpdatingControls = true;
				PresenterParametersMediaSwitcher pars = this.Pars as PresenterParametersMediaSwitcher;
				if (pars != null)
				{

					sliderAudio.Minimum = 0;
					sliderAudio.Maximum = (90);
					int Value = (90 - pars.VolumeTo);
					sliderAudio.Value = Value;

					float percent = (float)(Value + 10) / 10;
					textBoxAudioFactorValue.Text = string.Format("{0:G2}", percent);
				}
			}
			finally
			{
				UpdatingControls = false;
			}
		}

		/// <summary>
		/// Builds the list of offered effect types, with Test only in test mode, and adds each one
		/// as its int value with a fixed label. The selection is then matched to the stored mode.
		/// </summary>
		private void SetupAudioEffectSelection()
		{
			if (galleryAudioEffect == null)
			{
				return;
			}
			try
			{
				UpdatingControls = true;
				audioEffectSource.Populate(()=> {
					List<AudioEffectType> audioEffectTypeList = new List<AudioEffectType>();
					audioEffectTypeList.Add(AudioEffectType.None);
					audioEffectTypeList.Add(AudioEffectType.Pause);
					audioEffectTypeList.Add(AudioEffectType.VolumeFade);
					audioEffectTypeList.Add(AudioEffectType.Noise);
					audioEffectTypeList.Add(AudioEffectType.Tones);
					audioEffectTypeList.Add(AudioEffectType.Static);
					audioEffectTypeList.Add(AudioEffectType.Distort);
					audioEffectTypeList.Add(AudioEffectType.Alien);
					audioEffectTypeList.Add(AudioEffectType.Bass);
					audioEffectTypeList.Add(AudioEffectType.Difference);

					if (Program.TestModeEnabled)
					{
						audioEffectTypeList.Add(AudioEffectType.Test);
					}

					foreach (AudioEffectType audioMode in audioEffectTypeList)
					{
						string text = "";
						switch (audioMode)
						{
							case AudioEffectType.None:
								text = "_None";
								break;
							case AudioEffectType.Pause:
								text = "_Pause";
								break;
							case AudioEffectType.VolumeFade:
								text = "_Volume fade";
								break;
							case AudioEffectType.Noise:
								text = "_Noise";
								break;
							case AudioEffectType.Tones:
								text = "_Tones";
								break;
							case AudioEffectType.Static:
								text = "_Static";
								break;
							case AudioEffectType.Filter:
								text = "_Filter";
								break;
							case AudioEffectType.Distort:
								text = "_Distortion";
								break;
							case AudioEffectType.Alien:
								text = "_Alien";
								break;
							case AudioEffectType.Bass:
								text = "_Bass boost";
								break;
							case AudioEffectType.Difference:
								text = "_Difference";
								break;
							case AudioEffectType.Test:
								text = "_Test";
								break;
						}
						// Every type added to the list above has a case in the switch, so none is
						// added with the empty default text.
						audioEffectSource.Add(new GalleryValue<int>((int)audioMode, text, null, null, null, GalleryValueFlags.Enabled));
					}
				},true);
			}
			finally
			{
				UpdatingControls = false;
			}
			UpdateAudioEffectSelection();
		}

		/// <summary>
		/// Converts the chosen effect into AudioControlMode: None, Pause gives Effect, VolumeFade
		/// gives Fade, and every other type gives Distort. The raw int is kept in AudioEffectID,
		/// and the slider captions and enabled state follow the new mode.
		/// </summary>
		private void OnGalleryAudioEffect_SelectedItemChanged(object sender, GallerySelectedItemChangedEventArgs e)
		{
			if (UpdatingControls)
			{
				return;
			}
			object o = galleryAudioEffect.SelectedItem;
			if (o == null)
			{
				return;
			}
			GalleryValue<int> modeEffect = o as GalleryValue<int>;
			if (modeEffect != null)
			{
				int audioEffectType = modeEffect.Value;
				PresenterParametersMediaSwitcher pars = this.Pars as PresenterParametersMediaSwitcher;
				if (pars != null)
				{
					switch (audioEffectType)
					{
						case (int)AudioEffectType.None:
							pars.AudioMode = AudioControlMode.None;
							break;

						case (int)AudioEffectType.Pause:
							pars.AudioMode = AudioControlMode.Effect;
							break;

						case (int)AudioEffectType.VolumeFade:
							pars.AudioMode = AudioControlMode.Fade;
							break;

						default:
							pars.AudioMode = AudioControlMode.Distort;
							break;
					}
					pars.AudioEffectID = audioEffectType;
					UpdateAudioSliderStrings(pars.AudioMode);
				}
			}
		}
		/// <summary>
		/// Finds the item for the stored mode. None, Effect and Fade map to 0, 1 and 2, the values
		/// of None, Pause and VolumeFade; Distort uses AudioEffectID. An unknown value selects the
		/// first entry and resets the parameters to None and 0. For example, Distort with ID 11
		/// (Test) outside test mode has no entry and is reset.
		/// </summary>
		public void UpdateAudioEffectSelection()
		{
			try
			{
				UpdatingControls = true;
				PresenterParametersMediaSwitcher pars = this.Pars as PresenterParametersMediaSwitcher;
				if (pars != null)
				{
					if (audioEffectSource.Count > 0)
					{
						int EffectValue = 0;
						switch (pars.AudioMode)
						{
							case AudioControlMode.None:
								EffectValue = 0;
								break;

							case AudioControlMode.Effect:
								EffectValue = 1;
								break;

							case AudioControlMode.Fade:
								EffectValue = 2;
								break;

							default:
								EffectValue = pars.AudioEffectID;
								break;
						}
						var SelectItem = audioEffectSource.FirstOrDefault(m => m.Value == EffectValue);
						if (SelectItem == null)
						{
							SelectItem = audioEffectSource.FirstOrDefault();
							pars.AudioMode = AudioControlMode.None;
							pars.AudioEffectID = 0;
						}
						galleryAudioEffect.SelectedItem = SelectItem;
					}
					else
					{
						galleryAudioEffect.SelectedItem = null;
					}
					// The slider texts and enabled state are reapplied from the mode as it stands
					// now, including after a reset.
					UpdateAudioSliderStrings(pars.AudioMode);
				}
			}
			finally
			{
				UpdatingControls = false;
			}
		}
		#endregion
		#region Static Methods
		/// <summary>
		/// A missing file gives ErrorFileNotFound. For picture lists the file is opened as a
		/// Bitmap; any exception gives ErrorKindOfMediaNotSupported, and the bitmap is disposed at
		/// once. Other list types pass once the file exists.
		/// </summary>
		public static MediaFileErrorCode ValidatePictureFile(Ralvidor.CommonData.PlayList.PlayListType ListType, string fileName)
		{
			if (File.Exists(fileName))
			{
				if (ListType == PlayList.PlayListType.PictureList)
				{
					MediaFileErrorCode ret = MediaFileErrorCode.ErrorKindOfMediaNotSupported;
					Bitmap BackgroudBmp = null;

					try
					{
						BackgroudBmp = new Bitmap(fileName);
						ret = MediaFileErrorCode.ErrorNone;
					}
					catch (Exception)
					{
					}
					finally
					{
						if (BackgroudBmp != null)
						{
							BackgroudBmp.Dispose();
							BackgroudBmp = null;
						}
					}
					return ret;
				}
				return MediaFileErrorCode.ErrorNone;
			}
			else
			{
				return MediaFileErrorCode.ErrorFileNotFound;
			}
		}
		#endregion

		/// <summary>
		/// Adds one gallery entry. Only library playlist entries get the playlist icon, and
		/// FileName defaults to null for the fixed entries.
		/// </summary>
		private void AddPlayModeSelect(BindingList<GalleryValue<PlayModeSelect>> Source, PresenterPlayListCustomizationMode Mode, string Text, string FileName = null)
		{
			Image image = null;
			if (Mode == PresenterPlayListCustomizationMode.PlayList_Library)
			{
				image = Resources.PlayList_16;
			}
			Source.Add(new GalleryValue<PlayModeSelect>(new PlayModeSelect(Mode, FileName), Text, image, null, null, GalleryValueFlags.Enabled));
		}
	}
}
