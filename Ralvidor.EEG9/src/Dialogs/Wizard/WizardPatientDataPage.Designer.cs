namespace Ralvidor.EEG9.Dialogs.Wizard
{
    partial class WizardPatientDataPage
    {
        /// <summary>
        /// Обязательная переменная конструктора.
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Освободить все используемые ресурсы.
        /// </summary>
        /// <param name="disposing">истинно, если управляемый ресурс должен быть удален; иначе ложно.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Код, автоматически созданный конструктором компонентов

        /// <summary>
        /// Обязательный метод для поддержки конструктора - не изменяйте
        /// содержимое данного метода при помощи редактора кода.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WizardPatientDataPage));
            this.panelNoData = new Elegant.Ui.Panel();
            this.labelNoData = new Elegant.Ui.Label();
            this.tableLayoutMain = new System.Windows.Forms.TableLayoutPanel();
            this.labelPatDataPageCaption = new Elegant.Ui.Label();
            this.separatorPatDataBrief = new Elegant.Ui.Separator();
            this.separatorPatDataDetailed = new Elegant.Ui.Separator();
            this.flowLayoutPanelBrief = new System.Windows.Forms.FlowLayoutPanel();
            this.labelPatDataBrief = new Elegant.Ui.Label();
            this.checkBoxShowService = new Elegant.Ui.CheckBox();
            this.panelNoData.SuspendLayout();
            this.tableLayoutMain.SuspendLayout();
            this.flowLayoutPanelBrief.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelNoData
            // 
            this.panelNoData.BackColor = System.Drawing.SystemColors.Window;
            this.panelNoData.Controls.Add(this.labelNoData);
            this.panelNoData.Location = new System.Drawing.Point(309, 681);
            this.panelNoData.Margin = new System.Windows.Forms.Padding(33, 0, 16, 8);
            this.panelNoData.Name = "panelNoData";
            this.panelNoData.Size = new System.Drawing.Size(265, 91);
            this.panelNoData.TabIndex = 47;
            this.panelNoData.Text = "panel1";
            this.panelNoData.UseVisualThemeForBackground = false;
            this.panelNoData.UseVisualThemeForForeground = false;
            // 
            // labelNoData
            // 
            this.labelNoData.Dock = System.Windows.Forms.DockStyle.Top;
            this.labelNoData.Location = new System.Drawing.Point(0, 0);
            this.labelNoData.Name = "labelNoData";
            this.labelNoData.Padding = new System.Windows.Forms.Padding(33, 32, 0, 0);
            this.labelNoData.Size = new System.Drawing.Size(265, 47);
            this.labelNoData.TabIndex = 0;
            this.labelNoData.Text = "_no data";
            // 
            // tableLayoutMain
            // 
            this.tableLayoutMain.BackColor = System.Drawing.Color.Fuchsia;
            this.tableLayoutMain.ColumnCount = 2;
            this.tableLayoutMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 222F));
            this.tableLayoutMain.Controls.Add(this.labelPatDataPageCaption, 0, 0);
            this.tableLayoutMain.Controls.Add(this.separatorPatDataBrief, 0, 1);
            this.tableLayoutMain.Controls.Add(this.separatorPatDataDetailed, 0, 3);
            this.tableLayoutMain.Controls.Add(this.flowLayoutPanelBrief, 0, 2);
            this.tableLayoutMain.Controls.Add(this.checkBoxShowService, 0, 6);
            this.tableLayoutMain.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.tableLayoutMain.Location = new System.Drawing.Point(36, 18);
            this.tableLayoutMain.Margin = new System.Windows.Forms.Padding(0);
            this.tableLayoutMain.Name = "tableLayoutMain";
            this.tableLayoutMain.RowCount = 8;
            this.tableLayoutMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.AutoSize));
            this.tableLayoutMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.AutoSize));
            this.tableLayoutMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.AutoSize));
            this.tableLayoutMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.AutoSize));
            this.tableLayoutMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 220F));
            this.tableLayoutMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.AutoSize));
            this.tableLayoutMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 13F));
            this.tableLayoutMain.Size = new System.Drawing.Size(777, 618);
            this.tableLayoutMain.TabIndex = 45;
            // 
            // labelPatDataPageCaption
            // 
            this.labelPatDataPageCaption.AutoSize = false;
            this.labelPatDataPageCaption.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("labelPatDataPageCaption.BackgroundImage")));
            this.labelPatDataPageCaption.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.tableLayoutMain.SetColumnSpan(this.labelPatDataPageCaption, 2);
            this.labelPatDataPageCaption.Dock = System.Windows.Forms.DockStyle.Top;
            this.labelPatDataPageCaption.Font = new System.Drawing.Font("Segoe UI", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.labelPatDataPageCaption.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(51)))), ((int)(((byte)(153)))));
            this.labelPatDataPageCaption.ImageToTextSpace = 11;
            this.labelPatDataPageCaption.Location = new System.Drawing.Point(0, 0);
            this.labelPatDataPageCaption.Margin = new System.Windows.Forms.Padding(0, 0, 0, 7);
            this.labelPatDataPageCaption.Name = "labelPatDataPageCaption";
            this.labelPatDataPageCaption.Padding = new System.Windows.Forms.Padding(29, 6, 0, 6);
            this.labelPatDataPageCaption.Size = new System.Drawing.Size(777, 42);
            this.labelPatDataPageCaption.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::Ralvidor.EEG9.Properties.Resources.CaseInfo_PatData_32)});
            this.labelPatDataPageCaption.TabIndex = 1;
            this.labelPatDataPageCaption.Text = "_Pat Data Page";
            this.labelPatDataPageCaption.TextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            this.labelPatDataPageCaption.UseVisualThemeForForeground = false;
            // 
            // separatorPatDataBrief
            // 
            this.separatorPatDataBrief.AutoSize = false;
            this.tableLayoutMain.SetColumnSpan(this.separatorPatDataBrief, 2);
            this.separatorPatDataBrief.Dock = System.Windows.Forms.DockStyle.Top;
            this.separatorPatDataBrief.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.separatorPatDataBrief.Id = "fe59c3de-60fd-4087-9da2-18f515c96afd";
            this.separatorPatDataBrief.Location = new System.Drawing.Point(14, 49);
            this.separatorPatDataBrief.Margin = new System.Windows.Forms.Padding(14, 0, 14, 7);
            this.separatorPatDataBrief.Name = "separatorPatDataBrief";
            this.separatorPatDataBrief.Orientation = Elegant.Ui.SeparatorOrientation.Horizontal;
            this.separatorPatDataBrief.Padding = new System.Windows.Forms.Padding(5, 0, 0, 0);
            this.separatorPatDataBrief.Size = new System.Drawing.Size(749, 22);
            this.separatorPatDataBrief.TabIndex = 3;
            this.separatorPatDataBrief.Text = "_Pat Data List Brief";
            // 
            // separatorPatDataDetailed
            // 
            this.separatorPatDataDetailed.AutoSize = false;
            this.tableLayoutMain.SetColumnSpan(this.separatorPatDataDetailed, 2);
            this.separatorPatDataDetailed.Dock = System.Windows.Forms.DockStyle.Top;
            this.separatorPatDataDetailed.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.separatorPatDataDetailed.Id = "70bf4e3b-f1b2-49d7-bad5-8f2f92ae4e85";
            this.separatorPatDataDetailed.Location = new System.Drawing.Point(14, 107);
            this.separatorPatDataDetailed.Margin = new System.Windows.Forms.Padding(14, 0, 14, 7);
            this.separatorPatDataDetailed.Name = "separatorPatDataDetailed";
            this.separatorPatDataDetailed.Padding = new System.Windows.Forms.Padding(5, 0, 0, 0);
            this.separatorPatDataDetailed.Size = new System.Drawing.Size(749, 22);
            this.separatorPatDataDetailed.TabIndex = 5;
            this.separatorPatDataDetailed.Text = "_Pat Data List Detailed";
            // 
            // flowLayoutPanelBrief
            // 
            this.flowLayoutPanelBrief.AutoSize = true;
            this.flowLayoutPanelBrief.BackColor = System.Drawing.Color.Transparent;
            this.tableLayoutMain.SetColumnSpan(this.flowLayoutPanelBrief, 2);
            this.flowLayoutPanelBrief.Controls.Add(this.labelPatDataBrief);
            this.flowLayoutPanelBrief.Dock = System.Windows.Forms.DockStyle.Fill;
            this.flowLayoutPanelBrief.Location = new System.Drawing.Point(28, 78);
            this.flowLayoutPanelBrief.Margin = new System.Windows.Forms.Padding(28, 0, 14, 14);
            this.flowLayoutPanelBrief.Name = "flowLayoutPanelBrief";
            this.flowLayoutPanelBrief.Size = new System.Drawing.Size(735, 15);
            this.flowLayoutPanelBrief.TabIndex = 6;
            // 
            // labelPatDataBrief
            // 
            this.labelPatDataBrief.Dock = System.Windows.Forms.DockStyle.Top;
            this.labelPatDataBrief.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.labelPatDataBrief.Location = new System.Drawing.Point(0, 0);
            this.labelPatDataBrief.Name = "labelPatDataBrief";
            this.labelPatDataBrief.Size = new System.Drawing.Size(54, 15);
            this.labelPatDataBrief.TabIndex = 0;
            this.labelPatDataBrief.Text = "labelBrief";
            // 
            // checkBoxShowService
            // 
            this.tableLayoutMain.SetColumnSpan(this.checkBoxShowService, 2);
            this.checkBoxShowService.Dock = System.Windows.Forms.DockStyle.Top;
            this.checkBoxShowService.Id = "e86c5b8f-eaa3-4f47-8d7e-0c19e89e97a6";
            this.checkBoxShowService.Location = new System.Drawing.Point(28, 566);
            this.checkBoxShowService.Margin = new System.Windows.Forms.Padding(28, 0, 24, 7);
            this.checkBoxShowService.Name = "checkBoxShowService";
            this.checkBoxShowService.Size = new System.Drawing.Size(725, 32);
            this.checkBoxShowService.TabIndex = 4;
            this.checkBoxShowService.Text = "_Show service fields";
            this.checkBoxShowService.Click += new System.EventHandler(this.checkBoxShowService_Click);
            // 
            // WizardPatientDataPage
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.Blue;
            this.Controls.Add(this.panelNoData);
            this.Controls.Add(this.tableLayoutMain);
            this.Margin = new System.Windows.Forms.Padding(0);
            this.Name = "WizardPatientDataPage";
            this.Size = new System.Drawing.Size(898, 809);
            this.panelNoData.ResumeLayout(false);
            this.panelNoData.PerformLayout();
            this.tableLayoutMain.ResumeLayout(false);
            this.tableLayoutMain.PerformLayout();
            this.flowLayoutPanelBrief.ResumeLayout(false);
            this.flowLayoutPanelBrief.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        #region Поля

        // ИМЕНА КОЛОНОК

        private const string NAME_COL = "NameColumn";
        private const string CODE_COL = "CodeColumn";
        private const string VALUE_COL = "ValueColumn";

        // ГЛАВНАЯ ТАБЛИЦА СТРАНИЦЫ

        private System.Windows.Forms.TableLayoutPanel tableLayoutMain;

        // 1 - ЗАГОЛОВОК СТРАНИЦЫ

        private Elegant.Ui.Label labelPatDataPageCaption;

        // 2 - КРАТКИЕ ДАННЫЕ О ПАЦИЕНТЕ

        private Elegant.Ui.Separator separatorPatDataBrief;

        // 3 - ПОДРОБНЫЕ ДАННЫЕ О ПАЦИЕНТЕ

        private Elegant.Ui.Separator separatorPatDataDetailed;

        // 3.1 - Таблица данных о пациенте

        private System.Windows.Forms.DataGridView dataGridPatData;
        private System.Windows.Forms.DataGridViewColumn CodeColumn;

        #endregion

        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanelBrief;
        private Elegant.Ui.Label labelPatDataBrief;

        private Elegant.Ui.CheckBox checkBoxShowService;

        private Elegant.Ui.Panel panelNoData;
        private Elegant.Ui.Label labelNoData;
    }
}
