using Ralvidor.EEG9.Properties;
namespace Ralvidor.EEG9.Dialogs.PlayList
{
    partial class PlayListEditorControl
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.flowLayoutPanelGalleryButtons = new System.Windows.Forms.FlowLayoutPanel();
            this.tableLayoutPanelMain = new System.Windows.Forms.TableLayoutPanel();
            this.dgvPlaylist = new System.Windows.Forms.DataGridView();
            this.buttonAdd = new Elegant.Ui.Button();
            this.buttonAddFolder = new Elegant.Ui.Button();
            this.buttonClone = new Elegant.Ui.Button();
            this.buttonUp = new Elegant.Ui.Button();
            this.buttonDown = new Elegant.Ui.Button();
            this.buttonShuffle = new Elegant.Ui.Button();
            this.buttonDelete = new Elegant.Ui.Button();
            this.buttonDeleteAll = new Elegant.Ui.Button();
            this.flowLayoutPanelGalleryButtons.SuspendLayout();
            this.tableLayoutPanelMain.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvPlaylist)).BeginInit();
            this.SuspendLayout();
            // 
            // flowLayoutPanelGalleryButtons
            // 
            this.flowLayoutPanelGalleryButtons.AutoSize = true;
            this.flowLayoutPanelGalleryButtons.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.flowLayoutPanelGalleryButtons.BackColor = System.Drawing.Color.Transparent;
            this.flowLayoutPanelGalleryButtons.Controls.Add(this.buttonAdd);
            this.flowLayoutPanelGalleryButtons.Controls.Add(this.buttonAddFolder);
            this.flowLayoutPanelGalleryButtons.Controls.Add(this.buttonClone);
            this.flowLayoutPanelGalleryButtons.Controls.Add(this.buttonUp);
            this.flowLayoutPanelGalleryButtons.Controls.Add(this.buttonDown);
            this.flowLayoutPanelGalleryButtons.Controls.Add(this.buttonShuffle);
            this.flowLayoutPanelGalleryButtons.Controls.Add(this.buttonDelete);
            this.flowLayoutPanelGalleryButtons.Controls.Add(this.buttonDeleteAll);
            this.flowLayoutPanelGalleryButtons.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.flowLayoutPanelGalleryButtons.Location = new System.Drawing.Point(329, 11);
            this.flowLayoutPanelGalleryButtons.Margin = new System.Windows.Forms.Padding(5, 11, 0, 0);
            this.flowLayoutPanelGalleryButtons.Name = "flowLayoutPanelGalleryButtons";
            this.tableLayoutPanelMain.SetRowSpan(this.flowLayoutPanelGalleryButtons, 2);
            this.flowLayoutPanelGalleryButtons.Size = new System.Drawing.Size(28, 263);
            this.flowLayoutPanelGalleryButtons.TabIndex = 2;
            // 
            // tableLayoutPanelMain
            // 
            this.tableLayoutPanelMain.AutoSize = true;
            this.tableLayoutPanelMain.BackColor = System.Drawing.Color.Transparent;
            this.tableLayoutPanelMain.ColumnCount = 2;
            this.tableLayoutPanelMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanelMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanelMain.Controls.Add(this.flowLayoutPanelGalleryButtons, 1, 0);
            this.tableLayoutPanelMain.Controls.Add(this.dgvPlaylist, 0, 0);
            this.tableLayoutPanelMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanelMain.GrowStyle = System.Windows.Forms.TableLayoutPanelGrowStyle.FixedSize;
            this.tableLayoutPanelMain.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanelMain.Margin = new System.Windows.Forms.Padding(0);
            this.tableLayoutPanelMain.Name = "tableLayoutPanelMain";
            this.tableLayoutPanelMain.RowCount = 2;
            this.tableLayoutPanelMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanelMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 2F));
            this.tableLayoutPanelMain.Size = new System.Drawing.Size(357, 311);
            this.tableLayoutPanelMain.TabIndex = 3;
            // 
            // dgvPlaylist
            // 
            this.dgvPlaylist.AllowUserToAddRows = false;
            this.dgvPlaylist.AllowUserToDeleteRows = false;
            this.dgvPlaylist.AllowUserToResizeColumns = false;
            this.dgvPlaylist.AllowUserToResizeRows = false;
            this.dgvPlaylist.AutoSizeRowsMode = System.Windows.Forms.DataGridViewAutoSizeRowsMode.DisplayedCells;
            this.dgvPlaylist.BackgroundColor = System.Drawing.Color.White;
            this.dgvPlaylist.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.dgvPlaylist.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.None;
            this.dgvPlaylist.ColumnHeadersHeight = 25;
            this.dgvPlaylist.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.dgvPlaylist.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgvPlaylist.EditMode = System.Windows.Forms.DataGridViewEditMode.EditProgrammatically;
            this.dgvPlaylist.GridColor = System.Drawing.Color.LightGray;
            this.dgvPlaylist.Location = new System.Drawing.Point(0, 0);
            this.dgvPlaylist.Margin = new System.Windows.Forms.Padding(0);
            this.dgvPlaylist.Name = "dgvPlaylist";
            this.dgvPlaylist.RowHeadersVisible = false;
            this.dgvPlaylist.RowHeadersWidth = 56;
            this.dgvPlaylist.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            this.dgvPlaylist.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.dgvPlaylist.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgvPlaylist.Size = new System.Drawing.Size(324, 309);
            this.dgvPlaylist.TabIndex = 47;
            // 
            // buttonAdd
            // 
            this.buttonAdd.Id = "d9a648dc-1b9b-4910-a286-bc16ed7bdc6b";
            this.buttonAdd.Location = new System.Drawing.Point(0, 0);
            this.buttonAdd.Name = "buttonAdd";
            this.buttonAdd.Size = new System.Drawing.Size(28, 28);
            this.buttonAdd.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::Ralvidor.EEG9.Properties.Resources.LibraryItemAdd_16)});
            this.buttonAdd.TabIndex = 0;
            this.buttonAdd.Click += new System.EventHandler(this.buttonAdd_Click);
            // 
            // buttonAddFolder
            // 
            this.buttonAddFolder.Id = "05c64119-7fcb-4c11-b880-4e218388e45e";
            this.buttonAddFolder.Location = new System.Drawing.Point(0, 35);
            this.buttonAddFolder.Margin = new System.Windows.Forms.Padding(0, 7, 0, 0);
            this.buttonAddFolder.Name = "buttonAddFolder";
            this.buttonAddFolder.Size = new System.Drawing.Size(28, 28);
            this.buttonAddFolder.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::Ralvidor.EEG9.Properties.Resources.LibraryItemExport_16)});
            this.buttonAddFolder.TabIndex = 1;
            this.buttonAddFolder.Click += new System.EventHandler(this.buttonAddFolder_Click);
            // 
            // buttonClone
            // 
            this.buttonClone.Id = "39eb3c28-037f-435c-82ed-921517f50933";
            this.buttonClone.Location = new System.Drawing.Point(2, 70);
            this.buttonClone.Margin = new System.Windows.Forms.Padding(2, 7, 0, 0);
            this.buttonClone.Name = "buttonClone";
            this.buttonClone.Size = new System.Drawing.Size(24, 24);
            this.buttonClone.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::Ralvidor.EEG9.Properties.Resources.LibraryItemCopy_16)});
            this.buttonClone.TabIndex = 1;
            this.buttonClone.Click += new System.EventHandler(this.buttonClone_Click);
            // 
            // buttonUp
            // 
            this.buttonUp.Id = "9144253d-0999-4ea6-b305-7c37258fb754";
            this.buttonUp.Location = new System.Drawing.Point(2, 108);
            this.buttonUp.Margin = new System.Windows.Forms.Padding(2, 14, 0, 0);
            this.buttonUp.Name = "buttonUp";
            this.buttonUp.Size = new System.Drawing.Size(24, 24);
            this.buttonUp.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::Ralvidor.EEG9.Properties.Resources.LibraryItemUp_16)});
            this.buttonUp.TabIndex = 2;
            this.buttonUp.Click += new System.EventHandler(this.buttonUp_Click);
            // 
            // buttonDown
            // 
            this.buttonDown.Id = "8334a782-12ae-44a7-b89e-345d582a239f";
            this.buttonDown.Location = new System.Drawing.Point(2, 139);
            this.buttonDown.Margin = new System.Windows.Forms.Padding(2, 7, 0, 0);
            this.buttonDown.Name = "buttonDown";
            this.buttonDown.Size = new System.Drawing.Size(24, 24);
            this.buttonDown.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::Ralvidor.EEG9.Properties.Resources.LibraryItemDown_16)});
            this.buttonDown.TabIndex = 3;
            this.buttonDown.Click += new System.EventHandler(this.buttonDown_Click);
            // 
            // buttonShuffle
            // 
            this.buttonShuffle.Id = "ea0d95fd-dd1b-4bc0-8af8-7976407731b1";
            this.buttonShuffle.Location = new System.Drawing.Point(2, 170);
            this.buttonShuffle.Margin = new System.Windows.Forms.Padding(2, 7, 0, 0);
            this.buttonShuffle.Name = "buttonShuffle";
            this.buttonShuffle.Size = new System.Drawing.Size(24, 24);
            this.buttonShuffle.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::Ralvidor.EEG9.Properties.Resources.LibraryItem_Shuffle_16)});
            this.buttonShuffle.TabIndex = 6;
            this.buttonShuffle.Click += new System.EventHandler(this.buttonShuffle_Click);
            // 
            // buttonDelete
            // 
            this.buttonDelete.Id = "cd673f86-fd18-4242-ba81-9f020fe5d6ad";
            this.buttonDelete.Location = new System.Drawing.Point(2, 208);
            this.buttonDelete.Margin = new System.Windows.Forms.Padding(2, 14, 0, 0);
            this.buttonDelete.Name = "buttonDelete";
            this.buttonDelete.Size = new System.Drawing.Size(24, 24);
            this.buttonDelete.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::Ralvidor.EEG9.Properties.Resources.LibraryItemDelete_16)});
            this.buttonDelete.TabIndex = 4;
            this.buttonDelete.Click += new System.EventHandler(this.buttonDelete_Click);
            // 
            // buttonDeleteAll
            // 
            this.buttonDeleteAll.Id = "48f27b93-5f5d-4de2-b3fe-03e3e3b88ea8";
            this.buttonDeleteAll.Location = new System.Drawing.Point(2, 239);
            this.buttonDeleteAll.Margin = new System.Windows.Forms.Padding(2, 7, 0, 0);
            this.buttonDeleteAll.Name = "buttonDeleteAll";
            this.buttonDeleteAll.Size = new System.Drawing.Size(24, 24);
            this.buttonDeleteAll.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::Ralvidor.EEG9.Properties.Resources.LibraryItem_DeleteAll_16)});
            this.buttonDeleteAll.TabIndex = 5;
            this.buttonDeleteAll.Click += new System.EventHandler(this.buttonDeleteAll_Click);
            // 
            // PlayListEditorControl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.tableLayoutPanelMain);
            this.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.Margin = new System.Windows.Forms.Padding(0);
            this.Name = "PlayListControlEx";
            this.Size = new System.Drawing.Size(357, 311);
            this.flowLayoutPanelGalleryButtons.ResumeLayout(false);
            this.tableLayoutPanelMain.ResumeLayout(false);
            this.tableLayoutPanelMain.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvPlaylist)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanelGalleryButtons;
        private Elegant.Ui.Button buttonAdd;
        private Elegant.Ui.Button buttonAddFolder;
        private Elegant.Ui.Button buttonUp;
        private Elegant.Ui.Button buttonDown;
        private Elegant.Ui.Button buttonDelete;
        private Elegant.Ui.Button buttonDeleteAll;
        private Elegant.Ui.Button buttonClone;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanelMain;
        private System.Windows.Forms.DataGridView dgvPlaylist;
        private Elegant.Ui.Button buttonShuffle;
    }
}
