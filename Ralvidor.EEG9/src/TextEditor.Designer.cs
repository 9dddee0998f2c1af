namespace Ralvidor.EEG9
{
    partial class TextEditor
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
            this.textBox = new Elegant.Ui.TextBox();
            this.pictureBox = new Elegant.Ui.PictureBox();
            this.SuspendLayout();
            // 
            // textBox
            // 
            this.textBox.Id = "d8de44e9-8b1c-4863-bd65-83c5f233c10d";
            this.textBox.Location = new System.Drawing.Point(45, 19);
            this.textBox.Name = "textBox";
            this.textBox.Size = new System.Drawing.Size(181, 23);
            this.textBox.TabIndex = 0;
            this.textBox.TextEditorWidth = 175;
            // 
            // pictureBox
            // 
            this.pictureBox.Location = new System.Drawing.Point(9, 19);
            this.pictureBox.Name = "pictureBox";
            this.pictureBox.Size = new System.Drawing.Size(19, 23);
            this.pictureBox.TabIndex = 1;
            this.pictureBox.TabStop = false;
            this.pictureBox.Text = "pictureBox1";
            // 
            // TextEditor
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.ClientSize = new System.Drawing.Size(388, 78);
            this.ControlBox = false;
            this.Controls.Add(this.pictureBox);
            this.Controls.Add(this.textBox);
            this.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "TextEditor";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Deactivate += new System.EventHandler(this.NameCustomEditor_Deactivate);
            this.Load += new System.EventHandler(this.NameCustomEditor_Load);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.NameCustomEditor_KeyDown);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private Elegant.Ui.TextBox textBox;
        private Elegant.Ui.PictureBox pictureBox;
    }
}
