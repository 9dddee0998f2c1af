/*
 * Shows the publishing parameters (a zoom slider, several check boxes and a measure-units
 * drop-down gallery) and keeps them in step with one PublishParametersItem. Setup stores the
 * parameter set and target, shows or hides each row from the set's *Visible flags, and fills the
 * units gallery. UpdateButtons copies the set's values into the controls, while the change
 * handlers write user edits back into the set. The UpdatingButtons flag is shared by all of these,
 * so that refreshing the controls does not count as a user edit. The handlers and Localize read
 * ActiveParamSet without a null check, so they depend on Setup having run first.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using Ralvidor.CommonData;

using Ralvidor.EEG9.Controls;
using Ralvidor.CommonData.GallerySupport;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;

namespace Ralvidor.EEG9.Dialogs
{
	public class PublishBaseParamsControl : UserControl
	{
		/// <summary>
		/// Stays Undefined until Setup; it is passed to Get/SetMeasureUnitsInColumn, so the units
		/// setting is read and written separately for each target.
		/// </summary>
		private PublishTarget Target = PublishTarget.Undefined;

		/// <summary>
		/// The gallery's DataSource; once filled, it holds GalleryValue&lt;int&gt; items whose
		/// Value is 0 (units in column headers) or 1 (units for every value).
		/// </summary>
		private readonly BindingList<GalleryValue<int>> UnitsSelectorSource = new BindingList<GalleryValue<int>>() { AllowEdit = true, AllowNew = true, AllowRemove = true };
		private TextDropDownGallery galleryUnits;
		private Elegant.Ui.Label labelUnits;

		/// <summary>
		/// Set only by Setup; UpdateButtons is the only reader that tolerates null.
		/// </summary>
		private PublishParametersItem ActiveParamSet;

		/// <summary>
		/// Создает новый экземпляр класса <see cref="PublishBaseParamsControl"/>.
		/// </summary>
		public PublishBaseParamsControl()
		{
			InitializeComponent();

			// The units gallery is built in code after InitializeComponent because it is added to
			// flowLayoutPanelMain, which must already exist; being added last, it follows the
			// check boxes in the flow.
			CreateUnitsGallery();
			if (galleryUnits != null)
			{
				galleryUnits.DataSource = UnitsSelectorSource;
				// nameof yields only the member name "UserValue", so the PublishTarget type
				// argument has no effect on the tooltip property used for the int items.
				galleryUnits.ItemTooltipTextPropertyName = nameof(GalleryValue<PublishTarget>.UserValue);
			}
			// Repeats the designer maximum so the 200% upper limit holds even if the designer code
			// is regenerated.
			sliderZoom.Maximum = 200;

			tableLayoutPanelMain.BackColor = Color.Transparent;
			// The table is made transparent so the skin color set on this control shows through
			// behind every child control.
			BackColor = Skin.GetPanelBackColor();
		}

		/// <summary>
		/// The label and gallery are not disposed here because they are added to
		/// flowLayoutPanelMain, and WinForms disposes child controls along with their parent.
		/// </summary>
		[SuppressMessage("Code Quality", "IDE0067:Dispose objects before losing scope", Justification = "Отображается в GUI")]
		private void CreateUnitsGallery()
		{
			labelUnits = new Elegant.Ui.Label();
			galleryUnits = new TextDropDownGallery();
			((ISupportInitialize)galleryUnits).BeginInit();
			((ISupportInitialize)galleryUnits.Popup).BeginInit();
			// 
			// labelUnits
			// 
			labelUnits.Text = "_Measure Units: ";
			labelUnits.Margin = new Padding(0, 7, 0, 0);
			// 
			// galleryUnits
			// 
			galleryUnits.AutoEllipsis = true;
			galleryUnits.AutoScrollMinSize = new Size(0, 0);
			galleryUnits.CustomOwnerDraw = true;
			galleryUnits.DefaultPreferedSizeMode = true;
			galleryUnits.DrawHeaderFromSelected = true;
			galleryUnits.ExpandButtonVisible = false;
			galleryUnits.ExpandedLayout = false;
			galleryUnits.Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point, 204);
			galleryUnits.HeaderText = null;
			galleryUnits.InformativenessMinimumLevel = "Elegant.Ui.GalleryInformativenessLevel:DropDownSmallImage";
			galleryUnits.InformativenessFixedLevel = "Elegant.Ui.GalleryInformativenessLevel:DropDownSmallImage";
			galleryUnits.ItemCategoryFilterDropDownVisible = false;
			galleryUnits.ItemDrawMode = Elegant.Ui.GalleryItemDrawMode.DefaultExternal;
			galleryUnits.ItemHeight = 26;
			galleryUnits.ItemWidth = 150;
			galleryUnits.Margin = new Padding(7, 4, 14, 4);
			galleryUnits.Location = new Point(14, 36);
			// One item per row in the strip, and one per row in the popup (set below), give a
			// single-column list of the two modes.
			galleryUnits.MaximumItemsInRowCount = 1;
			//
			// galleryUnits.Popup
			//
			galleryUnits.Popup.Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point, 204);
			galleryUnits.Popup.KeepPopupsWithOffsetPlacementWithinPlacementArea = false;
			galleryUnits.Popup.PlacementMode = Elegant.Ui.PopupPlacementMode.AfterElementCenter;
			galleryUnits.Popup.RedirectKeyboardInputToChild = false;
			galleryUnits.Popup.Size = new Size(150, 150);

			galleryUnits.PopupMaximumItemsInRowCount = 1;
			galleryUnits.PopupMinimumItemsInRowCount = 1;
			galleryUnits.PopupResizeMode = Elegant.Ui.GalleryPopupResizeMode.InExpanded;
			galleryUnits.ScaleBounds = false;
			galleryUnits.ScaleItemsBounds = false;
			galleryUnits.Size = new Size(100, 24);
			galleryUnits.TabIndex = 1;
			galleryUnits.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			galleryUnits.UseMnemonic = false;
			// The handler is wrapped in a lambda because the handler's signature differs from the
			// event's sender and argument types only by delegate conversion.
			galleryUnits.SelectedItemChanged += (sender, args) => { OnSelectedItemChanged(sender, args); };
			// The label goes in before the gallery so it sits ahead of it in the flow, after
			// checkBoxMeasureUnitsInColumn, which InitializeComponent added last.
			flowLayoutPanelMain.Controls.Add(labelUnits);
			flowLayoutPanelMain.Controls.Add(galleryUnits);

			((ISupportInitialize)galleryUnits.Popup).EndInit();
			((ISupportInitialize)galleryUnits).EndInit();
		}

		/// <summary>
		/// Only fills the list; the selected item is set by UpdateUnitsSelection, which runs from
		/// UpdateButtons.
		/// </summary>
		private void PopulateAndSelectUnitsGallery()
		{
			if (galleryUnits != null)
			{
				// The source list is refilled with the two fixed modes, whose int values 0 and 1
				// are the codes used by OnSelectedItemChanged and UpdateUnitsSelection.
				UnitsSelectorSource.Populate(() =>
				{
					// Item texts are fixed when the list is filled, so Localize does not relabel
					// them; a new Setup call refills them in the current language.
					var colHeaders = string.Empty;
					if (Config.Data.IsCyrillicLanguage)
						colHeaders = "В заголовках колонок";
					else
						colHeaders = "In table columns";
					UnitsSelectorSource.Add(new GalleryValue<int>(0, colHeaders, null, null, null, GalleryValueFlags.UserValue));
					if (Config.Data.IsCyrillicLanguage)
						colHeaders = "Для каждого значения";
					else
						colHeaders = "For every value";
					UnitsSelectorSource.Add(new GalleryValue<int>(1, colHeaders, null, null, null, GalleryValueFlags.UserValue));
				}, true);
			}
		}

		private void UpdateUnitsSelection()
		{
			if (galleryUnits != null)
			{
				// Called only from UpdateButtons after its null check, so ActiveParamSet is set
				// here.
				bool measureUnitsInColumn = ActiveParamSet.GetMeasureUnitsInColumn(Target);
				// Maps the stored flag back to a gallery item: true selects value 0, false selects
				// value 1. If neither item is present, the first item in the list is selected
				// instead.
				galleryUnits.SelectedItem = UnitsSelectorSource.FirstOrDefaultOrFirst(x => x.Value == (measureUnitsInColumn ? 0 : 1));
			}
		}

		/// <summary>
		/// Must be called before UpdateButtons and Localize, which read ActiveParamSet; Target
		/// selects which document's measure-units setting is read and written.
		/// </summary>
		public void Setup(PublishParametersItem ActiveParamSet, PublishTarget Target)
		{
			// The parameters shadow the fields of the same name, hence the explicit this.
			this.ActiveParamSet = ActiveParamSet;
			this.Target = Target;

			try
			{
				// Layout is suspended while many controls change visibility so the flow panel lays
				// out once; the finally block resumes layout even if reading the parameter set
				// throws.
				SuspendLayout();
				flowLayoutPanelMain.SuspendLayout();


				// Each separator is shown only when at least one setting in its group is visible,
				// so an empty group has no heading.
				separatorPictureSettings.Visible = this.ActiveParamSet.ZoomVisible || this.ActiveParamSet.VerticalLayoutVisible;
				separatorSettings.Visible = this.ActiveParamSet.HidePrivateDataVisible || this.ActiveParamSet.TitleVisible || this.ActiveParamSet.MeasureUnitsInColumnVisible;
				bool visible;
				// The zoom label, slider and percent label all share the single ZoomVisible flag.
				labelZoomValue.Visible = visible = labelZoom.Visible = sliderZoom.Visible = this.ActiveParamSet.ZoomVisible;
				checkBoxTitle.Visible = this.ActiveParamSet.TitleVisible;
				// Interval and description are hidden for every parameter set, yet UpdateButtons
				// still sets their Checked state.
				checkBoxInterval.Visible = false;
				checkBoxDescription.Visible = false;
				checkBoxVertical.Visible = this.ActiveParamSet.VerticalLayoutVisible;
				checkBoxHidePrivate.Visible = this.ActiveParamSet.HidePrivateDataVisible;
				// The check box for measure units stays hidden; the units gallery takes its place
				// and writes the same per-target setting.
				checkBoxMeasureUnitsInColumn.Visible = false;
				if (galleryUnits != null)
				{
					// The gallery is filled only when its row is shown, so a hidden gallery keeps
					// an empty list and UpdateUnitsSelection finds nothing to select.
					labelUnits.Visible = galleryUnits.Visible = visible = this.ActiveParamSet.MeasureUnitsInColumnVisible;
					if (this.ActiveParamSet.MeasureUnitsInColumnVisible)
						PopulateAndSelectUnitsGallery();
				}
			}
			finally
			{
				// Resuming with true performs the pending layout now, the inner flow panel first
				// so the table measures its final size.
				flowLayoutPanelMain.ResumeLayout(true);
				ResumeLayout(true);
			}
		}

		public void Localize()
		{
			Text = Strings.PublishDlg_Caption;
			// In test mode the caption gets the parameter set type in brackets, so each set can be
			// identified on screen.
			if (Program.TestModeEnabled)
				Text += "   [" + ActiveParamSet.SetType + "]";

			separatorPictureSettings.Text = Strings.PublishDlg_separatorPicture;
			separatorSettings.Text = Strings.PublishDlg_separatorSettings;
			labelZoom.Text = Strings.PublishDlg_ZoomLabel_Text;
			// The slider and its label share one tip text.
			sliderZoom.ScreenTip.Text = labelZoom.ScreenTip.Text = Strings.PublishDlg_Zoom_Tip;
			checkBoxTitle.Text = Strings.PublishDlg_CheckAddTitle_Text;
			checkBoxTitle.ScreenTip.Text = Strings.PublishDlg_CheckAddTitle_Tip;
			checkBoxVertical.Text = Strings.PublishDlg_CheckVertically_Text;
			checkBoxVertical.ScreenTip.Text = Strings.PublishDlg_CheckVertically_Tip;
			checkBoxMeasureUnitsInColumn.Text = Strings.PublishDlg_CheckShowUnitsInColumns_Text;
			checkBoxMeasureUnitsInColumn.ScreenTip.Text = Strings.PublishDlg_CheckShowUnitsInColumns_Tip;
			checkBoxHidePrivate.Text = Strings.ExportWizard_CheckBoxHidePrivateData_Text;
			checkBoxHidePrivate.ScreenTip.Text = Strings.ExportWizard_CheckBoxHidePrivateData_Tip;
			// These texts are chosen by language here instead of the Strings resources used above.
			if (Config.Data.IsCyrillicLanguage)
			{
				labelUnits.Text = "Единицы измерения:";
				// galleryUnits is dereferenced without the null checks used elsewhere; it relies
				// on the constructor having built it.
				labelUnits.ScreenTip.Text = galleryUnits.ScreenTip.Text = "Выбрать режим отображения единиц измерения в таблице";
			}
			else
			{
				labelUnits.Text = "Measure units:";
				labelUnits.ScreenTip.Text = galleryUnits.ScreenTip.Text = "Select measure units display mode in table";
			}
		}

		/// <summary>
		/// Widths are set for hidden controls too, so a control that becomes visible after a later
		/// Setup is already sized.
		/// </summary>
		public void ResizeControls()
		{
			SizingAndSpacing.SetLabelWidth(labelZoom, true);
			SizingAndSpacing.SetLabelWidth(labelZoomValue, true);
			SizingAndSpacing.SetCheckBoxWidth(checkBoxTitle);
			SizingAndSpacing.SetCheckBoxWidth(checkBoxInterval);
			SizingAndSpacing.SetCheckBoxWidth(checkBoxDescription);
			SizingAndSpacing.SetCheckBoxWidth(checkBoxVertical);
			SizingAndSpacing.SetCheckBoxWidth(checkBoxHidePrivate);
			SizingAndSpacing.SetCheckBoxWidth(checkBoxMeasureUnitsInColumn);
			if (galleryUnits != null)
				SizingAndSpacing.SetTextDropDownGalleryWidth(galleryUnits, true, true);
		}

		/// <summary>
		/// True only while UpdateButtons runs; every change handler returns early when it is set.
		/// </summary>
		private bool UpdatingButtons;

		public void UpdateButtons()
		{
			// Re-entry guard: assigning Checked, Value or SelectedItem below raises the change
			// handlers, and each handler returns early while this flag is set, so refreshing the
			// controls never writes back into ActiveParamSet.
			if (UpdatingButtons)
				return;
			try
			{
				UpdatingButtons = true;
				// The return still runs the finally block, so the flag is cleared even when no
				// parameter set has been given yet.
				if (ActiveParamSet == null)
					return;

				// The slider range is 1..200, so a ZoomFactor outside that range is not clamped
				// here before the slider gets it; the fraction is dropped by the cast, so 150.7
				// shows as 150%.
				sliderZoom.Value = (int)ActiveParamSet.ZoomFactor;
				// The label reads back the slider's value, so it shows what the slider actually
				// holds; a value of 150 gives "150%".
				labelZoomValue.Text = string.Format("{0}%", sliderZoom.Value);

				checkBoxTitle.Checked = ActiveParamSet.TitleEnabled;
				checkBoxInterval.Checked = ActiveParamSet.IntervalEnabled;
				checkBoxDescription.Checked = ActiveParamSet.DescriptionEnabled;
				checkBoxVertical.Checked = ActiveParamSet.VerticalEnabled;
				checkBoxHidePrivate.Checked = ActiveParamSet.HidePrivateDataEnabled;
				// The hidden check box and the gallery are both refreshed from the same per-target
				// flag.
				checkBoxMeasureUnitsInColumn.Checked = ActiveParamSet.GetMeasureUnitsInColumn(Target);
				UpdateUnitsSelection();
			}
			finally
			{
				UpdatingButtons = false;
			}
		}

		private void sliderZoom_ValueChanged(object sender, Elegant.Ui.SliderValueChangedEventArgs e)
		{
			if (UpdatingButtons)
				return;
			// Title and zoom changes call UpdateButtons again so the percent label and the other
			// controls show what the parameter set now holds; the remaining check boxes only store
			// their value.
			ActiveParamSet.ZoomFactor = sliderZoom.Value;
			UpdateButtons();
		}

		private void checkBoxTitle_CheckedChanged(object sender, EventArgs e)
		{
			if (UpdatingButtons)
				return;
			ActiveParamSet.TitleEnabled = checkBoxTitle.Checked;
			UpdateButtons();
		}

		/// <summary>
		/// Unlike title and zoom, this handler and the ones below only store the value and do not
		/// refresh the other controls.
		/// </summary>
		private void checkBoxInterval_CheckedChanged(object sender, EventArgs e)
		{
			if (UpdatingButtons)
				return;
			ActiveParamSet.IntervalEnabled = checkBoxInterval.Checked;
		}

		private void checkBoxDescription_CheckedChanged(object sender, EventArgs e)
		{
			if (UpdatingButtons)
				return;
			ActiveParamSet.DescriptionEnabled = checkBoxDescription.Checked;
		}

		private void checkBoxVertical_CheckedChanged(object sender, EventArgs e)
		{
			if (UpdatingButtons)
				return;
			ActiveParamSet.VerticalEnabled = checkBoxVertical.Checked;
		}

		private void checkBoxHidePrivate_CheckedChanged(object sender, EventArgs e)
		{
			if (UpdatingButtons)
				return;
			ActiveParamSet.HidePrivateDataEnabled = checkBoxHidePrivate.Checked;
		}

		private void checkBoxMeasureUnitsInColumn_CheckedChanged(object sender, EventArgs e)
		{
			if (UpdatingButtons)
				return;
			// Writes the same per-target setting as the units gallery, so both controls lead to
			// one stored value.
			ActiveParamSet.SetMeasureUnitsInColumn(Target, checkBoxMeasureUnitsInColumn.Checked);
		}

		/// <summary>
		///  При нажатии на кнопку Единиц измерений устанавливаем настройку в параметр ActiveParamSet.MeasureUnitsInColumn для соответствующего документа
		/// </summary>
		private void OnSelectedItemChanged(object sender, Elegant.Ui.GallerySelectedItemChangedEventArgs e)
		{
			if (UpdatingButtons)
				return;
			if (galleryUnits != null)
			{
				// The as-cast gives null when nothing is selected or the item is of another type,
				// and then nothing is written.
				var value = galleryUnits.SelectedItem as GalleryValue<int>;
				if (value == null)
					return;
				// Any value other than 0 or 1 matches no case and leaves the setting unchanged.
				switch (value.Value)
				{
					case 0:
						ActiveParamSet.SetMeasureUnitsInColumn(Target, true);
						break;
					case 1:
						ActiveParamSet.SetMeasureUnitsInColumn(Target, false);
						break;
				}
			}
		}

		private IContainer components;
		private Elegant.Ui.Label labelZoom;
		private Elegant.Ui.Slider sliderZoom;
		private Elegant.Ui.Label labelZoomValue;
		private Elegant.Ui.CheckBox checkBoxTitle;
		private Elegant.Ui.CheckBox checkBoxInterval;
		private Elegant.Ui.CheckBox checkBoxDescription;
		private Elegant.Ui.CheckBox checkBoxVertical;
		private Elegant.Ui.CheckBox checkBoxHidePrivate;
		private FlowLayoutPanel flowLayoutPanelMain;
		private TableLayoutPanel tableLayoutPanelMain;
		private Elegant.Ui.Separator separatorPictureSettings;
		private Elegant.Ui.Separator separatorSettings;
		private Elegant.Ui.CheckBox checkBoxMeasureUnitsInColumn;

		/// <summary>
		/// The child controls, including the gallery and label built in code, are disposed through
		/// the Controls collection by base.Dispose.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
				components.Dispose();
			base.Dispose(disposing);
		}

		/// <summary>
		/// The table has three columns and six rows: the picture separator, the zoom row (label,
		/// stretching slider in the 100% column, percent label), the vertical check box, the
		/// settings separator, the flow panel of check boxes, and a filler row that takes the
		/// remaining height. The cyan BackColor set at the end is replaced by the skin color in the
		/// constructor.
		/// </summary>
		private void InitializeComponent()
		{
			labelZoom = new Elegant.Ui.Label();
			sliderZoom = new Elegant.Ui.Slider();
			labelZoomValue = new Elegant.Ui.Label();
			checkBoxTitle = new Elegant.Ui.CheckBox();
			checkBoxInterval = new Elegant.Ui.CheckBox();
			checkBoxDescription = new Elegant.Ui.CheckBox();
			checkBoxVertical = new Elegant.Ui.CheckBox();
			checkBoxHidePrivate = new Elegant.Ui.CheckBox();
			flowLayoutPanelMain = new FlowLayoutPanel();
			checkBoxMeasureUnitsInColumn = new Elegant.Ui.CheckBox();
			tableLayoutPanelMain = new TableLayoutPanel();
			separatorPictureSettings = new Elegant.Ui.Separator();
			separatorSettings = new Elegant.Ui.Separator();
			flowLayoutPanelMain.SuspendLayout();
			tableLayoutPanelMain.SuspendLayout();
			SuspendLayout();
			// 
			// labelZoom
			// 
			labelZoom.AutoSize = false;
			labelZoom.Location = new Point(28, 33);
			labelZoom.Margin = new Padding(28, 4, 0, 8);
			labelZoom.Name = "labelZoom";
			labelZoom.Size = new Size(66, 13);
			labelZoom.TabIndex = 6;
			labelZoom.Text = "_Zoom factor:";
			// 
			// sliderZoom
			// 
			sliderZoom.Dock = DockStyle.Top;
			sliderZoom.Id = "5e09e8d3-fea2-43fc-84b9-4df30c74df22";
			sliderZoom.Location = new Point(101, 29);
			sliderZoom.Margin = new Padding(7, 0, 0, 0);
			sliderZoom.Maximum = 200;
			sliderZoom.Minimum = 1;
			sliderZoom.Name = "sliderZoom";
			sliderZoom.Size = new Size(207, 24);
			sliderZoom.TabIndex = 8;
			sliderZoom.Text = "slider1";
			sliderZoom.ValueChanged += new Elegant.Ui.SliderValueChangedEventHandler(sliderZoom_ValueChanged);
			// 
			// labelZoomValue
			// 
			labelZoomValue.AutoSize = false;
			labelZoomValue.Location = new Point(315, 29);
			labelZoomValue.Margin = new Padding(7, 0, 0, 8);
			labelZoomValue.Name = "labelZoomValue";
			labelZoomValue.Size = new Size(67, 24);
			labelZoomValue.TabIndex = 7;
			labelZoomValue.Text = "_Zoom value";
			labelZoomValue.TextAlignment = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// checkBoxTitle
			// 
			checkBoxTitle.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			flowLayoutPanelMain.SetFlowBreak(checkBoxTitle, true);
			checkBoxTitle.Id = "fd56b9bd-7f77-4660-96ee-ae2b021a1ea3";
			checkBoxTitle.Location = new Point(0, 0);
			checkBoxTitle.Name = "checkBoxTitle";
			checkBoxTitle.Size = new Size(263, 27);
			checkBoxTitle.TabIndex = 9;
			checkBoxTitle.Text = "_Add Title";
			checkBoxTitle.CheckedChanged += new EventHandler(checkBoxTitle_CheckedChanged);
			// 
			// checkBoxInterval
			// 
			checkBoxInterval.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			flowLayoutPanelMain.SetFlowBreak(checkBoxInterval, true);
			checkBoxInterval.Id = "a7d88af1-a657-4858-9694-10eb72dc8f82";
			checkBoxInterval.Location = new Point(14, 27);
			checkBoxInterval.Margin = new Padding(14, 0, 0, 0);
			checkBoxInterval.Name = "checkBoxInterval";
			checkBoxInterval.Size = new Size(257, 27);
			checkBoxInterval.TabIndex = 12;
			checkBoxInterval.Text = "_Add interval";
			checkBoxInterval.CheckedChanged += new EventHandler(checkBoxInterval_CheckedChanged);
			// 
			// checkBoxDescription
			// 
			checkBoxDescription.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			flowLayoutPanelMain.SetFlowBreak(checkBoxDescription, true);
			checkBoxDescription.Id = "64daa815-e874-40db-b29e-60a121f7d1eb";
			checkBoxDescription.Location = new Point(14, 54);
			checkBoxDescription.Margin = new Padding(14, 0, 0, 0);
			checkBoxDescription.Name = "checkBoxDescription";
			checkBoxDescription.Size = new Size(263, 27);
			checkBoxDescription.TabIndex = 10;
			checkBoxDescription.Text = "_Add Description";
			checkBoxDescription.CheckedChanged += new EventHandler(checkBoxDescription_CheckedChanged);
			// 
			// checkBoxVertical
			// 
			checkBoxVertical.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			tableLayoutPanelMain.SetColumnSpan(checkBoxVertical, 3);
			checkBoxVertical.Id = "5b73b5e8-8034-4f1e-9889-731638e0c586";
			checkBoxVertical.Location = new Point(28, 61);
			checkBoxVertical.Margin = new Padding(28, 0, 0, 14);
			checkBoxVertical.Name = "checkBoxVertical";
			checkBoxVertical.Size = new Size(354, 27);
			checkBoxVertical.TabIndex = 11;
			checkBoxVertical.Text = "_Vertical orientation";
			checkBoxVertical.CheckedChanged += new EventHandler(checkBoxVertical_CheckedChanged);
			// 
			// checkBoxHidePrivate
			// 
			checkBoxHidePrivate.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			flowLayoutPanelMain.SetFlowBreak(checkBoxHidePrivate, true);
			checkBoxHidePrivate.Id = "26e9c294-3f69-4a98-b64c-0db2a4fab37a";
			checkBoxHidePrivate.Location = new Point(0, 81);
			checkBoxHidePrivate.Name = "checkBoxHidePrivate";
			checkBoxHidePrivate.Size = new Size(263, 27);
			checkBoxHidePrivate.TabIndex = 11;
			checkBoxHidePrivate.Text = "_Hide private data";
			checkBoxHidePrivate.CheckedChanged += new EventHandler(checkBoxHidePrivate_CheckedChanged);
			// 
			// flowLayoutPanelMain
			// 
			tableLayoutPanelMain.SetColumnSpan(flowLayoutPanelMain, 3);
			flowLayoutPanelMain.Controls.Add(checkBoxTitle);
			flowLayoutPanelMain.Controls.Add(checkBoxInterval);
			flowLayoutPanelMain.Controls.Add(checkBoxDescription);
			flowLayoutPanelMain.Controls.Add(checkBoxHidePrivate);
			flowLayoutPanelMain.Controls.Add(checkBoxMeasureUnitsInColumn);
			flowLayoutPanelMain.Location = new Point(28, 131);
			flowLayoutPanelMain.Margin = new Padding(28, 0, 0, 0);
			flowLayoutPanelMain.Name = "flowLayoutPanelMain";
			flowLayoutPanelMain.Size = new Size(354, 140);
			flowLayoutPanelMain.TabIndex = 13;
			// 
			// checkBoxMeasureUnitsInColumn
			// 
			checkBoxMeasureUnitsInColumn.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			checkBoxMeasureUnitsInColumn.Id = "285ce6ec-cb8a-452b-92bc-43550219aac9";
			checkBoxMeasureUnitsInColumn.Location = new Point(0, 108);
			checkBoxMeasureUnitsInColumn.Name = "checkBoxMeasureUnitsInColumn";
			checkBoxMeasureUnitsInColumn.Size = new Size(263, 27);
			checkBoxMeasureUnitsInColumn.TabIndex = 11;
			checkBoxMeasureUnitsInColumn.Text = "_Measure Units In Column";
			checkBoxMeasureUnitsInColumn.CheckedChanged += new EventHandler(checkBoxMeasureUnitsInColumn_CheckedChanged);
			// 
			// tableLayoutPanelMain
			// 
			tableLayoutPanelMain.ColumnCount = 3;
			tableLayoutPanelMain.ColumnStyles.Add(new ColumnStyle());
			tableLayoutPanelMain.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
			tableLayoutPanelMain.ColumnStyles.Add(new ColumnStyle());
			tableLayoutPanelMain.Controls.Add(separatorPictureSettings, 0, 0);
			tableLayoutPanelMain.Controls.Add(labelZoomValue, 2, 1);
			tableLayoutPanelMain.Controls.Add(checkBoxVertical, 0, 2);
			tableLayoutPanelMain.Controls.Add(separatorSettings, 0, 3);
			tableLayoutPanelMain.Controls.Add(flowLayoutPanelMain, 0, 4);
			tableLayoutPanelMain.Controls.Add(sliderZoom, 1, 1);
			tableLayoutPanelMain.Controls.Add(labelZoom, 0, 1);
			tableLayoutPanelMain.Dock = DockStyle.Fill;
			tableLayoutPanelMain.Location = new Point(0, 0);
			tableLayoutPanelMain.Name = "tableLayoutPanelMain";
			tableLayoutPanelMain.RowCount = 6;
			tableLayoutPanelMain.RowStyles.Add(new RowStyle());
			tableLayoutPanelMain.RowStyles.Add(new RowStyle());
			tableLayoutPanelMain.RowStyles.Add(new RowStyle());
			tableLayoutPanelMain.RowStyles.Add(new RowStyle());
			tableLayoutPanelMain.RowStyles.Add(new RowStyle());
			tableLayoutPanelMain.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
			tableLayoutPanelMain.Size = new Size(382, 340);
			tableLayoutPanelMain.TabIndex = 14;
			// 
			// separatorPictureSettings
			// 
			separatorPictureSettings.AutoSize = false;
			tableLayoutPanelMain.SetColumnSpan(separatorPictureSettings, 3);
			separatorPictureSettings.Dock = DockStyle.Top;
			separatorPictureSettings.Font = new Font("Segoe UI", 9F, FontStyle.Bold, GraphicsUnit.Point, 204);
			separatorPictureSettings.Id = "58971950-381d-4085-ab1f-24c42f24980b";
			separatorPictureSettings.Location = new Point(14, 0);
			separatorPictureSettings.Margin = new Padding(14, 0, 0, 7);
			separatorPictureSettings.Name = "separatorPictureSettings";
			separatorPictureSettings.Padding = new Padding(5, 0, 0, 0);
			separatorPictureSettings.Size = new Size(368, 22);
			separatorPictureSettings.TabIndex = 4;
			separatorPictureSettings.Text = "_Picture Settings";
			// 
			// separatorSettings
			// 
			separatorSettings.AutoSize = false;
			tableLayoutPanelMain.SetColumnSpan(separatorSettings, 3);
			separatorSettings.Dock = DockStyle.Top;
			separatorSettings.Font = new Font("Segoe UI", 9F, FontStyle.Bold, GraphicsUnit.Point, 204);
			separatorSettings.Id = "1d4c7e41-99d7-40a9-8679-e7ce1afbe4d7";
			separatorSettings.Location = new Point(14, 102);
			separatorSettings.Margin = new Padding(14, 0, 0, 7);
			separatorSettings.Name = "separatorSettings";
			separatorSettings.Padding = new Padding(5, 0, 0, 0);
			separatorSettings.Size = new Size(368, 22);
			separatorSettings.TabIndex = 4;
			separatorSettings.Text = "_Settings";
			// 
			// PublishBaseParamsControl
			// 
			AutoScaleMode = AutoScaleMode.None;
			BackColor = Color.FromArgb(128, 255, 255);
			Controls.Add(tableLayoutPanelMain);
			Margin = new Padding(0);
			Name = "PublishBaseParamsControl";
			Size = new Size(382, 340);
			flowLayoutPanelMain.ResumeLayout(false);
			tableLayoutPanelMain.ResumeLayout(false);
			tableLayoutPanelMain.PerformLayout();
			ResumeLayout(false);
		}
	}
}
