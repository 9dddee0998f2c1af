using Ralvidor.EEG9;
using Ralvidor.Win32API;

using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;

using Elegant.Ui;
using Ralvidor.EEG9.Properties;

namespace Ralvidor.EEG9.Dialogs
{
    //*******************************************************************
    internal partial class PulseOxyForm : DockableForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private Elegant.Ui.Label labelPulse;
        private Elegant.Ui.Label labelSaturation;
        private Elegant.Ui.Label labelSaturationBanner;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanelMain;
        private Elegant.Ui.Separator separatorPulseTitle;
        private Elegant.Ui.Separator separatorSatTitle;
        private Elegant.Ui.Label labelPulseBanner;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
        private Elegant.Ui.Label labelSaturationUnits;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel2;
        private Elegant.Ui.Label labelPulseUnits;
        private Elegant.Ui.Panel panelSat;
        private Elegant.Ui.Panel panelPulse;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.tableLayoutPanelMain = new System.Windows.Forms.TableLayoutPanel();
            this.separatorSatTitle = new Elegant.Ui.Separator();
            this.separatorPulseTitle = new Elegant.Ui.Separator();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.labelSaturation = new Elegant.Ui.Label();
            this.labelSaturationUnits = new Elegant.Ui.Label();
            this.flowLayoutPanel2 = new System.Windows.Forms.FlowLayoutPanel();
            this.labelPulse = new Elegant.Ui.Label();
            this.labelPulseUnits = new Elegant.Ui.Label();
            this.panelSat = new Elegant.Ui.Panel();
            this.labelSaturationBanner = new Elegant.Ui.Label();
            this.panelPulse = new Elegant.Ui.Panel();
            this.labelPulseBanner = new Elegant.Ui.Label();
            this.tableLayoutPanelMain.SuspendLayout();
            this.flowLayoutPanel1.SuspendLayout();
            this.flowLayoutPanel2.SuspendLayout();
            this.panelSat.SuspendLayout();
            this.panelPulse.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanelMain
            // 
            this.tableLayoutPanelMain.ColumnCount = 1;
            this.tableLayoutPanelMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanelMain.Controls.Add(this.separatorSatTitle, 0, 3);
            this.tableLayoutPanelMain.Controls.Add(this.separatorPulseTitle, 0, 0);
            this.tableLayoutPanelMain.Controls.Add(this.flowLayoutPanel1, 0, 4);
            this.tableLayoutPanelMain.Controls.Add(this.flowLayoutPanel2, 0, 1);
            this.tableLayoutPanelMain.Controls.Add(this.panelSat, 0, 5);
            this.tableLayoutPanelMain.Controls.Add(this.panelPulse, 0, 2);
            this.tableLayoutPanelMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanelMain.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanelMain.Name = "tableLayoutPanelMain";
            this.tableLayoutPanelMain.RowCount = 7;
            this.tableLayoutPanelMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanelMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanelMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanelMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanelMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanelMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanelMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanelMain.Size = new System.Drawing.Size(311, 678);
            this.tableLayoutPanelMain.TabIndex = 3;
            // 
            // separatorSatTitle
            // 
            this.separatorSatTitle.AutoSize = false;
            this.separatorSatTitle.Dock = System.Windows.Forms.DockStyle.Top;
            this.separatorSatTitle.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.separatorSatTitle.Id = "8dc448b5-f111-4ce8-aea1-e416e9833fa1";
            this.separatorSatTitle.Location = new System.Drawing.Point(0, 138);
            this.separatorSatTitle.Margin = new System.Windows.Forms.Padding(0, 0, 0, 11);
            this.separatorSatTitle.Name = "separatorSatTitle";
            this.separatorSatTitle.Padding = new System.Windows.Forms.Padding(5, 0, 0, 0);
            this.separatorSatTitle.Size = new System.Drawing.Size(311, 22);
            this.separatorSatTitle.TabIndex = 57;
            this.separatorSatTitle.Text = "_SATURATION";
            // 
            // separatorPulseTitle
            // 
            this.separatorPulseTitle.AutoSize = false;
            this.separatorPulseTitle.Dock = System.Windows.Forms.DockStyle.Top;
            this.separatorPulseTitle.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.separatorPulseTitle.Id = "5d824d30-94bc-4668-ae3a-231404b48c27";
            this.separatorPulseTitle.Location = new System.Drawing.Point(0, 0);
            this.separatorPulseTitle.Margin = new System.Windows.Forms.Padding(0, 0, 0, 11);
            this.separatorPulseTitle.Name = "separatorPulseTitle";
            this.separatorPulseTitle.Padding = new System.Windows.Forms.Padding(5, 0, 0, 0);
            this.separatorPulseTitle.Size = new System.Drawing.Size(311, 22);
            this.separatorPulseTitle.TabIndex = 56;
            this.separatorPulseTitle.Text = "_PULSE";
            // 
            // flowLayoutPanel1
            // 
            this.flowLayoutPanel1.AutoSize = true;
            this.flowLayoutPanel1.Controls.Add(this.labelSaturation);
            this.flowLayoutPanel1.Controls.Add(this.labelSaturationUnits);
            this.flowLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.flowLayoutPanel1.Location = new System.Drawing.Point(27, 171);
            this.flowLayoutPanel1.Margin = new System.Windows.Forms.Padding(27, 0, 8, 8);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            this.flowLayoutPanel1.Size = new System.Drawing.Size(276, 59);
            this.flowLayoutPanel1.TabIndex = 58;
            // 
            // labelSaturation
            // 
            this.labelSaturation.Dock = System.Windows.Forms.DockStyle.Left;
            this.labelSaturation.Font = new System.Drawing.Font("Segoe UI", 24F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.labelSaturation.Location = new System.Drawing.Point(0, 0);
            this.labelSaturation.Name = "labelSaturation";
            this.labelSaturation.Size = new System.Drawing.Size(94, 59);
            this.labelSaturation.TabIndex = 1;
            this.labelSaturation.Text = "_SAT";
            // 
            // labelSaturationUnits
            // 
            this.labelSaturationUnits.Dock = System.Windows.Forms.DockStyle.Left;
            this.labelSaturationUnits.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.labelSaturationUnits.Location = new System.Drawing.Point(102, 0);
            this.labelSaturationUnits.Margin = new System.Windows.Forms.Padding(8, 0, 0, 0);
            this.labelSaturationUnits.Name = "labelSaturationUnits";
            this.labelSaturationUnits.Size = new System.Drawing.Size(43, 59);
            this.labelSaturationUnits.TabIndex = 1;
            this.labelSaturationUnits.Text = "_SAT";
            this.labelSaturationUnits.TextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // flowLayoutPanel2
            // 
            this.flowLayoutPanel2.AutoSize = true;
            this.flowLayoutPanel2.Controls.Add(this.labelPulse);
            this.flowLayoutPanel2.Controls.Add(this.labelPulseUnits);
            this.flowLayoutPanel2.Dock = System.Windows.Forms.DockStyle.Top;
            this.flowLayoutPanel2.Location = new System.Drawing.Point(27, 33);
            this.flowLayoutPanel2.Margin = new System.Windows.Forms.Padding(27, 0, 8, 8);
            this.flowLayoutPanel2.Name = "flowLayoutPanel2";
            this.flowLayoutPanel2.Size = new System.Drawing.Size(276, 59);
            this.flowLayoutPanel2.TabIndex = 59;
            // 
            // labelPulse
            // 
            this.labelPulse.Dock = System.Windows.Forms.DockStyle.Left;
            this.labelPulse.Font = new System.Drawing.Font("Segoe UI", 24F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.labelPulse.Location = new System.Drawing.Point(0, 0);
            this.labelPulse.Name = "labelPulse";
            this.labelPulse.Size = new System.Drawing.Size(144, 59);
            this.labelPulse.TabIndex = 0;
            this.labelPulse.Text = "_PULSE";
            this.labelPulse.TextAlignment = System.Drawing.ContentAlignment.BottomLeft;
            // 
            // labelPulseUnits
            // 
            this.labelPulseUnits.Dock = System.Windows.Forms.DockStyle.Left;
            this.labelPulseUnits.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.labelPulseUnits.Location = new System.Drawing.Point(152, 0);
            this.labelPulseUnits.Margin = new System.Windows.Forms.Padding(8, 0, 0, 0);
            this.labelPulseUnits.Name = "labelPulseUnits";
            this.labelPulseUnits.Size = new System.Drawing.Size(67, 59);
            this.labelPulseUnits.TabIndex = 0;
            this.labelPulseUnits.Text = "_PULSE";
            this.labelPulseUnits.TextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // panelSat
            // 
            this.panelSat.BackColor = System.Drawing.SystemColors.Info;
            this.panelSat.BorderStyle = Elegant.Ui.PanelBorderStyle.FixedSingle;
            this.panelSat.Controls.Add(this.labelSaturationBanner);
            this.panelSat.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelSat.Location = new System.Drawing.Point(0, 238);
            this.panelSat.Margin = new System.Windows.Forms.Padding(0);
            this.panelSat.Name = "panelSat";
            this.panelSat.Size = new System.Drawing.Size(311, 38);
            this.panelSat.TabIndex = 60;
            this.panelSat.Text = "panel1";
            // 
            // labelSaturationBanner
            // 
            this.labelSaturationBanner.Dock = System.Windows.Forms.DockStyle.Fill;
            this.labelSaturationBanner.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.labelSaturationBanner.ImageToTextSpace = 8;
            this.labelSaturationBanner.Location = new System.Drawing.Point(0, 0);
            this.labelSaturationBanner.Margin = new System.Windows.Forms.Padding(14, 7, 7, 7);
            this.labelSaturationBanner.Name = "labelSaturationBanner";
            this.labelSaturationBanner.Padding = new System.Windows.Forms.Padding(14, 0, 0, 0);
            this.labelSaturationBanner.Size = new System.Drawing.Size(309, 36);
            this.labelSaturationBanner.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::Ralvidor.EEG9.Properties.Resources.Sign_Warning)});
            this.labelSaturationBanner.TabIndex = 2;
            this.labelSaturationBanner.Text = "_banner";
            this.labelSaturationBanner.TextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            this.labelSaturationBanner.UseVisualThemeForBackground = false;
            // 
            // panelPulse
            // 
            this.panelPulse.BackColor = System.Drawing.SystemColors.Info;
            this.panelPulse.BorderStyle = Elegant.Ui.PanelBorderStyle.FixedSingle;
            this.panelPulse.Controls.Add(this.labelPulseBanner);
            this.panelPulse.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelPulse.Location = new System.Drawing.Point(0, 100);
            this.panelPulse.Margin = new System.Windows.Forms.Padding(0);
            this.panelPulse.Name = "panelPulse";
            this.panelPulse.Size = new System.Drawing.Size(311, 38);
            this.panelPulse.TabIndex = 61;
            this.panelPulse.Text = "panel2";
            this.panelPulse.UseVisualThemeForBackground = false;
            // 
            // labelPulseBanner
            // 
            this.labelPulseBanner.Dock = System.Windows.Forms.DockStyle.Fill;
            this.labelPulseBanner.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.labelPulseBanner.ImageToTextSpace = 8;
            this.labelPulseBanner.Location = new System.Drawing.Point(0, 0);
            this.labelPulseBanner.Margin = new System.Windows.Forms.Padding(14, 7, 7, 7);
            this.labelPulseBanner.Name = "labelPulseBanner";
            this.labelPulseBanner.Padding = new System.Windows.Forms.Padding(14, 0, 0, 0);
            this.labelPulseBanner.Size = new System.Drawing.Size(309, 36);
            this.labelPulseBanner.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::Ralvidor.EEG9.Properties.Resources.Sign_Warning)});
            this.labelPulseBanner.TabIndex = 2;
            this.labelPulseBanner.Text = "_banner";
            this.labelPulseBanner.TextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // PulseOxyForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(9F, 21F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(311, 678);
            this.Controls.Add(this.tableLayoutPanelMain);
            this.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "PulseOxyForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Text = "_Pulse Oxy Form";
            this.tableLayoutPanelMain.ResumeLayout(false);
            this.tableLayoutPanelMain.PerformLayout();
            this.flowLayoutPanel1.ResumeLayout(false);
            this.flowLayoutPanel1.PerformLayout();
            this.flowLayoutPanel2.ResumeLayout(false);
            this.flowLayoutPanel2.PerformLayout();
            this.panelSat.ResumeLayout(false);
            this.panelSat.PerformLayout();
            this.panelPulse.ResumeLayout(false);
            this.panelPulse.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
