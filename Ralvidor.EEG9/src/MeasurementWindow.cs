/*
 * Shows measures per lead, computed by a SimpleMeasureCalculator, as a table and as topographic
 * maps. RecalculateCurrentIntervalList launches the calculator through ProcessMan. Complex_Update
 * then runs in stages: it rebuilds the links and copies the units, builds the columns and maps,
 * fills the data, applies the settings and redraws. WindowPar.MeasureIDList, set through
 * SetMeasureIDList, decides which measures get enabled columns. A column's Index is its position
 * in the calculator's MasterMsrSet, and the same number is used to pick values from ActiveMsrSet
 * and to find the column again in ColumnMan.List.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Ralvidor.CommonData;
using Ralvidor.Essentials;
using Ralvidor.ObsaNor;
using Ralvidor.Parameters;
using Ralvidor.Processing;
using WeifenLuo.WinFormsUI.Docking;

namespace Ralvidor.EEG9 {
   /// <summary>
   /// A processing window whose columns are measures and whose rows are processing links (leads);
   /// each enabled column can also be drawn as a map.
   /// </summary>
   internal class MeasurementWindow : ProcessingWindow {


      public override ProcessingType GetWindowType() {
         return ProcessingType.MEASUREMENTS;
      }

      public MeasurementWindow() {
         InitializeComponent();
      }

      internal MeasurementWindow(DocumentForm form, String SessionID, String WindowID)
         : base(form, SessionID, WindowID) {
         InitializeComponent();
      }

      /// <summary>
      /// Only CONVENTIONAL_2D and HYBRID_3D are kept as view modes. Value, range and normalization
      /// modes are always forced to fixed settings, and base.ResetInitialParameters runs last so it
      /// sees them.
      /// </summary>
      public override void ResetInitialParameters() {
         // Initial parameters affect view mode parameters.
         // Hence they must be assigned firstly.         

         if ((WindowPar.ViewMode != GlobalProcessingViewMode.CONVENTIONAL_2D) &&
             (WindowPar.ViewMode != GlobalProcessingViewMode.HYBRID_3D)) {
            // Any other stored view mode, such as one left from another window type, falls back to
            // HYBRID_3D.
            WindowPar.ViewMode = GlobalProcessingViewMode.HYBRID_3D;
         }

         WindowPar.AlternateValueMode = GlobalValueProcessingMode.NORMAL;
         WindowPar.RangeMode = RangeProcessingMode.OWN_NORMALIZATION_AND_INDEPENDENT_RANGES;
         WindowPar.ValueNormMode = NormalizationMode.USER;
         base.ResetInitialParameters();
      }


      /// <summary>
      /// Both the map container and the table container are created; Complex_Update fills the table
      /// only when the view mode shows tables.
      /// </summary>
      protected override void CreateControls() {
         CreateHolder();
         CreateTopoContainer();
         CreateTableContainer();
         CreateScrollBars(false, true);
      }

      /// <summary>
      /// Each recalculation builds a new calculator from the measure parameters in Config, so
      /// changed settings take effect on the next run.
      /// </summary>
      protected override bool RecalculateCurrentIntervalList(RecalculateMode RecalcMode) {
         var sess = this.GetBoundSession();

         var calc = new SimpleMeasureCalculator(sess, (CalcParametersBase)Config.Data.ProcCalcPar.MeasureCalc);

         this.InitializeChunking(0, true);

         this.ProcessMan.Title = Strings.Processing_Progress_Measurements_Title;
         var opts = this.GetProgressOptions(RecalcMode);

         // The bool from ProcessMan.Launch is returned unchanged as the result of the
         // recalculation.
         var result = this.ProcessMan.Launch(calc, sess, IntervalMode.COMMON_LIST_EVENTS_SIMPLIFIED_LONG_BASELINE, opts, null);
         return result;
      }



      /// <summary>
      /// Copies the calculator's units into WindowPar. CreateColumnList uses VerticalUnits as the
      /// fallback unit for a column, and CreateTopoArray compares against it to decide global
      /// normalization. Must run before CreateColumnList, as Complex_Update does.
      /// </summary>
      public override void ConnectCalculatorToProcessingList() {
         CalculatorBase calc = ProcessMan.Processor as CalculatorBase;

         var defValueMode = calc.DefaultDataValueProcMode;
         var vertUnits = calc.VerticalUnits;

         WindowPar.VerticalUnits = calc.VerticalUnits;
         WindowPar.HorizontalUnits = calc.HorizontalUnits;

      }

      /// <summary>
      /// Replaces the contents of the stored list instead of its reference, and copies the caller's
      /// items, so later changes to IDList don't leak in. A null IDList makes AddRange throw. The
      /// new choice shows only after CreateColumnList runs again.
      /// </summary>
      public void SetMeasureIDList(List<MeasureID> IDList) {
         if (WindowPar.MeasureIDList == null) {
            WindowPar.MeasureIDList = new List<MeasureID>();
         } else {
            WindowPar.MeasureIDList.Clear();
         }
         WindowPar.MeasureIDList.AddRange(IDList);
      }

      /// <summary>
      /// Rebuilds every column from scratch. If the processor is not a MeasureCalculatorBase, or
      /// has no ActiveMsrSet yet, it returns with the list left empty.
      /// </summary>
      public override void CreateColumnList() {
         ColumnMan.List.Clear();
         ColumnMan.ExprArray = new ExpressionArray();

         int i = 0;
         var Calc = ProcessMan.Processor as MeasureCalculatorBase;
         if (Calc == null) {
            return;
         }
         if (Calc.ActiveMsrSet == null) {
            return;
         }

         foreach (var msr in Calc.MasterMsrSet.items) {
            ProcessingColumnNumeric column = new ProcessingColumnNumeric();
            column.Index = i++;
            // A column is enabled only when its measure was chosen in MeasureIDList and is also
            // Visible; NONE keeps the column in the list but hides it from table and maps.
            bool enable = WindowPar.MeasureIDList.Contains(msr.ID) && msr.Visible;
            column.EnabledState = enable ? ColumnEnabledState.CENTRAL : ColumnEnabledState.NONE;
            switch (msr.ID) {
               case MeasureID.COORD_LEFT:
                  column.Title = Strings.Processing_GridMeasure_LeftValue_ColumnName;
                  break;
               case MeasureID.COORD_RIGHT:
                  column.Title = Strings.Processing_GridMeasure_RightValue_ColumnName;
                  break;
               case MeasureID.COORD_DIFF:
                  column.Title = Strings.Processing_GridMeasure_DiffValue_ColumnName;
                  break;
               case MeasureID.F_MIN:
                  column.Title = Strings.Processing_GridMeasure_Minimum_ColumnName;
                  break;
               case MeasureID.F_MAX:
                  column.Title = Strings.Processing_GridMeasure_Maximum_ColumnName;
                  break;
               case MeasureID.F_AMP:
                  column.Title = Strings.Processing_GridMeasure_Amp_ColumnName;
                  break;
               case MeasureID.F_MEAN:
                  column.Title = Strings.Processing_GridMeasure_Mean_ColumnName;
                  break;
               case MeasureID.F_SUM:
                  column.Title = Strings.Processing_GridMeasure_Sum_ColumnName;
                  break;
               case MeasureID.F_COUNT:
                  column.Title = Strings.Processing_GridMeasure_Count_ColumnName;
                  break;
               case MeasureID.F_MEAN_FREQ:
                  column.Title = Strings.Processing_GridMeasure_AverageFreq_ColumnName;
                  break;
               case MeasureID.F_STDDEV:
                  column.Title = Strings.Processing_GridMeasure_StdDev_ColumnName;
                  break;
               // Measure IDs without a localized title show the enum member's name.
               default:
                  column.Title = msr.ID.ToString();
                  break;
            }
            column.SubTitle = null;
            column.Description = null;
            column.Units = msr.UnitsOverride;
            // UNKNOWN means the measure sets no unit of its own, so the window's vertical unit
            // from ConnectCalculatorToProcessingList is used.
            if (column.Units == MeasureUnits.UNKNOWN) {
               column.Units = WindowPar.VerticalUnits;
            }
            // Each column gets an expression tied to its measure's variable ID in the shared
            // ExprArray. With ExpressionMode false, the value comes straight from the calculator
            // and is pushed into this expression by UpdateColumnData.
            column.Expr = new Expression("0", "0", msr.VariableID, ColumnMan.ExprArray);
            ColumnMan.ExprArray.Add(column.Expr);
            column.ExpressionMode = false;
            column.Description = "";
            // One slot per processing link, indexed by the link's position.
            column.Data = new NumericValue[LinkMan.List.Count];
            ColumnMan.AddColumn(column);
         }
         ColumnMan.CountColumns();
      }

      /// <summary>
      /// Works lead by lead in two passes. First, plain columns take their values from the
      /// calculator and assign them into their expressions. Then expression-mode columns are
      /// calculated from those fixed values. Swapping the passes would calculate expressions
      /// against the previous lead's values.
      /// </summary>
      public override void UpdateColumnData() {
         MeasureCalculatorBase calc = ProcessMan.Processor as MeasureCalculatorBase;

         for (int vc = 0; vc < LinkMan.List.Count; vc++) {
            foreach (ProcessingColumnBase column in ColumnMan.List) {
               ProcessingColumnNumeric columnNum = column as ProcessingColumnNumeric;
               if (columnNum == null) {
                  continue;
               }
               if (columnNum.ExpressionMode) {
                  continue;
               }
               int index = columnNum.Index;
               // This relies on ActiveMsrSet having one entry per link, in link order, whose items
               // follow the same order as MasterMsrSet.
               var num = calc.ActiveMsrSet[vc].items[index].Value;
               if (columnNum.Expr != null) {
                  columnNum.Expr.AssignFixedValue(num);
               }
               columnNum.Data[vc].Value = num;
               columnNum.Data[vc].State = ColumnDataState.DATA_READY;
            }
            foreach (ProcessingColumnBase column in ColumnMan.List) {
               ProcessingColumnNumeric columnNum = column as ProcessingColumnNumeric;
               if (columnNum == null) {
                  continue;
               }
               if (!columnNum.ExpressionMode) {
                  continue;
               }
               var num = columnNum.Expr.Calculate();
               columnNum.Data[vc].Value = num;
               columnNum.Data[vc].State = ColumnDataState.DATA_READY;
            }
         }
      }

      public override void ReinitializeMapStructures() {
         TopoCon.ReinitializeInterpolationMapStructure(true);
      }

      /// <summary>
      /// Each slice gets one map per column that has the MAP flag (the measures shown, CENTRAL,
      /// have it).
      /// </summary>
      public override void CreateTopoArray() {
         // Maps are rebuilt per slice. A column gets a map only if its enabled state includes the
         // MAP bit. Only columns in the window's vertical unit join global normalization; for
         // example, a count measure with its own unit keeps its own range.
         foreach (TopoProcessContainerSlice slice in TopoCon.Slice_List) {
            slice.UniformFill = false;
            slice.ClearElements();
            foreach (ProcessingColumnNumeric column in ColumnMan.List) {
               if (((column.EnabledState & ColumnEnabledState.MAP) != 0)) {
                  TopoInterpolation newTopo = new TopoInterpolation();
                  newTopo.ColumnIndex = column.Index;
                  newTopo.Par = slice.Pars;
                  newTopo.GlobalNormalizationAffected = (column.Units == WindowPar.VerticalUnits);
                  slice.AddElement(newTopo);
               }
            }
            // The virtual count is set to the number of maps just added.
            slice.VirtualElementListCount = slice.ElementList.Count;
         }
      }

      /// <summary>
      /// Treats ColumnIndex as the column's position in ColumnMan.List. Titles and units are copied
      /// even when the map has no electrode array; values are not.
      /// </summary>
      protected override void AssignInterpolationMapValues(TopoInterpolation topo) {
         int index = topo.ColumnIndex;
         ProcessingColumnNumeric column = ColumnMan.List[index] as ProcessingColumnNumeric;
         topo.Title = column.Title;
         topo.Description = column.Description;
         topo.AdvancedExpression = column.ExpressionMode;
         topo.SubTitle = column.Description;
         topo.Units = column.Units;
         if (topo.Electrode == null) {
            return;
         }

         // Every electrode is first reset to EMPTY, so positions that no link reaches stay empty
         // instead of keeping old values.
         for (int i = 0; i < topo.Electrode.Length; i++) {
            topo.Electrode[i].Value = 0;
            topo.Electrode[i].State = TopoElectrodeData.State.EMPTY;
         }
         bool banned = false;
         topo.BannerTitle = null;
         topo.Banned = false;
         // An expression error puts the error code's name in the banner and marks the map as
         // banned; the values are still filled below.
         if (column.Expr != null) {
            if (column.Expr.ErrorCode != ExpressionCoreErrorCode.NO_ERROR) {
               topo.BannerTitle = column.Expr.ErrorCode.ToString();
               topo.Banned = true;
               banned = true;
            }
         }

         foreach (ProcessingLink link in LinkMan.List) {
            // Only monopolar links with an electrode position (index not -1) give a value to the
            // map.
            if (link.Monopolar && (link.ElectrodeIndex != -1)) {
               topo.Electrode[link.ElectrodeIndex].Value = column.Data[link.Index].Value;
               topo.Electrode[link.ElectrodeIndex].State = column.Data[link.Index].State;
            }
         }
      }

      /// <summary>
      /// Stages run in a fixed order, each only if its flag is set. With
      /// END_PROCESSING_START_CALCULATION, each stage that runs also sets the next one's flag. For
      /// example, GLOBAL_VALUE_PROCESSING_MODE plus that flag runs all five stages, while
      /// UPDATE_DATA alone fills the values without redrawing. Nothing happens before the contents
      /// are created.
      /// </summary>
      public override void Complex_Update(ProcUpdateMode mode, Boolean UpdateDependent) {
         if (!ContentsCreated) {
            return;
         }

         if ((mode & ProcUpdateMode.GLOBAL_VALUE_PROCESSING_MODE) > 0) {
            ValidateViewModeParameters();
            CreateProcessingLinkList();
            ConnectCalculatorToProcessingList();
            if ((mode & ProcUpdateMode.END_PROCESSING_START_CALCULATION) > 0) {
               mode |= ProcUpdateMode.RECALCULATE_MONTAGE;
            }
         }

         if ((mode & ProcUpdateMode.RECALCULATE_MONTAGE) > 0) {
            CreateColumnList();
            CreateTopoArray();
            ReinitializeMapStructures();
            RestructureTable();
            if ((mode & ProcUpdateMode.END_PROCESSING_START_CALCULATION) > 0) {
               mode |= ProcUpdateMode.UPDATE_DATA;
            }

         }

         if ((mode & ProcUpdateMode.UPDATE_DATA) > 0) {
            ActivateViewModeParameters();
            UpdateColumnData();
            UpdateColumnMinMax();
            // The table is refreshed only in view modes that show tables; map values are assigned
            // in every mode.
            if (WindowPar.ViewMode.IsTables()) {
               UpdateTableAppearance();
               if ((TableCon != null)) {
                  TableCon.UpdateValues();
               }
            }
            AssignAllMapValues();
            if ((mode & ProcUpdateMode.END_PROCESSING_START_CALCULATION) > 0) {
               mode |= ProcUpdateMode.UPDATE_SETTINGS;
            }
         }

         if ((mode & ProcUpdateMode.UPDATE_SETTINGS) > 0) {
            CheckErrors();
            // The map array is transformed only in CONVENTIONAL_2D view mode.
            if (WindowPar.ViewMode == GlobalProcessingViewMode.CONVENTIONAL_2D) {
               TransformTopoArray();
            }
            UpdateWindowLayoutParameters();
            if ((mode & ProcUpdateMode.END_PROCESSING_START_CALCULATION) > 0) {
               mode |= ProcUpdateMode.REDRAW_CONTENTS;
            }
         }

         if ((mode & ProcUpdateMode.REDRAW_CONTENTS) > 0) {
            UpdateInfoPanel();
            ComplexUpdateRedraw(mode);
            // Focus is taken back only when this window is the activated one, so redraws of
            // background windows don't steal it.
            if (IsActivated) {
               Focus();
            }
         }
      }

      public override string GetWindowCaption() {
         return Strings.ProcessingWindow_Title_Measures;
      }

      public override string GetWindowContentsCaption() {
         return Strings.Processing_Type_Measurement;
      }


      public override void ShowParameters() {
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
         // Designer components are disposed only on an explicit Dispose call, then the base form
         // cleans up.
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
         System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MeasurementWindow));
         this.SuspendLayout();
         // 
         // MeasurementWindow
         // 
         this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
         this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
         this.ClientSize = new System.Drawing.Size(710, 586);
         this.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
         this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
         this.Name = "MeasurementWindow";
         this.Text = "MeasurementWindow";
         this.ResumeLayout(false);
         this.PerformLayout();

      }
      #endregion

   }
}
