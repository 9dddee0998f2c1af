/*
 * Shows numeric results in a WinForms DataGridView: a Using checkbox, a link name and one value
 * column per numeric column of a ColumnManager, with one row per processing link and an optional
 * average row. Restructure builds the columns and the per-column item list and must run before
 * Load. Load reads column ranges and data by the same position and binds a fresh
 * GridEditorBindingSource while keeping the sort order and the selection. Cell formatting prints
 * values with their units, AssignCellStyle colours each column's maximum red and minimum blue, and
 * GetOrderer keeps the average row last when sorting by name. ValueGridObject is the row type the
 * grid binds to.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using Ralvidor.CommonData;
using Ralvidor.Essentials;
using Ralvidor.EEG9.GridEditor;

namespace Ralvidor.EEG9
{
    /////////////////////////////////////////////////////////////////
    ///////////////////  Редактирование имен  ///////////////////////
    /////////////////////////////////////////////////////////////////

    class ValueGridEditor : GridEditor<ValueGridObject>
    {
        /// <summary>
        /// 
        /// </summary>
        /// <param name="Grid">Таблица для редакции имен.</param>
        /// <param name="Owner">Родительское окно.</param>
        public ValueGridEditor(DataGridView Grid, Form Owner)
            : base(Grid, Owner)
        {
            // Only the Using and Name columns exist until Restructure adds the value columns.
            this.AddColumn(GridEditorColumnType.ColUsing, "Using", 8, false, null);
            this.AddColumn(GridEditorColumnType.ColName, "Name", 35, true, null);
        }

        /// <summary>
        /// These flags are set by the caller before Load. Colouring of extremes needs both
        /// MinEnabled and MaxEnabled, and the average row needs AverageEnabled.
        /// </summary>
        public bool MinEnabled = false;
        public bool MaxEnabled = false;
        public bool AverageEnabled = false;

        public void Destroy()
        {
        }

        /// <summary>
        /// Background of the average row, applied in UpdateHighlights.
        /// </summary>
        protected Color BackAverage = Color.FromArgb(255, GridEditor<ValueGridObject>.BaseIntence, GridEditor<ValueGridObject>.BaseIntence, 255);

        /// <summary>
        /// Holds one entry per value column, in the order of the NUMERIC-enabled columns of
        /// ColumnMan.List. OnCellFormatting and AssignCellStyle index it by value-column position,
        /// and it stays null until the first Restructure.
        /// </summary>
        List<ColumnValueItem> ColumnItemList = null;
        /// <summary>
        /// Managers from the last Load, reused by the parameterless Load.
        /// </summary>
        private ProcessingLinkManagerBase LinkMan = null;
        private ColumnManager ColumnMan = null;

        /// <summary>
        /// Rebuilds every grid column from scratch. With an empty ColumnMan.List it returns false
        /// and leaves the grid with no columns at all, not even Using and Name. Otherwise it
        /// returns true only when at least one column has the NUMERIC flag.
        /// </summary>
        public bool Restructure(ColumnManager ColumnMan)
        {
            this.Grid.Columns.Clear();
            this.Grid.Rows.Clear();

            if (ColumnMan.List.Count == 0)
            {
                return false;
            }

            this.AddColumn(GridEditorColumnType.ColUsing, "Using", 8, false, null);
            this.AddColumn(GridEditorColumnType.ColName, "Name", 35, true, null);

            // -1 marks that no previous list existed, so the first call always counts as a change
            // in column count.
            int numOfColumnItems = -1;
            if (ColumnItemList != null)
            {
                numOfColumnItems = ColumnItemList.Count;
            }
            ColumnItemList = new List<ColumnValueItem>();
            foreach (ProcessingColumnNumeric column in ColumnMan.List)
            {
                if( ( column.EnabledState & Ralvidor.CommonData.ColumnEnabledState.NUMERIC) != Ralvidor.CommonData.ColumnEnabledState.NONE)
                {
                    ColumnValueItem item = new ColumnValueItem();
                    item.Units = column.Units;
                    ColumnItemList.Add(item);

                    // Each value column is added after Using and Name, which is why
                    // OnCellFormatting subtracts 2 from the grid column index.
                    DataGridViewColumn RowColumn = this.AddColumn(GridEditorColumnType.ColValue, "Value", 18, true, null);
                    if (RowColumn != null)
                    {
                        RowColumn.HeaderText = GetColumnTitle(column, Ralvidor.CommonData.TitleFlags.TITLE_COMPACT | Ralvidor.CommonData.TitleFlags.TITLE_FORMAT_DESCRIPTION | Ralvidor.CommonData.TitleFlags.TITLE_COMBINE_WITH_NEWLINE);
                        RowColumn.ToolTipText = GetColumnTitle(column, Ralvidor.CommonData.TitleFlags.TITLE_FULL | Ralvidor.CommonData.TitleFlags.TITLE_FORMAT_DESCRIPTION | Ralvidor.CommonData.TitleFlags.TITLE_FORMAT_UNITS_WITH_BRACKETS | Ralvidor.CommonData.TitleFlags.TITLE_COMBINE_WITH_NEWLINE);
                    }
                }
            }

            // When the number of value columns changes, any sorting on the binding source is
            // reset.
            if (ColumnItemList.Count != numOfColumnItems)
            {
                GridEditorBindingSource gesource = bindingSource as GridEditorBindingSource;
                if (gesource != null)
                {
                    gesource.ResetSorting(false);
                }
            }

            return ColumnItemList.Count > 0;
        }

        public override void Localize()
        {

        }

        // класс блока данных одной строки таблицы
        private class ValueItem
        {
            /// <summary>
            /// Marks the one synthetic average row that Load builds.
            /// </summary>
            public bool IsAverage = false;

            // Using
            public bool State = true;
            // имя
            public string Name = null;

            /// <summary>
            /// Position of the link in LinkMan.List, or -1 for the average row.
            /// </summary>
            public int SourceIndex = -1;

            /// <summary>
            /// One value per value column, NaN where there is no data.
            /// </summary>
            public double[] Value = null;
        }

        private class ColumnValueItem
        {
            // max and min values currently in the table instead of min max
            public double MinValue = 0;
            public double MaxValue = 0;
            /// <summary>
            /// Set by Load from the column's range and the Min/Max flags. When false,
            /// AssignCellStyle does no extreme colouring for this column.
            /// </summary>
            public bool MinMaxValid = false;

            // average values currently in the table
            public double AverageValue_ = 0;
            public bool AverageValueValid = false;

            public MeasureUnits Units = 0;

            /// <summary>
            /// Reference to the column's Data array, indexed by link position in LinkMan.List.
            /// </summary>
            public NumericValue[] Data;
        }

        /// <summary>
        /// Copies a row into its bound object, making a fresh copy of the value array. A null or
        /// empty array leaves Value null.
        /// </summary>
        private void TransferToObject(ValueGridObject o, ValueItem vi)
        {
            o.Using = vi.State;
            o.Name = vi.Name;
            o.SourceIndex = vi.SourceIndex;
            o.Value = null;
            if (vi.Value != null)
            {
                if (vi.Value.Length != 0)
                {
                    o.Value = new double[vi.Value.Length];
                    for (int i = 0; i < o.Value.Length; i++)
                    {
                        o.Value[i] = vi.Value[i];
                    }
                }
            }
            o.IsAverage = vi.IsAverage;
        }

        // Перенос в объект
        private void TransferFromObject(ValueGridObject o, ValueItem item)
        {
            
        }

        /// <summary>
        /// Reloads with the managers from the last call and full edit rights, then recolours all
        /// rows.
        /// </summary>
        public void Load()
        {
            this.Load(LinkMan, ColumnMan, GridEditMode.All);
            UpdateAllHighlights();
        }

        /// <summary>
        /// Stores the managers even when they are null, so a later parameterless Load repeats the
        /// same outcome. ColumnItemList must already exist and match the NUMERIC columns of
        /// ColumnMan in count and order, which Restructure provides.
        /// </summary>
        public void Load(ProcessingLinkManagerBase LinkMan, ColumnManager ColumnMan, GridEditMode EditMode)
        {
            this.LinkMan = LinkMan;
            this.ColumnMan = ColumnMan;

            if (LinkMan == null || ColumnMan == null)
            {
                this.EditMode = GridEditMode.Nothing;
                this.Clear();
                return;
            }

            DataGridViewColumn col = GetColumn(GridEditorColumnType.ColUsing);
            col.ToolTipText = "_Using";

			DataGridViewColumn colName = GetColumn(GridEditorColumnType.ColName);
            if (colName != null)
            {
                if (LinkMan.PairsModeEnabled)
                {
                    colName.HeaderText = Strings.ProcessingWindow_Table_Pair;
                    colName.ToolTipText = Strings.ProcessingWindow_Table_Pair;
                }
                else
                {
                    colName.HeaderText = Strings.ProcessingWindow_Table_Lead;
                    colName.ToolTipText = Strings.ProcessingWindow_Table_Lead;
                }
                colName.AutoSizeMode = DataGridViewAutoSizeColumnMode.DisplayedCells;
            }

            int columnItemCount = ColumnItemList.Count;

            this.EditMode = EditMode;

            // The selection and the old sort are captured before the data source is replaced. The
            // sort is reapplied right after rebinding, and the selection is restored after the
            // grid is unlocked.
            List<int> selIndices = this.GetSelectedIndices();
            GridEditorBindingSource<ValueGridObject> gesource = null;

            try
            {
                BindingSource oldSource = bindingSource;
                PropertyDescriptor sortProperty = null;
                ListSortDirection sortDirection = ListSortDirection.Ascending;
                if (oldSource != null)
                {
                    sortProperty = oldSource.SortProperty;
                    sortDirection = oldSource.SortDirection;
                }

                // The grid stays locked while it is rebuilt, and the finally block unlocks it even
                // if filling throws.
                LockGrid(true);

                int ColItemIndex = 0;
                foreach (ProcessingColumnNumeric column in ColumnMan.List)
                {
                    // ColItemIndex walks ColumnItemList in step with the NUMERIC columns, the same
                    // filter Restructure used.
                    if ((column.EnabledState & Ralvidor.CommonData.ColumnEnabledState.NUMERIC) != 0)
                    {
                        ColumnValueItem item = ColumnItemList[ColItemIndex];

                        // проверка мин макс
                        bool minmaxvalid = (this.MinEnabled && this.MaxEnabled);
                        // Extremes are coloured only when both flags are on and the column's min
                        // and max are not AlmostEqual within 0.0001. A column whose min and max
                        // are both 3 gets no red or blue.
                        if (minmaxvalid)
                        {
                            minmaxvalid = !Ralvidor.CommonData.CommonProc.AlmostEqual(column.LocalColumnEnabled_Min, column.LocalColumnEnabled_Max, 0.0001);
                        }
                        item.Units = column.Units;

                        item.MaxValue = column.LocalColumnEnabled_Max;
                        item.MinValue = column.LocalColumnEnabled_Min;
                        item.AverageValue_ = column.LocalColumnEnabledAverage;
                        item.AverageValueValid = column.LocalColumnEnabledAverage_Valid;
                        item.MinMaxValid = minmaxvalid;
                        item.Data = column.Data;
                        ColItemIndex++;
                    }
                }

                if (LinkMan.List.Count > 0)
                {
                    gesource = new GridEditorBindingSource<ValueGridObject>(this);
                    ValueGridObject o = null;
                    ProcessingLink proclink;
                    for (int i = 0; i < LinkMan.List.Count; i++)
                    {
                        proclink = LinkMan.List[i];
                        o = new ValueGridObject();
                        ValueItem item = new ValueItem();
                        item.Name = proclink.Name;
                        item.State = LinkMan.GetEnabledState(i);
                        item.SourceIndex = i;
                        // Value j comes from value column j's Data at this link's index i, so each
                        // column's Data needs an entry for every link. Entries whose State is not
                        // 1 become NaN and show as blank.
                        item.Value = new double[columnItemCount];
                        for (int j = 0; j < ColumnItemList.Count; j++)
                        {
                            if (ColumnItemList[j].Data[i].State == 1)
                            {
                                item.Value[j] = ColumnItemList[j].Data[i].Value;
                            }
                            else
                            {
                                item.Value[j] = Double.NaN;
                            }
                        }
                        TransferToObject(o, item);
                        gesource.Add(o);
                    }

                    // The average row is appended after all link rows, with SourceIndex -1 and
                    // Using always true. Columns without a valid average get NaN.
                    if (this.AverageEnabled)
                    {
                        ValueItem item = new ValueItem();
                        item.Name = Strings.ProcessingWindow_Table_Average;
                        item.IsAverage = true;
                        item.State = true;

                        item.SourceIndex = -1;
                        o = new ValueGridObject();
                        item.Value = new double[columnItemCount];
                        for (int j = 0; j < ColumnItemList.Count; j++)
                        {
                            if (ColumnItemList[j].AverageValueValid)
                            {
                                item.Value[j] = ColumnItemList[j].AverageValue_;
                            }
                            else
                            {
                                item.Value[j] = Double.NaN;
                            }
                        }
                        TransferToObject(o, item);
                        gesource.Add(o);
                    }

                    // Registers the Value array property with the number of value columns; this
                    // happens before sorting is reapplied.
                    gesource.SetMultiProperty("Value", columnItemCount);
                    if (sortProperty != null)
                    {
                        gesource.ApplySort(sortProperty, sortDirection);
                    }

                    Grid.DataSource = gesource;
                    bindingSource = (BindingSource)Grid.DataSource;
                }
                else
                {
                    // With no links, the existing binding source is only emptied and no new source
                    // is created.
                    bindingSource.Clear();
                }

                Grid.ReadOnly = this.EditMode == GridEditMode.Nothing;
            }
            finally
            {
                UnlockGrid(true, true);
            }
            this.UpdateSelectedRow(LinkMan, selIndices);
        }

        /// <summary>
        /// Nothing happens while the grid is updating or for the header row (-1). A click on Using
        /// flips the row's flag only when GetCellEditState reports Enabled. Any other column
        /// reports a Direct change without altering the row object.
        /// </summary>
        protected override GlobalGridChangeLevel ApplyValue(GridEditorColumnType ColType, int RowIndex, Object Value)
        {
            if( GridUpdating)
            {
                return GlobalGridChangeLevel.Nothing;
            }

            if (RowIndex == -1)
            {
                return GlobalGridChangeLevel.Nothing;
            }

            ValueGridObject item = null;
            GlobalGridChangeLevel changeLevel = GlobalGridChangeLevel.Nothing;
            switch (ColType)
            {
                case GridEditorColumnType.ColUsing:
                    if (GetCellEditState(ColType, RowIndex) == CellEditState.Enabled)
                    {
                        item = GetGridEditorObject(RowIndex);
                        if (item != null)
                        {
                            item.Using = !item.Using;
                            changeLevel = GlobalGridChangeLevel.Direct;
                        }
                    }
                    break;
                default:
                    changeLevel = GlobalGridChangeLevel.Direct;
                    break;
            }
            return changeLevel;
        }


        //Определение состояния ячейки - активна, неактивна, недоступна
        protected override CellEditState GetCellEditState(GridEditorColumnType ColType, int RowIndex)
        {
            // Only Using is editable, and only when EditMode includes EnableDisableGroups. Every
            // other column is Impossible, whatever the row.
            CellEditState state = CellEditState.Unknown;
            switch (ColType)
            {
                case GridEditorColumnType.ColUsing:

                    if ((this.EditMode & GridEditMode.EnableDisableGroups) > 0)
                    {
                        state = CellEditState.Enabled;
                    }
                    else
                    {
                        state = CellEditState.Disabled;
                    }
                    break;
                default:
                    state = CellEditState.Impossible;
                    break;
            }
            return state;
        }

        protected override void AssignCellStyle(GridEditorColumnType ColType, GridEditorObject o, DataGridViewCellStyle style)
        {
            // ColType carries the column kind in its low 16 bits and the value-column position in
            // its high 16 bits. Value column 2 arrives as ColValue plus (2 << 16), so masking
            // gives ColValue and shifting right by 16 gives 2.
            int ContentType = ((int)(ColType)) & 0xFFFF;

            switch (ContentType)
            {
                case (int)GridEditorColumnType.ColValue:
                 
                        int DataIndex = (((int)(ColType)) >> 16);
                        if (DataIndex >= 0 && DataIndex < ColumnItemList.Count)
                        {
                            ColumnValueItem ValueItem = ColumnItemList[DataIndex];
                        
                            // Only value cells of rows in use get custom colours and return here.
                            // Everything else, including value cells of unused rows, falls through
                            // to the base style.
                            if (o.IsUsing())
                            {
                                o.ForeColor = Color.Black;
                                ValueGridObject item = o as ValueGridObject;
                                SetBackColor(style, item.BackColor);
                                SetForeColor(style, item.ForeColor);

                                //// окрашивание минимального и максимального значения отличными цветами
                                if (ValueItem.MinMaxValid)
                                {
                                    if (!Double.IsNaN(item.Value[DataIndex]))
                                    {
                                        double val = item.Value[DataIndex];
                                        // The max is marked red and the min blue. The blue check
                                        // runs second, so a value matching both within 0.0001 ends
                                        // up blue. NaN cells turn light grey, but only in columns
                                        // where extremes are shown.
                                        if (Ralvidor.CommonData.CommonProc.AlmostEqual(val, ValueItem.MaxValue, 0.0001))
                                        {
                                            SetForeColor(style, Color.Red);
                                        }
                                        if (Ralvidor.CommonData.CommonProc.AlmostEqual(val, ValueItem.MinValue, 0.0001))
                                        {
                                            SetForeColor(style, Color.Blue);
                                        }
                                    }
                                    else
                                    {
                                        SetForeColor(style, Color.LightGray);
                                    }
                                }
                                return;
                            }
                    }

                    break;

            }
            base.AssignCellStyle(ColType, o, style);
        }

        protected override void OnCellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            GridEditorColumnType colType = this.GetColumnTypeForIndex(e.ColumnIndex);
            CellEditState editState = GetCellEditState(colType, e.RowIndex);
            ValueGridObject editablegitem = GetGridEditorObject(e.RowIndex);

            if (editablegitem != null)
            {
                GridEditorColumnType rawcoltype = colType & (GridEditorColumnType)0xFFFF;

                switch (rawcoltype)
                {
                    case GridEditorColumnType.ColName:
                        break;
                    case GridEditorColumnType.ColUsing:
                        // For the average row the Using cell is forced to true, whatever the row's
                        // flag, and padded.
                        if (editablegitem.IsAverage)
                        {//среднее - будет выводиться картинка
                            e.Value = true;
                            e.FormattingApplied = true;
                            e.CellStyle.Padding = new Padding(5, 0, 0, 5);
                        }
                        break;
                    case GridEditorColumnType.ColValue:
                        // Subtracting 2 from the grid column index gives the value-column
                        // position, which relies on Using and Name being the first two columns as
                        // Restructure adds them. NaN is printed as a single space so missing data
                        // looks blank.
                        int index = e.ColumnIndex - 2;

                        if (index >= 0 && index < editablegitem.Value.Length)
                        {
                            ColumnValueItem CItem = ColumnItemList[index];
                            if (!Double.IsNaN(editablegitem.Value[index]))
                            {
                                e.Value = Ralvidor.CommonData.UnitFactorConvert.ShowValue(editablegitem.Value[index], CItem.Units, -1, true);
                            }
                            else
                            {
                                e.Value = " ";
                            }
                            e.FormattingApplied = true;
                            break;
                        }

                        break;
                }
            }
        }

        // обновление цветов в зависимости от состояния
        protected override void UpdateHighlights(ValueGridObject o)
        {
           
            // Rows not in use get the inactive colours. The average row then takes BackAverage as
            // its background but keeps the foreground chosen before.
            Color backColor = Color.White;
            Color foreColor = Color.Black;

            if (!o.IsUsing())
            {
                backColor = BackNonActive;
                foreColor = ForeNonActive;
            }
            if (o.IsAverage)
            {
                backColor = BackAverage;
            }
            o.BackColor = backColor;
            o.ForeColor = foreColor;
        }

        /// <summary>
        /// Sorting on Name actually orders rows by SourceIndex through an IntOrderer and
        /// AlternatePropertyName, which is the link order. Value columns use a DoubleOrderer, and
        /// any other name goes to the base class.
        /// </summary>
        public override UniversalOrdererBase<ValueGridObject> GetOrderer(string Name, System.ComponentModel.ListSortDirection Direction, ref string AlternatePropertyName)
        {
            UniversalOrdererBase<ValueGridObject> orderer = null;
            AlternatePropertyName = null;
            if (Name.StartsWith("Name"))
            {
                orderer = new IntOrderer<ValueGridObject>();

                foreach (DataGridViewRow row in this.Grid.Rows)
                {
                    ValueGridObject o = row.DataBoundItem as ValueGridObject;
                    // The average row gets short.MaxValue for ascending and short.MinValue for
                    // descending, so it lands after the links either way. Ascending gives 0..n-1
                    // then 32767; descending would put 32767 first, so -32768 sends it last. Load
                    // sets the value back to -1 on the next rebuild.
                    if (o.IsAverage)
                    {
                        if(Direction == System.ComponentModel.ListSortDirection.Ascending)
                        {
                            o.SourceIndex = short.MaxValue;
                        }
                        else
                        {
                            o.SourceIndex = short.MinValue;
                        }
                        break;
                    }
                }
                //for sorting, but not for grouping
                AlternatePropertyName = "SourceIndex";
            }
            else if (Name.StartsWith("Value"))
            {
                orderer = new DoubleOrderer<ValueGridObject>();
            }

            if (orderer != null)
            {
                return orderer;
            }
            return base.GetOrderer(Name, Direction, ref AlternatePropertyName);
        }

        /// <summary>
        /// For an ordinary column the compact title wins over the full one when both flags are set.
        /// The description and the bracketed units follow, after a newline if requested, joined by
        /// a comma when both are present. With TITLE_FULL, description D and units formatting to U,
        /// the result is the title, a newline, then "D, (U)".
        /// </summary>
        public string GetColumnTitle(ProcessingColumnNumeric column, TitleFlags Flags)
        {
            StringBuilder result = new StringBuilder();
            if (!column.ExpressionMode)
            {
                if (Flags.HasFlag(TitleFlags.TITLE_COMPACT))
                {
                   result.Append(column.CompactTitle);
                }
                else if (Flags.HasFlag(TitleFlags.TITLE_FULL))
                {
                    result.Append(column.Title);
                }

                string descr = null;

                if (Flags.HasFlag(TitleFlags.TITLE_FORMAT_DESCRIPTION))
                {
                    if (!string.IsNullOrEmpty(column.Description))
                    {
                        descr = string.Format("{0}", column.Description);
                    }
                }

                string unitformatted = null;
                
                if (Flags.HasFlag(TitleFlags.TITLE_FORMAT_UNITS_WITH_BRACKETS))
                {
                    string formname_ = Ralvidor.CommonData.UnitFactorConvert.FormatUnitsForTableHeAder(column.Units);
                    if (!string.IsNullOrEmpty(formname_))
                    {
                        unitformatted = string.Format("({0})", formname_);
                    }
                }
                if (!string.IsNullOrEmpty(descr) || !string.IsNullOrEmpty(unitformatted))
                {
                    if (Flags.HasFlag(TitleFlags.TITLE_COMBINE_WITH_NEWLINE))
                    {
                        result.Append(Environment.NewLine);
                    }

                    if (!string.IsNullOrEmpty(descr) && !string.IsNullOrEmpty(unitformatted))
                    {
                        result.AppendFormat("{0}, {1}", descr, unitformatted);
                    }
                    else if (!string.IsNullOrEmpty(descr))
                    {
                        result.Append(descr);
                    }
                    else
                    {
                        result.Append(unitformatted);
                    }
                }
            }
            else
            {
                // Expression columns ignore the description and units flags. They print the
                // no-formula text when the expression is undefined, and otherwise the description
                // with each newline turned into '/', so "a\nb" becomes "a/b". A column without
                // Expr shows "-", and without FULL or COMPACT the title is empty.
                if ( (Flags.HasFlag(Ralvidor.CommonData.TitleFlags.TITLE_FULL) || Flags.HasFlag(Ralvidor.CommonData.TitleFlags.TITLE_COMPACT)) )
                {
                    if (column.Expr != null)
                    {
                        if (column.Expr.ErrorCode == Ralvidor.CommonData.ExpressionCoreErrorCode.ExpressionIsNotDefined)
                        {
                            result.Append( Strings.Processing_NoFormula_Text);
                        }
                        else
                        {
                            result.Append( column.Description.Replace('\n', '/'));
                        }
                    }
                    else
                    {
                         result.Append("-");
                    }
                }
            }
            return result.ToString();
        }

    }


    // класс блока данных одной строки таблицы
    class ValueGridObject : GridEditorObject
    {
        /// <summary>
        /// Bound to the checkbox column and flipped by ApplyValue.
        /// </summary>
        public bool Using { get; set; }

        /// <summary>
        /// Browsable(false) keeps this property out of property-descriptor listings, such as
        /// columns a grid generates automatically.
        /// </summary>
        [Browsable(false)]
        public int SourceIndex { get; set; }

        public override bool IsUsing()
        {
            return this.Using;
        }
        public string Name { get; set; }
        
        [Browsable(false)]
        public bool IsAverage { get; set; }
            
        /// <summary>
        /// One entry per value column, in ColumnItemList order; OnCellFormatting and
        /// AssignCellStyle read it by that position.
        /// </summary>
        public double[] Value { get; set; }
    }
}
