namespace Ralvidor.EEG9.Dialogs
{
    partial class BaseMeasureDockableForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing
                &&
                components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            tableLayoutPanelMain = new System.Windows.Forms.TableLayoutPanel();
            sepMeasureCaption = new Elegant.Ui.Separator();
            labelState = new Elegant.Ui.Label();
            tableLayoutPanelMain.SuspendLayout();
            SuspendLayout();
            // 
            // tableLayoutPanelMain
            // 
            tableLayoutPanelMain.BackColor = System.Drawing.Color.Transparent;
            tableLayoutPanelMain.ColumnCount = 2;
            tableLayoutPanelMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            tableLayoutPanelMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            tableLayoutPanelMain.Controls.Add(sepMeasureCaption, 0, 0);
            tableLayoutPanelMain.Controls.Add(labelState, 0, 3);
            tableLayoutPanelMain.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 204);
            tableLayoutPanelMain.GrowStyle = System.Windows.Forms.TableLayoutPanelGrowStyle.FixedSize;
            tableLayoutPanelMain.Location = new System.Drawing.Point(23, 61);
            tableLayoutPanelMain.Margin = new System.Windows.Forms.Padding(0);
            tableLayoutPanelMain.Name = "tableLayoutPanelMain";
            tableLayoutPanelMain.RowCount = 4;
            tableLayoutPanelMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            tableLayoutPanelMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            tableLayoutPanelMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            tableLayoutPanelMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            tableLayoutPanelMain.Size = new System.Drawing.Size(631, 452);
            tableLayoutPanelMain.TabIndex = 30;
            // 
            // sepMeasureCaption
            // 
            sepMeasureCaption.AutoSize = false;
            tableLayoutPanelMain.SetColumnSpan(sepMeasureCaption, 2);
            sepMeasureCaption.Dock = System.Windows.Forms.DockStyle.Top;
            sepMeasureCaption.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 204);
            sepMeasureCaption.Id = "3cb936cf-48a8-4198-b462-bbb4aef4ff37";
            sepMeasureCaption.Location = new System.Drawing.Point(0, 0);
            sepMeasureCaption.Name = "sepMeasureCaption";
            sepMeasureCaption.Padding = new System.Windows.Forms.Padding(5, 0, 0, 0);
            sepMeasureCaption.Size = new System.Drawing.Size(631, 22);
            sepMeasureCaption.TabIndex = 71;
            // 
            // labelState
            // 
            labelState.Location = new System.Drawing.Point(0, 431);
            labelState.Name = "labelState";
            labelState.Size = new System.Drawing.Size(41, 21);
            labelState.TabIndex = 28;
            labelState.Text = "_State";
            // 
            // BaseMeasureDockableForm
            // 
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            BackColor = System.Drawing.Color.White;
            ClientSize = new System.Drawing.Size(687, 559);
            Controls.Add(tableLayoutPanelMain);
            Name = "BaseMeasureDockableForm";
            tableLayoutPanelMain.ResumeLayout(false);
            tableLayoutPanelMain.PerformLayout();
            ResumeLayout(false);
        }

        #endregion

        protected System.Windows.Forms.TableLayoutPanel tableLayoutPanelMain;
        private Elegant.Ui.Separator sepMeasureCaption;
        private Elegant.Ui.Label labelState;
    }
}
