using System;
using Ralvidor.CommonData;
using Ralvidor.ObsaNor;
using Ralvidor.Parameters;
using Ralvidor.Processing;

namespace Ralvidor.EEG9 {

   /// <summary>
   /// Maps of the leads' amplitudes at each step of the chunk shown (AmplitudeMapping_Calculator);
   /// the maps, their values and their drawing come from AdvancedProcessingWindow.
   /// </summary>
   internal class MappingWindow : AdvancedProcessingWindow {
      /// <summary>
      /// Parameterless constructor used by the forms designer; it does not bind the window to a
      /// document or session.
      /// </summary>
      private MappingWindow() {
         InitializeComponent();
      }

      internal MappingWindow(DocumentForm form, String SessionID, String WindowID)
         : base(form, SessionID, WindowID) {
         InitializeComponent();
      }
      public override ProcessingType GetWindowType() {
         return ProcessingType.Mapping;
      }

      public override string GetWindowCaption() {
         return Strings.ProcessingWindow_Title_Mapping;
      }

      public override string GetWindowContentsCaption() {
         return Strings.Processing_Type_Mapping;
      }

      protected override void CreateControls() {
         CreateHolder();
         CreateTopoContainer();
         CreateScrollBars(false, true);
      }

      protected override CalculatorBase CreateCalculator(Session session) {
         return new AmplitudeMapping_Calculator(session, (AmpMappingCalcParameters)Config.Data.ProcCalcPar.AmpMappingCalc.Clone());
      }

      /// <summary>
      /// The interval chunk by chunk, a segment a chunk, as the mapping's parameters name it (its
      /// chunking on, its one length, 1 s): the calculator keeps the maps of one segment.
      /// </summary>
      protected override bool RecalculateCurrentIntervalList(RecalculateMode RecalcMode) {
         InitializeChunking(WindowPar.ChunkingAvailable ? 1 : 0, true);
         return base.RecalculateCurrentIntervalList(RecalcMode);
      }

      /// <summary>
      /// A column (a map) for each step sampled, titled by its time from the chunk's start; the
      /// calculator's wrappers are the links, in its order.
      /// </summary>
      public override void CreateColumnList() {
         ColumnMan.List.Clear();
         ColumnMan.ExprArray = new ExpressionArray();
         AmplitudeMapping_Calculator calc = ProcessMan.Processor as AmplitudeMapping_Calculator;
         Session session = GetBoundSession();
         for (int step = 0; step < calc.RawTicksCount; step++) {
            ProcessingColumnNumeric column = new ProcessingColumnNumeric();
            column.Index = step;
            column.EnabledState = ColumnEnabledState.CENTRAL;
            column.Title = Math.Round(1000 * session.Parameters.TicksToSeconds(step * calc.TicStep)).ToString() + " ms";
            column.Units = calc.VerticalUnits;
            column.Data = new NumericValue[LinkMan.List.Count];
            ColumnMan.AddColumn(column);
         }
         ColumnMan.CountColumns();
      }

      /// <summary>Each map's value at a lead: the lead's sample at the map's step.</summary>
      public override void UpdateColumnData() {
         AmplitudeMapping_Calculator calc = ProcessMan.Processor as AmplitudeMapping_Calculator;
         foreach (ProcessingColumnNumeric column in ColumnMan.List) {
            foreach (ProcessingLink link in LinkMan.List) {
               column.Data[link.Index].Value = calc.RawTopoData[column.Index * calc.RawDataChannelCount + link.EndPoint[0].WrapperIndex];
               column.Data[link.Index].State = ColumnDataState.DATA_READY;
            }
         }
      }

      #region Windows Form Designer generated code
      /// <summary>
      /// Required designer variable.
      /// </summary>
      private System.ComponentModel.IContainer components = null;

      /// <summary>
      /// Clean up any resources being used.
      /// </summary>
      protected override void Dispose(bool disposing) {
         if (disposing) {
            if (components != null) {
               components.Dispose();
            }
         }
         base.Dispose(disposing);
      }

      /// <summary>
      /// Required method for Designer support - do not modify
      /// the contents of this method with the code editor.
      /// </summary>
      private void InitializeComponent() {
         System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MappingWindow));
         this.SuspendLayout();
         // 
         // MappingWindow
         // 
         this.ClientSize = new System.Drawing.Size(652, 416);
         this.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
         this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
         this.Name = "MappingWindow";
         this.ResumeLayout(false);
         this.PerformLayout();

      }
      #endregion
   }
}
