/*
 * Edits the bands of a BandSet in a DataGridView. Load turns each band that has no expression into
 * a BandGridObject row, the user edits rows through clicks, value changes and a context menu, and
 * Extract rebuilds the set's entries from the rows. Bands with an expression are never shown; Load
 * keeps a clone of the set so that Extract can append them again after the edited rows. GetErrors
 * checks the rows using the Selected flags that Extract copies from the grid, and sets each row's
 * ErrorDetected, which BandGridObject.IsValid reports. Load must run before Extract, since Extract
 * reads the clone and binding source that Load fills.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Ralvidor.EEG9
{
    using System.ComponentModel;
    using System.Drawing;
    using Ralvidor.CommonData;
    using Ralvidor.EEG9.GridEditor;

    internal class BandGridEditor : GridEditor<BandGridObject>
    {
        /// <summary>
        /// Clone of the set taken by Load; Extract takes its expression-assigned bands from here
        /// and appends them after the grid rows.
        /// </summary>
        private BandSet OriginalBandSet;
        /// <summary>
        /// Cached at Load so that GetErrors can report a set-level entry with row -1 when the
        /// loaded set had expression bands, which have no grid row of their own.
        /// </summary>
        private bool ContainsExpression;
        /// <summary>
        /// Built once in the constructor and reused for every ShowContextMenu call; its command
        /// event is routed to OnGridContextMenuCommand.
        /// </summary>
        private GridContextMenuBands cmenu;

        public BandGridEditor(DataGridView Grid, Form Owner) : base(Grid, Owner)
        {
            AddColumn(GridEditorColumnType.Using, nameof(BandGridObject.Using), 8);
            DataGridViewNumericColumn col = null;
            // Both range columns accept 0 to 9999 with one decimal place; new decimal(1, 0, 0,
            // false, 1) is 1 scaled by 10^-1, a step of 0.1.
            col = AddColumn(GridEditorColumnType.RangeFrom, nameof(BandGridObject.RangeFrom), 20, true) as DataGridViewNumericColumn;
            col.MinimumValue = new decimal(0);
            col.MaximumValue = new decimal(9999);
            col.DecimalPlaces = 1;
            col.StepValue = new decimal(1, 0, 0, false, 1);

            col = AddColumn(GridEditorColumnType.RangeTo, nameof(BandGridObject.RangeTo), 20, true) as DataGridViewNumericColumn;
            col.MinimumValue = new decimal(0);
            col.MaximumValue = new decimal(9999);
            col.DecimalPlaces = 1;
            col.StepValue = new decimal(1, 0, 0, false, 1);

            AddColumn(GridEditorColumnType.Name, nameof(BandGridObject.Name), 40, true);
            AddColumn(GridEditorColumnType.ElementColor, nameof(BandGridObject.ElementColor), 20, true);

            CreateContextMenu();
        }

        /// <summary>
        /// Only RangeFrom, RangeTo and Name get header text here; Using and ElementColor get just a
        /// tooltip, so their headers are left unchanged.
        /// </summary>
        public override void Localize()
        {
            if (Grid.Columns != null)
            {
                foreach (DataGridViewColumn Column in Grid.Columns)
                {
                    switch (ColumnNameToColumnType(Column.Name, true))
                    {
                        case GridEditorColumnType.Using:
                            Column.ToolTipText = Strings.BandrangesOptionsPage_Grid_ColUsing_Tip;
                            break;
                        case GridEditorColumnType.RangeFrom:
                            Column.HeaderText = Strings.BandrangesOptionsPage_Grid_ColMin;
                            Column.ToolTipText = Strings.BandrangesOptionsPage_Grid_ColMin_Tip;
                            break;
                        case GridEditorColumnType.RangeTo:
                            Column.HeaderText = Strings.BandrangesOptionsPage_Grid_ColMax;
                            Column.ToolTipText = Strings.BandrangesOptionsPage_Grid_ColMax_Tip;
                            break;
                        case GridEditorColumnType.Name:
                            Column.HeaderText = Strings.BandrangesOptionsPage_Grid_ColName;
                            Column.ToolTipText = Strings.BandrangesOptionsPage_Grid_ColName_Tip;
                            break;
                        case GridEditorColumnType.ElementColor:
                            Column.ToolTipText = Strings.BandrangesOptionsPage_Grid_ColColor_Tip;
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Any nonzero EnabledState counts as in use. TransferFromObject writes back only Used or
        /// Unused, so any other nonzero state becomes Used after a round trip through the grid.
        /// </summary>
        private void TransferToObject(BandGridObject o, Band band)
        {
            o.Using = ((uint)band.EnabledState != 0);
            o.Name = band.Name;
            o.RangeFrom = (decimal)band.From;
            o.RangeTo = (decimal)band.To;
            o.ElementColor = band.Color.ToColor();
            o.VariableID = band.VariableID;
        }

        /// <summary>
        /// Returns without change if either argument is null. VariableID is carried through the row
        /// unchanged so that it survives editing.
        /// </summary>
        private void TransferFromObject(BandGridObject o, Band band)
        {
            if (band == null)
                return;
            if (o == null)
                return;

            band.EnabledState = o.Using ? ColumnEnabledState.Used : ColumnEnabledState.Unused;
            band.Name = o.Name;
            band.From = (double)o.RangeFrom;
            band.To = (double)o.RangeTo;
            band.Color = new ColorStorage(o.ElementColor);
            band.VariableID = o.VariableID;
        }

        /// <summary>
        /// The default is built as a Band and then converted, so it goes through the same mapping
        /// as loaded bands. It starts in use with From and To both 0.0, so GetErrors flags it under
        /// the RangeFrom &gt;= RangeTo check until a range is entered.
        /// </summary>
        public BandGridObject GetDefaultObject()
        {
            Band band = new Band();
            band.EnabledState = ColumnEnabledState.Used;
            band.From = 0.0;
            band.To = 0.0;
            band.Name = "?";
            band.Color.Set(Color.Blue);
            band.VariableID = null;

            BandGridObject o = new BandGridObject();
            TransferToObject(o, band);
            return o;
        }

        public override void Load(LibraryItem Item, GridEditMode EditMode)
        {
            var bs = Item as BandSet;
            // Anything other than a BandSet empties the grid and switches editing off.
            if (bs == null)
            {
                this.EditMode = GridEditMode.Nothing;
                Clear();
                return;
            }

            // Cloned before the grid is filled, because Extract clears the item's entries and must
            // still recover the expression-assigned bands.
            OriginalBandSet = bs.Clone() as BandSet;
            ContainsExpression = OriginalBandSet.ContainsExpression;

            this.EditMode = EditMode;

            // Selection is captured before rebinding and is restored by UpdateSelectedRow once the
            // grid is unlocked.
            var SelectedIndices = GetSelectedIndices();

            GridEditorBindingSource<BandGridObject> bsBands = null;

            try
            {
                // LockGrid(true) is paired with UnlockGrid(true, true) in finally, so the grid is
                // unlocked again even if filling throws.
                LockGrid(true);

                if (bs.Entries.Count > 0)
                {
                    bsBands = new GridEditorBindingSource<BandGridObject>(this);
                    for (int i = 0; i < bs.Entries.Count; i++)
                    {
                        var band = bs.Entries[i];
                        // Expression-assigned bands get no row, so row indices differ from Entries
                        // indices. For example, entries [A, E, B] with E expression-assigned give
                        // row 0 for A and row 1 for B.
                        if (!band.ExpressionAssigned)
                        {
                            var o = new BandGridObject();
                            TransferToObject(o, band);
                            bsBands.Add(o);
                        }
                    }
                    Grid.DataSource = bsBands;
                    bindingSource = Grid.DataSource as BindingSource;
                }
                else
                {
                    bindingSource.Clear();
                }

                // The stored sort column is applied only after the rows are bound.
                SetSortColumn(bsBands, bs.SortColumn, false);
            }
            finally
            {
                UnlockGrid(true, true);
            }

            UpdateSelectedRow(Item, SelectedIndices);
        }

        public override void Extract(LibraryItem item, int Param = 0)
        {
            var bs = item as BandSet;
            if (bs == null)
                return;

            // The item is marked Modified on every call with a BandSet, whether or not anything
            // was edited.
            item.Parameters.Status = LibraryItemStatus.Modified;

            try
            {
                LockGrid(false);
                // Entries are rebuilt from scratch: first from the grid rows in binding order,
                // then from the expression bands in the clone.
                if (bs.Entries == null)
                    bs.Entries = new List<Band>();
                else
                    bs.Entries.Clear();

                if (bindingSource != null)
                {
                    for (int i = 0; i < bindingSource.Count; i++)
                    {
                        DataGridViewRow row = GetRow(i);
                        var o = bindingSource.List[i] as BandGridObject;
                        if (o != null)
                        {
                            var band = new Band();
                            TransferFromObject(o, band);

                            // Each row's grid selection is copied into its object so that
                            // GetErrors can pass it along with every error for that row.
                            o.Selected = row != null && row.Selected;

                            bs.Entries.Add(band);
                        }
                    }
                }

                // Expression bands are appended after all grid rows, so their place among the
                // other bands is not kept. For example, [A, E, B] loads as rows A, B and extracts
                // as [A, B, E].
                if (OriginalBandSet != null)
                {
                    foreach (var band in OriginalBandSet.Entries)
                    {
                        if (band.ExpressionAssigned)
                        {
                            bs.Entries.Add(band);
                        }
                    }
                };
                bs.SortColumn = GetSortColumn();
            }
            finally
            {
                UnlockGrid(false, false);
            }
        }

        /// <summary>
        /// Adds one entry per failed check as (code, row index, selected), using binding-list
        /// indices, and sets ErrorDetected on every row it flags. Rows not in use are neither
        /// checked nor compared.
        /// </summary>
        public void GetErrors(GridErrorList InvalidJoints)
        {
            if (InvalidJoints == null)
                return;

            if (ContainsExpression)
            {
                // Row -1 marks an entry for the set as a whole, because the expression bands it
                // concerns have no row.
                InvalidJoints.Add(0x00008000, -1, false);
            }

            for (int i = 0; i < bindingSource.List.Count; i++)
            {
                var item = bindingSource.List[i] as BandGridObject;

                // The reset happens when row i is reached. Flags that the pair checks below later
                // set on earlier rows j < i are therefore kept.
                item.ErrorDetected = false;

                if (item.IsUsing())
                {
                    if (String.IsNullOrEmpty(item.Name))
                    {
                        InvalidJoints.Add(0x00000001, i, item.Selected);
                        item.ErrorDetected = true;
                    }
                    // Empty and inverted ranges both fail. From 8 with To 8 is reported, and so is
                    // From 12 with To 8.
                    if (item.RangeFrom >= item.RangeTo)
                    {
                        InvalidJoints.Add(0x00000002, i, item.Selected);
                        item.ErrorDetected = true;
                    }

                    // Each used row is compared with every earlier used row, so each pair is
                    // tested once and both rows of a matching pair are reported. A row that
                    // matches two earlier rows gets two entries for that check.
                    for (int j = i - 1; j >= 0; j--)
                    {
                        var item2 = bindingSource.List[j] as BandGridObject;

                        if (item2.IsUsing())
                        {
                            // Names match after trimming, so "Alpha " and "Alpha" clash, but the
                            // comparison is case-sensitive. Empty names are skipped here.
                            if (!String.IsNullOrEmpty(item2.Name) && !String.IsNullOrEmpty(item.Name) && item.Name.Trim() == item2.Name.Trim())
                            {
                                InvalidJoints.Add(0x00000100, i, item.Selected);
                                InvalidJoints.Add(0x00000100, j, item2.Selected);
                                item.ErrorDetected = true;
                                item2.ErrorDetected = true;
                            }
                            // Only ranges with identical From and identical To clash. Overlapping
                            // ranges such as 8–13 and 10–15 are not reported.
                            if (item.RangeFrom == item2.RangeFrom && item.RangeTo == item2.RangeTo)
                            {
                                InvalidJoints.Add(0x00000200, i, item.Selected);
                                InvalidJoints.Add(0x00000200, j, item2.Selected);
                                item.ErrorDetected = true;
                                item2.ErrorDetected = true;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Name cells enter edit mode on double-click, while range cells do so on a single click in
        /// OnGridCellClick.
        /// </summary>
        protected override void OnGridCellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            GridEditorColumnType ColumnType = GetColumnTypeForIndex(e.ColumnIndex);

            switch (ColumnType)
            {
                case GridEditorColumnType.Name:
                    if (GetCellEditState(ColumnType, e.RowIndex) == CellEditState.Enabled)
                    {
                        EnterEditMode(ColumnType, e.RowIndex);
                    }
                    break;
                case GridEditorColumnType.ElementColor:
                    if (GetCellEditState(ColumnType, e.RowIndex) == CellEditState.Enabled)
                    {
                        Color Col = Color.Red;

                        BandGridObject parameter = GetGridEditorObject(e.RowIndex);
                        if (parameter != null)
                        {
                            Col = parameter.ElementColor;
                            // The color menu starts at the row's current color and gets a
                            // localized tip for its transparent choice.
                            string TransparentTip = Strings.BandrangesOptionsPage_ColorTransparent;

                            ShowColorMenuEx(e.ColumnIndex, e.RowIndex, Col, TransparentTip);
                        }
                    }
                    break;
            }
        }

        protected override void OnGridCellClick(object sender, DataGridViewCellEventArgs e)
        {
            GridEditorColumnType ColumnType = GetColumnTypeForIndex(e.ColumnIndex);

            switch (ColumnType)
            {
                case GridEditorColumnType.RangeFrom:
                case GridEditorColumnType.RangeTo:
                    if (GetCellEditState(ColumnType, e.RowIndex) == CellEditState.Enabled)
                    {
                        EnterEditMode(ColumnType, e.RowIndex);
                    }
                    break;
            }
        }

        /// <summary>
        /// Returns Nothing while the grid is updating or for row -1, so refills done in code do not
        /// count as edits.
        /// </summary>
        protected override GlobalGridChangeLevel ApplyValue(GridEditorColumnType ColType, int RowIndex, Object Value)
        {
            if (GridUpdating)
                return GlobalGridChangeLevel.Nothing;

            if (RowIndex == -1)
                return GlobalGridChangeLevel.Nothing;

            BandGridObject parameter = null;
            GlobalGridChangeLevel Flag = GlobalGridChangeLevel.Nothing;

            switch (ColType)
            {
                case GridEditorColumnType.Using:
                    if (GetCellEditState(ColType, RowIndex) == CellEditState.Enabled)
                    {
                        parameter = GetGridEditorObject(RowIndex);
                        if (parameter != null)
                        {
                            // Using is toggled rather than set from Value, so each call flips the
                            // state.
                            parameter.Using = !parameter.Using;
                            Flag = GlobalGridChangeLevel.Full;
                        }
                    }
                    break;
                // For range and name columns no value is written here; the method only reports a
                // full change when the row object exists.
                case GridEditorColumnType.RangeFrom:
                case GridEditorColumnType.RangeTo:
                    parameter = GetGridEditorObject(RowIndex);
                    if (parameter != null)
                    {
                        Flag = GlobalGridChangeLevel.Full;
                    }
                    break;
                case GridEditorColumnType.Name:
                    parameter = GetGridEditorObject(RowIndex);
                    if (parameter != null)
                    {
                        Flag = GlobalGridChangeLevel.Full;
                    }
                    break;
                case GridEditorColumnType.ElementColor:
                    {
                        parameter = GetGridEditorObject(RowIndex);
                        if (parameter != null)
                        {
                            // Value must be a boxed Color; the cast throws otherwise.
                            Color col = (Color)Value;
                            parameter.ElementColor = col;
                            Flag = GlobalGridChangeLevel.Full;
                        }
                    }
                    break;
                default:
                    Flag = GlobalGridChangeLevel.Full;
                    break;
            }
            // Runs for every column that reaches this point, including those that produced no
            // change.
            CheckResetSort(ColType);

            return Flag;
        }

        /// <summary>
        /// Any UsageWriteable bit in EditMode makes all five band columns editable; otherwise they
        /// are disabled. Other column types stay Unknown, and RowIndex is not consulted.
        /// </summary>
        protected override CellEditState GetCellEditState(GridEditorColumnType ColType, int RowIndex)
        {
            CellEditState State = CellEditState.Unknown;
            switch (ColType)
            {
                case GridEditorColumnType.Using:
                case GridEditorColumnType.Name:
                case GridEditorColumnType.ElementColor:
                case GridEditorColumnType.RangeFrom:
                case GridEditorColumnType.RangeTo:
                    if ((EditMode & GridEditMode.UsageWriteable) > 0)
                    {
                        State = CellEditState.Enabled;
                    }
                    else
                    {
                        State = CellEditState.Disabled;
                    }
                    break;
            }

            return State;
        }

        /// <summary>
        /// Only the color cell has its foreground painted, through the base class; this override
        /// draws nothing for the other columns.
        /// </summary>
        protected override void PaintCellContentForeground(Graphics g, Rectangle CellBounds, GridEditorColumnType ColType, int RowIndex, Object Value)
        {
            switch (ColType)
            {
                case GridEditorColumnType.ElementColor:
                    base.PaintCellContentForeground(g, CellBounds, ColType, RowIndex, Value);
                    break;
            }
        }

        private void CreateContextMenu()
        {
            cmenu = new GridContextMenuBands(GridContextMenuOptions.None);
            cmenu.GridContextMenuCommandExecute += OnGridContextMenuCommand;
        }

        /// <summary>
        /// With no items the menu is set up as for GridEditMode.Nothing, and it is shown only when
        /// Setup returns true.
        /// </summary>
        protected override void ShowContextMenu(Control MenuOwner, Point OriginPoint)
        {
            GridEditMode EditMode = this.EditMode;

            if (ItemCount == 0)
                EditMode = GridEditMode.Nothing;

            if (cmenu.Setup(null, ResMan, EditMode))
            {
                cmenu.Show(MenuOwner, OriginPoint);
            }
        }

        /// <summary>
        /// Walks the binding list by index and uses the same index into Grid.Rows, so it relies on
        /// rows and list items being in the same order. Select and deselect act on every row, while
        /// the Using and color commands change only rows that are already selected.
        /// </summary>
        private void ExecuteCommand(GridContextMenuCommand cmd, int Parameter)
        {
            try
            {
                LockGrid(false);
                for (int ItemIndex = 0; ItemIndex < bindingSource.List.Count; ItemIndex++)
                {
                    BandGridObject item = bindingSource.List[ItemIndex] as BandGridObject;
                    if (item != null)
                    {
                        DataGridViewRow row = Grid.Rows[ItemIndex];

                        // Only the CommandMask bits choose the command.
                        switch (cmd & GridContextMenuCommand.CommandMask)
                        {
                            case GridContextMenuCommand.SelectAll:
                                row.Selected = true;
                                break;
                            case GridContextMenuCommand.Deselect:
                                row.Selected = false;
                                break;
                            case GridContextMenuCommand.UsingAll:
                                if (row.Selected)
                                    item.Using = true;
                                break;
                            case GridContextMenuCommand.UsingNone:
                                if (row.Selected)
                                    item.Using = false;
                                break;
                            case GridContextMenuCommand.SetColor:
                                if (row.Selected)
                                {
                                    // Parameter carries the color as a 32-bit ARGB value, the same
                                    // form that ElementColorInt returns.
                                    Color col = Color.FromArgb(Parameter);
                                    item.ElementColor = col;
                                }
                                break;

                        }
                    }
                }
            }
            finally
            {
                UnlockGrid(false, false);
            }

        }

        /// <summary>
        /// Remove is compared against the whole command, while other commands are masked in
        /// ExecuteCommand. Every command ends with a highlight refresh and an undoable change
        /// notice with no column and row -1.
        /// </summary>
        private void OnGridContextMenuCommand(object sender, GridContextMenuCommandEventArgs e)
        {
            GridContextMenuCommand cmd = e.cmd;

            switch (cmd)
            {
                case GridContextMenuCommand.Remove:
                    DeleteAllSelected();
                    break;
                default:
                    ExecuteCommand(e.cmd, e.Parameter);
                    break;
            }
            UpdateAllHighlights();
            FireGridChanged(GlobalGridChangeLevel.Undoable, GridEditorColumnType.Unknown, -1);
        }


        /// <summary>
        /// Range columns sort with a decimal orderer; every other property falls back to the base
        /// orderer. AlternatePropertyName is cleared first, so only the base call can set it.
        /// </summary>
        public override UniversalOrdererBase<BandGridObject> GetOrderer(string Name, ListSortDirection Direction, ref string AlternatePropertyName)
        {
            UniversalOrdererBase<BandGridObject> Orderer = null;
            AlternatePropertyName = null;

            if (Name == nameof(BandGridObject.RangeFrom)
             || Name == nameof(BandGridObject.RangeTo))
            {
                Orderer = new DecimalOrderer<BandGridObject>();
            }
            if (Orderer != null)
                return Orderer;
            else
                return base.GetOrderer(Name, Direction, ref AlternatePropertyName);
        }
    }

    /// <summary>
    /// One grid row. The public properties back the bound columns, and the non-browsable members
    /// carry data the grid does not show.
    /// </summary>
    internal class BandGridObject : GridEditorObject
    {
        public bool Using { get; set; }
        public decimal RangeFrom { get; set; }
        public decimal RangeTo { get; set; }
        public string Name { get; set; }
        public Color ElementColor { get; set; }

        /// <summary>
        /// Copied to and from Band.VariableID unchanged; no column edits it.
        /// </summary>
        [Browsable(false)]
        public String VariableID;

        [Browsable(false)]
        public int ElementColorInt
        {
            get { return ElementColor.ToArgb(); }
        }

        /// <summary>
        /// Set by GetErrors and read by IsValid; it stays false until GetErrors has run.
        /// </summary>
        [Browsable(false)]
        public bool ErrorDetected;

        public override bool IsUsing()
        {
            return Using;
        }

        public override bool IsValid()
        {
            return !ErrorDetected;
        }


        public BandGridObject()
        {
        }

        /// <summary>
        /// Text for inspection; includes the Selected flag that Extract copies from the grid.
        /// </summary>
        public override string ToString()
        {
            return Using.ToString() + " " + RangeFrom.ToString() + "-" + RangeTo.ToString() + " " + Name + " Selected: " + Selected.ToString();
        }
    }
}
