namespace TaldaNor.Win
{
    partial class DatabasePropertiesDialog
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

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DatabasePropertiesDialog));
            this.layoutControl1 = new DevExpress.XtraLayout.LayoutControl();
            this.DatabaseCommentTextEdit = new DevExpress.XtraEditors.TextEdit();
            this.ChangeLocationButton = new DevExpress.XtraEditors.SimpleButton();
            this.DatabaseFolderTextEdit = new DevExpress.XtraEditors.TextEdit();
            this.openLocationButton = new DevExpress.XtraEditors.SimpleButton();
            this.DatabaseNameTextEdit = new DevExpress.XtraEditors.TextEdit();
            this.gridControl = new DevExpress.XtraGrid.GridControl();
            this.gridView = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.colPropName = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colPropValue = new DevExpress.XtraGrid.Columns.GridColumn();
            this.OkButton = new DevExpress.XtraEditors.SimpleButton();
            this.cancelButton = new DevExpress.XtraEditors.SimpleButton();
            this.layoutControlItem4 = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlGroup1 = new DevExpress.XtraLayout.LayoutControlGroup();
            this.emptySpaceItem1 = new DevExpress.XtraLayout.EmptySpaceItem();
            this.emptySpaceItem2 = new DevExpress.XtraLayout.EmptySpaceItem();
            this.simpleSeparator1 = new DevExpress.XtraLayout.SimpleSeparator();
            this.layoutControlItem1 = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItem2 = new DevExpress.XtraLayout.LayoutControlItem();
            this.emptySpaceItem4 = new DevExpress.XtraLayout.EmptySpaceItem();
            this.layoutControlItem3 = new DevExpress.XtraLayout.LayoutControlItem();
            this.emptySpaceItem3 = new DevExpress.XtraLayout.EmptySpaceItem();
            this.DatabaseNameLayoutItem = new DevExpress.XtraLayout.LayoutControlItem();
            this.DatabasePathLayoutItem = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItem7 = new DevExpress.XtraLayout.LayoutControlItem();
            this.DatabaseCommentLayoutItem = new DevExpress.XtraLayout.LayoutControlItem();
            this.emptySpaceItem5 = new DevExpress.XtraLayout.EmptySpaceItem();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControl1)).BeginInit();
            this.layoutControl1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.DatabaseCommentTextEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.DatabaseFolderTextEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.DatabaseNameTextEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridControl)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem4)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlGroup1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.simpleSeparator1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem4)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.DatabaseNameLayoutItem)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.DatabasePathLayoutItem)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem7)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.DatabaseCommentLayoutItem)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem5)).BeginInit();
            this.SuspendLayout();
            // 
            // layoutControl1
            // 
            this.layoutControl1.AllowCustomizationMenu = false;
            this.layoutControl1.Controls.Add(this.DatabaseCommentTextEdit);
            this.layoutControl1.Controls.Add(this.ChangeLocationButton);
            this.layoutControl1.Controls.Add(this.DatabaseFolderTextEdit);
            this.layoutControl1.Controls.Add(this.openLocationButton);
            this.layoutControl1.Controls.Add(this.DatabaseNameTextEdit);
            this.layoutControl1.Controls.Add(this.gridControl);
            this.layoutControl1.Controls.Add(this.OkButton);
            this.layoutControl1.Controls.Add(this.cancelButton);
            this.layoutControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.layoutControl1.HiddenItems.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.layoutControlItem4});
            this.layoutControl1.Location = new System.Drawing.Point(0, 0);
            this.layoutControl1.Name = "layoutControl1";
            this.layoutControl1.OptionsCustomizationForm.DesignTimeCustomizationFormPositionAndSize = new System.Drawing.Rectangle(652, 225, 597, 520);
            this.layoutControl1.Root = this.layoutControlGroup1;
            this.layoutControl1.Size = new System.Drawing.Size(590, 416);
            this.layoutControl1.TabIndex = 0;
            this.layoutControl1.Text = "layoutControl1";
            // 
            // DatabaseCommentTextEdit
            // 
            this.DatabaseCommentTextEdit.Location = new System.Drawing.Point(98, 36);
            this.DatabaseCommentTextEdit.Name = "DatabaseCommentTextEdit";
            this.DatabaseCommentTextEdit.Properties.MaxLength = 100;
            this.DatabaseCommentTextEdit.Size = new System.Drawing.Size(480, 20);
            this.DatabaseCommentTextEdit.StyleController = this.layoutControl1;
            this.DatabaseCommentTextEdit.TabIndex = 13;
            // 
            // ChangeLocationButton
            // 
            this.ChangeLocationButton.Location = new System.Drawing.Point(505, 60);
            this.ChangeLocationButton.Name = "ChangeLocationButton";
            this.ChangeLocationButton.Size = new System.Drawing.Size(73, 22);
            this.ChangeLocationButton.StyleController = this.layoutControl1;
            this.ChangeLocationButton.TabIndex = 12;
            this.ChangeLocationButton.Text = "_Изменить";
            this.ChangeLocationButton.Click += new System.EventHandler(this.ChangeFolderButton_Click);
            // 
            // DatabaseFolderTextEdit
            // 
            this.DatabaseFolderTextEdit.Location = new System.Drawing.Point(98, 60);
            this.DatabaseFolderTextEdit.Name = "DatabaseFolderTextEdit";
            this.DatabaseFolderTextEdit.Properties.ReadOnly = true;
            this.DatabaseFolderTextEdit.Size = new System.Drawing.Size(403, 20);
            this.DatabaseFolderTextEdit.StyleController = this.layoutControl1;
            this.DatabaseFolderTextEdit.TabIndex = 11;
            // 
            // openLocationButton
            // 
            this.openLocationButton.Location = new System.Drawing.Point(12, 382);
            this.openLocationButton.Name = "openLocationButton";
            this.openLocationButton.Size = new System.Drawing.Size(81, 22);
            this.openLocationButton.StyleController = this.layoutControl1;
            this.openLocationButton.TabIndex = 10;
            this.openLocationButton.Text = "_Location";
            this.openLocationButton.Visible = false;
            // 
            // DatabaseNameTextEdit
            // 
            this.DatabaseNameTextEdit.Location = new System.Drawing.Point(98, 12);
            this.DatabaseNameTextEdit.Name = "DatabaseNameTextEdit";
            this.DatabaseNameTextEdit.Properties.MaxLength = 100;
            this.DatabaseNameTextEdit.Size = new System.Drawing.Size(480, 20);
            this.DatabaseNameTextEdit.StyleController = this.layoutControl1;
            this.DatabaseNameTextEdit.TabIndex = 9;
            // 
            // gridControl
            // 
            this.gridControl.Location = new System.Drawing.Point(22, 96);
            this.gridControl.MainView = this.gridView;
            this.gridControl.Name = "gridControl";
            this.gridControl.Size = new System.Drawing.Size(556, 260);
            this.gridControl.TabIndex = 6;
            this.gridControl.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridView});
            // 
            // gridView
            // 
            this.gridView.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.colPropName,
            this.colPropValue});
            this.gridView.FocusRectStyle = DevExpress.XtraGrid.Views.Grid.DrawFocusRectStyle.CellFocus;
            this.gridView.GridControl = this.gridControl;
            this.gridView.Name = "gridView";
            this.gridView.OptionsBehavior.ReadOnly = true;
            this.gridView.OptionsView.ShowColumnHeaders = false;
            this.gridView.OptionsView.ShowGroupPanel = false;
            this.gridView.OptionsView.ShowIndicator = false;
            // 
            // colPropName
            // 
            this.colPropName.Caption = "_Name";
            this.colPropName.FieldName = "Name";
            this.colPropName.Name = "colPropName";
            this.colPropName.Visible = true;
            this.colPropName.VisibleIndex = 0;
            this.colPropName.Width = 150;
            // 
            // colPropValue
            // 
            this.colPropValue.Caption = "_Value";
            this.colPropValue.FieldName = "Value";
            this.colPropValue.Name = "colPropValue";
            this.colPropValue.Visible = true;
            this.colPropValue.VisibleIndex = 1;
            this.colPropValue.Width = 445;
            // 
            // OkButton
            // 
            this.OkButton.Location = new System.Drawing.Point(423, 382);
            this.OkButton.Name = "OkButton";
            this.OkButton.Size = new System.Drawing.Size(76, 22);
            this.OkButton.StyleController = this.layoutControl1;
            this.OkButton.TabIndex = 5;
            this.OkButton.Text = "_OK";
            this.OkButton.Click += new System.EventHandler(this.okButton_Click);
            // 
            // cancelButton
            // 
            this.cancelButton.Location = new System.Drawing.Point(503, 382);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(75, 22);
            this.cancelButton.StyleController = this.layoutControl1;
            this.cancelButton.TabIndex = 4;
            this.cancelButton.Text = "_Cancel";
            this.cancelButton.Click += new System.EventHandler(this.cancelButton_Click);
            // 
            // layoutControlItem4
            // 
            this.layoutControlItem4.Control = this.openLocationButton;
            this.layoutControlItem4.CustomizationFormText = "layoutControlItem4";
            this.layoutControlItem4.Location = new System.Drawing.Point(0, 370);
            this.layoutControlItem4.Name = "layoutControlItem4";
            this.layoutControlItem4.Size = new System.Drawing.Size(85, 26);
            this.layoutControlItem4.Text = "layoutControlItem4";
            this.layoutControlItem4.TextSize = new System.Drawing.Size(0, 0);
            this.layoutControlItem4.TextToControlDistance = 0;
            this.layoutControlItem4.TextVisible = false;
            // 
            // layoutControlGroup1
            // 
            this.layoutControlGroup1.CustomizationFormText = "Root";
            this.layoutControlGroup1.EnableIndentsWithoutBorders = DevExpress.Utils.DefaultBoolean.True;
            this.layoutControlGroup1.GroupBordersVisible = false;
            this.layoutControlGroup1.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.emptySpaceItem1,
            this.emptySpaceItem2,
            this.simpleSeparator1,
            this.layoutControlItem1,
            this.layoutControlItem2,
            this.emptySpaceItem4,
            this.layoutControlItem3,
            this.emptySpaceItem3,
            this.DatabaseNameLayoutItem,
            this.DatabasePathLayoutItem,
            this.layoutControlItem7,
            this.DatabaseCommentLayoutItem,
            this.emptySpaceItem5});
            this.layoutControlGroup1.Location = new System.Drawing.Point(0, 0);
            this.layoutControlGroup1.Name = "Root";
            this.layoutControlGroup1.Size = new System.Drawing.Size(590, 416);
            this.layoutControlGroup1.Text = "Root";
            this.layoutControlGroup1.TextVisible = false;
            // 
            // emptySpaceItem1
            // 
            this.emptySpaceItem1.AllowHotTrack = false;
            this.emptySpaceItem1.CustomizationFormText = "emptySpaceItem1";
            this.emptySpaceItem1.Location = new System.Drawing.Point(0, 348);
            this.emptySpaceItem1.MaxSize = new System.Drawing.Size(0, 10);
            this.emptySpaceItem1.MinSize = new System.Drawing.Size(10, 10);
            this.emptySpaceItem1.Name = "emptySpaceItem1";
            this.emptySpaceItem1.Size = new System.Drawing.Size(570, 10);
            this.emptySpaceItem1.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            this.emptySpaceItem1.Text = "emptySpaceItem1";
            this.emptySpaceItem1.TextSize = new System.Drawing.Size(0, 0);
            // 
            // emptySpaceItem2
            // 
            this.emptySpaceItem2.AllowHotTrack = false;
            this.emptySpaceItem2.CustomizationFormText = "emptySpaceItem2";
            this.emptySpaceItem2.Location = new System.Drawing.Point(0, 370);
            this.emptySpaceItem2.Name = "emptySpaceItem2";
            this.emptySpaceItem2.Size = new System.Drawing.Size(411, 26);
            this.emptySpaceItem2.Text = "emptySpaceItem2";
            this.emptySpaceItem2.TextSize = new System.Drawing.Size(0, 0);
            // 
            // simpleSeparator1
            // 
            this.simpleSeparator1.AllowHotTrack = false;
            this.simpleSeparator1.CustomizationFormText = "simpleSeparator1";
            this.simpleSeparator1.Location = new System.Drawing.Point(0, 358);
            this.simpleSeparator1.Name = "simpleSeparator1";
            this.simpleSeparator1.Size = new System.Drawing.Size(570, 2);
            this.simpleSeparator1.Text = "simpleSeparator1";
            // 
            // layoutControlItem1
            // 
            this.layoutControlItem1.Control = this.cancelButton;
            this.layoutControlItem1.CustomizationFormText = "layoutControlItem1";
            this.layoutControlItem1.Location = new System.Drawing.Point(491, 370);
            this.layoutControlItem1.Name = "layoutControlItem1";
            this.layoutControlItem1.Size = new System.Drawing.Size(79, 26);
            this.layoutControlItem1.Text = "layoutControlItem1";
            this.layoutControlItem1.TextSize = new System.Drawing.Size(0, 0);
            this.layoutControlItem1.TextToControlDistance = 0;
            this.layoutControlItem1.TextVisible = false;
            // 
            // layoutControlItem2
            // 
            this.layoutControlItem2.Control = this.OkButton;
            this.layoutControlItem2.CustomizationFormText = "layoutControlItem2";
            this.layoutControlItem2.Location = new System.Drawing.Point(411, 370);
            this.layoutControlItem2.Name = "layoutControlItem2";
            this.layoutControlItem2.Size = new System.Drawing.Size(80, 26);
            this.layoutControlItem2.Text = "layoutControlItem2";
            this.layoutControlItem2.TextSize = new System.Drawing.Size(0, 0);
            this.layoutControlItem2.TextToControlDistance = 0;
            this.layoutControlItem2.TextVisible = false;
            // 
            // emptySpaceItem4
            // 
            this.emptySpaceItem4.AllowHotTrack = false;
            this.emptySpaceItem4.CustomizationFormText = "emptySpaceItem4";
            this.emptySpaceItem4.Location = new System.Drawing.Point(0, 360);
            this.emptySpaceItem4.MaxSize = new System.Drawing.Size(0, 10);
            this.emptySpaceItem4.MinSize = new System.Drawing.Size(10, 10);
            this.emptySpaceItem4.Name = "emptySpaceItem4";
            this.emptySpaceItem4.Size = new System.Drawing.Size(570, 10);
            this.emptySpaceItem4.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            this.emptySpaceItem4.Text = "emptySpaceItem4";
            this.emptySpaceItem4.TextSize = new System.Drawing.Size(0, 0);
            // 
            // layoutControlItem3
            // 
            this.layoutControlItem3.Control = this.gridControl;
            this.layoutControlItem3.CustomizationFormText = "layoutControlItem3";
            this.layoutControlItem3.Location = new System.Drawing.Point(10, 84);
            this.layoutControlItem3.Name = "layoutControlItem3";
            this.layoutControlItem3.Size = new System.Drawing.Size(560, 264);
            this.layoutControlItem3.Text = "layoutControlItem3";
            this.layoutControlItem3.TextSize = new System.Drawing.Size(0, 0);
            this.layoutControlItem3.TextToControlDistance = 0;
            this.layoutControlItem3.TextVisible = false;
            // 
            // emptySpaceItem3
            // 
            this.emptySpaceItem3.AllowHotTrack = false;
            this.emptySpaceItem3.CustomizationFormText = "emptySpaceItem3";
            this.emptySpaceItem3.Location = new System.Drawing.Point(0, 74);
            this.emptySpaceItem3.Name = "emptySpaceItem3";
            this.emptySpaceItem3.Size = new System.Drawing.Size(570, 10);
            this.emptySpaceItem3.Text = "emptySpaceItem3";
            this.emptySpaceItem3.TextSize = new System.Drawing.Size(0, 0);
            // 
            // DatabaseNameLayoutItem
            // 
            this.DatabaseNameLayoutItem.Control = this.DatabaseNameTextEdit;
            this.DatabaseNameLayoutItem.CustomizationFormText = "_DatabaseName:";
            this.DatabaseNameLayoutItem.Location = new System.Drawing.Point(0, 0);
            this.DatabaseNameLayoutItem.Name = "DatabaseNameLayoutItem";
            this.DatabaseNameLayoutItem.Size = new System.Drawing.Size(570, 24);
            this.DatabaseNameLayoutItem.Text = "_Название:";
            this.DatabaseNameLayoutItem.TextSize = new System.Drawing.Size(83, 13);
            // 
            // DatabasePathLayoutItem
            // 
            this.DatabasePathLayoutItem.Control = this.DatabaseFolderTextEdit;
            this.DatabasePathLayoutItem.CustomizationFormText = "_DatabaseFolder:";
            this.DatabasePathLayoutItem.Location = new System.Drawing.Point(0, 48);
            this.DatabasePathLayoutItem.Name = "DatabasePathLayoutItem";
            this.DatabasePathLayoutItem.Size = new System.Drawing.Size(493, 26);
            this.DatabasePathLayoutItem.Text = "_Расположение:";
            this.DatabasePathLayoutItem.TextSize = new System.Drawing.Size(83, 13);
            // 
            // layoutControlItem7
            // 
            this.layoutControlItem7.Control = this.ChangeLocationButton;
            this.layoutControlItem7.CustomizationFormText = "layoutControlItem7";
            this.layoutControlItem7.Location = new System.Drawing.Point(493, 48);
            this.layoutControlItem7.Name = "layoutControlItem7";
            this.layoutControlItem7.Size = new System.Drawing.Size(77, 26);
            this.layoutControlItem7.Text = "layoutControlItem7";
            this.layoutControlItem7.TextSize = new System.Drawing.Size(0, 0);
            this.layoutControlItem7.TextToControlDistance = 0;
            this.layoutControlItem7.TextVisible = false;
            // 
            // DatabaseCommentLayoutItem
            // 
            this.DatabaseCommentLayoutItem.Control = this.DatabaseCommentTextEdit;
            this.DatabaseCommentLayoutItem.CustomizationFormText = "_Comment:";
            this.DatabaseCommentLayoutItem.Location = new System.Drawing.Point(0, 24);
            this.DatabaseCommentLayoutItem.Name = "DatabaseCommentLayoutItem";
            this.DatabaseCommentLayoutItem.Size = new System.Drawing.Size(570, 24);
            this.DatabaseCommentLayoutItem.Text = "_Комментарий:";
            this.DatabaseCommentLayoutItem.TextSize = new System.Drawing.Size(83, 13);
            // 
            // emptySpaceItem5
            // 
            this.emptySpaceItem5.AllowHotTrack = false;
            this.emptySpaceItem5.CustomizationFormText = "emptySpaceItem5";
            this.emptySpaceItem5.Location = new System.Drawing.Point(0, 84);
            this.emptySpaceItem5.Name = "emptySpaceItem5";
            this.emptySpaceItem5.Size = new System.Drawing.Size(10, 264);
            this.emptySpaceItem5.Text = "emptySpaceItem5";
            this.emptySpaceItem5.TextSize = new System.Drawing.Size(0, 0);
            // 
            // DatabasePropertiesDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(590, 416);
            this.Controls.Add(this.layoutControl1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DatabasePropertiesDialog";
            this.Text = "_Свойства подключения";
            ((System.ComponentModel.ISupportInitialize)(this.layoutControl1)).EndInit();
            this.layoutControl1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.DatabaseCommentTextEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.DatabaseFolderTextEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.DatabaseNameTextEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridControl)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem4)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlGroup1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.simpleSeparator1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem4)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.DatabaseNameLayoutItem)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.DatabasePathLayoutItem)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem7)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.DatabaseCommentLayoutItem)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem5)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private DevExpress.XtraLayout.LayoutControl layoutControl1;
        private DevExpress.XtraEditors.SimpleButton OkButton;
        private DevExpress.XtraEditors.SimpleButton cancelButton;
        private DevExpress.XtraLayout.LayoutControlGroup layoutControlGroup1;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem2;
        private DevExpress.XtraLayout.SimpleSeparator simpleSeparator1;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem1;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem2;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem4;
        private DevExpress.XtraGrid.GridControl gridControl;
        private DevExpress.XtraGrid.Views.Grid.GridView gridView;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem1;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem3;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem3;
        private DevExpress.XtraGrid.Columns.GridColumn colPropName;
        private DevExpress.XtraGrid.Columns.GridColumn colPropValue;
        private DevExpress.XtraEditors.TextEdit DatabaseNameTextEdit;
        private DevExpress.XtraLayout.LayoutControlItem DatabaseNameLayoutItem;
        private DevExpress.XtraEditors.SimpleButton openLocationButton;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem4;
        private DevExpress.XtraEditors.SimpleButton ChangeLocationButton;
        private DevExpress.XtraEditors.TextEdit DatabaseFolderTextEdit;
        private DevExpress.XtraLayout.LayoutControlItem DatabasePathLayoutItem;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem7;
        private DevExpress.XtraEditors.TextEdit DatabaseCommentTextEdit;
        private DevExpress.XtraLayout.LayoutControlItem DatabaseCommentLayoutItem;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem5;
    }
}
