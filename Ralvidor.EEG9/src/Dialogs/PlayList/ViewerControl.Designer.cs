namespace Ralvidor.EEG9.Dialogs.PlayList
{
	partial class ViewerControl
	{
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		#region Component Designer generated code

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.tableLayoutPanelMain = new System.Windows.Forms.TableLayoutPanel();
			this.pictureBox = new System.Windows.Forms.PictureBox();
			this.labelFileState = new Elegant.Ui.Label();
			this.labelFullFileName = new Elegant.Ui.Label();
			this.tableLayoutPanelMain.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox)).BeginInit();
			this.SuspendLayout();
			// 
			// tableLayoutPanelMain
			// 
			this.tableLayoutPanelMain.AutoSize = true;
			this.tableLayoutPanelMain.BackColor = System.Drawing.Color.Transparent;
			this.tableLayoutPanelMain.ColumnCount = 2;
			this.tableLayoutPanelMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.tableLayoutPanelMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tableLayoutPanelMain.Controls.Add(this.pictureBox, 0, 0);
			this.tableLayoutPanelMain.Controls.Add(this.labelFileState, 1, 0);
			this.tableLayoutPanelMain.Controls.Add(this.labelFullFileName, 1, 1);
			this.tableLayoutPanelMain.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tableLayoutPanelMain.GrowStyle = System.Windows.Forms.TableLayoutPanelGrowStyle.FixedSize;
			this.tableLayoutPanelMain.Location = new System.Drawing.Point(0, 0);
			this.tableLayoutPanelMain.Margin = new System.Windows.Forms.Padding(0);
			this.tableLayoutPanelMain.Name = "tableLayoutPanelMain";
			this.tableLayoutPanelMain.RowCount = 2;
			this.tableLayoutPanelMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tableLayoutPanelMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tableLayoutPanelMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
			this.tableLayoutPanelMain.Size = new System.Drawing.Size(733, 123);
			this.tableLayoutPanelMain.TabIndex = 3;
			// 
			// pictureBox
			// 
			this.pictureBox.BackColor = System.Drawing.Color.Black;
			this.pictureBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.pictureBox.Image = global::Ralvidor.EEG9.Properties.Resources.BFB_audio_dis;
			this.pictureBox.Location = new System.Drawing.Point(3, 3);
			this.pictureBox.Name = "pictureBox";
			this.tableLayoutPanelMain.SetRowSpan(this.pictureBox, 2);
			this.pictureBox.Size = new System.Drawing.Size(110, 110);
			this.pictureBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
			this.pictureBox.TabIndex = 4;
			this.pictureBox.TabStop = false;
			// 
			// labelFileState
			// 
			this.labelFileState.Location = new System.Drawing.Point(124, 28);
			this.labelFileState.Margin = new System.Windows.Forms.Padding(8, 28, 3, 0);
			this.labelFileState.Name = "labelFileState";
			this.labelFileState.Size = new System.Drawing.Size(69, 15);
			this.labelFileState.TabIndex = 3;
			this.labelFileState.Text = "labelFileState";
			// 
			// labelFullFileName
			// 
			this.labelFullFileName.Location = new System.Drawing.Point(124, 108);
			this.labelFullFileName.Margin = new System.Windows.Forms.Padding(8, 0, 3, 0);
			this.labelFullFileName.Name = "labelFullFileName";
			this.labelFullFileName.Size = new System.Drawing.Size(94, 15);
			this.labelFullFileName.TabIndex = 3;
			this.labelFullFileName.Text = "labelFullFileName";
			// 
			// ViewerControl
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.AutoSize = true;
			this.BackColor = System.Drawing.Color.Transparent;
			this.Controls.Add(this.tableLayoutPanelMain);
			this.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.Margin = new System.Windows.Forms.Padding(0);
			this.Name = "ViewerControl";
			this.Size = new System.Drawing.Size(733, 123);
			this.tableLayoutPanelMain.ResumeLayout(false);
			this.tableLayoutPanelMain.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion

		private System.Windows.Forms.TableLayoutPanel tableLayoutPanelMain;
		private Elegant.Ui.Label labelFileState;
		private System.Windows.Forms.PictureBox pictureBox;
		private Elegant.Ui.Label labelFullFileName;
	}
}
