/*
 * Presents one media slot in a separate tool window, in full-screen or another presenter mode,
 * without a control box or taskbar entry. The constructor records the document form, manager, slot
 * and starting bounds, and the Load handler applies those bounds. WndProc can make the window
 * click-through, adds flags to the dialog code, and hands other messages to KeyboardManager for
 * the parent document before default processing.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Ralvidor.EEG9.BioFeedback
{
    internal class BiofeedbackPresenterFullScreenForm : Form, IPresenterForm
    {
        private bool DebugMode = false;

        private int MediaIndex = 0;
        private BioFeedbackManager bfbMan = null;
        private DocumentForm ParentDocForm;

        /// <summary>
        /// Empty means keep the designer size and position; any other value replaces Bounds on
        /// Load.
        /// </summary>
        private System.Drawing.Rectangle StartUpBounds = System.Drawing.Rectangle.Empty;

        private PresenterFullScreenFormMode FormMode { get; set; }

        /// <summary>
        /// While true, WM_NCHITTEST is answered with HTTRANSPARENT, so the mouse falls through to
        /// windows beneath.
        /// </summary>
        private bool _transparentHitEnabled = false;
        const int WM_NCHITTEST = 0x0084;
        const int HTTRANSPARENT = (-1);

        #region laba
        private System.ComponentModel.IContainer components = null;
        #endregion laba

        public BiofeedbackPresenterFullScreenForm()
        {
            this.InitializeComponent();
        }

        public PresenterFullScreenFormMode GetFormMode()
        {
            return FormMode;
        }

        public BiofeedbackPresenterFullScreenForm(DocumentForm ParentDocForm,
            System.Drawing.Rectangle StartUpBounds, PresenterFullScreenFormMode FormMode, int MediaIndex)
        {
            this.ParentDocForm = ParentDocForm;
             
            this.bfbMan = ParentDocForm.BFBMan;

            this.StartUpBounds = StartUpBounds;
            this.FormMode = FormMode;
            // Standard is turned into FullScreen, so for forms made by this constructor
            // GetFormMode never reports Standard.
            if (this.FormMode == PresenterFullScreenFormMode.Strandard)
            {
                this.FormMode = PresenterFullScreenFormMode.FullScreen;
            }
            this.MediaIndex = MediaIndex;

            // Runs after the fields are set, because the Load handler it wires up reads
            // StartUpBounds.
            this.InitializeComponent();

            _transparentHitEnabled = false;
        }

        private void BiofeedbackPresenterFullScreenForm_Load(object sender, EventArgs e)
        {
            if (this.StartUpBounds != Rectangle.Empty)
            {
                this.Bounds = this.StartUpBounds;
            }
        }

        /// <summary>
        /// Left empty and base is not called, so the Closing event is not raised through this
        /// override.
        /// </summary>
        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
        }


        public bool TransparentHitEnabled_
        {
            get { return _transparentHitEnabled; }
            set { _transparentHitEnabled = value; }
        }

        protected override void WndProc(ref Message m)
        {
            // The hit-test check comes first and returns without calling base, so no other
            // handling sees that message while the flag is on.
            if (TransparentHitEnabled_ && m.Msg == BiofeedbackPresenterFullScreenForm.WM_NCHITTEST)
            {
                m.Result = (IntPtr)BiofeedbackPresenterFullScreenForm.HTTRANSPARENT;
                return;
            }
            if (m.Msg == 0x0087)  // WM_GETDLGCODE
            {
                base.WndProc(ref m);
                // Base computes the default dialog code first, then two extra flags are ORed in.
                m.Result = (IntPtr)((int)(0x1 | 0x80) | (int)m.Result);
                return;
            }
            // The keyboard manager gets first refusal, routed to the parent document; base runs
            // only when it reports the message unhandled.
            if (!Ralvidor.EEG9.KeyboardManager.TryToProcessKeyboardOrWheelMessage(this.ParentDocForm, m))
                base.WndProc(ref m);
        }

        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams result = base.CreateParams;
                // The extended style is added every time the window handle is created.
                result.ExStyle |= 0x20;  // WS_EX_TRANSPARENT
                return result;
            }
        }

        public DocumentForm GetDocumentForm()
        {
            return null;
        }

        public void UpdateLayoutAndRedraw()
        {
        }

        public void UpdateCaption()
        {
        }


        #region laboratory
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
            this.SuspendLayout();
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(555, 507);
            this.ControlBox = false;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.Name = "BiofeedbackPresenterFullScreenForm";
            this.ShowInTaskbar = false;
            this.Text = "FullScreenVideoForm";
            this.Load += new System.EventHandler(this.BiofeedbackPresenterFullScreenForm_Load);
            this.ResumeLayout(false);
        }
        #endregion laboratory

    }
}
