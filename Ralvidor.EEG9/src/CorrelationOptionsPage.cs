/*
 * Shows the correlation-analysis settings and copies them between its controls and
 * AppSharedData.conf.ProcCalcPar.CorrelationCalc. The constructor builds the controls, binds the
 * window-size gallery to its list and wraps dgvThresholds in a ThresholdGridEditor. InitializePage
 * fills the two selector lists, BeforePageEnter loads the stored values into the controls and the
 * editor, and SaveConfigParameters writes them back. ControlsUpdating is set to true around the
 * programmatic loads and reset in finally blocks. OnGridChanged turns the editor's change events
 * into highlight refreshes, grid repaints, edit-level notices and add/delete button states.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Forms;
using Elegant.Ui;
using Ralvidor.CommonData;
using Ralvidor.CommonData.GallerySupport;
using Ralvidor.Converters;
using Ralvidor.EEG9.Controls;
using Ralvidor.EEG9.GridEditor;
using Ralvidor.Parameters;

namespace Ralvidor.EEG9
{
	/// <summary>
	/// Класс страницы настройки параметров корреляционного анализа
	/// </summary>
	internal partial class CorrelationOptionsPage : ParametersPageBase
	{
		/// <summary>
		/// Grid editor over dgvThresholds, created in SetupEditor; several methods still check it
		/// for null before use.
		/// </summary>
		private ThresholdGridEditor ThresholdEditor;

		#region Data Sources

		/// <summary>
		/// Window-size choices shown by galleryEpoch; each item's Value is a ResolutionsEpoches
		/// member whose integer value is what the configuration stores.
		/// </summary>
		BindingList<GalleryValue<ResolutionsEpoches>> EpochSelectorSource = new BindingList<GalleryValue<ResolutionsEpoches>> { AllowEdit = true, AllowNew = true, AllowRemove = true };
		/// <summary>
		/// Line-width choices (25, 50, 75) fed to the editor's Ramp column; the same instance is
		/// filled later in InitializePage.
		/// </summary>
		BindingList<GalleryValue<int>> LineWidenessSelectorSource = new BindingList<GalleryValue<int>> { AllowEdit = true, AllowNew = true, AllowRemove = true };
		#endregion

		#region Initialize
		/// <summary>
		/// Конструктор класса <see cref="CorrelationOptionsPage"/>
		/// </summary>
		/// <param name="AppOptDlg">Ссылка на окно настроек параметров</param>
		internal CorrelationOptionsPage(ApplicationOptionsDlg AppOptDlg)
		  : base(AppOptDlg, false)
		{
			// InitializeComponent must run first, because the next two calls use galleryEpoch and
			// dgvThresholds, which it creates.
			InitializeComponent();

			SetupGallerySources();
			SetupEditor();

			//...run post-initialization...
			ProcessControls(this);
		}

		private void SetupEditor()
		{
			var parent = DocumentForm.applicationOptionsDlg;
			// The parent window is taken from DocumentForm.applicationOptionsDlg, not from the
			// AppOptDlg argument of the constructor.
			ThresholdEditor = new ThresholdGridEditor(dgvThresholds, parent, -1, 1);
			ThresholdEditor.CreateBinding();
			// The list is still empty here. Because the column is linked to this same BindingList
			// object, the entries added in InitializePage go into the list the column was given.
			ThresholdEditor.LinkFixedListDataSource(GridEditorColumnType.Ramp, LineWidenessSelectorSource, 0);

			ThresholdEditor.EventGridChanged += OnGridChanged;
		}


		private void SetupGallerySources()
		{
			//DISPLAY VALUES
			// Specifying user display members
			galleryEpoch.DataSource = EpochSelectorSource;
			// Item tooltips read each GalleryValue's UserValue property.
			galleryEpoch.ItemTooltipTextPropertyName = "UserValue";
		}

		public override void InitializePage()
		{
			try
			{
				ControlsUpdating = true;

				// Each display text is secFormat with the number of seconds, e.g. epoch4 gives "4
				// " followed by CommonStrings.Sec.
				EpochSelectorSource.Populate(() =>
				{
					string secFormat = "{0} " + CommonStrings.Sec;
					EpochSelectorSource.Add(new GalleryValue<ResolutionsEpoches>(ResolutionsEpoches.epoch1, string.Format(secFormat, 1), layout: GalleryValueFlags.LargeSuggested));
					EpochSelectorSource.Add(new GalleryValue<ResolutionsEpoches>(ResolutionsEpoches.epoch2, string.Format(secFormat, 2), layout: GalleryValueFlags.LargeSuggested));
					EpochSelectorSource.Add(new GalleryValue<ResolutionsEpoches>(ResolutionsEpoches.epoch4, string.Format(secFormat, 4), layout: GalleryValueFlags.LargeSuggested));
					EpochSelectorSource.Add(new GalleryValue<ResolutionsEpoches>(ResolutionsEpoches.epoch8, string.Format(secFormat, 8), layout: GalleryValueFlags.LargeSuggested));
					EpochSelectorSource.Add(new GalleryValue<ResolutionsEpoches>(ResolutionsEpoches.epoch16, string.Format(secFormat, 16), layout: GalleryValueFlags.LargeSuggested));
				}, true);

				LineWidenessSelectorSource.Populate(() =>
				{
					// Three widths, each paired with a localized style name.
					LineWidenessSelectorSource.Add(new GalleryValue<int>(25, Strings.CorrelationOptionsPage_LineStyle_0, layout: GalleryValueFlags.LargeSuggested));
					LineWidenessSelectorSource.Add(new GalleryValue<int>(50, Strings.CorrelationOptionsPage_LineStyle_1, layout: GalleryValueFlags.LargeSuggested));
					LineWidenessSelectorSource.Add(new GalleryValue<int>(75, Strings.CorrelationOptionsPage_LineStyle_2, layout: GalleryValueFlags.LargeSuggested));
				}, true);
			}
			finally
			{
				ControlsUpdating = false;
			}
		}

		#endregion Initialize

		/// <summary>
		/// От родителя нас просят обновить данные (не инициализирован)
		/// </summary>
		/// <param name="Initialiation">В процессе инициализации страницы</param>
		public override void BeforePageEnter(Boolean Initialiation)
		{
			try
			{
				ControlsUpdating = true;
				// The window-size item is found by casting each Value to int and comparing it with
				// WindowWidthIndex. SaveConfigParameters writes the same cast back, so the index
				// holds the enum value, not a list position.
				SuspendLayout();

				//WINDOW SIZE
				galleryEpoch.SelectedItem = EpochSelectorSource.FirstOrDefaultOrFirst(x => (int)x.Value == AppSharedData.conf.ProcCalcPar.CorrelationCalc.WindowWidthIndex);

				//CALCULATION MODE
				switch (AppSharedData.conf.ProcCalcPar.CorrelationCalc.CalculationMode)
				{
					// A mode other than fft or fir checks neither radio button and leaves their
					// earlier state. On save, anything but FIR checked is stored as fft.
					case CorrelationCalculationMode.fft:
						radioButtonFFT.Checked = true;
						break;
					case CorrelationCalculationMode.fir:
						radioButtonConv.Checked = true;
						break;
				}
				//ARROW
				checkBoxShowArrows.Checked = AppSharedData.conf.ProcCalcPar.CorrelationCalc.ArrowEnabled;
				//COPY ALL CORRELATION RANGES
				checkBoxCopyAllRanges.Checked = AppSharedData.conf.ProcCalcPar.CorrelationCalc.PublishAllRanges;

				//INIT EDITOR
				ThresholdEditor.Load(AppSharedData.conf.ProcCalcPar.CorrelationCalc.EdgeList_old, GridEditor.GridEditMode.All);

				// Highlights are recomputed after the thresholds are loaded into the grid.
				ThresholdEditor.UpdateAllHighlights();
			}
			finally
			{
				// Passing false skips an immediate layout pass on resume.
				ResumeLayout(false);
				ControlsUpdating = false;
			}

			// Runs after ControlsUpdating is reset, so the add/delete states reflect the newly
			// loaded editor.
			UpdateButtons();
		}

		/// <summary>
		/// Страницу собираются закрывать
		/// </summary>
		public override void BeforePageLeave()
		{
			// Commits any pending cell edit before the page is left.
			if (ThresholdEditor != null)
				ThresholdEditor.CommitEditing();
		} // BeforePageLeave ()

		/// <summary>
		/// Необходимо сохранить введённые данные в глобальном конфигурационном объекте и в объекте страницы
		/// </summary>
		public override void SaveConfigParameters()
		{
			//LIBRARY
			ThresholdEditor.Extract(AppSharedData.conf.ProcCalcPar.CorrelationCalc.EdgeList_old);

			//WINDOW SIZE
			if (galleryEpoch.SelectedItem != null)
				AppSharedData.conf.ProcCalcPar.CorrelationCalc.WindowWidthIndex = (int)((GalleryValue<ResolutionsEpoches>)galleryEpoch.SelectedItem).Value;
			//CALCULATION MODE
			AppSharedData.conf.ProcCalcPar.CorrelationCalc.CalculationMode = radioButtonConv.Checked ? CorrelationCalculationMode.fir : CorrelationCalculationMode.fft;
			//ARROW
			AppSharedData.conf.ProcCalcPar.CorrelationCalc.ArrowEnabled = checkBoxShowArrows.Checked;
			//COPY ALL CORRELATION RANGES
			AppSharedData.conf.ProcCalcPar.CorrelationCalc.PublishAllRanges = checkBoxCopyAllRanges.Checked;

			// OR-ing adds the correlation flag and keeps any scope bits already set by other
			// pages.
			AppSharedData.ComplexUpdateSelectorScope |= SelectorScope.CalcCorrelation;
		} // SaveConfigParameters ()

		public override void SessionOver()
		{
			// Empties the threshold editor when the session ends.
			if (ThresholdEditor != null)
				ThresholdEditor.Clear();
		}

		public override void TuneView()
		{
			try
			{
				SuspendLayout();
				// PageScaled makes the DPI scaling run only on the first TuneView, so later calls
				// do not scale again.
				if (!PageScaled)
				{
					this.ScaleFormDpi();
					PageScaled = true;
				}
				// Texts are set before ResizeControls, so the width adjustments work on the
				// localized texts.
				Localize();
				ResizeControls();
			}
			finally
			{
				ResumeLayout(false);
			}
		}

		#region Layout Manage
		private void ResizeControls()
		{
			//touching controls
			labelWindowSize.SetLabelWidth(true);
			checkBoxShowArrows.SetCheckBoxWidth();
			checkBoxCopyAllRanges.SetCheckBoxWidth();


			labelCalcMethod.SetLabelWidth(true);

			radioButtonFFT.SetRadioWidth();
			radioButtonConv.SetRadioWidth();

			if (ThresholdEditor != null)
				ThresholdEditor.ResizeControls();
		}

		private void Localize()
		{
			labelCaption.Text = Strings.CorrelationOptionsPage_Caption;
			separatorAppearance.Text = Strings.CorrelationOptionsPage_separatorAppearance_Text;
			// Each separator is invalidated after its text changes so it repaints.
			separatorAppearance.Invalidate();
			separatorCalcMode.Text = Strings.CorrelationOptionsPage_separatorCalcMode_Text;
			separatorCalcMode.Invalidate();

			separatorPublishing.Text = Strings.CorrelationOptionsPage_separatorCopyMode_Text;
			separatorPublishing.Invalidate();

			labelGridHeader.Text = Strings.CorrelationOptionsPage_labelGridHeader_Text;

			labelWindowSize.Text = Strings.CorrelationOptionsPage_labelWindowSize_Text;
			// The label and the gallery share one tip.
			labelWindowSize.ScreenTip.Text = galleryEpoch.ScreenTip.Text = Strings.CorrelationOptionsPage_galleryEpoch_Tip;

			labelCalcMethod.Text = Strings.CorrelationOptionsPage_labelCalcMethod_Text;
			radioButtonFFT.Text = Strings.CorrelationOptionsPage_radioButtonFFT_Text;
			radioButtonConv.Text = Strings.CorrelationOptionsPage_radioButtonConv_Text;
			// Both radio buttons and their label share the calculation-method tip.
			radioButtonConv.ScreenTip.Text = radioButtonFFT.ScreenTip.Text = labelCalcMethod.ScreenTip.Text = Strings.CorrelationOptionsPage_labelCalcMethod_Tip;

			//installing tips for filter add and delete buttons in the Correlation tab
			buttonAddThreshold.ScreenTip.Text = Strings.CorrelationOptionsPage_buttonAddThreshold_Tip;
			buttonDeleteThreshold.ScreenTip.Text = Strings.CorrelationOptionsPage_buttonDeleteThreshold_Tip;
			
			checkBoxShowArrows.Text = Strings.CorrelationOptionsPage_checkBoxShowArrows_Text;
			checkBoxShowArrows.ScreenTip.Text = Strings.CorrelationOptionsPage_checkBoxShowArrows_Tip;

			checkBoxCopyAllRanges.Text = Strings.CorrelationOptionsPage_checkBoxCopyAll_Text;
			checkBoxCopyAllRanges.ScreenTip.Text = Strings.CorrelationOptionsPage_checkBoxCopyAll_Tip;

			if (ThresholdEditor != null)
				ThresholdEditor.Localize();
		}
		#endregion

		#region Events

		private void OnGridChanged(Object sender, GridChangedEventArgs e)
		{
			// Grid events are ignored entirely while interaction is suspended.
			if (InteractionSuspended)
				return;

			var needFillData = false;
			var needFillSelectors = false;
			var needFilterRefresh = false;
			var needButtonUpdate = false;
			var needPageChange = false;
			// A selection change or an all-action change needs fresh data and new button states.
			if (e.Level == GlobalGridChangeLevel.ListSelected || e.Level == GlobalGridChangeLevel.AllAction)
			{
				needButtonUpdate = true;
				needFillData = true;
			}
			// External changes are tested as bits of a mask. Any of them refreshes everything and
			// reports a change in the number of entries.
			if ((e.Level & GlobalGridChangeLevel.ListExternalChangesMask) > 0)
			{
				needPageChange = true; // повышаем при любых глобальных изменениях
				needFilterRefresh = true;
				needFillData = true;
				needFillSelectors = true;
				needButtonUpdate = true;
				EditChanged(PageEditLevel.LibraryItemEntriesCountChanged);
			}
			else if (e.Level == GlobalGridChangeLevel.ListInternalChanges)
			{
				needPageChange = true;
				switch (e.ColumnType)
				{
					case GridEditorColumnType.Name:
						needFillData = true;
						break;
					case GridEditorColumnType.Values:
					case GridEditorColumnType.DispValGain:
					case GridEditorColumnType.DispVslGain:
						needFillData = true;
						needFillSelectors = true;
						break;
				}
				EditChanged(PageEditLevel.LibraryItemEntryParametersChanged);
			}
			// All three refresh flags lead to the same single highlight update.
			if (needFillData || needFillSelectors || needFilterRefresh)
			{
				ThresholdEditor.UpdateAllHighlights();
			}

			// The grid is repainted only after edits, not after a plain selection change.
			if (needPageChange)
				ThresholdEditor.Grid.Invalidate();

			if (needButtonUpdate)
				UpdateButtons();
		}

		private void buttonAddThreshold_Click(object sender, EventArgs e)
		{
			// Adds a new threshold entry through the editor; the resulting grid event then updates
			// the buttons.
			ThresholdEditor.InsertNewSplitObject();
		}

		private void buttonDeleteThreshold_Click(object sender, EventArgs e)
		{
			// Deletes the selected rows; the multi-selection setting allows one row at a time.
			ThresholdEditor.DeleteAllSelected();
		}


		private void UpdateButtons()
		{
			// Stays true when the editor or grid is missing, and then both buttons are disabled.
			Boolean skipEditsContent = true;
			if (ThresholdEditor != null && dgvThresholds != null)
			{
				buttonAddThreshold.Enabled = ThresholdEditor.AddEnabled;
				buttonDeleteThreshold.Enabled = ThresholdEditor.RemoveEnabled;
				skipEditsContent = false;
			}

			if (skipEditsContent)
			{
				buttonAddThreshold.Enabled = false;
				buttonDeleteThreshold.Enabled = false;
			}
		}


		#endregion Events
	} // class CorrelationOptionsPage : ParametersPageBase
} // namespace Ralvidor.EEG9
