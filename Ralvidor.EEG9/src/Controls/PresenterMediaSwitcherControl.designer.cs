namespace Ralvidor.EEG9.Controls
{
    partial class PresenterMediaSwitcherControl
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
            this.tableLayoutPanelMain = new System.Windows.Forms.TableLayoutPanel();
            this.separatorPictureSettings = new Elegant.Ui.Separator();
            this.buttonIndPicture = new Elegant.Ui.ToggleButton();
            this.textBoxPicture = new Elegant.Ui.TextBox();
            this.buttonSelectPicture = new Elegant.Ui.Button();
            this.labelErrorPicture = new Elegant.Ui.Label();
            this.labelPictureEffect = new Elegant.Ui.Label();
            this.labelPictureFactor = new Elegant.Ui.Label();
            this.sliderPicture = new Elegant.Ui.Slider();
            this.textBoxPictureFactorValue = new Elegant.Ui.TextBox();
            this.labelPictureFactorFrom = new Elegant.Ui.Label();
            this.labelPictureFactorTo = new Elegant.Ui.Label();
            this.separatorAudioSettings = new Elegant.Ui.Separator();
            this.buttonIndAudio = new Elegant.Ui.ToggleButton();
            this.textBoxAudio = new Elegant.Ui.TextBox();
            this.buttonSelectAudio = new Elegant.Ui.Button();
            this.labelErrorAudio = new Elegant.Ui.Label();
            this.labelAudioEffect = new Elegant.Ui.Label();
            this.labelAudioFactor = new Elegant.Ui.Label();
            this.sliderAudio = new Elegant.Ui.Slider();
            this.textBoxAudioFactorValue = new Elegant.Ui.TextBox();
            this.labelAudioFactorFrom = new Elegant.Ui.Label();
            this.labelAudioFactorTo = new Elegant.Ui.Label();
            this.flowLayoutPanelPictureOptions = new System.Windows.Forms.FlowLayoutPanel();
            this.checkBoxShowFactorGauge = new Elegant.Ui.CheckBox();
            this.checkBoxShowBanner = new Elegant.Ui.CheckBox();
            this.labelDummyPicture = new Elegant.Ui.Label();
            this.labelDummyAudio = new Elegant.Ui.Label();
            this.tableLayoutPanelMain.SuspendLayout();
            this.flowLayoutPanelPictureOptions.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanelMain
            // 
            this.tableLayoutPanelMain.AutoSize = true;
            this.tableLayoutPanelMain.ColumnCount = 7;
            this.tableLayoutPanelMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanelMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanelMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanelMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanelMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanelMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanelMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanelMain.Controls.Add(this.separatorPictureSettings, 0, 1);
            this.tableLayoutPanelMain.Controls.Add(this.buttonIndPicture, 4, 1);
            this.tableLayoutPanelMain.Controls.Add(this.textBoxPicture, 1, 2);
            this.tableLayoutPanelMain.Controls.Add(this.buttonSelectPicture, 5, 2);
            this.tableLayoutPanelMain.Controls.Add(this.labelErrorPicture, 1, 3);
            this.tableLayoutPanelMain.Controls.Add(this.labelPictureEffect, 0, 4);
            this.tableLayoutPanelMain.Controls.Add(this.labelPictureFactor, 0, 5);
            this.tableLayoutPanelMain.Controls.Add(this.sliderPicture, 1, 5);
            this.tableLayoutPanelMain.Controls.Add(this.textBoxPictureFactorValue, 5, 5);
            this.tableLayoutPanelMain.Controls.Add(this.labelPictureFactorFrom, 1, 6);
            this.tableLayoutPanelMain.Controls.Add(this.labelPictureFactorTo, 3, 6);
            this.tableLayoutPanelMain.Controls.Add(this.separatorAudioSettings, 0, 9);
            this.tableLayoutPanelMain.Controls.Add(this.buttonIndAudio, 4, 9);
            this.tableLayoutPanelMain.Controls.Add(this.textBoxAudio, 1, 10);
            this.tableLayoutPanelMain.Controls.Add(this.buttonSelectAudio, 5, 10);
            this.tableLayoutPanelMain.Controls.Add(this.labelErrorAudio, 1, 11);
            this.tableLayoutPanelMain.Controls.Add(this.labelAudioEffect, 0, 12);
            this.tableLayoutPanelMain.Controls.Add(this.labelAudioFactor, 0, 13);
            this.tableLayoutPanelMain.Controls.Add(this.sliderAudio, 1, 13);
            this.tableLayoutPanelMain.Controls.Add(this.textBoxAudioFactorValue, 5, 13);
            this.tableLayoutPanelMain.Controls.Add(this.labelAudioFactorFrom, 1, 14);
            this.tableLayoutPanelMain.Controls.Add(this.labelAudioFactorTo, 3, 14);
            this.tableLayoutPanelMain.Controls.Add(this.flowLayoutPanelPictureOptions, 1, 7);
            this.tableLayoutPanelMain.Dock = System.Windows.Forms.DockStyle.Top;
            this.tableLayoutPanelMain.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanelMain.Margin = new System.Windows.Forms.Padding(28, 0, 14, 7);
            this.tableLayoutPanelMain.Name = "tableLayoutPanelMain";
            this.tableLayoutPanelMain.RowCount = 17;
            this.tableLayoutPanelMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 35F));
            this.tableLayoutPanelMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanelMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanelMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanelMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanelMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanelMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanelMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanelMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 91F));
            this.tableLayoutPanelMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanelMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanelMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanelMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanelMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanelMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanelMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanelMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 308F));
            this.tableLayoutPanelMain.Size = new System.Drawing.Size(722, 784);
            this.tableLayoutPanelMain.TabIndex = 0;
            this.tableLayoutPanelMain.Resize += tableLayoutPanelSettings_Resize;
            // 
            // separatorPictureSettings
            // 
            this.separatorPictureSettings.AutoSize = false;
            this.tableLayoutPanelMain.SetColumnSpan(this.separatorPictureSettings, 4);
            this.separatorPictureSettings.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 204);
            this.separatorPictureSettings.Id = "2d9d80b7-99c4-4ed5-89c3-3dba5e396639";
            this.separatorPictureSettings.Location = new System.Drawing.Point(14, 35);
            this.separatorPictureSettings.Margin = new System.Windows.Forms.Padding(14, 0, 0, 7);
            this.separatorPictureSettings.Name = "separatorPictureSettings";
            this.separatorPictureSettings.Padding = new System.Windows.Forms.Padding(5, 0, 0, 0);
            this.separatorPictureSettings.Size = new System.Drawing.Size(341, 22);
            this.separatorPictureSettings.TabIndex = 1;
            this.separatorPictureSettings.TabStop = false;
            this.separatorPictureSettings.Text = "_Picture Settings";
            // 
            // buttonIndPicture
            // 
            this.tableLayoutPanelMain.SetColumnSpan(this.buttonIndPicture, 3);
            this.buttonIndPicture.Id = "9dfc7b75-810b-4df1-a70e-d37d29473d37";
            this.buttonIndPicture.Location = new System.Drawing.Point(551, 35);
            this.buttonIndPicture.Margin = new System.Windows.Forms.Padding(0, 0, 14, 1);
            this.buttonIndPicture.Name = "buttonIndPicture";
            this.buttonIndPicture.Pressed = true;
            this.buttonIndPicture.Size = new System.Drawing.Size(84, 21);
            this.buttonIndPicture.TabIndex = 0;
            this.buttonIndPicture.Text = "_Individual";
            this.buttonIndPicture.PressedChanged += new System.EventHandler(this.buttonCommonPicture_PressedChanged);
            // 
            // textBoxPicture
            // 
            this.tableLayoutPanelMain.SetColumnSpan(this.textBoxPicture, 4);
            this.textBoxPicture.Dock = System.Windows.Forms.DockStyle.Top;
            this.textBoxPicture.Id = "081ca489-b672-4c56-aab0-87122267d9e5";
            this.textBoxPicture.Location = new System.Drawing.Point(122, 66);
            this.textBoxPicture.Margin = new System.Windows.Forms.Padding(0, 2, 7, 0);
            this.textBoxPicture.Name = "textBoxPicture";
            this.textBoxPicture.Size = new System.Drawing.Size(461, 23);
            this.textBoxPicture.TabIndex = 1;
            this.textBoxPicture.TextEditorWidth = 374;
            this.textBoxPicture.Leave += new System.EventHandler(this.textBoxPicture_Leave);
            // 
            // buttonSelectPicture
            // 
            this.tableLayoutPanelMain.SetColumnSpan(this.buttonSelectPicture, 2);
            this.buttonSelectPicture.Id = "28e9de44-c16d-40e8-b456-03de37c96ea2";
            this.buttonSelectPicture.Location = new System.Drawing.Point(590, 64);
            this.buttonSelectPicture.Margin = new System.Windows.Forms.Padding(0, 0, 14, 0);
            this.buttonSelectPicture.Name = "buttonSelectPicture";
            this.buttonSelectPicture.Size = new System.Drawing.Size(118, 24);
            this.buttonSelectPicture.TabIndex = 6;
            this.buttonSelectPicture.Text = "_Select...";
            this.buttonSelectPicture.Click += new System.EventHandler(this.buttonSelectPicture_Click);
            // 
            // labelErrorPicture
            // 
            this.labelErrorPicture.AutoSize = false;
            this.tableLayoutPanelMain.SetColumnSpan(this.labelErrorPicture, 4);
            this.labelErrorPicture.Dock = System.Windows.Forms.DockStyle.Top;
            this.labelErrorPicture.ForeColor = System.Drawing.Color.Red;
            this.labelErrorPicture.Location = new System.Drawing.Point(129, 91);
            this.labelErrorPicture.Margin = new System.Windows.Forms.Padding(7, 2, 0, 7);
            this.labelErrorPicture.Name = "labelErrorPicture";
            this.labelErrorPicture.Size = new System.Drawing.Size(461, 16);
            this.labelErrorPicture.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::Ralvidor.EEG9.Properties.Resources.Sign_Error)});
            this.labelErrorPicture.TabIndex = 5;
            this.labelErrorPicture.Text = "_Label Error Text";
            this.labelErrorPicture.TextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            this.labelErrorPicture.UseVisualThemeForForeground = false;
            this.labelErrorPicture.Visible = false;
            // 
            // labelPictureEffect
            // 
            this.labelPictureEffect.AutoSize = false;
            this.labelPictureEffect.Dock = System.Windows.Forms.DockStyle.Top;
            this.labelPictureEffect.Location = new System.Drawing.Point(28, 126);
            this.labelPictureEffect.Margin = new System.Windows.Forms.Padding(28, 12, 7, 0);
            this.labelPictureEffect.Name = "labelPictureEffect";
            this.labelPictureEffect.Size = new System.Drawing.Size(87, 19);
            this.labelPictureEffect.TabIndex = 18;
            this.labelPictureEffect.Text = "_Effect:";
            this.labelPictureEffect.TextAlignment = System.Drawing.ContentAlignment.TopRight;
            // 
            // labelPictureFactor
            // 
            this.labelPictureFactor.AutoSize = false;
            this.labelPictureFactor.Dock = System.Windows.Forms.DockStyle.Top;
            this.labelPictureFactor.Location = new System.Drawing.Point(28, 157);
            this.labelPictureFactor.Margin = new System.Windows.Forms.Padding(28, 12, 6, 0);
            this.labelPictureFactor.Name = "labelPictureFactor";
            this.labelPictureFactor.Size = new System.Drawing.Size(88, 20);
            this.labelPictureFactor.TabIndex = 16;
            this.labelPictureFactor.Text = "_Factor:";
            this.labelPictureFactor.TextAlignment = System.Drawing.ContentAlignment.TopRight;
            // 
            // sliderPicture
            // 
            this.tableLayoutPanelMain.SetColumnSpan(this.sliderPicture, 4);
            this.sliderPicture.Dock = System.Windows.Forms.DockStyle.Top;
            this.sliderPicture.Id = "b97dcc60-b93c-46a5-8230-70508694a5c8";
            this.sliderPicture.IsSnapToTickEnabled = true;
            this.sliderPicture.Location = new System.Drawing.Point(122, 152);
            this.sliderPicture.Margin = new System.Windows.Forms.Padding(0, 7, 7, 0);
            this.sliderPicture.Maximum = 100;
            this.sliderPicture.Name = "sliderPicture";
            this.sliderPicture.Size = new System.Drawing.Size(461, 26);
            this.sliderPicture.TabIndex = 133;
            this.sliderPicture.TickFrequency = 10;
            this.sliderPicture.ValueChanged += new Elegant.Ui.SliderValueChangedEventHandler(this.sliderPicture_ValueChanged);
            // 
            // textBoxPictureFactorValue
            // 
            this.tableLayoutPanelMain.SetColumnSpan(this.textBoxPictureFactorValue, 2);
            this.textBoxPictureFactorValue.Enabled = false;
            this.textBoxPictureFactorValue.Id = "ecc46f7c-fb30-4007-8cf2-035b33ecca33";
            this.textBoxPictureFactorValue.Location = new System.Drawing.Point(590, 153);
            this.textBoxPictureFactorValue.Margin = new System.Windows.Forms.Padding(0, 8, 0, 0);
            this.textBoxPictureFactorValue.Name = "textBoxPictureFactorValue";
            this.textBoxPictureFactorValue.Size = new System.Drawing.Size(72, 23);
            this.textBoxPictureFactorValue.TabIndex = 15;
            this.textBoxPictureFactorValue.Text = "77";
            this.textBoxPictureFactorValue.TextEditorWidth = 66;
            // 
            // labelPictureFactorFrom
            // 
            this.tableLayoutPanelMain.SetColumnSpan(this.labelPictureFactorFrom, 2);
            this.labelPictureFactorFrom.Dock = System.Windows.Forms.DockStyle.Top;
            this.labelPictureFactorFrom.Location = new System.Drawing.Point(129, 178);
            this.labelPictureFactorFrom.Margin = new System.Windows.Forms.Padding(7, 0, 7, 0);
            this.labelPictureFactorFrom.Name = "labelPictureFactorFrom";
            this.labelPictureFactorFrom.Size = new System.Drawing.Size(376, 15);
            this.labelPictureFactorFrom.TabIndex = 138;
            this.labelPictureFactorFrom.Text = "Minimum";
            this.labelPictureFactorFrom.TextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // labelPictureFactorTo
            // 
            this.tableLayoutPanelMain.SetColumnSpan(this.labelPictureFactorTo, 2);
            this.labelPictureFactorTo.Dock = System.Windows.Forms.DockStyle.Top;
            this.labelPictureFactorTo.Location = new System.Drawing.Point(519, 178);
            this.labelPictureFactorTo.Margin = new System.Windows.Forms.Padding(7, 0, 16, 0);
            this.labelPictureFactorTo.Name = "labelPictureFactorTo";
            this.labelPictureFactorTo.Size = new System.Drawing.Size(55, 15);
            this.labelPictureFactorTo.TabIndex = 138;
            this.labelPictureFactorTo.Text = "Maximum";
            this.labelPictureFactorTo.TextAlignment = System.Drawing.ContentAlignment.TopRight;
            // 
            // separatorAudioSettings
            // 
            this.separatorAudioSettings.AutoSize = false;
            this.tableLayoutPanelMain.SetColumnSpan(this.separatorAudioSettings, 4);
            this.separatorAudioSettings.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 204);
            this.separatorAudioSettings.Id = "fcddca97-e54a-4517-931b-37add48f7ebd";
            this.separatorAudioSettings.Location = new System.Drawing.Point(14, 325);
            this.separatorAudioSettings.Margin = new System.Windows.Forms.Padding(14, 0, 0, 7);
            this.separatorAudioSettings.Name = "separatorAudioSettings";
            this.separatorAudioSettings.Padding = new System.Windows.Forms.Padding(5, 0, 0, 0);
            this.separatorAudioSettings.Size = new System.Drawing.Size(341, 22);
            this.separatorAudioSettings.TabIndex = 0;
            this.separatorAudioSettings.Text = "_Audio Settings";
            // 
            // buttonIndAudio
            // 
            this.tableLayoutPanelMain.SetColumnSpan(this.buttonIndAudio, 3);
            this.buttonIndAudio.Id = "4e66ffa0-ca4f-4c30-a385-5c2dc8d82610";
            this.buttonIndAudio.Location = new System.Drawing.Point(551, 325);
            this.buttonIndAudio.Margin = new System.Windows.Forms.Padding(0, 0, 14, 0);
            this.buttonIndAudio.Name = "buttonIndAudio";
            this.buttonIndAudio.Pressed = true;
            this.buttonIndAudio.Size = new System.Drawing.Size(84, 21);
            this.buttonIndAudio.TabIndex = 21;
            this.buttonIndAudio.Text = "_Individual";
            this.buttonIndAudio.PressedChanged += new System.EventHandler(this.buttonCommonAudio_PressedChanged);
            // 
            // textBoxAudio
            // 
            this.tableLayoutPanelMain.SetColumnSpan(this.textBoxAudio, 4);
            this.textBoxAudio.Dock = System.Windows.Forms.DockStyle.Top;
            this.textBoxAudio.Id = "852acc2f-d8dc-44e0-9f30-b3ea3dfd3167";
            this.textBoxAudio.Location = new System.Drawing.Point(122, 356);
            this.textBoxAudio.Margin = new System.Windows.Forms.Padding(0, 2, 7, 0);
            this.textBoxAudio.Name = "textBoxAudio";
            this.textBoxAudio.Size = new System.Drawing.Size(461, 23);
            this.textBoxAudio.TabIndex = 3;
            this.textBoxAudio.TextEditorWidth = 367;
            this.textBoxAudio.Leave += new System.EventHandler(this.textBoxAudio_Leave);
            // 
            // buttonSelectAudio
            // 
            this.tableLayoutPanelMain.SetColumnSpan(this.buttonSelectAudio, 2);
            this.buttonSelectAudio.Id = "4487acb2-ce25-40b8-b03c-3e49933b626e";
            this.buttonSelectAudio.Location = new System.Drawing.Point(590, 354);
            this.buttonSelectAudio.Margin = new System.Windows.Forms.Padding(0, 0, 14, 0);
            this.buttonSelectAudio.Name = "buttonSelectAudio";
            this.buttonSelectAudio.Size = new System.Drawing.Size(118, 24);
            this.buttonSelectAudio.TabIndex = 7;
            this.buttonSelectAudio.Text = "_Select...";
            this.buttonSelectAudio.Click += new System.EventHandler(this.buttonSelectAudio_Click);
            // 
            // labelErrorAudio
            // 
            this.tableLayoutPanelMain.SetColumnSpan(this.labelErrorAudio, 4);
            this.labelErrorAudio.ForeColor = System.Drawing.Color.Red;
            this.labelErrorAudio.Location = new System.Drawing.Point(129, 381);
            this.labelErrorAudio.Margin = new System.Windows.Forms.Padding(7, 2, 0, 7);
            this.labelErrorAudio.Name = "labelErrorAudio";
            this.labelErrorAudio.Size = new System.Drawing.Size(104, 16);
            this.labelErrorAudio.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::Ralvidor.EEG9.Properties.Resources.Sign_Error)});
            this.labelErrorAudio.TabIndex = 4;
            this.labelErrorAudio.Text = "_Label Error Text";
            this.labelErrorAudio.TextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            this.labelErrorAudio.UseVisualThemeForForeground = false;
            this.labelErrorAudio.Visible = false;
            // 
            // labelAudioEffect
            // 
            this.labelAudioEffect.AutoSize = false;
            this.labelAudioEffect.Dock = System.Windows.Forms.DockStyle.Top;
            this.labelAudioEffect.Location = new System.Drawing.Point(28, 416);
            this.labelAudioEffect.Margin = new System.Windows.Forms.Padding(28, 12, 7, 0);
            this.labelAudioEffect.Name = "labelAudioEffect";
            this.labelAudioEffect.Size = new System.Drawing.Size(87, 12);
            this.labelAudioEffect.TabIndex = 19;
            this.labelAudioEffect.Text = "_Effect:";
            this.labelAudioEffect.TextAlignment = System.Drawing.ContentAlignment.TopRight;
            // 
            // labelAudioFactor
            // 
            this.labelAudioFactor.AutoSize = false;
            this.labelAudioFactor.Dock = System.Windows.Forms.DockStyle.Top;
            this.labelAudioFactor.Location = new System.Drawing.Point(28, 440);
            this.labelAudioFactor.Margin = new System.Windows.Forms.Padding(28, 12, 6, 0);
            this.labelAudioFactor.Name = "labelAudioFactor";
            this.labelAudioFactor.Size = new System.Drawing.Size(88, 20);
            this.labelAudioFactor.TabIndex = 17;
            this.labelAudioFactor.Text = "_Factor:";
            this.labelAudioFactor.TextAlignment = System.Drawing.ContentAlignment.TopRight;
            // 
            // sliderAudio
            // 
            this.tableLayoutPanelMain.SetColumnSpan(this.sliderAudio, 4);
            this.sliderAudio.Dock = System.Windows.Forms.DockStyle.Top;
            this.sliderAudio.Id = "94428d56-0baa-4461-966c-c177dc6a6731";
            this.sliderAudio.IsSnapToTickEnabled = true;
            this.sliderAudio.Location = new System.Drawing.Point(122, 435);
            this.sliderAudio.Margin = new System.Windows.Forms.Padding(0, 7, 7, 0);
            this.sliderAudio.Maximum = 100;
            this.sliderAudio.Name = "sliderAudio";
            this.sliderAudio.Size = new System.Drawing.Size(461, 26);
            this.sliderAudio.TabIndex = 133;
            this.sliderAudio.TickFrequency = 10;
            this.sliderAudio.ValueChanged += new Elegant.Ui.SliderValueChangedEventHandler(this.sliderAudio_ValueChanged);
            // 
            // textBoxAudioFactorValue
            // 
            this.tableLayoutPanelMain.SetColumnSpan(this.textBoxAudioFactorValue, 2);
            this.textBoxAudioFactorValue.Enabled = false;
            this.textBoxAudioFactorValue.Id = "ce2564c7-4d3a-4239-a37d-0d33a7c3f0d1";
            this.textBoxAudioFactorValue.Location = new System.Drawing.Point(590, 436);
            this.textBoxAudioFactorValue.Margin = new System.Windows.Forms.Padding(0, 8, 0, 0);
            this.textBoxAudioFactorValue.Name = "textBoxAudioFactorValue";
            this.textBoxAudioFactorValue.Size = new System.Drawing.Size(72, 23);
            this.textBoxAudioFactorValue.TabIndex = 14;
            this.textBoxAudioFactorValue.Text = "77";
            this.textBoxAudioFactorValue.TextEditorWidth = 66;
            // 
            // labelAudioFactorFrom
            // 
            this.tableLayoutPanelMain.SetColumnSpan(this.labelAudioFactorFrom, 2);
            this.labelAudioFactorFrom.Dock = System.Windows.Forms.DockStyle.Top;
            this.labelAudioFactorFrom.Location = new System.Drawing.Point(129, 461);
            this.labelAudioFactorFrom.Margin = new System.Windows.Forms.Padding(7, 0, 7, 0);
            this.labelAudioFactorFrom.Name = "labelAudioFactorFrom";
            this.labelAudioFactorFrom.Size = new System.Drawing.Size(376, 15);
            this.labelAudioFactorFrom.TabIndex = 138;
            this.labelAudioFactorFrom.Text = "Minimum";
            this.labelAudioFactorFrom.TextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // labelAudioFactorTo
            // 
            this.tableLayoutPanelMain.SetColumnSpan(this.labelAudioFactorTo, 2);
            this.labelAudioFactorTo.Dock = System.Windows.Forms.DockStyle.Top;
            this.labelAudioFactorTo.Location = new System.Drawing.Point(519, 461);
            this.labelAudioFactorTo.Margin = new System.Windows.Forms.Padding(7, 0, 16, 0);
            this.labelAudioFactorTo.Name = "labelAudioFactorTo";
            this.labelAudioFactorTo.Size = new System.Drawing.Size(55, 15);
            this.labelAudioFactorTo.TabIndex = 138;
            this.labelAudioFactorTo.Text = "Maximum";
            this.labelAudioFactorTo.TextAlignment = System.Drawing.ContentAlignment.TopRight;
            // 
            // flowLayoutPanelPictureOptions
            // 
            this.flowLayoutPanelPictureOptions.AutoSize = true;
            this.tableLayoutPanelMain.SetColumnSpan(this.flowLayoutPanelPictureOptions, 6);
            this.flowLayoutPanelPictureOptions.Controls.Add(this.checkBoxShowFactorGauge);
            this.flowLayoutPanelPictureOptions.Controls.Add(this.checkBoxShowBanner);
            this.flowLayoutPanelPictureOptions.Dock = System.Windows.Forms.DockStyle.Right;
            this.flowLayoutPanelPictureOptions.Location = new System.Drawing.Point(450, 200);
            this.flowLayoutPanelPictureOptions.Margin = new System.Windows.Forms.Padding(0, 7, 0, 14);
            this.flowLayoutPanelPictureOptions.Name = "flowLayoutPanelPictureOptions";
            this.flowLayoutPanelPictureOptions.Size = new System.Drawing.Size(272, 20);
            this.flowLayoutPanelPictureOptions.TabIndex = 139;
            // 
            // checkBoxShowFactorGauge
            // 
            this.checkBoxShowFactorGauge.Id = "d4bbd210-9c3c-4b52-9982-c3fbd1787b21";
            this.checkBoxShowFactorGauge.Location = new System.Drawing.Point(0, 0);
            this.checkBoxShowFactorGauge.Name = "checkBoxShowFactorGauge";
            this.checkBoxShowFactorGauge.Size = new System.Drawing.Size(154, 20);
            this.checkBoxShowFactorGauge.TabIndex = 1;
            this.checkBoxShowFactorGauge.Text = "_Show Factor Gauge";
            this.checkBoxShowFactorGauge.CheckedChanged += new System.EventHandler(this.checkBoxShowFactorGauge_CheckedChanged);
            // 
            // checkBoxShowBanner
            // 
            this.checkBoxShowBanner.Id = "101d229d-75dd-4295-8dfe-fb145678b8cb";
            this.checkBoxShowBanner.Location = new System.Drawing.Point(154, 0);
            this.checkBoxShowBanner.Name = "checkBoxShowBanner";
            this.checkBoxShowBanner.Size = new System.Drawing.Size(118, 20);
            this.checkBoxShowBanner.TabIndex = 1;
            this.checkBoxShowBanner.Text = "_Show Banner";
            this.checkBoxShowBanner.CheckedChanged += new System.EventHandler(this.CheckBoxShowBanner_CheckedChanged);
            // 
            // labelDummyPicture
            // 
            this.labelDummyPicture.AutoSize = false;
            this.labelDummyPicture.Location = new System.Drawing.Point(597, 123);
            this.labelDummyPicture.Margin = new System.Windows.Forms.Padding(7, 4, 7, 0);
            this.labelDummyPicture.Name = "labelDummyPicture";
            this.labelDummyPicture.Size = new System.Drawing.Size(27, 4);
            this.labelDummyPicture.TabIndex = 12;
            this.labelDummyPicture.Text = "100%";
            this.labelDummyPicture.TextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // labelDummyAudio
            // 
            this.labelDummyAudio.AutoSize = false;
            this.labelDummyAudio.Location = new System.Drawing.Point(597, 342);
            this.labelDummyAudio.Margin = new System.Windows.Forms.Padding(7, 4, 7, 0);
            this.labelDummyAudio.Name = "labelDummyAudio";
            this.labelDummyAudio.Size = new System.Drawing.Size(27, 4);
            this.labelDummyAudio.TabIndex = 13;
            this.labelDummyAudio.Text = "100%";
            this.labelDummyAudio.TextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // PresenterMediaSwitcherControl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(224)))), ((int)(((byte)(192)))));
            this.Controls.Add(this.tableLayoutPanelMain);
            this.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 204);
            this.Margin = new System.Windows.Forms.Padding(0);
            this.Name = "PresenterMediaSwitcherControl";
            this.Size = new System.Drawing.Size(722, 576);
            this.tableLayoutPanelMain.ResumeLayout(false);
            this.tableLayoutPanelMain.PerformLayout();
            this.flowLayoutPanelPictureOptions.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        public System.Windows.Forms.TableLayoutPanel tableLayoutPanelMain;
        private Elegant.Ui.TextBox textBoxPicture;
        private Elegant.Ui.TextBox textBoxAudio;
        private Elegant.Ui.Button buttonSelectAudio;
        private Elegant.Ui.Button buttonSelectPicture;
        private Elegant.Ui.Label labelErrorAudio;
        private Elegant.Ui.Separator separatorAudioSettings;
        private Elegant.Ui.Separator separatorPictureSettings;
        private Elegant.Ui.Label labelErrorPicture;
        private Elegant.Ui.Label labelAudioFactor;
        private Elegant.Ui.Slider sliderAudio;
        private Elegant.Ui.Label labelDummyPicture;
        private Elegant.Ui.ToggleButton buttonIndPicture;
        private Elegant.Ui.ToggleButton buttonIndAudio;
        private Elegant.Ui.Label labelAudioFactorFrom;
        private Elegant.Ui.Label labelAudioFactorTo;
        private Elegant.Ui.Label labelPictureEffect;
        private Elegant.Ui.Slider sliderPicture;
        private Elegant.Ui.Label labelPictureFactor;
        private Elegant.Ui.Label labelAudioEffect;
        private Elegant.Ui.Label labelPictureFactorFrom;
        private Elegant.Ui.Label labelPictureFactorTo;
        private Elegant.Ui.Label labelDummyAudio;
        private Elegant.Ui.TextBox textBoxAudioFactorValue;
        private Elegant.Ui.TextBox textBoxPictureFactorValue;
        private Elegant.Ui.CheckBox checkBoxShowBanner;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanelPictureOptions;
        private Elegant.Ui.CheckBox checkBoxShowFactorGauge;
    }
}
