/*
 * Shows spectrum processing. It reports its window type and captions, and when the base class asks
 * for a calculator for a session it builds a SpectrumCalculator from a copy of the configured
 * spectrum parameters. Both constructors build the same layout; only one binds a document form and
 * IDs.
 */
using ElegantWpf = Elegant.Ui;
using Ralvidor.ObsaNor;
using Ralvidor.Parameters;
using Ralvidor.Processing;

namespace Ralvidor.EEG9
{
    internal class SpectrumWindow : AdvancedProcessingWindow
    {
        private System.ComponentModel.IContainer components = null;

      
        /// <summary>
        /// Builds only the layout; no document form or session and window IDs are passed, so the
        /// base class's parameterless constructor runs.
        /// </summary>
        public SpectrumWindow()
        {
            this.InitializeComponent();
        }


        /// <summary>
        /// Binds the window to its document form, session and window IDs in the base class before
        /// the layout is built.
        /// </summary>
        internal SpectrumWindow(Ralvidor.EEG9.DocumentForm form, 
            string SessionID, 
            string WindowID)
            : base(form, SessionID, WindowID)
        {
            this.InitializeComponent();
        }

        public override ProcessingType GetWindowType()
        {
            return ProcessingType.Spectrum;
        }

        protected override CalculatorBase CreateCalculator(Session session)
        {
            // Clones the global spectrum settings, so this calculator's parameters can change
            // without touching Config; the cast requires Clone to return a SpectrumCalcParameters.
            return new SpectrumCalculator(session, (SpectrumCalcParameters)Config.Data.ProcCalcPar.SpectrumCalc.Clone());
        }

        public override string GetWindowCaption()
        {
            return Strings.ProcessingWindow_Title_Spectrum;
        }

        public override string GetWindowContentsCaption()
        {
            return Strings.Processing_Type_Spectrum;
        }

        protected override void Dispose(bool disposing)
        {
            // Designer components are released only on an explicit dispose and only if a container
            // exists, before the base class cleans up.
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Layout stays suspended while size, font and the resource icon are set, then resumes
        /// once.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SpectrumWindow));
            this.SuspendLayout();
            // 
            // SpectrumWindow
            // 
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(689, 556);
            this.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "SpectrumWindow";
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
