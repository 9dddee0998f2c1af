namespace Ralvidor.EEG9.Controls.HeadControl_
{
    partial class HeadControl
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
            this.pictureBoxHead = new System.Windows.Forms.PictureBox();
            this.buttonTest = new Elegant.Ui.Button();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxHead)).BeginInit();
            this.SuspendLayout();
            // 
            // pictureBoxHead
            // 
            this.pictureBoxHead.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pictureBoxHead.Location = new System.Drawing.Point(0, 0);
            this.pictureBoxHead.Name = "pictureBoxHead";
            this.pictureBoxHead.Size = new System.Drawing.Size(408, 357);
            this.pictureBoxHead.TabIndex = 0;
            this.pictureBoxHead.TabStop = false;
            // 
            // buttonTest
            // 
            this.buttonTest.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.buttonTest.Id = "0834b73b-de85-4383-aa54-54358c1f23e8";
            this.buttonTest.ImageToTextSpace = 3;
            this.buttonTest.Location = new System.Drawing.Point(21, 20);
            this.buttonTest.Name = "buttonTest";
            this.buttonTest.Size = new System.Drawing.Size(72, 24);
            this.buttonTest.TabIndex = 54;
            this.buttonTest.Tag = "40";
            this.buttonTest.Text = "_Test";
            this.buttonTest.TextImageRelation = System.Windows.Forms.TextImageRelation.TextAboveImage;
            // 
            // HeadControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.buttonTest);
            this.Controls.Add(this.pictureBoxHead);
            this.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.Name = "HeadControl";
            this.Size = new System.Drawing.Size(408, 357);
            this.Resize += new System.EventHandler(this.HeadControl_Resize);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxHead)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.PictureBox pictureBoxHead;
        private Elegant.Ui.Button buttonTest;
    }
}
