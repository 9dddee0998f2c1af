/*
 * Edits an ordered list of threshold bands in a DataGridView, one row per band, each with an
 * on/off flag, a lower bound, an upper bound, a line-wideness choice and a colour. Load turns
 * EdgeParameters into ThresholdGridObject rows and Extract turns them back, carrying only each
 * band's lower bound, because ChainValues rebuilds every upper bound. ChainValues keeps the bands
 * contiguous over OverallMin..OverallMax: the first row starts at OverallMin, each row ends where
 * the next one starts, and the last ends at OverallMax. Cell clicks narrow the numeric editor
 * limits before editing, ApplyValue propagates committed edits, and insert, delete and
 * context-menu commands rechain the rows and raise grid-change notifications.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using Ralvidor.CommonData;
using Ralvidor.EEG9.GridEditor;


namespace Ralvidor.EEG9
{
    /// <summary>
    /// Binds ThresholdGridObject rows to the grid through the base editor's bindingSource, whose
    /// indices are assumed to match grid row indices throughout.
    /// </summary>
    class ThresholdGridEditor : GridEditor<ThresholdGridObject>
    {
        /// <summary>
        /// Lower end of the whole threshold axis; the constructor overwrites this default, and
        /// ChainValues forces the first row to start here.
        /// </summary>
        private decimal OverallMin = -1;
        /// <summary>
        /// Upper end of the whole threshold axis; ChainValues forces the last row to end here.
        /// </summary>
        private decimal OverallMax = 1;
        /// <summary>
        /// Used as the rounding grid for loaded values, as the spin increment of both range columns
        /// and as the smallest gap kept between neighbouring bounds.
        /// </summary>
        private decimal DefaultStep = new decimal(1, 0, 0, false, 2);    // 0.01
        /// <summary>
        /// Created once by CreateContextMenu and reused on every ShowContextMenu call.
        /// </summary>
        private GridContextMenuThreshold cmenu;
        /// <summary>
        /// The integer bounds are widened to decimal. Both range columns start out allowing the
        /// full axis; OnGridCellClick narrows their limits per row right before each edit.
        /// </summary>
        public ThresholdGridEditor(DataGridView Grid, Form Owner, int OverallMin, int OverallMax)
            : base(Grid, Owner)
        {
            this.OverallMin = OverallMin;
            this.OverallMax = OverallMax;


            AddColumn(GridEditorColumnType.Using, "Using", 8, false);
            DataGridViewNumericColumn col_from;
            col_from = AddColumn(GridEditorColumnType.RangeFrom, "RangeFrom", 20, false) as DataGridViewNumericColumn;
            col_from.MinimumValue = OverallMin;
            col_from.MaximumValue = OverallMax;
            col_from.DecimalPlaces = 2;
            col_from.StepValue = DefaultStep;
            DataGridViewNumericColumn col_to;
            col_to = AddColumn(GridEditorColumnType.RangeTo, "RangeTo", 20, false) as DataGridViewNumericColumn;
            col_to.MinimumValue = OverallMin;
            col_to.MaximumValue = OverallMax;
            col_to.DecimalPlaces = 2;
            col_to.StepValue = DefaultStep;
            AddColumn(GridEditorColumnType.LineWidness, "LineWidenessFactor", 30, false);
            AddColumn(GridEditorColumnType.Color, "ElementColor", 20, false);


            // Runs after the columns exist so the menu handler is attached once for the editor's
            // lifetime.
            CreateContextMenu();
        }
        /// <summary>
        /// Only the From, To and line-style columns get localized headers; the Using and Color
        /// columns receive tooltips only and keep their header text.
        /// </summary>
        public override void Localize()
        {
            if (Grid.Columns != null)
            {
                foreach (DataGridViewColumn col in Grid.Columns)
                {
                    switch (GridEditorBase.ColumnNameToColumnType(col.Name, true))
                    {
                    case GridEditorColumnType.Using:
                        col.ToolTipText = Strings.CorrelationOptionsPage_Grid_Using_Tip;
                        break;
                    case GridEditorColumnType.RangeFrom:
                        col.HeaderText = Strings.CorrelationOptionsPage_Grid_From_Text;
                        col.ToolTipText = Strings.CorrelationOptionsPage_Grid_From_Tip;
                        break;
                    case GridEditorColumnType.RangeTo:
                        col.HeaderText = Strings.CorrelationOptionsPage_Grid_To_Text;
                        col.ToolTipText = Strings.CorrelationOptionsPage_Grid_To_Tip;
                        break;
                    case GridEditorColumnType.LineWidness:
                        col.HeaderText = Strings.CorrelationOptionsPage_Grid_LineStyle_Text;
                        col.ToolTipText = Strings.CorrelationOptionsPage_Grid_LineStyle_Tip;
                        break;
                    case GridEditorColumnType.Color:
                        col.ToolTipText = Strings.CorrelationOptionsPage_Grid_Color_Tip;
                        break;
                    }
                }
            }
        }
        /// <summary>
        /// Copies one EdgeParameters into a row object, normalizing values so every row holds
        /// something the grid editors accept.
        /// </summary>
        private void TransferToObject(ThresholdGridObject o, EdgeParameters edge)
        {
            o.Using = (edge.EnabledState == EdgeParameters.EnabledStates.Enabled);
            // Snaps the lower bound to the 0.01 grid, e.g. 0.257 / 0.01 = 25.7, rounded to 26,
            // times 0.01 gives 0.26.
            decimal value = Math.Round((decimal)edge.EdgeFromValue / DefaultStep) * DefaultStep;
            o.RangeFrom = value;
            // Placeholder only; ChainValues replaces it with the next row's lower bound or
            // OverallMax.
            o.RangeTo = 0;
            // Only 25, 50 and 75 survive after the integer cast; any other value falls back to 50,
            // the same default that ThresholdGridObject.GetDefaultValue reports.
            switch ((int)edge.WidenessFactor)
            {
            case 25:
            case 50:
            case 75:
                o.LineWidenessFactor = (int)edge.WidenessFactor;
                break;
            default:
                o.LineWidenessFactor = 50;
                break;
            }
            o.ElementColor = edge.Color.ToColor();
        }
        /// <summary>
        /// Reverse of TransferToObject. A null edge is ignored. RangeTo is not written back because
        /// it is implied by the next band's lower bound or by OverallMax.
        /// </summary>
        private void TransferFromObject(ThresholdGridObject o, EdgeParameters edge)
        {
            if (edge == null)
                return;
            edge.EnabledState = o.Using ? EdgeParameters.EnabledStates.Enabled : EdgeParameters.EnabledStates.Disabled;
            edge.EdgeFromValue = (double)o.RangeFrom;
            edge.WidenessFactor = o.LineWidenessFactor;
            edge.Color = new ColorStorage(o.ElementColor);
        }
        /// <summary>
        /// Builds the default through an EdgeParameters so it takes the same rounding and width
        /// checks as loaded data, e.g. with OverallMin -1 it yields an enabled gray band from -1.00
        /// at width 50.
        /// </summary>
        public ThresholdGridObject GetDefaultObject()
        {
            EdgeParameters def = new EdgeParameters();
            def.EnabledState = EdgeParameters.EnabledStates.Enabled;
            def.EdgeFromValue = (double)OverallMin;
            def.WidenessFactor = 50;
            def.Color.Set(Color.Gray);
            ThresholdGridObject newgo = new ThresholdGridObject();
            TransferToObject(newgo, def);
            return newgo;
        }
        /// <summary>
        /// Rebuilds the grid from EdgeList. A null list disables editing and empties the grid;
        /// otherwise EditMode is taken from the caller.
        /// </summary>
        public void Load(List<EdgeParameters> EdgeList, GridEditMode EditMode)
        {
            if (EdgeList == null)
            {
                this.EditMode = GridEditMode.Nothing;
                Clear();
                return;
            }
            this.EditMode = EditMode;

            // Captured before the data source is replaced so UpdateSelectedRow can restore the
            // selection afterwards.
            List<int> saved_indices = GetSelectedIndices();
            BindingSource source = null;
            try
            {
                LockGrid(true);
                // A non-empty list gets a fresh BindingSource that replaces the grid's data
                // source; an empty list clears the existing source instead.
                if (EdgeList.Count > 0)
                {
                    List<EdgeParameters> list = EdgeList;
                    source = new BindingSource();
                    for (int index = 0; index < list.Count; index++)
                    {
                        EdgeParameters edge = list[index];
                        ThresholdGridObject o = new ThresholdGridObject();
                        TransferToObject(o, edge);
                        source.Add(o);
                    }
                    Grid.DataSource = source;
                    bindingSource = Grid.DataSource as BindingSource;
                }
                else
                {
                    bindingSource.Clear();
                }
                if (bindingSource != null)
                    bindingSource.ResumeBinding();
            }
            finally
            {
                UnlockGrid(true, true);
            }
            // Needed after loading because TransferToObject left every RangeTo at 0; this fills
            // them in before the selection is restored.
            ChainValues();
            UpdateSelectedRow(EdgeList, saved_indices);
        }
        /// <summary>
        /// Writes the grid rows back into EdgeList, replacing its contents; a null list is ignored.
        /// </summary>
        public void Extract(List<EdgeParameters> EdgeList)
        {
            if (EdgeList == null)
            {
                return;
            }
            try
            {
                LockGrid(false);
                // Emptied first so the list ends up mirroring the grid exactly, in row order.
                EdgeList.Clear();
                if (bindingSource != null)
                {
                    for (int i = 0; i < bindingSource.Count; i++)
                    {
                        DataGridViewRow dr = GetRow(i);
                        ThresholdGridObject go = bindingSource.List[i] as ThresholdGridObject;
                        if (go != null)
                        {
                            EdgeParameters edge = new EdgeParameters();
                            TransferFromObject(go, edge);
                            // Stores the row's current selection on the object, relying on grid
                            // row i showing binding item i.
                            go.Selected = (dr != null && dr.Selected);
                            EdgeList.Add(edge);
                        }
                    }
                }
            }
            finally
            {
                UnlockGrid(false);
            }
        }
        /// <summary>
        /// Before a range cell enters edit mode, rechains the rows and sets the numeric column's
        /// limits so the new value stays strictly between its neighbours' bounds.
        /// </summary>
        protected override void OnGridCellClick(object sender, DataGridViewCellEventArgs e)
        {
            GridEditorColumnType coltype = GetColumnTypeForIndex(e.ColumnIndex);
            switch (coltype)
            {
            case GridEditorColumnType.RangeFrom:
                if (GetCellEditState(coltype, e.RowIndex) == GridEditor<ThresholdGridObject>.CellEditState.Enabled)
                {
                    ChainValues();
                    DataGridViewNumericColumn nc = GetColumn(coltype) as DataGridViewNumericColumn;
                    ThresholdGridObject cur = GetGridEditorObject(e.RowIndex);
                    if (cur != null)
                    {
                        ThresholdGridObject prev = GetGridEditorObject(e.RowIndex - 1);
                        if (prev != null)
                        {
                            // Keeps at least one step on each side, e.g. previous From 0.20,
                            // current To 0.80 allows 0.21 to 0.79.
                            nc.MinimumValue = prev.RangeFrom + this.DefaultStep;
                            nc.MaximumValue = cur.RangeTo - this.DefaultStep;
                        }
                        else
                        {
                            // A row with no predecessor is pinned to OverallMin.
                            nc.MaximumValue = nc.MinimumValue = OverallMin;
                        }
                        EnterEditMode(coltype, e.RowIndex);
                    }
                }
                break;
            case GridEditorColumnType.RangeTo:
                if (GetCellEditState(coltype, e.RowIndex) == GridEditor<ThresholdGridObject>.CellEditState.Enabled)
                {
                    ChainValues();
                    DataGridViewNumericColumn nc = GetColumn(coltype) as DataGridViewNumericColumn;
                    ThresholdGridObject cur = GetGridEditorObject(e.RowIndex);
                    if (cur != null)
                    {
                        ThresholdGridObject next = GetGridEditorObject(e.RowIndex + 1);
                        if (next != null)
                        {
                            // Keeps at least one step for both this band and the next, e.g.
                            // current From 0.20 and next To 0.80 allow 0.21 to 0.79.
                            nc.MaximumValue = next.RangeTo - this.DefaultStep;
                            nc.MinimumValue = cur.RangeFrom + this.DefaultStep;
                        }
                        else
                        {                            
                            // The last row is pinned to OverallMax.
                            nc.MinimumValue = nc.MaximumValue = OverallMax;
                        }
                        EnterEditMode(coltype, e.RowIndex);
                    }
                }
                break;
            case GridEditorColumnType.LineWidness:
                if (GetCellEditState(coltype, e.RowIndex) == GridEditor<ThresholdGridObject>.CellEditState.Enabled)
                {
                    EnterEditMode(coltype, e.RowIndex);
                }
                break; 
            }
        }

        /// <summary>
        /// Colour cells open the colour menu on double click, preset to the row's current colour.
        /// </summary>
        protected override void OnGridCellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            GridEditorColumnType coltype = GetColumnTypeForIndex(e.ColumnIndex);
            switch (coltype)
            {
            case GridEditorColumnType.Color:
                if (GetCellEditState(coltype, e.RowIndex) == GridEditor<ThresholdGridObject>.CellEditState.Enabled)
                {
                    Color c = Color.Red;
                    ThresholdGridObject go = GetGridEditorObject(e.RowIndex);
                    if (go != null)
                    {
                        c = go.ElementColor;
                        ShowColorMenuEx(e.ColumnIndex, e.RowIndex, c);
                    }
                }
                break;
            }
        }
        /// <summary>
        /// Reacts to a committed cell value and reports how far the change reaches. Returns 0 while
        /// the grid is being updated programmatically or for the header row.
        /// </summary>
        protected override GlobalGridChangeLevel ApplyValue(GridEditorColumnType ColType, int RowIndex, object Value)
        {
            if (GridUpdating)
                return 0;
            if (RowIndex == -1)
                return 0;
            ThresholdGridObject go = null;
            var changelevel = GlobalGridChangeLevel.Nothing;
            switch (ColType)
            {
            case GridEditorColumnType.Using:
                go = GetGridEditorObject(RowIndex);
                if (go != null)
                {
                    // The checkbox toggles the stored flag; Value is not read.
                    go.Using = !go.Using;
                    changelevel = GlobalGridChangeLevel.NewState_Local;
                }
                break;
            case GridEditorColumnType.RangeFrom:
                go = GetGridEditorObject(RowIndex);
                if (go != null)
                {
                    // The new lower bound is already on the object; rechaining moves it into the
                    // previous row's RangeTo.
                    ChainValues();
                    changelevel = GlobalGridChangeLevel.NewState_Local;
                }
                break;
            case GridEditorColumnType.RangeTo:
                go = GetGridEditorObject(RowIndex);
                if (go != null)
                {
                    int nextrow = RowIndex + 1;
                    if (nextrow >= 0)
                    {
                        ThresholdGridObject nextgo = GetGridEditorObject(nextrow);
                        if (nextgo != null)
                        {
                            // Moving a band's upper bound moves the next band's lower bound with
                            // it, so ChainValues keeps the bands contiguous; on the last row
                            // ChainValues resets RangeTo to OverallMax.
                            nextgo.RangeFrom = go.RangeTo;
                        }
                        ChainValues();
                        changelevel = GlobalGridChangeLevel.NewState_Local;
                    }
                }
                break;
            case GridEditorColumnType.Color:
                go = GetGridEditorObject(RowIndex);
                if (go != null)
                {
                    Color newvalue = (Color)Value;
                    go.ElementColor = newvalue;
                    changelevel = GlobalGridChangeLevel.NewState_Local;
                }
                break;
            // Other columns, such as line wideness, still report a local change.
            default:
                changelevel = GlobalGridChangeLevel.NewState_Local;
                break;
            }
            return changelevel;
        }
        /// <summary>
        /// A lower bound is editable only on rows with a predecessor and an upper bound only on
        /// rows with a successor, matching the ends that ChainValues fixes to OverallMin and
        /// OverallMax. Colour and wideness are editable on any existing row; other columns report
        /// Unknown.
        /// </summary>
        protected override CellEditState GetCellEditState(GridEditorColumnType ColType, int RowIndex)
        {
            CellEditState crv = CellEditState.Unknown;
            switch (ColType)
            {
            case GridEditorColumnType.RangeFrom:
                {
                    ThresholdGridObject go = GetGridEditorObject(RowIndex);
                    if (go != null)
                    {
                        ThresholdGridObject prev = GetGridEditorObject(RowIndex - 1);
                        if (prev != null)
                        {
                            crv = CellEditState.Enabled;
                        }
                    }
                }
                break;
            case GridEditorColumnType.RangeTo:
                {
                    ThresholdGridObject go = GetGridEditorObject(RowIndex);
                    if (go != null)
                    {
                        ThresholdGridObject next = GetGridEditorObject(RowIndex + 1);
                        if (next != null)
                        {
                            crv = CellEditState.Enabled;
                        }
                    }
                }
                break;
            case GridEditorColumnType.Color:
            case GridEditorColumnType.LineWidness:
                {
                    ThresholdGridObject go = GetGridEditorObject(RowIndex);
                    if (go != null)
                    {
                        crv = CellEditState.Enabled;
                    }
                }
                break;
            }
            return crv;
        }
        /// <summary>
        /// Only the colour column gets the base foreground painting; other columns draw nothing
        /// extra here.
        /// </summary>
        protected override void PaintCellContentForeground(Graphics g, Rectangle CellBounds, GridEditorColumnType ColType, int RowIndex, object Value)
        {
            switch (ColType)
            {
            case GridEditorColumnType.Color:
                base.PaintCellContentForeground(g, CellBounds, ColType, RowIndex, Value);
                break;
            }
        }
        /// <summary>
        /// On an empty grid adds one default band covering the whole axis. Otherwise splits the
        /// last selected band at its midpoint, snapped to the step grid, then rechains and reports
        /// new data.
        /// </summary>
        public void InsertNewSplitObject()
        {
            if (Grid.Rows.Count == 0)
            {
                ThresholdGridObject newobject = GetDefaultObject();
                AddObjectAtEnd(newobject);
            }
            else
            {
                DataGridViewRow cr = GetLastSelectedRow();
                ThresholdGridObject o = cr.DataBoundItem as ThresholdGridObject;
                if (o == null)
                    return;
                decimal RangeFrom = o.RangeFrom;
                decimal RangeTo = o.RangeTo;
                int LineWideness = o.LineWidenessFactor;
                // A band at most one step wide cannot be split and is left unchanged.
                if (RangeTo - RangeFrom <= DefaultStep)
                    return;

                // Example: From 0.20 and To 0.50 give 0.70 / 0.02 = 35, and 35 * 0.01 = 0.35.
                RangeTo = Math.Round((RangeFrom + RangeTo) / (2 * DefaultStep)) * DefaultStep;

                ThresholdGridObject newgo = GetDefaultObject();
                // The new band starts at the midpoint and keeps the split band's line wideness;
                // ChainValues then recomputes every RangeTo from the new row order.
                newgo.RangeFrom = RangeTo;
                newgo.LineWidenessFactor = LineWideness;
                InsertObject(cr, newgo);
            }
            ChainValues();
            FireGridChanged(GlobalGridChangeLevel.NewState_Global | GlobalGridChangeLevel.NewData_Local, GridEditorColumnType.Unknown, -1);
        }
        /// <summary>
        /// After deleting, reselects the row returned by the core delete or else the last row, then
        /// rechains so the remaining bands again cover the whole axis.
        /// </summary>
        public override void DeleteAllSelected()
        {
            DataGridViewRow r = DeleteAllSelectedCore();
            int rowindex = -1;
            if (Grid.Rows.Count > 0)
            {
                rowindex = (r != null) ? r.Index : Grid.Rows.Count - 1;
                SetSelected(rowindex);
            }
            ChainValues();
            FireGridChanged(GlobalGridChangeLevel.NewState_Global | GlobalGridChangeLevel.NewData_Local | GlobalGridChangeLevel.NewHighlightState, GridEditorColumnType.Unknown, rowindex);
        }
        /// <summary>
        /// Enforces contiguity over the whole list, e.g. lower bounds 0.1, 0.2, 0.5 with axis -1..1
        /// become -1..0.2, 0.2..0.5, 0.5..1.
        /// </summary>
        private void ChainValues()
        {
            try
            {
                LockGrid(false);
                ThresholdGridObject prev = null;
                for (int i = 0; i < this.bindingSource.Count; i++)
                {
                    ThresholdGridObject cur = this.bindingSource[i] as ThresholdGridObject;
                    if (i == 0)
                    {
                        // The first band always starts at OverallMin, whatever value was loaded or
                        // edited.
                        if (cur.RangeFrom != OverallMin)
                        {
                            cur.RangeFrom = OverallMin;
                        }
                    }
                    if (prev != null)
                    {
                        prev.RangeTo = cur.RangeFrom;
                    }
                    prev = cur;
                }
                if (prev != null)
                {
                    // The last band always ends at OverallMax; with an empty list nothing is
                    // changed.
                    prev.RangeTo = OverallMax;
                }
            }
            finally
            {
                UnlockGrid(false);
            }
        }


        private void CreateContextMenu()
        {
            cmenu = new GridContextMenuThreshold(GridContextMenuOptions.None);
            cmenu.GridContextMenuCommandExecute += new GridContextMenuCommandEventHandler(OnGridContextMenuCommand);
        }
        /// <summary>
        /// With no rows every operation is disabled; the menu is shown only when Setup succeeds.
        /// </summary>
        protected override void ShowContextMenu(Control MenuOwner, Point OriginPoint)
        {
            GridEditMode AllowedOperations = EditMode;
            if (ItemCount == 0)
                AllowedOperations = GridEditMode.Nothing;
            if (cmenu.Setup(null, ResMan, AllowedOperations))
                cmenu.Show(MenuOwner, OriginPoint);
        }

        /// <summary>
        /// Applies a menu command to the rows, matching grid row i with binding item i.
        /// </summary>
        private void ExecuteCommand(GridContextMenuCommand cmd, int Parameter)
        {
            try
            {
                LockGrid(false);
                for (int i = 0; i < this.bindingSource.List.Count; i++)
                {
                    ThresholdGridObject go = this.bindingSource.List[i] as ThresholdGridObject;
                    if (go != null)
                    {
                        DataGridViewRow r = this.Grid.Rows[i];
                        // Flag bits outside CommandMask are stripped before dispatch. Selection
                        // commands act on every row; the Using and colour commands act only on
                        // selected rows.
                        switch (cmd & GridContextMenuCommand.CommandMask)
                        {
                        case GridContextMenuCommand.SelectAll:
                            r.Selected = true;
                            break;
                        case GridContextMenuCommand.Deselect:
                            r.Selected = false;
                            break;
                        case GridContextMenuCommand.UsingAll:
                            if (r.Selected)
                            {
                                go.Using = true;
                            }
                            break;
                        case GridContextMenuCommand.UsingNone:
                            if (r.Selected)
                            {
                                go.Using = false;
                            }
                            break;
                        case GridContextMenuCommand.SetColor:
                            if (r.Selected)
                            {
                                // Parameter carries the chosen colour as a packed ARGB integer.
                                Color c = Color.FromArgb(Parameter);
                                go.ElementColor = c;
                            }
                            break;
                        }
                    }
                }
            }
            finally
            {
                UnlockGrid(false);
            }
        }
        /// <summary>
        /// Remove deletes the selected rows, and any other command goes to ExecuteCommand;
        /// highlights are refreshed and a global change is raised in both cases.
        /// </summary>
        private void OnGridContextMenuCommand(object sender, GridContextMenuCommandEventArgs e)
        {
            switch (e.cmd)
            {
            case GridContextMenuCommand.Remove:
                DeleteAllSelected();
                break;
            default:
                this.ExecuteCommand(e.cmd, e.Parameter);
                break;
            }
            UpdateAllHighlights();
            FireGridChanged(GlobalGridChangeLevel.NewState_Global);
        }
    }
}
