/*
 * Shows the video of one media index in a dockable window. The window creates or reuses the media
 * manager's registered VideoContainer when it becomes visible and releases it when hidden. The
 * container object is shared through the media manager rather than owned by the form.
 * CreateInternalControls must run before visibility changes touch the container; until then only
 * Showed is updated. After every create or destroy, the media manager rechecks container states.
 * It then reinitialises the media when the set of containers changed, and otherwise only redraws.
 */
using System;
using System.Windows.Forms;
using System.Text;
using System.Collections.Generic;

namespace Ralvidor.EEG9 {
    using Ralvidor.EEG9.Dialogs;

    class VideoForm : DockableForm, IVideoForm {
        bool DebugMode;
        public int MediaIndex { get; private set; }
        /// <summary>
        /// The media index is appended after '#', so two video windows of one document persist
        /// under distinct keys.
        /// </summary>
        protected override string GetPersistString() {
            return base.GetPersistString() + "#" + MediaIndex;
        }

        MediaManager MediaMan;
        public VideoContainer VideoCon;


        public int TrackID {
            get {
                if (VideoCon != null)
                    return VideoCon.TrackID;

                // -1 means no container is attached.
                return -1;
            }
        }


        public VideoForm(DocumentForm ParentDocForm, int MediaIndex)
            : base(ParentDocForm) {

            MediaMan = ParentDocForm.MediaMan;
            this.MediaIndex = MediaIndex;

            BackColor = this.BackColor = System.Drawing.Color.FromArgb(74, 77, 78);


            this.Resize += new EventHandler(OnResize);
            VisibleDockStateChangedEvent += new VisibleDockStateChangedEventHandler(OnVisibleDockStateChangedEvent);
        }

        /// <summary>
        /// The InternalControlsCreated flag makes this run at most once, and TuneView runs after
        /// the flag is set.
        /// </summary>
        public override void CreateInternalControls() {
            if (InternalControlsCreated)
                return;

            InitializeComponent();
            DisableChildrenFocus(this);
            InternalControlsCreated = true;
            TuneView();
        }

        public override void TuneView() {
            UpdateCaption();
            if (VideoCon != null)
                VideoCon.Localize();
        }

        /// <summary>
        /// Reuses the container registered for MediaIndex. A disposed one is unregistered and
        /// replaced by a new registered container. Returns true only when a new container was
        /// created. Existing child controls are cleared before the container is added, so the
        /// container is moved into this form from any previous parent.
        /// </summary>
        private bool CreateVideoContainer() {
            bool Result = false;

            try {
                this.SuspendLayout();

                if (MediaMan != null) {
                    VideoContainer Cont = MediaMan.GetRegisteredVideoContainer(MediaIndex);
                    if ((Cont != null) && Cont.IsDisposed) {
                        MediaMan.DestroyMediaContainer(Cont);
                        Cont = null;
                    }

                    if (Cont == null) {
                        Cont = new VideoContainer(MediaMan, MediaIndex);
                        Cont.Dock = DockStyle.Fill;

                        MediaMan.RegisterVideoContainer(Cont);
                        Cont.Localize();

                        Result = true;
                    }
                    if ((Controls != null) && (Controls.Count > 0))
                        Controls.Clear();
                    this.Controls.Add(Cont);
                    Cont.Visible = true;
                    VideoCon = Cont;
                }
                DisableChildrenFocus(this);

            } finally {
                // Layout is resumed even if creation throws, so the form is not left with layout
                // suspended.
                this.ResumeLayout(true);
            }

            return Result;
        }

        /// <summary>
        /// The container is destroyed only when the media manager reports this form as its parent.
        /// If another window currently hosts it, it is left alive and only this form's controls are
        /// cleared. Returns true only when a container was destroyed.
        /// </summary>
        private bool DestroyVideoContainer() {
            bool Result = false;

            try {
                SuspendLayout();

                if ((MediaMan != null) && (MediaMan.GetVideoContainerParentForm(VideoCon) == this)) {
                    MediaMan.DestroyMediaContainer(MediaIndex);
                    VideoCon = null;

                    Result = true;
                }
                Controls.Clear();
            } finally {
                ResumeLayout(true);
            }

            return Result;
        }

        public override void DestroyAllContents() {
            DestroyVideoContainer();
            Controls.Clear();
        }

        /// <summary>
        /// State true attaches a container, and false releases it. A changed set of containers
        /// triggers a full Reinit of this media index. Otherwise the existing container is only
        /// redrawn. Without a media manager only layout and redraw are done.
        /// </summary>
        public void UpdateContents(bool State) {
            bool ContentsChanged = false;

            if (State) {
                ContentsChanged = CreateVideoContainer();
            } else {
                ContentsChanged = DestroyVideoContainer();
            }

            if (MediaMan != null) {
                MediaMan.CheckContainerStates_();
                if (ContentsChanged) {

                    MediaMan.Reinit(MediaIndex, true, true);

                } else {
                    if (VideoCon != null)
                        VideoCon.Redraw(true);
                }
            } else {
                if (VideoCon != null) {
                    VideoCon.UpdateLayout();
                    VideoCon.Redraw(true);
                }
            }
        }



        void OnVisibleDockStateChangedEvent(object sender, VisibleDockStateChangedEventArgs e) {
            Showed = e.VisibleState;

            // Before the internal controls exist, visibility changes are recorded in Showed but
            // create or destroy nothing.
            if (InternalControlsCreated)
                UpdateContents(e.VisibleState);

        }


        public void UpdateCaption() {
            if (VideoCon != null) {
                StringBuilder sb = new StringBuilder();

                // Media index 0 is titled as window 1, and every other index as window 2. The
                // active controller's caption follows after a colon when it is not blank. With no
                // container the title is empty.
                if (VideoCon.MediaIndex == 0)
                    sb.AppendFormat(Strings.Ribbon_Video_WindowTitle, 1);
                else
                    sb.AppendFormat(Strings.Ribbon_Video_WindowTitle, 2);

                string Name = null;
                var Controller = VideoCon.GetActiveController();
                if (Controller != null) {
                    Name = Controller.GetCaption();
                }

                if (!string.IsNullOrWhiteSpace(Name)) {
                    sb.AppendFormat(": {0}", Name);
                }

                Text = sb.ToString();
            } else {
                Text = "";
            }
        }

        void OnResize(object sender, EventArgs e) {
            if (InternalControlsCreated && (VideoCon != null))
                VideoCon.Redraw(true);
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
        #endregion IVideoForm members

        /// <summary>
        /// For example, media index 0 gives "V0".
        /// </summary>
        public override string GetDebugTitle() {
            return "V" + MediaIndex;
        }


        #region Components
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            this.contextMenuExtenderProvider1 = new Elegant.Ui.ContextMenuExtenderProvider(this.components);
            this.separator1 = new Elegant.Ui.Separator();
            this.toggleButton1 = new Elegant.Ui.ToggleButton();
            this.SuspendLayout();
            // 
            // separator1
            // 
            this.separator1.Id = "d5401328-bcfa-4020-93ec-f8bf51f554c5";
            this.separator1.Location = new System.Drawing.Point(2, 25);
            this.separator1.Name = "separator1";
            this.separator1.Orientation = Elegant.Ui.SeparatorOrientation.BottomBorder;
            this.separator1.Size = new System.Drawing.Size(140, 5);
            this.separator1.TabIndex = 4;
            this.separator1.Text = "separator1";
            // 
            // toggleButton1
            // 
            this.toggleButton1.Id = "7053b669-08cd-49c5-9f7a-6289e6ac403e";
            this.toggleButton1.InformativenessMaximumLevel = "Elegant.Ui.PopupMenuButtonInformativenessLevel:Normal";
            this.toggleButton1.Location = new System.Drawing.Point(2, 2);
            this.toggleButton1.Name = "toggleButton1";
            this.toggleButton1.Size = new System.Drawing.Size(140, 23);
            this.toggleButton1.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", global::Ralvidor.EEG9.Properties.Resources.Record_16)});
            this.toggleButton1.TabIndex = 3;
            this.toggleButton1.Text = "_Record";
            // 
            // VideoForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(448, 437);
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "VideoForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Text = "VideoWindow";
            this.ResumeLayout(false);
        }
        #endregion Components

        private System.ComponentModel.IContainer components;
        Elegant.Ui.ContextMenuExtenderProvider contextMenuExtenderProvider1;
        Elegant.Ui.Separator separator1;
        Elegant.Ui.ToggleButton toggleButton1;
    }
}
