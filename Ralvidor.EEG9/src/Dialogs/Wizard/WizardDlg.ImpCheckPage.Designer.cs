namespace Ralvidor.EEG9.Dialogs.Wizard
{
	partial class WizardImpPage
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

		#region Component Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.tableLayoutMain = new System.Windows.Forms.TableLayoutPanel();
			this.labelImpedancePageCaption = new Elegant.Ui.Label();
			this.separatorImpedanceValues = new Elegant.Ui.Separator();
			this.tableLayoutMain.SuspendLayout();
			this.SuspendLayout();
			// 
			// tableLayoutMain
			// 
			this.tableLayoutMain.BackColor = System.Drawing.Color.Cyan;
			this.tableLayoutMain.ColumnCount = 2;
			this.tableLayoutMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tableLayoutMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.tableLayoutMain.Controls.Add(this.labelImpedancePageCaption, 0, 0);
			this.tableLayoutMain.Controls.Add(this.separatorImpedanceValues, 0, 1);
			this.tableLayoutMain.Location = new System.Drawing.Point(59, 34);
			this.tableLayoutMain.Name = "tableLayoutMain";
			this.tableLayoutMain.RowCount = 9;
			this.tableLayoutMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.AutoSize));
			this.tableLayoutMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.AutoSize));
			this.tableLayoutMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.AutoSize));
			this.tableLayoutMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 50F));
			this.tableLayoutMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tableLayoutMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 2F));
			this.tableLayoutMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.AutoSize));
			this.tableLayoutMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.AutoSize));
			this.tableLayoutMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 2F));
			this.tableLayoutMain.Size = new System.Drawing.Size(627, 157);
			this.tableLayoutMain.TabIndex = 44;
			// 
			// labelImpedancePageCaption
			// 
			this.labelImpedancePageCaption.AutoSize = false;
			this.labelImpedancePageCaption.BackgroundImage = global::Ralvidor.EEG9.Properties.Resources.BackgroundRalvidor;
			this.labelImpedancePageCaption.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
			this.tableLayoutMain.SetColumnSpan(this.labelImpedancePageCaption, 2);
			this.labelImpedancePageCaption.Dock = System.Windows.Forms.DockStyle.Top;
			this.labelImpedancePageCaption.Font = new System.Drawing.Font("Segoe UI", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.labelImpedancePageCaption.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(51)))), ((int)(((byte)(153)))));
			this.labelImpedancePageCaption.ImageToTextSpace = 11;
			this.labelImpedancePageCaption.Location = new System.Drawing.Point(0, 0);
			this.labelImpedancePageCaption.Margin = new System.Windows.Forms.Padding(0, 0, 0, 7);
			this.labelImpedancePageCaption.Name = "labelImpedancePageCaption";
			this.labelImpedancePageCaption.Padding = new System.Windows.Forms.Padding(25, 5, 0, 5);
			this.labelImpedancePageCaption.Size = new System.Drawing.Size(627, 42);
			this.labelImpedancePageCaption.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
									new Elegant.Ui.ControlImage("Normal", global::Ralvidor.EEG9.Properties.Resources.ImpedanceTitle_32)});
			this.labelImpedancePageCaption.TabIndex = 1;
			this.labelImpedancePageCaption.Text = "_Impedance Page";
			this.labelImpedancePageCaption.TextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
			this.labelImpedancePageCaption.UseVisualThemeForForeground = false;
			// 
			// separatorImpedanceValues
			// 
			this.separatorImpedanceValues.AutoSize = false;
			this.separatorImpedanceValues.Dock = System.Windows.Forms.DockStyle.Top;
			this.separatorImpedanceValues.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.separatorImpedanceValues.Id = "5a0f6e06-f8bf-4af3-b0c9-150a920f0fda";
			this.separatorImpedanceValues.Location = new System.Drawing.Point(14, 49);
			this.separatorImpedanceValues.Margin = new System.Windows.Forms.Padding(14, 0, 0, 7);
			this.separatorImpedanceValues.Name = "separatorImpedanceValues";
			this.separatorImpedanceValues.Padding = new System.Windows.Forms.Padding(5, 0, 0, 0);
			this.separatorImpedanceValues.Size = new System.Drawing.Size(441, 22);
			this.separatorImpedanceValues.TabIndex = 3;
			this.separatorImpedanceValues.Text = "_Impedance Scheme";
			// 
			// WizardImpPage
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.BackColor = System.Drawing.Color.Blue;
			this.Controls.Add(this.tableLayoutMain);
			this.Name = "WizardImpPage";
			this.Size = new System.Drawing.Size(733, 701);
			this.tableLayoutMain.ResumeLayout(false);
			this.ResumeLayout(false);

		}

		#endregion

		protected System.Windows.Forms.TableLayoutPanel tableLayoutMain;
		protected Elegant.Ui.Label labelImpedancePageCaption;
		protected Elegant.Ui.Separator separatorImpedanceValues;
	}
}
