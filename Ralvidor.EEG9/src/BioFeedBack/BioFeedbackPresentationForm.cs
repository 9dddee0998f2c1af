/*
 * Hosts the presenter container for one media slot inside a dockable panel, building and tearing
 * it down as the panel's visibility changes. Controls are set up lazily: CreateInternalControls
 * runs the designer setup once, and only then do visibility events create or destroy the
 * container. Container lookup, registration, reinitialisation and destruction go through the
 * document's BioFeedbackManager, and this form keeps the container it last placed in its Controls.
 * The form paints itself opaquely: OnPaintBackground does nothing and OnPaint fills the dirty area
 * with the back color.
 */
using Ralvidor.EEG9.Dialogs;
using System.Drawing;
using System.Windows.Forms;

namespace Ralvidor.EEG9.BioFeedback
{
    internal class BioFeedbackPresentationForm : DockableForm, IPresenterForm
    {
        /// <summary>
        /// When true, OnPaint fills with a random color on each repaint instead of BackColor, so
        /// every repainted region shows up.
        /// </summary>
        private bool DebugMode = false;
        /// <summary>
        /// Slot number passed to the manager for lookup, registration, reinitialisation and
        /// destruction; no code here sets it to anything other than 0.
        /// </summary>
        private int MediaIndex = 0;

        /// <summary>
        /// Taken from the parent document form; while it is null, CreateContainer adds no container
        /// and UpdateContainerState only relayouts presenterCon.
        /// </summary>
        private BioFeedbackManager bfbMan = null;

        /// <summary>
        /// Set by CreateContainer; UpdateContainerState relayouts it, and DestroyContainer asks the
        /// manager which form owns it.
        /// </summary>
        public PresenterContainer presenterCon = null;

        #region laba
        private System.ComponentModel.IContainer components = null;

        #endregion laba

        /// <summary>
        /// Runs only the designer setup and leaves bfbMan null, so every container step takes its
        /// no-manager branch.
        /// </summary>
        public BioFeedbackPresentationForm()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// полноэкранным форма? 
        /// </summary>
        public PresenterFullScreenFormMode GetFormMode()
        {
            return PresenterFullScreenFormMode.Strandard;
        }

        /// <summary>
        /// InitializeComponent is not called here; CreateInternalControls runs it later, so the
        /// title and container appear only after that call.
        /// </summary>
        public BioFeedbackPresentationForm(DocumentForm ParentDocForm) : base(ParentDocForm)
        {
            this.bfbMan = ParentDocForm.BFBMan;
            this.MediaIndex = 0;

            VisibleDockStateChangedEvent += new VisibleDockStateChangedEventHandler(OnVisibleDockStateChangedEvent);

            //  Чтобы очистить фон при двойной буферизации - нужно использовать Padding и заранее закрасить клиентский фон в Paint
            
            this.Padding = new System.Windows.Forms.Padding(4, 4, 4, 4);

            // Set the value of the double-buffering style bits to true.
            this.SetStyle(System.Windows.Forms.ControlStyles.AllPaintingInWmPaint,
                true);

            // UserPaint with Opaque and an empty OnPaintBackground leaves OnPaint as the only code
            // that clears the client area.
            this.SetStyle(System.Windows.Forms.ControlStyles.UserPaint,
                true);

            this.SetStyle(System.Windows.Forms.ControlStyles.Opaque,
                true);

            //  !!! Актуально: двойная буферизация хуже высвечивает фон - MDF контрол закрывает часть клиентской области --> фон ужимается, а должен фигурировать

            this.SetStyle(ControlStyles.OptimizedDoubleBuffer, false);
        }

        // для отложенной инициализации
        public override void CreateInternalControls()
        {
            // The flag guard makes repeated calls harmless: designer setup and TuneView each run
            // once.
            if (!InternalControlsCreated)
            {
                try
                {
                    this.SuspendLayout();

                    this.InitializeComponent();

                    this.DisableChildrenFocus(this);

                    // Set before ResumeLayout so that TuneView below sees it and applies the
                    // localized title.
                    InternalControlsCreated = true;
                }
                finally
                {
                    // Layout resumes even if InitializeComponent throws; in that case the flag
                    // stays false and a later call tries again.
                    this.ResumeLayout(true);
                }

                TuneView();
            }
        }

        public override void DestroyAllContents()
        {
            // The hosted container is removed from this form before the base teardown; it is not
            // handed to the manager here.
            this.Controls.Clear();
            
            base.DestroyAllContents();
        }

        public override void TuneView()
        {
            // The panel color is refreshed on every call, but the title only once the internal
            // controls exist.
            BackColor = Skin.GetPanelBackColor();

            if (InternalControlsCreated)
            {
                this.Text = Strings.BioPresentationWindow_Title;
            }
        }


#region Функционал Signal and Processing Window

        // событие отображения
        private void OnVisibleDockStateChangedEvent(object o, VisibleDockStateChangedEventArgs e)
        {
            // Showed follows visibility even before controls exist; containers are touched only
            // once they do.
            Showed = e.VisibleState;

            if (InternalControlsCreated)
            {
                UpdateContainerState(e.VisibleState);
            }
        }

        /// <summary>
        /// Runs the same container update as a visibility change but leaves Showed unchanged.
        /// </summary>
        public void UpdateContents(bool State)
        {
            UpdateContainerState(State);
        }

        /// <summary>
        /// Shown leads to CreateContainer and hidden to DestroyContainer; each returns a flag. With
        /// a manager present, CheckContainerStates then runs, and a true flag leads to
        /// ReinitContainer for the slot. Because DestroyContainer also returns true after a
        /// destroy, hiding this form can reach ReinitContainer as well. A false flag, or no
        /// manager, only relayouts presenterCon.
        /// </summary>
        private void UpdateContainerState(bool State)
        {
            bool NewContainerCreated = false;

            if (State)
            {

                NewContainerCreated = CreateContainer();

            }
            else
            {

                NewContainerCreated = DestroyContainer();

            }


            if (bfbMan != null)
            {
                bfbMan.CheckContainerStates();

                if (NewContainerCreated)
                {
                     bfbMan.ReinitContainer(MediaIndex, true);
                }
                else
                {
                    if (presenterCon != null)
                    {
                        presenterCon.UpdateLayout();
                    }

                }

            }
            else
            {
                if (presenterCon != null)
                {
                     presenterCon.UpdateLayout();
                }

            }
        }

        /// <summary>
        /// Returns true only when a new container was built and registered; reusing a registered,
        /// undisposed container returns false.
        /// </summary>
        private bool CreateContainer()
        {
            bool Result = false;

            try
            {
                this.SuspendLayout();

                if (this.bfbMan != null)
                {
                    
                    // This local hides the field until it is copied back below.
                    PresenterContainer presenterCon = bfbMan.GetRegisteredContainer(MediaIndex);

                    if (presenterCon != null)
                    {
                        // A disposed container is dropped from the manager and rebuilt, not
                        // reused.
                        if (presenterCon.IsDisposed)
                        {
                            bfbMan.DestroyContainer(presenterCon);

                            presenterCon = null;
                        }
                    }

                    if (presenterCon == null)
                    {
                        try
                        {
                            // Nested suspend; the inner finally balances it, and the outer finally
                            // performs the actual layout.
                            this.SuspendLayout();

                            presenterCon = new PresenterContainer(this.bfbMan, MediaIndex);
                            presenterCon.Dock = System.Windows.Forms.DockStyle.Fill;
                        }
                        finally
                        {
                            this.ResumeLayout();
                        };

                        this.bfbMan.RegisterContainer(presenterCon);

                        presenterCon.Localize();

                        Result = true;
                    }

                    // Clearing first leaves the Fill-docked container as the only child.
                    if (this.Controls != null)
                    {
                        if (this.Controls.Count > 0)
                        {
                             this.Controls.Clear();
                        }
                    }


                    this.Controls.Add(presenterCon);
                    presenterCon.Visible = true;

                    this.presenterCon = presenterCon;
                }


                this.DisableChildrenFocus(this);
            }
            finally
            {
                this.ResumeLayout(true);
            }

            // The local is out of scope here, so this focuses the field, and only after layout has
            // resumed.
            if (presenterCon != null)
            {
                presenterCon.Focus();
            }

            return Result;
        }

        /// <summary>
        /// The manager destroys the slot's container only when it reports this form as the
        /// container's parent. The form's controls are cleared either way, and the return value
        /// tells UpdateContainerState whether a destroy took place.
        /// </summary>
        private bool DestroyContainer()
        {
            bool Result = false;

            try
            {
                this.SuspendLayout();

                if ((this.bfbMan != null) && (this.bfbMan.GetContainerParentForm(presenterCon) == this))
                {
                    this.bfbMan.DestroyContainer(MediaIndex);

                    Result = true;
                }

                this.Controls.Clear();
            }
            finally
            {
                this.ResumeLayout(true);
            }

            return Result;
        }
        #endregion Функционал Signal and Processing Window

        /// <summary>
        /// Only the clip rectangle is filled; with Opaque set and the background step empty, this
        /// is the only clearing of the area.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            Color C = BackColor;

            if (DebugMode)
            {
                C = Ralvidor.CommonData.CommonProc.GetRandomColor(false);
            }

            using (SolidBrush B = new SolidBrush(C))
            {
                e.Graphics.FillRectangle((Brush)B, e.ClipRectangle);
            }
        }
        
        /// <summary>
        /// Left empty on purpose so the background is not erased separately before OnPaint, which
        /// avoids a second fill.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs e)
        {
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

        public override string GetDebugTitle()
        {
            return "BFBPresentation";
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

        /// <summary>
        /// TuneView replaces Text with the localized title once internal controls exist.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
                
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(633, 552);
            this.Name = "BiofeedbackPresentationFormEx";
            this.Text = "BiofeedbackPresentationFormEx";

            this.ResumeLayout(false);
        }
        #endregion laboratory

    }
}
