/*
 * Edits the spectrum and coherence calculation settings kept in AppSharedData.conf.ProcCalcPar,
 * along with a coherence threshold table. Each of two parallel sets of galleries (epoch,
 * resolution, window, overlap) is bound to a BindingList that InitializePage fills; the coherence
 * lists are filled by copying the spectrum lists. BeforePageEnter then selects items from the
 * stored configuration, and SaveConfigParameters writes the selections back. Epoch and resolution
 * galleries hold the same ResolutionsEpoches values, so choosing one re-selects the matching entry
 * in the other, and while the "use spectra settings" box is checked every coherence gallery
 * mirrors its spectrum counterpart. The threshold table is handled by a ThresholdGridEditor whose
 * change events drive highlighting, edit-level notifications and button states.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using Elegant.Ui;
using Ralvidor.CommonData;
using Ralvidor.CommonData.GallerySupport;
using Ralvidor.EEG9.Properties;
using Ralvidor.Parameters;

namespace Ralvidor.EEG9
{
    using Controls;
    using GridEditor;


    ///<summary>Страница настройки спектральных расчётов и расчётов когерентности</summary>
    internal partial class SpectrumOptionsPage : ParametersPageBase
    {
        /// <summary>
        /// Overlap choices for both overlap galleries. SaveConfigParameters and SaveCalcCohSettings
        /// store them as their int value (No_Overlap is 0, Half_Overlap is 1), and BeforePageEnter
        /// and RestoreCalcCohSettings match the stored int back with the same cast.
        /// </summary>
        private enum OverlapModes { No_Overlap, Half_Overlap }

        /// <summary>
        /// Created in SetupEditor from the constructor. Localize, ResizeControls, BeforePageLeave,
        /// SessionOver and UpdateButtons check it for null; BeforePageEnter, SaveConfigParameters
        /// and the grid button handlers use it directly.
        /// </summary>
        private ThresholdGridEditor ThresholdEditor;

        /// <summary>
        /// Item lists for the window galleries, one for spectra and one for coherence. They start
        /// empty and are filled in InitializePage, the coherence list with new copies of the
        /// spectrum entries, so the two lists never share GalleryValue instances.
        /// </summary>
        private readonly BindingList<GalleryValue<FFTWindowType>> WindowSelectorSource = new BindingList<GalleryValue<FFTWindowType>> { AllowEdit = true, AllowNew = true, AllowRemove = true },
            WindowSelectorSourceCoh = new BindingList<GalleryValue<FFTWindowType>> { AllowEdit = true, AllowNew = true, AllowRemove = true };

        private readonly BindingList<GalleryValue<OverlapModes>> OverlapSelectorSource = new BindingList<GalleryValue<OverlapModes>> { AllowEdit = true, AllowNew = true, AllowRemove = true },
            OverlapSelectorSourceCoh = new BindingList<GalleryValue<OverlapModes>> { AllowEdit = true, AllowNew = true, AllowRemove = true };

        /// <summary>
        /// Epoch and resolution lists carry the same ResolutionsEpoches values item for item: the
        /// epoch entry labelled 2 s and the resolution entry labelled 0.5 Hz both hold res_0_5Hz,
        /// and SyncResAndEpoch pairs them on that value.
        /// </summary>
        private readonly BindingList<GalleryValue<ResolutionsEpoches>> EpochSelectorSource = new BindingList<GalleryValue<ResolutionsEpoches>> { AllowEdit = true, AllowNew = true, AllowRemove = true },
            EpochSelectorSourceCoh = new BindingList<GalleryValue<ResolutionsEpoches>> { AllowEdit = true, AllowNew = true, AllowRemove = true },
            ResolutionSelectorSource = new BindingList<GalleryValue<ResolutionsEpoches>> { AllowEdit = true, AllowNew = true, AllowRemove = true },
            ResolutionSelectorSourceCoh = new BindingList<GalleryValue<ResolutionsEpoches>> { AllowEdit = true, AllowNew = true, AllowRemove = true };

        /// <summary>
        /// Line width choices for the threshold grid's LineWideness column; SetupEditor links the
        /// list and InitializePage fills it with 25, 50 and 75.
        /// </summary>
        private readonly BindingList<GalleryValue<int>> LineWidenessSelectorSource = new BindingList<GalleryValue<int>> { AllowEdit = true, AllowNew = true, AllowRemove = true };

        /// <summary>
        /// The steps must run in this order: designer controls exist before the galleries get data
        /// sources and the editor attaches to dgvThresholds, and ProcessControls runs last over the
        /// finished control tree.
        /// </summary>
        internal SpectrumOptionsPage(ApplicationOptionsDlg AppOptDlg)
            : base(AppOptDlg, false)
        {
            InitializeComponent();

            SetupGallerySources();
            SetupEditor();

            ProcessControls(this);
        }

        /// <summary>
        /// Hands the page's root layout table to the base class.
        /// </summary>
        public override TableLayoutPanel GetTableLayoutPanel()
        {
            return this.tableLayoutPanelMain;
        }

        private void SetupEditor()
        {
            // The editor's owner form comes from DocumentForm.applicationOptionsDlg, not from the
            // constructor argument.
            var MainForm = DocumentForm.applicationOptionsDlg;

            ThresholdEditor = new ThresholdGridEditor(dgvThresholds, MainForm, 0, 1);
            // The binding is created before the LineWideness column is given its fixed list of
            // choices.
            ThresholdEditor.CreateBinding();
            ThresholdEditor.LinkFixedListDataSource(GridEditorColumnType.LineWideness, LineWidenessSelectorSource, 0);
            // Every grid change is routed through OnGridChanged from here on.
            ThresholdEditor.EventGridChanged += this.OnGridChanged;
        }

        /// <summary>
        /// Binds each gallery to its own list while the lists are still empty; items arrive in
        /// InitializePage through the BindingList. Setting the tooltip property to "UserValue"
        /// names the same display-text property that InitializePage reads when copying items.
        /// </summary>
        private void SetupGallerySources()
        {
            galleryWindow.DataSource = WindowSelectorSource;
            galleryWindow.ItemTooltipTextPropertyName = "UserValue";
            galleryWindowCoh.DataSource = WindowSelectorSourceCoh;
            galleryWindowCoh.ItemTooltipTextPropertyName = "UserValue";

            galleryOverlap.DataSource = OverlapSelectorSource;
            galleryOverlap.ItemTooltipTextPropertyName = "UserValue";
            galleryOverlapCoh.DataSource = OverlapSelectorSourceCoh;
            galleryOverlapCoh.ItemTooltipTextPropertyName = "UserValue";

            galleryEpoch.DataSource = EpochSelectorSource;
            galleryEpoch.ItemTooltipTextPropertyName = "UserValue";
            galleryEpochCoh.DataSource = EpochSelectorSourceCoh;
            galleryEpochCoh.ItemTooltipTextPropertyName = "UserValue";

            galleryResolution.DataSource = ResolutionSelectorSource;
            galleryResolution.ItemTooltipTextPropertyName = "UserValue";
            galleryResolutionCoh.DataSource = ResolutionSelectorSourceCoh;
            galleryResolutionCoh.ItemTooltipTextPropertyName = "UserValue";
        }

        public override void InitializePage()
        {
            try
            {
                // Raised while the lists fill and dropped in finally, so it is cleared even if a
                // Populate call throws.
                ControlsUpdating = true;

                // настройка выбора окна
                WindowSelectorSource.Populate(() => // Хэмминг, Хэннинг, Блэкмен, Кайзер
                {
                    WindowSelectorSource.Add(new GalleryValue<FFTWindowType>(FFTWindowType.Square, Strings.SpectrumOptionsPage_WindowName_Square));
                    WindowSelectorSource.Add(new GalleryValue<FFTWindowType>(FFTWindowType.Triangle, Strings.SpectrumOptionsPage_WindowName_Triangle));
                    WindowSelectorSource.Add(new GalleryValue<FFTWindowType>(FFTWindowType.Blackman, Strings.SpectrumOptionsPage_WindowName_Blackman));
                    WindowSelectorSource.Add(new GalleryValue<FFTWindowType>(FFTWindowType.Hamming, Strings.SpectrumOptionsPage_WindowName_Hamming));
                    WindowSelectorSource.Add(new GalleryValue<FFTWindowType>(FFTWindowType.Hann, Strings.SpectrumOptionsPage_WindowName_Hann));
                    WindowSelectorSource.Add(new GalleryValue<FFTWindowType>(FFTWindowType.Kaiser, Strings.SpectrumOptionsPage_WindowName_Kaiser));
                });

                OverlapSelectorSource.Populate(() => // "без перекрытия", "50%"
                {
                    OverlapSelectorSource.Add(new GalleryValue<OverlapModes>(OverlapModes.No_Overlap, Strings.SpectrumOptionsPage_overlap_No));
                    OverlapSelectorSource.Add(new GalleryValue<OverlapModes>(OverlapModes.Half_Overlap, Strings.SpectrumOptionsPage_overlap_50));
                });

                ResolutionSelectorSource.Populate(() => // "1 Гц", "0,5 Гц", "0,25 Гц", "0,125 Гц", "0,0625 Гц"
                {
                    // string.Format uses the current culture, so 0.5 can show with a comma as the
                    // decimal separator, followed by the Herz unit text.
                    var RefreshText = "{0} " + CommonStrings.Herz;
                    ResolutionSelectorSource.Add(new GalleryValue<ResolutionsEpoches>(ResolutionsEpoches.res_1Hz, string.Format(RefreshText, 1)));
                    ResolutionSelectorSource.Add(new GalleryValue<ResolutionsEpoches>(ResolutionsEpoches.res_0_5Hz, string.Format(RefreshText, 0.5)));
                    ResolutionSelectorSource.Add(new GalleryValue<ResolutionsEpoches>(ResolutionsEpoches.res_0_25Hz, string.Format(RefreshText, 0.25)));
                    ResolutionSelectorSource.Add(new GalleryValue<ResolutionsEpoches>(ResolutionsEpoches.res_0_125Hz, string.Format(RefreshText, 0.125)));
                    ResolutionSelectorSource.Add(new GalleryValue<ResolutionsEpoches>(ResolutionsEpoches.res_0_0625Hz, string.Format(RefreshText, 0.0625)));
                });

                // Each epoch length is the reciprocal of the resolution sharing its value: 1 s
                // with 1 Hz, 2 s with 0.5 Hz, 4 s with 0.25 Hz, 8 s with 0.125 Hz and 16 s with
                // 0.0625 Hz.
                EpochSelectorSource.Populate(() => // "1 с", "2 с", "4 с", "8 с", "16 с"
                {
                    var RefreshText = "{0} " + CommonStrings.Sec;
                    EpochSelectorSource.Add(new GalleryValue<ResolutionsEpoches>(ResolutionsEpoches.res_1Hz, string.Format(RefreshText, 1)));
                    EpochSelectorSource.Add(new GalleryValue<ResolutionsEpoches>(ResolutionsEpoches.res_0_5Hz, string.Format(RefreshText, 2)));
                    EpochSelectorSource.Add(new GalleryValue<ResolutionsEpoches>(ResolutionsEpoches.res_0_25Hz, string.Format(RefreshText, 4)));
                    EpochSelectorSource.Add(new GalleryValue<ResolutionsEpoches>(ResolutionsEpoches.res_0_125Hz, string.Format(RefreshText, 8)));
                    EpochSelectorSource.Add(new GalleryValue<ResolutionsEpoches>(ResolutionsEpoches.res_0_0625Hz, string.Format(RefreshText, 16)));
                });


                // The coherence lists are copied entry by entry from the spectrum lists, so they
                // must be populated after them. The copies keep Value and UserValue but are new
                // objects, which is why SyncGallery and SyncResAndEpoch match by value rather than
                // by reference.
                WindowSelectorSourceCoh.Populate(() => // Хэмминг, Хэннинг, Блэкмен, Кайзер
                {
                    foreach (var Item in WindowSelectorSource)
                    {
                        WindowSelectorSourceCoh.Add(new GalleryValue<FFTWindowType>(Item.Value, Item.UserValue));
                    }
                });

                OverlapSelectorSourceCoh.Populate(() =>
                {
                    foreach (var Item in OverlapSelectorSource)
                    {
                        OverlapSelectorSourceCoh.Add(new GalleryValue<OverlapModes>(Item.Value, Item.UserValue));
                    }
                });

                ResolutionSelectorSourceCoh.Populate(() =>
                {
                    foreach (var Item in ResolutionSelectorSource)
                    {
                        ResolutionSelectorSourceCoh.Add(new GalleryValue<ResolutionsEpoches>(Item.Value, Item.UserValue));
                    }
                });

                EpochSelectorSourceCoh.Populate(() =>
                {
                    foreach (var Item in EpochSelectorSource)
                    {
                        EpochSelectorSourceCoh.Add(new GalleryValue<ResolutionsEpoches>(Item.Value, Item.UserValue));
                    }
                });

                // 25, 50 and 75 are the values the grid stores; the labels reuse the correlation
                // page's line style strings.
                LineWidenessSelectorSource.Populate(() =>
                    {
                        LineWidenessSelectorSource.Add(new GalleryValue<int>(25, Strings.CorrelationOptionsPage_LineStyle_0));
                        LineWidenessSelectorSource.Add(new GalleryValue<int>(50, Strings.CorrelationOptionsPage_LineStyle_1));
                        LineWidenessSelectorSource.Add(new GalleryValue<int>(75, Strings.CorrelationOptionsPage_LineStyle_2));
                    });
            }
            finally
            {
                ControlsUpdating = false;
            }
        }

        public override void BeforePageEnter(bool Initialiation)
        {
            try
            {
                // Raised while the stored configuration is pushed into the controls. ResumeLayout
                // and the flag reset sit in finally, so they run even if loading throws.
                ControlsUpdating = true;

                SuspendLayout();

                // Epoch and resolution are looked up with FirstOrDefaultOrFirst, window and
                // overlap with FirstOrDefault. A stored window type or overlap mode with no
                // matching entry therefore leaves that gallery unselected, and
                // SaveConfigParameters then keeps the old stored value because it skips null
                // selections.
                galleryEpoch.SelectedItem = EpochSelectorSource.FirstOrDefaultOrFirst(x => (int)x.Value == AppSharedData.conf.ProcCalcPar.SpectrumCalc.WindowWidthIndex);
                galleryResolution.SelectedItem = ResolutionSelectorSource.FirstOrDefaultOrFirst(x => (int)x.Value == AppSharedData.conf.ProcCalcPar.SpectrumCalc.PrecisionIndex);
                galleryWindow.SelectedItem = WindowSelectorSource.FirstOrDefault(x => x.Value == AppSharedData.conf.ProcCalcPar.SpectrumCalc.WindowType);
                galleryOverlap.SelectedItem = OverlapSelectorSource.FirstOrDefault(x => (int)x.Value == AppSharedData.conf.ProcCalcPar.SpectrumCalc.OverlapMode);

                // Master 0 makes epoch the leading radio button; any other value makes resolution
                // lead. SyncResAndEpoch then pulls the other gallery to the leader's value. For
                // example, stored epoch 4 s with resolution 1 Hz and Master 0 ends with resolution
                // 0.25 Hz.
                if (AppSharedData.conf.ProcCalcPar.SpectrumCalc.Master == 0)
                {
                    radioButtonEpoch.Checked = true;
                    radioButtonResolution.Checked = false;
                    SyncResAndEpoch(galleryEpoch, galleryResolution);
                }
                else
                {
                    radioButtonEpoch.Checked = false;
                    radioButtonResolution.Checked = true;
                    SyncResAndEpoch(galleryResolution, galleryEpoch);
                }

                // When coherence inherits, its galleries are copied from the spectrum selections
                // just made; otherwise they are loaded from CoherenceCalc. Both paths depend on
                // the spectrum selections above being done first.
                checkBoxUseSpectraSettings.Checked = AppSharedData.conf.ProcCalcPar.CoherenceCalc.InheritParameters;
                if (checkBoxUseSpectraSettings.Checked)
                    SyncCohSettingsToSpectraSettings();
                else
                    RestoreCalcCohSettings();

                // Thresholds are loaded from CoherenceCalc.EdgeList_old in full edit mode, and
                // their highlights are recomputed straight away.
                ThresholdEditor.Load(AppSharedData.conf.ProcCalcPar.CoherenceCalc.EdgeList_old, GridEditMode.All);
                ThresholdEditor.UpdateAllHighlights();
            }
            finally
            {
                ResumeLayout(false);

                ControlsUpdating = false;
            }

            // Runs after ControlsUpdating is cleared, so enabled states match the radio buttons
            // and checkbox as just loaded.
            UpdateButtons();
        }

        public override void BeforePageLeave()
        {
            if (ThresholdEditor != null)
            {
                // Commits any cell edit still in progress, so it reaches the editor's data before
                // SaveConfigParameters extracts it.
                ThresholdEditor.CommitEditing();
            }
        }

        public override void AfterPageEnter()
        {
            // Refreshes enabled states once the page is shown.
            UpdateButtons();
        }

        public override void SaveConfigParameters()
        {
            // Thresholds go back into the same EdgeList_old list that BeforePageEnter loaded them
            // from.
            ThresholdEditor.Extract(AppSharedData.conf.ProcCalcPar.CoherenceCalc.EdgeList_old);

            // Настройка спектрального анализа
            AppSharedData.conf.ProcCalcPar.SpectrumCalc.Master = radioButtonEpoch.Checked ? 0 : 1;
            // Each value is written only when its gallery has a selection; a null selection leaves
            // the stored setting as it was.
            if (galleryWindow.SelectedItem != null)
                AppSharedData.conf.ProcCalcPar.SpectrumCalc.WindowType = ((GalleryValue<FFTWindowType>)galleryWindow.SelectedItem).Value;
            if (galleryOverlap.SelectedItem != null)
                AppSharedData.conf.ProcCalcPar.SpectrumCalc.OverlapMode = (int) ((GalleryValue<OverlapModes>) galleryOverlap.SelectedItem).Value;
            if (galleryResolution.SelectedItem != null)
                AppSharedData.conf.ProcCalcPar.SpectrumCalc.PrecisionIndex = (int) ((GalleryValue<ResolutionsEpoches>) galleryResolution.SelectedItem).Value;
            if (galleryEpoch.SelectedItem != null)
                AppSharedData.conf.ProcCalcPar.SpectrumCalc.WindowWidthIndex = (int) ((GalleryValue<ResolutionsEpoches>) galleryEpoch.SelectedItem).Value;

            // Настройка расчёта коэффициентов
            AppSharedData.conf.ProcCalcPar.CoherenceCalc.InheritParameters = checkBoxUseSpectraSettings.Checked;
            // While inheriting, the CoherenceCalc window, overlap, resolution, epoch and Master
            // values are not written here and keep whatever was last saved; only InheritParameters
            // records the inheritance.
            if (!checkBoxUseSpectraSettings.Checked)
                SaveCalcCohSettings();

            // ORs AutomaticAnalize into ComplexUpdateSelectorScope, keeping scope flags that are
            // already set.
            AppSharedData.ComplexUpdateSelectorScope |= SelectorScope.AutomaticAnalize;
        }

        public override void SessionOver()
        {
            // Empties the threshold grid when the session ends.
            if (ThresholdEditor != null)
                ThresholdEditor.Clear();
        }

        public override void TuneView()
        {
            try
            {
                SuspendLayout();

                // PageScaled makes DPI scaling happen on the first TuneView only; later calls just
                // localize and resize.
                if (!PageScaled)
                {
                    SizingAndSpacing.ScaleFormDpi(this);
                    PageScaled = true;
                }

                // Texts are set before ResizeControls, which sizes the flow-panel labels and the
                // checkbox.
                Localize();
                ResizeControls();
            }
            finally
            {
                ResumeLayout(false);
            }
        }

        private void ResizeControls()
        {
            // The spectrum and coherence panels are equalized separately, each across its own
            // labels.
            SizingAndSpacing.EqualizeScaledLabelsWidth(flowLayoutPanelSpectra);
            SizingAndSpacing.EqualizeScaledLabelsWidth(flowLayoutPanelCoh);
            SizingAndSpacing.SetCheckBoxWidth(checkBoxUseSpectraSettings);

            if (ThresholdEditor != null)
                ThresholdEditor.ResizeControls();
        }

        private void Localize()
        {
            labelCaption.Text = Strings.SpectrumOptionsPage_Caption;
            
            separatorAppearance.Text = Strings.SpectrumOptionsPage_separatorAppearance_Text;
            // Invalidate repaints each separator so its new caption is drawn.
            separatorAppearance.Invalidate();
            separatorCalcMode.Text = Strings.SpectrumOptionsPage_separatorCalcMode_Text;
            separatorCalcMode.Invalidate();
            separatorCohCalcMode.Text = Strings.SpectrumOptionsPage_separatorCogCalcMode_Text;
            separatorCohCalcMode.Invalidate();
            
            // Chained assignments give each spectrum control and its coherence twin the same
            // string.
            galleryEpoch.ScreenTip.Text = galleryEpochCoh.ScreenTip.Text = Strings.SpectrumOptionsPage_galleryEpoch_Tip;
            galleryOverlap.ScreenTip.Text = galleryOverlapCoh.ScreenTip.Text = Strings.SpectrumOptionsPage_galleryOverlap_Tip;
            galleryResolution.ScreenTip.Text = galleryResolutionCoh.ScreenTip.Text = Strings.SpectrumOptionsPage_galleryResolution_Tip;
            galleryWindow.ScreenTip.Text = galleryWindowCoh.ScreenTip.Text = Strings.SpectrumOptionsPage_galleryWindow_Tip;

            labelWindowCog.Text = labelWindow.Text = Strings.SpectrumOptionsPage_labelWindow_Text;

            radioButtonResolutionCoh.Text = radioButtonResolution.Text = Strings.SpectrumOptionsPage_radioButtonResolution_Text;
            radioButtonResolution.ScreenTip.Text = radioButtonResolutionCoh.ScreenTip.Text = Strings.SpectrumOptionsPage_radioButtonResolution_Tip;

            radioButtonEpochCoh.Text = radioButtonEpoch.Text = Strings.SpectrumOptionsPage_radioButtonEpoch_Text;
            radioButtonEpoch.ScreenTip.Text = radioButtonEpochCoh.ScreenTip.Text = Strings.SpectrumOptionsPage_radioButtonEpoch_Tip;

            labelOverlapCog.Text = labelOverlap.Text = Strings.SpectrumOptionsPage_labelOverlap_Text;

            checkBoxUseSpectraSettings.Text = Strings.SpectrumOptionsPage_checkBoxUseSpectraSettings_Text;
            checkBoxUseSpectraSettings.ScreenTip.Text = Strings.SpectrumOptionsPage_checkBoxUseSpectraSettings_Tip;

            labelTableHeader.Text = Strings.SpectrumOptionsPage_labelTableHeader_Text;

            buttonAddThreshold.ScreenTip.Text = Strings.SpectrumOptionsPage_buttonAddThreshold_Tip;
            buttonDeleteThreshold.ScreenTip.Text = Strings.SpectrumOptionsPage_buttonDeleteThreshold_Tip;

            if (ThresholdEditor != null)
                ThresholdEditor.Localize();
        }

        #region --- Обработчики событий элементов управления ---

        private void button_CheckedChanged(object sender, EventArgs e)
        {
            if (InteractionSuspended)
                return;

            // Enabled states update before any syncing, so toggling the checkbox or a radio button
            // affects the controls at once.
            UpdateButtons();

            // Checking the box first saves the coherence galleries' own values into CoherenceCalc,
            // before the copy below overwrites them; unchecking reloads those values from
            // CoherenceCalc. Turning the box on and then off brings back the earlier coherence
            // choices, and this writes the configuration immediately rather than waiting for
            // SaveConfigParameters.
            if (sender == checkBoxUseSpectraSettings)
            {
                if (checkBoxUseSpectraSettings.Checked)
                    SaveCalcCohSettings();
                else
                    RestoreCalcCohSettings();
            }

            // While inheriting, a radio change on the spectrum side is mirrored into the coherence
            // radios and galleries; this also runs right after the box is checked.
            if (checkBoxUseSpectraSettings.Checked)
                SyncCohSettingsToSpectraSettings();
        }

        /// <summary>
        /// Wired only to the spectrum window and overlap galleries. These have no partner gallery,
        /// so a change needs handling only when coherence inherits.
        /// </summary>
        private void galleryOverlapWindow_SelectedItemChanged(object sender, GallerySelectedItemChangedEventArgs e)
        {
            if (InteractionSuspended)
                return;

            if (checkBoxUseSpectraSettings.Checked)
                SyncCohSettingsToSpectraSettings();
        }

        /// <summary>
        /// Wired to all four epoch and resolution galleries. The sender decides which pair is
        /// realigned, always from the changed gallery to its partner, so choosing 8 s in
        /// galleryEpoch selects 0.125 Hz in galleryResolution.
        /// </summary>
        private void galleryResEpoch_SelectedItemChanged(object sender, GallerySelectedItemChangedEventArgs e)
        {
            if (InteractionSuspended)
                return;

            try
            {
                // Stays raised while partners are reselected and is cleared in finally.
                ControlsUpdating = true;
                
                if (checkBoxUseSpectraSettings.Checked)
                    SyncCohSettingsToSpectraSettings();

                if (sender == galleryEpoch)
                    SyncResAndEpoch(galleryEpoch, galleryResolution);
                else if (sender == galleryEpochCoh)
                    SyncResAndEpoch(galleryEpochCoh, galleryResolutionCoh);
                else if (sender == galleryResolution)
                    SyncResAndEpoch(galleryResolution, galleryEpoch);
                else if (sender == galleryResolutionCoh)
                    SyncResAndEpoch(galleryResolutionCoh, galleryEpochCoh);
            }
            finally
            {
                ControlsUpdating = false;
            }
        }

        #endregion

        #region --- Обработчики событий DataGridView ---

        /// <summary>
        /// Translates the editor's change level into highlight, repaint, button and
        /// edit-notification work. NeedUpdateTable, NeedUpdateThreshold and Highlight all lead to
        /// the same UpdateAllHighlights call, while RefreshHighlights only invalidates the grid.
        /// </summary>
        private void OnGridChanged(object sender, GridChangedEventArgs e)
        {
            if (InteractionSuspended)
                return;

            var Highlight = false;
            var NeedUpdateThreshold = false;
            var NeedUpdateTable = false;

            var RefreshHighlights = false;
            var RefreshButtons = false;

            // Редактор создал новые строки или колонки. Пересчитываем все подсвечивания и кнопки
            if (e.Level == GlobalGridChangeLevel.GridContent || e.Level == GlobalGridChangeLevel.GridAppearance)
            {
                // GridContent and GridAppearance are compared exactly, so a level combining either
                // with other bits misses this block. These levels refresh highlights and buttons
                // but do not mark the page as edited.
                RefreshButtons = true;
                NeedUpdateTable = true;
            }

            // Количество строк в матрице стало другим. Необходимо обновить всё
            if ((e.Level & GlobalGridChangeLevel.TableEntriesChanged) > 0)
            {
                // TableEntriesChanged is tested as a bit, so it matches even when combined with
                // other levels; it is the only branch that reports LibraryItemEntriesCountChanged.
                RefreshHighlights = true;
                NeedUpdateTable = true;
                NeedUpdateThreshold = true;
                Highlight = true;
                RefreshButtons = true;

                EditChanged(PageEditLevel.LibraryItemEntriesCountChanged);
            }

            // Содержимое строки изменено. Необходимо пересчитать всю матрицу
            if (e.Level == GlobalGridChangeLevel.RowContent)
            {
                // RowContent is compared exactly. Every row edit repaints the grid and reports
                // LibraryItemEntryParametersChanged, but only the name, min level and max level
                // columns also recompute highlights; a LineWideness edit, for instance, only
                // repaints.
                RefreshHighlights = true;

                switch (e.ColumnType)
                {
                    case GridEditorColumnType.ItemName:
                        NeedUpdateTable = true;
                        Highlight = true;
                        break;

                    // Пользователь изменил границы отдельной ячейки. Подсвечиваем
                    case GridEditorColumnType.MinLevel:
                    case GridEditorColumnType.MaxLevel:
                        NeedUpdateTable = true;
                        NeedUpdateThreshold = true;
                        Highlight = true;
                        break;
                }

                EditChanged(PageEditLevel.LibraryItemEntryParametersChanged);
            }

            // Any of the three flags triggers a single highlight recomputation.
            if (NeedUpdateTable || NeedUpdateThreshold || Highlight)
                ThresholdEditor.UpdateAllHighlights();

            if (RefreshHighlights)
                ThresholdEditor.Grid.Invalidate();
            
            if (RefreshButtons)
                UpdateButtons();
        }

        private void buttonAddThreshold_Click(object sender, EventArgs e)
        {
            // Insertion is handled by the editor; whether the button is enabled comes from its
            // AddEnabled in UpdateButtons.
            ThresholdEditor.InsertNewSplitObject();
        }

        private void buttonDeleteThreshold_Click(object sender, EventArgs e)
        {
            // Removes every selected row; the grid uses full-row selection.
            ThresholdEditor.DeleteAllSelected();
        }

        /// <summary>
        /// Derives all enabled states from the radio buttons, the inherit checkbox and the editor.
        /// Spectrum epoch and resolution galleries follow their radio buttons, while the spectrum
        /// window and overlap galleries are never disabled here.
        /// </summary>
        private void UpdateButtons()
        {
            var ButtonsDisabled = true;

            galleryEpoch.Enabled = radioButtonEpoch.Checked;
            galleryResolution.Enabled = radioButtonResolution.Checked;

            // While inheriting, every coherence selector is disabled because it mirrors the
            // spectrum side. Otherwise window and overlap are enabled, and the coherence epoch and
            // resolution galleries follow their own radio buttons.
            var NeedSelecting = !checkBoxUseSpectraSettings.Checked;
            radioButtonEpochCoh.Enabled = NeedSelecting;
            radioButtonResolutionCoh.Enabled = NeedSelecting;
            galleryEpochCoh.Enabled = NeedSelecting;
            galleryResolutionCoh.Enabled = NeedSelecting;
            galleryWindowCoh.Enabled = NeedSelecting;
            galleryOverlapCoh.Enabled = NeedSelecting;

            if (!checkBoxUseSpectraSettings.Checked)
            {
                galleryEpochCoh.Enabled = radioButtonEpochCoh.Checked;
                galleryResolutionCoh.Enabled = radioButtonResolutionCoh.Checked;
            }

            // Таблица порогов
            if (ThresholdEditor != null && dgvThresholds != null)
            {
                // Add and delete take the editor's AddEnabled and RemoveEnabled; ButtonsDisabled
                // keeps both off when the editor or grid does not exist.
                buttonAddThreshold.Enabled = ThresholdEditor.AddEnabled;
                buttonDeleteThreshold.Enabled = ThresholdEditor.RemoveEnabled;
                ButtonsDisabled = false;
            }

            if (ButtonsDisabled)
            {
                buttonAddThreshold.Enabled = false;
                buttonDeleteThreshold.Enabled = false;
            }
        }
        #endregion

        /// <summary>
        /// Copies radio states directly and gallery selections by value, because the coherence
        /// lists hold their own GalleryValue copies. The type argument of each SyncGallery call
        /// must match that gallery's item type.
        /// </summary>
        private void SyncCohSettingsToSpectraSettings()
        {
            radioButtonEpochCoh.Checked = radioButtonEpoch.Checked;
            radioButtonResolutionCoh.Checked = radioButtonResolution.Checked;

            SyncGallery<ResolutionsEpoches>(galleryEpoch, galleryEpochCoh);
            SyncGallery<ResolutionsEpoches>(galleryResolution, galleryResolutionCoh);
            SyncGallery<OverlapModes>(galleryOverlap, galleryOverlapCoh);
            SyncGallery<FFTWindowType>(galleryWindow, galleryWindowCoh);
        }

        private void RestoreCalcCohSettings()
        {
            // Loads the coherence controls from CoherenceCalc; used when the page is entered
            // without inheritance and when the inherit box is unchecked.
            var Settings = AppSharedData.conf.ProcCalcPar.CoherenceCalc;

            // Настройка спектрального анализа
            galleryWindowCoh.SelectedItem = WindowSelectorSourceCoh.FirstOrDefault(x => x.Value == Settings.WindowType);
            galleryOverlapCoh.SelectedItem = OverlapSelectorSourceCoh.FirstOrDefault(x => (int) x.Value == Settings.OverlapMode);
            galleryResolutionCoh.SelectedItem = ResolutionSelectorSourceCoh.FirstOrDefaultOrFirst(x => (int) x.Value == Settings.PrecisionIndex);
            galleryEpochCoh.SelectedItem = EpochSelectorSourceCoh.FirstOrDefaultOrFirst(x => (int) x.Value == Settings.WindowWidthIndex);

            // Если разрешение не соответствует окну - скорректировать
            if (((GalleryValue<ResolutionsEpoches>) galleryResolutionCoh.SelectedItem).Value != ((GalleryValue<ResolutionsEpoches>) galleryEpochCoh.SelectedItem).Value)
            {
                // When they disagree, the epoch overrides the resolution whatever Master says: a
                // stored resolution of 1 Hz with an epoch of 8 s becomes 0.125 Hz.
                var SpinIndex = ((GalleryValue<ResolutionsEpoches>) galleryEpochCoh.SelectedItem).Value;
                galleryResolutionCoh.SelectedItem = ResolutionSelectorSourceCoh.FirstOrDefault(x => x.Value == SpinIndex);
            }

            // Настройка расчета коэффициентов
            if (Settings.Master == 0)
            {
                // Master 0 checks the epoch radio and any other value checks resolution, the same
                // rule BeforePageEnter applies to the spectrum side.
                radioButtonEpochCoh.Checked = true;
                radioButtonResolutionCoh.Checked = false;
            }
            else
            {
                radioButtonEpochCoh.Checked = false;
                radioButtonResolutionCoh.Checked = true;
            }
        }

        /// <summary>
        /// Writes the coherence controls into CoherenceCalc, skipping galleries without a
        /// selection. Called from SaveConfigParameters when not inheriting, and from
        /// button_CheckedChanged just before inheritance overwrites the controls.
        /// </summary>
        private void SaveCalcCohSettings()
        {
            AppSharedData.conf.ProcCalcPar.CoherenceCalc.Master = radioButtonEpochCoh.Checked ? 0 : 1;
            if (galleryWindowCoh.SelectedItem != null)
                AppSharedData.conf.ProcCalcPar.CoherenceCalc.WindowType = ((GalleryValue<FFTWindowType>)galleryWindowCoh.SelectedItem).Value;
            if (galleryOverlapCoh.SelectedItem != null)
                AppSharedData.conf.ProcCalcPar.CoherenceCalc.OverlapMode = (int) ((GalleryValue<OverlapModes>) galleryOverlapCoh.SelectedItem).Value;
            if (galleryResolutionCoh.SelectedItem != null)
                AppSharedData.conf.ProcCalcPar.CoherenceCalc.PrecisionIndex = (int) ((GalleryValue<ResolutionsEpoches>) galleryResolutionCoh.SelectedItem).Value;
            if (galleryEpochCoh.SelectedItem != null)
                AppSharedData.conf.ProcCalcPar.CoherenceCalc.WindowWidthIndex = (int) ((GalleryValue<ResolutionsEpoches>) galleryEpochCoh.SelectedItem).Value;
        }

        /// <summary>
        /// Selects in dest the item whose Value equals src's selected Value, using Equals because
        /// the two lists hold distinct objects. A null source selection clears dest, no match
        /// leaves dest unselected, and if either cast fails dest is left as it was.
        /// </summary>
        private static void SyncGallery<T>(Gallery src, Gallery dest)
        {
            if (src.SelectedItem == null)
            {
                dest.SelectedItem = null;
            }
            else
            {
                var GalleryValue = src.SelectedItem as GalleryValue<T>;
                var DestBindingList = dest.DataSource as BindingList<GalleryValue<T>>;
                if (GalleryValue != null && DestBindingList != null) // Должны быть именно такие, - узнали в IntializePage
                    dest.SelectedItem = DestBindingList.FirstOrDefault(x => x.Value.Equals(GalleryValue.Value));
            }
        }

        /// <summary>
        /// Selects in dest the entry whose ResolutionsEpoches value equals src's. For example, a
        /// src epoch of 2 s (res_0_5Hz) selects 0.5 Hz in dest.
        /// </summary>
        private static void SyncResAndEpoch(Gallery src, Gallery dest)
        {
            // Only lists of equal length are treated as a pair; once populated, both hold five
            // entries.
            if (src.Items.Count != dest.Items.Count)
                return;
            if (src.SelectedItem == null && dest.SelectedItem == null)
                return;
            if (src.SelectedItem == null)
            {
                dest.SelectedItem = null;
                return;
            }

            var SrcVal = (GalleryValue<ResolutionsEpoches>) src.SelectedItem;
            var DstVal = (GalleryValue<ResolutionsEpoches>) dest.SelectedItem;
            // Already paired, so no selection is set and no change event is raised.
            if (SrcVal.Value == DstVal.Value)
                return;

            var GalleryValue = src.SelectedItem as GalleryValue<ResolutionsEpoches>;
            var DestBindingList = dest.DataSource as BindingList<GalleryValue<ResolutionsEpoches>>;
            if (GalleryValue != null && DestBindingList != null) // Должны быть именно такие, - узнали в IntializePage
                dest.SelectedItem = DestBindingList.FirstOrDefault(x => x.Value == GalleryValue.Value);
        }
    }
}
