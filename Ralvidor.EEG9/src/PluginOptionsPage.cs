/*
 * Lets the user edit the plugin library: a LibraryInterface ties the plugin gallery, the side
 * buttons and the editor controls to PlugInDescription items, and each Bind call gives it four
 * callbacks that load a control from an item, clear it, store it back and enable it. The
 * constructor builds that interface. InitializePage attaches AppSharedData.PlugInLib, fills the
 * galleries and selects the library's InItem. SaveConfigParameters writes the current item back as
 * InItem and OutItem and stores the LSL transfer mode. SessionOver detaches the library. Importing
 * reads XML item files, copies their thumbnails into the library folder and links each item to a
 * matching service item before adding it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Xml.Serialization;

using Ralvidor.CommonData;
using Ralvidor.CommonData.GallerySupport;
using Ralvidor.Parameters;
using Ralvidor.EEG9.Application_Options;
using Ralvidor.EEG9.Controls;
using Ralvidor.EEG9.Properties;

using TextBox = Elegant.Ui.TextBox;
using CheckBox = Elegant.Ui.CheckBox;
using Label = Elegant.Ui.Label;
using PlugInProcess = Ralvidor.CommonData.PlugInDescription;
using LibraryInterface = Ralvidor.EEG9.Application_Options.LibraryInterface;

namespace Ralvidor.EEG9
{
    partial class PluginOptionsPage : ParametersPageBase
    {
        /// <summary>
        /// Hands the base page the designer's root table, which fills the page and scrolls its
        /// contents.
        /// </summary>
        override public TableLayoutPanel GetTableLayoutPanel()
        {
            return tableLayoutPanelMain;
        }

        #region Context Filter

        /// <summary>
        /// Every handler below goes through this field, so SetupLibraryInterface must run in the
        /// constructor before any page event reaches them.
        /// </summary>
        LibraryInterface<PlugInDescription> li;

        #endregion

        #region LSL Transfer

        /// <summary>
        /// Holds the LSL transfer modes shown by galleryLSLMode; it is empty until InitializePage
        /// fills it through GalleryExtentions.Populate.
        /// </summary>
        BindingList<CommonData.GallerySupport.GalleryValue<SystemParameters.LSLDataTransferMode>> LSLModeSource =
            new BindingList<CommonData.GallerySupport.GalleryValue<SystemParameters.LSLDataTransferMode>>
                { AllowEdit = true, AllowNew = true, AllowRemove = true };

        #endregion

        #region Constructor

        /// <summary>
        /// The optional remap and remove delegates go only to the shortcut text box wrapper, so
        /// shortcut edits can be checked against the owner's other shortcuts.
        /// </summary>
        internal PluginOptionsPage(ApplicationOptionsDlg AppOptDlg,
            ShortсutRemapDelegate<PlugInDescription> remap = null,
            ShortCutRemoveDelegate<PlugInDescription> remove = null)
            : base(AppOptDlg, false)
        {
            // Must come first: every line below uses controls that this call creates.
            InitializeComponent();
            // Mono's scroll area counts an undocked cell's right edge from the layout before (the page
            // would keep the designer's width, its parameters past its edge): their flow keeps to its cell
            // by its dock. Mono's flow asks the path's auto-size table for its size within the flow's
            // width, but Mono's table sizes its percent column by its text box, not by the width left
            // (the box and its browse button would stand past the flow's edge): the table keeps to the flow.
            flowLayoutPanel1.Dock = DockStyle.Top;
            // On each layout pass the path table's width is capped at the flow's client width less
            // the table's own horizontal margin, and a height of 0 leaves the height unbounded.
            // With the designer's sizes, a 374-pixel flow and a 0 horizontal margin give a cap of
            // 374.
            flowLayoutPanel1.Layout += delegate { tableLayoutPanelPath.MaximumSize = new Size(flowLayoutPanel1.DisplayRectangle.Width - tableLayoutPanelPath.Margin.Horizontal, 0); };

            // Runs after InitializeComponent because the interface is handed the designer's
            // buttons, galleries and text boxes.
            SetupLibraryInterface(remap, remove);


            // The gallery is bound while the list is still empty, so entries appear only after
            // InitializePage populates it.
            galleryLSLMode.DataSource = LSLModeSource;
            // Tooltips are looked up by property name on each GalleryValue, so renaming that
            // property would leave the tooltips empty without a compile error.
            galleryLSLMode.ItemTooltipTextPropertyName = "UserValue";

            ProcessControls(this);
        }

        /// <summary>
        /// Builds the library interface with a factory for new items and the control map, then
        /// replaces its action rule, hooks item-change events and binds each editor control.
        /// </summary>
        private void SetupLibraryInterface(ShortсutRemapDelegate<PlugInDescription> remap, ShortCutRemoveDelegate<PlugInDescription> remove)
        {
            // A new item is named "new plugin" and starts as InInitialization. Its thumbnail
            // "PlugIn_00" is what IconPattern "PlugIn_{0}" yields for "00".
            li = new LibraryInterface<PlugInDescription>(
                // CreateDefaultItem
                () => new PlugInDescription()
                {
                    Parameters = new LibraryItemParameters()
                    {
                        Name = "new plugin",
                        Status = LibraryItemStatus.InInitialization,
                        Thumbnail = "PlugIn_00"
                    }
                })
            {
                 // Items whose ServiceID is "process" never appear in the gallery; ImportPlugin
                 // also refuses files with that ServiceID.
                 VisibleItems = x => x.Parameters.ServiceID != "process", // filter for global galery
                 ActionAllowed = (element, action_on_element) =>
                 {
                     switch (action_on_element)
                     {
                         case LibraryInterface.ActionControlElement.MOVE_ITEM_DOWN: return true;
                         case LibraryInterface.ActionControlElement.MOVE_ITEM_UP: return true;
                         case LibraryInterface.ActionControlElement.CHANGE_SHORTCUT: return true;
                         default: return false;
                     }
                 },
                 ButtonAdd = buttonAddPlugin,
                 ButtonCopy = buttonCopyPlugin,
                 ButtonDelete = buttonDeletePlugin,
                 ButtonMoveDown = buttonDownPlugin,
                 ButtonMoveUp = buttonUpPlugin,
                 GalleryIcon = galleryBandIcon,
                 GalleryLibrary = galleryPlugins,
                 TextBoxName = textBoxPluginName,
                 IconPattern = "PlugIn_{0}",
                 TextBoxShortcut = new TextBoxShortcutWrapper<PlugInDescription>(textBoxPluginShortcut, remap, remove),
                ParentControl = this
            };
            
            // The radio stays hidden but still carries a value: SetUIControlsByPluginIntervalMode
            // checks it for any unmatched mode, and GetPlugInIntervalModeFromUIControls reads it
            // first, so ByUserRequest survives a load and store.
            radioButtonByUserRequest.Visible = false;

            // With no item selected, only adding and moving are allowed. With an item, renaming,
            // shortcut changes, moving and copying are allowed, and removal is allowed only for
            // items whose IsService is false. Any other action is refused; for example REMOVE_ITEM
            // on a service item returns false.
            li.ActionAllowed = //_SC_UPGRADE_
                (item, action) =>
                {
                    if (item == null)
                        return (action == LibraryInterface.ActionControlElement.ADD_ITEM
                             || action == LibraryInterface.ActionControlElement.MOVE_ITEM_DOWN
                             || action == LibraryInterface.ActionControlElement.MOVE_ITEM_UP);

                    switch (action)
                    {
                        case LibraryInterface.ActionControlElement.CHANGE_NAME: return true;
                        case LibraryInterface.ActionControlElement.CHANGE_SHORTCUT: return true;
                        case LibraryInterface.ActionControlElement.MOVE_ITEM_UP: return true;
                        case LibraryInterface.ActionControlElement.MOVE_ITEM_DOWN: return true;
                        case LibraryInterface.ActionControlElement.CREATE_ITEM_COPY: return true;
                        case LibraryInterface.ActionControlElement.REMOVE_ITEM: return !item.IsService;
                        default: return false;
                    }
                };


            // Puts the item being left back into InInitialization. The null check covers the first
            // selection, when there is no previous item.
            li.BeforeCurrentItemChanged += delegate(Object sender, EventArgs args) //_SC_UPGRADE_
            {
                if (li.CurrentItem != null) // old item, if not nul
                    li.CurrentItem.Parameters.Status = LibraryItemStatus.InInitialization;
            };

            li.AfterCurrentItemChanged += delegate(Object sender, EventArgs args)
            {
            };

            

            // In each binding the callbacks run in this order: copy the item into the control,
            // clear the control when there is no item, copy the control back into the item, and
            // set Enabled. The last callback can receive null, which is why each one tests
            // plugin_descr before reading its IsModifable flags.
            li.Bind<TextBox>(textBoxPluginName,
                (TextBox ctrl, PlugInDescription plugin_descr) => { ctrl.Text = plugin_descr.Parameters.Name; },
                (TextBox ctrl) => { ctrl.Text = String.Empty; },
                (TextBox ctrl, PlugInDescription plugin_descr) => { plugin_descr.Parameters.Name = ctrl.Text; },
                (TextBox ctrl, PlugInDescription plugin_descr) => { ctrl.Enabled = ((plugin_descr != null) ? plugin_descr.IsModifableName : false); });
            // The Active flag is edited here; ImportPlugin also sets it, to true only when an
            // executable path is known.
            li.Bind<CheckBox>(checkBoxIsActive,
                (CheckBox ctrl, PlugInDescription plugin_descr) => { ctrl.Checked = plugin_descr.Active; },
                (CheckBox ctrl) => { ctrl.Checked = false; },
                (CheckBox ctrl, PlugInDescription plugin_descr) => { plugin_descr.Active = ctrl.Checked; },
                (CheckBox ctrl, PlugInDescription plugin_descr) => { ctrl.Enabled = ((plugin_descr != null) ? plugin_descr.IsModifableActive : false); });
            // The path box's Enabled is written here and again by the export-range binding below,
            // which turns it off for any item whose ServiceID is "process".
            li.Bind<TextBox>(textBoxPath,
                (TextBox ctrl, PlugInDescription plugin_descr) => { ctrl.Text = plugin_descr.ExecutableStr; },
                (TextBox ctrl) => { ctrl.Text = String.Empty; },
                (TextBox ctrl, PlugInDescription plugin_descr) => { plugin_descr.ExecutableStr = ctrl.Text; },
                (TextBox ctrl, PlugInDescription plugin_descr) => { ctrl.Enabled = ((plugin_descr != null) ? plugin_descr.IsModifableExecutePath : false); });
            // The label stands in for the whole radio group. Loading maps IntervalMode to one
            // radio, clearing selects WholeFile, and storing reads the checked radio back into
            // IntervalMode.
            li.Bind<Label>(labelExportRange,
                (Label ctrl, PlugInDescription plugin_descr) => { SetUIControlsByPluginIntervalMode(plugin_descr.IntervalMode); },
                (Label ctrl) => { SetUIControlsByPluginIntervalMode(PlugInIntervalMode.WholeFile); },
                (Label ctrl, PlugInDescription plugin_descr) => { plugin_descr.IntervalMode = GetPlugInIntervalModeFromUIControls(); },
                (Label ctrl, PlugInDescription plugin_descr) =>
                {
                    // Besides the range radios, this callback drives the path row. An item with
                    // ServiceID "process" gets its path label, box and browse button disabled,
                    // whatever its IsModifableExecutePath says.
                    if (plugin_descr != null)
                    {
                        ctrl.Enabled = plugin_descr.IsModifableInterval;
                        radioButtonWholeFile.Enabled = plugin_descr.IsModifableInterval;
                        radioButtonMarkers.Enabled = plugin_descr.IsModifableInterval;
                        radioButtonMarkersOrWholeFile.Enabled = plugin_descr.IsModifableInterval;
                        radioButtonByUserRequest.Enabled = plugin_descr.IsModifableInterval;
                        var process_parameters_disabled = (plugin_descr.Parameters.ServiceID == "process");
                        labelPath.Enabled = textBoxPath.Enabled = buttonEditPath.Enabled = (!process_parameters_disabled);
                    }
                    else
                    {
                        // With no item selected, the path row, the range label and all four radios
                        // are disabled together.
                        labelPath.Enabled = textBoxPath.Enabled = buttonEditPath.Enabled = false;
                        radioButtonByUserRequest.Enabled = radioButtonMarkersOrWholeFile.Enabled = radioButtonMarkers.Enabled = radioButtonWholeFile.Enabled = ctrl.Enabled = false;
                    }
                });
            li.Bind<CheckBox>(checkBoxExportRawData,
                (CheckBox ctrl, PlugInDescription plugin_descr) => { ctrl.Checked = plugin_descr.IsRawDataMode; },
                (CheckBox ctrl) => { ctrl.Checked = false; },
                (CheckBox ctrl, PlugInDescription plugin_descr) => { plugin_descr.IsRawDataMode = ctrl.Checked; },
                (CheckBox ctrl, PlugInDescription plugin_descr) => { ctrl.Enabled = ((plugin_descr != null) ? plugin_descr.IsModifableDataType : false); });
            // The box is inverted against the item: checked means artifacts are excluded, so
            // ArtifactsIncludeEnabled is stored as the negation. The cleared state (checked)
            // therefore corresponds to ArtifactsIncludeEnabled being false.
            li.Bind<CheckBox>(checkBoxExportWithoutArtefacts,
                (CheckBox ctrl, PlugInDescription plugin_descr) => { ctrl.Checked = !plugin_descr.ArtifactsIncludeEnabled; },
                (CheckBox ctrl) => { ctrl.Checked = true; },
                (CheckBox ctrl, PlugInDescription plugin_descr) => { plugin_descr.ArtifactsIncludeEnabled = !ctrl.Checked; },
                (CheckBox ctrl, PlugInDescription plugin_descr) => { ctrl.Enabled = ((plugin_descr != null) ? plugin_descr.IsModifableArtifactExclusion : false); });

            // Keeps the tooltip in step with the path text, including text set by the browse
            // button or by loading an item, so a long path can be read in full.
            textBoxPath.TextChanged += delegate(Object sender, EventArgs args)
            {
                textBoxPath.ScreenTip.Text = textBoxPath.Text;
            };

            // With Add hidden, the Load button is the visible way to bring in items, even though
            // the interface still holds buttonAddPlugin and allows ADD_ITEM when nothing is
            // selected.
            this.buttonAddPlugin.Visible = false;
        }

        /// <summary>
        /// Any mode other than the three listed, ByUserRequest included, selects the hidden radio.
        /// </summary>
        private void SetUIControlsByPluginIntervalMode(PlugInIntervalMode interval)
        {
            switch (interval)
            {
                case PlugInIntervalMode.WholeFile: radioButtonWholeFile.Checked = true; break;
                case PlugInIntervalMode.Markers: radioButtonMarkers.Checked = true; break;
                case PlugInIntervalMode.MarkersOrWholeFile: radioButtonMarkersOrWholeFile.Checked = true; break;
                default: radioButtonByUserRequest.Checked = true; break;
            }
        }

        /// <summary>
        /// Falls back to WholeFile when no other radio is checked. For example, a Markers item
        /// loads as radioButtonMarkers checked and is stored back as Markers.
        /// </summary>
        private PlugInIntervalMode GetPlugInIntervalModeFromUIControls()
        {
            if (radioButtonByUserRequest.Checked)
                return PlugInIntervalMode.ByUserRequest;
            if (radioButtonMarkers.Checked)
                return PlugInIntervalMode.Markers;
            if (radioButtonMarkersOrWholeFile.Checked)
                return PlugInIntervalMode.MarkersOrWholeFile;
            return PlugInIntervalMode.WholeFile;
        }

        /// <summary>
        /// Prefills the shared dialog with the current path and its folder. Filter index 1 is the
        /// first (*.exe) entry because the index is 1-based. Only OK writes the text box, which
        /// also refreshes the tooltip through TextChanged.
        /// </summary>
        private void buttonEditPath_Click(object sender, EventArgs e)
        {
            this.openFileDialog.AddExtension = false;
            this.openFileDialog.FileName = textBoxPath.Text;
            this.openFileDialog.InitialDirectory = CommonProc.ExtractPath(textBoxPath.Text, true);
            this.openFileDialog.Filter = String.Format(@"{0} (*.exe)|*.exe|{1} (*.*)|*.*", Strings.PluginOptionsPage_DialogPath_Filter_Exe, Ralvidor.CommonData.CommonStrings.Common_AllFiles_Mask);
            this.openFileDialog.FilterIndex = 1;
            // The process's current directory is restored after the dialog closes, so browsing
            // here does not move it.
            this.openFileDialog.RestoreDirectory = true;
            if (openFileDialog.ShowDialog(this) == DialogResult.OK)
            {
                var file_name = openFileDialog.FileName;
                textBoxPath.Text = file_name;
            }
        }


        #endregion

        #region Handler


        /// <summary>
        /// The order matters: the library is attached before the galleries are populated, because
        /// both populate calls read li.Library.
        /// </summary>
        public override void InitializePage()
        {
            li.Library = AppSharedData.PlugInLib;

            li.PopulateIconsGallery();
            li.UpdateMainGalleryEnvironment(li.Library.InItem, true, true);

            // Adds three entries in this order: Processed, Raw and RawNormalized, each flagged
            // NotReadOnly.
            CommonData.GallerySupport.GalleryExtentions.Populate(LSLModeSource, () =>
            {
                LSLModeSource.Add(new CommonData.GallerySupport.GalleryValue<SystemParameters.LSLDataTransferMode>(
                    SystemParameters.LSLDataTransferMode.Processed, Strings.PluginOptionsPage_DataType_Processed,
                    null, null, null, CommonData.GallerySupport.GalleryValueFlags.NotReadOnly));
                LSLModeSource.Add(new CommonData.GallerySupport.GalleryValue<SystemParameters.LSLDataTransferMode>(
                    SystemParameters.LSLDataTransferMode.Raw, Strings.PluginOptionsPage_DataType_Raw,
                    null, null, null, CommonData.GallerySupport.GalleryValueFlags.NotReadOnly));
                LSLModeSource.Add(new CommonData.GallerySupport.GalleryValue<SystemParameters.LSLDataTransferMode>(
                    SystemParameters.LSLDataTransferMode.RawNormalized, Strings.PluginOptionsPage_DataType_Raw_Normalized,
                    null, null, null, CommonData.GallerySupport.GalleryValueFlags.NotReadOnly));
                }, true);

            // Selects the entry whose value matches the configured LSLTransferMode.
            galleryLSLMode.SelectedItem = LSLModeSource.
                FirstOrDefaultOrFirst(x => (x.Value == AppSharedData.conf.SysPar.LSLTransferMode));

            // The LSL controls are locked while the data-transfer server runs. The checkbox is
            // also hidden, and SaveConfigParameters reads only the gallery, so the gallery alone
            // decides the saved mode.
            galleryLSLMode.Enabled = !DataTransfer.isServerStarted;

            checkBoxTransferRawData.Checked = (AppSharedData.conf.SysPar.LSLTransferMode == SystemParameters.LSLDataTransferMode.Raw);
            checkBoxTransferRawData.Enabled = !DataTransfer.isServerStarted;
            checkBoxTransferRawData.Visible = false;

            // The as-cast yields null when InItem is not a PlugInDescription, and that null is
            // passed on as the selection.
            var set_current = li.Library.InItem as PlugInDescription;
            li.SetCurrentItem(set_current);
        }
        /// <summary>
        /// Refreshes the gallery around the library's InItem on every entry to the page, so it
        /// reflects what was last saved.
        /// </summary>
        public override void BeforePageEnter(bool Initialiation)
        {
            li.UpdateMainGalleryEnvironment(li.Library.InItem, true, true);
        }
        /// <summary>
        /// Fits the gallery item width each time the page is shown, after the refresh done in
        /// BeforePageEnter.
        /// </summary>
        public override void AfterPageEnter()
        {
            GalleryExt.SetGalleryItemWidth(galleryPlugins);
        }
        public override void SaveConfigParameters() // client <- data
        {
            // Runs the same before-change step used when switching items, so the current item gets
            // the status reset from the handler above before it is stored.
            li.FireBeforeCurrentItemChanged();

            if (li != null && li.CurrentItem != null)
            {
                // The current item becomes both InItem and OutItem, and the next InitializePage or
                // BeforePageEnter reopens the library on it.
                li.Library.InItem = li.Library.OutItem = li.CurrentItem;
            }

            // The mode is written only when the selection is a GalleryValue of the LSL mode type;
            // otherwise the configured mode is left unchanged.
            if (galleryLSLMode != null && galleryLSLMode.SelectedItem != null)
            {
                CommonData.GallerySupport.GalleryValue<SystemParameters.LSLDataTransferMode> selected =
                    galleryLSLMode.SelectedItem as CommonData.GallerySupport.GalleryValue<SystemParameters.LSLDataTransferMode>;
                if (selected != null)
                    AppSharedData.conf.SysPar.LSLTransferMode = selected.Value;
            }

            // ORs in the PlugIn flag so that scopes added by other pages stay set.
            AppSharedData.ComplexUpdateSelectorScope |= SelectorScope.PlugIn;
        }
        /// <summary>
        /// Detaches the library; InitializePage must attach it again before li is used.
        /// </summary>
        public override void SessionOver()
        {
            li.Library = null;
        }
        
        
        
        /// <summary>
        /// DPI scaling runs only once per page, guarded by PageScaled, because repeating it would
        /// scale sizes again. Text and widths are redone on every call. ResumeLayout sits in
        /// finally so the suspend is undone even if a step throws, and false skips an immediate
        /// layout pass.
        /// </summary>
        public override void TuneView()
        {
            try
            {
                this.SuspendLayout();
                if (!PageScaled)
                {
                    SizingAndSpacing.ScaleFormDpi(this);
                    galleryPlugins.ItemHeight = (int)(galleryPlugins.ItemHeight * SizingAndSpacing.systemScaleFactor);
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
        /// Fits labels, checkboxes, radios and the LSL gallery to their localized text, so it must
        /// run after Localize.
        /// </summary>
        private void ResizeControls()
        {
            SizingAndSpacing.SetLabelWidth(labelLSLDataType, true);//_SC_UPGRADE_

            SizingAndSpacing.SetLabelWidth(labelExportRange, true);
            // The three editor labels are fitted to their text and then given equal widths so
            // their inputs line up; the foreach cast holds because all three are Labels.
            Elegant.Ui.Control[] group_resize = new Elegant.Ui.Control[] { labelPluginName, labelPluginShortcut, labelPluginIcon };
            foreach (Label label in group_resize)
            {
                SizingAndSpacing.SetLabelWidth(label, true);
            }
            SizingAndSpacing.EqualizeControlsWidth(group_resize, false);
            // Applies on every call and replaces the height set during the first scaling. For
            // example, a scale factor of 1.25 gives 36 × 1.25 = 45 pixels; the int cast drops any
            // fraction.
            galleryPlugins.ItemHeight = (int)(36 * SizingAndSpacing.systemScaleFactor);     //2 lines of text
            SizingAndSpacing.SetCheckBoxWidth(checkBoxTransferRawData);
            SizingAndSpacing.SetCheckBoxWidth(checkBoxIsActive);
            SizingAndSpacing.SetCheckBoxWidth(checkBoxExportRawData);
            SizingAndSpacing.SetCheckBoxWidth(checkBoxExportWithoutArtefacts);

            SizingAndSpacing.SetRadioWidth(radioButtonMarkers);
            SizingAndSpacing.SetRadioWidth(radioButtonMarkersOrWholeFile);
            SizingAndSpacing.SetRadioWidth(radioButtonWholeFile);
            SizingAndSpacing.SetRadioWidth(radioButtonByUserRequest);

            SizingAndSpacing.SetTextDropDownGalleryWidth(galleryLSLMode, true, true);//_SC_UPGRADE_
            galleryLSLMode.ItemWidth = SizingAndSpacing.ScaledPixels(galleryLSLMode.Width);
        }


        /// <summary>
        /// Fills every caption and tooltip from the string resources; TuneView calls it before
        /// ResizeControls, which sizes controls by this text.
        /// </summary>
        private void Localize()//_SC_UPGRADE_
        {
            labelCaption.Text = Strings.PluginOptionsPage_Caption;
            
            separatorLibrary.Text = Strings.PluginOptionsPage_separatorLibrary;
            // Invalidate makes each separator repaint with its new caption.
            separatorLibrary.Invalidate();
            separatorParameters.Text = Strings.PluginOptionsPage_separatorParameters;
            separatorParameters.Invalidate();
            separatorOnlineExport.Text = Strings.PluginOptionsPage_separatorExportOptions_Text;
            separatorOnlineExport.Invalidate();

            this.labelPluginIcon.Text = Strings.ApplicationOptionsDlg_labelIcon;
            this.labelPluginName.Text = Strings.ApplicationOptionsDlg_labelName;
            this.labelPluginShortcut.Text = Strings.ApplicationOptionsDlg_labelShortcut;

            this.textBoxPluginName.ScreenTip.Text = Strings.PluginOptionsPage_Name_Tip;
            this.galleryBandIcon.ScreenTip.Text = Strings.PluginOptionsPage_Icon_Tip;
            this.textBoxPluginShortcut.ScreenTip.Text = Strings.PluginOptionsPage_Shortcut_Tip;

            this.checkBoxIsActive.Text = Strings.PluginOptionsPage_checkBoxIsActive_Text;
            this.checkBoxIsActive.ScreenTip.Text = Strings.PluginOptionsPage_checkBoxIsActive_Tip;
            this.labelPath.Text = Strings.PluginOptionsPage_labelPath_Text;
            this.buttonEditPath.ScreenTip.Text = Strings.PluginOptionsPage_buttonEditPath_Tip;
            this.labelExportRange.Text = Strings.PluginOptionsPage_labelExportRange_Text;
            this.radioButtonMarkers.Text = Strings.PluginOptionsPage_radioButtonMarkers_Text;
            this.radioButtonMarkersOrWholeFile.Text = Strings.PluginOptionsPage_radioButtonMarkersOrWholeFile_Text;
            this.radioButtonWholeFile.Text = Strings.PluginOptionsPage_radioButtonWholeFile_Text;
            this.radioButtonMarkers.ScreenTip.Text = Strings.PluginOptionsPage_radioButtonMarkers_Tip;
            this.radioButtonMarkersOrWholeFile.ScreenTip.Text = Strings.PluginOptionsPage_radioButtonMarkersOrWholeFile_Tip;
            this.radioButtonWholeFile.ScreenTip.Text = Strings.PluginOptionsPage_radioButtonWholeFile_Tip;

            this.labelLSLDataType.Text = Strings.PluginOptionsPage_labelDataType_Text;
            // The label and the gallery share a single tooltip text.
            this.galleryLSLMode.ScreenTip.Text = this.labelLSLDataType.ScreenTip.Text = Strings.PluginOptionsPage_DataType_Tip;
            
            this.checkBoxExportWithoutArtefacts.Text = Strings.PluginOptionsPage_checkBoxExportWithoutArtefacts_Text;
            this.checkBoxExportWithoutArtefacts.ScreenTip.Text = Strings.PluginOptionsPage_checkBoxExportWithoutArtefacts_Tip;
            this.checkBoxExportRawData.Text = Strings.PluginOptionsPage_checkBoxExportRawData_Text;
            this.checkBoxExportRawData.ScreenTip.Text = Strings.PluginOptionsPage_checkBoxExportRawData_Tip;
            

            this.buttonLoadPlugin.ScreenTip.Text = Strings.PluginOptionsPage_buttonLoad_Tip;
            this.buttonUpPlugin.ScreenTip.Text = Strings.PluginOptionsPage_buttonMoveUp_Tip;
            this.buttonDownPlugin.ScreenTip.Text = Strings.PluginOptionsPage_buttonMoveDown_Tip;
            this.buttonDeletePlugin.ScreenTip.Text = Strings.PluginOptionsPage_buttonDelete_Tip;

        }
        
        private void buttonLoad_Click(object sender, EventArgs e)
        {
            // Passing null leaves the dialog's starting folder to its default.
            OpenPlugins(null);
        }

        /// <summary>
        /// Imports each selected XML file in turn. The last import that succeeds becomes the
        /// current item, and the gallery is repopulated once, only if at least one import
        /// succeeded. For example, with three files where the third fails, the second is selected;
        /// if all fail, nothing is refreshed.
        /// </summary>
        private void OpenPlugins(string OriginalPath)
        {
            OpenFileDialog fdOpen = new OpenFileDialog();

            fdOpen.RestoreDirectory = false;
            fdOpen.Multiselect = true;
            fdOpen.Title = Strings.PluginOptionsPage_DialogOpen_Title;
            fdOpen.InitialDirectory = OriginalPath;
            fdOpen.Filter = String.Format(@"{0} (*.xml)| *.xml", Strings.PluginOptionsPage_DialogOpen_Filter_XML);
            fdOpen.FilterIndex = 0;

            if (fdOpen.ShowDialog() != DialogResult.OK)
                return;

            PlugInDescription f = null;

            bool burst = fdOpen.FileNames.Length > 1;
            foreach (string file in fdOpen.FileNames)
            {
                PlugInDescription item = ImportPlugin(file, burst);
                if (item != null)
                    f = item;
            }

            if (f != null)
            {
                li.PopulateGalleryLibrary(null, false);
                li.SetCurrentItem(f);
            }
        }

        /// <summary>
        /// Returns null when the file cannot be read or the item is refused. Each failing file
        /// shows its own message box, so a multi-file import can show several.
        /// </summary>
        private PlugInDescription ImportPlugin(string fileName, bool MultipleAddMode)
        {
            XmlSerializer ser = Ralvidor.CommonData.XmlSerialization.XmlSerializerService.GetXmlSerializer<PlugInDescription>();
            string err_description = null;
            PlugInDescription plugin = li.Library.ReadLibraryItem(ser, fileName, ref err_description);

            if (plugin != null)
            {
                // An imported item starts in InInitialization, like a newly created one.
                plugin.Parameters.Status = LibraryItemStatus.InInitialization;

                string thumbnail_name = plugin.Parameters.Thumbnail;
                // The thumbnail is resolved next to the XML file and copied, overwriting, into the
                // library folder. The copy happens only when both paths stay inside their folders.
                // For example, thumbnail "..\x.png" for C:\lib\in\a.xml resolves to C:\lib\x.png
                // and is skipped. A failed copy is ignored, and UpdateThumbnail runs either way.
                if (!String.IsNullOrEmpty(thumbnail_name))
                {
                    string src_path = CommonProc.ExtractPath(fileName, true);

                    var src = System.IO.Path.Combine(src_path, thumbnail_name);
                    var dest = System.IO.Path.Combine(li.Library.BaseLibraryPath, thumbnail_name);

                    try
                    {
                        if (IsInsideFolder(src_path, src) && IsInsideFolder(li.Library.BaseLibraryPath, dest))
                            System.IO.File.Copy(src, dest, true);
                    }
                    catch (Exception)
                    {
                    }
                    plugin.UpdateThumbnail();
                }

                // A file with ServiceID "process" is refused with an error. Otherwise the matching
                // service item gives up its executable path and is removed from the library. When
                // no service item matches, ServiceID is cleared.
                string service_path = null;
                if (plugin.Parameters.ServiceID != null)
                {
                    if (plugin.Parameters.ServiceID == "process")
                    {
                        err_description = Strings.PluginOptionsPage_OpenError_ProcessIsInvalid;
                        plugin = null;
                    }

                    if (plugin != null)
                    {
                        PlugInProcess srv = li.Library.GetServiceItem(plugin.Parameters.ServiceID);
                        if (srv != null)
                        {
                            service_path = srv.ExecutableStr;
                            li.Library.Remove(srv);
                        }
                        else
                            plugin.Parameters.ServiceID = null;
                    }
                }

                // A path taken from a service item wins. Otherwise the path is cleared and
                // DetectPlugIn is called on the item. The item is active only if a non-empty path
                // results.
                if (plugin != null)
                {
                    if (!String.IsNullOrEmpty(service_path))
                        plugin.ExecutableStr = service_path;
                    else
                    {
                        plugin.ExecutableStr = null;
                        PlugInManager.DetectPlugIn(plugin);
                    }
                    plugin.Active = (!String.IsNullOrEmpty(plugin.ExecutableStr));
                    li.Library.Add(plugin);
                }
            }

            // The error is shown whenever a description was set, including one reported by
            // ReadLibraryItem, and the message names the file.
            if (err_description != null)
            {
                string message = String.Format(Strings.PluginOptionsPage_OpenError_Message, fileName, err_description);
                Ralvidor.MBox.ShowSplitted(message, SystemIcons.Error, MessageBoxButtons.OK, Ralvidor.MBoxFlags.DefaultAsNo);
            }
            return plugin;
        }

        /// <summary>
        /// Both paths are made absolute, which resolves ".." segments; an empty folder stands for
        /// the current directory. A separator is appended so that C:\lib does not match
        /// C:\library\x. The prefix test ignores case.
        /// </summary>
        private static bool IsInsideFolder(string folder, string path)
        {
            string base_full = System.IO.Path.GetFullPath(String.IsNullOrEmpty(folder) ? "." : folder);
            if (!base_full.EndsWith(System.IO.Path.DirectorySeparatorChar.ToString()))
                base_full += System.IO.Path.DirectorySeparatorChar;
            string full = System.IO.Path.GetFullPath(path);
            return full.StartsWith(base_full, StringComparison.OrdinalIgnoreCase);
        }

        #endregion
    }
}
