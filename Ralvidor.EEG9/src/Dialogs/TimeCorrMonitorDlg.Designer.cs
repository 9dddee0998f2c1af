namespace Ralvidor.EEG9.Dialogs
{
    partial class TimeCorrMonitorDlg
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

        private void InitializeComponent()
        {
            this.panel1 = new Elegant.Ui.Panel();
            this.horizontalScrollBarX = new Elegant.Ui.HorizontalScrollBar();
            this.labelKCoarse = new Elegant.Ui.Label();
            this.labelKLight = new Elegant.Ui.Label();
            this.labelY = new Elegant.Ui.Label();
            this.labelX = new Elegant.Ui.Label();
            this.horizontalScrollBarKCoarse = new Elegant.Ui.HorizontalScrollBar();
            this.horizontalScrollBarKLight = new Elegant.Ui.HorizontalScrollBar();
            this.horizontalScrollBarYTime = new Elegant.Ui.HorizontalScrollBar();
            this.horizontalScrollBarXValue = new Elegant.Ui.HorizontalScrollBar();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.horizontalScrollBarX);
            this.panel1.Controls.Add(this.labelKCoarse);
            this.panel1.Controls.Add(this.labelKLight);
            this.panel1.Controls.Add(this.labelY);
            this.panel1.Controls.Add(this.labelX);
            this.panel1.Controls.Add(this.horizontalScrollBarKCoarse);
            this.panel1.Controls.Add(this.horizontalScrollBarKLight);
            this.panel1.Controls.Add(this.horizontalScrollBarYTime);
            this.panel1.Controls.Add(this.horizontalScrollBarXValue);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel1.Location = new System.Drawing.Point(0, 518);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(689, 173);
            this.panel1.TabIndex = 0;
            this.panel1.Text = "panel1";
            // 
            // horizontalScrollBarX
            // 
            this.horizontalScrollBarX.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.horizontalScrollBarX.LargeChange = 1;
            this.horizontalScrollBarX.Location = new System.Drawing.Point(0, 147);
            this.horizontalScrollBarX.Maximum = 100;
            this.horizontalScrollBarX.Minimum = 0;
            this.horizontalScrollBarX.Name = "horizontalScrollBarX";
            this.horizontalScrollBarX.Size = new System.Drawing.Size(680, 17);
            this.horizontalScrollBarX.SmallChange = 1;
            this.horizontalScrollBarX.TabIndex = 4;
            this.horizontalScrollBarX.Text = "horizontalScrollBar1";
            this.horizontalScrollBarX.Value = 0;
            this.horizontalScrollBarX.ValueChanged += new System.EventHandler<Elegant.Ui.ScrollBarValueChangedEventArgs>(this.horizontalScrollBarX_ValueChanged);
            // 
            // labelKCoarse
            // 
            this.labelKCoarse.Location = new System.Drawing.Point(9, 80);
            this.labelKCoarse.Name = "labelKCoarse";
            this.labelKCoarse.Size = new System.Drawing.Size(28, 13);
            this.labelKCoarse.TabIndex = 3;
            this.labelKCoarse.Text = "K:";
            // 
            // labelKLight
            // 
            this.labelKLight.Location = new System.Drawing.Point(9, 63);
            this.labelKLight.Name = "labelKLight";
            this.labelKLight.Size = new System.Drawing.Size(28, 13);
            this.labelKLight.TabIndex = 3;
            this.labelKLight.Text = "K:";
            // 
            // labelY
            // 
            this.labelY.Location = new System.Drawing.Point(9, 35);
            this.labelY.Name = "labelY";
            this.labelY.Size = new System.Drawing.Size(28, 13);
            this.labelY.TabIndex = 3;
            this.labelY.Text = "Y:";
            // 
            // labelX
            // 
            this.labelX.Location = new System.Drawing.Point(9, 9);
            this.labelX.Name = "labelX";
            this.labelX.Size = new System.Drawing.Size(28, 13);
            this.labelX.TabIndex = 3;
            this.labelX.Text = "X:";
            // 
            // horizontalScrollBarKCoarse
            // 
            this.horizontalScrollBarKCoarse.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.horizontalScrollBarKCoarse.LargeChange = 10;
            this.horizontalScrollBarKCoarse.Location = new System.Drawing.Point(37, 80);
            this.horizontalScrollBarKCoarse.Maximum = 100;
            this.horizontalScrollBarKCoarse.Minimum = 0;
            this.horizontalScrollBarKCoarse.Name = "horizontalScrollBarKCoarse";
            this.horizontalScrollBarKCoarse.Size = new System.Drawing.Size(643, 17);
            this.horizontalScrollBarKCoarse.SmallChange = 1;
            this.horizontalScrollBarKCoarse.TabIndex = 2;
            this.horizontalScrollBarKCoarse.Text = "horizontalScrollBar1";
            this.horizontalScrollBarKCoarse.Value = 0;
            this.horizontalScrollBarKCoarse.ValueChanged += new System.EventHandler<Elegant.Ui.ScrollBarValueChangedEventArgs>(this.horizontalScrollBarKCoarse_ValueChanged);
            // 
            // horizontalScrollBarKLight
            // 
            this.horizontalScrollBarKLight.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.horizontalScrollBarKLight.LargeChange = 10;
            this.horizontalScrollBarKLight.Location = new System.Drawing.Point(37, 63);
            this.horizontalScrollBarKLight.Maximum = 100;
            this.horizontalScrollBarKLight.Minimum = 0;
            this.horizontalScrollBarKLight.Name = "horizontalScrollBarKLight";
            this.horizontalScrollBarKLight.Size = new System.Drawing.Size(643, 17);
            this.horizontalScrollBarKLight.SmallChange = 1;
            this.horizontalScrollBarKLight.TabIndex = 2;
            this.horizontalScrollBarKLight.Text = "horizontalScrollBar1";
            this.horizontalScrollBarKLight.Value = 0;
            this.horizontalScrollBarKLight.ValueChanged += new System.EventHandler<Elegant.Ui.ScrollBarValueChangedEventArgs>(this.horizontalScrollBarK_ValueChanged);
            // 
            // horizontalScrollBarYTime
            // 
            this.horizontalScrollBarYTime.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.horizontalScrollBarYTime.LargeChange = 10;
            this.horizontalScrollBarYTime.Location = new System.Drawing.Point(37, 35);
            this.horizontalScrollBarYTime.Maximum = 100;
            this.horizontalScrollBarYTime.Minimum = 0;
            this.horizontalScrollBarYTime.Name = "horizontalScrollBarYTime";
            this.horizontalScrollBarYTime.Size = new System.Drawing.Size(643, 17);
            this.horizontalScrollBarYTime.SmallChange = 1;
            this.horizontalScrollBarYTime.TabIndex = 1;
            this.horizontalScrollBarYTime.Text = "horizontalScrollBar1";
            this.horizontalScrollBarYTime.Value = 0;
            this.horizontalScrollBarYTime.ValueChanged += new System.EventHandler<Elegant.Ui.ScrollBarValueChangedEventArgs>(this.horizontalScrollBarYTime_ValueChanged);
            // 
            // horizontalScrollBarXValue
            // 
            this.horizontalScrollBarXValue.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.horizontalScrollBarXValue.LargeChange = 10;
            this.horizontalScrollBarXValue.Location = new System.Drawing.Point(37, 9);
            this.horizontalScrollBarXValue.Maximum = 100;
            this.horizontalScrollBarXValue.Minimum = 0;
            this.horizontalScrollBarXValue.Name = "horizontalScrollBarXValue";
            this.horizontalScrollBarXValue.Size = new System.Drawing.Size(643, 17);
            this.horizontalScrollBarXValue.SmallChange = 1;
            this.horizontalScrollBarXValue.TabIndex = 0;
            this.horizontalScrollBarXValue.Text = "horizontalScrollBar1";
            this.horizontalScrollBarXValue.Value = 0;
            this.horizontalScrollBarXValue.ValueChanged += new System.EventHandler<Elegant.Ui.ScrollBarValueChangedEventArgs>(this.horizontalScrollBarXValue_ValueChanged);
            // 
            // TimeCorrMonitorDlg
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(689, 691);
            this.Controls.Add(this.panel1);
            this.Name = "TimeCorrMonitorDlg";
            this.Text = "TimeCorrMonitorDlg";
            this.Shown += new System.EventHandler(this.TimeCorrMonitorDlg_Shown);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.TimeCorrMonitorDlg_Paint);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);

        }

        private Elegant.Ui.Panel panel1;
        private Elegant.Ui.HorizontalScrollBar horizontalScrollBarYTime;
        private Elegant.Ui.HorizontalScrollBar horizontalScrollBarXValue;
        private Elegant.Ui.Label labelKLight;
        private Elegant.Ui.Label labelY;
        private Elegant.Ui.Label labelX;
        private Elegant.Ui.HorizontalScrollBar horizontalScrollBarKLight;
        private Elegant.Ui.HorizontalScrollBar horizontalScrollBarX;
        private Elegant.Ui.Label labelKCoarse;
        private Elegant.Ui.HorizontalScrollBar horizontalScrollBarKCoarse;
    }
}
