namespace Ralvidor.EEG9
{
	partial class AppUpdateDlgEx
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
			this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
			this.buttonCancel = new Elegant.Ui.Button();
			this.buttonDownload = new Elegant.Ui.Button();
			this.labelMainText = new Elegant.Ui.Label();
			this.labelHeader = new Elegant.Ui.Label();
			this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
			this.textBoxDescription = new System.Windows.Forms.RichTextBox();
			this.tableLayoutPanel2.SuspendLayout();
			this.tableLayoutPanel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// tableLayoutPanel2
			// 
			this.tableLayoutPanel2.AutoSize = true;
			this.tableLayoutPanel2.ColumnCount = 3;
			this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.tableLayoutPanel2.Controls.Add(this.buttonCancel, 2, 0);
			this.tableLayoutPanel2.Controls.Add(this.buttonDownload, 1, 0);
			this.tableLayoutPanel2.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.tableLayoutPanel2.Location = new System.Drawing.Point(0, 226);
			this.tableLayoutPanel2.Margin = new System.Windows.Forms.Padding(0, 0, 14, 0);
			this.tableLayoutPanel2.Name = "tableLayoutPanel2";
			this.tableLayoutPanel2.RowCount = 1;
			this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tableLayoutPanel2.Size = new System.Drawing.Size(492, 35);
			this.tableLayoutPanel2.TabIndex = 57;
			// 
			// buttonCancel
			// 
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonCancel.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.buttonCancel.Id = "0bd8c0bc-508c-4ee9-92eb-6209d17de194";
			this.buttonCancel.Location = new System.Drawing.Point(405, 0);
			this.buttonCancel.Margin = new System.Windows.Forms.Padding(7, 0, 0, 11);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Size = new System.Drawing.Size(87, 24);
			this.buttonCancel.TabIndex = 0;
			this.buttonCancel.Text = "_Remind Later";
			// 
			// buttonDownload
			// 
			this.buttonDownload.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.buttonDownload.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.buttonDownload.Id = "f8d79c85-b426-4c24-ae66-9f0f8f74bc70";
			this.buttonDownload.Location = new System.Drawing.Point(311, 0);
			this.buttonDownload.Margin = new System.Windows.Forms.Padding(7, 0, 0, 11);
			this.buttonDownload.Name = "buttonDownload";
			this.buttonDownload.Size = new System.Drawing.Size(87, 24);
			this.buttonDownload.TabIndex = 1;
			this.buttonDownload.Text = "_Download";
			// 
			// labelMainText
			// 
			this.labelMainText.Dock = System.Windows.Forms.DockStyle.Fill;
			this.labelMainText.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.labelMainText.Location = new System.Drawing.Point(28, 49);
			this.labelMainText.Margin = new System.Windows.Forms.Padding(28, 0, 14, 7);
			this.labelMainText.Name = "labelMainText";
			this.labelMainText.Size = new System.Drawing.Size(464, 15);
			this.labelMainText.TabIndex = 8;
			this.labelMainText.Tag = "";
			this.labelMainText.Text = "_Update version 1.0.0.0 to 2.0.0.0 now?";
			// 
			// labelHeader
			// 
			this.labelHeader.AutoSize = false;
			this.labelHeader.Dock = System.Windows.Forms.DockStyle.Fill;
			this.labelHeader.Font = new System.Drawing.Font("Segoe UI", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.labelHeader.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(51)))), ((int)(((byte)(153)))));
			this.labelHeader.LargeImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", Ralvidor.EEG9.Properties.Resources.AppUpdate_32)});
			this.labelHeader.Location = new System.Drawing.Point(0, 0);
			this.labelHeader.Margin = new System.Windows.Forms.Padding(0, 0, 0, 7);
			this.labelHeader.Name = "labelHeader";
			this.labelHeader.Padding = new System.Windows.Forms.Padding(25, 5, 0, 5);
			this.labelHeader.Size = new System.Drawing.Size(506, 42);
			this.labelHeader.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", Ralvidor.EEG9.Properties.Resources.AppUpdate_32)});
			this.labelHeader.TabIndex = 56;
			this.labelHeader.Text = "_A new version of the EEG Studio is available.";
			this.labelHeader.TextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
			this.labelHeader.UseVisualThemeForForeground = false;
			// 
			// tableLayoutPanel1
			// 
			this.tableLayoutPanel1.ColumnCount = 1;
			this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tableLayoutPanel1.Controls.Add(this.labelHeader, 0, 0);
			this.tableLayoutPanel1.Controls.Add(this.labelMainText, 0, 1);
			this.tableLayoutPanel1.Controls.Add(this.tableLayoutPanel2, 0, 3);
			this.tableLayoutPanel1.Controls.Add(this.textBoxDescription, 0, 2);
			this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
			this.tableLayoutPanel1.Name = "tableLayoutPanel1";
			this.tableLayoutPanel1.RowCount = 4;
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tableLayoutPanel1.Size = new System.Drawing.Size(506, 261);
			this.tableLayoutPanel1.TabIndex = 7;
			// 
			// textBoxDescription
			// 
			this.textBoxDescription.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.textBoxDescription.Dock = System.Windows.Forms.DockStyle.Fill;
			this.textBoxDescription.Location = new System.Drawing.Point(28, 71);
			this.textBoxDescription.Margin = new System.Windows.Forms.Padding(28, 0, 14, 7);
			this.textBoxDescription.Name = "textBoxDescription";
			this.textBoxDescription.ReadOnly = true;
			this.textBoxDescription.Size = new System.Drawing.Size(464, 148);
			this.textBoxDescription.TabIndex = 58;
			this.textBoxDescription.Text = "";
			// 
			// AppUpdateDlgEx
			// 
			this.AcceptButton = this.buttonDownload;
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.AutoSize = true;
			this.CancelButton = this.buttonCancel;
			this.ClientSize = new System.Drawing.Size(506, 261);
			this.Controls.Add(this.tableLayoutPanel1);
			this.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.MinimumSize = new System.Drawing.Size(400, 300);
			this.Name = "AppUpdateDlgEx";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "EEG Studio";
			this.tableLayoutPanel2.ResumeLayout(false);
			this.tableLayoutPanel1.ResumeLayout(false);
			this.tableLayoutPanel1.PerformLayout();
			this.ResumeLayout(false);

		}

		#endregion

		internal Elegant.Ui.Button buttonCancel;
		internal Elegant.Ui.Button buttonDownload;
		internal Elegant.Ui.Label labelMainText;
		internal Elegant.Ui.Label labelHeader;
		private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
		private System.Windows.Forms.TableLayoutPanel tableLayoutPanel2;
		private System.Windows.Forms.RichTextBox textBoxDescription;
	}
}
