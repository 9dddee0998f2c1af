namespace Ralvidor.EEG9.Controls.HeadControl_
{
    partial class HeadCaptionControl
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
            this.labelCommutation = new Elegant.Ui.Label();
            this.pictureBoxCommutation = new System.Windows.Forms.PictureBox();
            this.panelRef2 = new Elegant.Ui.Panel();
            this.labelRef2 = new Elegant.Ui.Label();
            this.panelCommutationIcon = new Elegant.Ui.Panel();
            this.panelRef1 = new Elegant.Ui.Panel();
            this.labelRef1 = new Elegant.Ui.Label();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxCommutation)).BeginInit();
            this.panelRef2.SuspendLayout();
            this.panelCommutationIcon.SuspendLayout();
            this.panelRef1.SuspendLayout();
            this.SuspendLayout();
            // 
            // labelCommutation
            // 
            this.labelCommutation.AutoSize = false;
            this.labelCommutation.BackColor = System.Drawing.Color.PaleGreen;
            this.labelCommutation.Dock = System.Windows.Forms.DockStyle.Left;
            this.labelCommutation.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.labelCommutation.Location = new System.Drawing.Point(71, 0);
            this.labelCommutation.Name = "labelCommutation";
            this.labelCommutation.Padding = new System.Windows.Forms.Padding(4, 0, 0, 0);
            this.labelCommutation.Size = new System.Drawing.Size(244, 164);
            this.labelCommutation.TabIndex = 0;
            this.labelCommutation.Text = "_comm h dfg dfg dfg dfgdfg";
            this.labelCommutation.TextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            this.labelCommutation.UseVisualThemeForBackground = false;
            // 
            // pictureBoxCommutation
            // 
            this.pictureBoxCommutation.BackColor = System.Drawing.Color.Lime;
            this.pictureBoxCommutation.Dock = System.Windows.Forms.DockStyle.Left;
            this.pictureBoxCommutation.Location = new System.Drawing.Point(0, 0);
            this.pictureBoxCommutation.Margin = new System.Windows.Forms.Padding(0);
            this.pictureBoxCommutation.Name = "pictureBoxCommutation";
            this.pictureBoxCommutation.Size = new System.Drawing.Size(71, 164);
            this.pictureBoxCommutation.TabIndex = 6;
            this.pictureBoxCommutation.TabStop = false;
            this.pictureBoxCommutation.Paint += new System.Windows.Forms.PaintEventHandler(this.pictureBoxCommutation_Paint);
            // 
            // panelRef2
            // 
            this.panelRef2.BackColor = System.Drawing.Color.SkyBlue;
            this.panelRef2.Controls.Add(this.labelRef2);
            this.panelRef2.Dock = System.Windows.Forms.DockStyle.Right;
            this.panelRef2.Location = new System.Drawing.Point(860, 0);
            this.panelRef2.Name = "panelRef2";
            this.panelRef2.Size = new System.Drawing.Size(144, 164);
            this.panelRef2.TabIndex = 7;
            this.panelRef2.Text = "panelRef2";
            this.panelRef2.UseVisualThemeForBackground = false;
            this.panelRef2.Visible = false;
            // 
            // labelRef2
            // 
            this.labelRef2.AutoSize = false;
            this.labelRef2.BackColor = System.Drawing.Color.CornflowerBlue;
            this.labelRef2.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.labelRef2.Dock = System.Windows.Forms.DockStyle.Left;
            this.labelRef2.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.labelRef2.Location = new System.Drawing.Point(0, 0);
            this.labelRef2.Name = "labelRef2";
            this.labelRef2.Size = new System.Drawing.Size(85, 164);
            this.labelRef2.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::Ralvidor.EEG9.Properties.Resources.Ref_16)});
            this.labelRef2.TabIndex = 1;
            this.labelRef2.Text = "labelRef2";
            this.labelRef2.TextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            this.labelRef2.UseVisualThemeForBackground = false;
            // 
            // panelCommutationIcon
            // 
            this.panelCommutationIcon.Controls.Add(this.pictureBoxCommutation);
            this.panelCommutationIcon.Dock = System.Windows.Forms.DockStyle.Left;
            this.panelCommutationIcon.Location = new System.Drawing.Point(0, 0);
            this.panelCommutationIcon.Name = "panelCommutationIcon";
            this.panelCommutationIcon.Size = new System.Drawing.Size(71, 164);
            this.panelCommutationIcon.TabIndex = 8;
            this.panelCommutationIcon.Text = "panel1";
            // 
            // panelRef1
            // 
            this.panelRef1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(128)))), ((int)(((byte)(255)))), ((int)(((byte)(128)))));
            this.panelRef1.Controls.Add(this.labelRef1);
            this.panelRef1.Dock = System.Windows.Forms.DockStyle.Right;
            this.panelRef1.Location = new System.Drawing.Point(561, 0);
            this.panelRef1.Name = "panelRef1";
            this.panelRef1.Padding = new System.Windows.Forms.Padding(0);
            this.panelRef1.Size = new System.Drawing.Size(299, 164);
            this.panelRef1.TabIndex = 9;
            this.panelRef1.Text = "panelRef1";
            this.panelRef1.UseVisualThemeForBackground = false;
            this.panelRef1.Visible = false;
            // 
            // labelRef1
            // 
            this.labelRef1.AutoSize = false;
            this.labelRef1.BackColor = System.Drawing.Color.Lime;
            this.labelRef1.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.labelRef1.Dock = System.Windows.Forms.DockStyle.Left;
            this.labelRef1.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.labelRef1.Location = new System.Drawing.Point(0, 0);
            this.labelRef1.Margin = new System.Windows.Forms.Padding(0, 0, 7, 0);
            this.labelRef1.Name = "labelRef1";
            this.labelRef1.Size = new System.Drawing.Size(98, 164);
            this.labelRef1.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::Ralvidor.EEG9.Properties.Resources.Ref_16)});
            this.labelRef1.TabIndex = 0;
            this.labelRef1.Text = "labelRef1";
            this.labelRef1.TextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            this.labelRef1.UseVisualThemeForBackground = false;
            // 
            // HeadCaptionControl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.Yellow;
            this.Controls.Add(this.labelCommutation);
            this.Controls.Add(this.panelCommutationIcon);
            this.Controls.Add(this.panelRef1);
            this.Controls.Add(this.panelRef2);
            this.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.Margin = new System.Windows.Forms.Padding(0);
            this.MinimumSize = new System.Drawing.Size(0, 12);
            this.Name = "HeadCaptionControl";
            this.Size = new System.Drawing.Size(1004, 164);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxCommutation)).EndInit();
            this.panelRef2.ResumeLayout(false);
            this.panelCommutationIcon.ResumeLayout(false);
            this.panelRef1.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        private Elegant.Ui.Label labelCommutation;
        private System.Windows.Forms.PictureBox pictureBoxCommutation;
        private Elegant.Ui.Panel panelRef2;
        private Elegant.Ui.Panel panelCommutationIcon;
        private Elegant.Ui.Panel panelRef1;
        private Elegant.Ui.Label labelRef1;
        private Elegant.Ui.Label labelRef2;
    }
}
