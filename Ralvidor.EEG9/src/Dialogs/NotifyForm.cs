/*
 * A borderless notification window with no taskbar entry that draws one message beside an
 * information icon. The constructor fixes the form at 550 by 50 and places its bottom-right corner
 * either at the given point or at the bottom-right of the rightmost screen's working area. SetText
 * only stores the message; each paint of the panel measures it, resizes the panel to fit, and
 * draws it to the right of the icon.
 */
using System.Windows.Forms;
using System.Drawing;
using Elegant.Ui;
using System.Windows.Forms.VisualStyles;

namespace Ralvidor.EEG9.Dialogs
{
    public class NotifyForm : Form
    {

        private const int MAIN_INSTRUCTION_LEFT_MARGIN = 48;
        private const int MAIN_INSTRUCTION_RIGHT_MARGIN = 8;
        private const int LEFT_MARGIN = 10;
        private const int TOP_MARGIN = 10;
        private const int ARROW_WIDTH = 19;
        private int MainInstructionHeight;

        private string mainInstruction = "Main Instruction Text";
        private Color mainInstructionColor = Color.FromArgb(0,51,153);
        private Font mainInstructionFont = new Font("Segoe UI", 12, FontStyle.Regular, GraphicsUnit.Point, 0);
        private System.ComponentModel.IContainer components;
        private Elegant.Ui.Panel PanelMainInstruction;
        private Elegant.Ui.PictureBox picIcon;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel;

        public NotifyForm(Point RightBottomParentPoint)
        {
            InitializeComponent();
            this.Text = string.Empty;
            //< icon >
            picIcon.Image = SystemIcons.Information.ToBitmap();
            //</ icon >
            flowLayoutPanel.BackColor = Skin.GetPanelBackColor();
            //< form size and position >
            this.Width = 550;
            this.Height = 50;
            this.StartPosition = FormStartPosition.Manual;
            // Point.Empty is the sentinel for no parent corner, so a real corner at (0,0) also
            // takes the screen-based placement.
            if (RightBottomParentPoint != Point.Empty)
            {
                this.Left = RightBottomParentPoint.X - this.Width;
                this.Top = RightBottomParentPoint.Y - this.Height;
            }
            else {
                var MainScreen = Screen.AllScreens[0];
                // Keeps the screen whose working area reaches furthest right; on a tie the earlier
                // screen in AllScreens stays.
                foreach (var screen in Screen.AllScreens)
                {
                    if (screen.WorkingArea.Right > MainScreen.WorkingArea.Right)
                        MainScreen = screen;
                }

                this.Left = MainScreen.WorkingArea.Right - this.Width;
                this.Top = MainScreen.WorkingArea.Bottom - this.Height;
            }
            //</ form size and position >
        }

        internal void SetText(string Message)
        {
            this.mainInstruction = Message;
        }

        private void PanelMainInstruction_Paint(object sender, PaintEventArgs e)
        {
            SizeF sz = GetMainInstructionTextSizeF();
            e.Graphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.ClearTypeGridFit;
            using (SolidBrush brush = new SolidBrush(mainInstructionColor))
                e.Graphics.DrawString(mainInstruction, mainInstructionFont, brush, new RectangleF(new PointF(SizingAndSpacing.ScaledPixels(MAIN_INSTRUCTION_LEFT_MARGIN), SizingAndSpacing.ScaledPixels(12)), sz));
        }

        private SizeF GetMainInstructionTextSizeF()
        {
            // The width leaves 40 scaled pixels of margin, and the 5000 height lets wrapped text
            // grow without being cut off.
            SizeF boundingBox = new SizeF(this.PanelMainInstruction.Width - SizingAndSpacing.ScaledPixels(40), 5000);
            SizeF sz;
            using (Graphics g = Graphics.FromHwnd(Handle))
                sz = g.MeasureString(mainInstruction, mainInstructionFont, boundingBox); // I want to leave some space 
            sz.Height += SizingAndSpacing.ScaledPixels(4);
            MainInstructionHeight = (int)sz.Height + SizingAndSpacing.ScaledPixels(4);
            // Height is the larger of text height + 10 and icon height + 24 (all scaled); at scale
            // 1 with a 32-pixel icon and text measured at 20, the text side gives 38 and the icon
            // side 56, so the panel is 56 high.
            PanelMainInstruction.Height = ((MainInstructionHeight + SizingAndSpacing.ScaledPixels(10)) > (SystemIcons.Exclamation.Height + SizingAndSpacing.ScaledPixels(14)+ SizingAndSpacing.ScaledPixels(10))) ? (MainInstructionHeight + SizingAndSpacing.ScaledPixels(10)) : (SystemIcons.Exclamation.Height + SizingAndSpacing.ScaledPixels(14) + SizingAndSpacing.ScaledPixels(10));
            return sz;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.PanelMainInstruction = new Elegant.Ui.Panel();
            this.picIcon = new Elegant.Ui.PictureBox();
            this.flowLayoutPanel = new System.Windows.Forms.FlowLayoutPanel();

            this.PanelMainInstruction.SuspendLayout();
            this.flowLayoutPanel.SuspendLayout();
            this.SuspendLayout();

            this.PanelMainInstruction.Controls.Add(this.picIcon);
            this.PanelMainInstruction.Location = new System.Drawing.Point(0, 0);
            this.PanelMainInstruction.Name = "PanelMainInstruction";
            this.PanelMainInstruction.Size = new System.Drawing.Size(354, 128);
            this.PanelMainInstruction.TabIndex = 0;
            this.PanelMainInstruction.Text = "panel1";
            this.PanelMainInstruction.Paint += new System.Windows.Forms.PaintEventHandler(this.PanelMainInstruction_Paint);

            this.picIcon.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.picIcon.Location = new System.Drawing.Point(9, 9);
            this.picIcon.Name = "picIcon";
            this.picIcon.Size = new System.Drawing.Size(32, 32);
            this.picIcon.SizeMode = Elegant.Ui.PictureBoxSizeMode.Zoom;
            this.picIcon.TabIndex = 1;
            this.picIcon.TabStop = false;
            this.picIcon.Text = "pictureBox1";

            this.flowLayoutPanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.flowLayoutPanel.Controls.Add(this.PanelMainInstruction);
            this.flowLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.flowLayoutPanel.Location = new System.Drawing.Point(0, 0);
            this.flowLayoutPanel.Name = "flowLayoutPanel";
            this.flowLayoutPanel.Size = new System.Drawing.Size(366, 137);
            this.flowLayoutPanel.TabIndex = 1;

            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(366, 137);
            this.Controls.Add(flowLayoutPanel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.ImeMode = System.Windows.Forms.ImeMode.Disable;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "NotifyForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Text = "...";
            this.PanelMainInstruction.ResumeLayout(false);
            this.flowLayoutPanel.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }


}
