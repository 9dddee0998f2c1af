/*
 * Provides an options-dialog page for editing two lists of occurrence templates, probes and
 * labels, which both live in one shared template library and are split by GlobalType. The
 * constructor builds the designer controls, inserts six colour drop-downs into the two editor
 * panels, and then creates two LibraryInterface objects, binding each editor control to template
 * fields with delegates that load, clear and write back a value. The dialog drives the rest.
 * InitializePage attaches the shared library and fills the galleries, and TuneView scales the
 * page, fills the style list, localizes and sizes the controls. SaveConfigParameters pushes the
 * current items through the before-change handler and raises the occurrence update scope, and
 * SessionOver detaches the library again.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Ralvidor.CommonData;
using Ralvidor.CommonData.GallerySupport;
using Ralvidor.EEG9.Controls;
using Elegant.Ui;
using DataTable = System.Data.DataTable;
using Ralvidor.EEG9.Properties;
using System.Text.RegularExpressions;
using Label = Elegant.Ui.Label;
using TextBox = Elegant.Ui.TextBox;
using Button = Elegant.Ui.Button;
using CheckBox = Elegant.Ui.CheckBox;

namespace Ralvidor.EEG9 {
    /// <summary>
    /// Probes sit in table columns 0 and 1 and labels in columns 2 and 3, each side with its own
    /// LibraryInterface, item gallery, button column and editor panel.
    /// </summary>
    internal class LabelsOptionsPage : ParametersPageBase {
        /// <summary>
        /// Manages the label side: which items are visible, the add, delete and move buttons, the
        /// name, shortcut and icon editors, and the control bindings set up in
        /// SetupLibraryInterfaces.
        /// </summary>
        private LibraryInterface<OccurrenceTemplate> libraryInterfaceLabels;
        /// <summary>
        /// Manages the probe side in the same way, over the same shared library as
        /// libraryInterfaceLabels.
        /// </summary>
        private LibraryInterface<OccurrenceTemplate> libraryInterfaceProbes;
        /// <summary>
        /// The six colour galleries and their More Colors buttons are not created by the designer.
        /// AddColorBox assigns them through ref parameters, so they stay null until AddColorBoxes
        /// has run in the constructor.
        /// </summary>
        private ColorDropDownGallery galleryLabelsBackColor_;
        /// <summary>
        /// The button's Tag holds the gallery it belongs to, so OnMoreColorsButttonClick can find
        /// that gallery.
        /// </summary>
        private MoreColorsButton buttonMoreColorsLabelBack;
        private ColorDropDownGallery galleryLabelsTextColor_;
        private MoreColorsButton buttonMoreColorsLabelText;
        private ColorDropDownGallery galleryLabelsFrameColor_;
        private MoreColorsButton buttonMoreColorsLabelFrame;
        private ColorDropDownGallery galleryProbesBackColor_;
        private MoreColorsButton buttonMoreColorsProbesBack;
        private ColorDropDownGallery galleryProbesTextColor_;
        private MoreColorsButton buttonMoreColorsProbesText;
        private ColorDropDownGallery galleryProbesFrameColor_;
        private MoreColorsButton buttonMoreColorsProbesFrame;

        /// <summary>
        /// Holds the designer's non-control components. Dispose releases it before calling the base
        /// class.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private Elegant.Ui.Separator separatorProbes;
        private Elegant.Ui.Button buttonUpLabel;
        private Elegant.Ui.Button buttonDeleteLabel;
        private Elegant.Ui.Button buttonDownLabel;
        private Elegant.Ui.Button buttonUpProbe;
        private Elegant.Ui.Button buttonDeleteProbe;
        private Elegant.Ui.Button buttonDownProbe;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanelMain;
        /// <summary>
        /// The main list of label templates. Its ItemHeight is set in the constructor and again in
        /// ResizeControls, and its item width is set in AfterPageEnter.
        /// </summary>
        private GalleryExt galleryLabels;
        private GalleryExt galleryProbes;
        /// <summary>
        /// Set as GalleryIcon of the probe interface, and filled by PopulateIconsGallery in
        /// InitializePage.
        /// </summary>
        private ImageDropDownGallery galleryProbeIcon;
        private ImageDropDownGallery galleryLabelIcon;
        private Elegant.Ui.Label labelTxtColPr;
        private Elegant.Ui.Label labelFrmColPr;
        private Elegant.Ui.Label labelBkPr;
        /// <summary>
        /// Bound to the template's Text field: a null Text means checked.
        /// </summary>
        private Elegant.Ui.CheckBox checkBoxTextEditing;
        /// <summary>
        /// Wrapped in a TextBoxShortcutWrapper together with the remap and remove callbacks passed
        /// to the constructor.
        /// </summary>
        private Elegant.Ui.TextBox textBoxLabelsShortcut;
        private Elegant.Ui.Label labelTxtColLbl;
        /// <summary>
        /// Its DataSource is LabelStyleGallerySource, which stays empty until TuneView fills it.
        /// </summary>
        private TextDropDownGallery galleryLabelStyle;
        private Elegant.Ui.Label labelBkLbl;
        private Elegant.Ui.Label labelFrmColLbl;
        /// <summary>
        /// Bound to IntervalPresent, where 1 means checked.
        /// </summary>
        private Elegant.Ui.CheckBox checkBoxRangeLabel;
        private Elegant.Ui.Label labelShortcutLbl;
        private FlowLayoutPanel flowPanelProbeButtons;
        private FlowLayoutPanel flowPanelLabelButtons;
        private FlowLayoutPanel flowPanelProbeControls;
        private FlowLayoutPanel flowPanelLabelControls;
        private Label labelCaption;
        private Label labelShortcutPr;
        private TextBox textBoxProbeName;
        private TextBox textBoxLabelName;
        private Label labelTbProbeName;
        private Label labelGlProbeIcon;
        private Label labelTbLabelName;
        private Label labelGlLabelIcon;
        private Label labelStyle;
        private TextBox textBoxProbeShortcut;
        private Separator separatorLabels;
        private Button buttonAddLabel;
        private Button buttonAddProbe;

        /// <summary>
        /// This returns the main table panel of the page.
        /// </summary>
        public override TableLayoutPanel GetTableLayoutPanel() { return tableLayoutPanelMain; }

        /// <summary>
        /// This is the source for the label style gallery. It is filled in TuneView and read when
        /// matching DispStyle.
        /// </summary>
        private BindingList<GalleryValue<OccurrenceDisplayStyle>> LabelStyleGallerySource = new BindingList<GalleryValue<OccurrenceDisplayStyle>>() { AllowEdit = true, AllowNew = true, AllowRemove = true };

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="AppOptDlg"> Reference to nesting ApplicationOptionsDlg object.</param>
        /// <param name="remap">Callback to reasign shortcut.</param>
        /// <param name="remove">Callback to remove shortcut.</param>
        internal LabelsOptionsPage(ApplicationOptionsDlg AppOptDlg, ShortсutRemapDelegate<OccurrenceTemplate> remap = null, ShortCutRemoveDelegate<OccurrenceTemplate> remove = null) : base(AppOptDlg, false) {
            // Must run first, because AddColorBoxes inserts into the designer's flow panels and
            // SetupLibraryInterfaces reads the designer's buttons, galleries and text boxes.
            InitializeComponent();
            // Both separators span two table columns in the designer layout and are passed here
            // together.
            FitSpanningControls(separatorProbes, separatorLabels);

            // Runs before SetupLibraryInterfaces, because the colour Bind calls take the gallery
            // fields. Until AddColorBox assigns them, those fields are null.
            AddColorBoxes();
            
            // The remap and remove callbacks go only to the two shortcut wrappers built inside.
            SetupLibraryInterfaces(remap, remove);

            // The designer heights are scaled once here. ResizeControls later overwrites both with
            // 36 scaled by the same factor.
            galleryLabels.ItemHeight = (int)(galleryLabels.ItemHeight * SizingAndSpacing.systemScaleFactor);
            galleryProbes.ItemHeight = (int)(galleryProbes.ItemHeight * SizingAndSpacing.systemScaleFactor);

            // One handler serves both interfaces. It tells them apart through the sender.
            libraryInterfaceLabels.BeforeCurrentItemChanged += libraryInterface_BeforeCurrentItemChanged;
            libraryInterfaceProbes.BeforeCurrentItemChanged += libraryInterface_BeforeCurrentItemChanged;

            // The list is bound here while still empty. TuneView fills it through Populate later.
            galleryLabelStyle.DataSource = LabelStyleGallerySource;
            // Each style item's tooltip is taken from its UserValue property.
            galleryLabelStyle.ItemTooltipTextPropertyName = @"UserValue";
            ProcessControls(this);
        }

        /// <summary>
        /// Every Bind call passes three delegates: the first copies a template field into the
        /// control, the second resets the control when there is no item, and the third copies the
        /// control's value back into the template.
        /// </summary>
        private void SetupLibraryInterfaces(ShortсutRemapDelegate<OccurrenceTemplate> remap = null, ShortCutRemoveDelegate<OccurrenceTemplate> remove = null) {

            // A new probe starts with the Probe type, the frame and top-triangle style, and the
            // Probe_00_32 thumbnail. The icon pattern below builds names in the same Probe_{0}_32
            // form.
            libraryInterfaceProbes =
                new LibraryInterface<OccurrenceTemplate>(
                    () => new OccurrenceTemplate() {
                        GlobalType = GlobalOccurrenceType.Probe,
                        Text = Strings.LabelsOptionsPage_NewProbe,
                        DispStyle = OccurrenceDisplayStyle.ProbeFrame | OccurrenceDisplayStyle.ProbeCornerTriangeTop,
                        Parameters =  new LibraryItemParameters {
                            Thumbnail = "Probe_00_32",
                            Name = Strings.LabelsOptionsPage_NewProbe
                        }
                    }
                    ) {
                        // Probes and labels share one library. Each interface shows only its own
                        // GlobalType and hides service items, so service templates never appear on
                        // this page.
                        VisibleItems = x=> x.GlobalType == GlobalOccurrenceType.Probe && !x.IsService,
                        ButtonAdd = buttonAddProbe,
                        ButtonDelete = buttonDeleteProbe,
                        ButtonMoveDown = buttonDownProbe,
                        ButtonMoveUp = buttonUpProbe,
                        GalleryIcon = galleryProbeIcon,
                        GalleryLibrary = galleryProbes,
                        TextBoxName = textBoxProbeName,
                        TextBoxShortcut = new TextBoxShortcutWrapper<OccurrenceTemplate>(textBoxProbeShortcut, remap, remove),
                        IconPattern = @"Probe_{0}_32",
                        ThumbnailSizeMode = LibraryItemThumbnailSizeMode.Large,
                        ParentControl = this,
                    };
            
            // The name box only writes back into Text. Loading and clearing it is left to the
            // interface, which also owns TextBoxName.
            libraryInterfaceProbes.Bind<TextBox>(
                                          textBoxProbeName,
                                          (c, i) => { },
                                          c => { },
                                          (c, i) => {
                                              // For a probe, Text simply follows the name box.
                                              // Labels have no binding here, and their Text is set
                                              // by the text-editing checkbox instead.
                                              i.Text = c.Text;
                                          }, null);
            // The probe background, text and frame colours each use their own gallery, created in
            // AddColorBoxes.
            libraryInterfaceProbes.Bind<ColorDropDownGallery>(
                                          galleryProbesBackColor_,
                                          (c, i) => {
                                              // The colours are stored as ints and converted both
                                              // ways. Clearing the selection shows black, but
                                              // nothing is written back to the item until the
                                              // write delegate runs.
                                              c.ActiveColor = GraphicUtility.IntToColor(i.BackColor);
                                          },
                                          c => {
                                              c.ActiveColor = Color.Black;
                                          },
                                          (c, i) => {
                                              i.BackColor = GraphicUtility.ColorToInt(c.ActiveColor);
                                          }, null);
            // The text colour uses the same load, clear and write pattern as the background colour
            // above, applied to TextColor.
            libraryInterfaceProbes.Bind<ColorDropDownGallery>(
                                          galleryProbesTextColor_,
                                          (c, i) => {
                                              c.ActiveColor = GraphicUtility.IntToColor(i.TextColor);
                                          },
                                          c => {
                                              c.ActiveColor = Color.Black;
                                          },
                                          (c, i) => {
                                              i.TextColor = GraphicUtility.ColorToInt(c.ActiveColor);
                                          }, null);
            // The frame colour uses the same pattern, applied to FrameColor.
            libraryInterfaceProbes.Bind<ColorDropDownGallery>(
                                          galleryProbesFrameColor_,
                                          (c, i) => {
                                              c.ActiveColor = GraphicUtility.IntToColor(i.FrameColor);
                                          },
                                          c => {
                                              c.ActiveColor = Color.Black;
                                          },
                                          (c, i) => {
                                              i.FrameColor = GraphicUtility.ColorToInt(c.ActiveColor);
                                          }, null);


            // A new label starts as a point label (IntervalPresent 0) with the horizontal frame
            // style, which is the first entry in the style list.
            libraryInterfaceLabels = new LibraryInterface<OccurrenceTemplate>(
                    () => new OccurrenceTemplate() {
                        GlobalType = GlobalOccurrenceType.Label,
                        Text = Strings.LabelsOptionsPage_NewLabel,
                        DispStyle = OccurrenceDisplayStyle.LabelCornerHorisontalUp | OccurrenceDisplayStyle.LabelFrame,
                        IntervalPresent = 0,
                        Parameters = new LibraryItemParameters {
                            Thumbnail = "Label_00_32",
                            Name = Strings.LabelsOptionsPage_NewLabel
                        }
                    }
                ) {
                    // Labels use the same shared-library filter as probes, keyed on
                    // GlobalType.Label.
                    VisibleItems = x=> x.GlobalType == GlobalOccurrenceType.Label && !x.IsService,
                    ButtonAdd = buttonAddLabel,
                    ButtonDelete = buttonDeleteLabel,
                    ButtonMoveDown = buttonDownLabel,
                    ButtonMoveUp = buttonUpLabel,
                    GalleryIcon = galleryLabelIcon,
                    GalleryLibrary = galleryLabels,
                    TextBoxName = textBoxLabelName,
                    TextBoxShortcut = new TextBoxShortcutWrapper<OccurrenceTemplate>(textBoxLabelsShortcut, remap, remove),
                    IconPattern = @"Label_{0}_32",
                    ThumbnailSizeMode = LibraryItemThumbnailSizeMode.Large,
                    ParentControl = this,
                };
            // The interval flag is an int, not a bool. The checkbox writes only 1 or 0, and only
            // the value 1 reads back as checked, so any other stored number shows as unchecked and
            // is saved back as 0.
            libraryInterfaceLabels.Bind<CheckBox>(
                                          checkBoxRangeLabel,
                                          (c, i) => { c.Checked = i.IntervalPresent == 1; },
                                          c => { c.Checked = false; },
                                          (c, i) => { i.IntervalPresent = c.Checked ? 1 : 0; }, null);
            // The text-editing checkbox is stored in the template's Text field: checked writes
            // null, unchecked copies the name from Parameters.Name. Reading it back, a null Text
            // is what marks the box as checked, so any other code that sets Text to null on a
            // label template turns instant editing on.
            libraryInterfaceLabels.Bind<CheckBox>(
                                          checkBoxTextEditing,
                                          (c, i) => { c.Checked = i.Text == null; },
                                          c => { c.Checked = false; },
                                          (c, i) => { i.Text = c.Checked ? null : i.Parameters.Name; }, null);
            // The label colour bindings mirror the probe ones, but each uses its own gallery from
            // the label panel.
            libraryInterfaceLabels.Bind<ColorDropDownGallery>(
                                          galleryLabelsBackColor_,
                                          (c, i) => {
                                              c.ActiveColor = GraphicUtility.IntToColor(i.BackColor);
                                          },
                                          c => {
                                              c.ActiveColor = Color.Black;
                                          },
                                          (c, i) => {
                                              i.BackColor = GraphicUtility.ColorToInt(c.ActiveColor);
                                          }, null);
            libraryInterfaceLabels.Bind<ColorDropDownGallery>(
                                          galleryLabelsTextColor_,
                                          (c, i) => {
                                              c.ActiveColor = GraphicUtility.IntToColor(i.TextColor);
                                          },
                                          c => {
                                              c.ActiveColor = Color.Black;
                                          },
                                          (c, i) => {
                                              i.TextColor = GraphicUtility.ColorToInt(c.ActiveColor);
                                          }, null);
            libraryInterfaceLabels.Bind<ColorDropDownGallery>(
                                          galleryLabelsFrameColor_,
                                          (c, i) => {
                                              c.ActiveColor = GraphicUtility.IntToColor(i.FrameColor);
                                          },
                                          c => {
                                              c.ActiveColor = Color.Black;
                                          },
                                          (c, i) => {
                                              i.FrameColor = GraphicUtility.ColorToInt(c.ActiveColor);
                                          }, null);
            libraryInterfaceLabels.Bind<TextDropDownGallery>(
                                          galleryLabelStyle,
                                          (c, i) => {
                                              // The style is matched by exact flag equality
                                              // against the three combinations added in TuneView.
                                              // A template whose DispStyle is any other
                                              // combination gets no selected item, and the third
                                              // delegate then leaves DispStyle as it is. This only
                                              // works if TuneView has filled the source before a
                                              // label is selected; an empty source leaves every
                                              // style unselected.
                                              c.SelectedItem = LabelStyleGallerySource.FirstOrDefault(x => x.Value == i.DispStyle);
                                          },
                                          c => {
                                              // With no current item, the style gallery shows
                                              // nothing selected rather than a default.
                                              c.SelectedItem = null;
                                          },
                                          (c, i) => {
                                              // With no selection, the stored style is kept rather
                                              // than cleared, so a template with a style outside
                                              // the list keeps it through editing.
                                              if (c.SelectedItem != null) {
                                                  // The cast relies on every gallery item coming from
                                                  // LabelStyleGallerySource, which is the DataSource
                                                  // set in the constructor.
                                                  i.DispStyle = ((GalleryValue<OccurrenceDisplayStyle>)c.SelectedItem).Value;
                                              }
                                          }, null);
        }

        /// <summary>
        /// Add additional color dropdowns to replace Group buttons:
        /// colors merges with More Color...
        /// </summary>
        private void AddColorBoxes() {
            // The probe panel's layout is resumed and performed before the new controls are added
            // as well as after, so its flow positions are settled before the colour boxes are
            // inserted at fixed child indexes.
            try {
                // The page and the main table are suspended together, and the finally block
                // resumes both, so layout is not left suspended if an AddColorBox call throws.
                SuspendLayout();
                tableLayoutPanelMain.SuspendLayout();
                flowPanelProbeControls.ResumeLayout(false);
                flowPanelProbeControls.PerformLayout();

                // The indexes 7, 9 and 11 place each gallery right after its caption label. The
                // galleries are inserted in rising order, so every earlier insertion has already
                // shifted the children. For example, background goes at 7 after the background
                // label at 6, which pushes the text label to 8 so the text gallery lands at 9.
                AddColorBox(flowPanelLabelControls, ref galleryLabelsBackColor_, ref buttonMoreColorsLabelBack,  7);
                AddColorBox(flowPanelLabelControls, ref galleryLabelsTextColor_, ref buttonMoreColorsLabelText, 9);
                AddColorBox(flowPanelLabelControls, ref galleryLabelsFrameColor_, ref buttonMoreColorsLabelFrame, 11);

                // The probe panel has nine designer children and the same order of name, shortcut,
                // icon and colour labels as the label panel. The same indexes 7, 9 and 11
                // therefore work there, and the frame gallery lands at the end, after the frame
                // label at 10.
                AddColorBox(flowPanelProbeControls, ref galleryProbesBackColor_, ref buttonMoreColorsProbesBack,  7);
                AddColorBox(flowPanelProbeControls, ref galleryProbesTextColor_, ref buttonMoreColorsProbesText, 9);
                AddColorBox(flowPanelProbeControls, ref galleryProbesFrameColor_, ref buttonMoreColorsProbesFrame, 11);

            } finally {
                // The finally block resumes and lays out every container suspended above, in
                // inner-to-outer order.
                flowPanelProbeControls.ResumeLayout(false);
                flowPanelProbeControls.PerformLayout();
                tableLayoutPanelMain.ResumeLayout(false);
                tableLayoutPanelMain.PerformLayout();
                ResumeLayout();
            }
        }

        /// <summary>
        /// Add new ColorDropDownGallery in place of Group + Button.
        /// </summary>
        /// <param name="panel">Owning panel.</param>
        /// <param name="gallery">New gallery.</param>
        /// <param name="buttonMoreColors">New button "More colors ...".</param>
        /// <param name="index">Position in panel.</param>
        private void AddColorBox(FlowLayoutPanel panel, ref ColorDropDownGallery gallery, ref MoreColorsButton buttonMoreColors, int index) {

            // Assigning through ref sets the page field itself, which the Bind calls and Localize
            // use later.
            gallery = new ColorDropDownGallery(false);
            buttonMoreColors = new Elegant.Ui.MoreColorsButton();
            ((System.ComponentModel.ISupportInitialize)(gallery)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(gallery.Popup)).BeginInit();
            // 
            // buttonMoreColors
            // 
            buttonMoreColors.Text = Strings.ColorDlg_MoreColors;
            // A fixed pixel size that is not scaled here.
            buttonMoreColors.Size = new Size(144, 23);
            // All six buttons share one handler, and the Tag set next tells it which gallery to
            // open.
            buttonMoreColors.Click += this.OnMoreColorsButttonClick;
            // Stores the owning gallery so the shared click handler can look it up.
            buttonMoreColors.Tag = gallery;
            // 
            // gallery
            //
            gallery.ActiveColor = System.Drawing.Color.Empty;
            gallery.AutoScrollMinSize = new System.Drawing.Size(0, 0);
            gallery.DropDownStyle = Elegant.Ui.DropDownControlStyle.Default;
            gallery.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            // The fixed and maximum levels are given the same value, so the drop-down keeps one
            // display level.
            gallery.InformativenessFixedLevel = "Elegant.Ui.RibbonGroupButtonInformativenessLevel:SmallImageWithText";
            gallery.InformativenessMaximumLevel = "Elegant.Ui.RibbonGroupButtonInformativenessLevel:SmallImageWithText";
            // Two categories are set up, standard colours and recent colours, each with a
            // localized caption.
            gallery.ItemCategories.AddRange(new Elegant.Ui.GalleryItemCategory[] {
                            new Elegant.Ui.ColorItemCategory("StandardColors", Strings.ColorDlg_Cat_StandardColors, false, true),
                            new Elegant.Ui.ColorItemCategory("RecentColors", Strings.ColorDlg_Cat_RecentColors, false, true)});
            gallery.Padding = new System.Windows.Forms.Padding(0);
            gallery.Margin = new System.Windows.Forms.Padding(0);
            // Together with the RecentColors category, this lets picked colours be added to the
            // recent list by the gallery.
            gallery.FillRecentColorsAutomatically = true;
            gallery.Popup.FixedImageBoxWidth = 24;
            // The More Colors button becomes an item inside the gallery's popup, below the colour
            // swatches.
            gallery.Popup.Items.AddRange(new System.Windows.Forms.Control[] { buttonMoreColors });
            gallery.Popup.KeepPopupsWithOffsetPlacementWithinPlacementArea = false;
            gallery.Popup.PlacementMode = Elegant.Ui.PopupPlacementMode.Below;
            gallery.Popup.Size = new System.Drawing.Size(100, 100);
            // The popup shows at least eight swatches per row.
            gallery.PopupMinimumItemsInRowCount = 8;
            // A compact 40 by 24 box, which places the swatch next to its caption label.
            gallery.Size = new Size(40, 24);
            gallery.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::Ralvidor.EEG9.Properties.Resources.AppIcon_24)});
            // All six colour galleries share this one handler.
            gallery.SelectedItemChanged += galleryColor_SelectedItemChanged;
            ColorDropDownGallery.PopulateColorGallery(gallery);
            // Add appends the gallery at the end of the panel, and SetChildIndex then moves it to
            // the wanted position.
            panel.Controls.Add(gallery);
            panel.Controls.SetChildIndex(gallery, index);
            // The flow break puts each colour gallery on its own row, after its label.
            panel.SetFlowBreak(gallery, true);

            ((System.ComponentModel.ISupportInitialize)(gallery.Popup)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(gallery)).EndInit();
        }

        /// <summary>
        /// The cast throws if the sender is not a MoreColorsButton, so the null check only covers a
        /// null sender. The Tag must hold the gallery set in AddColorBox.
        /// </summary>
        private void OnMoreColorsButttonClick(object sender, EventArgs e) {
            MoreColorsButton b = (MoreColorsButton)sender;
            if (b != null) {
                // The Tag must have been set to the gallery in AddColorBox, or this cast fails.
                ColorDropDownGallery gallery = (ColorDropDownGallery)b.Tag;
                ColorDropDownGallery.ShowColorDialog(gallery);
            }
        }

        /// <summary>
        /// Only changes made by the user get past these checks; changes made by the bindings are
        /// ignored.
        /// </summary>
        private void galleryColor_SelectedItemChanged(object sender, GallerySelectedItemChangedEventArgs e) {
            if (!e.CausedByUser)
                return;
            var g = sender as ColorDropDownGallery;
            if (g == null)
                return;

            Color c = g.ActiveColor;
        }

        /// <summary>
        /// Initialize page when get control.
        /// </summary>
        public override void InitializePage() {
            // Both interfaces point at the same shared template library, so both icon galleries
            // and main galleries are filled from one source. The current items are cleared last,
            // after both galleries are ready, so no item is selected when the page opens.
            libraryInterfaceProbes.Library = AppSharedData.OccurrenceTemplateLib;
            // Each interface fills its own icon gallery, the one set as its GalleryIcon.
            libraryInterfaceProbes.PopulateIconsGallery();
            libraryInterfaceProbes.UpdateMainGalleryEnvironment(libraryInterfaceProbes.Library.InItem);

            libraryInterfaceLabels.Library = AppSharedData.OccurrenceTemplateLib;
            libraryInterfaceLabels.PopulateIconsGallery();
            libraryInterfaceLabels.UpdateMainGalleryEnvironment(libraryInterfaceLabels.Library.InItem);

            // Both selections are cleared after both libraries are attached and populated.
            libraryInterfaceProbes.SetCurrentItem(null);
            libraryInterfaceLabels.SetCurrentItem(null);
        }

        /// <summary>
        /// After active page.
        /// </summary>
        public override void AfterPageEnter() {
            // The item widths are set after the page becomes active, presumably once the galleries
            // have their final size.
            GalleryExt.SetGalleryItemWidth(galleryLabels);
            // Both item galleries get their widths in the same way, the labels first.
            GalleryExt.SetGalleryItemWidth(galleryProbes);
        }

        /// <summary>
        /// If click OK, store data from library.
        /// </summary>
        public override void SaveConfigParameters() {
            // Firing the before-change event pushes the current item through the same path as
            // switching items, so its status flags are set before the dialog saves. This only
            // happens while the shared library exists.
            if (AppSharedData.OccurrenceTemplateLib != null) {
                // Probes go first, then labels. The two calls are independent, because each sender
                // carries its own CurrentItem.
                libraryInterfaceProbes.FireBeforeCurrentItemChanged();
                libraryInterfaceLabels.FireBeforeCurrentItemChanged();
            }
            // This flag is OR-ed into the shared selector scope so occurrence-related views
            // update, even when the library is null.
            AppSharedData.ComplexUpdateSelectorScope |= SelectorScope.Occurrences;
        }

        /// <summary>
        /// Detaching the library at session end keeps the page from holding on to the shared
        /// template library between dialog sessions.
        /// </summary>
        public override void SessionOver() {
            // After this, neither interface has a library until InitializePage assigns the shared
            // one again.
            libraryInterfaceProbes.Library = null;
            libraryInterfaceLabels.Library = null;
        }

        /// <summary>
        /// The DPI scaling is applied only once per page, guarded by PageScaled. The style list is
        /// rebuilt on every call, and these three flag combinations are the only styles the style
        /// binding can select.
        /// </summary>
        public override void TuneView() {
            try {
                SuspendLayout();
                // PageScaled is set right after scaling, so later TuneView calls skip the DPI pass
                // and only rebuild text and sizes.
                if (!PageScaled) {
                    SizingAndSpacing.ScaleFormDpi(this);
                    PageScaled = true;
                }
                // Localize runs before ResizeControls, because the label widths are measured from
                // the localized text.
                LabelStyleGallerySource.Populate(() => {
                    // This entry equals the DispStyle given to a new label, so a freshly added
                    // label opens with this style selected.
                    LabelStyleGallerySource.Add(new GalleryValue<OccurrenceDisplayStyle>(OccurrenceDisplayStyle.LabelCornerHorisontalUp | OccurrenceDisplayStyle.LabelFrame, Strings.LabelsOptionsPage_ComboLabelStyle_Horizontal_Item));
                    // The vertical corner with a frame. Matching uses exact equality, so a
                    // template holding only LabelCornerVertical, without LabelFrame, matches none
                    // of the entries.
                    LabelStyleGallerySource.Add(new GalleryValue<OccurrenceDisplayStyle>(OccurrenceDisplayStyle.LabelCornerVertical | OccurrenceDisplayStyle.LabelFrame, Strings.LabelsOptionsPage_ComboLabelStyle_Vertical_Item));
                    // This entry swaps LabelFrame for LabelVerticalBorders while keeping the
                    // horizontal corner.
                    LabelStyleGallerySource.Add(new GalleryValue<OccurrenceDisplayStyle>(OccurrenceDisplayStyle.LabelCornerHorisontalUp | OccurrenceDisplayStyle.LabelVerticalBorders, Strings.LabelsOptionsPage_ComboLabelStyle_Stripe_Item));
                }, measureImageSize: true);
                Localize();
                ResizeControls();
            } finally {
                // Layout is resumed without forcing an immediate layout pass.
                ResumeLayout(false);
            }
        }

        private void ResizeControls() {
            SizingAndSpacing.SetCheckBoxWidth(checkBoxRangeLabel);
            SizingAndSpacing.SetCheckBoxWidth(checkBoxTextEditing);
            // These size the checkboxes and the style gallery to fit their text.
            SizingAndSpacing.SetTextDropDownGalleryWidth(galleryLabelStyle);

            // The label column has seven captions, including labelStyle. The probe column has no
            // style row, so it lists six.
            var labelsLC = new[] { labelTbLabelName , labelGlLabelIcon, labelBkLbl, labelTxtColLbl, labelFrmColLbl, labelStyle, labelShortcutLbl };

            var labelsPR = new[] { labelTbProbeName , labelGlProbeIcon, labelBkPr, labelTxtColPr, labelFrmColPr, labelShortcutPr };

            // Each caption is first narrowed or widened to its own text.
            foreach (var v in labelsLC) {
                SizingAndSpacing.SetLabelWidth(v);
            }
            foreach (var v in labelsPR) {
                SizingAndSpacing.SetLabelWidth(v);
            }
            // Each label is sized to fit its own text first, and then each column is widened to
            // its widest label, so the editors on that side line up.
            SizingAndSpacing.EqualizeControlsWidth(labelsLC);
            SizingAndSpacing.EqualizeControlsWidth(labelsPR);
            // Only the probe panel is refreshed explicitly here.
            flowPanelProbeControls.Refresh();

            // Both galleries get a height of 36 scaled by the system factor. At a factor of 1.5
            // that gives 54 pixels.
            galleryProbes.ItemHeight = galleryLabels.ItemHeight = (int)(36 * SizingAndSpacing.systemScaleFactor);
        }

        /// <summary>
        /// This sets all user-visible text from resources. The separators are invalidated because
        /// changing their text alone does not repaint them.
        /// </summary>
        private void Localize() {
            // The designer's caption, separator and label texts are placeholders. Every visible
            // one is replaced here from Strings.
            labelCaption.Text = Strings.LabelsOptionsPage_Caption;
            separatorLabels.Text = Strings.LabelsOptionsPage_separatorLabels;
            separatorLabels.Invalidate();
            separatorProbes.Text = Strings.LabelsOptionsPage_separatorProbes;
            separatorProbes.Invalidate();

            // Chained assignment gives each probe caption and its matching label caption the same
            // resource text.
            labelBkLbl.Text                 = labelBkPr.Text               = Strings.LabelsOptionsPage_LabelBkLbl_Text;
            labelTxtColLbl.Text             = labelTxtColPr.Text           = Strings.LabelsOptionsPage_LabelTxtColLbl_Text;
            labelFrmColLbl.Text             = labelFrmColPr.Text           = Strings.LabelsOptionsPage_LabelFrmColLbl_Text;
            labelStyle.Text                 = Strings.LabelsOptionsPage_LabelStyle_Text;
            checkBoxRangeLabel.Text         = Strings.LabelsOptionsPage_CheckBoxRangeLabel_Text;
            checkBoxTextEditing.Text        = Strings.LabelsOptionsPage_CheckBoxTextEditing_Text;
            // Shortcut, icon and name captions use the shared dialog strings rather than
            // page-specific ones.
            labelShortcutLbl.Text = labelShortcutPr.Text = Strings.ApplicationOptionsDlg_labelShortcut;
            labelGlLabelIcon.Text = labelGlProbeIcon.Text = Strings.ApplicationOptionsDlg_labelIcon;
            labelTbLabelName.Text = labelTbProbeName.Text = Strings.ApplicationOptionsDlg_labelName;

            // Every editor, colour gallery, checkbox and list button gets a screen tip. Each side
            // has its own string even where the control is the same kind.
            textBoxLabelName.ScreenTip.Text = Strings.LabelsOptionsPage_LabelName_Tip;
            textBoxLabelsShortcut.ScreenTip.Text = Strings.LabelsOptionsPage_LabelShortcut_Tip;
            galleryLabelIcon.ScreenTip.Text = Strings.LabelsOptionsPage_LabelIcon_Tip;

            textBoxProbeName.ScreenTip.Text = Strings.LabelsOptionsPage_ProbeName_Tip;
            textBoxProbeShortcut.ScreenTip.Text = Strings.LabelsOptionsPage_ProbeShortcut_Tip;
            galleryProbeIcon.ScreenTip.Text = Strings.LabelsOptionsPage_ProbeIcon_Tip;

            // These galleries exist only because AddColorBoxes ran in the constructor, so Localize
            // cannot run before that.
            galleryProbesBackColor_.ScreenTip.Text = Strings.LabelsOptionsPage_dropDownBackProbes_Tip;
            galleryProbesTextColor_.ScreenTip.Text = Strings.LabelsOptionsPage_dropDownProbesTextColor_Tip;
            galleryProbesFrameColor_.ScreenTip.Text = Strings.LabelsOptionsPage_dropDownFrameProbes_Tip;

            galleryLabelsBackColor_.ScreenTip.Text = Strings.LabelsOptionsPage_dropDownBackLabels_Tip;
            galleryLabelsTextColor_.ScreenTip.Text = Strings.LabelsOptionsPage_dropDownLabelsTextColor_Tip;
            galleryLabelsFrameColor_.ScreenTip.Text = Strings.LabelsOptionsPage_dropDownFrameLabels_Tip;
            galleryLabelStyle.ScreenTip.Text = Strings.LabelsOptionsPage_galleryLabelStyle_Tip;
            checkBoxRangeLabel.ScreenTip.Text = Strings.LabelsOptionsPage_checkBoxRangeLabel_Tip;
            checkBoxTextEditing.ScreenTip.Text = Strings.LabelsOptionsPage_checkBoxTextEditing_Tip;

            // The add, move and delete buttons get tips here, while their images come from the
            // designer.
            buttonAddLabel.ScreenTip.Text       = Strings.LabelsOptionsPage_buttonAddLabel_Tip;
            buttonAddProbe.ScreenTip.Text       = Strings.LabelsOptionsPage_buttonAddProbe_Tip;
            buttonDeleteLabel.ScreenTip.Text    = Strings.LabelsOptionsPage_buttonDeleteLabel_Tip;
            buttonDeleteProbe.ScreenTip.Text    = Strings.LabelsOptionsPage_buttonDeleteProbe_Tip;
            buttonDownLabel.ScreenTip.Text      = Strings.LabelsOptionsPage_buttonMoveDownLabel_Tip;
            buttonDownProbe.ScreenTip.Text      = Strings.LabelsOptionsPage_buttonMoveDownProbe_Tip;
            buttonUpLabel.ScreenTip.Text        = Strings.LabelsOptionsPage_buttonMoveUpLabel_Tip;
            buttonUpProbe.ScreenTip.Text        = Strings.LabelsOptionsPage_buttonMoveUpProbe_Tip;
        }

        /// <summary>
        /// Raised before the current item changes, and also from SaveConfigParameters. It always
        /// marks the outgoing item as Modified and AppearanceChanged, whether or not any field was
        /// edited. The cast result is not checked, so this handler must only be attached to
        /// LibraryInterface&lt;OccurrenceTemplate&gt; senders.
        /// </summary>
        private void libraryInterface_BeforeCurrentItemChanged(object sender, EventArgs e) {
            // The sender is the interface whose CurrentItem is about to change, or the one being
            // flushed by SaveConfigParameters.
            var l = sender as LibraryInterface<OccurrenceTemplate>;
            if (l.CurrentItem != null) {
                // This is a plain assignment, not an OR. For example, an item that had other
                // status bits ends with exactly Modified and AppearanceChanged.
                l.CurrentItem.Parameters.Status = (LibraryItemStatus.Modified | LibraryItemStatus.AppearanceChanged);
            }
        }

        /// <summary>
        /// This disposes the designer components before the base class.
        /// </summary>
        protected override void Dispose(bool disposing) {
            // Only the designer container is released here. The child controls are disposed
            // through the Controls collection by the base Control.Dispose.
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The layout is built on a four-column, six-row table. Row 0 is the caption across all
        /// columns, row 1 holds the separators, row 2 holds the two item galleries (the
        /// percent-height row that absorbs extra space) with the button columns spanning rows 2 and
        /// 3, and row 3 holds the editor panels. The colour galleries are added to those panels
        /// afterwards by AddColorBoxes.
        /// </summary>
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            this.tableLayoutPanelMain = new System.Windows.Forms.TableLayoutPanel();
            this.labelCaption = new Elegant.Ui.Label();
            this.flowPanelLabelButtons = new System.Windows.Forms.FlowLayoutPanel();
            this.buttonAddLabel = new Elegant.Ui.Button();
            this.buttonUpLabel = new Elegant.Ui.Button();
            this.buttonDownLabel = new Elegant.Ui.Button();
            this.buttonDeleteLabel = new Elegant.Ui.Button();
            this.flowPanelProbeButtons = new System.Windows.Forms.FlowLayoutPanel();
            this.buttonAddProbe = new Elegant.Ui.Button();
            this.buttonUpProbe = new Elegant.Ui.Button();
            this.buttonDownProbe = new Elegant.Ui.Button();
            this.buttonDeleteProbe = new Elegant.Ui.Button();
            this.separatorProbes = new Elegant.Ui.Separator();
            this.galleryProbes = new GalleryExt();
            this.galleryLabels = new GalleryExt();
            this.separatorLabels = new Elegant.Ui.Separator();
            this.flowPanelProbeControls = new System.Windows.Forms.FlowLayoutPanel();
            this.labelTbProbeName = new Elegant.Ui.Label();
            this.textBoxProbeName = new Elegant.Ui.TextBox();
            this.labelShortcutPr = new Elegant.Ui.Label();
            this.textBoxProbeShortcut = new Elegant.Ui.TextBox();
            this.labelGlProbeIcon = new Elegant.Ui.Label();
            this.galleryProbeIcon = new Ralvidor.EEG9.Controls.ImageDropDownGallery();
            this.labelBkPr = new Elegant.Ui.Label();
            this.labelTxtColPr = new Elegant.Ui.Label();
            this.labelFrmColPr = new Elegant.Ui.Label();
            this.flowPanelLabelControls = new System.Windows.Forms.FlowLayoutPanel();
            this.labelTbLabelName = new Elegant.Ui.Label();
            this.textBoxLabelName = new Elegant.Ui.TextBox();
            this.labelShortcutLbl = new Elegant.Ui.Label();
            this.textBoxLabelsShortcut = new Elegant.Ui.TextBox();
            this.labelGlLabelIcon = new Elegant.Ui.Label();
            this.galleryLabelIcon = new Ralvidor.EEG9.Controls.ImageDropDownGallery();
            this.labelBkLbl = new Elegant.Ui.Label();
            this.labelTxtColLbl = new Elegant.Ui.Label();
            this.labelFrmColLbl = new Elegant.Ui.Label();
            this.labelStyle = new Elegant.Ui.Label();
            this.galleryLabelStyle = new Ralvidor.EEG9.Controls.TextDropDownGallery();
            this.checkBoxRangeLabel = new Elegant.Ui.CheckBox();
            this.checkBoxTextEditing = new Elegant.Ui.CheckBox();
            this.tableLayoutPanelMain.SuspendLayout();
            this.flowPanelLabelButtons.SuspendLayout();
            this.flowPanelProbeButtons.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.galleryProbes)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.galleryProbes.Popup)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.galleryLabels)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.galleryLabels.Popup)).BeginInit();
            this.flowPanelProbeControls.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.galleryProbeIcon)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.galleryProbeIcon.Popup)).BeginInit();
            this.flowPanelLabelControls.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.galleryLabelIcon)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.galleryLabelIcon.Popup)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.galleryLabelStyle)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.galleryLabelStyle.Popup)).BeginInit();
            this.SuspendLayout();
            // 
            // tableLayoutPanelMain
            // 
            this.tableLayoutPanelMain.AutoSize = true;
            this.tableLayoutPanelMain.BackColor = System.Drawing.Color.Transparent;
            this.tableLayoutPanelMain.ColumnCount = 4;
            this.tableLayoutPanelMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanelMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanelMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanelMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanelMain.Controls.Add(this.labelCaption, 0, 0);
            this.tableLayoutPanelMain.Controls.Add(this.flowPanelLabelButtons, 3, 2);
            this.tableLayoutPanelMain.Controls.Add(this.flowPanelProbeButtons, 1, 2);
            this.tableLayoutPanelMain.Controls.Add(this.separatorProbes, 0, 1);
            this.tableLayoutPanelMain.Controls.Add(this.galleryProbes, 0, 2);
            this.tableLayoutPanelMain.Controls.Add(this.galleryLabels, 2, 2);
            this.tableLayoutPanelMain.Controls.Add(this.separatorLabels, 2, 1);
            this.tableLayoutPanelMain.Controls.Add(this.flowPanelProbeControls, 0, 3);
            this.tableLayoutPanelMain.Controls.Add(this.flowPanelLabelControls, 2, 3);
            this.tableLayoutPanelMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanelMain.GrowStyle = System.Windows.Forms.TableLayoutPanelGrowStyle.FixedSize;
            this.tableLayoutPanelMain.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanelMain.Margin = new System.Windows.Forms.Padding(100, 3, 3, 0);
            this.tableLayoutPanelMain.Name = "tableLayoutPanelMain";
            this.tableLayoutPanelMain.RowCount = 6;
            this.tableLayoutPanelMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanelMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanelMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanelMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanelMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanelMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 28F));
            this.tableLayoutPanelMain.Size = new System.Drawing.Size(799, 591);
            this.tableLayoutPanelMain.TabIndex = 1;
            // 
            // labelCaption
            // 
            this.labelCaption.AutoSize = false;
            this.labelCaption.BackgroundImage = global::Ralvidor.EEG9.Properties.Resources.BackgroundRalvidor;
            this.labelCaption.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.tableLayoutPanelMain.SetColumnSpan(this.labelCaption, 4);
            this.labelCaption.Dock = System.Windows.Forms.DockStyle.Top;
            this.labelCaption.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.labelCaption.ForeColor = System.Drawing.Color.FromArgb(0, 51, 153);
            this.labelCaption.ImageToTextSpace = 11;
            this.labelCaption.Location = new System.Drawing.Point(0, 0);
            this.labelCaption.Margin = new System.Windows.Forms.Padding(0, 0, 0, 7);
            this.labelCaption.Name = "labelCaption";
            this.labelCaption.Padding = new System.Windows.Forms.Padding(25, 5, 0, 5);
            this.labelCaption.Size = new System.Drawing.Size(799, 42);
            this.labelCaption.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::Ralvidor.EEG9.Properties.Resources.OptionsPageOccurrences_32)});
            this.labelCaption.TabIndex = 0;
            this.labelCaption.Text = "Probes and labels setings.";
            this.labelCaption.TextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            this.labelCaption.UseVisualThemeForForeground = false;
            // 
            // flowPanelLabelButtons
            // 
            this.flowPanelLabelButtons.AutoSize = true;
            this.flowPanelLabelButtons.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.flowPanelLabelButtons.BackColor = System.Drawing.Color.Transparent;
            this.flowPanelLabelButtons.Controls.Add(this.buttonAddLabel);
            this.flowPanelLabelButtons.Controls.Add(this.buttonUpLabel);
            this.flowPanelLabelButtons.Controls.Add(this.buttonDownLabel);
            this.flowPanelLabelButtons.Controls.Add(this.buttonDeleteLabel);
            this.flowPanelLabelButtons.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.flowPanelLabelButtons.Location = new System.Drawing.Point(756, 96);
            this.flowPanelLabelButtons.Margin = new System.Windows.Forms.Padding(7, 14, 14, 0);
            this.flowPanelLabelButtons.Name = "flowLayoutPanel2";
            this.tableLayoutPanelMain.SetRowSpan(this.flowPanelLabelButtons, 2);
            this.flowPanelLabelButtons.Size = new System.Drawing.Size(28, 135);
            this.flowPanelLabelButtons.TabIndex = 4;
            // 
            // buttonAddLabel
            // 
            this.buttonAddLabel.Id = "451ac653-dffe-4cef-a9b5-79a17151dfc8";
            this.buttonAddLabel.Location = new System.Drawing.Point(0, 0);
            this.buttonAddLabel.Name = "buttonAddLabel";
            this.buttonAddLabel.Size = new System.Drawing.Size(28, 28);
            this.buttonAddLabel.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::Ralvidor.EEG9.Properties.Resources.LibraryItemAdd_16)});
            this.buttonAddLabel.TabIndex = 0;
            // 
            // buttonUpLabel
            // 
            this.buttonUpLabel.Id = "9c0e3ab6-b171-467c-8566-85447f470dc5";
            this.buttonUpLabel.Location = new System.Drawing.Point(2, 42);
            this.buttonUpLabel.Margin = new System.Windows.Forms.Padding(2, 14, 0, 0);
            this.buttonUpLabel.Name = "buttonUpLabel";
            this.buttonUpLabel.Size = new System.Drawing.Size(24, 24);
            this.buttonUpLabel.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::Ralvidor.EEG9.Properties.Resources.LibraryItemUp_16)});
            this.buttonUpLabel.TabIndex = 1;
            // 
            // buttonDownLabel
            // 
            this.buttonDownLabel.Id = "fc2aeef1-6096-4751-ba06-5b70679e3dc5";
            this.buttonDownLabel.Location = new System.Drawing.Point(2, 73);
            this.buttonDownLabel.Margin = new System.Windows.Forms.Padding(2, 7, 0, 0);
            this.buttonDownLabel.Name = "buttonDownLabel";
            this.buttonDownLabel.Size = new System.Drawing.Size(24, 24);
            this.buttonDownLabel.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::Ralvidor.EEG9.Properties.Resources.LibraryItemDown_16)});
            this.buttonDownLabel.TabIndex = 2;
            // 
            // buttonDeleteLabel
            // 
            this.buttonDeleteLabel.Id = "dcc5a10e-f025-4e85-a984-07088876fb24";
            this.buttonDeleteLabel.Location = new System.Drawing.Point(2, 111);
            this.buttonDeleteLabel.Margin = new System.Windows.Forms.Padding(2, 14, 0, 0);
            this.buttonDeleteLabel.Name = "buttonDeleteLabel";
            this.buttonDeleteLabel.Size = new System.Drawing.Size(24, 24);
            this.buttonDeleteLabel.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::Ralvidor.EEG9.Properties.Resources.LibraryItemDelete_16)});
            this.buttonDeleteLabel.TabIndex = 3;
            // 
            // flowPanelProbeButtons
            // 
            this.flowPanelProbeButtons.AutoSize = true;
            this.flowPanelProbeButtons.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.flowPanelProbeButtons.BackColor = System.Drawing.Color.Transparent;
            this.flowPanelProbeButtons.Controls.Add(this.buttonAddProbe);
            this.flowPanelProbeButtons.Controls.Add(this.buttonUpProbe);
            this.flowPanelProbeButtons.Controls.Add(this.buttonDownProbe);
            this.flowPanelProbeButtons.Controls.Add(this.buttonDeleteProbe);
            this.flowPanelProbeButtons.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.flowPanelProbeButtons.Location = new System.Drawing.Point(364, 96);
            this.flowPanelProbeButtons.Margin = new System.Windows.Forms.Padding(7, 14, 0, 0);
            this.flowPanelProbeButtons.Name = "flowLayoutPanel1";
            this.tableLayoutPanelMain.SetRowSpan(this.flowPanelProbeButtons, 2);
            this.flowPanelProbeButtons.Size = new System.Drawing.Size(28, 135);
            this.flowPanelProbeButtons.TabIndex = 1;
            // 
            // buttonAddProbe
            // 
            this.buttonAddProbe.Id = "995f753a-4f10-4ee3-9e27-1569f7d4b423";
            this.buttonAddProbe.Location = new System.Drawing.Point(0, 0);
            this.buttonAddProbe.Name = "buttonAddProbe";
            this.buttonAddProbe.Size = new System.Drawing.Size(28, 28);
            this.buttonAddProbe.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::Ralvidor.EEG9.Properties.Resources.LibraryItemAdd_16)});
            this.buttonAddProbe.TabIndex = 0;
            // 
            // buttonUpProbe
            // 
            this.buttonUpProbe.Id = "9a1830bb-cf9e-4282-81e6-06ffff2771d3";
            this.buttonUpProbe.Location = new System.Drawing.Point(2, 42);
            this.buttonUpProbe.Margin = new System.Windows.Forms.Padding(2, 14, 0, 0);
            this.buttonUpProbe.Name = "buttonUpProbe";
            this.buttonUpProbe.Size = new System.Drawing.Size(24, 24);
            this.buttonUpProbe.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::Ralvidor.EEG9.Properties.Resources.LibraryItemUp_16)});
            this.buttonUpProbe.TabIndex = 1;
            // 
            // buttonDownProbe
            // 
            this.buttonDownProbe.Id = "5f1ac61f-4fd6-4957-a189-16d09f49b0b2";
            this.buttonDownProbe.Location = new System.Drawing.Point(2, 73);
            this.buttonDownProbe.Margin = new System.Windows.Forms.Padding(2, 7, 0, 0);
            this.buttonDownProbe.Name = "buttonDownProbe";
            this.buttonDownProbe.Size = new System.Drawing.Size(24, 24);
            this.buttonDownProbe.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::Ralvidor.EEG9.Properties.Resources.LibraryItemDown_16)});
            this.buttonDownProbe.TabIndex = 2;
            // 
            // buttonDeleteProbe
            // 
            this.buttonDeleteProbe.Id = "e69de165-3461-4f24-a7e7-2407297c21a6";
            this.buttonDeleteProbe.Location = new System.Drawing.Point(2, 111);
            this.buttonDeleteProbe.Margin = new System.Windows.Forms.Padding(2, 14, 0, 0);
            this.buttonDeleteProbe.Name = "buttonDeleteProbe";
            this.buttonDeleteProbe.Size = new System.Drawing.Size(24, 24);
            this.buttonDeleteProbe.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::Ralvidor.EEG9.Properties.Resources.LibraryItemDelete_16)});
            this.buttonDeleteProbe.TabIndex = 3;
            // 
            // separatorProbes
            // 
            this.separatorProbes.AutoSize = false;
            this.tableLayoutPanelMain.SetColumnSpan(this.separatorProbes, 2);
            this.separatorProbes.Dock = System.Windows.Forms.DockStyle.Top;
            this.separatorProbes.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.separatorProbes.Id = "e5d3ab71-3ae9-44df-a9f6-09d81bcb1116";
            this.separatorProbes.Location = new System.Drawing.Point(14, 49);
            this.separatorProbes.Margin = new System.Windows.Forms.Padding(14, 0, 0, 11);
            this.separatorProbes.Name = "separatorProbes";
            this.separatorProbes.Padding = new System.Windows.Forms.Padding(5, 0, 0, 0);
            this.separatorProbes.Size = new System.Drawing.Size(378, 22);
            this.separatorProbes.TabIndex = 0;
            this.separatorProbes.Text = "Probes";
            // 
            // galleryProbes
            // 
            this.galleryProbes.AutoScrollMinSize = new System.Drawing.Size(0, 0);
            this.galleryProbes.Dock = System.Windows.Forms.DockStyle.Fill;
            this.galleryProbes.ExpandButtonVisible = false;
            this.galleryProbes.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.galleryProbes.Id = "ff28c299-3344-4c5a-b858-8ab4eb5f926a";
            this.galleryProbes.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.galleryProbes.InformativenessFixedLevel = "Elegant.Ui.GalleryInformativenessLevel:Expanded";
            this.galleryProbes.InformativenessMinimumLevel = "Elegant.Ui.GalleryInformativenessLevel:Expanded";
            this.galleryProbes.ItemDrawMode = Elegant.Ui.GalleryItemDrawMode.OwnerDrawFixed;
            this.galleryProbes.ItemHeight = 40;
            this.galleryProbes.ItemWidth = 40;
            this.galleryProbes.Location = new System.Drawing.Point(28, 82);
            this.galleryProbes.Margin = new System.Windows.Forms.Padding(28, 0, 0, 11);
            this.galleryProbes.MaximumItemsInRowCount = 1;
            this.galleryProbes.MinimumItemsInRowCount = 1;
            this.galleryProbes.Name = "galleryProbes";
            this.galleryProbes.Popup.KeepPopupsWithOffsetPlacementWithinPlacementArea = false;
            this.galleryProbes.Popup.PlacementMode = Elegant.Ui.PopupPlacementMode.Below;
            this.galleryProbes.Popup.RedirectKeyboardInputToChild = false;
            this.galleryProbes.Popup.Size = new System.Drawing.Size(100, 100);
            this.galleryProbes.Size = new System.Drawing.Size(329, 189);
            this.galleryProbes.TabIndex = 0;
            this.galleryProbes.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            // 
            // galleryLabels
            // 
            this.galleryLabels.AutoScrollMinSize = new System.Drawing.Size(0, 0);
            this.galleryLabels.Dock = System.Windows.Forms.DockStyle.Fill;
            this.galleryLabels.ExpandButtonVisible = false;
            this.galleryLabels.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.galleryLabels.Id = "68caf209-02ac-4a20-8d93-4ce76e78effb";
            this.galleryLabels.ItemDrawMode = Elegant.Ui.GalleryItemDrawMode.OwnerDrawFixed;
            this.galleryLabels.ItemHeight = 40;
            this.galleryLabels.ItemWidth = 40;
            this.galleryLabels.Location = new System.Drawing.Point(420, 82);
            this.galleryLabels.Margin = new System.Windows.Forms.Padding(28, 0, 0, 11);
            this.galleryLabels.MaximumItemsInRowCount = 1;
            this.galleryLabels.MinimumItemsInRowCount = 1;
            this.galleryLabels.Name = "galleryLabels";
            this.galleryLabels.Popup.KeepPopupsWithOffsetPlacementWithinPlacementArea = false;
            this.galleryLabels.Popup.PlacementMode = Elegant.Ui.PopupPlacementMode.Below;
            this.galleryLabels.Popup.RedirectKeyboardInputToChild = false;
            this.galleryLabels.Popup.Size = new System.Drawing.Size(100, 100);
            this.galleryLabels.Size = new System.Drawing.Size(329, 189);
            this.galleryLabels.TabIndex = 3;
            // 
            // separatorLabels
            // 
            this.separatorLabels.AutoSize = false;
            this.tableLayoutPanelMain.SetColumnSpan(this.separatorLabels, 2);
            this.separatorLabels.Dock = System.Windows.Forms.DockStyle.Top;
            this.separatorLabels.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.separatorLabels.Id = "f3dcd063-135a-4bbe-b5fd-9aefa21856a5";
            this.separatorLabels.Location = new System.Drawing.Point(406, 49);
            this.separatorLabels.Margin = new System.Windows.Forms.Padding(14, 0, 14, 7);
            this.separatorLabels.Name = "separatorLabels";
            this.separatorLabels.Padding = new System.Windows.Forms.Padding(5, 0, 0, 0);
            this.separatorLabels.Size = new System.Drawing.Size(379, 22);
            this.separatorLabels.TabIndex = 6;
            this.separatorLabels.Text = "Labels";
            // 
            // flowPanelProbeControls
            // 
            this.flowPanelProbeControls.AutoSize = true;
            this.flowPanelProbeControls.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.flowPanelProbeControls.Controls.Add(this.labelTbProbeName);
            this.flowPanelProbeControls.Controls.Add(this.textBoxProbeName);
            this.flowPanelProbeControls.Controls.Add(this.labelShortcutPr);
            this.flowPanelProbeControls.Controls.Add(this.textBoxProbeShortcut);
            this.flowPanelProbeControls.Controls.Add(this.labelGlProbeIcon);
            this.flowPanelProbeControls.Controls.Add(this.galleryProbeIcon);
            this.flowPanelProbeControls.Controls.Add(this.labelBkPr);
            this.flowPanelProbeControls.Controls.Add(this.labelTxtColPr);
            this.flowPanelProbeControls.Controls.Add(this.labelFrmColPr);
            this.flowPanelProbeControls.Location = new System.Drawing.Point(28, 282);
            this.flowPanelProbeControls.Margin = new System.Windows.Forms.Padding(28, 0, 0, 14);
            this.flowPanelProbeControls.Name = "panelCProbes";
            this.flowPanelProbeControls.Size = new System.Drawing.Size(304, 189);
            this.flowPanelProbeControls.TabIndex = 2;
            // 
            // labelTbProbeName
            // 
            this.labelTbProbeName.AutoSize = false;
            this.labelTbProbeName.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.labelTbProbeName.Location = new System.Drawing.Point(0, 0);
            this.labelTbProbeName.Margin = new System.Windows.Forms.Padding(0, 0, 0, 4);
            this.labelTbProbeName.Name = "labelTbProbeName";
            this.labelTbProbeName.Size = new System.Drawing.Size(72, 23);
            this.labelTbProbeName.TabIndex = 0;
            this.labelTbProbeName.Text = "Name";
            this.labelTbProbeName.TextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // textBoxProbeName
            // 
            this.flowPanelProbeControls.SetFlowBreak(this.textBoxProbeName, true);
            this.textBoxProbeName.Id = "b5f73a76-3fe5-40bc-a223-f524615e7531";
            this.textBoxProbeName.Location = new System.Drawing.Point(72, 0);
            this.textBoxProbeName.Margin = new System.Windows.Forms.Padding(0, 0, 21, 4);
            this.textBoxProbeName.Name = "textBoxProbeName";
            this.textBoxProbeName.Size = new System.Drawing.Size(211, 23);
            this.textBoxProbeName.TabIndex = 0;
            this.textBoxProbeName.TextEditorWidth = 205;
            // 
            // labelShortcutPr
            // 
            this.labelShortcutPr.AutoSize = false;
            this.labelShortcutPr.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.labelShortcutPr.Location = new System.Drawing.Point(0, 27);
            this.labelShortcutPr.Margin = new System.Windows.Forms.Padding(0, 0, 0, 4);
            this.labelShortcutPr.Name = "labelShortcutPr";
            this.labelShortcutPr.Size = new System.Drawing.Size(72, 23);
            this.labelShortcutPr.TabIndex = 2;
            this.labelShortcutPr.Text = "Shortcut";
            this.labelShortcutPr.TextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // textBoxProbeShortcut
            // 
            this.textBoxProbeShortcut.AcceptsReturn = true;
            this.textBoxProbeShortcut.AcceptsTab = true;
            this.flowPanelProbeControls.SetFlowBreak(this.textBoxProbeShortcut, true);
            this.textBoxProbeShortcut.Id = "9170317f-5cef-401b-9d01-910c254f9081";
            this.textBoxProbeShortcut.Location = new System.Drawing.Point(72, 27);
            this.textBoxProbeShortcut.Margin = new System.Windows.Forms.Padding(0, 0, 1, 4);
            this.textBoxProbeShortcut.Name = "textBoxProbeShortcut";
            this.textBoxProbeShortcut.Size = new System.Drawing.Size(125, 23);
            this.textBoxProbeShortcut.TabIndex = 1;
            this.textBoxProbeShortcut.TextEditorWidth = 119;
            this.textBoxProbeShortcut.WordWrap = false;
            // 
            // labelGlProbeIcon
            // 
            this.labelGlProbeIcon.AutoSize = false;
            this.labelGlProbeIcon.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.labelGlProbeIcon.Location = new System.Drawing.Point(0, 54);
            this.labelGlProbeIcon.Margin = new System.Windows.Forms.Padding(0, 0, 0, 4);
            this.labelGlProbeIcon.Name = "labelGlProbeIcon";
            this.labelGlProbeIcon.Size = new System.Drawing.Size(72, 23);
            this.labelGlProbeIcon.TabIndex = 4;
            this.labelGlProbeIcon.Text = "Icon";
            this.labelGlProbeIcon.TextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // galleryProbeIcon
            // 
            this.galleryProbeIcon.AutoScrollMinSize = new System.Drawing.Size(0, 0);
            this.galleryProbeIcon.DefaultPreferedSizeMode = true;
            this.galleryProbeIcon.DisableInactiveTextStyle = false;
            this.galleryProbeIcon.DrawHeaderFromSelected = true;
            this.galleryProbeIcon.DrawItemInfoInHeader = true;
            this.galleryProbeIcon.ExpandButtonVisible = false;
            this.galleryProbeIcon.ExpandedLayout = false;
            this.flowPanelProbeControls.SetFlowBreak(this.galleryProbeIcon, true);
            this.galleryProbeIcon.HeaderImage = null;
            this.galleryProbeIcon.HeaderText = null;
            this.galleryProbeIcon.Id = "8fa0d2a1-b589-4b32-b1b9-25a9dce776d2";
            this.galleryProbeIcon.InformativenessFixedLevel = "Elegant.Ui.GalleryInformativenessLevel:DropDownSmallImage";
            this.galleryProbeIcon.ItemCategoryFilterDropDownVisible = false;
            this.galleryProbeIcon.ItemDrawMode = Elegant.Ui.GalleryItemDrawMode.OwnerDrawFixed;
            this.galleryProbeIcon.ItemHeight = 40;
            this.galleryProbeIcon.ItemWidth = 40;
            this.galleryProbeIcon.Location = new System.Drawing.Point(72, 54);
            this.galleryProbeIcon.Margin = new System.Windows.Forms.Padding(0, 0, 0, 14);
            this.galleryProbeIcon.MaximumItemsInRowCount = 4;
            this.galleryProbeIcon.MaxInRibbonTextLength = 100;
            this.galleryProbeIcon.MinimumItemsInRowCount = 4;
            this.galleryProbeIcon.Name = "galleryProbeIcon";
            this.galleryProbeIcon.Popup.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.galleryProbeIcon.Popup.KeepPopupsWithOffsetPlacementWithinPlacementArea = false;
            this.galleryProbeIcon.Popup.PlacementMode = Elegant.Ui.PopupPlacementMode.Below;
            this.galleryProbeIcon.Popup.RedirectKeyboardInputToChild = false;
            this.galleryProbeIcon.Popup.Size = new System.Drawing.Size(100, 100);
            this.galleryProbeIcon.PopupMaximumItemsInRowCount = 4;
            this.galleryProbeIcon.PopupResizeMode = Elegant.Ui.GalleryPopupResizeMode.None;
            this.galleryProbeIcon.ScaleBounds = false;
            this.galleryProbeIcon.ScaleItemsBounds = true;
            this.galleryProbeIcon.SelectedIsNullImage = null;
            this.galleryProbeIcon.SelectedIsNullText = null;
            this.galleryProbeIcon.Size = new System.Drawing.Size(52, 40);
            this.galleryProbeIcon.TabIndex = 2;
            this.galleryProbeIcon.UseMnemonic = false;
            // 
            // labelBkPr
            // 
            this.labelBkPr.AutoSize = false;
            this.labelBkPr.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.labelBkPr.Location = new System.Drawing.Point(0, 108);
            this.labelBkPr.Margin = new System.Windows.Forms.Padding(0, 0, 0, 4);
            this.labelBkPr.Name = "labelBkPr";
            this.labelBkPr.Size = new System.Drawing.Size(72, 23);
            this.labelBkPr.TabIndex = 6;
            this.labelBkPr.Text = "Background";
            this.labelBkPr.TextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // labelTxtColPr
            // 
            this.labelTxtColPr.AutoSize = false;
            this.labelTxtColPr.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.labelTxtColPr.Location = new System.Drawing.Point(0, 135);
            this.labelTxtColPr.Margin = new System.Windows.Forms.Padding(0, 0, 0, 4);
            this.labelTxtColPr.Name = "labelTxtColPr";
            this.labelTxtColPr.Size = new System.Drawing.Size(72, 23);
            this.labelTxtColPr.TabIndex = 8;
            this.labelTxtColPr.Text = "Text color";
            this.labelTxtColPr.TextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // labelFrmColPr
            // 
            this.labelFrmColPr.AutoSize = false;
            this.labelFrmColPr.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.labelFrmColPr.Location = new System.Drawing.Point(0, 162);
            this.labelFrmColPr.Margin = new System.Windows.Forms.Padding(0, 0, 0, 4);
            this.labelFrmColPr.Name = "labelFrmColPr";
            this.labelFrmColPr.Size = new System.Drawing.Size(72, 23);
            this.labelFrmColPr.TabIndex = 10;
            this.labelFrmColPr.Text = "Frame color";
            this.labelFrmColPr.TextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // flowPanelLabelControls
            // 
            this.flowPanelLabelControls.AutoSize = true;
            this.flowPanelLabelControls.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.flowPanelLabelControls.Controls.Add(this.labelTbLabelName);
            this.flowPanelLabelControls.Controls.Add(this.textBoxLabelName);
            this.flowPanelLabelControls.Controls.Add(this.labelShortcutLbl);
            this.flowPanelLabelControls.Controls.Add(this.textBoxLabelsShortcut);
            this.flowPanelLabelControls.Controls.Add(this.labelGlLabelIcon);
            this.flowPanelLabelControls.Controls.Add(this.galleryLabelIcon);
            this.flowPanelLabelControls.Controls.Add(this.labelBkLbl);
            this.flowPanelLabelControls.Controls.Add(this.labelTxtColLbl);
            this.flowPanelLabelControls.Controls.Add(this.labelFrmColLbl);
            this.flowPanelLabelControls.Controls.Add(this.labelStyle);
            this.flowPanelLabelControls.Controls.Add(this.galleryLabelStyle);
            this.flowPanelLabelControls.Controls.Add(this.checkBoxRangeLabel);
            this.flowPanelLabelControls.Controls.Add(this.checkBoxTextEditing);
            this.flowPanelLabelControls.Dock = System.Windows.Forms.DockStyle.Fill;
            this.flowPanelLabelControls.Location = new System.Drawing.Point(420, 282);
            this.flowPanelLabelControls.Margin = new System.Windows.Forms.Padding(28, 0, 0, 10);
            this.flowPanelLabelControls.Name = "panelCLabels";
            this.flowPanelLabelControls.Size = new System.Drawing.Size(329, 271);
            this.flowPanelLabelControls.TabIndex = 5;
            // 
            // labelTbLabelName
            // 
            this.labelTbLabelName.AutoSize = false;
            this.labelTbLabelName.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.labelTbLabelName.Location = new System.Drawing.Point(0, 0);
            this.labelTbLabelName.Margin = new System.Windows.Forms.Padding(0, 0, 0, 4);
            this.labelTbLabelName.Name = "labelTbLabelName";
            this.labelTbLabelName.Size = new System.Drawing.Size(72, 23);
            this.labelTbLabelName.TabIndex = 0;
            this.labelTbLabelName.Text = "Background";
            this.labelTbLabelName.TextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // textBoxLabelName
            // 
            this.flowPanelLabelControls.SetFlowBreak(this.textBoxLabelName, true);
            this.textBoxLabelName.Id = "0f376a3f-3392-4364-bade-6fc528d455a2";
            this.textBoxLabelName.Location = new System.Drawing.Point(72, 0);
            this.textBoxLabelName.Margin = new System.Windows.Forms.Padding(0, 0, 20, 4);
            this.textBoxLabelName.Name = "textBoxLabelName";
            this.textBoxLabelName.Size = new System.Drawing.Size(211, 23);
            this.textBoxLabelName.TabIndex = 0;
            this.textBoxLabelName.TextEditorWidth = 205;
            // 
            // labelShortcutLbl
            // 
            this.labelShortcutLbl.AutoSize = false;
            this.labelShortcutLbl.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.labelShortcutLbl.Location = new System.Drawing.Point(0, 27);
            this.labelShortcutLbl.Margin = new System.Windows.Forms.Padding(0, 0, 0, 4);
            this.labelShortcutLbl.Name = "labelShortcutLbl";
            this.labelShortcutLbl.Size = new System.Drawing.Size(72, 23);
            this.labelShortcutLbl.TabIndex = 2;
            this.labelShortcutLbl.Text = "Shortcut";
            this.labelShortcutLbl.TextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // textBoxLabelsShortcut
            // 
            this.textBoxLabelsShortcut.AcceptsReturn = true;
            this.textBoxLabelsShortcut.AcceptsTab = true;
            this.flowPanelLabelControls.SetFlowBreak(this.textBoxLabelsShortcut, true);
            this.textBoxLabelsShortcut.Id = "fd3bcbc4-115c-4460-a2b1-db5c521b6214";
            this.textBoxLabelsShortcut.Location = new System.Drawing.Point(72, 27);
            this.textBoxLabelsShortcut.Margin = new System.Windows.Forms.Padding(0, 0, 0, 4);
            this.textBoxLabelsShortcut.Name = "textBoxLabelsShortcut";
            this.textBoxLabelsShortcut.Size = new System.Drawing.Size(125, 23);
            this.textBoxLabelsShortcut.TabIndex = 1;
            this.textBoxLabelsShortcut.TextEditorWidth = 119;
            this.textBoxLabelsShortcut.WordWrap = false;
            // 
            // labelGlLabelIcon
            // 
            this.labelGlLabelIcon.AutoSize = false;
            this.labelGlLabelIcon.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.labelGlLabelIcon.Location = new System.Drawing.Point(0, 54);
            this.labelGlLabelIcon.Margin = new System.Windows.Forms.Padding(0, 0, 0, 4);
            this.labelGlLabelIcon.Name = "labelGlLabelIcon";
            this.labelGlLabelIcon.Size = new System.Drawing.Size(72, 23);
            this.labelGlLabelIcon.TabIndex = 4;
            this.labelGlLabelIcon.Text = "_Icon";
            this.labelGlLabelIcon.TextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // galleryLabelIcon
            // 
            this.galleryLabelIcon.AutoScrollMinSize = new System.Drawing.Size(0, 0);
            this.galleryLabelIcon.DefaultPreferedSizeMode = true;
            this.galleryLabelIcon.DisableInactiveTextStyle = false;
            this.galleryLabelIcon.DrawHeaderFromSelected = true;
            this.galleryLabelIcon.DrawItemInfoInHeader = true;
            this.galleryLabelIcon.ExpandButtonVisible = false;
            this.galleryLabelIcon.ExpandedLayout = false;
            this.flowPanelLabelControls.SetFlowBreak(this.galleryLabelIcon, true);
            this.galleryLabelIcon.HeaderImage = null;
            this.galleryLabelIcon.HeaderText = null;
            this.galleryLabelIcon.Id = "2e967383-843d-4254-92f0-571a71907e02";
            this.galleryLabelIcon.InformativenessFixedLevel = "Elegant.Ui.GalleryInformativenessLevel:DropDownSmallImage";
            this.galleryLabelIcon.ItemCategoryFilterDropDownVisible = false;
            this.galleryLabelIcon.ItemDrawMode = Elegant.Ui.GalleryItemDrawMode.OwnerDrawFixed;
            this.galleryLabelIcon.ItemHeight = 40;
            this.galleryLabelIcon.ItemWidth = 40;
            this.galleryLabelIcon.Location = new System.Drawing.Point(72, 54);
            this.galleryLabelIcon.Margin = new System.Windows.Forms.Padding(0, 0, 0, 14);
            this.galleryLabelIcon.MaximumItemsInRowCount = 4;
            this.galleryLabelIcon.MaxInRibbonTextLength = 100;
            this.galleryLabelIcon.MinimumItemsInRowCount = 4;
            this.galleryLabelIcon.Name = "galleryLabelIcon";
            this.galleryLabelIcon.Popup.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.galleryLabelIcon.Popup.KeepPopupsWithOffsetPlacementWithinPlacementArea = false;
            this.galleryLabelIcon.Popup.PlacementMode = Elegant.Ui.PopupPlacementMode.Below;
            this.galleryLabelIcon.Popup.RedirectKeyboardInputToChild = false;
            this.galleryLabelIcon.Popup.Size = new System.Drawing.Size(100, 100);
            this.galleryLabelIcon.PopupMaximumItemsInRowCount = 4;
            this.galleryLabelIcon.PopupResizeMode = Elegant.Ui.GalleryPopupResizeMode.None;
            this.galleryLabelIcon.ScaleBounds = false;
            this.galleryLabelIcon.ScaleItemsBounds = true;
            this.galleryLabelIcon.SelectedIsNullImage = null;
            this.galleryLabelIcon.SelectedIsNullText = null;
            this.galleryLabelIcon.Size = new System.Drawing.Size(52, 40);
            this.galleryLabelIcon.TabIndex = 2;
            this.galleryLabelIcon.UseMnemonic = false;
            // 
            // labelBkLbl
            // 
            this.labelBkLbl.AutoSize = false;
            this.labelBkLbl.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.labelBkLbl.Location = new System.Drawing.Point(0, 108);
            this.labelBkLbl.Margin = new System.Windows.Forms.Padding(0, 0, 0, 4);
            this.labelBkLbl.Name = "labelBkLbl";
            this.labelBkLbl.Size = new System.Drawing.Size(72, 23);
            this.labelBkLbl.TabIndex = 6;
            this.labelBkLbl.Text = "Background";
            this.labelBkLbl.TextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // labelTxtColLbl
            // 
            this.labelTxtColLbl.AutoSize = false;
            this.labelTxtColLbl.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.labelTxtColLbl.Location = new System.Drawing.Point(0, 135);
            this.labelTxtColLbl.Margin = new System.Windows.Forms.Padding(0, 0, 0, 4);
            this.labelTxtColLbl.Name = "labelTxtColLbl";
            this.labelTxtColLbl.Size = new System.Drawing.Size(72, 23);
            this.labelTxtColLbl.TabIndex = 8;
            this.labelTxtColLbl.Text = "Text color";
            this.labelTxtColLbl.TextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // labelFrmColLbl
            // 
            this.labelFrmColLbl.AutoSize = false;
            this.labelFrmColLbl.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.labelFrmColLbl.Location = new System.Drawing.Point(0, 162);
            this.labelFrmColLbl.Margin = new System.Windows.Forms.Padding(0, 0, 0, 4);
            this.labelFrmColLbl.Name = "labelFrmColLbl";
            this.labelFrmColLbl.Size = new System.Drawing.Size(72, 23);
            this.labelFrmColLbl.TabIndex = 10;
            this.labelFrmColLbl.Text = "Frame color";
            this.labelFrmColLbl.TextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // labelStyle
            // 
            this.labelStyle.AutoSize = false;
            this.labelStyle.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.labelStyle.Location = new System.Drawing.Point(0, 189);
            this.labelStyle.Margin = new System.Windows.Forms.Padding(0, 0, 0, 4);
            this.labelStyle.Name = "labelStyle";
            this.labelStyle.Size = new System.Drawing.Size(72, 23);
            this.labelStyle.TabIndex = 12;
            this.labelStyle.Text = "Background";
            this.labelStyle.TextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // galleryLabelStyle
            // 
            this.galleryLabelStyle.AutoEllipsis = true;
            this.galleryLabelStyle.AutoScrollMinSize = new System.Drawing.Size(0, 0);
            this.galleryLabelStyle.CustomOwnerDraw = true;
            this.galleryLabelStyle.DefaultPreferedSizeMode = true;
            this.galleryLabelStyle.DrawHeaderFromSelected = true;
            this.galleryLabelStyle.ExpandButtonVisible = false;
            this.galleryLabelStyle.ExpandedLayout = false;
            this.flowPanelLabelControls.SetFlowBreak(this.galleryLabelStyle, true);
            this.galleryLabelStyle.HeaderText = null;
            this.galleryLabelStyle.Id = "271b7888-f4c3-4279-b95b-fc4330e47c5a";
            this.galleryLabelStyle.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.galleryLabelStyle.InformativenessFixedLevel = "Elegant.Ui.GalleryInformativenessLevel:DropDownSmallImage";
            this.galleryLabelStyle.InformativenessMaximumLevel = "Elegant.Ui.GalleryInformativenessLevel:DropDownSmallImage";
            this.galleryLabelStyle.ItemCategoryFilterDropDownVisible = false;
            this.galleryLabelStyle.ItemDrawMode = Elegant.Ui.GalleryItemDrawMode.OwnerDrawFixed;
            this.galleryLabelStyle.ItemHeight = 24;
            this.galleryLabelStyle.ItemWidth = 110;
            this.galleryLabelStyle.Location = new System.Drawing.Point(72, 189);
            this.galleryLabelStyle.Margin = new System.Windows.Forms.Padding(0, 0, 0, 4);
            this.galleryLabelStyle.Name = "galleryLabelStyle";
            this.galleryLabelStyle.Popup.KeepPopupsWithOffsetPlacementWithinPlacementArea = false;
            this.galleryLabelStyle.Popup.PlacementMode = Elegant.Ui.PopupPlacementMode.Below;
            this.galleryLabelStyle.Popup.RedirectKeyboardInputToChild = false;
            this.galleryLabelStyle.Popup.Size = new System.Drawing.Size(100, 100);
            this.galleryLabelStyle.PopupMaximumItemsInRowCount = 1;
            this.galleryLabelStyle.PopupMinimumItemsInRowCount = 1;
            this.galleryLabelStyle.PopupResizeMode = Elegant.Ui.GalleryPopupResizeMode.None;
            this.galleryLabelStyle.ScaleBounds = false;
            this.galleryLabelStyle.ScaleItemsBounds = true;
            this.galleryLabelStyle.Size = new System.Drawing.Size(120, 24);
            this.galleryLabelStyle.TabIndex = 6;
            this.galleryLabelStyle.Text = "galleryLabelStyle";
            this.galleryLabelStyle.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.galleryLabelStyle.UseMnemonic = false;
            // 
            // checkBoxRangeLabel
            // 
            this.checkBoxRangeLabel.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.checkBoxRangeLabel.Id = "aa1ce291-314b-4d89-aa4c-921546936b2f";
            this.checkBoxRangeLabel.Location = new System.Drawing.Point(0, 217);
            this.checkBoxRangeLabel.Margin = new System.Windows.Forms.Padding(0, 0, 7, 4);
            this.checkBoxRangeLabel.Name = "checkBoxRangeLabel";
            this.checkBoxRangeLabel.Size = new System.Drawing.Size(165, 23);
            this.checkBoxRangeLabel.TabIndex = 7;
            this.checkBoxRangeLabel.Text = "_Interval Label";
            // 
            // checkBoxTextEditing
            // 
            this.flowPanelLabelControls.SetFlowBreak(this.checkBoxTextEditing, true);
            this.checkBoxTextEditing.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.checkBoxTextEditing.Id = "829d8de4-cf75-4282-b29d-a1eda09d9861";
            this.checkBoxTextEditing.Location = new System.Drawing.Point(0, 244);
            this.checkBoxTextEditing.Margin = new System.Windows.Forms.Padding(0, 0, 7, 4);
            this.checkBoxTextEditing.Name = "checkBoxTextEditing";
            this.checkBoxTextEditing.Size = new System.Drawing.Size(161, 23);
            this.checkBoxTextEditing.TabIndex = 8;
            this.checkBoxTextEditing.Text = "Instant text editing";
            // 
            // LabelsOptionsPage
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.Transparent;
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.Controls.Add(this.tableLayoutPanelMain);
            this.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.Margin = new System.Windows.Forms.Padding(0);
            this.Name = "LabelsOptionsPage";
            this.Size = new System.Drawing.Size(799, 591);
            this.tableLayoutPanelMain.ResumeLayout(false);
            this.tableLayoutPanelMain.PerformLayout();
            this.flowPanelLabelButtons.ResumeLayout(false);
            this.flowPanelProbeButtons.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.galleryProbes.Popup)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.galleryProbes)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.galleryLabels.Popup)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.galleryLabels)).EndInit();
            this.flowPanelProbeControls.ResumeLayout(false);
            this.flowPanelProbeControls.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.galleryProbeIcon.Popup)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.galleryProbeIcon)).EndInit();
            this.flowPanelLabelControls.ResumeLayout(false);
            this.flowPanelLabelControls.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.galleryLabelIcon.Popup)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.galleryLabelIcon)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.galleryLabelStyle.Popup)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.galleryLabelStyle)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
