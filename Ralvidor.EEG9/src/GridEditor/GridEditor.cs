/*
 * Provides custom column and cell types for a WinForms DataGridView: a decimal column whose cells
 * edit through a NumericEditingControl and display with the column's decimal places, a combo-box
 * column carrying a fixed-list property index, and a base class that stores a column's kind and
 * index inside its Name. The numeric cell reads its owning column's public fields each time
 * editing starts and each time a value is formatted, so changing those fields affects the next
 * edit or repaint. Both column types copy their extra fields in Clone.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using Ralvidor.CommonData;

namespace Ralvidor.EEG9.GridEditor
{
    /// <summary>
    /// Cell template of DataGridViewNumericColumn; it holds a boxed decimal and takes its limits,
    /// step and display precision from the column it belongs to.
    /// </summary>
    internal class DataGridViewNumericCell : DataGridViewCustomCell, ICloneable
    {
        /// <summary>
        /// The grid creates or reuses an editing control of this type before it calls
        /// InitializeEditingControl, which is why that method can cast the grid's EditingControl.
        /// </summary>
        public override Type EditType
        {
            get
            {
                return typeof(NumericEditingControl);
            }
        }

        /// <summary>
        /// Copies the column's range, step and precision onto the editor and loads the cell value
        /// into it, without calling the base text-box setup.
        /// </summary>
        public override void InitializeEditingControl(int rowIndex, object initialFormattedValue, DataGridViewCellStyle dataGridViewCellStyle)
        {
            // Mono's text-box cell, this cell's base, puts its own text box in the grid's editing
            // control (the numeric editor disposed): the cell sets up the grid's numeric editor itself,
            // joined to the grid before its value is set (Mono joins it after this call).
            NumericEditingControl ctl = DataGridView.EditingControl as NumericEditingControl;
            ((IDataGridViewEditingControl)ctl).EditingControlDataGridView = DataGridView;
            // In any other column the editor keeps whatever limits and value it already had.
            DataGridViewNumericColumn col = OwningColumn as DataGridViewNumericColumn;
            if (col != null)
            {
                ctl.Minimum = col.MinimumValue;
                ctl.Maximum = col.MaximumValue;
                ctl.DecimalPlaces = col.DecimalPlaces;
                ctl.Increment = col.StepValue;
                // A null value leaves the editor's value unchanged; a non-null value must be a
                // boxed decimal, or the cast throws.
                if (this.Value != null)
                {
                    decimal vl = (decimal)Value;
                    // The value is clamped into the column range before assignment, e.g. 1500 with
                    // the default limits of -1000 and 1000 becomes 1000.
                    if (vl < ctl.Minimum)
                        vl = ctl.Minimum;
                    if (vl > ctl.Maximum)
                        vl = ctl.Maximum;
                    ctl.Value = vl;
                }
            }
        }

        /// <summary>
        /// Turns the stored decimal into display text; null goes to the base formatting, and the
        /// column's DecimalPlaces picks between whole-number and fixed-precision text.
        /// </summary>
        protected override object GetFormattedValue(object value, int rowIndex,
            ref DataGridViewCellStyle cellStyle,
            TypeConverter valueTypeConverter,
            TypeConverter formattedValueTypeConverter,
            DataGridViewDataErrorContexts context)
        {
            if (value == null)
            {
                return base.GetFormattedValue(value, rowIndex, ref cellStyle, valueTypeConverter, formattedValueTypeConverter, context);
            }
            decimal val = (decimal)value;
            DataGridViewNumericColumn col = OwningColumn as DataGridViewNumericColumn;
            if (col != null)
            {
                // With no decimal places the value is cut toward zero: Floor for non-negative and
                // Ceiling for negative, so 2.7 shows "2" and -2.7 shows "-2".
                if (col.DecimalPlaces == 0)
                {
                    if (val >= 0)
                    {
                        // Only an exact zero is affected, and only when the column sets the
                        // EmptyIfZero flag; it then shows CommonStrings.Pause instead of "0".
                        if (val == 0 && (col.Options & NumericFormattingOptions.EmptyIfZero) > 0)
                            return CommonStrings.Pause;
                        return Decimal.Floor(val).ToString();
                    }
                    return Decimal.Ceiling(val).ToString();
                }
                // Builds a pattern with one zero per decimal place, e.g. 2 places gives "0.00", so
                // 3.14159 shows "3.14" and 5 shows "5.00".
                return val.ToString("0." + new string('0', col.DecimalPlaces));
            }
            return val.ToString();
        }
    }

    /// <summary>
    /// Grid column whose fields set the editing range, step and display precision of its
    /// DataGridViewNumericCell cells.
    /// </summary>
    internal class DataGridViewNumericColumn : DataGridViewColumn, ICloneable
    {
        /// <summary>
        /// Defaults: range -1000 to 1000, step 10, two decimal places, no formatting options.
        /// </summary>
        public DataGridViewNumericColumn()
            : base(new DataGridViewNumericCell())
        {
            MaximumValue = 1000;
            MinimumValue = -1000;
            StepValue = 10;
            DecimalPlaces = 2;
            Options = NumericFormattingOptions.None;
        }

        /// <summary>
        /// Public fields, not properties; the cell reads them when editing begins and at formatting
        /// time.
        /// </summary>
        public decimal MaximumValue;
        public decimal MinimumValue;
        public decimal StepValue;
        public int DecimalPlaces;
        public NumericFormattingOptions Options;


        /// <summary>
        /// The base clone knows nothing of these fields, so each one is copied here; a field added
        /// to this class must be copied here too.
        /// </summary>
        public override object Clone()
        {
            DataGridViewNumericColumn res = base.Clone() as DataGridViewNumericColumn;
            res.MaximumValue = MaximumValue;
            res.MinimumValue = MinimumValue;
            res.StepValue = StepValue;
            res.DecimalPlaces = DecimalPlaces;
            res.Options = Options;
            return res;
        }
    }

    /// <summary>
    /// Combo-box column tagged with an index whose meaning is left to the code that reads
    /// FixedListPropertyIndex.
    /// </summary>
    internal class DataGridViewFixedListColumn : DataGridViewComboBoxColumn, ICloneable
    {
        public DataGridViewFixedListColumn()
        {
        }

        /// <summary>
        /// -1 until set by the code that builds the column.
        /// </summary>
        public int FixedListPropertyIndex = -1;

        public override DataGridViewCell CellTemplate
        {
            get
            {
                return base.CellTemplate;
            }

            // Accepts null, a DataGridViewFixedListCell, or exactly a DataGridViewComboBoxCell;
            // any other cell type, including other combo-box cell subclasses, throws
            // InvalidCastException.
            set
            {
                // DataGridViewComboBoxColumn's constructor sets its plain combo-box cell through this setter.
                if (value != null && !(value is DataGridViewFixedListCell) && value.GetType() != typeof(DataGridViewComboBoxCell))
                {
                    throw new InvalidCastException("Must be a DataGridViewFixedListColumn");
                }
                base.CellTemplate = value;
            }
        }

        /// <summary>
        /// The base clone does not carry the property index, so it is copied here.
        /// </summary>
        public override object Clone()
        {
            DataGridViewFixedListColumn clone = base.Clone() as DataGridViewFixedListColumn;
            clone.FixedListPropertyIndex = FixedListPropertyIndex;
            return clone;
        }
    }

    /// <summary>
    /// Shared grid colours, all defaulting to Lime, and the rules for writing a column's kind and
    /// index into its Name.
    /// </summary>
    internal class GridEditorBase
    {
        public Color SelectionColor = Color.Lime;
        public Color ColumnColor = Color.Lime;
        public Color ColumnHoveredColor = Color.Lime;
        public Color ColumnSortedColor = Color.Lime;
        public Color ColumnSortedHoveredColor = Color.Lime;

        #region convert

        protected const string COLUMNID = "Column";

        /// <summary>
        /// A column name is the six-character Column prefix, then a five-character type code, then
        /// an optional decimal index, so the shortest valid name has eleven characters.
        /// </summary>
        protected const int ColumnIDNameLength = 6;
        protected const int ColumnTypeNameLength = 5;
        protected const int ColumnComplexNameLength = ColumnIDNameLength + ColumnTypeNameLength;

        /// <summary>
        /// Every code is exactly ColumnTypeNameLength characters long and is compared
        /// case-sensitively, so ColumnTypeValuePackStr matches only that exact casing.
        /// </summary>
        private const string ColumnTypeUnknownStr = "NONE_";
        private const string ColumnTypeUsingStr = "USING";
        private const string ColumnTypeNameStr = "NAME_";
        private const string ColumnTypeThetaStr = "THETA";
        private const string ColumnTypePhiStr = "PHI__";
        private const string ColumnTypeColor1Str = "COLR1";
        private const string ColumnTypeColor2Str = "COLR2";

        private const string ColumnTypeGroupStr = "GROUP";
        private const string ColumnTypePrimaryUIDNameStr = "PRUID";
        private const string ColumnTypeSecondaryUIDNameStr = "SCUID";

        private const string ColumnTypeRangeFromStr = "RNGFR";
        private const string ColumnTypeRangeToStr = "RNGTO";

        private const string ColumnTypeFrequencyStr = "FREQ_";
        private const string ColumnTypeDurationStr = "DURAT";
        private const string ColumnTypeValuePackStr = "Value";
        private const string ColumnTypeFlashModeStr = "FMODE";
        private const string ColumnTypeFlashPowerStr = "FPOWR";
        private const string ColumnTypeFlashPatternStr = "FPATT";
        private const string ColumnTypeLineWidenessStr = "LINEW";

        private const string ColumnTypeIDStr = "IDHEX";
        private const string ColumnTypeLetterStr = "LETTR";
        private const string ColumnTypeFormulaItemRoleStr = "FROLE";
        private const string ColumnTypeUndeterminedStr = "_____";

        /// <summary>
        /// Maps a column kind to its five-character code; values with index bits set in the upper
        /// 16 bits match no case.
        /// </summary>
        protected static string ColumnTypeToColumnStr(GridEditorColumnType ColType)
        {
            switch (ColType)
            {
                case GridEditorColumnType.Unknown: return ColumnTypeUnknownStr;
                case GridEditorColumnType.Using: return ColumnTypeUsingStr;
                case GridEditorColumnType.Name: return ColumnTypeNameStr;
                case GridEditorColumnType.Theta: return ColumnTypeThetaStr;
                case GridEditorColumnType.Phi: return ColumnTypePhiStr;
                case GridEditorColumnType.Color1: return ColumnTypeColor1Str;
                case GridEditorColumnType.Color2: return ColumnTypeColor2Str;

                case GridEditorColumnType.Group: return ColumnTypeGroupStr;
                case GridEditorColumnType.PrimaryUIDName: return ColumnTypePrimaryUIDNameStr;
                case GridEditorColumnType.SecondaryUIDName: return ColumnTypeSecondaryUIDNameStr;

                case GridEditorColumnType.RangeFrom: return ColumnTypeRangeFromStr;
                case GridEditorColumnType.RangeTo: return ColumnTypeRangeToStr;

                case GridEditorColumnType.Frequency: return ColumnTypeFrequencyStr;
                case GridEditorColumnType.Duration: return ColumnTypeDurationStr;
                case GridEditorColumnType.ValuePack: return ColumnTypeValuePackStr;
                case GridEditorColumnType.FlashMode: return ColumnTypeFlashModeStr;
                case GridEditorColumnType.FlashPower: return ColumnTypeFlashPowerStr;
                case GridEditorColumnType.FlashPattern: return ColumnTypeFlashPatternStr;
                case GridEditorColumnType.LineWideness: return ColumnTypeLineWidenessStr;

                case GridEditorColumnType.ID: return ColumnTypeIDStr;
                case GridEditorColumnType.Letter: return ColumnTypeLetterStr;
                case GridEditorColumnType.FormulaItemRole: return ColumnTypeFormulaItemRoleStr;
            }
            // Unmapped kinds get this code, which ColumnStrToColumnType reads back as Unknown.
            return ColumnTypeUndeterminedStr;
        }

        /// <summary>
        /// Inverse of ColumnTypeToColumnStr; any unrecognised code, including the one for
        /// undetermined kinds, gives Unknown.
        /// </summary>
        protected static GridEditorColumnType ColumnStrToColumnType(string ColStr)
        {
            switch (ColStr)
            {
                case ColumnTypeUnknownStr: return GridEditorColumnType.Unknown;
                case ColumnTypeUsingStr: return GridEditorColumnType.Using;
                case ColumnTypeNameStr: return GridEditorColumnType.Name;
                case ColumnTypeThetaStr: return GridEditorColumnType.Theta;
                case ColumnTypePhiStr: return GridEditorColumnType.Phi;
                case ColumnTypeColor1Str: return GridEditorColumnType.Color1;
                case ColumnTypeColor2Str: return GridEditorColumnType.Color2;

                case ColumnTypeGroupStr: return GridEditorColumnType.Group;
                case ColumnTypePrimaryUIDNameStr: return GridEditorColumnType.PrimaryUIDName;
                case ColumnTypeSecondaryUIDNameStr: return GridEditorColumnType.SecondaryUIDName;

                case ColumnTypeRangeFromStr: return GridEditorColumnType.RangeFrom;
                case ColumnTypeRangeToStr: return GridEditorColumnType.RangeTo;

                case ColumnTypeFrequencyStr: return GridEditorColumnType.Frequency;
                case ColumnTypeDurationStr: return GridEditorColumnType.Duration;
                case ColumnTypeValuePackStr: return GridEditorColumnType.ValuePack;
                case ColumnTypeFlashModeStr: return GridEditorColumnType.FlashMode;
                case ColumnTypeFlashPowerStr: return GridEditorColumnType.FlashPower;
                case ColumnTypeFlashPatternStr: return GridEditorColumnType.FlashPattern;
                case ColumnTypeLineWidenessStr: return GridEditorColumnType.LineWideness;

                case ColumnTypeIDStr: return GridEditorColumnType.ID;
                case ColumnTypeLetterStr: return GridEditorColumnType.Letter;
                case ColumnTypeFormulaItemRoleStr: return GridEditorColumnType.FormulaItemRole;
            }
            return GridEditorColumnType.Unknown;
        }

        /// <summary>
        /// Reads the type code from the name and, when IncludeIndex is true, packs the trailing
        /// index into the upper 16 bits of the returned value.
        /// </summary>
        public static GridEditorColumnType ColumnNameToColumnType(string Name, bool IncludeIndex = true)
        {
            if (Name == null)
            {
                return GridEditorColumnType.Unknown;
            }
            // Null or too-short names give Unknown; the first six characters are never checked
            // against the prefix.
            if (Name.Length < GridEditorBase.ColumnComplexNameLength)
            {
                return GridEditorColumnType.Unknown;
            }
            // The type code is the five characters starting at offset 6.
            string typeStr = Name.Substring(ColumnIDNameLength, ColumnTypeNameLength);
            GridEditorColumnType ColType = ColumnStrToColumnType(typeStr);
            if (IncludeIndex)
            {
                string sTrueColumnIndex = null;
                // A name of exactly eleven characters has no index, so the kind is returned
                // unchanged.
                if (Name.Length > ColumnComplexNameLength)
                {
                    sTrueColumnIndex = Name.Substring(ColumnComplexNameLength, Name.Length - ColumnComplexNameLength);
                    if (!string.IsNullOrEmpty(sTrueColumnIndex))
                    {
                        int iTrueColumnIndex = 0;
                        // If the suffix is not a valid int, TryParse leaves the index at 0, so no
                        // bits are added.
                        bool sucess = int.TryParse(sTrueColumnIndex, out iTrueColumnIndex);
                        // Only the low 16 bits of the index are kept, e.g. "ColumnTHETA12" gives
                        // Theta | (12 << 16), and index 70000 keeps 70000 & 0xffff = 4464.
                        ColType |= (GridEditorColumnType)(((iTrueColumnIndex) & 0xffff) << 16);
                    }
                }
            }
            return ColType;
        }
        #endregion
    }

    public static class DataGridViewExtensions
    {
        /// <summary>
        /// Sets the grid's DoubleBuffered property, which Control exposes only as protected, so it
        /// cannot be set directly from outside the grid.
        /// </summary>
        public static void DoubleBuffered(this DataGridView dgv, bool setting)
        {
            Type dgvType = dgv.GetType();
            // NonPublic with Instance finds the inherited protected property on the grid's runtime
            // type.
            PropertyInfo pi = dgvType.GetProperty("DoubleBuffered", BindingFlags.Instance | BindingFlags.NonPublic);
            pi.SetValue(dgv, setting, null);
        }
    }
}
