/*
 * Groups small WinForms controls used around the ribbon: a message strip with one optional button
 * that sizes its own height to the message, an empty subclass of ImageDropDownGallery, a
 * navigation bar that passes command keys and outside wheel messages to its parent, a button that
 * reports whether it is held down, and a progress bar with a label laid over it.
 * IntegratedErrorTipControl is created, optionally tuned with TuneView, and then shown, hidden or
 * refreshed through UpdateState and the UpdateStateEx overloads, which all end in the six-argument
 * overload.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Elegant.Ui;

using System.Drawing;
using Ralvidor.CommonData;
using Ralvidor.Win32API;


namespace Ralvidor.EEG9.Controls
{
    /// <summary>
    /// Интегрированный в ленту информационный текст с возможностью отображения одной кнопки.
    /// Локализация и округление размеров не выполняется.
    /// Использование: разместить на форме - инициализировать - показывать-скрывать-перечитывать нужные Properties.
    /// </summary>
    class IntegratedErrorTipControl : UserControl
    {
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


        private TableLayoutPanel tableLayoutPanelMessage;
        private Elegant.Ui.Label labelMessage;
        private Elegant.Ui.Button button;

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.tableLayoutPanelMessage = new System.Windows.Forms.TableLayoutPanel();
            this.labelMessage = new Elegant.Ui.Label();
            this.button = new Elegant.Ui.Button();
            this.tableLayoutPanelMessage.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanelMessage
            // 
            this.tableLayoutPanelMessage.AutoSize = true;
            this.tableLayoutPanelMessage.BackColor = System.Drawing.Color.Red;
            this.tableLayoutPanelMessage.ColumnCount = 2;
            this.tableLayoutPanelMessage.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanelMessage.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanelMessage.Controls.Add(this.labelMessage, 0, 0);
            this.tableLayoutPanelMessage.Controls.Add(this.button, 1, 0);
            this.tableLayoutPanelMessage.Location = new System.Drawing.Point(46, 32);
            this.tableLayoutPanelMessage.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.tableLayoutPanelMessage.Name = "tableLayoutPanelMessage";
            this.tableLayoutPanelMessage.RowCount = 1;
            this.tableLayoutPanelMessage.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanelMessage.Size = new System.Drawing.Size(262, 257);
            this.tableLayoutPanelMessage.TabIndex = 0;
            // 
            // labelMessage
            // 
            this.labelMessage.AutoSize = false;
            this.labelMessage.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.labelMessage.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.labelMessage.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.labelMessage.ImageToTextSpace = 8;
            this.labelMessage.Location = new System.Drawing.Point(0, 0);
            this.labelMessage.MinimumSize = new System.Drawing.Size(0, 44);
            this.labelMessage.Name = "labelMessage";
            this.labelMessage.Padding = new System.Windows.Forms.Padding(10, 0, 0, 0);
            this.labelMessage.Size = new System.Drawing.Size(140, 177);
            this.labelMessage.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", Ralvidor.EEG9.Properties.Resources.Sign_Warning)});
            this.labelMessage.TabIndex = 6;
            this.labelMessage.Text = "???";
            this.labelMessage.TextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            this.labelMessage.UseVisualThemeForBackground = false;
            // 
            // button
            // 
            this.button.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Left));
            this.button.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.button.Id = "5a1211b3-c3f9-4bce-9ae9-231477a4ae3c";
            this.button.Location = new System.Drawing.Point(164, 113);
            this.button.Margin = new System.Windows.Forms.Padding(5, 7, 10, 7);
            this.button.Name = "button";
            this.button.Size = new System.Drawing.Size(88, 31);
            this.button.TabIndex = 7;
            this.button.Text = "_The button";
            this.button.Click += new System.EventHandler(this.button_Click);
            // 
            // IntegratedErrorTipControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 17F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(192)))), ((int)(((byte)(255)))));
            this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.Controls.Add(this.tableLayoutPanelMessage);
            this.Font = new System.Drawing.Font("Segoe UI", 7F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.Margin = new System.Windows.Forms.Padding(0);
            this.Name = "IntegratedErrorTipControl";
            this.Size = new System.Drawing.Size(430, 377);
            this.tableLayoutPanelMessage.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        /// <summary>
        /// WideMode picks 7-pixel margins and a 44-pixel minimum height, otherwise 2-pixel margins
        /// and 22. The colors set here replace the designer's, so the strip uses the system info
        /// background with transparent children.
        /// </summary>
        public IntegratedErrorTipControl(bool WideMode = true)
        {
            InitializeComponent();
            this.SetStyle(ControlStyles.Selectable, false);

            labelMessage.Dock = DockStyle.Fill;
            labelMessage.AutoSize = true;
            if (WideMode)
            {
                labelMessage.Margin = new Padding(7, 7, 7, 7);
                labelMessage.MinimumSize = new Size(0, 44);
            }
            else
            {
                labelMessage.Margin = new Padding(2, 2, 2, 2);
                labelMessage.MinimumSize = new Size(0, 22);
            }
            tableLayoutPanelMessage.Dock = DockStyle.Fill;

            BackColor = SystemColors.Info;
            labelMessage.BackColor = Color.Transparent;
            tableLayoutPanelMessage.BackColor = Color.Transparent;
        }
        /// <summary>
        /// Replaces the minimum height set by the constructor with 42, then applies the localized
        /// button text, tip and scaled size.
        /// </summary>
        public void TuneView()
        {
            labelMessage.MinimumSize = new Size(0, 42);
            Localize();
            ResizeControls();
        }

        private void Localize()
        {
            button.Text = Strings.MeasureDlg_buttonRecalc;
            button.ScreenTip.Text = Strings.MeasureDlg_buttonRecalc_Tip;
        }
        private void ResizeControls()
        {
            SizingAndSpacing.SetButtonBaseWidth(button, false, 75);
            button.Height = SizingAndSpacing.ScaledPixels(26);
        }

        /// <summary>
        /// The strip is shown for every state except Success, with the default recalc button text
        /// and no tip.
        /// </summary>
        public void UpdateState(Ralvidor.EEG9.Managers.InstantMeasureState state, bool MappingMode, bool RecalcButtonVisible)
        {
            int unused;
            var txt = Ralvidor.EEG9.Managers.InstantMeasureManager.FormatStateDescription(state, MappingMode, out unused);
            var show = state != Ralvidor.EEG9.Managers.InstantMeasureState.Success;
            UpdateStateEx(show, txt, RecalcButtonVisible, true, null, null);
        }

        /// <summary>
        /// A null message hides the strip, and the empty button text keeps the button hidden.
        /// </summary>
        public void UpdateStateEx(string Text)
        {
            bool Showed = Text != null;
            UpdateStateEx(Showed, Text, false, false, "", null);
        }
        public void UpdateStateEx(bool Showed, string Text)
        {
            UpdateStateEx(Showed, Text, false, false, "", null);
        }

        /// <summary>
        /// Lays out the strip for the given message. SuspendLayout sits inside the try so the
        /// finally always resumes layout, including on the early return when there is no parent,
        /// which leaves every property unchanged.
        /// </summary>
        public void UpdateStateEx(bool Showed, string Text, bool ButtonVisible, bool ButtonEnabled, string ButtonText = null, string ButtonTipText = null)
        {
            try
            {
                SuspendLayout();

                if (this.Parent == null) { return; }

                var parentWidth = this.Parent.Width;

                // Hidden when the parent is 50 scaled pixels wide or less, even if Showed is true.
                this.Visible = Showed && parentWidth > SizingAndSpacing.ScaledPixels(50);


                button.Text = ButtonText == null ? Strings.MeasureDlg_buttonRecalc : ButtonText;
                button.ScreenTip.Text = ButtonTipText;
                // The button needs a parent wider than 1.6 times its current width; an 88-pixel
                // button needs more than 140.8 pixels, so at least 141.
                button.Visible = ButtonVisible && parentWidth > button.Width * 1.6 && !string.IsNullOrEmpty(button.Text);
                button.Enabled = ButtonEnabled;

                int height;
                // The height follows the message only when the label has room for it. The
                // preferred height at the current width is raised to MinimumSize and padded by 8
                // scaled pixels at top and bottom; for example, 20 px of text with a 44 minimum
                // gives 44 + 16 = 60 at 100%. A narrower label gets a single space and a fixed 44
                // scaled pixels.
                if (labelMessage.Width > SizingAndSpacing.ScaledPixels(70))
                {
                    labelMessage.Text = Text;
                    Size size = labelMessage.GetPreferredSize(labelMessage.ClientSize);
                    int textHeight = size.Height;

                    if (textHeight < labelMessage.MinimumSize.Height)
                        textHeight = labelMessage.MinimumSize.Height;

                    height = textHeight + SizingAndSpacing.ScaledPixels(8) * 2;
                }
                else
                {
                    labelMessage.Text = " ";
                    height = SizingAndSpacing.ScaledPixels(44);
                }
                this.Height = height;

                // The button width is recomputed because its text may have just changed.
                if (!string.IsNullOrEmpty(button.Text)) { SizingAndSpacing.SetButtonBaseWidth(button, false, 75); }


            }
            finally
            {
                this.ResumeLayout(true);
            }

        }

        public event EventHandler OnButtonClick;
        /// <summary>
        /// Raises OnButtonClick with this control as sender, not the inner button.
        /// </summary>
        private void button_Click(object sender, EventArgs e)
        {
            if (this.OnButtonClick != null)
            {
                this.OnButtonClick(this, new EventArgs());
            }
        }

    }


    internal class SplitButtonDropDownGallery : Ralvidor.EEG9.Controls.ImageDropDownGallery
    {
        public SplitButtonDropDownGallery()
        {
        }
    }


    internal class MyNavigationBar : GroupedNavigationBar
    {
        /// <summary>
        /// Every command key message is sent to the parent window and reported as handled, so the
        /// bar itself never acts on command keys.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message m, Keys keyData)
        {
            Win32.SendMessage(this.Parent.Handle, (uint)m.Msg, (uint)(int)m.WParam, (uint)(int)m.LParam);
            return true;
        }

        protected override void WndProc(ref Message m)
        {
            const int WM_MOUSEWHEEL = 0x20A;

            // WM_MOUSEWHEEL carries the cursor position in screen coordinates as two signed 16-bit
            // values in LParam, x low and y high. Converting to the parent's client space lets it
            // be compared with Bounds, which is in parent coordinates. A wheel over the bar
            // scrolls it; anywhere else the message goes to the parent.
            if (m.Msg == WM_MOUSEWHEEL)
            {
                Point mousePos;
                var mp = BitConverter.GetBytes((uint)(int)m.LParam);
                int x = BitConverter.ToInt16(mp, 0);
                int y = BitConverter.ToInt16(mp, 2);
                mousePos = new Point(x, y);

                mousePos = this.Parent.PointToClient(mousePos);

                if (this.Bounds.Contains(mousePos))
                {
                    base.WndProc(ref m);
                }
                else
                {
                    Win32.SendMessage(this.Parent.Handle, (uint)m.Msg, (uint)m.WParam.ToInt64(), (uint)(int)m.LParam);
                }

                return;
            }

            base.WndProc(ref m);
        }
    }

    internal class PressedButton : Elegant.Ui.Button
    {
        /// <summary>
        /// Set before base handling so MouseDown handlers already see it true, and cleared whenever
        /// mouse capture changes, such as when the mouse is released.
        /// </summary>
        public bool IsPressed { get; private set; }
        protected override void OnMouseDown(MouseEventArgs e)
        {
            IsPressed = true;

            base.OnMouseDown(e);
        }
        protected override void OnMouseCaptureChanged(EventArgs e)
        {
            IsPressed = false;

            base.OnMouseCaptureChanged(e);
        }
    }

    public class ProgressBarWithText : UserControl
    {
        private System.ComponentModel.IContainer components = null;

        private Elegant.Ui.ProgressBar progressBar;
        private Elegant.Ui.Label label;

        public ProgressBarWithText()
        {
            InitializeComponent();

            // The label moves from this control into the progress bar, so the bar shows through
            // the label's transparent background behind the text.
            label.Parent = progressBar;
        }

        /// <summary>
        /// BarFont, BarText and BarStyle pass straight through to the inner label and progress bar.
        /// </summary>
        public Font BarFont
        {
            get { return this.label.Font; }
            set { this.label.Font = value; }
        }

        public string BarText
        {
            get { return this.label.Text; }
            set { this.label.Text = value; }
        }

        public ProgressBarStyle BarStyle
        {
            get { return this.progressBar.Style; }
            set { this.progressBar.Style = value; }
        }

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
            this.progressBar = new Elegant.Ui.ProgressBar();
            this.label = new Elegant.Ui.Label();
            this.SuspendLayout();
            // 
            // progressBar
            // 
            this.progressBar.Dock = System.Windows.Forms.DockStyle.Fill;
            this.progressBar.Id = "f370ed9d-c31e-4315-b09a-1cfd3337b9db";
            this.progressBar.Location = new System.Drawing.Point(0, 0);
            this.progressBar.Name = "progressBar";
            this.progressBar.Size = new System.Drawing.Size(165, 26);
            this.progressBar.TabIndex = 0;
            this.progressBar.Text = "progressBar1";
            // 
            // label
            // 
            this.label.BackColor = System.Drawing.Color.Transparent;
            this.label.Dock = System.Windows.Forms.DockStyle.Fill;
            this.label.Location = new System.Drawing.Point(0, 0);
            this.label.Name = "label";
            this.label.Size = new System.Drawing.Size(165, 26);
            this.label.TabIndex = 1;
            this.label.Text = "Searching...";
            this.label.TextAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // ProgressBarWithText
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.label);
            this.Controls.Add(this.progressBar);
            this.Name = "ProgressBarWithText";
            this.Size = new System.Drawing.Size(165, 26);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
