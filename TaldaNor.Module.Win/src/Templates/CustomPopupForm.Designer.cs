namespace TaldaNor.Module.Win.Templates {
    partial class CustomPopupForm {
        private void InitializeComponent() {
            this.SuspendLayout();
            // 
            // CustomPopupForm
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.ClientSize = new System.Drawing.Size(552, 382);
            this.Name = "CustomPopupForm";
            this.ResumeLayout(false);

        }
    }
}
