/*
 * Provides the options page for the print settings in AppSharedData.conf.PrintPar, with a
 * PrintPageControl preview in the right-hand column that is redrawn after most changes. The
 * constructor builds the controls and binds four gallery lists that start empty. TuneView scales
 * the page, fills those lists and localizes it. InitializePage reads the default printer's paper
 * size and hands PrintPar to the preview, and BeforePageEnter copies Margins into the localmargins
 * working copy and then loads every control through UpdateButtons. Change handlers write straight
 * into PrintPar and do nothing while InteractionSuspended is set; margins alone go through
 * localmargins and reach Margins only in SaveConfigParameters.
 */
using System;
using System.Windows.Forms;
using Elegant.Ui;
using System.Linq;
using System.ComponentModel;
using System.Drawing;
using System.Collections.Generic;

using Ralvidor.EEG9.Controls;
using Ralvidor.CommonData;
using Ralvidor.CommonData.GallerySupport;
using Ralvidor.Parameters;

namespace Ralvidor.EEG9
{
    /// <summary>
    /// This options page edits AppSharedData.conf.PrintPar and shows the result in a live page
    /// preview. Margins are shown in millimetres but stored as percentages per orientation.
    /// </summary>
    internal class PrintOptionsPage : ParametersPageBase
    {
        /// <summary>
        /// Each InitializePage call disposes the previous instance and creates a new one, and
        /// Dispose releases the last one; it is read only for the default paper size.
        /// </summary>
        private System.Drawing.Printing.PrintDocument printDoc;
        /// <summary>
        /// The preview is built in code by CreatePrintPageControl, not by InitializeComponent, so
        /// it stays null until the constructor has run that method; InitializePage and
        /// UpdatePageLayout call into it.
        /// </summary>
        private PrintPageControl page = null;
        /// <summary>
        /// Designer component container; Dispose releases it when it is not null.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private Elegant.Ui.Label labelCaption;
        private Elegant.Ui.Separator separatorPageSetup;
        /// <summary>
        /// The four margin spins hold millimetres. UpdateButtons resets each Maximum from the paper
        /// side for the current orientation before loading Value, and all four raise
        /// numericUpDownMargin_ValueChanged.
        /// </summary>
        private NumericUpDownExt numericUpDownBottomMargin;
        private NumericUpDownExt numericUpDownRightMargin;
        private NumericUpDownExt numericUpDownLeftMargin;
        private NumericUpDownExt numericUpDownTopMargin;
        private Elegant.Ui.Label labelMargins;
        private Elegant.Ui.RadioButton radioButtonLandscape;
        /// <summary>
        /// Both orientation radio buttons share the RadioGroupName "Orientation" and the same
        /// CheckedChanged handler, radioButtonPortarait_CheckedChanged.
        /// </summary>
        private Elegant.Ui.RadioButton radioButtonPortarait;
        private Elegant.Ui.Label labelOrientation;
        private Elegant.Ui.Separator separatorPrintParameters;
        /// <summary>
        /// The constructor binds each of the four galleries to one of the BindingList fields below,
        /// and each gallery's SelectedItemChanged handler writes one PrintPar property.
        /// </summary>
        private Ralvidor.EEG9.Controls.TextDropDownGallery galleryLineWidth;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
        private Elegant.Ui.Label labelLineSize;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel2;
        private Elegant.Ui.Label labelTopMargin;
        private Elegant.Ui.Label labelLeftMargin;
        private Elegant.Ui.Label labelRightMargin;
        private Elegant.Ui.Label labelBottomMargin;
        private Elegant.Ui.Label labelInfoPosition;
        private Elegant.Ui.CheckBox checkBoxSessionData;
        private Elegant.Ui.CheckBox checkBoxPatientData;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanelPrint;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel3;
        /// <summary>
        /// The designer hides this box (Visible is false), yet UpdateButtons still loads it from
        /// DrawScaleMark and its handler still writes that setting back.
        /// </summary>
        private Elegant.Ui.CheckBox checkBoxCalImp;
        private Elegant.Ui.Label labelColorAppear;
        private Elegant.Ui.CheckBox checkBoxAxis;
        private Elegant.Ui.CheckBox checkBoxTimeGrid;
        private Elegant.Ui.Separator separatorPreview;
        private Ralvidor.EEG9.Controls.TextDropDownGallery galleryInfoAppear;
        private Ralvidor.EEG9.Controls.TextDropDownGallery galleryColorAppear;
        private Ralvidor.EEG9.Controls.TextDropDownGallery galleryChannelInfoAppear;
        private Elegant.Ui.CheckBox checkBoxChannelsOverlay;
        private Elegant.Ui.CheckBox checkBoxChannelsOnEveryPage;
        private Elegant.Ui.Label labelChannelInfo;
        // Options
        private BindingList<GalleryValue<LineWidthPrintMode>> LineWidthSelectorSource = new BindingList<GalleryValue<LineWidthPrintMode>>() { AllowEdit = true, AllowNew = true, AllowRemove = true };
        /// <summary>
        /// Each list backs one gallery and holds GalleryValue items that pair an enum value with
        /// display text. The lists are bound in the constructor while empty and get their items
        /// only from PopulateGalleries, which TuneView calls.
        /// </summary>
        private BindingList<GalleryValue<ColorAppearancePrintMode>> ColorAppearanceSelectorSource = new BindingList<GalleryValue<ColorAppearancePrintMode>>() { AllowEdit = true, AllowNew = true, AllowRemove = true };
        private BindingList<GalleryValue<InfoDataPrintMode>> InfoAppearanceSelectorSource = new BindingList<GalleryValue<InfoDataPrintMode>>() { AllowEdit = true, AllowNew = true, AllowRemove = true };
        private BindingList<GalleryValue<ChannelInfoPrintMode>> ChannelInfoAppearanceSelectorSource = new BindingList<GalleryValue<ChannelInfoPrintMode>>() { AllowEdit = true, AllowNew = true, AllowRemove = true };

        /// <summary>
        /// InitializeComponent has to run before CreatePrintPageControl, because the preview is
        /// added into tableLayoutPanelPrint and InitializeComponent creates that table.
        /// </summary>
        internal PrintOptionsPage(ApplicationOptionsDlg AppOptDlg)
            : base(AppOptDlg, false)
        {
            InitializeComponent();
            CreatePrintPageControl();

            //Setting up visual parts
            galleryLineWidth.DataSource = LineWidthSelectorSource;
            // Each item's tooltip text is read from its property named "UserValue". The name is a
            // string, so the compiler does not catch a misspelling.
            galleryLineWidth.ItemTooltipTextPropertyName = "UserValue";
            galleryColorAppear.DataSource = ColorAppearanceSelectorSource;
            galleryColorAppear.ItemTooltipTextPropertyName = "UserValue";
            galleryInfoAppear.DataSource = InfoAppearanceSelectorSource;
            galleryInfoAppear.ItemTooltipTextPropertyName = "UserValue";
            galleryChannelInfoAppear.DataSource = ChannelInfoAppearanceSelectorSource;
            galleryChannelInfoAppear.ItemTooltipTextPropertyName = "UserValue";
            ProcessControls(this);
        }

        /// <summary>
        /// Hands the host the root table, which holds every control on this page, including the
        /// preview added in code.
        /// </summary>
        public override System.Windows.Forms.TableLayoutPanel GetTableLayoutPanel()
        {
            return tableLayoutPanelPrint;
        }

        /// <summary>
        /// This is the largest margin allowed on any side, as a percentage of the page side that
        /// margin runs against.
        /// </summary>
        private double MaxMarginPercent = 40.0;

        /// <summary>
        /// Creating print page control
        /// </summary>
        private void CreatePrintPageControl()
        {
            // SuspendLayout and ResumeLayout(true) bracket the insertion. The finally resumes
            // layout even if creating or adding the control throws, and the true argument makes
            // the page lay out at once.
            try
            {
                SuspendLayout();
                page = new PrintPageControl();
                page.Dock = DockStyle.Fill;
                // The left margin of 28 separates the preview from the settings column.
                page.Margin = new Padding(28, 0, 14, 0);
                // The preview is left out of the tab order, so Tab moves only between the settings
                // controls.
                page.TabStop = false;
                // The row span is set before the control is added. Placed at column 1, row 2 with
                // a span of 4, the preview covers rows 2 to 5, beside the orientation panel, the
                // margin panel, the Misc separator and the first row of the check box panel. The
                // table's GrowStyle is FixedSize with 8 rows, so the table does not grow to hold a
                // placement past row 7.
                tableLayoutPanelPrint.SetRowSpan(page, 4);
                tableLayoutPanelPrint.Controls.Add(page, 1, 2);
            }
            finally
            {
                ResumeLayout(true);
            }
        }


        /// <summary>
        /// Called by OptionsControl when selecting this page
        /// </summary>
        public override void InitializePage()
        {
            // A new PrintDocument is created each time the page is selected, so the paper size
            // follows whichever printer is the default at that moment.
            if (printDoc != null)
                printDoc.Dispose();
            // A new PrintDocument takes its DefaultPageSettings from the current default printer,
            // and SetPaperSize reads them below.
            printDoc = new System.Drawing.Printing.PrintDocument();
            try
            {
                // ControlsUpdating stays true while the paper size and preview parameters are
                // loaded, and is reset in finally even if loading throws.
                ControlsUpdating = true;

                // Get default printer properties.
                SetPaperSize(printDoc);
                // The preview receives PrintPar here. Later redraws through UpdatePageLayout only
                // call Render and do not pass the parameters again.
                page.SetPrintParameters(AppSharedData.conf.PrintPar);
            }
            finally
            {
                // Cleared in finally, so an exception from SetPaperSize or SetPrintParameters does
                // not leave the page in loading mode.
                ControlsUpdating = false;
            }
        }

        /// <summary>
        /// Each list is rebuilt through Populate, so refilling on every visit does not duplicate
        /// entries. Item order sets the order shown in each drop-down.
        /// </summary>
        private void PopulateGalleries()
        {
            LineWidthSelectorSource.Populate(() =>
            {
                // Each entry pairs the stored enum value with its localized caption. UpdateButtons
                // selects by matching Value with FirstOrDefault, so if a value appeared twice, the
                // first matching entry would be the one selected.
                LineWidthSelectorSource.Add(new GalleryValue<LineWidthPrintMode>(LineWidthPrintMode.Thin, Strings.PrintOptionsPage_lineSize_Thin, PageFlags: GalleryValueFlags.RibbonDropDownGallery));
                LineWidthSelectorSource.Add(new GalleryValue<LineWidthPrintMode>(LineWidthPrintMode.Normal, Strings.PrintOptionsPage_lineSize_Normal, PageFlags: GalleryValueFlags.RibbonDropDownGallery));
                LineWidthSelectorSource.Add(new GalleryValue<LineWidthPrintMode>(LineWidthPrintMode.Wide, Strings.PrintOptionsPage_lineSize_Wide, PageFlags: GalleryValueFlags.RibbonDropDownGallery));
                LineWidthSelectorSource.Add(new GalleryValue<LineWidthPrintMode>(LineWidthPrintMode.ExtraWide, Strings.PrintOptionsPage_lineSize_ExtraWide, PageFlags: GalleryValueFlags.RibbonDropDownGallery));
            }, true);

            ColorAppearanceSelectorSource.Populate(() =>
            {
                ColorAppearanceSelectorSource.Add(new GalleryValue<ColorAppearancePrintMode>(ColorAppearancePrintMode.GrayScale, Strings.PrintOptionsPage_colorAppearGrayScale, PageFlags: GalleryValueFlags.RibbonDropDownGallery));
                ColorAppearanceSelectorSource.Add(new GalleryValue<ColorAppearancePrintMode>(ColorAppearancePrintMode.FullColor, Strings.PrintOptionsPage_colorAppearFullColor, PageFlags: GalleryValueFlags.RibbonDropDownGallery));
                ColorAppearanceSelectorSource.Add(new GalleryValue<ColorAppearancePrintMode>(ColorAppearancePrintMode.ColorWithTransparent, Strings.PrintOptionsPage_colorAppearColorWithTransparent, PageFlags: GalleryValueFlags.RibbonDropDownGallery));
            }, true);

            InfoAppearanceSelectorSource.Populate(() =>
            {
                // Only two info positions are offered, so an InfoDataPosition with any other value
                // has no entry to select.
                InfoAppearanceSelectorSource.Add(new GalleryValue<InfoDataPrintMode>(InfoDataPrintMode.TopBottom, Strings.PrintOptionsPage_InfoTopBottom_Text, PageFlags: GalleryValueFlags.RibbonDropDownGallery));
                InfoAppearanceSelectorSource.Add(new GalleryValue<InfoDataPrintMode>(InfoDataPrintMode.LeftRight, Strings.PrintOptionsPage_InfoLeftRight_Text, PageFlags: GalleryValueFlags.RibbonDropDownGallery));
            }, true);

            ChannelInfoAppearanceSelectorSource.Populate(() =>
            {
                // Two channel info modes are offered, and
                // galleryChannelInfoAppear_SelectedItemChanged writes ChannelInfoMode from
                // whichever one is selected.
                ChannelInfoAppearanceSelectorSource.Add(new GalleryValue<ChannelInfoPrintMode>(ChannelInfoPrintMode.NamesOnly, Strings.PrintOptionsPage_channelInfoNamesOnly_Text, PageFlags: GalleryValueFlags.RibbonDropDownGallery));
                ChannelInfoAppearanceSelectorSource.Add(new GalleryValue<ChannelInfoPrintMode>(ChannelInfoPrintMode.Full, Strings.PrintOptionsPage_channelInfoFull_Text, PageFlags: GalleryValueFlags.RibbonDropDownGallery));
            }, true);
        }

        /// <summary>
        /// Getting current values from former config and setting up control values
        /// </summary>
        public override void BeforePageEnter(bool Initialization)
        {
            try
            {
                ControlsUpdating = true;
                this.SuspendLayout();

                // Margins are validated before being copied, so the working copy starts from
                // checked values.
                AppSharedData.conf.PrintPar.ValidateMargins();
                // Edits go into the localmargins working copy, sized to match Margins. The real
                // Margins change only in SaveConfigParameters, so leaving without saving keeps the
                // previous margins.
                AppSharedData.conf.PrintPar.localmargins = new PrintPageMargin[AppSharedData.conf.PrintPar.Margins.Length];
                // Every Margins entry is copied into its own new array in localmargins. The two
                // outer arrays have the same length because localmargins was just sized from
                // Margins.Length.
                CopyConfToLocalMargins();
            }
            finally
            {
                // ResumeLayout(false) resumes layout without forcing an immediate layout pass;
                // ControlsUpdating is cleared here even if validation or copying throws.
                this.ResumeLayout(false);
                ControlsUpdating = false;
            }

            // The preview and controls are refreshed only after ControlsUpdating is cleared and
            // layout is resumed.
            UpdatePageLayout();
            // UpdateButtons reads localmargins[OrientationMode], so it has to run after
            // CopyConfToLocalMargins. It also reads paperLongSize and paperShortSize, which
            // SetPaperSize sets in InitializePage.
            UpdateButtons();
        }

        /// <summary>
        /// Saving control values to current config
        /// </summary>
        public override void SaveConfigParameters()
        {
            // Other print settings were already written straight into PrintPar by the handlers;
            // only margins are kept in a working copy.
            CopyLocalMarginsToConf();

            // This marks the print control scope for a combined update elsewhere. It is OR-ed in
            // so flags already set by other pages are kept.
            AppSharedData.ComplexUpdateSelectorScope |= SelectorScope.PrintControl;
        }

        /// <summary>
        /// Called by OptionsControl when selecting this page
        /// </summary>
        public override void TuneView()
        {
            try
            {
                // Layout stays suspended during scaling, gallery filling, text changes and sizing.
                // The finally resumes it with a layout pass even if one of these steps throws.
                this.SuspendLayout();
                // DPI scaling runs once per page instance. Scaling again on every visit would
                // enlarge the controls each time.
                if (!PageScaled)
                {
                    SizingAndSpacing.ScaleFormDpi(this);
                    // PageScaled is set straight after scaling, so later TuneView calls skip
                    // ScaleFormDpi. If ScaleFormDpi throws, the flag stays false and the next call
                    // scales again.
                    PageScaled = true;
                }
                // Galleries are filled before Localize and ResizeControls, because the gallery
                // widths are sized from their items.
                PopulateGalleries();
                Localize();
                // ResizeControls runs after Localize, so it works from the translated texts rather
                // than the designer placeholders.
                ResizeControls();
            }
            finally
            {
                this.ResumeLayout();
            }
        }


        /// <summary>
        /// Setting control sizes
        /// </summary>
        void ResizeControls()
        {
            // Labels, radio buttons, check boxes and galleries are resized from the texts Localize
            // set, while the four margin labels keep their designer widths. The three flow panels
            // are AutoSize, so they resize to fit their contents.
            SizingAndSpacing.SetLabelWidth(labelCaption, true);
            SizingAndSpacing.SetLabelWidth(labelOrientation, true);
            SizingAndSpacing.SetLabelWidth(labelMargins, true);
            SizingAndSpacing.SetLabelWidth(labelLineSize, true);
            SizingAndSpacing.SetLabelWidth(labelInfoPosition, true);
            SizingAndSpacing.SetLabelWidth(labelChannelInfo, true);
            SizingAndSpacing.SetLabelWidth(labelColorAppear, true);
            SizingAndSpacing.SetRadioWidth(radioButtonPortarait);
            SizingAndSpacing.SetRadioWidth(radioButtonLandscape);
            SizingAndSpacing.SetCheckBoxWidth(checkBoxCalImp);
            SizingAndSpacing.SetCheckBoxWidth(checkBoxPatientData);
            SizingAndSpacing.SetCheckBoxWidth(checkBoxSessionData);
            SizingAndSpacing.SetCheckBoxWidth(checkBoxAxis);
            SizingAndSpacing.SetCheckBoxWidth(checkBoxTimeGrid);
            SizingAndSpacing.SetCheckBoxWidth(checkBoxChannelsOnEveryPage);
            SizingAndSpacing.SetCheckBoxWidth(checkBoxChannelsOverlay);
            SizingAndSpacing.SetTextDropDownGalleryWidth(galleryLineWidth, true, true);
            SizingAndSpacing.SetTextDropDownGalleryWidth(galleryColorAppear, true, true);
            SizingAndSpacing.SetTextDropDownGalleryWidth(galleryInfoAppear, true, true);
            SizingAndSpacing.SetTextDropDownGalleryWidth(galleryChannelInfoAppear, true, true);
        }

        /// <summary>
        /// Setting localized texts and tips
        /// </summary>
        void Localize()
        {
            labelCaption.Text = Strings.PrintOptionsPage_Caption;
            separatorPageSetup.Text = Strings.PrintOptionsPage_separatorPageSetup_Text;
            // Each separator is invalidated after its Text changes, so the new caption is
            // repainted.
            separatorPageSetup.Invalidate();
            separatorPreview.Text = Strings.PrintOptionsPage_separatorPreview_Text;
            separatorPreview.Invalidate();
            separatorPrintParameters.Text = Strings.PrintOptionsPage_separatorPrintParameters_Text;
            separatorPrintParameters.Invalidate();
            labelOrientation.Text = Strings.PrintOptionsPage_labelOrientation_Text;
            radioButtonPortarait.Text = Strings.PrintOptionsPage_radioButtonPortarait_Text;
            radioButtonLandscape.Text = Strings.PrintOptionsPage_radioButtonLandscape_Text;
            radioButtonLandscape.ScreenTip.Text = Strings.PrintOptionsPage_radioButtonLandscape_Tip;
            radioButtonPortarait.ScreenTip.Text = Strings.PrintOptionsPage_radioButtonPortarait_Tip;
            labelMargins.Text = Strings.PrintOptionsPage_labelMargins_Text;
            labelTopMargin.Text = Strings.PrintOptionsPage_labelTopMargin_Text;
            labelLeftMargin.Text = Strings.PrintOptionsPage_labelLeftMargin_Text;
            labelRightMargin.Text = Strings.PrintOptionsPage_labelRightMargin_Text;
            labelBottomMargin.Text = Strings.PrintOptionsPage_labelBottomMargin_Text;
            // The chained assignment gives a label and its spin the same tip text, so hovering
            // over either one shows the same help.
            labelTopMargin.ScreenTip.Text = numericUpDownTopMargin.ScreenTip.Text = Strings.PrintOptionsPage_numericUpDownTopMargin_Tip;
            labelLeftMargin.ScreenTip.Text = numericUpDownLeftMargin.ScreenTip.Text = Strings.PrintOptionsPage_numericUpDownLeftMargin_Tip;
            labelRightMargin.ScreenTip.Text = numericUpDownRightMargin.ScreenTip.Text = Strings.PrintOptionsPage_numericUpDownRightMargin_Tip;
            labelBottomMargin.ScreenTip.Text = numericUpDownBottomMargin.ScreenTip.Text = Strings.PrintOptionsPage_numericUpDownBottomMargin_Tip;
            labelLineSize.Text = Strings.PrintOptionsPage_labelLineWidth_Text;
            // The line-width label and its gallery share one tip in the same chained way, and the
            // last three assignments in this method do the same for the other three galleries.
            labelLineSize.ScreenTip.Text = galleryLineWidth.ScreenTip.Text = Strings.PrintOptionsPage_galleryLineWidth_Tip;
            checkBoxCalImp.Text = Strings.PrintOptionsPage_checkBoxCalImp_Text;
            checkBoxPatientData.Text = Strings.PrintOptionsPage_checkBoxPatientData_Text;
            checkBoxSessionData.Text = Strings.PrintOptionsPage_checkBoxSessionData_Text;
            checkBoxTimeGrid.Text = Strings.PrintOptionsPage_checkBoxTimeGrid_Text;
            checkBoxAxis.Text = Strings.PrintOptionsPage_checkBoxAxis_Text;
            checkBoxChannelsOverlay.Text = Strings.PrintOptionsPage_checkBoxChannelsOverlay_Text;
            checkBoxChannelsOnEveryPage.Text = Strings.PrintOptionsPage_checkBoxChannelsEveryPage_Text;
            checkBoxCalImp.ScreenTip.Text = Strings.PrintOptionsPage_checkBoxCalImp_Tip;
            checkBoxPatientData.ScreenTip.Text = Strings.PrintOptionsPage_checkBoxPatientData_Tip;
            checkBoxSessionData.ScreenTip.Text = Strings.PrintOptionsPage_checkBoxSessionData_Tip;
            checkBoxTimeGrid.ScreenTip.Text = Strings.PrintOptionsPage_checkBoxTimeGrid_Tip;
            checkBoxAxis.ScreenTip.Text = Strings.PrintOptionsPage_checkBoxAxis_Tip;
            checkBoxChannelsOverlay.ScreenTip.Text = Strings.PrintOptionsPage_checkBoxChannelsOverlay_Tip;
            checkBoxChannelsOnEveryPage.ScreenTip.Text = Strings.PrintOptionsPage_checkBoxChannelsEveryPage_Tip;
            // These two labels get only their Text here; their tips are set further down together
            // with their galleries.
            labelInfoPosition.Text = Strings.PrintOptionsPage_labelInfoPos_Text;
            labelChannelInfo.Text = Strings.PrintOptionsPage_labelChannelInfo_Text;
            labelColorAppear.Text = Strings.PrintOptionsPage_labelColorAppear;
            labelInfoPosition.ScreenTip.Text = galleryInfoAppear.ScreenTip.Text = Strings.PrintOptionsPage_galleryInfoMode_Tip;
            labelChannelInfo.ScreenTip.Text = galleryChannelInfoAppear.ScreenTip.Text = Strings.PrintOptionsPage_galleryChannelInfoMode_Tip;
            labelColorAppear.ScreenTip.Text = galleryColorAppear.ScreenTip.Text = Strings.PrintOptionsPage_galleryColorMode_Tip;
        }

        /// <summary>
        /// Getting current values from former config and setting up control values
        /// </summary>
        void UpdateButtons()
        {
            try
            {
                // Controls are filled here from PrintPar. The change handlers return early when
                // InteractionSuspended is set, so they must not write these values back.
                ControlsUpdating = true;

                // orTem picks both the checked radio button and the localmargins entry, so in this
                // method the spins show the margins of the orientation stored in PrintPar.
                int orTem = AppSharedData.conf.PrintPar.OrientationMode;

                // Any OrientationMode other than 1, including unknown values, shows as landscape.
                switch (orTem)
                {
                    case 1:
                        // Setting Checked raises radioButtonPortarait_CheckedChanged, which
                        // returns at once while InteractionSuspended is set. If it ran instead, it
                        // would save the spins and call UpdateButtons again from inside this
                        // method.
                        radioButtonPortarait.Checked = true;
                        break;
                    case 0:
                    default:
                        radioButtonLandscape.Checked = true;
                        break;
                }
                // FirstOrDefault gives null when the config value has no gallery entry, and the
                // gallery is then left with no selection.
                galleryLineWidth.SelectedItem = LineWidthSelectorSource.FirstOrDefault(x => x.Value == AppSharedData.conf.PrintPar.LineWidthMode);
                galleryColorAppear.SelectedItem = ColorAppearanceSelectorSource.FirstOrDefault(x => x.Value == AppSharedData.conf.PrintPar.ColorMode);
                galleryInfoAppear.SelectedItem = InfoAppearanceSelectorSource.FirstOrDefault(x => x.Value == AppSharedData.conf.PrintPar.InfoDataPosition);
                galleryChannelInfoAppear.SelectedItem = ChannelInfoAppearanceSelectorSource.FirstOrDefault(x => x.Value == AppSharedData.conf.PrintPar.ChannelInfoMode);
                // The check boxes map one to one onto PrintPar booleans, so each box's handler
                // writes back exactly the flag it was loaded from.
                checkBoxCalImp.Checked = AppSharedData.conf.PrintPar.DrawScaleMark;
                checkBoxPatientData.Checked = AppSharedData.conf.PrintPar.DrawPatientData;
                checkBoxSessionData.Checked = AppSharedData.conf.PrintPar.DrawSessionData;
                checkBoxTimeGrid.Checked = AppSharedData.conf.PrintPar.DrawTimeGrid;
                checkBoxAxis.Checked = AppSharedData.conf.PrintPar.DrawAxises;
                // The box is checked only for Overlay, and every other ChannelPanelMode shows it
                // unchecked. Its handler writes SideBySide when the box is cleared.
                checkBoxChannelsOverlay.Checked = AppSharedData.conf.PrintPar.ChannelPanelMode == ChannelPanelPrintMode.Overlay;
                checkBoxChannelsOnEveryPage.Checked = AppSharedData.conf.PrintPar.ChannelsOnEveryPage;

                // In landscape (0) the long side runs horizontally; in portrait it is the short
                // side. Left and right margins are measured against the horizontal side, and top
                // and bottom against the vertical side.
                double longPageSize = orTem == 0 ? AppSharedData.conf.PrintPar.paperLongSize : AppSharedData.conf.PrintPar.paperShortSize;
                // In portrait, longPageSize holds paperShortSize and shortPageSize holds
                // paperLongSize, so the names are true only for landscape; for portrait A4 they
                // hold 210 and 297.
                double shortPageSize = orTem == 0 ? AppSharedData.conf.PrintPar.paperShortSize : AppSharedData.conf.PrintPar.paperLongSize;

                // localmargins[orTem].Value holds percentages in the order left, right, top,
                // bottom. Index 0 is landscape and index 1 is portrait.
                decimal leftMargin = (decimal)PrintParameters.PercentToMargin(AppSharedData.conf.PrintPar.localmargins[orTem].Value[0], longPageSize);
                decimal rightMargin = (decimal)PrintParameters.PercentToMargin(AppSharedData.conf.PrintPar.localmargins[orTem].Value[1], longPageSize);
                decimal topMargin = (decimal)PrintParameters.PercentToMargin(AppSharedData.conf.PrintPar.localmargins[orTem].Value[2], shortPageSize);
                decimal bottomMargin = (decimal)PrintParameters.PercentToMargin(AppSharedData.conf.PrintPar.localmargins[orTem].Value[3], shortPageSize);

                // The ceiling is MaxMarginPercent of the side each margin runs against. For
                // landscape A4 that is 40% of 297 = 118.8 mm for left and right, and 40% of 210 =
                // 84 mm for top and bottom.
                decimal maxLeftMargin = (decimal)PrintParameters.PercentToMargin(MaxMarginPercent, longPageSize);
                decimal maxRightMargin = (decimal)PrintParameters.PercentToMargin(MaxMarginPercent, longPageSize);
                decimal maxTopMargin = (decimal)PrintParameters.PercentToMargin(MaxMarginPercent, shortPageSize);
                decimal maxBottomMargin = (decimal)PrintParameters.PercentToMargin(MaxMarginPercent, shortPageSize);
                // Stored margins are clamped to the ceiling before they are assigned, so the spins
                // never get a Value above their Maximum.
                if (leftMargin > maxLeftMargin) { leftMargin = maxLeftMargin; }
                if (rightMargin > maxRightMargin) { rightMargin = maxRightMargin; }
                if (topMargin > maxTopMargin) { topMargin = maxTopMargin; }
                if (bottomMargin > maxBottomMargin) { bottomMargin = maxBottomMargin; }

                // Maximum is set before Value. Assigning a value above a stale maximum would then
                // fall outside the range.
                numericUpDownLeftMargin.Maximum = maxLeftMargin;
                numericUpDownRightMargin.Maximum = maxRightMargin;
                numericUpDownTopMargin.Maximum = maxTopMargin;
                numericUpDownBottomMargin.Maximum = maxBottomMargin;

                // Assigning Value raises numericUpDownMargin_ValueChanged for each spin. If that
                // handler ran here, SaveMarginsFromSpins would read spins that still held a mix of
                // old and new values and store that mix in localmargins.
                numericUpDownLeftMargin.Value = leftMargin;
                numericUpDownRightMargin.Value = rightMargin;
                numericUpDownTopMargin.Value = topMargin;
                numericUpDownBottomMargin.Value = bottomMargin;
            }
            finally
            {
                // ControlsUpdating is cleared even if a conversion or assignment above throws, so
                // the page does not stay in loading mode.
                ControlsUpdating = false;
            }
        }

        /// <summary>
        /// Updating display
        /// </summary>
        void UpdatePageLayout()
        {
            // Render redraws the preview from the current PrintPar, including unsaved edits.
            page.Render();
        }

        /// <summary>
        /// Portrait - Landscape selection changed
        /// </summary>
        private void radioButtonPortarait_CheckedChanged(object sender, EventArgs e)
        {
            // Both radio buttons use this handler. It reads only radioButtonLandscape.Checked, so
            // the resulting OrientationMode is the same whichever button raised the event.
            if (InteractionSuspended)
                return;

            // Spin values are saved under the orientation that is still current, before
            // OrientationMode changes. Swapping these steps would store the old margins as
            // percentages of the wrong sides.
            SaveMarginsFromSpins();

            // Getting orientation
            if (radioButtonLandscape.Checked)
                AppSharedData.conf.PrintPar.OrientationMode = 0;
            else
                AppSharedData.conf.PrintPar.OrientationMode = 1;

            // UpdateButtons then reloads the spins and their maximums from the stored percentages
            // for the newly chosen orientation.
            UpdatePageLayout();
            // UpdatePageLayout first redraws with the new OrientationMode. UpdateButtons then
            // loads the stored margins for that orientation into the spins and resets their
            // maximums.
            UpdateButtons();
        }

        /// <summary>
        /// Setting line width
        /// </summary>
        private void galleryLineWidth_SelectedItemChanged(object sender, GallerySelectedItemChangedEventArgs e)
        {
            if (InteractionSuspended)
                return;

            // A null selection leaves LineWidthMode unchanged. The preview is not redrawn for a
            // line-width change.
            if (galleryLineWidth.SelectedItem != null)
                AppSharedData.conf.PrintPar.LineWidthMode = ((GalleryValue<LineWidthPrintMode>)galleryLineWidth.SelectedItem).Value;
        }

        /// <summary>
        /// Setting info data position
        /// </summary>
        private void galleryInfoAppear_SelectedItemChanged(object sender, GallerySelectedItemChangedEventArgs e)
        {
            if (InteractionSuspended)
                return;

            // With no selection the position keeps its old value, but the preview is still
            // redrawn.
            if (galleryInfoAppear.SelectedItem != null)
                AppSharedData.conf.PrintPar.InfoDataPosition = ((GalleryValue<InfoDataPrintMode>)galleryInfoAppear.SelectedItem).Value;
            UpdatePageLayout();
        }

        /// <summary>
        /// Setting color appearance
        /// </summary>
        private void galleryColorAppear_SelectedItemChanged(object sender, GallerySelectedItemChangedEventArgs e)
        {
            if (InteractionSuspended)
                return;

            // As with the info gallery, a null selection keeps ColorMode unchanged and the preview
            // is still redrawn.
            if (galleryColorAppear.SelectedItem != null)
                AppSharedData.conf.PrintPar.ColorMode = ((GalleryValue<ColorAppearancePrintMode>)galleryColorAppear.SelectedItem).Value;
            UpdatePageLayout();
        }

        /// <summary>
        /// Setting channel info position
        /// </summary>
        private void galleryChannelInfoAppear_SelectedItemChanged(object sender, GallerySelectedItemChangedEventArgs e)
        {
            if (InteractionSuspended)
                return;

            // ChannelInfoMode follows the same rule: it stays unchanged on a null selection, and
            // the preview is redrawn either way.
            if (galleryChannelInfoAppear.SelectedItem != null)
                AppSharedData.conf.PrintPar.ChannelInfoMode = ((GalleryValue<ChannelInfoPrintMode>)galleryChannelInfoAppear.SelectedItem).Value;
            UpdatePageLayout();
        }

        /// <summary>
        /// Cal imp checkbox check status has changed
        /// </summary>
        private void checkBoxCalImp_CheckedChanged(object sender, EventArgs e)
        {
            if (InteractionSuspended)
                return;

            // DrawScaleMark is written without redrawing the preview.
            AppSharedData.conf.PrintPar.DrawScaleMark = checkBoxCalImp.Checked;
        }

        /// <summary>
        /// Setting print patient data check
        /// </summary>
        private void checkBoxPatientData_CheckedChanged(object sender, EventArgs e)
        {
            if (InteractionSuspended)
                return;

            // Every check box handler except the one for checkBoxCalImp writes its PrintPar value
            // and then redraws the preview.
            AppSharedData.conf.PrintPar.DrawPatientData = checkBoxPatientData.Checked;
            UpdatePageLayout();
        }

        /// <summary>
        /// Setting print session data check
        /// </summary>
        private void checkBoxSessionData_CheckedChanged(object sender, EventArgs e)
        {
            if (InteractionSuspended)
                return;

            AppSharedData.conf.PrintPar.DrawSessionData = checkBoxSessionData.Checked;
            UpdatePageLayout();
        }

        /// <summary>
        /// Setting draw time grid check
        /// </summary>
        private void checkBoxTimeGrid_CheckedChanged(object sender, EventArgs e)
        {
            if (InteractionSuspended)
                return;

            AppSharedData.conf.PrintPar.DrawTimeGrid = checkBoxTimeGrid.Checked;
            UpdatePageLayout();
        }

        /// <summary>
        /// Setting draw axises check
        /// </summary>
        private void checkBoxAxis_CheckedChanged(object sender, EventArgs e)
        {
            if (InteractionSuspended)
                return;

            AppSharedData.conf.PrintPar.DrawAxises = checkBoxAxis.Checked;
            UpdatePageLayout();
        }

        /// <summary>
        /// Setting channels overlay check
        /// </summary>
        private void checkBoxChannelsOverlay_CheckedChanged(object sender, EventArgs e)
        {
            if (InteractionSuspended)
                return;

            // An unchecked box means side-by-side panels rather than leaving the mode unchanged.
            AppSharedData.conf.PrintPar.ChannelPanelMode = checkBoxChannelsOverlay.Checked ? ChannelPanelPrintMode.Overlay : ChannelPanelPrintMode.SideBySide;
            UpdatePageLayout();
        }

        /// <summary>
        /// Setting channels on every page check
        /// </summary>
        private void checkBoxChannelsOnEveryPage_CheckedChanged(object sender, EventArgs e)
        {
            if (InteractionSuspended)
                return;

            AppSharedData.conf.PrintPar.ChannelsOnEveryPage = checkBoxChannelsOnEveryPage.Checked;
            UpdatePageLayout();
        }

        /// <summary>
        /// Called when a margin setting had changed
        /// </summary>
        private void numericUpDownMargin_ValueChanged(object sender, EventArgs e)
        {
            // Changes from UpdateButtons filling the spins are ignored here, so the spins are not
            // saved back while they are being loaded.
            if (InteractionSuspended)
                return;

            // All four spins are saved on any single change, so the whole localmargins entry for
            // the current orientation is rewritten. Sides the user did not touch also pass through
            // the millimetre-to-percent conversion again.
            SaveMarginsFromSpins();
            UpdatePageLayout();
        }
        /// <summary>
        /// Saves margins from spin values for current print orientation
        /// </summary>
        private void SaveMarginsFromSpins()
        {
            // Values are converted from millimetres back to percentages of the page side for the
            // current orientation only. The other orientation's entry is left as it was.
            int orientation = AppSharedData.conf.PrintPar.OrientationMode;
            // The side choice matches the one in UpdateButtons. For portrait A4 both methods use
            // 210 mm for left and right and 297 mm for top and bottom, so a value that is loaded
            // and saved again is measured against the same side.
            double longPageSize = orientation == 0 ? AppSharedData.conf.PrintPar.paperLongSize : AppSharedData.conf.PrintPar.paperShortSize;
            double shortPageSize = orientation == 0 ? AppSharedData.conf.PrintPar.paperShortSize : AppSharedData.conf.PrintPar.paperLongSize;

            // Indices 0 to 3 are left, right, top and bottom, the same order UpdateButtons reads.
            AppSharedData.conf.PrintPar.localmargins[orientation].Value[0] = PrintParameters.MarginToPercent((double)numericUpDownLeftMargin.Value, longPageSize);
            AppSharedData.conf.PrintPar.localmargins[orientation].Value[1] = PrintParameters.MarginToPercent((double)numericUpDownRightMargin.Value, longPageSize);
            AppSharedData.conf.PrintPar.localmargins[orientation].Value[2] = PrintParameters.MarginToPercent((double)numericUpDownTopMargin.Value, shortPageSize);
            AppSharedData.conf.PrintPar.localmargins[orientation].Value[3] = PrintParameters.MarginToPercent((double)numericUpDownBottomMargin.Value, shortPageSize);
        }

        /// <summary>
        /// Copying from actual printing configuration margins to its edit center copy
        /// </summary>
        private void CopyConfToLocalMargins()
        {
            // When localmargins is null nothing is copied.
            if (AppSharedData.conf.PrintPar.localmargins != null)
                for (int i = 0; i < AppSharedData.conf.PrintPar.localmargins.Length; i++)
                {
                    // Each entry gets its own new array. Editing the working copy therefore never
                    // reaches Margins through a shared array.
                    AppSharedData.conf.PrintPar.localmargins[i].Value = new double[AppSharedData.conf.PrintPar.Margins[i].Value.Length];
                    // Array.Copy copies the full length of the new array, which was sized from
                    // Margins[i], so every stored value in the entry is copied.
                    Array.Copy(AppSharedData.conf.PrintPar.Margins[i].Value, AppSharedData.conf.PrintPar.localmargins[i].Value, AppSharedData.conf.PrintPar.localmargins[i].Value.Length);
                }
        }

        /// <summary>
        /// Copying from edit center copy of printing configuration margins to actual configuration
        /// </summary>
        private void CopyLocalMarginsToConf()
        {
            // When localmargins is null, Margins keep their current values and no margin change is
            // saved.
            if (AppSharedData.conf.PrintPar.localmargins != null)
                for (int i = 0; i < AppSharedData.conf.PrintPar.localmargins.Length; i++)
                {
                    // This copies into the existing Margins arrays, one element per element of the
                    // local array. It assumes each Margins array is at least as long.
                    Array.Copy(AppSharedData.conf.PrintPar.localmargins[i].Value, AppSharedData.conf.PrintPar.Margins[i].Value, AppSharedData.conf.PrintPar.localmargins[i].Value.Length);
                }
        }

        /// <summary>
        /// Sets default values for page size and calculated default printer's pagesize
        /// </summary>
        /// <param name="printDoc">Document to get parameters from</param>
        void SetPaperSize(System.Drawing.Printing.PrintDocument printDoc)
        {
            // PaperSize reports hundredths of an inch, so multiplying by 25.4 / 100 gives
            // millimetres. For example, 827 x 1169 becomes about 210.06 x 296.93 mm.
            try
            {
                // Reading DefaultPageSettings can throw InvalidPrinterException when no valid
                // printer is available, and that case falls through to the fixed size below.
                int h = printDoc.DefaultPageSettings.PaperSize.Height;
                int w = printDoc.DefaultPageSettings.PaperSize.Width;
                // The larger dimension always becomes paperLongSize, whichever way the driver
                // reports the sheet. Orientation is applied separately through OrientationMode.
                if (h > w)
                {
                    // A square sheet, with h equal to w, takes the else branch, which produces the
                    // same two values.
                    AppSharedData.conf.PrintPar.paperLongSize = h * 25.4 / 100;
                    AppSharedData.conf.PrintPar.paperShortSize = w * 25.4 / 100;
                }
                else
                {
                    AppSharedData.conf.PrintPar.paperLongSize = w * 25.4 / 100;
                    AppSharedData.conf.PrintPar.paperShortSize = h * 25.4 / 100;
                }
            }
            catch (System.Drawing.Printing.InvalidPrinterException)
            {
                // The fallback is A4 in millimetres, with a long side of 297 and a short side of
                // 210. The stored margin percentages are then converted against these sizes.
                AppSharedData.conf.PrintPar.paperLongSize = 297;
                AppSharedData.conf.PrintPar.paperShortSize = 210;
            }
        }
        /// <summary>
        /// Releases the resources used by the page.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // The designer container and the print document are disposed here; the base class
            // disposes the child controls.
            if (disposing)
            {
                // components and printDoc are released only when disposing is true; on the
                // finalizer path only the base call runs.
                if (components != null)
                {
                    components.Dispose();
                }
                if (printDoc != null)
                {
                    printDoc.Dispose();
                    // Setting printDoc to null means a second Dispose call skips it, and so does
                    // InitializePage's null check.
                    printDoc = null;
                }
            }
            // base.Dispose runs last on both paths and releases the child controls, including the
            // preview added in code.
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creating and laying out the page controls
        /// </summary>
        private void InitializeComponent()
        {
            this.tableLayoutPanelPrint = new System.Windows.Forms.TableLayoutPanel();
            this.separatorPageSetup = new Elegant.Ui.Separator();
            this.separatorPrintParameters = new Elegant.Ui.Separator();
            this.flowLayoutPanel3 = new System.Windows.Forms.FlowLayoutPanel();
            this.labelOrientation = new Elegant.Ui.Label();
            this.radioButtonLandscape = new Elegant.Ui.RadioButton();
            this.radioButtonPortarait = new Elegant.Ui.RadioButton();
            this.flowLayoutPanel2 = new System.Windows.Forms.FlowLayoutPanel();
            this.labelMargins = new Elegant.Ui.Label();
            this.labelTopMargin = new Elegant.Ui.Label();
            this.numericUpDownTopMargin = new NumericUpDownExt();
            this.labelLeftMargin = new Elegant.Ui.Label();
            this.numericUpDownLeftMargin = new NumericUpDownExt();
            this.labelRightMargin = new Elegant.Ui.Label();
            this.numericUpDownRightMargin = new NumericUpDownExt();
            this.labelBottomMargin = new Elegant.Ui.Label();
            this.numericUpDownBottomMargin = new NumericUpDownExt();
            this.labelCaption = new Elegant.Ui.Label();
            this.separatorPreview = new Elegant.Ui.Separator();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.checkBoxPatientData = new Elegant.Ui.CheckBox();
            this.checkBoxSessionData = new Elegant.Ui.CheckBox();
            this.labelInfoPosition = new Elegant.Ui.Label();
            this.galleryInfoAppear = new Ralvidor.EEG9.Controls.TextDropDownGallery();
            this.checkBoxChannelsOverlay = new Elegant.Ui.CheckBox();
            this.checkBoxChannelsOnEveryPage = new Elegant.Ui.CheckBox();
            this.labelChannelInfo = new Elegant.Ui.Label();
            this.galleryChannelInfoAppear = new Ralvidor.EEG9.Controls.TextDropDownGallery();
            this.checkBoxTimeGrid = new Elegant.Ui.CheckBox();
            this.checkBoxAxis = new Elegant.Ui.CheckBox();
            this.checkBoxCalImp = new Elegant.Ui.CheckBox();
            this.labelColorAppear = new Elegant.Ui.Label();
            this.galleryColorAppear = new Ralvidor.EEG9.Controls.TextDropDownGallery();
            this.labelLineSize = new Elegant.Ui.Label();
            this.galleryLineWidth = new Ralvidor.EEG9.Controls.TextDropDownGallery();
            this.tableLayoutPanelPrint.SuspendLayout();
            this.flowLayoutPanel3.SuspendLayout();
            this.flowLayoutPanel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownTopMargin)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownLeftMargin)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownRightMargin)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownBottomMargin)).BeginInit();
            this.flowLayoutPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.galleryInfoAppear)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.galleryInfoAppear.Popup)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.galleryChannelInfoAppear)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.galleryChannelInfoAppear.Popup)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.galleryColorAppear)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.galleryColorAppear.Popup)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.galleryLineWidth)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.galleryLineWidth.Popup)).BeginInit();
            this.SuspendLayout();
            // 
            // tableLayoutPanelPrint
            // 
            this.tableLayoutPanelPrint.AutoScroll = true;
            this.tableLayoutPanelPrint.AutoSize = true;
            this.tableLayoutPanelPrint.BackColor = System.Drawing.Color.Transparent;
            this.tableLayoutPanelPrint.ColumnCount = 2;
            this.tableLayoutPanelPrint.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanelPrint.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanelPrint.Controls.Add(this.separatorPageSetup, 0, 1);
            this.tableLayoutPanelPrint.Controls.Add(this.separatorPrintParameters, 0, 4);
            this.tableLayoutPanelPrint.Controls.Add(this.flowLayoutPanel3, 0, 2);
            this.tableLayoutPanelPrint.Controls.Add(this.flowLayoutPanel2, 0, 3);
            this.tableLayoutPanelPrint.Controls.Add(this.labelCaption, 0, 0);
            this.tableLayoutPanelPrint.Controls.Add(this.separatorPreview, 1, 1);
            this.tableLayoutPanelPrint.Controls.Add(this.flowLayoutPanel1, 0, 5);
            this.tableLayoutPanelPrint.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanelPrint.GrowStyle = System.Windows.Forms.TableLayoutPanelGrowStyle.FixedSize;
            this.tableLayoutPanelPrint.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanelPrint.Margin = new System.Windows.Forms.Padding(0);
            this.tableLayoutPanelPrint.Name = "tableLayoutPanelPrint";
            this.tableLayoutPanelPrint.RowCount = 8;
            this.tableLayoutPanelPrint.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanelPrint.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanelPrint.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanelPrint.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanelPrint.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanelPrint.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanelPrint.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanelPrint.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tableLayoutPanelPrint.Size = new System.Drawing.Size(705, 657);
            this.tableLayoutPanelPrint.TabIndex = 24;
            // 
            // separatorPageSetup
            // 
            this.separatorPageSetup.AutoSize = false;
            this.separatorPageSetup.Dock = System.Windows.Forms.DockStyle.Top;
            this.separatorPageSetup.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.separatorPageSetup.Id = "e0801eb8-3f46-477b-b093-4701a5d01dbb";
            this.separatorPageSetup.Location = new System.Drawing.Point(14, 49);
            this.separatorPageSetup.Margin = new System.Windows.Forms.Padding(14, 0, 0, 7);
            this.separatorPageSetup.Name = "separatorPageSetup";
            this.separatorPageSetup.Padding = new System.Windows.Forms.Padding(5, 0, 0, 0);
            this.separatorPageSetup.Size = new System.Drawing.Size(364, 22);
            this.separatorPageSetup.TabIndex = 3;
            this.separatorPageSetup.Text = "Page setup";
            // 
            // separatorPrintParameters
            // 
            this.separatorPrintParameters.AutoSize = false;
            this.separatorPrintParameters.Dock = System.Windows.Forms.DockStyle.Top;
            this.separatorPrintParameters.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.separatorPrintParameters.Id = "2858ead2-339a-4c57-9175-bd4ddae64959";
            this.separatorPrintParameters.Location = new System.Drawing.Point(14, 279);
            this.separatorPrintParameters.Margin = new System.Windows.Forms.Padding(14, 0, 0, 7);
            this.separatorPrintParameters.Name = "separatorPrintParameters";
            this.separatorPrintParameters.Padding = new System.Windows.Forms.Padding(5, 0, 0, 0);
            this.separatorPrintParameters.Size = new System.Drawing.Size(364, 22);
            this.separatorPrintParameters.TabIndex = 12;
            this.separatorPrintParameters.Text = "Misc";
            // 
            // flowLayoutPanel3
            // 
            this.flowLayoutPanel3.AutoSize = true;
            this.flowLayoutPanel3.Controls.Add(this.labelOrientation);
            this.flowLayoutPanel3.Controls.Add(this.radioButtonLandscape);
            this.flowLayoutPanel3.Controls.Add(this.radioButtonPortarait);
            this.flowLayoutPanel3.Location = new System.Drawing.Point(28, 78);
            this.flowLayoutPanel3.Margin = new System.Windows.Forms.Padding(28, 0, 0, 14);
            this.flowLayoutPanel3.Name = "flowLayoutPanel3";
            this.flowLayoutPanel3.Size = new System.Drawing.Size(298, 60);
            this.flowLayoutPanel3.TabIndex = 0;
            // 
            // labelOrientation
            // 
            this.labelOrientation.AutoSize = false;
            this.flowLayoutPanel3.SetFlowBreak(this.labelOrientation, true);
            this.labelOrientation.Location = new System.Drawing.Point(0, 0);
            this.labelOrientation.Name = "labelOrientation";
            this.labelOrientation.Size = new System.Drawing.Size(60, 17);
            this.labelOrientation.TabIndex = 4;
            this.labelOrientation.Text = "Orientation";
            // 
            // radioButtonLandscape
            // 
            this.flowLayoutPanel3.SetFlowBreak(this.radioButtonLandscape, true);
            this.radioButtonLandscape.Id = "ce9d0b9a-55e0-4eda-8272-8e37ad3cdd73";
            this.radioButtonLandscape.Location = new System.Drawing.Point(18, 20);
            this.radioButtonLandscape.Margin = new System.Windows.Forms.Padding(18, 0, 0, 0);
            this.radioButtonLandscape.Name = "radioButtonLandscape";
            this.radioButtonLandscape.RadioGroupName = "Orientation";
            this.radioButtonLandscape.Size = new System.Drawing.Size(220, 20);
            this.radioButtonLandscape.TabIndex = 0;
            this.radioButtonLandscape.Text = "Landscape";
            this.radioButtonLandscape.CheckedChanged += new System.EventHandler(this.radioButtonPortarait_CheckedChanged);
            // 
            // radioButtonPortarait
            // 
            this.flowLayoutPanel3.SetFlowBreak(this.radioButtonPortarait, true);
            this.radioButtonPortarait.Id = "7d186384-dc55-4e0a-b000-c1908e9365b8";
            this.radioButtonPortarait.Location = new System.Drawing.Point(18, 40);
            this.radioButtonPortarait.Margin = new System.Windows.Forms.Padding(18, 0, 0, 0);
            this.radioButtonPortarait.Name = "radioButtonPortarait";
            this.radioButtonPortarait.RadioGroupName = "Orientation";
            this.radioButtonPortarait.Size = new System.Drawing.Size(219, 20);
            this.radioButtonPortarait.TabIndex = 1;
            this.radioButtonPortarait.Text = "Portrait";
            this.radioButtonPortarait.CheckedChanged += new System.EventHandler(this.radioButtonPortarait_CheckedChanged);
            // 
            // flowLayoutPanel2
            // 
            this.flowLayoutPanel2.AutoSize = true;
            this.flowLayoutPanel2.BackColor = System.Drawing.Color.Transparent;
            this.flowLayoutPanel2.Controls.Add(this.labelMargins);
            this.flowLayoutPanel2.Controls.Add(this.labelTopMargin);
            this.flowLayoutPanel2.Controls.Add(this.numericUpDownTopMargin);
            this.flowLayoutPanel2.Controls.Add(this.labelLeftMargin);
            this.flowLayoutPanel2.Controls.Add(this.numericUpDownLeftMargin);
            this.flowLayoutPanel2.Controls.Add(this.labelRightMargin);
            this.flowLayoutPanel2.Controls.Add(this.numericUpDownRightMargin);
            this.flowLayoutPanel2.Controls.Add(this.labelBottomMargin);
            this.flowLayoutPanel2.Controls.Add(this.numericUpDownBottomMargin);
            this.flowLayoutPanel2.Location = new System.Drawing.Point(28, 152);
            this.flowLayoutPanel2.Margin = new System.Windows.Forms.Padding(28, 0, 0, 14);
            this.flowLayoutPanel2.Name = "flowLayoutPanel2";
            this.flowLayoutPanel2.Size = new System.Drawing.Size(238, 113);
            this.flowLayoutPanel2.TabIndex = 1;
            // 
            // labelMargins
            // 
            this.labelMargins.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.labelMargins.AutoSize = false;
            this.flowLayoutPanel2.SetFlowBreak(this.labelMargins, true);
            this.labelMargins.Location = new System.Drawing.Point(0, 6);
            this.labelMargins.Margin = new System.Windows.Forms.Padding(0, 0, 0, 7);
            this.labelMargins.Name = "labelMargins";
            this.labelMargins.Size = new System.Drawing.Size(76, 17);
            this.labelMargins.TabIndex = 7;
            this.labelMargins.Text = "Margins (mm)";
            // 
            // labelTopMargin
            // 
            this.labelTopMargin.AutoSize = false;
            this.labelTopMargin.Location = new System.Drawing.Point(43, 30);
            this.labelTopMargin.Margin = new System.Windows.Forms.Padding(43, 0, 3, 7);
            this.labelTopMargin.Name = "labelTopMargin";
            this.labelTopMargin.Size = new System.Drawing.Size(66, 23);
            this.labelTopMargin.TabIndex = 12;
            this.labelTopMargin.Text = "Top";
            this.labelTopMargin.TextAlignment = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // numericUpDownTopMargin
            // 
            this.numericUpDownTopMargin.BannerTextStyle = System.Drawing.FontStyle.Regular;
            this.flowLayoutPanel2.SetFlowBreak(this.numericUpDownTopMargin, true);
            this.numericUpDownTopMargin.Id = "844dd841-7d91-4944-ab28-a0b8efb2de55";
            this.numericUpDownTopMargin.Location = new System.Drawing.Point(112, 30);
            this.numericUpDownTopMargin.Margin = new System.Windows.Forms.Padding(0, 0, 1, 7);
            this.numericUpDownTopMargin.Name = "numericUpDownTopMargin";
            this.numericUpDownTopMargin.ProcessTabAsKey = false;
            this.numericUpDownTopMargin.Size = new System.Drawing.Size(61, 23);
            this.numericUpDownTopMargin.TabIndex = 0;
            this.numericUpDownTopMargin.TextEditorWidth = 38;
            this.numericUpDownTopMargin.ValueChanged += new System.EventHandler(this.numericUpDownMargin_ValueChanged);
            // 
            // labelLeftMargin
            // 
            this.labelLeftMargin.AutoSize = false;
            this.labelLeftMargin.Location = new System.Drawing.Point(0, 60);
            this.labelLeftMargin.Margin = new System.Windows.Forms.Padding(0, 0, 3, 7);
            this.labelLeftMargin.Name = "labelLeftMargin";
            this.labelLeftMargin.Size = new System.Drawing.Size(45, 23);
            this.labelLeftMargin.TabIndex = 13;
            this.labelLeftMargin.Text = "Left";
            this.labelLeftMargin.TextAlignment = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // numericUpDownLeftMargin
            // 
            this.numericUpDownLeftMargin.BannerTextStyle = System.Drawing.FontStyle.Regular;
            this.numericUpDownLeftMargin.Id = "24224717-4d88-45b2-91c2-ab28be768e87";
            this.numericUpDownLeftMargin.Location = new System.Drawing.Point(48, 60);
            this.numericUpDownLeftMargin.Margin = new System.Windows.Forms.Padding(0, 0, 1, 7);
            this.numericUpDownLeftMargin.Name = "numericUpDownLeftMargin";
            this.numericUpDownLeftMargin.ProcessTabAsKey = false;
            this.numericUpDownLeftMargin.Size = new System.Drawing.Size(61, 23);
            this.numericUpDownLeftMargin.TabIndex = 1;
            this.numericUpDownLeftMargin.TextEditorWidth = 38;
            this.numericUpDownLeftMargin.ValueChanged += new System.EventHandler(this.numericUpDownMargin_ValueChanged);
            // 
            // labelRightMargin
            // 
            this.labelRightMargin.AutoSize = false;
            this.labelRightMargin.Location = new System.Drawing.Point(110, 60);
            this.labelRightMargin.Margin = new System.Windows.Forms.Padding(0, 0, 3, 7);
            this.labelRightMargin.Name = "labelRightMargin";
            this.labelRightMargin.Size = new System.Drawing.Size(62, 23);
            this.labelRightMargin.TabIndex = 14;
            this.labelRightMargin.Text = "Right";
            this.labelRightMargin.TextAlignment = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // numericUpDownRightMargin
            // 
            this.numericUpDownRightMargin.BannerTextStyle = System.Drawing.FontStyle.Regular;
            this.flowLayoutPanel2.SetFlowBreak(this.numericUpDownRightMargin, true);
            this.numericUpDownRightMargin.Id = "c39e6eb6-1b0f-4d11-bb0d-f808f11a3ea8";
            this.numericUpDownRightMargin.Location = new System.Drawing.Point(176, 60);
            this.numericUpDownRightMargin.Name = "numericUpDownRightMargin";
            this.numericUpDownRightMargin.ProcessTabAsKey = false;
            this.numericUpDownRightMargin.Size = new System.Drawing.Size(61, 23);
            this.numericUpDownRightMargin.TabIndex = 2;
            this.numericUpDownRightMargin.TextEditorWidth = 38;
            this.numericUpDownRightMargin.ValueChanged += new System.EventHandler(this.numericUpDownMargin_ValueChanged);
            // 
            // labelBottomMargin
            // 
            this.labelBottomMargin.AutoSize = false;
            this.labelBottomMargin.Location = new System.Drawing.Point(43, 90);
            this.labelBottomMargin.Margin = new System.Windows.Forms.Padding(43, 0, 3, 0);
            this.labelBottomMargin.Name = "labelBottomMargin";
            this.labelBottomMargin.Size = new System.Drawing.Size(64, 23);
            this.labelBottomMargin.TabIndex = 15;
            this.labelBottomMargin.Text = "Bottom";
            this.labelBottomMargin.TextAlignment = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // numericUpDownBottomMargin
            // 
            this.numericUpDownBottomMargin.BannerTextStyle = System.Drawing.FontStyle.Regular;
            this.numericUpDownBottomMargin.Id = "ef78d829-278e-426e-9d12-56b5d72e236f";
            this.numericUpDownBottomMargin.Location = new System.Drawing.Point(111, 90);
            this.numericUpDownBottomMargin.Name = "numericUpDownBottomMargin";
            this.numericUpDownBottomMargin.ProcessTabAsKey = false;
            this.numericUpDownBottomMargin.Size = new System.Drawing.Size(61, 23);
            this.numericUpDownBottomMargin.TabIndex = 3;
            this.numericUpDownBottomMargin.TextEditorWidth = 38;
            this.numericUpDownBottomMargin.ValueChanged += new System.EventHandler(this.numericUpDownMargin_ValueChanged);
            // 
            // labelCaption
            // 
            this.labelCaption.AutoSize = false;
            this.labelCaption.BackgroundImage = Ralvidor.EEG9.Properties.Resources.BackgroundRalvidor;
            this.labelCaption.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.tableLayoutPanelPrint.SetColumnSpan(this.labelCaption, 2);
            this.labelCaption.Dock = System.Windows.Forms.DockStyle.Top;
            this.labelCaption.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.labelCaption.ForeColor = System.Drawing.Color.FromArgb(0, 51, 153);
            this.labelCaption.ImageToTextSpace = 11;
            this.labelCaption.Location = new System.Drawing.Point(0, 0);
            this.labelCaption.Margin = new System.Windows.Forms.Padding(0, 0, 0, 7);
            this.labelCaption.Name = "labelCaption";
            this.labelCaption.Padding = new System.Windows.Forms.Padding(25, 5, 0, 5);
            this.labelCaption.Size = new System.Drawing.Size(705, 42);
            this.labelCaption.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", Ralvidor.EEG9.Properties.Resources.OptionsPagePrint_32)});
            this.labelCaption.TabIndex = 2;
            this.labelCaption.Text = "Print settings";
            this.labelCaption.TextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // separatorPreview
            // 
            this.separatorPreview.AutoSize = false;
            this.separatorPreview.Dock = System.Windows.Forms.DockStyle.Top;
            this.separatorPreview.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.separatorPreview.Id = "65c149a4-73c8-4cfe-8fd1-cc4a460e1a7d";
            this.separatorPreview.Location = new System.Drawing.Point(392, 49);
            this.separatorPreview.Margin = new System.Windows.Forms.Padding(14, 0, 14, 7);
            this.separatorPreview.Name = "separatorPreview";
            this.separatorPreview.Padding = new System.Windows.Forms.Padding(5, 0, 0, 0);
            this.separatorPreview.Size = new System.Drawing.Size(299, 22);
            this.separatorPreview.TabIndex = 3;
            this.separatorPreview.Text = "Page setup";
            // 
            // flowLayoutPanel1
            // 
            this.flowLayoutPanel1.AutoSize = true;
            this.flowLayoutPanel1.BackColor = System.Drawing.Color.Transparent;
            this.flowLayoutPanel1.Controls.Add(this.checkBoxPatientData);
            this.flowLayoutPanel1.Controls.Add(this.checkBoxSessionData);
            this.flowLayoutPanel1.Controls.Add(this.labelInfoPosition);
            this.flowLayoutPanel1.Controls.Add(this.galleryInfoAppear);
            this.flowLayoutPanel1.Controls.Add(this.checkBoxChannelsOverlay);
            this.flowLayoutPanel1.Controls.Add(this.checkBoxChannelsOnEveryPage);
            this.flowLayoutPanel1.Controls.Add(this.labelChannelInfo);
            this.flowLayoutPanel1.Controls.Add(this.galleryChannelInfoAppear);
            this.flowLayoutPanel1.Controls.Add(this.checkBoxTimeGrid);
            this.flowLayoutPanel1.Controls.Add(this.checkBoxAxis);
            this.flowLayoutPanel1.Controls.Add(this.checkBoxCalImp);
            this.flowLayoutPanel1.Controls.Add(this.labelColorAppear);
            this.flowLayoutPanel1.Controls.Add(this.galleryColorAppear);
            this.flowLayoutPanel1.Controls.Add(this.labelLineSize);
            this.flowLayoutPanel1.Controls.Add(this.galleryLineWidth);
            this.flowLayoutPanel1.Location = new System.Drawing.Point(28, 308);
            this.flowLayoutPanel1.Margin = new System.Windows.Forms.Padding(28, 0, 0, 7);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            this.tableLayoutPanelPrint.SetRowSpan(this.flowLayoutPanel1, 2);
            this.flowLayoutPanel1.Size = new System.Drawing.Size(270, 285);
            this.flowLayoutPanel1.TabIndex = 2;
            // 
            // checkBoxPatientData
            // 
            this.flowLayoutPanel1.SetFlowBreak(this.checkBoxPatientData, true);
            this.checkBoxPatientData.Id = "902aebe6-c0c2-4e56-86a1-9c3347ec8253";
            this.checkBoxPatientData.Location = new System.Drawing.Point(0, 0);
            this.checkBoxPatientData.Name = "checkBoxPatientData";
            this.checkBoxPatientData.Size = new System.Drawing.Size(122, 20);
            this.checkBoxPatientData.TabIndex = 0;
            this.checkBoxPatientData.Text = "_Print patient data";
            this.checkBoxPatientData.CheckedChanged += new System.EventHandler(this.checkBoxPatientData_CheckedChanged);
            // 
            // checkBoxSessionData
            // 
            this.flowLayoutPanel1.SetFlowBreak(this.checkBoxSessionData, true);
            this.checkBoxSessionData.Id = "4fe9a2a9-635b-41fe-85f3-1aeb4b6c90cf";
            this.checkBoxSessionData.Location = new System.Drawing.Point(0, 20);
            this.checkBoxSessionData.Name = "checkBoxSessionData";
            this.checkBoxSessionData.Size = new System.Drawing.Size(138, 20);
            this.checkBoxSessionData.TabIndex = 1;
            this.checkBoxSessionData.Text = "_Print exam data";
            this.checkBoxSessionData.CheckedChanged += new System.EventHandler(this.checkBoxSessionData_CheckedChanged);
            // 
            // labelInfoPosition
            // 
            this.labelInfoPosition.AutoSize = false;
            this.labelInfoPosition.Location = new System.Drawing.Point(0, 45);
            this.labelInfoPosition.Margin = new System.Windows.Forms.Padding(0, 5, 0, 0);
            this.labelInfoPosition.Name = "labelInfoPosition";
            this.labelInfoPosition.Size = new System.Drawing.Size(72, 15);
            this.labelInfoPosition.TabIndex = 25;
            this.labelInfoPosition.Text = "_Info position";
            // 
            // galleryInfoAppear
            // 
            this.galleryInfoAppear.AutoEllipsis = true;
            this.galleryInfoAppear.AutoScrollMinSize = new System.Drawing.Size(0, 0);
            this.galleryInfoAppear.CustomOwnerDraw = true;
            this.galleryInfoAppear.DefaultPreferedSizeMode = true;
            this.galleryInfoAppear.DrawHeaderFromSelected = true;
            this.galleryInfoAppear.ExpandButtonVisible = false;
            this.galleryInfoAppear.ExpandedLayout = false;
            this.flowLayoutPanel1.SetFlowBreak(this.galleryInfoAppear, true);
            this.galleryInfoAppear.HeaderText = null;
            this.galleryInfoAppear.Id = "05946503-349f-4a64-bb59-2e2188ce7508";
            this.galleryInfoAppear.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.galleryInfoAppear.ImageToTextSpace = 4;
            this.galleryInfoAppear.InformativenessFixedLevel = "Elegant.Ui.GalleryInformativenessLevel:DropDownSmallImage";
            this.galleryInfoAppear.InformativenessMaximumLevel = "Elegant.Ui.GalleryInformativenessLevel:DropDownSmallImage";
            this.galleryInfoAppear.ItemCategoryFilterDropDownVisible = false;
            this.galleryInfoAppear.ItemDrawMode = (Elegant.Ui.GalleryItemDrawMode)1;
            this.galleryInfoAppear.ItemHeight = 24;
            this.galleryInfoAppear.ItemWidth = 90;
            this.galleryInfoAppear.Location = new System.Drawing.Point(80, 40);
            this.galleryInfoAppear.Margin = new System.Windows.Forms.Padding(8, 0, 0, 14);
            this.galleryInfoAppear.Name = "galleryInfoAppear";
            this.galleryInfoAppear.Popup.KeepPopupsWithOffsetPlacementWithinPlacementArea = false;
            this.galleryInfoAppear.Popup.PlacementMode = (Elegant.Ui.PopupPlacementMode)3;
            this.galleryInfoAppear.Popup.RedirectKeyboardInputToChild = false;
            this.galleryInfoAppear.Popup.Size = new System.Drawing.Size(100, 100);
            this.galleryInfoAppear.PopupMaximumItemsInRowCount = 1;
            this.galleryInfoAppear.PopupMinimumItemsInRowCount = 1;
            this.galleryInfoAppear.PopupResizeMode = Elegant.Ui.GalleryPopupResizeMode.None;
            this.galleryInfoAppear.ScaleBounds = false;
            this.galleryInfoAppear.ScaleItemsBounds = true;
            this.galleryInfoAppear.Size = new System.Drawing.Size(144, 24);
            this.galleryInfoAppear.TabIndex = 2;
            this.galleryInfoAppear.Text = "_infoAppear";
            this.galleryInfoAppear.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.galleryInfoAppear.UseMnemonic = false;
            this.galleryInfoAppear.SelectedItemChanged += new System.EventHandler<Elegant.Ui.GallerySelectedItemChangedEventArgs>(this.galleryInfoAppear_SelectedItemChanged);
            // 
            // checkBoxChannelsOverlay
            // 
            this.flowLayoutPanel1.SetFlowBreak(this.checkBoxChannelsOverlay, true);
            this.checkBoxChannelsOverlay.Id = "dc0247f4-4c95-488c-a0bf-5e19252d1436";
            this.checkBoxChannelsOverlay.Location = new System.Drawing.Point(0, 78);
            this.checkBoxChannelsOverlay.Name = "checkBoxChannelsOverlay";
            this.checkBoxChannelsOverlay.Size = new System.Drawing.Size(122, 20);
            this.checkBoxChannelsOverlay.TabIndex = 3;
            this.checkBoxChannelsOverlay.Text = "_ChannelsOverlay";
            this.checkBoxChannelsOverlay.CheckedChanged += new System.EventHandler(this.checkBoxChannelsOverlay_CheckedChanged);
            // 
            // checkBoxChannelsOnEveryPage
            // 
            this.flowLayoutPanel1.SetFlowBreak(this.checkBoxChannelsOnEveryPage, true);
            this.checkBoxChannelsOnEveryPage.Id = "33cda757-5b6a-4f85-8f10-f616f90ab946";
            this.checkBoxChannelsOnEveryPage.Location = new System.Drawing.Point(0, 98);
            this.checkBoxChannelsOnEveryPage.Name = "checkBoxChannelsOnEveryPage";
            this.checkBoxChannelsOnEveryPage.Size = new System.Drawing.Size(148, 20);
            this.checkBoxChannelsOnEveryPage.TabIndex = 4;
            this.checkBoxChannelsOnEveryPage.Text = "_ChannelsOnEveryPage";
            this.checkBoxChannelsOnEveryPage.CheckedChanged += new System.EventHandler(this.checkBoxChannelsOnEveryPage_CheckedChanged);
            // 
            // labelChannelInfo
            // 
            this.labelChannelInfo.AutoSize = false;
            this.labelChannelInfo.Location = new System.Drawing.Point(0, 130);
            this.labelChannelInfo.Margin = new System.Windows.Forms.Padding(0, 5, 0, 7);
            this.labelChannelInfo.Name = "labelChannelInfo";
            this.labelChannelInfo.Size = new System.Drawing.Size(73, 15);
            this.labelChannelInfo.TabIndex = 27;
            this.labelChannelInfo.Text = "_Channel Info";
            // 
            // galleryChannelInfoAppear
            // 
            this.galleryChannelInfoAppear.AutoEllipsis = true;
            this.galleryChannelInfoAppear.AutoScrollMinSize = new System.Drawing.Size(0, 0);
            this.galleryChannelInfoAppear.CustomOwnerDraw = true;
            this.galleryChannelInfoAppear.DefaultPreferedSizeMode = true;
            this.galleryChannelInfoAppear.DrawHeaderFromSelected = true;
            this.galleryChannelInfoAppear.ExpandButtonVisible = false;
            this.galleryChannelInfoAppear.ExpandedLayout = false;
            this.flowLayoutPanel1.SetFlowBreak(this.galleryChannelInfoAppear, true);
            this.galleryChannelInfoAppear.HeaderText = null;
            this.galleryChannelInfoAppear.Id = "5be7ddc2-0fa2-47db-9d05-88c65f3ddc25";
            this.galleryChannelInfoAppear.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.galleryChannelInfoAppear.InformativenessFixedLevel = "Elegant.Ui.GalleryInformativenessLevel:DropDownSmallImage";
            this.galleryChannelInfoAppear.InformativenessMaximumLevel = "Elegant.Ui.GalleryInformativenessLevel:DropDownSmallImage";
            this.galleryChannelInfoAppear.ItemCategoryFilterDropDownVisible = false;
            this.galleryChannelInfoAppear.ItemDrawMode = (Elegant.Ui.GalleryItemDrawMode)1;
            this.galleryChannelInfoAppear.ItemHeight = 24;
            this.galleryChannelInfoAppear.ItemWidth = 90;
            this.galleryChannelInfoAppear.Location = new System.Drawing.Point(81, 125);
            this.galleryChannelInfoAppear.Margin = new System.Windows.Forms.Padding(8, 0, 0, 14);
            this.galleryChannelInfoAppear.Name = "galleryChannelInfoAppear";
            this.galleryChannelInfoAppear.Popup.KeepPopupsWithOffsetPlacementWithinPlacementArea = false;
            this.galleryChannelInfoAppear.Popup.PlacementMode = (Elegant.Ui.PopupPlacementMode)3;
            this.galleryChannelInfoAppear.Popup.RedirectKeyboardInputToChild = false;
            this.galleryChannelInfoAppear.Popup.Size = new System.Drawing.Size(100, 100);
            this.galleryChannelInfoAppear.PopupMaximumItemsInRowCount = 1;
            this.galleryChannelInfoAppear.PopupMinimumItemsInRowCount = 1;
            this.galleryChannelInfoAppear.PopupResizeMode = Elegant.Ui.GalleryPopupResizeMode.None;
            this.galleryChannelInfoAppear.ScaleBounds = false;
            this.galleryChannelInfoAppear.ScaleItemsBounds = false;
            this.galleryChannelInfoAppear.Size = new System.Drawing.Size(111, 24);
            this.galleryChannelInfoAppear.TabIndex = 5;
            this.galleryChannelInfoAppear.Text = "_ChannelInfoAppear";
            this.galleryChannelInfoAppear.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.galleryChannelInfoAppear.UseMnemonic = false;
            this.galleryChannelInfoAppear.SelectedItemChanged += new System.EventHandler<Elegant.Ui.GallerySelectedItemChangedEventArgs>(this.galleryChannelInfoAppear_SelectedItemChanged);
            // 
            // checkBoxTimeGrid
            // 
            this.flowLayoutPanel1.SetFlowBreak(this.checkBoxTimeGrid, true);
            this.checkBoxTimeGrid.Id = "1c1b35e4-f378-4caf-943e-fa0ccdf003a4";
            this.checkBoxTimeGrid.Location = new System.Drawing.Point(0, 163);
            this.checkBoxTimeGrid.Name = "checkBoxTimeGrid";
            this.checkBoxTimeGrid.Size = new System.Drawing.Size(84, 20);
            this.checkBoxTimeGrid.TabIndex = 6;
            this.checkBoxTimeGrid.Text = "_Time Grid";
            this.checkBoxTimeGrid.CheckedChanged += new System.EventHandler(this.checkBoxTimeGrid_CheckedChanged);
            // 
            // checkBoxAxis
            // 
            this.flowLayoutPanel1.SetFlowBreak(this.checkBoxAxis, true);
            this.checkBoxAxis.Id = "1e77961b-a886-4d45-b74a-8eb35a33c27b";
            this.checkBoxAxis.Location = new System.Drawing.Point(0, 183);
            this.checkBoxAxis.Name = "checkBoxAxis";
            this.checkBoxAxis.Size = new System.Drawing.Size(60, 20);
            this.checkBoxAxis.TabIndex = 7;
            this.checkBoxAxis.Text = "_Axis";
            this.checkBoxAxis.CheckedChanged += new System.EventHandler(this.checkBoxAxis_CheckedChanged);
            // 
            // checkBoxCalImp
            // 
            this.flowLayoutPanel1.SetFlowBreak(this.checkBoxCalImp, true);
            this.checkBoxCalImp.Id = "07f07234-c535-42b0-ab37-b26a6a1ad434";
            this.checkBoxCalImp.Location = new System.Drawing.Point(0, 203);
            this.checkBoxCalImp.Name = "checkBoxCalImp";
            this.checkBoxCalImp.Size = new System.Drawing.Size(162, 20);
            this.checkBoxCalImp.TabIndex = 8;
            this.checkBoxCalImp.Text = "_Print calibration impulse";
            this.checkBoxCalImp.Visible = false;
            this.checkBoxCalImp.CheckedChanged += new System.EventHandler(this.checkBoxCalImp_CheckedChanged);
            // 
            // labelColorAppear
            // 
            this.labelColorAppear.AutoSize = false;
            this.labelColorAppear.Location = new System.Drawing.Point(0, 235);
            this.labelColorAppear.Margin = new System.Windows.Forms.Padding(0, 5, 0, 7);
            this.labelColorAppear.Name = "labelColorAppear";
            this.labelColorAppear.Size = new System.Drawing.Size(72, 15);
            this.labelColorAppear.TabIndex = 26;
            this.labelColorAppear.Text = "_ColorAppear";
            // 
            // galleryColorAppear
            // 
            this.galleryColorAppear.AutoEllipsis = true;
            this.galleryColorAppear.AutoScrollMinSize = new System.Drawing.Size(0, 0);
            this.galleryColorAppear.CustomOwnerDraw = true;
            this.galleryColorAppear.DefaultPreferedSizeMode = true;
            this.galleryColorAppear.DrawHeaderFromSelected = true;
            this.galleryColorAppear.ExpandButtonVisible = false;
            this.galleryColorAppear.ExpandedLayout = false;
            this.flowLayoutPanel1.SetFlowBreak(this.galleryColorAppear, true);
            this.galleryColorAppear.HeaderText = null;
            this.galleryColorAppear.Id = "31b1844a-844a-4c31-a66c-99f0d9756013";
            this.galleryColorAppear.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.galleryColorAppear.InformativenessFixedLevel = "Elegant.Ui.GalleryInformativenessLevel:DropDownSmallImage";
            this.galleryColorAppear.InformativenessMaximumLevel = "Elegant.Ui.GalleryInformativenessLevel:DropDownSmallImage";
            this.galleryColorAppear.ItemCategoryFilterDropDownVisible = false;
            this.galleryColorAppear.ItemDrawMode = (Elegant.Ui.GalleryItemDrawMode)1;
            this.galleryColorAppear.ItemHeight = 24;
            this.galleryColorAppear.ItemWidth = 90;
            this.galleryColorAppear.Location = new System.Drawing.Point(80, 230);
            this.galleryColorAppear.Margin = new System.Windows.Forms.Padding(8, 0, 0, 7);
            this.galleryColorAppear.Name = "galleryColorAppear";
            this.galleryColorAppear.Popup.KeepPopupsWithOffsetPlacementWithinPlacementArea = false;
            this.galleryColorAppear.Popup.PlacementMode = (Elegant.Ui.PopupPlacementMode)3;
            this.galleryColorAppear.Popup.RedirectKeyboardInputToChild = false;
            this.galleryColorAppear.Popup.Size = new System.Drawing.Size(100, 100);
            this.galleryColorAppear.PopupMaximumItemsInRowCount = 1;
            this.galleryColorAppear.PopupMinimumItemsInRowCount = 1;
            this.galleryColorAppear.PopupResizeMode = Elegant.Ui.GalleryPopupResizeMode.None;
            this.galleryColorAppear.ScaleBounds = false;
            this.galleryColorAppear.ScaleItemsBounds = true;
            this.galleryColorAppear.Size = new System.Drawing.Size(92, 24);
            this.galleryColorAppear.TabIndex = 9;
            this.galleryColorAppear.Text = "_ColorAppear";
            this.galleryColorAppear.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.galleryColorAppear.UseMnemonic = false;
            this.galleryColorAppear.SelectedItemChanged += new System.EventHandler<Elegant.Ui.GallerySelectedItemChangedEventArgs>(this.galleryColorAppear_SelectedItemChanged);
            // 
            // labelLineSize
            // 
            this.labelLineSize.AutoSize = false;
            this.labelLineSize.Location = new System.Drawing.Point(0, 261);
            this.labelLineSize.Name = "labelLineSize";
            this.labelLineSize.Size = new System.Drawing.Size(72, 23);
            this.labelLineSize.TabIndex = 22;
            this.labelLineSize.Text = "_Line width";
            this.labelLineSize.TextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // galleryLineWidth
            // 
            this.galleryLineWidth.AutoEllipsis = true;
            this.galleryLineWidth.AutoScrollMinSize = new System.Drawing.Size(0, 0);
            this.galleryLineWidth.CustomOwnerDraw = true;
            this.galleryLineWidth.DefaultPreferedSizeMode = true;
            this.galleryLineWidth.DrawHeaderFromSelected = true;
            this.galleryLineWidth.ExpandButtonVisible = false;
            this.galleryLineWidth.ExpandedLayout = false;
            this.flowLayoutPanel1.SetFlowBreak(this.galleryLineWidth, true);
            this.galleryLineWidth.HeaderText = null;
            this.galleryLineWidth.Id = "bfda5cf9-4959-463c-8290-577e1adb2186";
            this.galleryLineWidth.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.galleryLineWidth.ImageToTextSpace = 4;
            this.galleryLineWidth.InformativenessFixedLevel = "Elegant.Ui.GalleryInformativenessLevel:DropDownSmallImage";
            this.galleryLineWidth.InformativenessMaximumLevel = "Elegant.Ui.GalleryInformativenessLevel:DropDownSmallImage";
            this.galleryLineWidth.ItemCategoryFilterDropDownVisible = false;
            this.galleryLineWidth.ItemDrawMode = (Elegant.Ui.GalleryItemDrawMode)1;
            this.galleryLineWidth.ItemHeight = 24;
            this.galleryLineWidth.ItemWidth = 90;
            this.galleryLineWidth.Location = new System.Drawing.Point(80, 261);
            this.galleryLineWidth.Margin = new System.Windows.Forms.Padding(8, 0, 0, 0);
            this.galleryLineWidth.Name = "galleryLineWidth";
            this.galleryLineWidth.Popup.KeepPopupsWithOffsetPlacementWithinPlacementArea = false;
            this.galleryLineWidth.Popup.PlacementMode = (Elegant.Ui.PopupPlacementMode)3;
            this.galleryLineWidth.Popup.RedirectKeyboardInputToChild = false;
            this.galleryLineWidth.Popup.Size = new System.Drawing.Size(100, 100);
            this.galleryLineWidth.PopupMaximumItemsInRowCount = 1;
            this.galleryLineWidth.PopupMinimumItemsInRowCount = 1;
            this.galleryLineWidth.PopupResizeMode = Elegant.Ui.GalleryPopupResizeMode.None;
            this.galleryLineWidth.ScaleBounds = false;
            this.galleryLineWidth.ScaleItemsBounds = true;
            this.galleryLineWidth.Size = new System.Drawing.Size(82, 24);
            this.galleryLineWidth.TabIndex = 10;
            this.galleryLineWidth.Text = "_LineWidth";
            this.galleryLineWidth.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.galleryLineWidth.UseMnemonic = false;
            this.galleryLineWidth.SelectedItemChanged += new System.EventHandler<Elegant.Ui.GallerySelectedItemChangedEventArgs>(this.galleryLineWidth_SelectedItemChanged);
            // 
            // PrintOptionsPage
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.tableLayoutPanelPrint);
            this.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.Margin = new System.Windows.Forms.Padding(0);
            this.Name = "PrintOptionsPage";
            this.Size = new System.Drawing.Size(705, 657);
            this.tableLayoutPanelPrint.ResumeLayout(false);
            this.tableLayoutPanelPrint.PerformLayout();
            this.flowLayoutPanel3.ResumeLayout(false);
            this.flowLayoutPanel2.ResumeLayout(false);
            this.flowLayoutPanel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownTopMargin)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownLeftMargin)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownRightMargin)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownBottomMargin)).EndInit();
            this.flowLayoutPanel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.galleryInfoAppear.Popup)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.galleryInfoAppear)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.galleryChannelInfoAppear.Popup)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.galleryChannelInfoAppear)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.galleryColorAppear.Popup)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.galleryColorAppear)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.galleryLineWidth.Popup)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.galleryLineWidth)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
