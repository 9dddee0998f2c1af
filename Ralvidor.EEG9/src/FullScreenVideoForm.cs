/*
 * Hosts the video container registered for one media index in a borderless, caption-less tool
 * window, reusing the same container object the media manager holds instead of creating its own.
 * Resizing and layout requests only redraw that container. Window messages are first offered to
 * the keyboard manager together with the owning document form, so keys and wheel input act on the
 * document while this window has focus.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace Ralvidor.EEG9 {

    internal class FullScreenVideoForm : Form, IVideoForm {

        /// <summary>
        /// Arrow keys and character input are requested in reply to WM_GETDLGCODE, so they reach
        /// this window instead of being used for dialog navigation.
        /// </summary>
        const int WM_GETDLGCODE = 0x0087;
        const int DLGC_WANTARROWS = 0x0001;
        const int DLGC_WANTCHARS = 0x0080;

        int MediaIndex;
        MediaManager MediaMan;
        DocumentForm ParentDocForm;
        VideoContainer VideoCon;
        private System.ComponentModel.IContainer components;

        
        public FullScreenVideoForm(DocumentForm ParentDocForm, MediaManager MediaMan, int MediaIndex) {
            this.ParentDocForm = ParentDocForm;
            this.MediaMan = MediaMan;
            this.MediaIndex = MediaIndex;
            // The container is looked up once, here, and may be null when nothing is registered
            // for this index; every later use checks for null.
            VideoCon = MediaMan.GetRegisteredVideoContainer(MediaIndex);

            InitializeComponent();
        }

        #region IVideoForm members
        DocumentForm IVideoForm.GetDocumentForm() {
            return ParentDocForm;
        }

        void IVideoForm.UpdateLayoutAndRedraw() {
            if (VideoCon != null) {
                VideoCon.UpdateLayout();
                VideoCon.Redraw(true);
            }
        }

        void IVideoForm.UpdateCaption() {
        }
        #endregion IVideoForm members

        protected override void OnClosing(System.ComponentModel.CancelEventArgs e) {
        }


        /// <summary>
        /// While the form is disabled a resize causes no redraw.
        /// </summary>
        private void FullScreenVideoForm_Resize(object sender, EventArgs e) {
            if (!Enabled)
                return;

            if (VideoCon != null)
                VideoCon.Redraw(true);
        }

        protected override void WndProc(ref System.Windows.Forms.Message m) {

            if (m.Msg == WM_GETDLGCODE) {

                // The default handler runs first so its dialog code is kept and the want-arrows
                // and want-chars bits are ORed onto that result.
                base.WndProc(ref m); 
                m.Result = new IntPtr((DLGC_WANTARROWS | DLGC_WANTCHARS) | m.Result.ToInt32());
              
              
                return;
            } else {

                // Any message the keyboard manager reports as handled skips the base handler
                // entirely.
                if (!KeyboardManager.TryToProcessKeyboardOrWheelMessage(ParentDocForm, m)) {
                    base.WndProc(ref m);
                }
            }
        }

        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent() {
            this.SuspendLayout();
            // 
            // FullScreenVideoForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(555, 507);
            this.ControlBox = false;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.Name = "FullScreenVideoForm";
            this.ShowInTaskbar = false;
            this.Text = "FullScreenVideoForm";
            this.Resize += new System.EventHandler(this.FullScreenVideoForm_Resize);
            this.ResumeLayout(false);

        }
    }
}
