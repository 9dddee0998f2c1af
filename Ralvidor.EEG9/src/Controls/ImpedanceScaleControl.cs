/*
 * Builds a narrow panel that shows the active impedance color scale in a drop-down, with a popup
 * gallery of scales, a numeric ruler bitmap beside it, four threshold toggle buttons, an
 * electrode-title mode gallery and a checkbox bound to Config.Data.SysPar.ShowImpValues. Setup
 * must run first: it fills the scale gallery, sizes the ruler from the computed scale rectangle,
 * loads threshold and scale from ResMan.InputDefPar and pushes the threshold to
 * Program.DeviceController. User actions go through SetThreshold, galScales_SelectedItemChanged
 * and galleryTitles_SelectedItemChanged, which update ActiveScale_ and ActiveThresholdValue_,
 * resync widgets through UpdateButtons and raise ImpedanceOptionsChangedEvent. The
 * UpdatingControls flag keeps handlers from reacting while the code itself changes widgets.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;

using System.Linq;
using System.Timers;
using System.Windows.Forms;

using Ralvidor.CommonData;
using Ralvidor.CommonData.GallerySupport;
using Ralvidor.Essentials;
using Ralvidor.Parameters;

using Ralvidor.EEG9.Managers;



using Ralvidor.ObsaNor;

namespace Ralvidor.EEG9.Controls
{
    /// <summary>
    /// Holds the selected scale and threshold as shared state; most methods read ActiveScale_ and
    /// the threshold fields, so calls made before Setup see a null scale and the default threshold
    /// of 10.
    /// </summary>
    public class ImpedanceScaleControl : UserControl
    {
        /// <summary>
        /// Last threshold that GetActiveThreshold accepted; it is the fallback when the current
        /// value fails ImpedanceCommon.ValidThreshold.
        /// </summary>
        private int LastActiveThresholdValue_ = 10;
        /// <summary>
        /// Threshold as last requested; it can be replaced by the fallback inside
        /// GetActiveThreshold, and it is the value sent in event arguments.
        /// </summary>
        private int ActiveThresholdValue_ = 10;
        /// <summary>
        /// LogBase the ruler was last drawn for; -1 differs from any positive LogBase, so
        /// UpdateButtons redraws the ruler on its next call.
        /// </summary>
        private double activeLogBase = -1;
        /// <summary>
        /// While false, the constructor does not call CreateTimer.
        /// </summary>
        bool MessageEnabled = false;
        /// <summary>
        /// Items of the scale popup gallery, filled by FillScalesSource; item 0 is the fallback
        /// when no scale is chosen.
        /// </summary>
        private System.ComponentModel.BindingList<GalleryValue<GradientScale>> GradientSelectorSource = new BindingList<GalleryValue<GradientScale>>() { AllowEdit = true, AllowNew = true, AllowRemove = true };
        /// <summary>
        /// Items of the electrode-title gallery, filled in PopulateElectrodeNamesGallery from the
        /// modes ResMan supports.
        /// </summary>
        private System.ComponentModel.BindingList<GalleryValue<ElectrodeNameModeSelection>> NameModesGallerySource = new BindingList<GalleryValue<ElectrodeNameModeSelection>>() { AllowEdit = true, AllowNew = true, AllowRemove = true };

        private System.ComponentModel.IContainer components;
        private Elegant.Ui.DropDown galleryScale;
        private Elegant.Ui.ToggleButton ThresholdRadioButton5;
        private Elegant.Ui.ToggleButton ThresholdRadioButton10;
        private Elegant.Ui.ToggleButton ThresholdRadioButton20;
        private Elegant.Ui.ToggleButton ThresholdRadioButton40;
        private Elegant.Ui.Separator separatorThreshold;
        private Elegant.Ui.Panel panelHolder;
        private Elegant.Ui.Separator separatorMessages;
        private Elegant.Ui.Label labelMessage;
        private Elegant.Ui.Panel panelMessage;
        private Elegant.Ui.Separator separatorTitles;
        private ImageDropDownGallery galleryNameModes;
        private Elegant.Ui.Button buttonRestart;
        private Elegant.Ui.Separator separatorActions;
        private Elegant.Ui.CheckBox checkBoxImpValues;
        private Elegant.Ui.Separator separatorScale;
        private System.Timers.Timer messagetimer;

        /// <summary>
        /// Runs the designer setup, then hides the message and action widgets; the impedance-values
        /// checkbox is shown only in test mode.
        /// </summary>
        public ImpedanceScaleControl()
        {
            InitializeComponent();

            separatorActions.Visible = false;
            separatorMessages.Visible = false;
            labelMessage.Visible = false;
            checkBoxImpValues.Visible = Program.TestModeEnabled;
            buttonRestart.Visible = false;

            if (MessageEnabled)
            {
                CreateTimer();
            }

            labelMessage.AutoSize = true;
            labelMessage.Margin = new Padding(7);
            // Opaque and UserPaint mean the background is not erased and OnPaint draws only the
            // ruler bitmap; setting DoubleBuffered to false here overrides the true that
            // InitializeComponent assigns, so this order matters.
            SetStyle(ControlStyles.ResizeRedraw, false);
            SetStyle(ControlStyles.Opaque, true);
            SetStyle(ControlStyles.UserPaint, true);
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            DoubleBuffered = false;
        }

        #region Component Designer generated code

        /// <summary>
        /// Designer layout in unscaled pixels; three controls sit directly on the control and the
        /// rest inside panelHolder. The Tag strings "5", "10", "20" and "40" on the threshold
        /// buttons are parsed as ints by ThresholdRadioButton_Click, so the Tag of each button must
        /// stay numeric.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            separatorScale = new Elegant.Ui.Separator();
            galleryScale = new Elegant.Ui.DropDown();
            ThresholdRadioButton5 = new Elegant.Ui.ToggleButton();
            ThresholdRadioButton10 = new Elegant.Ui.ToggleButton();
            ThresholdRadioButton20 = new Elegant.Ui.ToggleButton();
            ThresholdRadioButton40 = new Elegant.Ui.ToggleButton();
            separatorThreshold = new Elegant.Ui.Separator();
            panelHolder = new Elegant.Ui.Panel();
            checkBoxImpValues = new Elegant.Ui.CheckBox();
            buttonRestart = new Elegant.Ui.Button();
            separatorActions = new Elegant.Ui.Separator();
            galleryNameModes = new ImageDropDownGallery();
            panelMessage = new Elegant.Ui.Panel();
            labelMessage = new Elegant.Ui.Label();
            separatorTitles = new Elegant.Ui.Separator();
            separatorMessages = new Elegant.Ui.Separator();
            panelHolder.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(galleryNameModes)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(galleryNameModes.Popup)).BeginInit();
            panelMessage.SuspendLayout();
            this.SuspendLayout();
            // 
            // separatorScale
            // 
            separatorScale.AutoSize = false;
            separatorScale.Font = new Font("Segoe UI", 9F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(204)));
            separatorScale.Id = "1ad76ab8-92f8-49cf-9d00-96a8f09a4c59";
            separatorScale.Location = new Point(0, 0);
            separatorScale.Name = "ScaleSeparator";
            separatorScale.Size = new Size(170, 22);
            separatorScale.TabIndex = 42;
            separatorScale.TabStop = false;
            separatorScale.Text = " Color Scale";
            // 
            // galleryScale
            // 
            galleryScale.Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(204)));
            galleryScale.Id = "aec62210-2251-444c-877b-b30410e35a04";
            galleryScale.Location = new Point(14, 29);
            galleryScale.Name = "galleryScale";
            galleryScale.Size = new Size(57, 261);
            galleryScale.TabIndex = 43;
            galleryScale.Paint += new PaintEventHandler(galleryScale_Paint);
            // 
            // ThresholdRadioButton5
            // 
            ThresholdRadioButton5.Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(204)));
            ThresholdRadioButton5.Id = "1eb8ddf1-096f-4a2d-9423-742a639d9779";
            ThresholdRadioButton5.ImageToTextSpace = 3;
            ThresholdRadioButton5.InformativenessExcludedLevels.Add("Elegant.Ui.ButtonInformativenessLevel:LargeImage");
            ThresholdRadioButton5.InformativenessFixedLevel = "Elegant.Ui.ButtonInformativenessLevel:LargeImage";
            ThresholdRadioButton5.InformativenessMinimumLevel = "Elegant.Ui.ButtonInformativenessLevel:LargeImage";
            ThresholdRadioButton5.Location = new Point(14, 335);
            ThresholdRadioButton5.Name = "ThresholdRadioButton5";
            ThresholdRadioButton5.RadioGroupName = "Threshold";
            ThresholdRadioButton5.Size = new Size(38, 38);
            ThresholdRadioButton5.TabIndex = 44;
            ThresholdRadioButton5.Tag = "5";
            ThresholdRadioButton5.Text = "5";
            ThresholdRadioButton5.TextImageRelation = TextImageRelation.TextAboveImage;
            ThresholdRadioButton5.Click += new EventHandler(ThresholdRadioButton_Click);
            // 
            // ThresholdRadioButton10
            // 
            ThresholdRadioButton10.Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(204)));
            ThresholdRadioButton10.Id = "34e92f4a-ecbb-473e-ad9d-3b9954388bf3";
            ThresholdRadioButton10.ImageToTextSpace = 3;
            ThresholdRadioButton10.InformativenessExcludedLevels.Add("Elegant.Ui.ButtonInformativenessLevel:LargeImage");
            ThresholdRadioButton10.InformativenessFixedLevel = "Elegant.Ui.ButtonInformativenessLevel:LargeImage";
            ThresholdRadioButton10.InformativenessMinimumLevel = "Elegant.Ui.ButtonInformativenessLevel:LargeImage";
            ThresholdRadioButton10.Location = new Point(53, 335);
            ThresholdRadioButton10.Name = "ThresholdRadioButton10";
            ThresholdRadioButton10.RadioGroupName = "Threshold";
            ThresholdRadioButton10.Size = new Size(38, 38);
            ThresholdRadioButton10.TabIndex = 45;
            ThresholdRadioButton10.Tag = "10";
            ThresholdRadioButton10.Text = "10";
            ThresholdRadioButton10.TextImageRelation = TextImageRelation.TextAboveImage;
            ThresholdRadioButton10.Click += new EventHandler(ThresholdRadioButton_Click);
            // 
            // ThresholdRadioButton20
            // 
            ThresholdRadioButton20.Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(204)));
            ThresholdRadioButton20.Id = "fbd7a3a4-c778-4368-bc3e-f28ce1ec0c0a";
            ThresholdRadioButton20.ImageToTextSpace = 3;
            ThresholdRadioButton20.InformativenessExcludedLevels.Add("Elegant.Ui.ButtonInformativenessLevel:LargeImage");
            ThresholdRadioButton20.InformativenessFixedLevel = "Elegant.Ui.ButtonInformativenessLevel:LargeImage";
            ThresholdRadioButton20.InformativenessMinimumLevel = "Elegant.Ui.ButtonInformativenessLevel:LargeImage";
            ThresholdRadioButton20.Location = new Point(92, 335);
            ThresholdRadioButton20.Name = "ThresholdRadioButton20";
            ThresholdRadioButton20.RadioGroupName = "Threshold";
            ThresholdRadioButton20.Size = new Size(38, 38);
            ThresholdRadioButton20.TabIndex = 46;
            ThresholdRadioButton20.Tag = "20";
            ThresholdRadioButton20.Text = "20";
            ThresholdRadioButton20.TextImageRelation = TextImageRelation.TextAboveImage;
            ThresholdRadioButton20.Click += new EventHandler(ThresholdRadioButton_Click);
            // 
            // ThresholdRadioButton40
            // 
            ThresholdRadioButton40.Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(204)));
            ThresholdRadioButton40.Id = "d74b9359-9741-4ab8-a0ba-d5980e274e8b";
            ThresholdRadioButton40.ImageToTextSpace = 3;
            ThresholdRadioButton40.InformativenessExcludedLevels.Add("Elegant.Ui.ButtonInformativenessLevel:LargeImage");
            ThresholdRadioButton40.InformativenessFixedLevel = "Elegant.Ui.ButtonInformativenessLevel:LargeImage";
            ThresholdRadioButton40.InformativenessMinimumLevel = "Elegant.Ui.ButtonInformativenessLevel:LargeImage";
            ThresholdRadioButton40.Location = new Point(131, 335);
            ThresholdRadioButton40.Name = "ThresholdRadioButton40";
            ThresholdRadioButton40.RadioGroupName = "Threshold";
            ThresholdRadioButton40.Size = new Size(38, 38);
            ThresholdRadioButton40.TabIndex = 47;
            ThresholdRadioButton40.Tag = "40";
            ThresholdRadioButton40.Text = "40";
            ThresholdRadioButton40.TextImageRelation = TextImageRelation.TextAboveImage;
            ThresholdRadioButton40.Click += new EventHandler(ThresholdRadioButton_Click);
            // 
            // separatorThreshold
            // 
            separatorThreshold.AutoSize = false;
            separatorThreshold.Font = new Font("Segoe UI", 9F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(204)));
            separatorThreshold.Id = "0dbf0731-a645-432c-92c7-425b7027fbc0";
            separatorThreshold.Location = new Point(0, 306);
            separatorThreshold.Name = "ThresholdSeparator";
            separatorThreshold.Size = new Size(170, 22);
            separatorThreshold.TabIndex = 48;
            separatorThreshold.TabStop = false;
            separatorThreshold.Text = " Threshold Value (kOhm)";
            // 
            // panelHolder
            // 
            panelHolder.BackColor = Color.Transparent;
            panelHolder.Controls.Add(checkBoxImpValues);
            panelHolder.Controls.Add(buttonRestart);
            panelHolder.Controls.Add(separatorActions);
            panelHolder.Controls.Add(galleryNameModes);
            panelHolder.Controls.Add(panelMessage);
            panelHolder.Controls.Add(galleryScale);
            panelHolder.Controls.Add(separatorTitles);
            panelHolder.Controls.Add(separatorMessages);
            panelHolder.Controls.Add(ThresholdRadioButton40);
            panelHolder.Controls.Add(ThresholdRadioButton20);
            panelHolder.Controls.Add(ThresholdRadioButton10);
            panelHolder.Dock = DockStyle.Fill;
            panelHolder.Location = new Point(0, 0);
            panelHolder.Name = "panelHolder";
            panelHolder.Size = new Size(171, 690);
            panelHolder.TabIndex = 49;
            panelHolder.Text = "panel1";
            panelHolder.UseVisualThemeForBackground = false;
            // 
            // checkBoxImpValues
            // 
            checkBoxImpValues.Id = "0077fc6c-54aa-48a2-9f10-5078c62e5a41";
            checkBoxImpValues.Location = new Point(14, 439);
            checkBoxImpValues.Name = "checkBoxImpValues";
            checkBoxImpValues.Padding = new Padding(7, 0, 0, 0);
            checkBoxImpValues.Size = new Size(151, 28);
            checkBoxImpValues.TabIndex = 54;
            checkBoxImpValues.Text = "_Impedance Values";
            checkBoxImpValues.CheckedChanged += new EventHandler(checkBoxImpValues_CheckedChanged);
            // 
            // buttonRestart
            // 
            buttonRestart.Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(204)));
            buttonRestart.Id = "0834b73b-de85-4383-aa54-54358c1f23e8";
            buttonRestart.ImageToTextSpace = 3;
            buttonRestart.InformativenessExcludedLevels.Add("Elegant.Ui.ButtonInformativenessLevel:LargeImage");
            buttonRestart.InformativenessFixedLevel = "Elegant.Ui.ButtonInformativenessLevel:LargeImage";
            buttonRestart.InformativenessMinimumLevel = "Elegant.Ui.ButtonInformativenessLevel:LargeImage";
            buttonRestart.Location = new Point(14, 531);
            buttonRestart.Name = "buttonRestart";
            buttonRestart.Size = new Size(155, 24);
            buttonRestart.TabIndex = 53;
            buttonRestart.Tag = "40";
            buttonRestart.Text = "_Restart";
            buttonRestart.TextImageRelation = TextImageRelation.TextAboveImage;
            buttonRestart.Click += new EventHandler(buttonRestart_Click);
            // 
            // separatorActions
            // 
            separatorActions.AutoSize = false;
            separatorActions.Font = new Font("Segoe UI", 9F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(204)));
            separatorActions.Id = "1ece5afc-f2ec-4edd-bc8a-3e20ffb238e7";
            separatorActions.Location = new Point(-1, 498);
            separatorActions.Name = "separatorActions";
            separatorActions.Size = new Size(170, 22);
            separatorActions.TabIndex = 52;
            separatorActions.TabStop = false;
            separatorActions.Text = "_Actions";
            // 
            // galleryNameModes
            // 
            galleryNameModes.AutoEllipsis = true;
            galleryNameModes.AutoScrollMinSize = new Size(0, 0);
            galleryNameModes.DefaultPreferedSizeMode = true;
            galleryNameModes.DisableInactiveTextStyle = false;
            galleryNameModes.DrawHeaderFromSelected = true;
            galleryNameModes.DrawItemInfoInHeader = true;
            galleryNameModes.ExpandButtonVisible = false;
            galleryNameModes.ExpandedLayout = false;
            galleryNameModes.Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(204)));
            galleryNameModes.HeaderImage = null;
            galleryNameModes.HeaderText = null;
            galleryNameModes.Id = "edc70abf-f035-498a-8462-c0827b836a7e";
            galleryNameModes.ImageAlign = ContentAlignment.MiddleLeft;
            galleryNameModes.InformativenessFixedLevel = "Elegant.Ui.GalleryInformativenessLevel:DropDownSmallImage";
            galleryNameModes.InformativenessMaximumLevel = "Elegant.Ui.GalleryInformativenessLevel:DropDownSmallImage";
            galleryNameModes.ItemCategoryFilterDropDownVisible = false;
            galleryNameModes.ItemDrawMode = (Elegant.Ui.GalleryItemDrawMode)1;
            galleryNameModes.ItemHeight = 24;
            galleryNameModes.ItemWidth = 280;
            galleryNameModes.Location = new Point(14, 415);
            galleryNameModes.Margin = new Padding(8, 0, 0, 0);
            galleryNameModes.MaximumItemsInRowCount = 1;
            galleryNameModes.MaxInRibbonTextLength = 300;
            galleryNameModes.MinimumItemsInRowCount = 1;
            galleryNameModes.Name = "galleryNameModes";
            galleryNameModes.Popup.Font = new Font("Segoe UI", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(204)));
            galleryNameModes.Popup.KeepPopupsWithOffsetPlacementWithinPlacementArea = false;
            galleryNameModes.Popup.PlacementMode = (Elegant.Ui.PopupPlacementMode)3;
            galleryNameModes.Popup.RedirectKeyboardInputToChild = false;
            galleryNameModes.Popup.Size = new Size(100, 100);
            galleryNameModes.PopupMaximumItemsInRowCount = 1;
            galleryNameModes.PopupMinimumItemsInRowCount = 1;
            galleryNameModes.PopupResizeMode = (Elegant.Ui.GalleryPopupResizeMode)0;
            galleryNameModes.ScaleBounds = false;
            galleryNameModes.ScaleItemsBounds = true;
            galleryNameModes.SelectedIsNullImage = null;
            galleryNameModes.SelectedIsNullText = null;
            galleryNameModes.Size = new Size(156, 24);
            galleryNameModes.TabIndex = 51;
            galleryNameModes.TextAlign = ContentAlignment.MiddleLeft;
            galleryNameModes.TextImageRelation = TextImageRelation.ImageBeforeText;
            galleryNameModes.UseMnemonic = false;
            galleryNameModes.SelectedItemChanged += new EventHandler<Elegant.Ui.GallerySelectedItemChangedEventArgs>(galleryTitles_SelectedItemChanged);
            // 
            // panelMessage
            // 
            panelMessage.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            panelMessage.BorderStyle = (Elegant.Ui.PanelBorderStyle)1;
            panelMessage.Controls.Add(labelMessage);
            panelMessage.Location = new Point(14, 604);
            panelMessage.Name = "panelMessage";
            panelMessage.Size = new Size(98, 72);
            panelMessage.TabIndex = 50;
            panelMessage.Text = "panel1";
            panelMessage.Visible = false;
            // 
            // labelMessage
            // 
            labelMessage.AutoSize = false;
            labelMessage.BackColor = SystemColors.Info;
            labelMessage.BackgroundImageLayout = ImageLayout.None;
            labelMessage.Font = new Font("Segoe UI", 9F);
            labelMessage.ImageToTextSpace = 8;
            labelMessage.Location = new Point(13, 9);
            labelMessage.MinimumSize = new Size(0, 42);
            labelMessage.Name = "labelMessage";
            labelMessage.Padding = new Padding(10, 0, 0, 0);
            labelMessage.Size = new Size(63, 42);
            labelMessage.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] { new Elegant.Ui.ControlImage("Normal", Properties.Resources.Sign_Warning) });
            labelMessage.TabIndex = 49;
            labelMessage.Text = "???";
            labelMessage.TextAlignment = ContentAlignment.MiddleLeft;
            labelMessage.UseVisualThemeForBackground = false;
            labelMessage.Visible = false;
            // 
            // separatorTitles
            // 
            separatorTitles.AutoSize = false;
            separatorTitles.Font = new Font("Segoe UI", 9F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(204)));
            separatorTitles.Id = "6870b735-b066-45b9-9f3d-d88e194b8225";
            separatorTitles.Location = new Point(0, 387);
            separatorTitles.Name = "separatorTitles";
            separatorTitles.Size = new Size(170, 22);
            separatorTitles.TabIndex = 48;
            separatorTitles.TabStop = false;
            separatorTitles.Text = "_Titles";
            // 
            // separatorMessages
            // 
            separatorMessages.AutoSize = false;
            separatorMessages.Font = new Font("Segoe UI", 9F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(204)));
            separatorMessages.Id = "1399da24-925e-4147-a166-fb53ce126c69";
            separatorMessages.Location = new Point(-1, 571);
            separatorMessages.Name = "separatorMessages";
            separatorMessages.Size = new Size(170, 22);
            separatorMessages.TabIndex = 48;
            separatorMessages.TabStop = false;
            separatorMessages.Text = "_Messages";
            separatorMessages.Visible = false;
            // 
            // ImpedanceScaleControl
            // 
            this.AutoScaleMode = AutoScaleMode.None;
            this.BackColor = Color.Transparent;
            this.Controls.Add(ThresholdRadioButton5);
            this.Controls.Add(separatorThreshold);
            this.Controls.Add(separatorScale);
            this.Controls.Add(panelHolder);
            this.DoubleBuffered = true;
            this.Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(204)));
            this.Margin = new Padding(0);
            this.Name = "ImpedanceScaleControl";
            this.Size = new Size(171, 690);
            panelHolder.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(galleryNameModes.Popup)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(galleryNameModes)).EndInit();
            panelMessage.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        /// <summary>
        /// Releases the timer, the ruler bitmap and the scale gallery items in that order; after
        /// it, bmpRuler is null and OnPaint skips the ruler.
        /// </summary>
        public void Destroy()
        {
            DestoryTimer();
            DestroyRuler();
            GradientSelectorSource.CleanUp(true);
        }

        private void CreateTimer()
        {
            
        }

        private void OnMessagetimer_Elapsed(object sender, ElapsedEventArgs e)
        {
           
        }

        private void DestoryTimer()
        {
            
        }
        /// <summary>
        /// Unit suffix built in Localize from CommonStrings; it stays null until Localize runs.
        /// </summary>
        string KOhms;
        /// <summary>
        /// Puts the value and unit into the resource format; for 20 the inner string is "20 "
        /// followed by KOhms.
        /// </summary>
        private string GetThresholdTipString(int value)
        {
            return String.Format(Strings.ImpedanceDlg_ThresholdButtons_Tip, String.Format("{0} {1}", value, KOhms));
        }

        /// <summary>
        /// Applies localized texts; KOhms is assigned before the four threshold tips are built,
        /// because GetThresholdTipString reads it.
        /// </summary>
        public void Localize()
        {

            separatorScale.Text = Strings.ImpedanceDlg_separatorScale;
            separatorThreshold.Text = Strings.ImpedanceDlg_separatorThreshold;
            separatorTitles.Text = Strings.ImpedanceDlg_separatorTitles;
            galleryScale.ScreenTip.Text = Strings.ImpedanceDlg_GalleryScale_Tip;
            KOhms = CommonStrings.Kilo + CommonStrings.Ohm;

            ThresholdRadioButton5.ScreenTip.Text = GetThresholdTipString(5);
            ThresholdRadioButton10.ScreenTip.Text = GetThresholdTipString(10);
            ThresholdRadioButton20.ScreenTip.Text = GetThresholdTipString(20);
            ThresholdRadioButton40.ScreenTip.Text = GetThresholdTipString(40);

            galleryNameModes.ScreenTip.Text = Strings.ImpedanceDlg_galleryTitles_Tip;
            checkBoxImpValues.Text = checkBoxImpValues.ScreenTip.Text = Strings.ImpedanceDlg_Titles_CheckBoxImpedance_Values_Text;

            separatorMessages.Text = Strings.ImpedanceDlg_separatorMessages;
            // Leaves the message label empty until a message is set.
            labelMessage.Text = null;

        }

        /// <summary>
        /// Lets SizingAndSpacing fit the checkbox width to its localized text.
        /// </summary>
        public void ResizeControls()
        {
            SizingAndSpacing.SetCheckBoxWidth(checkBoxImpValues);
        }

        


        /// <summary>
        ///   Масштабная бегунок который управляет цветом
        /// </summary>
        const int LeftScaleMargin = 8;
        /// <summary>
        /// All margins are unscaled pixels, converted through SizingAndSpacing.ScaledPixels. At
        /// 100% scaling Populate yields a scale rectangle of x 8, y 8, width 60 - 20 = 40 and
        /// height 260 - 16 = 244.
        /// </summary>
        const int RightScaleMargin = 12;
        const int TopScaleMargin = 8;
        const int BottomScaleMargin = 8;
        const int RulerMargin = 4;

        /// <summary>
        /// Where the scale image sits inside galleryScale; computed in Populate and used to size
        /// the scale palettes, the ruler bitmap and DrawScale output.
        /// </summary>
        Rectangle rectScaleBmpPosition = new Rectangle();
        /// <summary>
        /// Read only by SetActiveScale; together with ThresholdState it decides whether the
        /// threshold buttons are enabled.
        /// </summary>
        public bool ThresholdSupported = false;
        VendorID DeviceVendor;
        /// <summary>
        /// While true, every event handler returns at once and FireOptionsChanged passes true to
        /// subscribers; Populate and UpdateButtons restore the previous value rather than false, so
        /// nesting inside Setup keeps it set.
        /// </summary>
        bool UpdatingControls = false;
        ResourceManager ResMan;
        /// <summary>
        /// Read once in Setup to enable the checkbox, so it must be assigned before Setup.
        /// </summary>
        public bool ImpValuesEnabled;
        /// <summary>
        /// Scale now shown; null until Setup, after which SetActiveScale never leaves it null.
        /// </summary>
        private GradientScale ActiveScale_;

        /// <summary>
        /// Returns the threshold in effect for the active scale and can rewrite the stored fields.
        /// With no scale the stored value is returned unchecked; a scale with ServiceID "cardiodom"
        /// yields 15 and leaves the stored value untouched, so switching back restores it.
        /// </summary>
        public int GetActiveThreshold()
        {
            int ActiveThreshold = ActiveThresholdValue_;
            if (ActiveScale_ != null)
            {
                if (ActiveScale_.Parameters.ServiceID == "cardiodom")
                {
                    //Port Cardioalpha does not support SetImpThreshold
                    ActiveThreshold = 15;
                }
                else
                {
                    // Example: if 20 was accepted before and the stored value now fails
                    // ValidThreshold, both the stored and returned values revert to 20.
                    if (!ImpedanceCommon.ValidThreshold(ActiveThresholdValue_))
                    {
                        ActiveThresholdValue_ = LastActiveThresholdValue_;
                        ActiveThreshold = ActiveThresholdValue_;
                    }
                    // Records the accepted value as the next fallback.
                    LastActiveThresholdValue_ = ActiveThresholdValue_;
                }
            }
            return ActiveThreshold;
        }

        //This method updates the active value and optionally, sets the threshold value in the Amp.
        private void UpdateActiveThreshold(GradientScale scale__, int ActiveThresholdValue_, bool PreventTresholdChangeEventEnabled)
        {
            //Ignored if scale__ == null;
            this.ActiveThresholdValue_ = ActiveThresholdValue_;
            // Reads back through GetActiveThreshold so the device gets the validated value, or 15
            // for the "cardiodom" scale, not the raw argument.
            int ActiveThreshold = GetActiveThreshold();
            // CustomThresholdAllowed comes from the last SetActiveScale, so callers set the scale
            // before this call.
            Program.DeviceController.UpdateHardwareImpedanceThresholdValue(ActiveThreshold, PreventTresholdChangeEventEnabled, CustomThresholdAllowed);
        }

        /// <summary>
        /// Makes a scale active and derives the threshold flags from it. A null argument selects
        /// gallery item 0, which requires Populate to have filled GradientSelectorSource; an empty
        /// list throws ArgumentOutOfRangeException.
        /// </summary>
        private void SetActiveScale(GradientScale ActiveScale)
        {
            ActiveScale_ = ActiveScale;
            if (ActiveScale_ == null)
            {
                GalleryValue<GradientScale> value = GradientSelectorSource[0];
                ActiveScale_ = value.Value;
            }
            // The "thresholdex" scale is reshaped to the current threshold; GetActiveThreshold
            // already sees the new ActiveScale_ here.
            if (ActiveScale_.Parameters.ServiceID == "thresholdex")
            {
                GradientScaleLibrary.TransformToThreshold(ActiveScale_, GetActiveThreshold());
            }
            // Rules in order: enabled only if supported and the state is On; "cardiodom" then
            // forces the buttons off and allows a custom device threshold; "thresholdex" forces
            // them on whatever the support state.
            ThresholdControlsEnabled = ThresholdSupported && (ThresholdState == ThresholdAvailabilityState.On);
            CustomThresholdAllowed = false;
            if (ActiveScale_.Parameters.ServiceID == "cardiodom")
            {
                ThresholdControlsEnabled = false;
                CustomThresholdAllowed = true;
            }
            if (ActiveScale_.Parameters.ServiceID == "thresholdex")
            {
                ThresholdControlsEnabled = true;
            }
        }

        /// <summary>
        /// Order matters: the popup gallery must exist before Populate fills and sizes it, Populate
        /// must compute rectScaleBmpPosition before CreateRuler sizes the bitmap, and the threshold
        /// is stored before SetActiveScale so a "thresholdex" scale is reshaped to it. The Setup
        /// event is raised while UpdatingControls is still true, which subscribers receive in the
        /// event arguments.
        /// </summary>
        internal void Setup(ResourceManager ResMan, CommutationProfile Commutation, VendorID DeviceVendor)
        {
            this.ResMan = ResMan;
            try
            {
                UpdatingControls = true;
                this.DeviceVendor = DeviceVendor;

                CreatePopupGallery();
                // The service item found here is only handed on to UpdateActiveThreshold.
                GradientScale LastThresholdScale = Program.GradientScaleList.GetServiceItem("thresholdex", true, true, true);
      

                // адаптируем масштаб к размаху реального масштабного бегунка
                Populate();

                PopulateElectrodeNamesGallery(Commutation);
                
                checkBoxImpValues.Enabled = ImpValuesEnabled; //Amp setup

                CreateRuler(rectScaleBmpPosition);

                // Stored before SetActiveScale, which reads it through GetActiveThreshold.
                ActiveThresholdValue_ = ResMan.InputDefPar.ImpedanceThresholdValue;
                // If the file-name lookup yields null, SetActiveScale falls back to the first
                // gallery item.
                SetActiveScale(Program.GradientScaleList.GetLibraryItem_ByFileName(ResMan.InputDefPar.ImpedanceScaleCompactFileName, false));
                // Sends the startup threshold to the device with the flag false, unlike later user
                // changes.
                UpdateActiveThreshold(LastThresholdScale, ResMan.InputDefPar.ImpedanceThresholdValue, false);
                // Draws the ruler for the chosen scale; activeLogBase is still -1 from
                // CreateRuler, so the next UpdateButtons draws it again.
                DrawNumericRuler();

                //проверяем переключатель цветовых шкал
                FireOptionsChanged(ImpedanceOptionsChangeMode.Setup);
            }
            finally
            {
                UpdatingControls = false;
            }
        }

        /// <summary>
        /// Binds the title gallery, fills it from ResMan.SupportedElectrodeNameModes, selects the
        /// active mode or else the first item, and enables it only with two or more choices.
        /// Example: Logical and Physical supported gives two items in that order and an enabled
        /// gallery.
        /// </summary>
        private void PopulateElectrodeNamesGallery(CommutationProfile Commutation)
        {
            galleryNameModes.DataSource = NameModesGallerySource; //shall be bounded to enum
            galleryNameModes.ItemCategoryNamePropertyName = "Category";
            galleryNameModes.ItemTooltipTextPropertyName = "UserValue";
            galleryNameModes.Tag = GallerySelectorID.ElectrodeNameModeSelection;

            // The list is built in the fixed order Logical, Physical, PhysicalNumeric, each added
            // only if its flag bit is set.
            NameModesGallerySource.Populate(new Action(() =>
            {
                List<ElectrodeNameModeSelection> values = new List<ElectrodeNameModeSelection>();
                ElectrodeNameMode supported = ResMan.SupportedElectrodeNameModes;
                //These values shall match enum items.
                if ((supported & ElectrodeNameMode.Logical) > 0)
                {
                    values.Add(new ElectrodeNameModeSelection(ElectrodeNameMode.Logical, Strings.ImpedanceDlg_Titles_Logical));
                }
                if ((supported & ElectrodeNameMode.Physical) > 0)
                {
                    values.Add(new ElectrodeNameModeSelection(ElectrodeNameMode.Physical, Strings.ImpedanceDlg_Titles_Physical));
                }
                if ((supported & ElectrodeNameMode.PhysicalNumeric) > 0)
                {
                    values.Add(new ElectrodeNameModeSelection(ElectrodeNameMode.PhysicalNumeric, Strings.ImpedanceDlg_Titles_PhysicalNumeric));
                }
                // With no supported bit set, Physical alone is offered, so index 0 below always
                // exists.
                if (values.Count == 0)
                {
                  values.Add(new ElectrodeNameModeSelection(ElectrodeNameMode.Physical, Strings.ImpedanceDlg_Titles_Physical));
                }

                foreach (ElectrodeNameModeSelection item in values)
                {
                    NameModesGallerySource.Add(
                        new GalleryValue<ElectrodeNameModeSelection>(item, item.Name));
                }

            }), true);

            ElectrodeNameMode ActiveMode = ResMan.ActiveElectrodeNameMode;
            GalleryValue<ElectrodeNameModeSelection> selected = NameModesGallerySource.FirstOrDefault(x => x.Value.Mode == ActiveMode);
            if (selected == null)
            {
                selected = NameModesGallerySource[0];
            }

            // Setting the selection raises SelectedItemChanged, which returns early while Setup
            // holds UpdatingControls.
            galleryNameModes.SelectedItem = selected;
            galleryNameModes.Enabled = NameModesGallerySource.Count > 1;
        }

        /// <summary>
        /// Stores the chosen mode in both the config and ResMan, then reports a NameMode change; a
        /// null or foreign selection is ignored.
        /// </summary>
        private void galleryTitles_SelectedItemChanged(object sender, Elegant.Ui.GallerySelectedItemChangedEventArgs e)
        {
            if (UpdatingControls)
            {
                return;
            }
            Elegant.Ui.Gallery gal = sender as Elegant.Ui.Gallery;
            GalleryValue<ElectrodeNameModeSelection> value = gal.SelectedItem as GalleryValue<ElectrodeNameModeSelection>;
            if (value != null)
            {
                Config.Data.SysPar.ImpedanceElectrodeNameMode = value.Value.Mode;
                ResMan.ActiveElectrodeNameMode = value.Value.Mode;
                FireOptionsChanged(ImpedanceOptionsChangeMode.NameMode);
            }
        }

        /// <summary>
        ///   Настроим Gallery с цветовыми шкалами
        /// </summary>
        private void CreatePopupGallery()
        {
            // Builds the gallery that lives inside the popup of galleryScale, bound to
            // GradientSelectorSource with thumbnails and tooltips from each GalleryValue.
            galleryPopupScales = new Elegant.Ui.Gallery();
            galleryPopupScales.ExpandButtonVisible = false;
            galleryPopupScales.Dock = DockStyle.Fill;
            galleryPopupScales.InteractionMode = Elegant.Ui.GalleryInteractionMode.Ribbon;
            galleryPopupScales.MaximumItemsInRowCount = 1;
            galleryPopupScales.MinimumItemsInRowCount = 1;

            galleryPopupScales.DataSource = GradientSelectorSource;
            galleryPopupScales.ItemImagePropertyName = "Thumbnail";
            galleryPopupScales.ItemTooltipTextPropertyName = "ToolTip";

            // The popup sizes itself to its child and opens to the left or right of galleryScale.
            popScales = new Elegant.Ui.Popup(galleryScale);
            popScales.RedirectKeyboardInputToChild = false;
            popScales.AllowAnimation = false;
            popScales.SizeToContentMode = Elegant.Ui.SizeToContentMode.WidthAndHeight;
            popScales.Child = galleryPopupScales;

            galleryScale.Popup = popScales;

            galleryScale.PopupPlacementMode = Elegant.Ui.PopupPlacementMode.LeftOrRight;
            // The handler is attached after the data source is bound; Setup holds UpdatingControls
            // during the first fill.
            galleryPopupScales.SelectedItemChanged += galScales_SelectedItemChanged;
        }



        /// <summary>
        /// Computes the scale rectangle, refills the scale list and sizes the popup gallery to one
        /// row holding every item, visibly at most four wide.
        /// </summary>
        private void Populate()
        {
            bool OldUpdatingControls = UpdatingControls;
            try
            {
                UpdatingControls = true;

                rectScaleBmpPosition = new Rectangle
                (
                    SizingAndSpacing.ScaledPixels(LeftScaleMargin),
                    SizingAndSpacing.ScaledPixels(TopScaleMargin),
                    SizingAndSpacing.ScaledPixels(BaseGalleryWidth) - SizingAndSpacing.ScaledPixels(LeftScaleMargin + RightScaleMargin),
                    SizingAndSpacing.ScaledPixels(BaseGalleryHeight) - SizingAndSpacing.ScaledPixels(TopScaleMargin + BottomScaleMargin)
                );

                // FillScalesSource reads rectScaleBmpPosition, so the rectangle must be set first.
                GradientSelectorSource.Populate(new Action(FillScalesSource), true);

                //Формируем WideGallery
                int ScaleItemsLength;
                int GalleryStripeLegth;
                ScaleItemsLength = GradientSelectorSource.Count;
                // More than four scales caps the visible width at four items and adds a 19 px
                // stripe under them; otherwise 2 px.
                if (ScaleItemsLength > 4)
                {
                    ScaleItemsLength = 4;
                    GalleryStripeLegth = SizingAndSpacing.ScaledPixels(19);
                }
                else
                {
                    GalleryStripeLegth = SizingAndSpacing.ScaledPixels(2);
                }

                // The gallery is resized while detached and reattached at the end, so the
                // content-sized popup takes the new size.
                popScales.Child = null;
                // At 100% scaling an item is 40 + 8 = 48 wide and 244 + 16 = 260 high; six scales
                // give a gallery 48 * 4 + 2 = 194 wide and 260 + 19 = 279 high, three scales 146
                // by 262.
                galleryPopupScales.ItemWidth = rectScaleBmpPosition.Width + SizingAndSpacing.ScaledPixels(LeftScaleMargin);
                galleryPopupScales.ItemHeight = rectScaleBmpPosition.Height + SizingAndSpacing.ScaledPixels(TopScaleMargin + BottomScaleMargin);
                galleryPopupScales.Width = galleryPopupScales.ItemWidth * ScaleItemsLength + SizingAndSpacing.ScaledPixels(2);
                galleryPopupScales.Height = galleryPopupScales.ItemHeight + GalleryStripeLegth;
                galleryPopupScales.MaximumItemsInRowCount = GradientSelectorSource.Count;
                galleryPopupScales.MinimumItemsInRowCount = galleryPopupScales.MaximumItemsInRowCount;

                popScales.Child = galleryPopupScales;
            }
            finally
            {
                UpdatingControls = OldUpdatingControls;
            }
        }

        /// <summary>
        /// Resyncs all widgets with ActiveScale_, the threshold and the config under
        /// UpdatingControls, so setting selections and Checked does not reenter handlers.
        /// </summary>
        public void UpdateButtons()
        {
            bool OldUpdatingControls = UpdatingControls;
            try
            {
                UpdatingControls = true;
                //Update the gallery_scale's popup presentation;

                if (Enabled)
                {
                    if (ActiveScale_ != null)
                    {
                        // Matches by CompactFileName rather than by reference, falling back to the
                        // first item when the active scale is not in the list.
                        galleryPopupScales.SelectedItem = GradientSelectorSource.FirstOrDefault(x => x.Value.Parameters.CompactFileName == ActiveScale_.Parameters.CompactFileName);
                        if (galleryPopupScales.SelectedItem == null)
                        {
                            galleryPopupScales.SelectedItem = GradientSelectorSource.FirstOrDefault();
                        }
                    }
                    else if (GradientSelectorSource.Count > 0)
                    {
                        galleryPopupScales.SelectedItem = GradientSelectorSource[0];
                    }
                }
                else
                {
                    // A disabled control shows no selected scale.
                    galleryPopupScales.SelectedItem = null;
                }

                if (ActiveScale_ != null)
                {
                    int CurrentThreashold = GetActiveThreshold();
                    bool CurrentThreashholdDisplayable = ThresholdControlsEnabled;

                    // Buttons are compared by position with ImpedanceCommon.ThresholdImpedances
                    // indices 0 to 3 in the order 5, 10, 20, 40; none is pressed when the buttons
                    // are disabled.
                    ThresholdRadioButton5.Pressed = (CurrentThreashold == ImpedanceCommon.ThresholdImpedances[0]) & CurrentThreashholdDisplayable; ;
                    ThresholdRadioButton10.Pressed = (CurrentThreashold == ImpedanceCommon.ThresholdImpedances[1]) & CurrentThreashholdDisplayable; ;
                    ThresholdRadioButton20.Pressed = (CurrentThreashold == ImpedanceCommon.ThresholdImpedances[2]) & CurrentThreashholdDisplayable; ;
                    ThresholdRadioButton40.Pressed = (CurrentThreashold == ImpedanceCommon.ThresholdImpedances[3]) & CurrentThreashholdDisplayable; ;

                    ThresholdRadioButton20.Enabled = ThresholdRadioButton40.Enabled = ThresholdRadioButton10.Enabled = ThresholdRadioButton5.Enabled = CurrentThreashholdDisplayable;

                    // Redraws the ruler only when the logarithmic base changes, since tick
                    // positions depend only on it.
                    if (ActiveScale_.LogBase != activeLogBase)
                    {
                        //Redraw the scale only if Scales base changed.
                        DrawNumericRuler();
                        activeLogBase = ActiveScale_.LogBase;
                    }
                }
                checkBoxImpValues.Checked = Config.Data.SysPar.ShowImpValues;
            }
            finally
            {
                UpdatingControls = OldUpdatingControls;
            }
        }

        /// <summary>
        /// Shows a plain message box through the WPF MessageBox; the button is hidden by the
        /// constructor.
        /// </summary>
        private void buttonRestart_Click(object sender, EventArgs e)
        {
            System.Windows.MessageBox.Show("Restart");
        }

        #region отрисовка проградуированной шкалы

        /// <summary>
        /// Draws nothing until Setup has created bmpRuler, or after Destroy has released it.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            if (bmpRuler != null)
            {
                // The offset of 4 px to the right and 8 px down (at 100% scaling) places the ruler
                // next to the drop-down. The 8 matches TopScaleMargin, so tick 0 lines up with the
                // drawn scale.
                int xRuler = galleryScale.Left + galleryScale.Width + SizingAndSpacing.ScaledPixels(RulerMargin);
                int yRuler = galleryScale.Top + SizingAndSpacing.ScaledPixels(TopScaleMargin);

                e.Graphics.DrawImage(bmpRuler, xRuler, yRuler);
            }
        }

        /// <summary>
        ///   Создание рисовалки
        /// </summary>
        /// <param name="rect"> прямоугольник со смещениями реального бегунка </param>
        private void CreateRuler(Rectangle rect)
        {
            // The bitmap is twice the scale width to leave room for labels, and as tall as the
            // scale so ticks line up with it; at 100% scaling it is 80 by 244.
            bmpRuler = new Bitmap(rect.Width * 2, rect.Height);
            activeLogBase = -1; //to invoke the ruler redraw.
        }

        /// <summary>
        ///   Удаление рисовалки
        /// </summary>
        private void DestroyRuler()
        {
            // The null check lets Destroy run more than once.
            if (bmpRuler != null)
            {
                bmpRuler.Dispose();
                bmpRuler = null;
            }
        }

        /// <summary>
        ///   Нарисуем шкалу напротив бегунка
        /// </summary>
        private void DrawNumericRuler()
        {
            // масштаб
            const int length = 60; // длина шкалы
            // получим размеры
            int wRuler = bmpRuler.Width;
            // Requires CreateRuler to have run; the height sets the pixels per unit of the 0 to 60
            // range.
            int hRuler = bmpRuler.Height;

            Color backColor = Skin.GetPanelBackColor();
            Color fontColor = Skin.GetLabelFontColor();

            // A missing scale or a LogBase of 0 draws with base 2.5.
            double LogBase = 0;
            if (ActiveScale_ != null)
            {
                LogBase = ActiveScale_.LogBase;
            }
            if (LogBase == 0)
            {
                LogBase = 2.5;
            }

            using (Graphics g = Graphics.FromImage(bmpRuler))
            {
                g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAliasGridFit;
                g.Clear(Color.Transparent);
                // шрифт для шкалы
                using (Font font = new Font("Segoe UI", 10))
                {
                    // цвет линий на дисплее
                    using (SolidBrush brush = new SolidBrush(fontColor))
                    {
                        using (Pen pen = new Pen(fontColor))
                        {
                            // Width of the widest label, used to right-align all labels against
                            // it.
                            SizeF sizeMaxStr = g.MeasureString(length.ToString() + " " + CommonStrings.Kilo + CommonStrings.Ohm, font);

                            // Starts at index 1, so the first displayed impedance gets no tick.
                            for (int i = 1; i < EegConst.DisplayedImpedances.Length; i++)
                            {
                                double imp = EegConst.DisplayedImpedances[i];

                                bool FlagRuller = true;

                                // At base exactly 2.5 ticks stop before 60; above 2.5 they stop
                                // before 100; below 2.5 every value is drawn.
                                if ((LogBase == 2.5) && (imp >= 60))
                                { 
                                    FlagRuller = false;
                                }
                                 if ((LogBase > 2.5) && (imp >= 100))
                                {
                                    FlagRuller = false;
                                }

                                if (FlagRuller)
                                {
                                    double correction_log = ImpedanceCommon.GetLogCorrectionFrw(imp, LogBase);
                                    // Maps the corrected value onto the bitmap; with height 244 a
                                    // correction of 30 gives y = 122, and the tick is drawn at 244
                                    // - 122 so larger values sit higher.
                                    int y = (int)(hRuler * correction_log / length);

                                    string tempstr, checkstr;
                                    checkstr = imp + " " + CommonStrings.Kilo + CommonStrings.Ohm;
                                    tempstr = imp.ToString();
                                    // Only the label for 1 carries the unit text.
                                    if (imp == 1)
                                    {
                                        tempstr = tempstr + " " + CommonStrings.Kilo + CommonStrings.Ohm;
                                    }

                                    SizeF sizeCheckStr = g.MeasureString(checkstr, font);

                                    g.DrawLine(pen, 0, hRuler - y, 7, hRuler - y);
                                    // x = widest width - this label's width + 10 makes label right
                                    // edges line up; y is shifted by half the text height so the
                                    // text centers on the tick.
                                    g.DrawString(tempstr, font, brush, (int)(sizeMaxStr.Width - sizeCheckStr.Width + 10), hRuler - y - sizeCheckStr.Height / 2f);
                                }
                            }
                        }
                    }
                }
            }
        }
        #endregion

        /// <summary>
        /// Paints the active scale image inside the drop-down at the offset computed in Populate.
        /// </summary>
        private void galleryScale_Paint(object sender, PaintEventArgs e)
        {
            if (ActiveScale_ == null)
                return;
            DrawScale(ActiveScale_, e.Graphics, rectScaleBmpPosition);
        }

        /// <summary>
        /// Builds the scale's button palette once, sized to the scale rectangle, and then reuses
        /// the bitmap stored on the scale.
        /// </summary>
        private void DrawScale(GradientScale scale, Graphics g, Rectangle rect)
        {
            if (scale == null)
                return;
            // обновим данные
            if (!scale.IsDeployed(GradientDeployMode.ForButton))
            {
                // построим палитру одноразово
                int w = rectScaleBmpPosition.Width;
                // Size comes from the field rectangle, not from the rect argument, which only sets
                // the drawing position.
                int h = rectScaleBmpPosition.Height;
                scale.DeployPalette(GradientDeployMode.ForButton, new Rectangle(0, 0, w, h), true, ref scale.Bmp);
            }
            // считаем готовый бмп для отрисовки
            if (scale.Bmp != null)
            {
                g.DrawImage(scale.Bmp, rect.X, rect.Y);
            }
        }

        #region поголь...ли...журированный...

        /// <summary>
        /// Set by SetActiveScale, true only for the "cardiodom" scale, and passed to the device
        /// controller with each threshold update.
        /// </summary>
        public bool CustomThresholdAllowed;


        /// <summary>
        /// Checked by SetActiveScale, together with ThresholdSupported.
        /// </summary>
        public ThresholdAvailabilityState ThresholdState; 
        private Elegant.Ui.Gallery galleryPopupScales;
        private Elegant.Ui.Popup popScales;
        /// <summary>
        /// Set by SetActiveScale; enables and allows pressing the four threshold buttons.
        /// </summary>
        public bool ThresholdControlsEnabled; //Used for the combined all-threshold gradient.

        /// <summary>
        /// Unscaled size of the scale area before margins.
        /// </summary>
        const int BaseGalleryWidth = 60;
        const int BaseGalleryHeight = 260;

        /// <summary>
        /// Ruler image drawn by DrawNumericRuler and painted in OnPaint.
        /// </summary>
        Bitmap bmpRuler;

        /// <summary>
        /// Public entry for threshold changes, ignored while UpdatingControls is set. It stores and
        /// sends the value, reshapes a "thresholdex" scale, resyncs buttons, repaints, and raises a
        /// Threshold event only when UserAction is true. Example: clicking "20" calls this with 20
        /// and true.
        /// </summary>
        public void SetThreshold(int NewThresholdValue, bool UserAction)
        {
            if (UpdatingControls)
            {
                return;
            }
           
                // A user action is also passed to the device controller as the prevent flag.
                bool PreventTresholdChangeEventEnabled = UserAction;
                UpdateActiveThreshold(ActiveScale_, NewThresholdValue, PreventTresholdChangeEventEnabled);
                if ((ActiveScale_ != null) && (ActiveScale_.Parameters.ServiceID == "thresholdex"))
                {
                    int ActiveThreshold = GetActiveThreshold(); 
                    GradientScaleLibrary.TransformToThreshold(ActiveScale_, ActiveThreshold);
                }

                UpdateButtons();
                Refresh();

                if (UserAction)
                {
                    FireOptionsChanged(ImpedanceOptionsChangeMode.Threshold);
                }
        }

        private void ThresholdRadioButton_Click(object sender, EventArgs e)
        {
            if (UpdatingControls)
            {
                return;
            }
            // Reads the value from the button Tag set in InitializeComponent.
            int NewThresholdValue = Convert.ToInt32((sender as Elegant.Ui.ToggleButton).Tag);
            SetThreshold(NewThresholdValue, true);
        }

        /// <summary>
        /// Switches scales and works out which options changed; with the same scale reselected the
        /// event still fires with no flags set. Example: moving from a plain scale at 20 to
        /// "cardiodom" compares 20 with 15, so Threshold and Scale are reported and 15 goes to the
        /// device.
        /// </summary>
        private void galScales_SelectedItemChanged(object sender, EventArgs e)
        {
            if (UpdatingControls)
            {
                return;
            }
            if (galleryPopupScales.SelectedItem == null)
            {
                return;
            }
            ImpedanceOptionsChangeMode ChangeMode = 0;
            GradientScale newScale = ((Ralvidor.CommonData.GallerySupport.GalleryValue<Ralvidor.CommonData.GradientScale>)galleryPopupScales.SelectedItem).Value;
            if (ActiveScale_ != newScale)
            {
                int PrevActiveThreshold = GetActiveThreshold();
                SetActiveScale(newScale);
                int NewActiveThreshold = GetActiveThreshold();
                // Returning from "cardiodom" to another scale compares 15 with the stored value,
                // which the "cardiodom" branch left unchanged.
                bool TresholdChanged = PrevActiveThreshold != NewActiveThreshold;
                if (TresholdChanged)
                {
                        ChangeMode |= ImpedanceOptionsChangeMode.Threshold;
                        UpdateActiveThreshold(ActiveScale_, NewActiveThreshold, true);
                }
                ChangeMode |= ImpedanceOptionsChangeMode.Scale;
            }

            UpdateButtons();
            Refresh();

            FireOptionsChanged(ChangeMode);
        }

        public event ImpedanceOptionsChangedEventHandler ImpedanceOptionsChangedEvent;

        /// <summary>
        /// Raises nothing without subscribers or an active scale; the arguments carry the stored
        /// threshold, not the 15 used for "cardiodom", and the UpdatingControls flag.
        /// </summary>
        private void FireOptionsChanged(ImpedanceOptionsChangeMode Mode)
        {
            if (ImpedanceOptionsChangedEvent != null)
            {
            
                    if (ActiveScale_ == null)
                        return;
                    ImpedanceOptionsChangedEventArgs e = new ImpedanceOptionsChangedEventArgs(Mode, ActiveScale_, ActiveThresholdValue_, UpdatingControls);
                    ImpedanceOptionsChangedEvent(this, e);
            }
        }

        /// <summary>
        /// Writes the checkbox state to the config only for user clicks.
        /// </summary>
        private void checkBoxImpValues_CheckedChanged(object sender, EventArgs e)
        {
            if (UpdatingControls)
            {
                return;
            }
            Config.Data.SysPar.ShowImpValues = checkBoxImpValues.Checked;
        }

        /// <summary>
        /// Fills the scale gallery from Program.GradientScaleList, keeping scales flagged Impedance
        /// that have color data. Among service scales only the first "thresholdex" and any
        /// "cardiodom" are kept; "MCS100K" is kept only for RalvidorMedica devices, as a plain
        /// scale.
        /// </summary>
        private void FillScalesSource()
        {
            bool ThresholdInserted = false;
            foreach (GradientScale item in Program.GradientScaleList)
            {
                if (((item.ScaleTypeFlag & GradientScaleTypeFlag.Impedance) == 0)
                    || (item.ColorInfo == null)
                    || (item.ColorInfo.Count == 0))
                {
                    continue;
                }

                bool UseProvidedService = true;
                // "MCS100K" is listed only for VendorID.RalvidorMedica. It is then treated like an
                // ordinary scale rather than a service scale.
                if (item.Parameters.ServiceID == "MCS100K")
                {
                    if (DeviceVendor != VendorID.RalvidorMedica)
                    {
                        continue;
                    }
                    UseProvidedService = false;
                }
                if (item.Parameters.ServiceID == "thresholdex")
                {
                    // The threshold scale is shaped for threshold 0 before the duplicate check, so
                    // a skipped duplicate is reshaped as well.
                    GradientScaleLibrary.TransformToThreshold(item, 0);
                }

                string toolTip = item.Parameters.Name;
                if (item.IsService)
                {
                    if (UseProvidedService)
                    {
                        if (item.Parameters.ServiceID == "thresholdex")
                        {
                            if (ThresholdInserted)
                            {
                                continue;
                            }
                            ThresholdInserted = true;
                            toolTip = Strings.ImpedanceDlg_ScaleThreshold_Tip;
                        }
                        else if (item.Parameters.ServiceID == "cardiodom")
                        {
                            toolTip = "15K";
                        }
                        else
                        {
                            continue;
                        }
                    }
                }

                // Builds the button palette once, sized to the scale rectangle computed in
                // Populate.
                if (!item.IsDeployed(GradientDeployMode.ForButton))
                {
                    item.DeployPalette(GradientDeployMode.ForButton,
                        new Rectangle(0, 0, rectScaleBmpPosition.Width, rectScaleBmpPosition.Height), true, ref item.Bmp);
                }

                // The gallery thumbnail is a clone of the scale bitmap, so Destroy's CleanUp can
                // release it without touching item.Bmp.
                GradientSelectorSource.Add(
                    new GalleryValue<GradientScale>(
                        item,
                        item.Parameters.Name,
                        (Image)item.Bmp.Clone(),
                        null,
                        toolTip));
            }
        }

        #endregion поголь...ли...журированный...
    }
}
