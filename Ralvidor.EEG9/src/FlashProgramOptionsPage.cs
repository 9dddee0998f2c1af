/*
 * Edits the photostimulation program library: a gallery of programs driven by a LibraryInterface,
 * a grid editor for the stimulus entries of the selected program, and two drop-downs for the power
 * and pattern of the hidden service program whose ServiceID is "manual". InitializePage binds the
 * shared library and selects its stored input item unless that item is the manual one.
 * BeforePageEnter asks the engaged device and the first auxiliary device which features and
 * patterns exist, refills the three selector lists, then loads the current program into the grid
 * and the manual values into the drop-downs. Switching programs first extracts grid edits into the
 * old program, then loads the new one. SaveConfigParameters writes the manual values and the grid
 * back and picks the library's in/out item; the power and pattern lists are shared by grid columns
 * and drop-downs, so refilling them changes both.
 */
using Elegant.Ui;
using Ralvidor.CommonData;
using Ralvidor.CommonData.GallerySupport;
using Ralvidor.EEG9.Controls;
using Ralvidor.EEG9.GridEditor;
using Ralvidor.EEG9.Managers;
using Ralvidor.Essentials;
using Ralvidor.Hardware;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Label = Elegant.Ui.Label;

namespace Ralvidor.EEG9
{
    internal partial class FlashProgramOptionsPage : ParametersPageBase
    {
        /// <summary>
        /// Grid editor over dgvGridPhoticStim, created in SetupEditor; it holds the entries of the
        /// current program until Extract copies them back into a FlashStimProgram.
        /// </summary>
        public FlashProgGridEditor FlashProgEditor;

        /// <summary>
        /// Ties the program gallery, the name, shortcut and icon fields and the five program
        /// buttons to the library; its Library is set in InitializePage and cleared in SessionOver.
        /// </summary>
        LibraryInterface<FlashStimProgram> li;

        /// <summary>
        /// Picked in BeforePageEnter from the flash resource flags and used only by GetPatternName
        /// to choose pattern labels; Unknown gives the generic "All" label set.
        /// </summary>
        private enum PatternScheme
        {
            Unknown,
            Colors,
            Sides,
            Patterns
        }

        #region Creation / Destruction

        /// <summary>
        /// Hands the base page the root table that holds every control of this page.
        /// </summary>
        public override TableLayoutPanel GetTableLayoutPanel()
        {
            return tableLayoutPanelMain;
        }

        /// <summary>
        /// Fixed choices for the grid's StimMode column, refilled on every page entry.
        /// </summary>
        BindingList<GalleryValue<int>> StimModeSelectorSource = new BindingList<GalleryValue<int>>()
        {
            AllowEdit = true,
            AllowNew = true,
            AllowRemove = true
        };

        /// <summary>
        /// Shared by the grid's StimPower column and galleryManualPower; values 0 to 3 stand for
        /// 25% to 100%.
        /// </summary>
        BindingList<GalleryValue<int>> StimPowerSelectorSource = new BindingList<GalleryValue<int>>()
        {
            AllowEdit = true,
            AllowNew = true,
            AllowRemove = true,
        };

        /// <summary>
        /// Shared by the grid's StimPattern column and galleryManualMask; its contents depend on
        /// the attached flash device.
        /// </summary>
        BindingList<GalleryValue<int>> StimPatternSelectorSource = new BindingList<GalleryValue<int>>()
        {
            AllowEdit = true,
            AllowNew = true,
            AllowRemove = true,
        };

        /// <summary>
        /// Order matters: controls must exist before galleries bind to the lists, the editor needs
        /// the grid and the lists, and the library interface needs the buttons and galleries;
        /// ProcessControls runs last so it sees all of them. remap and remove go only to the
        /// shortcut wrapper.
        /// </summary>
        internal FlashProgramOptionsPage(ApplicationOptionsDlg AppOptDlg,
            ShortсutRemapDelegate<FlashStimProgram> remap = null,
            ShortCutRemoveDelegate<FlashStimProgram> remove = null)
            : base(AppOptDlg, true)
        {
            InitializeComponent();
            SetupGallerySources();
            SetupEditor();
            SetupLibraryInterface(remap, remove);

            ProcessControls(this);
        }



        /// <summary>
        /// The editor gets DocumentForm.applicationOptionsDlg rather than the dialog passed to the
        /// constructor; each list is linked to its column with index 0, 1 or 2, and grid changes
        /// come back through OnGridChanged.
        /// </summary>
        private void SetupEditor()
        {
            var mf = DocumentForm.applicationOptionsDlg;
            FlashProgEditor = new FlashProgGridEditor(dgvGridPhoticStim, mf);
            FlashProgEditor.CreateBinding();
            FlashProgEditor.LinkFixedListDataSource(GridEditorColumnType.StimMode,    StimModeSelectorSource, 0);
            FlashProgEditor.LinkFixedListDataSource(GridEditorColumnType.StimPower,   StimPowerSelectorSource, 1);
            FlashProgEditor.LinkFixedListDataSource(GridEditorColumnType.StimPattern, StimPatternSelectorSource, 2);
            FlashProgEditor.EventGridChanged += OnGridChanged;
        }

        /// <summary>
        /// Tooltips of both manual drop-downs show each item's UserValue.
        /// </summary>
        private void SetupGallerySources()
        {
            galleryManualMask.DataSource = StimPatternSelectorSource;
            galleryManualMask.ItemTooltipTextPropertyName = nameof(GalleryValue<int>.UserValue);

            galleryManualPower.DataSource = StimPowerSelectorSource;
            galleryManualPower.ItemTooltipTextPropertyName = nameof(GalleryValue<int>.UserValue);
        }

        private void SetupLibraryInterface(ShortсutRemapDelegate<FlashStimProgram> remap = null, ShortCutRemoveDelegate<FlashStimProgram> remove = null)
        {
            // Scales the designer item height by the system factor once per page instance; for
            // example 40 at a factor of 1.5 gives 60, and the cast drops any fraction.
            galleryPhoticStims.ItemHeight = (int)(galleryPhoticStims.ItemHeight * SizingAndSpacing.systemScaleFactor);
            // Factory for programs made by the Add button: a localized default name, Updated
            // status and the first protocol thumbnail.
            li = new LibraryInterface<FlashStimProgram>
                     (
                        () => new FlashStimProgram()
                        {
                            Parameters = new LibraryItemParameters()
                            {
                                Name = Strings.StimulationOptionsPage_NewProgram,
                                Status = LibraryItemStatus.Updated,
                                Thumbnail = "PhotoProtocol01_32"
                            }
                        } as FlashStimProgram)
            {
                // Service programs, the manual one among them, never show in the gallery, so they
                // can only be reached through LoadManual and SaveManual.
                VisibleItems = x => !x.IsService,

                ButtonAdd = buttonAddProgram,
                ButtonCopy = buttonCopyProgram,
                ButtonDelete = buttonDeleteProg,
                ButtonMoveDown = buttonDownProg,
                ButtonMoveUp = buttonUpProg,
                GalleryIcon = galleryProgIcon,
                GalleryLibrary = galleryPhoticStims,
                TextBoxName = textBoxProgName,
                IconPattern = "PhotoProtocol{0}_32",
                TextBoxShortcut = new TextBoxShortcutWrapper<FlashStimProgram>(textBoxProgShortcut, remap, remove),
                ParentControl = this
            };

            // These handlers save grid edits into the old program and load the new one whenever
            // the gallery selection changes.
            li.BeforeCurrentItemChanged += new EventHandler(li_BeforeCurrentItemChanged);
            li.AfterCurrentItemChanged += new EventHandler(li_AfterCurrentItemChanged);
        }

        #endregion

        #region ParametersPageBase Members

        /// <summary>
        /// ControlsUpdating stays true while the library is bound and reset in finally even if a
        /// step throws.
        /// </summary>
        public override void InitializePage()
        {
            // Включим устройство соответствующее этой странице
            AppSharedData.ResMan.EngageInput(Essentials.InputDataType.DeviceData, EngageInputMode.Device);

            try
            {
                ControlsUpdating = true;

                li.Library = AppSharedData.FlashStimLib;
                li.Library.InItem = AppSharedData.FlashStimLib.InItem;
                li.PopulateIconsGallery();
                li.UpdateMainGalleryEnvironment(li.Library.InItem, true, true, null);
                // The manual program is hidden from the gallery, so when it is the stored input
                // item nothing is selected and the grid loads empty.
                FlashStimProgram prog = IsManual(li.Library.InItem as FlashStimProgram) ? null : li.Library.InItem as FlashStimProgram;
                li.SetCurrentItem(prog);
            }

            finally
            {
                ControlsUpdating = false;
            }
        }

        /// <summary>
        /// Runs on every page entry, so the lists and grid reflect the device present at that
        /// moment.
        /// </summary>
        public override void BeforePageEnter(bool Initialiation)
        {
            // Включим устройство соответствующее этой странице
            AppSharedData.ResMan.EngageInput(Essentials.InputDataType.DeviceData, EngageInputMode.Device);
            try
            {
                ControlsUpdating = true;

                this.SuspendLayout();
                var ff = AppSharedData.ResMan.GetMainMasterEngagedResource();
                // With no engaged master resource, supported stays 0 and the editor disables
                // power, repetition and pattern columns.
                StimulatorSupportModes supported = 0;
                int PatternCount = 0;
                if (ff != null)
                    supported = ff.GetStimulationSupportModes();

                PatternScheme Scheme = PatternScheme.Unknown;


                // Prefers the first auxiliary device of a busy controller; otherwise falls back to
                // the first configured auxiliary description.
                Ralvidor.Hardware.DeviceDescription activeaux = null;
                if (Program.DeviceController.IsBusy && Program.DeviceController.AuxDeviceList != null &&
                      Program.DeviceController.AuxDeviceList.Count > 0)
                    activeaux = Program.DeviceController.AuxDeviceList[0].ActiveDeviceDescription;
                if (activeaux == null && AppSharedData.conf.InputDefPar.AuxDevDesc != null &&
                      AppSharedData.conf.InputDefPar.AuxDevDesc.Count > 0)
                    activeaux = AppSharedData.conf.InputDefPar.AuxDevDesc[0];

                if (activeaux != null)
                {
                    // A photostimulation resource with version 0 is set to version 1 in place
                    // before its type is checked.
                    if (activeaux.Resource.Version == 0 && activeaux.ProtocolClass == ProtocolClassID.Photostimulation)
                        activeaux.Resource.Version = 1;

                    if (activeaux.HardwareClass == HardwareClassID.Flash)
                    {
                        var rf = activeaux.Resource as Resource_Flash;

                        if (rf != null)
                        {
                            // When several are supported, Colors wins over Sides, and Sides over
                            // Patterns.
                            if (rf.RedWhiteSupported)
                                Scheme = PatternScheme.Colors;
                            else if (rf.LeftRightSupported)
                                Scheme = PatternScheme.Sides;
                            else if (rf.OddEvenSupported)
                                Scheme = PatternScheme.Patterns;

                            PatternCount = rf.GetFlashPatternCount();

                            // Для оддэвен нам лучше управлять самим!
                            if (Scheme == PatternScheme.Patterns)
                                PatternCount = 0;
                        }
                    }
                }

                // The pattern column needs more than one pattern; a resource reporting 1, or the
                // Patterns scheme forced to 0 above, turns it off.
                FlashProgEditor.UpdateSupportedModes(
                    0 != (supported & StimulatorSupportModes.Power),
                    0 != (supported & StimulatorSupportModes.Rep),
                    0 != (supported & StimulatorSupportModes.Pattern) && (PatternCount > 1));

                // Worked example: a Colors device reporting 2 patterns makes PatternCount 3,
                // giving entries (int.MaxValue, red and white), (1, red), (2, white); with no
                // flash resource only the (int.MaxValue, "All") entry is added.
                StimPatternSelectorSource.Populate(() =>
                {
                    PatternCount++;
                    // 0 - one entry more and set All (int.MaxValue)
                    for (int i = 0; i < PatternCount; i++)
                    {
                        var s = GetPatternName(i, Scheme);
                        var a = (StimPattern)i;
                        if (i == 0)
                            a = (StimPattern)int.MaxValue;
                        StimPatternSelectorSource.Add(new GalleryValue<int>((int)a, s));
                    }
                });

                // Listed from 100% down; value 3 is the default LoadManual picks for the manual
                // power.
                StimPowerSelectorSource.Populate(() =>
                {
                    StimPowerSelectorSource.Add(new GalleryValue<int>(3, "100%"));
                    StimPowerSelectorSource.Add(new GalleryValue<int>(2, "75%"));
                    StimPowerSelectorSource.Add(new GalleryValue<int>(1, "50%"));
                    StimPowerSelectorSource.Add(new GalleryValue<int>(0, "25%"));
                });

                StimModeSelectorSource.Populate(() =>
                {
                    StimModeSelectorSource.Add(new GalleryValue<int>(1, Strings.StimulationOptionsPage_Periodic_Mode));
                    StimModeSelectorSource.Add(new GalleryValue<int>(2, Strings.StimulationOptionsPage_Double_Mode));
                    StimModeSelectorSource.Add(new GalleryValue<int>(3, Strings.StimulationOptionsPage_Single_Mode));
                });

                // GetGridEditMode gives Nothing for a null or manual program, so only ordinary
                // programs become editable.
                var CurrentProg = li.CurrentItem;
                if (CurrentProg != null)
                {
                    var CurrentPlan = GetGridEditMode(CurrentProg);

                    FlashProgEditor.Load(CurrentProg, CurrentPlan);
                }
                else
                {
                    FlashProgEditor.Load(null, GridEditMode.Nothing);
                }

                // Must run after the lists are filled, because it selects drop-down items out of
                // them.
                LoadManual();

                // Обязательно!!
                UpdateLayout(true, true, true);
            }

            finally
            {
                this.ResumeLayout();
                ControlsUpdating = false;
            }
            // Called after ControlsUpdating is cleared so the buttons reflect the loaded program.
            UpdateButtons();
        }

        public override void AfterPageEnter()
        {
            // Sets gallery item width only after the page has been entered and laid out.
            GalleryExt.SetGalleryItemWidth(galleryPhoticStims);
        }

        public override void BeforePageLeave()
        {
            // Commits any open cell edit so a later Extract sees the typed value.
            if (FlashProgEditor != null)
                FlashProgEditor.CommitEditing();
        }

        /// <summary>
        /// Manual values are written first; then the grid goes into the current program, and the
        /// in/out item stays the manual program if that was the input, otherwise becomes the
        /// current program.
        /// </summary>
        public override void SaveConfigParameters()
        {
            if (li.Library != null)
            {
                SaveManual();

                FlashProgEditor.Extract(li.CurrentItem, 0);
                li.Library.InItem =
                    li.Library.OutItem = IsManual(li.Library.InItem as FlashStimProgram) ? li.Library.InItem : li.CurrentItem;
                // The active program's compact file name is remembered in the system parameters.
                if (li.Library.ActiveItem != null)
                    AppSharedData.conf.SysPar.FlashStimProgCompactFileName = li.Library.ActiveItem.Parameters.CompactFileName;

            }
            // Flags the photostim selectors for refresh even when no library is bound.
            AppSharedData.ComplexUpdateSelectorScope |= SelectorScope.Photostim;
        }

        public override void SessionOver()
        {
            // Drops the library and empties the grid so no program from the ended session stays
            // reachable.
            li.Library = null;
            if (FlashProgEditor != null)
                FlashProgEditor.Clear();
        }

        /// <summary>
        /// DPI scaling runs only once per page, guarded by PageScaled; localizing comes before
        /// resizing because label widths depend on their text.
        /// </summary>
        public override void TuneView()
        {
            try
            {
                this.SuspendLayout();
                if (!PageScaled)
                {
                    SizingAndSpacing.ScaleFormDpi(this);
                    PageScaled = true;
                }
                Localize();
                ResizeControls();
            }
            finally
            {
                this.ResumeLayout(false);
            }
        }

        /// <summary>
        /// Each label is fitted to its text, then the three program labels get one common width so
        /// their fields line up.
        /// </summary>
        private void ResizeControls()
        {
            SizingAndSpacing.SetLabelWidth(labelManualPower, true);
            SizingAndSpacing.SetLabelWidth(labelManualMask, true);

            var ctrls = new Elegant.Ui.Control[] { labelTbProgName, labelTbProgShortcut, labelDdProgIcon };

            foreach (Label l in ctrls)
                SizingAndSpacing.SetLabelWidth(l, true);

            SizingAndSpacing.EqualizeControlsWidth(ctrls, false);

            if (FlashProgEditor != null)
                FlashProgEditor.ResizeControls();
        }

        private void Localize()
        {
            labelCaption.Text = Strings.StimulationOptionsPage_Caption;

            separatorManual.Text = Strings.StimulationOptionsPage_separatorManual;
            // Invalidate makes each separator repaint with its new caption.
            separatorManual.Invalidate();
            separatorPrograms.Text = Strings.StimulationOptionsPage_separatorPrograms;
            separatorPrograms.Invalidate();
            separatorStimuli.Text = Strings.StimulationOptionsPage_separatorStimuli;
            separatorStimuli.Invalidate();

            labelDdProgIcon.Text = Strings.ApplicationOptionsDlg_labelIcon;
            labelTbProgName.Text = Strings.ApplicationOptionsDlg_labelName;
            labelTbProgShortcut.Text = Strings.ApplicationOptionsDlg_labelShortcut;
            textBoxProgName.ScreenTip.Text = Strings.StimulationOptionsPage_Name_Tip;
            textBoxProgShortcut.ScreenTip.Text = Strings.StimulationOptionsPage_Shortcut_Tip;
            galleryProgIcon.ScreenTip.Text = Strings.StimulationOptionsPage_Icon_Tip;

            // The grid column names are reused with a colon appended as labels for the manual
            // drop-downs.
            labelManualPower.Text = Strings.StimulationOptionsPage_Grid_Power + ":";
            galleryManualPower.ScreenTip.Text = Strings.StimulationOptionsPage_galleryStimPower_Tip;
            labelManualMask.Text = Strings.StimulationOptionsPage_Grid_Pattern + ":";
            galleryManualMask.ScreenTip.Text = Strings.StimulationOptionsPage_galleryStimMask_Tip;

            buttonAddProgram.ScreenTip.Text = Strings.StimulationOptionsPage_buttonAddProg_Tip;
            buttonCopyProgram.ScreenTip.Text = Strings.StimulationOptionsPage_buttonCopyProg_Tip;
            buttonDeleteProg.ScreenTip.Text = Strings.StimulationOptionsPage_buttonDeleteProg_Tip;
            buttonUpProg.ScreenTip.Text = Strings.StimulationOptionsPage_buttonUpProg_Tip;
            buttonDownProg.ScreenTip.Text = Strings.StimulationOptionsPage_buttonDownProg_Tip;

            buttonAddStimul.ScreenTip.Text = Strings.StimulationOptionsPage_buttonAddStim_Tip;
            buttonCopyStim.ScreenTip.Text = Strings.StimulationOptionsPage_buttonCopyStim_Tip;
            buttonDeleteStim.ScreenTip.Text = Strings.StimulationOptionsPage_buttonDeleteStim_Tip;
            buttonUpStim.ScreenTip.Text = Strings.StimulationOptionsPage_buttonUpStim_Tip;
            buttonDownStim.ScreenTip.Text = Strings.StimulationOptionsPage_buttonDownStim_Tip;

            if (FlashProgEditor != null)
                FlashProgEditor.Localize();
        }

        // Предупреждает о смене текущего элемента библиотеки
        private void li_BeforeCurrentItemChanged(object sender, EventArgs e)
        {
            // Ignored while interaction is suspended, so programmatic selection changes do not
            // copy the grid into a program.
            if (InteractionSuspended)
                return;

            // Сохранили все регулировки в программе
            if (li.CurrentItem != null)
                FlashProgEditor.Extract(li.CurrentItem, 0);
        }

        // Сообщает о том что текущий элемент библиотеки сменился
        private void li_AfterCurrentItemChanged(object sender, EventArgs e)
        {
            if (InteractionSuspended)
                return;

            try
            {
                // ControlsUpdating and suspended layout keep the reload from firing edits or
                // relayouts step by step.
                ControlsUpdating = true;
                this.SuspendLayout();

                if (li.CurrentItem != null)
                {
                    var CurrentProg = li.CurrentItem;
                    var CurrentPlan = GetGridEditMode(CurrentProg);

                    FlashProgEditor.Load(CurrentProg, CurrentPlan);
                }
                else
                {
                    FlashProgEditor.Load(null, GridEditMode.Nothing);
                }
                UpdateLayout(true, true, true);
            }
            finally
            {
                this.ResumeLayout(false);
                ControlsUpdating = false;
            }
            UpdateButtons();
        }

        /// <summary>
        /// Maps the kind of grid change to which refreshes are needed, then runs each at most once.
        /// </summary>
        private void OnGridChanged(object sender, GridChangedEventArgs e)
        {
            if (InteractionSuspended)
                return;

            var UpdateH = false;
            var UpdateP = false;
            var UpdateJ = false;
            var UpdateInvalidate = false;
            var UpdateButton = false;

            if (e.Level == GlobalGridChangeLevel.DefaultValue)
            {
                UpdateP = true;
                UpdateButton = true;
            }

            if (e.Level == GlobalGridChangeLevel.LowerValues)
            {
                UpdateP = true;
                UpdateButton = true;
                UpdateH = true;
            }

            // ItemsChanged is tested as a bit, so it also matches combined levels, while the other
            // levels are compared by equality; it marks the program as having a changed entry
            // count.
            if ((e.Level & GlobalGridChangeLevel.ItemsChanged) > 0)
            {
                UpdateP = true;
                UpdateH = true;
                UpdateJ = true;
                UpdateInvalidate = true;
                UpdateButton = true;
                EditChanged(PageEditLevel.LibraryItemEntriesCountChanged);
            }

            // For example, a StimPower edit sets picture, highlights and joints plus invalidation,
            // so UpdateLayout gets (true, true, true); a RepIt edit leaves highlights alone.
            if (e.Level == GlobalGridChangeLevel.PropertyChanged)
            {
                UpdateInvalidate = true;
                switch (e.ColumnType)
                {
                    case GridEditorColumnType.RepIt:
                        UpdateP = true;
                        UpdateJ = true;
                        break;
                    case GridEditorColumnType.StimPower:
                        UpdateP = true;
                        UpdateH = true;
                        UpdateJ = true;
                        break;
                }
                EditChanged(PageEditLevel.LibraryItemEntryParametersChanged);
            }

            // Обновим графический отклик на изменение
            if (UpdateP || UpdateH || UpdateJ)
                UpdateLayout(UpdateJ, UpdateP, UpdateH);

            // Вызываем DataGridView invalidate для обновления значений картинок в случае их изменения
            if (UpdateInvalidate)
                FlashProgEditor.Grid.Invalidate();

            // Если необходимо - пересчитываем доступность кнопок
            if (UpdateButton)
                UpdateButtons();
        }

        private void buttonAddStim_Click(object sender, EventArgs e)
        {
            // The new entry is built from the editor's default object and inserted at the current
            // row.
            var RecentObject = FlashProgEditor.GetDefaultObject();
            FlashProgEditor.AddObjectAtCurrent(RecentObject);
        }

        private void buttonCloneStim_Click(object sender, EventArgs e)
        {
            FlashProgEditor.DuplicateSelectedRows();
        }

        private void buttonUpStim_Click(object sender, EventArgs e)
        {
            FlashProgEditor.MoveSelectedUp();
        }

        private void buttonDownStim_Click(object sender, EventArgs e)
        {
            FlashProgEditor.MoveSelectedDown();
        }

        private void buttonDeleteStim_Click(object sender, EventArgs e)
        {
            FlashProgEditor.DeleteAllSelected();
        }

        #endregion

        #region Управление графическим откликом программы на изменение её параметров

        /// <summary>
        /// Extracts the grid into a new local FlashStimProgram, then, when UpdateHighlights is set,
        /// refreshes all row highlights in the editor.
        /// </summary>
        public void UpdateLayout(bool UpdateJoints, bool UpdatePicture, bool UpdateHighlights)
        {
            var prog = new FlashStimProgram();
            FlashProgEditor.Extract(prog, 0);
            if (UpdateHighlights)
                FlashProgEditor.UpdateAllHighlights();
        }

        #endregion

        #region Прочее - функции и методы

        /// <summary>
        /// The five stimulus buttons mirror the editor's enable flags; without an editor or grid
        /// they are all disabled.
        /// </summary>
        private void UpdateButtons()
        {
            // если нет эдитора, то нет смысла вообще чего то делать...

            bool NoActions = true;
            if ((FlashProgEditor != null) && (dgvGridPhoticStim != null))
            {
                buttonAddStimul.Enabled = FlashProgEditor.AddEnabled;
                buttonCopyStim.Enabled = FlashProgEditor.CopyEnabled;
                buttonDeleteStim.Enabled = FlashProgEditor.RemoveEnabled;
                buttonUpStim.Enabled = FlashProgEditor.MoveUpEnabled;
                buttonDownStim.Enabled = FlashProgEditor.MoveDownEnabled;
                NoActions = false;
            }
            if (NoActions)
            {
                buttonAddStimul.Enabled = false;
                buttonCopyStim.Enabled = false;
                buttonDeleteStim.Enabled = false;
                buttonUpStim.Enabled = false;
                buttonDownStim.Enabled = false;
            }
        }

        /// <summary>
        /// Shows the power and pattern of the manual program's first entry; when the manual
        /// program, its entries or a feature are missing, defaults are chosen instead.
        /// </summary>
        private void LoadManual()
        {
            if (li.Library == null) return;



            FlashStimProgram man = null;

            try
            {
                // First throws when no manual program exists; the catch turns that into null.
                man = li.Library.First(x => IsManual(x));
            }
            catch (Exception)
            {
                man = null;
            }

            bool have = false;
            if (man != null && man.Entries != null && man.Entries.Count > 0)
                have = true;

            bool D1 = true;
            bool D2 = true;

            if (have)
            {
                var fpe = man.Entries[0] as FlashStimProgramEntry;

                if (FlashProgEditor.PowerSupported)
                {
                    galleryManualPower.SelectedItem = StimPowerSelectorSource.FirstOrDefault(x => x.Value == (int)fpe.Power);
                    D1 = false;
                }

                if (FlashProgEditor.PatternSupported)
                {
                    galleryManualMask.SelectedItem = StimPatternSelectorSource.FirstOrDefaultOrFirst(x => x.Value == (int)fpe.Pattern);
                    D2 = false;
                }
            }

            // Default power is the value 3 entry, which is 100%.
            if (D1)
                galleryManualPower.SelectedItem = StimPowerSelectorSource.FirstOrDefaultOrFirst(x => x.Value == 3);

            // Default pattern is the int.MaxValue entry, the combined first item of the pattern
            // list.
            if (D2)
                galleryManualMask.SelectedItem = StimPatternSelectorSource.FirstOrDefaultOrFirst(x => x.Value == int.MaxValue);


            // A drop-down is enabled only when its feature is supported and a manual program
            // exists, even if that program has no entries.
            galleryManualPower.Enabled = FlashProgEditor.PowerSupported && (man != null);
            galleryManualMask.Enabled = FlashProgEditor.PatternSupported && (man != null);
        }

        /// <summary>
        /// Writes the drop-down choices into the first entry of the manual program, only for
        /// supported features with a selection, and marks it Updated whenever it has entries.
        /// </summary>
        private void SaveManual()
        {
            if (li.Library == null) return;

            FlashStimProgram man = null;

            try
            {
                man = li.Library.First(x => IsManual(x));
            }
            catch (Exception)
            {
                man = null;
            }

            bool have = false;
            if (man != null && man.Entries != null && man.Entries.Count > 0)
                have = true;

            if (have)
            {
                var fpe = man.Entries[0] as FlashStimProgramEntry;

                if (FlashProgEditor.PowerSupported && galleryManualPower.SelectedItem != null)
                {
                    fpe.Power = (StimPower)((GalleryValue<int>)galleryManualPower.SelectedItem).Value;
                }
                if (FlashProgEditor.PatternSupported && galleryManualMask.SelectedItem != null)
                {
                    fpe.Pattern = (StimPattern)((GalleryValue<int>)galleryManualMask.SelectedItem).Value;
                }

                man.Parameters.Status = LibraryItemStatus.Updated;
            }
        }

        /// <summary>
        /// Both the service flag and the ServiceID "manual" are required; a null program is never
        /// manual.
        /// </summary>
        private bool IsManual(FlashStimProgram x)
        {
            return x != null && x.IsService && x.Parameters.ServiceID != null && x.Parameters.ServiceID == "manual";
        }

        /// <summary>
        /// Index 0 is always the combined entry; indices past the known ones fall back to built
        /// text, for example Colors index 3 gives "Color scheme N3".
        /// </summary>
        private string GetPatternName(int PatternIndex, PatternScheme Scheme)
        {
            switch (Scheme)
            {
                case PatternScheme.Colors:
                    switch (PatternIndex)
                    {
                        case 0: return Strings.Hardware_StimPattern_ColorRedAndWhite;
                        case 1: return Strings.Hardware_StimPattern_ColorRed;
                        case 2: return Strings.Hardware_StimPattern_ColorWhite;
                        default: return "Color scheme N" + PatternIndex;
                    }
                case PatternScheme.Sides:
                    switch (PatternIndex)
                    {
                        case 0: return Strings.Hardware_StimPattern_LeftAndRight;
                        case 1: return Strings.Hardware_StimPattern_Right;
                        case 2: return Strings.Hardware_StimPattern_Left;
                        default: return "Location scheme N" + PatternIndex;
                    }
                case PatternScheme.Patterns:
                    switch (PatternIndex)
                    {
                        case 0: return Strings.Hardware_StimPattern_OddAndEven;
                        case 1: return Strings.Hardware_StimPattern_Odd;
                        case 2: return Strings.Hardware_StimPattern_Even;
                        case 3: return Strings.Hardware_StimPattern_Checker;
                        default: return "Pattern scheme N" + PatternIndex;
                    }
                default:
                    if (PatternIndex == 0)
                        return Strings.Hardware_StimPattern_All;
                    return "Pattern scheme N" + PatternIndex;
            }
        }

        /// <summary>
        /// Only ServiceID is checked here, not IsService, so any program with ServiceID "manual"
        /// loads as not editable.
        /// </summary>
        private GridEditMode GetGridEditMode(FlashStimProgram program)
        {
            if (program == null)
                return GridEditMode.Nothing;

            if (program.Parameters.ServiceID == "manual")
                return GridEditMode.Nothing;

            return GridEditMode.All;
        }

        #endregion
    }
}
