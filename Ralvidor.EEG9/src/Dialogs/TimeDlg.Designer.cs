using System.Drawing;
using System.Windows.Forms;

namespace Ralvidor.EEG9.Dialogs
{
	partial class TimeDlg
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
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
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
			tableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
			timePickerDate = new Elegant.Ui.DateTimePicker();
			timePickerTime = new Elegant.Ui.DateTimePicker();
			tableLayoutPanelButtons = new System.Windows.Forms.TableLayoutPanel();
			buttonOK = new Elegant.Ui.Button();
			buttonCancel = new Elegant.Ui.Button();
			tableLayoutPanel.SuspendLayout();
			tableLayoutPanelButtons.SuspendLayout();
			SuspendLayout();
			// 
			// tableLayoutPanel
			// 
			tableLayoutPanel.BackColor = System.Drawing.Color.Transparent;
			tableLayoutPanel.ColumnCount = 2;
			tableLayoutPanel.ColumnStyles.Add(new ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
			tableLayoutPanel.ColumnStyles.Add(new ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
			tableLayoutPanel.Controls.Add(timePickerDate, 0, 0);
			tableLayoutPanel.Controls.Add(timePickerTime, 1, 0);
			tableLayoutPanel.Controls.Add(tableLayoutPanelButtons, 0, 1);
			tableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			tableLayoutPanel.GrowStyle = TableLayoutPanelGrowStyle.FixedSize;
			tableLayoutPanel.Location = new System.Drawing.Point(0, 0);
			tableLayoutPanel.Margin = new System.Windows.Forms.Padding(0);
			tableLayoutPanel.Name = "tableLayoutPanel";
			tableLayoutPanel.RowCount = 2;
			tableLayoutPanel.RowStyles.Add(new RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
			tableLayoutPanel.RowStyles.Add(new RowStyle());
			tableLayoutPanel.Size = new System.Drawing.Size(332, 110);
			tableLayoutPanel.TabIndex = 54;
			// 
			// timePickerDate
			// 
			timePickerDate.BannerTextFont = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			timePickerDate.CalendarDropDownVisible = false;
			timePickerDate.Dock = System.Windows.Forms.DockStyle.Right;
			timePickerDate.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			timePickerDate.Format = Elegant.Ui.DateTimePickerFormat.ShortDate;
			timePickerDate.Id = "5f1e6a92-0081-4bae-9b07-0d338a1bd87d";
			timePickerDate.IncrementOrDecrementWholeDate = true;
			timePickerDate.Location = new System.Drawing.Point(52, 14);
			timePickerDate.Margin = new System.Windows.Forms.Padding(14, 14, 14, 0);
			timePickerDate.Name = "timePickerDate";
			timePickerDate.Size = new System.Drawing.Size(100, 23);
			timePickerDate.TabIndex = 0;
			timePickerDate.TextEditorWidth = 64;
			timePickerDate.UpDownButtonsVisible = true;
			timePickerDate.ValueChanged += datePicker_ValueChanged;
			// 
			// timePickerTime
			// 
			timePickerTime.CalendarDropDownVisible = false;
			timePickerTime.Dock = System.Windows.Forms.DockStyle.Right;
			timePickerTime.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			timePickerTime.Format = Elegant.Ui.DateTimePickerFormat.LongTime;
			timePickerTime.Id = "308e08f5-ee41-4f87-b821-0a0e2bac80f6";
			timePickerTime.IncrementOrDecrementWholeDate = true;
			timePickerTime.Location = new System.Drawing.Point(223, 14);
			timePickerTime.Margin = new System.Windows.Forms.Padding(14, 14, 14, 0);
			timePickerTime.Name = "timePickerTime";
			timePickerTime.Size = new System.Drawing.Size(95, 23);
			timePickerTime.TabIndex = 1;
			timePickerTime.TextEditorWidth = 59;
			timePickerTime.UpDownButtonsVisible = true;
			timePickerTime.ValueChanged += timePicker_ValueChanged;
			// 
			// tableLayoutPanelButtons
			// 
			tableLayoutPanelButtons.BackColor = System.Drawing.Color.Transparent;
			tableLayoutPanelButtons.ColumnCount = 3;
			tableLayoutPanel.SetColumnSpan(tableLayoutPanelButtons, 2);
			tableLayoutPanelButtons.ColumnStyles.Add(new ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			tableLayoutPanelButtons.ColumnStyles.Add(new ColumnStyle());
			tableLayoutPanelButtons.ColumnStyles.Add(new ColumnStyle());
			tableLayoutPanelButtons.Controls.Add(buttonOK, 1, 0);
			tableLayoutPanelButtons.Controls.Add(buttonCancel, 2, 0);
			tableLayoutPanelButtons.Dock = System.Windows.Forms.DockStyle.Fill;
			tableLayoutPanelButtons.GrowStyle = TableLayoutPanelGrowStyle.FixedSize;
			tableLayoutPanelButtons.Location = new System.Drawing.Point(0, 76);
			tableLayoutPanelButtons.Margin = new System.Windows.Forms.Padding(0, 0, 14, 0);
			tableLayoutPanelButtons.Name = "tableLayoutPanelButtons";
			tableLayoutPanelButtons.RowCount = 1;
			tableLayoutPanelButtons.RowStyles.Add(new RowStyle());
			tableLayoutPanelButtons.Size = new System.Drawing.Size(318, 34);
			tableLayoutPanelButtons.TabIndex = 5;
			// 
			// buttonOK
			// 
			buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			buttonOK.Font = new System.Drawing.Font("Segoe UI", 9F);
			buttonOK.Id = "ff586e15-96dd-4d30-9375-a35fc8eb69ce";
			buttonOK.Location = new System.Drawing.Point(161, 0);
			buttonOK.Margin = new System.Windows.Forms.Padding(7, 0, 0, 11);
			buttonOK.Name = "buttonOK";
			buttonOK.Size = new System.Drawing.Size(75, 23);
			buttonOK.TabIndex = 2;
			buttonOK.Text = "_OK";
			buttonOK.Click += buttonOK_Click;
			// 
			// buttonCancel
			// 
			buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			buttonCancel.Font = new System.Drawing.Font("Segoe UI", 9F);
			buttonCancel.Id = "1100ed92-c2e4-45ea-9b41-6adb5f200c17";
			buttonCancel.Location = new System.Drawing.Point(243, 0);
			buttonCancel.Margin = new System.Windows.Forms.Padding(7, 0, 0, 11);
			buttonCancel.Name = "buttonCancel";
			buttonCancel.Size = new System.Drawing.Size(75, 23);
			buttonCancel.TabIndex = 3;
			buttonCancel.Text = "_Cancel";
			buttonCancel.Click += buttonCancel_Click;
			// 
			// TimeDlg
			// 
			AcceptButton = buttonOK;
			AutoScaleMode = AutoScaleMode.None;
			CancelButton = buttonCancel;
			ClientSize = new System.Drawing.Size(332, 110);
			Controls.Add(tableLayoutPanel);
			Cursor = System.Windows.Forms.Cursors.Default;
			Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			Name = "TimeDlg";
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			Text = "_Go time";
			FormClosing += CompareWithDlg_FormClosing;
			Load += TimeDlg_Load;
			tableLayoutPanel.ResumeLayout(false);
			tableLayoutPanel.PerformLayout();
			tableLayoutPanelButtons.ResumeLayout(false);
			ResumeLayout(false);

		}

		#endregion

		private Elegant.Ui.DateTimePicker timePickerTime;
		private Elegant.Ui.DateTimePicker timePickerDate;
		private TableLayoutPanel tableLayoutPanel;
		private TableLayoutPanel tableLayoutPanelButtons;
		private Elegant.Ui.Button buttonOK;
		private Elegant.Ui.Button buttonCancel;
	}
}
