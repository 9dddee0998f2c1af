/*
 * A popup user control shows a single-column, owner-drawn gallery of occurrence templates and a
 * close button. The constructor builds the layout and binds the gallery to a binding list.
 * ReloadAndShow then stores the session, the occurrence and the template list, and gives the
 * control focus. Closing hides the session's service occurrences, hides the host popup and
 * switch-updates the owner's original EEG window. The close path reads the session stored by
 * ReloadAndShow, so ReloadAndShow has to run before the close button is used.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Elegant.Ui;
using Ralvidor.CommonData;
using Ralvidor.CommonData.GallerySupport;
using Ralvidor.EEG9.Controls;
using Ralvidor.ObsaNor;
using Ralvidor.ObsaNor.Depository;
using Ralvidor.Processing;
using Button = Elegant.Ui.Button;
using Panel = Elegant.Ui.Panel;
using Label = Elegant.Ui.Label;

namespace Ralvidor.EEG9
{
    /// <summary>
    /// Popup content for choosing an event-label template for a GraphicOccurrence. The owner and
    /// the hosting popup are fixed at construction.
    /// </summary>
    class LabelAssigner : UserControl
    {
        readonly DocumentForm owner;
        private Session session;
        Popup popup;
        /// <summary>
        /// Bound to the gallery in the constructor, so items added to this list appear in the
        /// gallery without rebinding.
        /// </summary>
        BindingList<GalleryValue<OccurrenceTemplate>> OccTemplateGallerySource = new BindingList<GalleryValue<OccurrenceTemplate>>() {AllowEdit = true, AllowNew = true, AllowRemove = true};
        GraphicOccurrence Occ;
        private List<OccurrenceTemplate> TemplateList;

        private IContainer components;
        private Panel panel;
        private Button buttonClose;
        private Label labelTitle;
        private ImageDropDownGallery galleryOccurrenceTemplate;

        internal LabelAssigner(DocumentForm owner, Popup popup)
        {
            // InitializeComponent has to run first, because it creates galleryOccurrenceTemplate;
            // the next lines would find that field null without it.
            InitializeComponent();
            this.popup = popup;
            this.owner = owner;
            galleryOccurrenceTemplate.DataSource = OccTemplateGallerySource;
            // Each item's tooltip is read from the UserValue property of its GalleryValue; nameof
            // keeps that property name checked at compile time.
            galleryOccurrenceTemplate.ItemTooltipTextPropertyName = nameof(GalleryValue<object>.UserValue);
        }

        /// <summary>
        /// Must be called before the close button is used, because closing reads session.
        /// </summary>
        public void ReloadAndShow(Session session, GraphicOccurrence Occ, List<OccurrenceTemplate> templatelist)
        {
            this.session = session;
            this.Occ = Occ;
            this.TemplateList = templatelist;
            PopulateSelectors();
            Focus();
        }

        void PopulateSelectors()
        {
        }

        /// <summary>
        /// Service occurrences are hidden before the popup closes and the window is refreshed. This
        /// way the refresh no longer draws them.
        /// </summary>
        private void buttonClose_Click(object sender, System.EventArgs e)
        {
            session.Depository.HideServiceOccurrences();
            SaveAndClose();
        }

        /// <summary>
        /// Nothing is saved here: it hides the popup and switch-updates the original EEG window for
        /// the session. The update is skipped when no such window exists.
        /// </summary>
        void SaveAndClose()
        {
            popup.Hide();
            var wnd = owner.GetOriginalEegWindow(session);
            wnd?.ComplexUpdate(PlotViewUpdateMode.Switch);
        }

        private void textBox_TextChanged(object sender, EventArgs e)
        {
        }

        private void galleryOccurrenceTemplate_ItemClick(object sender, GalleryItemClickEventArgs e)
        {
        }

        private void galleryOccurrenceTemplate_Click(object sender, EventArgs e)
        {
            Console.WriteLine("Cliked");
        }

        private void galleryOccurrenceTemplate_SelectedItemChanged(object sender, GallerySelectedItemChangedEventArgs e)
        {
            Console.WriteLine("sel Item changed");
        }

        /// <summary>
        /// components is never created in InitializeComponent, so only the base disposal does any
        /// work here.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The panel fills the 261x479 control. The gallery sits below the title label and is
        /// anchored on all four sides, so it stretches with the control, while the close button
        /// stays at the top-right corner. The gallery and its popup are set up between BeginInit
        /// and EndInit, so their settings are applied together.
        /// </summary>
        private void InitializeComponent()
        {
            this.panel = new Panel();
            this.galleryOccurrenceTemplate = new ImageDropDownGallery();
            this.labelTitle = new Label();
            this.buttonClose = new Button();
            this.panel.SuspendLayout();
            ((ISupportInitialize)(this.galleryOccurrenceTemplate)).BeginInit();
            ((ISupportInitialize)(this.galleryOccurrenceTemplate.Popup)).BeginInit();
            this.SuspendLayout();
            // 
            // panel
            // 
            this.panel.BorderStyle = PanelBorderStyle.Flat;
            this.panel.Controls.Add(this.galleryOccurrenceTemplate);
            this.panel.Controls.Add(this.labelTitle);
            this.panel.Controls.Add(this.buttonClose);
            this.panel.Dock = DockStyle.Fill;
            this.panel.Location = new Point(0, 0);
            this.panel.Name = "panel";
            this.panel.Size = new Size(261, 479);
            this.panel.TabIndex = 0;
            this.panel.TabStop = false;
            // 
            // galleryOccurrenceTemplate
            // 
            this.galleryOccurrenceTemplate.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.galleryOccurrenceTemplate.AutoEllipsis = true;
            this.galleryOccurrenceTemplate.AutoScrollMinSize = new Size(0, 0);
            this.galleryOccurrenceTemplate.DefaultPreferedSizeMode = true;
            this.galleryOccurrenceTemplate.DisableInactiveTextStyle = false;
            this.galleryOccurrenceTemplate.DrawHeaderFromSelected = false;
            this.galleryOccurrenceTemplate.DrawItemInfoInHeader = true;
            this.galleryOccurrenceTemplate.ExpandButtonVisible = false;
            this.galleryOccurrenceTemplate.Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(204)));
            this.galleryOccurrenceTemplate.HeaderImage = null;
            this.galleryOccurrenceTemplate.HeaderText = "";
            this.galleryOccurrenceTemplate.Id = "a9fce041-3780-42df-9ea9-ec711a373c22";
            this.galleryOccurrenceTemplate.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.galleryOccurrenceTemplate.InformativenessExcludedLevels.Add("Elegant.Ui.GalleryInformativenessLevel:DropDownSmallImage");
            this.galleryOccurrenceTemplate.InformativenessExcludedLevels.Add("Elegant.Ui.GalleryInformativenessLevel:DropDownLargeImage");
            this.galleryOccurrenceTemplate.InformativenessFixedLevel = "Elegant.Ui.GalleryInformativenessLevel:Expanded";
            this.galleryOccurrenceTemplate.InformativenessMaximumLevel = "Elegant.Ui.GalleryInformativenessLevel:DropDownSmallImage";
            this.galleryOccurrenceTemplate.InteractionMode = GalleryInteractionMode.Selection;
            this.galleryOccurrenceTemplate.ItemDrawMode = GalleryItemDrawMode.OwnerDraw;
            this.galleryOccurrenceTemplate.ItemHeight = 24;
            this.galleryOccurrenceTemplate.ItemWidth = 300;
            this.galleryOccurrenceTemplate.Location = new Point(10, 60);
            this.galleryOccurrenceTemplate.MaximumItemsInRowCount = 1;
            this.galleryOccurrenceTemplate.MaxInRibbonTextLength = 300;
            this.galleryOccurrenceTemplate.MinimumItemsInRowCount = 1;
            this.galleryOccurrenceTemplate.Name = "galleryOccurrenceTemplate";
            this.galleryOccurrenceTemplate.Popup.Font = new Font("Segoe UI", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(204)));
            this.galleryOccurrenceTemplate.Popup.KeepPopupsWithOffsetPlacementWithinPlacementArea = false;
            this.galleryOccurrenceTemplate.Popup.PlacementMode = PopupPlacementMode.Bottom;
            this.galleryOccurrenceTemplate.Popup.RedirectKeyboardInputToChild = false;
            this.galleryOccurrenceTemplate.Popup.Size = new Size(100, 100);
            this.galleryOccurrenceTemplate.PopupMaximumItemsInRowCount = 1;
            this.galleryOccurrenceTemplate.PopupMinimumItemsInRowCount = 1;
            this.galleryOccurrenceTemplate.PopupResizeMode = GalleryPopupResizeMode.None;
            this.galleryOccurrenceTemplate.ScaleBounds = false;
            this.galleryOccurrenceTemplate.ScaleItemsBounds = true;
            this.galleryOccurrenceTemplate.SelectedIsNullImage = null;
            this.galleryOccurrenceTemplate.SelectedIsNullText = null;
            this.galleryOccurrenceTemplate.Size = new Size(238, 404);
            this.galleryOccurrenceTemplate.TabIndex = 0;
            this.galleryOccurrenceTemplate.Text = "yyy";
            this.galleryOccurrenceTemplate.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.galleryOccurrenceTemplate.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.galleryOccurrenceTemplate.UseMnemonic = false;
            this.galleryOccurrenceTemplate.ItemClick += new EventHandler<GalleryItemClickEventArgs>(this.galleryOccurrenceTemplate_ItemClick);
            this.galleryOccurrenceTemplate.SelectedItemChanged += new EventHandler<GallerySelectedItemChangedEventArgs>(this.galleryOccurrenceTemplate_SelectedItemChanged);
            this.galleryOccurrenceTemplate.Click += new EventHandler(this.galleryOccurrenceTemplate_Click);
            // 
            // labelTitle
            // 
            this.labelTitle.Location = new Point(10, 36);
            this.labelTitle.Name = "labelTitle";
            this.labelTitle.Size = new Size(101, 13);
            this.labelTitle.TabIndex = 75;
            this.labelTitle.Text = "_select occ template:";
            // 
            // buttonClose
            // 
            this.buttonClose.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.buttonClose.FlatStyle = Elegant.Ui.FlatStyle.Flat;
            this.buttonClose.Id = "fa3f7706-74ff-4bcc-ac9a-257035118edc";
            this.buttonClose.Location = new Point(241, 1);
            this.buttonClose.Name = "buttonClose";
            this.buttonClose.Size = new Size(17, 17);
            this.buttonClose.SmallImages.Images.AddRange(new ControlImage[] {
                new ControlImage("Normal", Properties.Resources.ButtonClose_7)});
            this.buttonClose.TabIndex = 74;
            this.buttonClose.TabStop = false;
            this.buttonClose.Click += new EventHandler(this.buttonClose_Click);
            // 
            // LabelAssigner
            // 
            this.AutoScaleDimensions = new SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.Controls.Add(this.panel);
            this.Name = "LabelAssigner";
            this.Size = new Size(261, 479);
            this.panel.ResumeLayout(false);
            this.panel.PerformLayout();
            ((ISupportInitialize)(this.galleryOccurrenceTemplate.Popup)).EndInit();
            ((ISupportInitialize)(this.galleryOccurrenceTemplate)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
