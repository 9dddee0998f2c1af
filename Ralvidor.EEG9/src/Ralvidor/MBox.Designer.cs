namespace Ralvidor
{
    partial class MBox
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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MBox));
            this.panelMainInstruction = new Elegant.Ui.Panel();
            this.labelMainText = new Elegant.Ui.Label();
            this.picIcon = new Elegant.Ui.PictureBox();
            this.panelAdditionalText = new Elegant.Ui.Panel();
            this.labelAdditionalText = new Elegant.Ui.Label();
            this.imList = new System.Windows.Forms.ImageList(this.components);
            this.panelCommitButtons = new Elegant.Ui.Panel();
            this.pictureBox1 = new Elegant.Ui.PictureBox();
            this.labelShowDetails = new Elegant.Ui.Label();
            this.buttonCancel = new Elegant.Ui.Button();
            this.buttonNo = new Elegant.Ui.Button();
            this.buttonYes = new Elegant.Ui.Button();
            this.panelShowDetails = new Elegant.Ui.Panel();
            this.labelDetailsText = new Elegant.Ui.Label();
            this.pictureBox2 = new Elegant.Ui.PictureBox();
            this.flowLayoutPanelBack = new System.Windows.Forms.FlowLayoutPanel();
            this.panelDeviceDescription = new Elegant.Ui.Panel();
            this.labelDeviceDescription = new Elegant.Ui.Label();
            this.flowLayoutPanelCommandLinks = new System.Windows.Forms.FlowLayoutPanel();
            this.panelSplitter = new Elegant.Ui.Panel();
            this.panelMainInstruction.SuspendLayout();
            this.panelAdditionalText.SuspendLayout();
            this.panelCommitButtons.SuspendLayout();
            this.panelShowDetails.SuspendLayout();
            this.flowLayoutPanelBack.SuspendLayout();
            this.panelDeviceDescription.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelMainInstruction
            // 
            this.panelMainInstruction.BackColor = System.Drawing.Color.Fuchsia;
            this.panelMainInstruction.Controls.Add(this.labelMainText);
            this.panelMainInstruction.Controls.Add(this.picIcon);
            resources.ApplyResources(this.panelMainInstruction, "panelMainInstruction");
            this.panelMainInstruction.ForeColor = System.Drawing.Color.Blue;
            this.panelMainInstruction.Name = "panelMainInstruction";
            this.panelMainInstruction.UseVisualThemeForBackground = false;
            this.panelMainInstruction.Paint += new System.Windows.Forms.PaintEventHandler(this.pnlMainInstruction_Paint);
            // 
            // labelMainText
            // 
            resources.ApplyResources(this.labelMainText, "labelMainText");
            this.labelMainText.Font = new System.Drawing.Font("Segoe UI", 13F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelMainText.BackColor = System.Drawing.Color.MediumPurple;
            this.labelMainText.Name = "labelMainText";
            this.labelMainText.TextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            this.labelMainText.UseVisualThemeForBackground = false;
            // 
            // picIcon
            // 
            resources.ApplyResources(this.picIcon, "picIcon");
            this.picIcon.Name = "picIcon";
            this.picIcon.SizeMode = Elegant.Ui.PictureBoxSizeMode.StretchImage;
            this.picIcon.TabStop = false;
            // 
            // panelAdditionalText
            // 
            this.panelAdditionalText.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(128)))), ((int)(((byte)(0)))));
            this.panelAdditionalText.Controls.Add(this.labelAdditionalText);
            resources.ApplyResources(this.panelAdditionalText, "panelAdditionalText");
            this.panelAdditionalText.Name = "panelAdditionalText";
            this.panelAdditionalText.UseVisualThemeForBackground = false;
            this.panelAdditionalText.UseVisualThemeForForeground = false;
            // 
            // labelAdditionalText
            // 
            resources.ApplyResources(this.labelAdditionalText, "labelAdditionalText");
            this.labelAdditionalText.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelAdditionalText.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(128)))));
            this.labelAdditionalText.Name = "labelAdditionalText";
            this.labelAdditionalText.UseVisualThemeForBackground = false;
            this.labelAdditionalText.UseVisualThemeForForeground = false;
            // 
            // imList
            // 
            this.imList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imList.ImageStream")));
            this.imList.TransparentColor = System.Drawing.Color.Transparent;
            this.imList.Images.SetKeyName(0, "");
            this.imList.Images.SetKeyName(1, "");
            this.imList.Images.SetKeyName(2, "");
            this.imList.Images.SetKeyName(3, "");
            this.imList.Images.SetKeyName(4, "");
            this.imList.Images.SetKeyName(5, "");
            this.imList.Images.SetKeyName(6, "CommandLink_19.png");
            // 
            // panelCommitButtons
            // 
            this.panelCommitButtons.BackColor = System.Drawing.Color.Yellow;
            this.panelCommitButtons.Controls.Add(this.pictureBox1);
            this.panelCommitButtons.Controls.Add(this.labelShowDetails);
            this.panelCommitButtons.Controls.Add(this.buttonCancel);
            this.panelCommitButtons.Controls.Add(this.buttonNo);
            this.panelCommitButtons.Controls.Add(this.buttonYes);
            resources.ApplyResources(this.panelCommitButtons, "panelCommitButtons");
            this.panelCommitButtons.Name = "panelCommitButtons";
            this.panelCommitButtons.UseVisualThemeForBackground = false;
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = global::Ralvidor.EEG9.Properties.Resources.HorSeparator;
            resources.ApplyResources(this.pictureBox1, "pictureBox1");
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.SizeMode = Elegant.Ui.PictureBoxSizeMode.StretchImage;
            this.pictureBox1.TabStop = false;
            // 
            // labelShowDetails
            // 
            resources.ApplyResources(this.labelShowDetails, "labelShowDetails");
            this.labelShowDetails.ImageToTextSpace = 8;
            this.labelShowDetails.LargeImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Disabled", ((System.Drawing.Image)(resources.GetObject("labelShowDetails.LargeImages.Images")))),
            new Elegant.Ui.ControlImage("Focused", ((System.Drawing.Image)(resources.GetObject("labelShowDetails.LargeImages.Images1")))),
            new Elegant.Ui.ControlImage("Hovered", ((System.Drawing.Image)(resources.GetObject("labelShowDetails.LargeImages.Images2")))),
            new Elegant.Ui.ControlImage("Normal", ((System.Drawing.Image)(resources.GetObject("labelShowDetails.LargeImages.Images3"))))});
            this.labelShowDetails.Name = "labelShowDetails";
            this.labelShowDetails.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Disabled", ((System.Drawing.Image)(resources.GetObject("labelShowDetails.SmallImages.Images")))),
            new Elegant.Ui.ControlImage("Focused", ((System.Drawing.Image)(resources.GetObject("labelShowDetails.SmallImages.Images1"))))});
            this.labelShowDetails.TextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            this.labelShowDetails.MouseClick += new System.Windows.Forms.MouseEventHandler(this.labelShowDetails_MouseClick);
            this.labelShowDetails.MouseDown += new System.Windows.Forms.MouseEventHandler(this.labelShowDetails_MouseDown);
            this.labelShowDetails.MouseEnter += new System.EventHandler(this.labelShowDetails_MouseEnter);
            this.labelShowDetails.MouseLeave += new System.EventHandler(this.labelShowDetails_MouseLeave);
            this.labelShowDetails.MouseUp += new System.Windows.Forms.MouseEventHandler(this.labelShowDetails_MouseUp);
            // 
            // buttonCancel
            // 
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Id = "e5f12aea-4d84-4e68-b26e-a7218decd26d";
            this.buttonCancel.Name = "buttonCancel";
            // 
            // buttonNo
            // 
            resources.ApplyResources(this.buttonNo, "buttonNo");
            this.buttonNo.Id = "c7b90c9b-bc3a-4f50-b244-a2b4273d7829";
            this.buttonNo.Name = "buttonNo";
            // 
            // buttonYes
            // 
            this.buttonYes.AccessibleRole = System.Windows.Forms.AccessibleRole.None;
            resources.ApplyResources(this.buttonYes, "buttonYes");
            this.buttonYes.Id = "8c429a89-37b4-4454-b74d-a37666c67d05";
            this.buttonYes.Name = "buttonYes";
            // 
            // panelShowDetails
            // 
            this.panelShowDetails.Controls.Add(this.labelDetailsText);
            this.panelShowDetails.Controls.Add(this.pictureBox2);
            resources.ApplyResources(this.panelShowDetails, "panelShowDetails");
            this.panelShowDetails.Name = "panelShowDetails";
            // 
            // labelDetailsText
            // 
            resources.ApplyResources(this.labelDetailsText, "labelDetailsText");
            this.labelDetailsText.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelDetailsText.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.labelDetailsText.Name = "labelDetailsText";
            this.labelDetailsText.UseMnemonic = false;
            this.labelDetailsText.UseVisualThemeForBackground = false;
            this.labelDetailsText.UseVisualThemeForForeground = false;
            // 
            // pictureBox2
            // 
            this.pictureBox2.Image = global::Ralvidor.EEG9.Properties.Resources.HorSeparator;
            resources.ApplyResources(this.pictureBox2, "pictureBox2");
            this.pictureBox2.Name = "pictureBox2";
            this.pictureBox2.SizeMode = Elegant.Ui.PictureBoxSizeMode.StretchImage;
            this.pictureBox2.TabStop = false;
            // 
            // flowLayoutPanelBack
            // 
            resources.ApplyResources(this.flowLayoutPanelBack, "flowLayoutPanelBack");
            this.flowLayoutPanelBack.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(128)))), ((int)(((byte)(255)))), ((int)(((byte)(128)))));
            this.flowLayoutPanelBack.Controls.Add(this.panelMainInstruction);
            this.flowLayoutPanelBack.Controls.Add(this.panelDeviceDescription);
            this.flowLayoutPanelBack.Controls.Add(this.panelAdditionalText);
            this.flowLayoutPanelBack.Controls.Add(this.flowLayoutPanelCommandLinks);
            this.flowLayoutPanelBack.Controls.Add(this.panelSplitter);
            this.flowLayoutPanelBack.Controls.Add(this.panelCommitButtons);
            this.flowLayoutPanelBack.Controls.Add(this.panelShowDetails);
            this.flowLayoutPanelBack.Name = "flowLayoutPanelBack";
            // 
            // panelDeviceDescription
            // 
            this.panelDeviceDescription.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(128)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.panelDeviceDescription.Controls.Add(this.labelDeviceDescription);
            resources.ApplyResources(this.panelDeviceDescription, "panelDeviceDescription");
            this.panelDeviceDescription.Name = "panelDeviceDescription";
            this.panelDeviceDescription.UseVisualThemeForBackground = false;
            this.panelDeviceDescription.UseVisualThemeForForeground = false;
            // 
            // labelDeviceDescription
            // 
            resources.ApplyResources(this.labelDeviceDescription, "labelDeviceDescription");
            this.labelDeviceDescription.Name = "labelDeviceDescription";
            this.labelDeviceDescription.UseVisualThemeForForeground = false;
            // 
            // flowLayoutPanelCommandLinks
            // 
            resources.ApplyResources(this.flowLayoutPanelCommandLinks, "flowLayoutPanelCommandLinks");
            this.flowLayoutPanelCommandLinks.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(128)))), ((int)(((byte)(128)))), ((int)(((byte)(255)))));
            this.flowLayoutPanelCommandLinks.Name = "flowLayoutPanelCommandLinks";
            // 
            // panelSplitter
            // 
            this.panelSplitter.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.panelSplitter, "panelSplitter");
            this.panelSplitter.Name = "panelSplitter";
            this.panelSplitter.UseVisualThemeForBackground = false;
            this.panelSplitter.UseVisualThemeForForeground = false;
            // 
            // MBox
            // 
            this.AccessibleRole = System.Windows.Forms.AccessibleRole.Alert;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            resources.ApplyResources(this, "$this");
            this.AutoValidate = System.Windows.Forms.AutoValidate.Disable;
            this.CancelButton = this.buttonCancel;
            this.CausesValidation = false;
            this.Controls.Add(this.flowLayoutPanelBack);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "MBox";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.TopMost = true;
            this.Activated += new System.EventHandler(this.MBox_Activated);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.MBox_FormClosed);
            this.Load += new System.EventHandler(this.MBox_Load);
            this.panelMainInstruction.ResumeLayout(false);
            this.panelAdditionalText.ResumeLayout(false);
            this.panelAdditionalText.PerformLayout();
            this.panelCommitButtons.ResumeLayout(false);
            this.panelShowDetails.ResumeLayout(false);
            this.flowLayoutPanelBack.ResumeLayout(false);
            this.flowLayoutPanelBack.PerformLayout();
            this.panelDeviceDescription.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private Elegant.Ui.Panel panelMainInstruction;
        private Elegant.Ui.Panel panelAdditionalText;
        private System.Windows.Forms.ImageList imList;
        private Elegant.Ui.Label labelAdditionalText;
        private Elegant.Ui.PictureBox picIcon;
        private Elegant.Ui.Panel panelCommitButtons;
        private Elegant.Ui.Label labelShowDetails;
        private Elegant.Ui.Button buttonCancel;
        private Elegant.Ui.Button buttonNo;
        private Elegant.Ui.PictureBox pictureBox1;
        private Elegant.Ui.Panel panelShowDetails;
        private Elegant.Ui.Label labelDetailsText;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanelBack;
        private Elegant.Ui.PictureBox pictureBox2;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanelCommandLinks;
        private Elegant.Ui.Panel panelDeviceDescription;
        private Elegant.Ui.Label labelDeviceDescription;
        private Elegant.Ui.Label labelMainText;
        private Elegant.Ui.Button buttonYes;
        private Elegant.Ui.Panel panelSplitter;

    }
}
