/*
 * Wraps a WinForms DataGridView bound to a BindingSource of T items and turns it into a typed list
 * editor. AddColumn builds one column per GridEditorColumnType and ReindexColumns maps column
 * positions back to those types. Cell value changes and check-box clicks then go through
 * DoValueChanged to the virtual ApplyValue and on to EventGridChanged. Most row operations
 * (insert, move, delete, shuffle) change the bound list between LockGrid and UnlockGrid;
 * GridUpdating drops the grid's own notifications meanwhile, and the operation fires one
 * GridChanged itself afterwards. Painting reads the colours UpdateHighlights stores on each item,
 * tints headers by hover and sort state, and draws swatches in colour columns. Sorting is
 * exchanged as a property name with a leading '-' for descending, and PublishTable writes the used
 * items as an RTF table.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Elegant.Ui;
using FlatStyle = System.Windows.Forms.FlatStyle;
using Control = System.Windows.Forms.Control;
using Ralvidor.CommonData;
using Ralvidor.CommonData.GallerySupport;
using Ralvidor.CommonData.RtfExport;
using Ralvidor.EEG9.Managers;
using Ralvidor.EEG9.Properties;
using Ralvidor.Win32API;
using DataGridView = System.Windows.Forms.DataGridView;

namespace Ralvidor.EEG9.GridEditor
{
    /// <summary>
    /// T must be a GridEditorObject with a public parameterless constructor, because CreateBinding
    /// and InsertObject_ create blank rows with new T(); items are read back from rows through
    /// DataBoundItem as T.
    /// </summary>
    class GridEditor<T> : GridEditorBase where T : GridEditorObject, new()
    {
        #region protected

        /// <summary>
        /// The list the grid shows. It stays null until CreateBinding or a derived class assigns
        /// one, and most row operations test it and then change nothing. Its type matters:
        /// ResetSort only acts when it is a GridEditorBindingSource, and GetSortColumn only when
        /// the grid's DataSource is a GridEditorBindingSource&lt;T&gt;.
        /// </summary>
        protected BindingSource bindingSource;
        protected ResourceManager ResMan;
        /// <summary>
        /// Owner of the colour popup, and the control passed to ShowContextMenu as the menu owner
        /// on a right click.
        /// </summary>
        protected Form OwnerForm;
        /// <summary>
        /// Chooses between moving the whole block of selected rows and moving a single row, in
        /// Move, MoveUpEnabled and MoveDownEnabled alike.
        /// </summary>
        protected bool MultiMoveEnabled;
        /// <summary>
        /// Entry i holds the column type of Grid.Columns[i]. Only ReindexColumns builds it, so
        /// columns added later read as None until ReindexColumns or UnlockGrid with ReindexEnabled
        /// runs again.
        /// </summary>
        List<GridEditorColumnType> TypeList;
        /// <summary>
        /// Marks a descending sort in the strings SetSortColumn reads and GetSortColumn returns:
        /// "Name" is ascending by Name, "-Name" descending.
        /// </summary>
        private const char BackDirPrefix = '-';

        #endregion

        #region	constructors

        /// <summary>
        /// Configures the grid once for this editor: full-row selection, no user-added rows, no
        /// column or row resizing and no clipboard copy. The event handlers are attached before any
        /// of these settings.
        /// </summary>
        public GridEditor(System.Windows.Forms.DataGridView Grid,
                          System.Windows.Forms.Form OwnerForm)
        {
            this.Grid = Grid;
            this.OwnerForm = OwnerForm;
            LeashEvents();

            Grid.RowHeadersVisible = false;
            Grid.AutoSizeRowsMode = DataGridViewAutoSizeRowsMode.None;
            Grid.RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            Grid.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            Grid.ColumnHeadersBorderStyle = DataGridViewHeaderBorderStyle.None;
            Grid.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            // Only the columns AddColumn creates appear. With auto-generation on, binding a T
            // would add a column for each of its public properties.
            Grid.AutoGenerateColumns = false;
            // Typing or clicking never starts an edit; only the BeginEdit call in EnterEditMode
            // does.
            Grid.EditMode = DataGridViewEditMode.EditProgrammatically;
            Grid.ClipboardCopyMode = DataGridViewClipboardCopyMode.Disable;
            Grid.AllowUserToAddRows = false;
            Grid.AllowUserToOrderColumns = false;
            Grid.AllowUserToResizeRows = false;
            Grid.AllowUserToResizeColumns = false;
            Grid.RowHeadersVisible = false;
            Grid.BorderStyle = BorderStyle.Fixed3D;
            Grid.BackgroundColor = SystemColors.Window;
            // With header visual styles off, the header BackColor that OnCellPainting sets is used
            // instead of the themed header look.
            Grid.EnableHeadersVisualStyles = false;
            Grid.DoubleBuffered(true);

            // Feeds the selected-cell colours of GetSelectedBackColor and GetSelectedForeColor,
            // and the two hovered header colours below.
            SelectionColor = Color.FromArgb(255, 216, 107);
            Color Base = Color.FromArgb(172, 185, 217);
            // The four header colours are derived from Base through GetDissolveColor;
            // OnCellPainting picks one by sort and hover state.
            ColumnColor = Base.GetDissolveColor(SystemColors.Window, 45);
            ColumnHoveredColor = Base.GetDissolveColor(SelectionColor, 47);
            ColumnSortedColor = Base.GetDissolveColor(SystemColors.Window, 70);
            ColumnSortedHoveredColor = Base.GetDissolveColor(SelectionColor, 47);
        }

        private void LeashEvents()
        {
            Grid.DataBindingComplete += OnDataBindingComplete;
            Grid.CellValueChanged += OnGridCellValueChanged;
            Grid.CellContentClick += OnGridCellContentClick;
            Grid.CellDoubleClick += OnGridCellDoubleClick;
            Grid.CellClick += OnGridCellClick;
            Grid.CellPainting += OnCellPainting;
            Grid.CellParsing += OnCellParsing;
            Grid.CellFormatting += OnCellFormatting;
            Grid.SelectionChanged += OnGridSelectionChanged;
            Grid.DataError += OnDataError;
            Grid.MouseDown += OnMouseDown;
            Grid.MouseUp += OnMouseUp;
            Grid.CellMouseEnter += OnCellMouseEnter;
            Grid.CellMouseLeave += OnCellMouseLeave;
        }
        #endregion

        #region events

        /// <summary>
        /// A caller that wants a row selected after rebinding stores its index in
        /// RequestedSelectedIndex. It is applied here once binding has produced the rows, then
        /// reset to -1 so later binding passes leave the selection alone. SetSelectedInternal is
        /// not wrapped in LockGrid here, so this selection change is reported unless the caller
        /// holds the lock.
        /// </summary>
        protected virtual void OnDataBindingComplete(object sender, EventArgs e)
        {
            if (RequestedSelectedIndex != -1)
            {
                SetSelectedInternal(RequestedSelectedIndex);
                RequestedSelectedIndex = -1;
            }
        }

        /// <summary>
        /// Every committed cell value is routed to ApplyValue with a null value, so only the column
        /// type and row index identify the change.
        /// </summary>
        protected virtual void OnGridCellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            var Column = GetColumnTypeForIndex(e.ColumnIndex);
            DoValueChanged(Column, e.RowIndex, null);
        }

        /// <summary>
        /// Check boxes in these columns are read-only cells, so a click never changes a cell value
        /// and this content click is what reports it. An Active column counts only when it was
        /// built as a check-box column; the text Active columns of other grids are ignored here.
        /// </summary>
        protected virtual void OnGridCellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            var Column = GetColumnTypeForIndex(e.ColumnIndex);
            switch (Column)
            {
                case GridEditorColumnType.Enabled:
                // The formula grid's Active check box (AddColumn).
                case GridEditorColumnType.Active when Grid.Columns[e.ColumnIndex] is DataGridViewCheckBoxColumn:
                    DoValueChanged(Column, e.RowIndex, null);
                    break;
            }
        }

        protected virtual void OnGridCellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
        }

        protected virtual void OnGridCellClick(object sender, DataGridViewCellEventArgs e)
        {
            return;
        }

        protected virtual void OnCellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
        }

        protected virtual void OnCellParsing(object sender, DataGridViewCellParsingEventArgs e)
        {
        }

        /// <summary>
        /// Selection changes the grid raises while GridUpdating is set, such as inside SetSelected,
        /// are dropped here; those paths report their own change. The literal 0 converts to the
        /// column-type enum.
        /// </summary>
        protected virtual void OnGridSelectionChanged(object sender, EventArgs e)
        {
            if (!GridUpdating)
            {
                selectionChanged = true;
                FireGridChanged(GlobalGridChangeLevel.SelectionChanged, 0, -1);
            }
        }

        protected virtual void OnDataError(object sender, DataGridViewDataErrorEventArgs e)
        {
        }

        /// <summary>
        /// Only the right button opens a menu. It is placed at the cursor's current screen
        /// position, and what it shows is up to the ShowContextMenu override.
        /// </summary>
        protected virtual void OnMouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                var MenuOwner = OwnerForm;
                var MenuSize = new Size(100, 100);
                var OriginPoint = Control.MousePosition;
                ShowContextMenu(MenuOwner, OriginPoint);
            }
        }

        protected virtual void OnMouseUp(object sender, MouseEventArgs e)
        {
            if (selectionChanged)
                selectionChanged = false;
        }

        /// <summary>
        /// Index of the header cell under the mouse, or -1. OnCellPainting uses it to pick the
        /// hovered header colours.
        /// </summary>
        int ColumnHovered = -1;
        private void OnCellMouseEnter(object sender, DataGridViewCellEventArgs e)
        {
            // Reset first, so moving from a header into a body cell or into the row-header column
            // (-1) leaves no header marked.
            ColumnHovered = -1;
            if (e.RowIndex != -1) return;
            if (e.ColumnIndex < 0) return;
            var Col = Grid.Columns[e.ColumnIndex];
            ColumnHovered = e.ColumnIndex;
            // Invalidating the header cell makes OnCellPainting redraw it in the hovered colour.
            Grid.InvalidateCell(Col.HeaderCell);
        }

        private void OnCellMouseLeave(object sender, DataGridViewCellEventArgs e)
        {
            ColumnHovered = -1;
            if (e.RowIndex != -1) return;
            if (e.ColumnIndex < 0) return;
            var Col = Grid.Columns[e.ColumnIndex];
            // Repaints the header just left so it drops the hovered colour; the index was already
            // cleared above.
            Grid.InvalidateCell(Col.HeaderCell);
        }

        #endregion

        //---------------------------------

        #region public properties

        public DataGridView Grid { get; private set; }
        /// <summary>
        /// Number of items in the bound list, or 0 before any binding source exists.
        /// </summary>
        protected int ItemCount
        {
            get
            {
                if (bindingSource != null)
                {
                    return bindingSource.Count;
                }
                return 0;
            }
        }

        #endregion

        //---------------------------------

        #region public methodss

        public void CreateBinding()
        {
            // Starts a fresh binding source holding one blank T and binds the grid to it. This is
            // a plain BindingSource, so GetSortColumn returns null and ResetSort does nothing
            // until a GridEditorBindingSource replaces it.
            bindingSource = new BindingSource();
            bindingSource.Add(new T());
            this.Grid.DataSource = bindingSource;
        }

        public T GetGridEditorObject(int RowIndex)
        {
            // Returns null for an index outside the rows (the header row's -1 included), when no
            // binding source exists, or when the row is bound to something other than a T.
            // OnCellPainting relies on this null to leave header and unbound cells to default
            // painting.
            if ((RowIndex >= 0) && (RowIndex < Grid.Rows.Count))
            {
                var row = Grid.Rows[RowIndex];
                if (bindingSource != null)
                {
                    return row.DataBoundItem as T;
                }
            }

            return default(T);
        }

        public virtual void Invalidate()
        {
            Grid.Invalidate();
        }

        public void ResizeControls()
        {
            Grid.ResizeGrid();
        }

        public void SetResourceManager(ResourceManager ResMan)
        {
            this.ResMan = ResMan;
        }

        public virtual void Localize()
        {
        }

        #endregion

        //---------------------------------

        #region	properties

        public int RequestedSelectedIndex { get; set; } = -1;
        bool selectionChanged = true;
        #endregion

        //---------------------------------

        #region Coloring

        protected Color BackDefault = Color.FromArgb(255, 255, 255, 255);
        protected Color ForeDefault = Color.FromArgb(255, 000, 000, 000);
        protected Color BackInvalid = Color.FromArgb(255, 255, 228, 228);
        protected Color ForeInvalid = Color.FromArgb(255, 255, 64, 64);
        protected Color BackNonActive = Color.FromArgb(255, 240, 240, 240);
        protected Color ForeNonActive = Color.FromArgb(255, 200, 200, 200);
        protected Color ForeModified = Color.FromArgb(255, 64, 64, 255);

        protected static int BaseIntence = 242;

        protected Color BackExclusiveBlue = Color.FromArgb(255, BaseIntence, BaseIntence, 255);
        protected Color BackExclusiveRed = Color.FromArgb(255, 255, BaseIntence, BaseIntence);
        protected Color BackExclusiveGreen = Color.FromArgb(255, BaseIntence, 255, BaseIntence);
        protected Color BackExclusiveFuchsia = Color.FromArgb(255, 255, BaseIntence, 255);
        protected Color BackExclusiveCyan = Color.FromArgb(255, BaseIntence, 255, 255);
        protected Color BackExclusiveYellow = Color.FromArgb(255, 255, 255, BaseIntence);
        protected Color BackExclusiveService = Color.FromArgb(255, BaseIntence, BaseIntence, BaseIntence);

        private Color ColumnColor;
        private Color ColumnHoveredColor;
        private Color ColumnSortedColor;
        private Color ColumnSortedHoveredColor;

        private Color SelectionColor;

        #endregion

        //---------------------------------

        #region	Support Methods

        protected GridEditorColumnType GetColumnTypeForIndex(int colIndex)
        {
            // Looks the column up by its position in TypeList. The result is None before
            // ReindexColumns has run, or for an index outside the list, such as -1 for the
            // row-header column.
            if ((TypeList != null) && (colIndex >= 0) && (colIndex < TypeList.Count))
            {
                return TypeList[colIndex];
            }

            return GridEditorColumnType.None;
        }

        protected int GetColumnIndexForType(GridEditorColumnType ColType)
        {
            // Needs TypeList to be built. Returns the index of the first column of that type, or
            // -1 for None or for a type the grid lacks.
            if (ColType != GridEditorColumnType.None)
            {
                for (int i = 0; i < TypeList.Count; i++)
                {
                    if (TypeList[i] == ColType)
                    {
                        return i;
                    }
                }
            }

            return -1;
        }

        protected void ReindexColumns()
        {
            // Rebuilds the index-to-type map from the column names AddColumn gave. It follows
            // Grid.Columns order, which users cannot change because AllowUserToOrderColumns is
            // off. Call it after adding columns, or the new columns read as None.
            TypeList = new List<GridEditorColumnType>();

            foreach (DataGridViewColumn Col in Grid.Columns)
            {
                GridEditorColumnType ColType = ColumnNameToColumnType(Col.Name, true);
                TypeList.Add(ColType);
            }
        }

        public DataGridViewColumn GetColumn(GridEditorColumnType colType)
        {
            // Searches by name on each call rather than through TypeList, so it works before
            // ReindexColumns. Returns the first matching column, or null.
            foreach (DataGridViewColumn Col in Grid.Columns)
            {
                GridEditorColumnType ColType = ColumnNameToColumnType(Col.Name, true);
                if (colType == ColType)
                {
                    return Col;
                }
            }

            return null;
        }

        protected int GetColumnTypeCount(GridEditorColumnType ColType)
        {
            // Counts the existing columns of a type. It passes false to ColumnNameToColumnType,
            // where GetColumn and ReindexColumns pass true.
            int Count = 0;

            foreach (DataGridViewColumn Col in Grid.Columns)
            {
                GridEditorColumnType curColType = ColumnNameToColumnType(Col.Name, false);
                if (curColType == ColType)
                {
                    Count++;
                }
            }

            return Count;
        }

        protected string ColumnTypeToColumnName(GridEditorColumnType ColType)
        {
            // The name is COLUMNID, then the type's string, then the count of earlier columns of
            // that type once there is at least one. AddColumn calls this before adding the column,
            // so the first Name column gets no number, the second 1 and the third 2, provided
            // ColumnNameToColumnType maps the earlier names back to this type.
            var sb = new StringBuilder();
            sb.Append(COLUMNID);
            sb.Append(GridEditorBase.ColumnTypeToColumnStr(ColType));
            int Count = GetColumnTypeCount(ColType);
            if ((Count > 0))
            {
                sb.Append(Count);
            }
            return sb.ToString();
        }

        /// <summary>
        /// Creates one grid column for a column type and binds it to a property of T through
        /// DataPropertyName; Weight is its fill weight among the Fill columns. Types without a case
        /// here add nothing and return null. Sortable only switches header-click sorting on, and
        /// ThumbnailName only matters for the number and electrode-name columns.
        /// </summary>
        protected DataGridViewColumn AddColumn(GridEditorColumnType ColType,
                                               string DataPropertyName,
                                               int Weight,
                                               bool Sortable = false,
                                               string ThumbnailName = null)
        {

            DataGridViewColumn Col = null;

            switch (ColType)
            {
                case GridEditorColumnType.Enabled:
                // The formula grid's Active column is its items' Using flag: a check box; the Active
                // column of the lead and electrode grids is the primary electrode's name (below).
                case GridEditorColumnType.Active when typeof(T).GetProperty(DataPropertyName)?.PropertyType == typeof(bool):
                    {
                        // ResourceManager.GetObject gives null for a missing resource, and the
                        // as-cast gives null for a non-image, so the header then has no picture.
                        ImageColumnHeaderCell HeadCell = new ImageColumnHeaderCell();
                        HeadCell.HeaderImage = Ralvidor.EEG9.Properties.Resources.ResourceManager.GetObject("TableHeaderVisible_16") as Image;

                        // The Enabled column has a fixed scaled width and an image header. Its
                        // check box toggles are reported through OnGridCellContentClick, whose
                        // ApplyValue toggles the row's flag; the cell is read-only, as Mono's check
                        // box cell toggles its own value on a click also in a grid edited
                        // programmatically (written back as the edit ended, toggled once more).
                        Col = new DataGridViewCheckBoxColumn();
                        Col.HeaderCell = HeadCell;
                        Col.FillWeight = Weight;
                        // The width comes from SizingAndSpacing.ScaledPixels, unlike the plain
                        // pixel widths used by most text columns below.
                        Col.Width = SizingAndSpacing.ScaledPixels(20);
                        Col.MinimumWidth = SizingAndSpacing.ScaledPixels(20);
                        Col.MinimumWidth = SizingAndSpacing.ScaledPixels(20);
                        // AutoSizeMode None keeps the column at this width instead of sharing the
                        // Fill space by its weight.
                        Col.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
                        Col.ReadOnly = true;
                        Col.DefaultCellStyle = null;
                        Col.CellTemplate.Style.Alignment = DataGridViewContentAlignment.MiddleCenter;
                        Col.HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleCenter;

                        break;
                    }

                // Editable name column that takes its share of the free width by FillWeight.
                case GridEditorColumnType.Name:
                    {
                        Col = new DataGridViewTextBoxColumn();
                        // A default header cell (what .NET supplies for null, while Mono's setter
                        // throws on null), so the HeaderCell.Style access below has an object to use.
                        Col.HeaderCell = new DataGridViewColumnHeaderCell();
                        Col.FillWeight = Weight;
                        Col.MinimumWidth = 20;
                        Col.Width = 50;
                        // Overwritten at the end of AddColumn, like every header text set in these
                        // cases.
                        Col.HeaderText = "_Name";
                        Col.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
                        Col.ReadOnly = false;
                        Col.DefaultCellStyle = null;
                        Col.CellTemplate.Style.Alignment = DataGridViewContentAlignment.MiddleLeft;
                        Col.HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleCenter;

                        break;
                    }

                case GridEditorColumnType.NumberInLine:
                case GridEditorColumnType.NumberInGroup:
                case GridEditorColumnType.Active:
                case GridEditorColumnType.Passive:
                    {
                        ImageColumnHeaderCell HeadCell = null;

                        // An image header is used only when a thumbnail name is given and the
                        // lookup returns an Image; otherwise HeadCell stays null.
                        if (ThumbnailName != null)
                        {
                            Image img = Ralvidor.EEG9.Properties.Resources.ResourceManager.GetObject(ThumbnailName) as Image;
                            if (img != null)
                            {
                                HeadCell = new ImageColumnHeaderCell();
                                HeadCell.HeaderImage = img;
                            }
                        }

                        if (HeadCell != null)
                        {
                            HeadCell.Style.Alignment = DataGridViewContentAlignment.MiddleCenter;
                        }

                        Col = new DataGridViewTextBoxColumn();
                        Col.HeaderCell = HeadCell;
                        Col.FillWeight = Weight;
                        Col.MinimumWidth = 20;
                        Col.Width = 20;
                        Col.HeaderText = ColType.ToString();
                        Col.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
                        // A lead's electrodes are chosen in the selector its cell opens: Mono's grid
                        // begins an edit of their names on a second click of the current cell.
                        Col.ReadOnly = ColType == GridEditorColumnType.Active || ColType == GridEditorColumnType.Passive;
                        Col.DefaultCellStyle = null;
                        Col.CellTemplate.Style.Alignment = DataGridViewContentAlignment.MiddleLeft;
                        Col.HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleCenter;

                        break;
                    }

                case GridEditorColumnType.Phi:
                case GridEditorColumnType.Theta:
                    {
                        ImageColumnHeaderCell HeadCell = new ImageColumnHeaderCell();
                        // Phi and Theta differ only in the header picture; both are editable and
                        // right-aligned.
                        if (ColType == GridEditorColumnType.Theta)
                        {
                            HeadCell.HeaderImage =
                                Ralvidor.EEG9.Properties.Resources.ResourceManager.GetObject("TableHeader_Coord_Theta_16") as Image;
                        }
                        else
                        {
                            HeadCell.HeaderImage =
                                Ralvidor.EEG9.Properties.Resources.ResourceManager.GetObject("TableHeader_Coord_Phi_16") as Image;
                        }
                        HeadCell.Style.Alignment = DataGridViewContentAlignment.MiddleCenter;
                        Col = new DataGridViewTextBoxColumn();
                        Col.HeaderCell = HeadCell;
                        Col.FillWeight = Weight;
                        Col.Width = 20;
                        Col.MinimumWidth = 20;
                        Col.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
                        Col.ReadOnly = false;
                        Col.DefaultCellStyle = null;
                        Col.CellTemplate.Style.Alignment = DataGridViewContentAlignment.MiddleRight;
                        Col.HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleCenter;
                        break;
                    }

                case GridEditorColumnType.X1:
                case GridEditorColumnType.X2:
                case GridEditorColumnType.Y1:
                case GridEditorColumnType.Y2:
                case GridEditorColumnType.Frequency:
                case GridEditorColumnType.Duration:
                case GridEditorColumnType.RangeFrom:
                case GridEditorColumnType.RangeTo:
                case GridEditorColumnType.ValuePack:
                    // Numeric columns use the project's DataGridViewNumericColumn with a plain
                    // header cell; all are editable and left-aligned.
                    Col = new DataGridViewNumericColumn();
                    Col.HeaderCell = new DataGridViewColumnHeaderCell();
                    Col.FillWeight = Weight;
                    Col.Width = 20;
                    Col.MinimumWidth = 20;
                    Col.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
                    Col.ReadOnly = false;
                    Col.DefaultCellStyle = null;
                    Col.CellTemplate.Style.Alignment = DataGridViewContentAlignment.MiddleLeft;
                    Col.HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleCenter;
                    break;

                case GridEditorColumnType.ElementsColor:
                case GridEditorColumnType.ElementColorInt:
                    {
                        ImageColumnHeaderCell HeadCell = new ImageColumnHeaderCell();
                        HeadCell.HeaderImage =
                                Ralvidor.EEG9.Properties.Resources.ResourceManager.GetObject("TableHeaderColor_16") as Image;

                        // Colour swatch column of fixed scaled width. OnCellPainting draws a
                        // square for a Color value over the parts it paints.
                        Col = new DataGridViewTextBoxColumn();
                        Col.HeaderCell = HeadCell;
                        Col.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
                        Col.FillWeight = Weight;
                        Col.Width = SizingAndSpacing.ScaledPixels(20);
                        Col.MinimumWidth = SizingAndSpacing.ScaledPixels(20);
                        // A colour is chosen in the selector its cell opens: Mono's grid begins an
                        // edit of its text on a second click of the current cell.
                        Col.ReadOnly = true;
                        Col.DefaultCellStyle = null;
                        Col.CellTemplate.Style.Alignment = DataGridViewContentAlignment.MiddleCenter;
                        Col.HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleCenter;
                        break;
                    }

                // Editable, fixed-width column with an image header. OnCellPainting hands it to
                // PaintCellContentForeground, whose base version draws nothing for this type.
                case GridEditorColumnType.GroupColor:
                    {
                        ImageColumnHeaderCell HeadCell = new ImageColumnHeaderCell();
                        HeadCell.HeaderImage =
                            Ralvidor.EEG9.Properties.Resources.ResourceManager.GetObject("TableHeader_Group_16") as Image;
                        Col = new DataGridViewTextBoxColumn();
                        Col.HeaderCell = HeadCell;
                        Col.FillWeight = Weight;
                        Col.Width = SizingAndSpacing.ScaledPixels(20);
                        Col.MinimumWidth = SizingAndSpacing.ScaledPixels(20);
                        Col.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
                        Col.ReadOnly = false;
                        Col.DefaultCellStyle = null;
                        Col.CellTemplate.Style.Alignment = DataGridViewContentAlignment.MiddleCenter;
                        Col.HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleCenter;
                        break;
                    }

                // Each of these types becomes a drop-down list over a fixed set of values, which
                // LinkFixedListDataSource supplies later.
                case GridEditorColumnType.TopoSide:
                case GridEditorColumnType.TopoArea:
                case GridEditorColumnType.TopoCenter:
                case GridEditorColumnType.FlashMode:
                case GridEditorColumnType.FlashPower:
                case GridEditorColumnType.FlashPattern:
                case GridEditorColumnType.LineWideness:

                case GridEditorColumnType.Wide:
                    {
                        Col = new DataGridViewFixedListColumn();
                        Col.HeaderCell = new DataGridViewColumnHeaderCell();
                        Col.FillWeight = Weight;
                        Col.Width = 50;
                        Col.MinimumWidth = 50;
                        Col.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
                        Col.ReadOnly = false;
                        Col.DefaultCellStyle = null;
                        Col.CellTemplate.Style.Alignment = DataGridViewContentAlignment.MiddleRight;
                        Col.HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleCenter;

                        var List = Col as DataGridViewFixedListColumn;
                        // The cell template is replaced by the project's fixed-list cell. With
                        // DisplayStyleForCurrentCellOnly, the combo-box look appears only on the
                        // current cell.
                        List.CellTemplate = new DataGridViewFixedListCell();
                        if (List != null)
                        {
                            List.DisplayStyleForCurrentCellOnly = true;
                            List.DisplayStyle = DataGridViewComboBoxDisplayStyle.ComboBox;
                            List.FlatStyle = FlatStyle.Standard;
                            List.AutoComplete = false;
                        }

                        break;
                    }

                // Narrow, read-only, centred column.
                case GridEditorColumnType.Hint:
                    {
                        Col = new DataGridViewTextBoxColumn();
                        Col.HeaderCell = new DataGridViewColumnHeaderCell();
                        Col.FillWeight = Weight;
                        Col.Width = 12;
                        Col.MinimumWidth = 12;
                        Col.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
                        Col.ReadOnly = true;
                        Col.DefaultCellStyle = null;
                        Col.CellTemplate.Style.Alignment = DataGridViewContentAlignment.MiddleCenter;
                        Col.HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleCenter;

                        break;
                    }
                // Narrow, editable, centred column.
                case GridEditorColumnType.Weight:
                    {
                        Col = new DataGridViewTextBoxColumn();
                        Col.HeaderCell = new DataGridViewColumnHeaderCell();
                        Col.FillWeight = Weight;
                        Col.Width = 15;
                        Col.MinimumWidth = 15;
                        Col.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
                        Col.ReadOnly = false;
                        Col.DefaultCellStyle = null;
                        Col.CellTemplate.Style.Alignment = DataGridViewContentAlignment.MiddleCenter;
                        Col.HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleCenter;
                        break;
                    }
                // Fixed-width, read-only cell whose painting goes through
                // PaintCellContentForeground; the base version draws nothing for this type.
                case GridEditorColumnType.IsFormulaColor:
                    {
                        ImageColumnHeaderCell HeadCell = new ImageColumnHeaderCell();
                        HeadCell.HeaderImage =
                         Ralvidor.EEG9.Properties.Resources.ResourceManager.GetObject("TableHeader_FormulaRole_16") as Image;

                        Col = new DataGridViewTextBoxColumn();
                        Col.HeaderCell = HeadCell;
                        Col.FillWeight = Weight;
                        Col.Width = 35;
                        Col.MinimumWidth = 35;
                        Col.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
                        // A click toggles the formula item's role (FormulaGridEditor.OnGridCellClick):
                        // Mono's grid begins an edit of its text on a click of the current cell.
                        Col.ReadOnly = true;
                        Col.DefaultCellStyle = null;
                        Col.CellTemplate.Style.Alignment = DataGridViewContentAlignment.MiddleCenter;
                        Col.HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleCenter;
                        break;
                    }

                // Column sized to its header, bound to one element of an indexed property.
                case GridEditorColumnType.AreaName:
                    {
                        Col = new DataGridViewTextBoxColumn();
                        Col.HeaderCell = new DataGridViewColumnHeaderCell();
                        Col.FillWeight = Weight;
                        Col.Width = 50;
                        Col.MinimumWidth = 20;
                        Col.AutoSizeMode = DataGridViewAutoSizeColumnMode.ColumnHeader;
                        Col.ReadOnly = false;
                        Col.DefaultCellStyle = null;
                        Col.CellTemplate.Style.Alignment = DataGridViewContentAlignment.MiddleRight;
                        Col.HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleCenter;
                        // The bound path gets the number of AreaName columns added so far as its
                        // index: for a property P, the first column binds to P[0] and the second
                        // to P[1]. ColumnTypeToColumnName below uses the same count for its name
                        // suffix.
                        DataPropertyName = string.Format("{0}[{1}]", DataPropertyName, GetColumnTypeCount(ColType));
                        break;
                    }
            }

            // Shared finishing for every created column. A type without a case leaves Col null,
            // and nothing is added.
            if (Col != null)
            {
                Col.Name = ColumnTypeToColumnName(ColType);
                // The header text starts as "!" followed by the column name, replacing any header
                // text the case set.
                Col.HeaderText = "!" + Col.Name;

                DataGridViewCellStyle Style = new DataGridViewCellStyle();
                Style.Padding = new Padding(3, 3, 3, 3);

                // Assigns a new style object with 3-pixel padding on each side. The header
                // alignments set in the cases above belong to the replaced style and are not kept.
                Col.HeaderCell.Style = Style;
                // Automatic mode lets a header click sort the bound list by this column;
                // NotSortable columns ignore header clicks for sorting.
                Col.SortMode = Sortable ? DataGridViewColumnSortMode.Automatic : DataGridViewColumnSortMode.NotSortable;

                Col.Resizable = DataGridViewTriState.False;
                // Each cell shows this property of the row's bound T item.
                Col.DataPropertyName = DataPropertyName;

                // Adding the column does not update TypeList; see ReindexColumns.
                Grid.Columns.Add(Col);
            }

            return Col;
        }

        public void LinkFixedListDataSource(GridEditorColumnType ColType,
                                            BindingList<GalleryValue<int>> datasource,
                                            int PropertyIndex)
        {

            // Gives a fixed-list column its values and stores PropertyIndex on it. Call it after
            // AddColumn has created the column; otherwise it finds nothing and does nothing.
            var Col = GetColumn(ColType) as DataGridViewFixedListColumn;
            if (Col != null)
            {
                Col.DataSource = datasource;
                Col.FixedListPropertyIndex = PropertyIndex;
            }
        }

        public virtual void Load(LibraryItem Item, GridEditMode EditMode)
        {
        }

        public virtual void Extract(LibraryItem Item, int Param)
        {
        }

        /// <summary>
        /// Sorts by a property named in the form GetSortColumn produces. An empty name, a null
        /// source, or a name T has no property for leaves the order unchanged; the lookup is
        /// case-sensitive (ignoreCase false).
        /// </summary>
        public virtual void SetSortColumn(GridEditorBindingSource<T> bindingSource,
                                          string SortColunmName,
                                          bool LockEnabled = false)
        {
            if (bindingSource == null) return;
            if (String.IsNullOrEmpty(SortColunmName)) return;

            var direction = ListSortDirection.Ascending;
            if (SortColunmName.StartsWith(BackDirPrefix.ToString()))
            {
                direction = ListSortDirection.Descending;
            }

            // TrimStart removes every leading '-', so "--Name" also resolves to Name, sorted
            // descending.
            var propName = SortColunmName.TrimStart(BackDirPrefix);

            var PropCol = bindingSource.GetItemProperties();
            var PropDesc = PropCol.Find(propName, false);
            if (PropDesc != null)
            {
                // LockEnabled is passed on to ApplySort_ unchanged.
                bindingSource.ApplySort_(PropDesc, direction, LockEnabled);
            }
        }
        
        public virtual string GetSortColumn()
        {
            // Inverse of SetSortColumn: returns the sort property's name, with BackDirPrefix in
            // front for descending. It returns null when unsorted or when the grid's DataSource is
            // not a GridEditorBindingSource<T>. Passing the result back to SetSortColumn restores
            // the same sort key.
            if (this.Grid == null) return null;
            var bs = Grid.DataSource as GridEditorBindingSource<T>;
            if (bs == null) return null;
            var pd = bs.SortProperty;
            if (pd != null)
            {
                string Res = pd.Name;
                if (bs.SortDirection == ListSortDirection.Descending)
                {
                    Res = BackDirPrefix.ToString() + Res;
                }
                return Res;
            }
            return null;
        }

        public virtual void ResetSort(bool ApplyEnabled)
        {
            // Only a GridEditorBindingSource can reset its sort. Any other source, including the
            // plain one CreateBinding makes, is left as it is.
            var be = bindingSource as GridEditorBindingSource;
            if (be != null)
            {
                be.ResetSorting(ApplyEnabled);
            }
        }

        protected virtual void CheckResetSort(GridEditorColumnType ColType_)
        {
            // Drops the sort when the current sort key ends with the column type's name. With
            // ColType ElementColorInt and sort key "-ElementColorInt" it resets; with no sort it
            // does nothing. Only the end of the text is compared, so any property name ending the
            // same way matches too.
            var sr = GetSortColumn();
            if (sr != null)
            {
                if (sr.EndsWith(ColType_.ToString()))
                {
                    // A reset of Mono's grid during the commit of an edit moves on to a row of the former
                    // list (and Return then ends the program): the sort is dropped once the edit has ended.
                    if (Grid.IsCurrentCellInEditMode)
                        Grid.BeginInvoke((Action)(() => ResetSort(true)));
                    else
                        ResetSort(true);
                }
            }
        }

        /// <summary>
        /// Carries the change level, column type and row index from FireGridChanged; it is not
        /// raised while GridUpdating is set.
        /// </summary>
        public event GridChangedEventHandler EventGridChanged;

        protected void FireGridChanged(GlobalGridChangeLevel Level,
                                       GridEditorColumnType ColType = GridEditorColumnType.Unknown,
                                       int RowIndex = -1)
        {
            // Notifications during a lock are discarded, not queued. Code that changes rows under
            // LockGrid fires once itself after UnlockGrid, as InsertObject and Move do.
            if (GridUpdating)
            {
            }
            else
            {
                if (EventGridChanged != null)
                {
                    EventGridChanged.Invoke(this, new GridChangedEventArgs(Level, ColType, RowIndex));
                }
            }
        }

        protected virtual GlobalGridChangeLevel ApplyValue(GridEditorColumnType ColType,
                                           int RowIndex, object Value)
        {
            // The base version reports no change, so DoValueChanged fires nothing until a derived
            // class overrides this to store the value and return a change level.
            return GlobalGridChangeLevel.None;
        }

        protected void DoValueChanged(GridEditorColumnType ColType,
                                       int RowIndex, object Value)
        {
            // Applies first, then notifies only for a level other than None, so listeners see the
            // item already updated.
            GlobalGridChangeLevel level = ApplyValue(ColType, RowIndex, Value);
            if (level != GlobalGridChangeLevel.None)
            {
                FireGridChanged(level, ColType, RowIndex);
            }
        }

        #endregion

        //---------------------------------

        #region Common Styles
        protected enum CellEditState
        {
            /// <summary>
            /// Unknown is what the base GetCellEditState returns; EnterEditMode starts an edit only
            /// for Enabled.
            /// </summary>
            Unknown,
            Enabled,
            Disabled,
            Impossible
        }

        protected virtual CellEditState GetCellEditState(GridEditorColumnType ColType, int RowIndex)
        {
            // With this base answer, EnterEditMode never starts an edit; derived editors return
            // Enabled per column and row.
            return CellEditState.Unknown;
        }

        protected Color GetSelectedForeColor(Color col)
        {
            // Selected text colour: the colour mixed with SelectionColor through
            // GraphicUtility.GetDissolveColor, going through the 32-bit ARGB value and back.
            return Color.FromArgb((int)GraphicUtility.GetDissolveColor((uint)col.ToArgb(), (uint)SelectionColor.ToArgb(), 92, false));
        }

        protected Color GetSelectedBackColor(Color col)
        {
            // The same mixing with SelectionColor for the selected background, with a different
            // amount.
            return Color.FromArgb((int)GraphicUtility.GetDissolveColor((uint)col.ToArgb(), (uint)SelectionColor.ToArgb(), 50, false));
        }

        protected Color GetDisabledBackColor(Color col)
        {
            // Background used when EditMode is None, mixed toward gray.
            return Color.FromArgb((int)GraphicUtility.GetDissolveColor((uint)col.ToArgb(), (uint)Color.Gray.ToArgb(), 98, false));
        }

        protected Color GetDisabledForeColor(Color col)
        {
            // Foreground used when EditMode is None, mixed toward white.
            return Color.FromArgb((int)GraphicUtility.GetDissolveColor((uint)col.ToArgb(), (uint)Color.White.ToArgb(), 60, false));
        }

        protected void SetBackColor(DataGridViewCellStyle style, Color color)
        {
            // When EditMode is None, every cell and header painted through here gets the disabled
            // background; any other mode uses the colour as given.
            if (EditMode != GridEditMode.None)
            {
                style.BackColor = color;
            }
            else
            {
                style.BackColor = GetDisabledBackColor(color);
            }

            // Derived from the background just chosen, so a selected row in a non-editable grid
            // combines both adjustments.
            style.SelectionBackColor = GetSelectedBackColor(style.BackColor);
        }

        protected void SetForeColor(DataGridViewCellStyle style, Color color)
        {
            if (EditMode != GridEditMode.None)
            {
                style.ForeColor = color;
            }
            else
            {
                style.ForeColor = GetDisabledForeColor(color);
            }

            // Derived from the foreground just chosen, the same way as the background.
            style.SelectionForeColor = GetSelectedForeColor(style.ForeColor);
        }

        protected virtual void AssignCellStyle(GridEditorColumnType ColType, GridEditorObject o, DataGridViewCellStyle style)
        {
            // Runs for every body cell on every paint, so the colours shown are whatever
            // UpdateHighlights or SetDefaultHighlights last stored on the item. Derived editors
            // override this for per-column styles.
            SetBackColor(style, o.BackColor);
            SetForeColor(style, o.ForeColor);
        }

        protected void DrawInCellSquareRect(Graphics g, Rectangle CellBounds, Rectangle rect, Color FillColor, bool Dashed = false)
        {
            // The square's side is the smaller of rect's width and height, minus one, because
            // Graphics.DrawRectangle covers width plus one pixels. A 14x10 rect gives a side of 9,
            // whose outline spans 10 pixels.
            int Size = rect.Width;
            if (rect.Height < Size)
            {
                Size = rect.Height;
            }
            Size--;
            Rectangle src = new Rectangle(rect.Left, rect.Top, Size, Size);
            using (Pen p = new Pen(Color.FromArgb(64, Color.Black)))
            {
                if (Dashed)
                {
                    p.DashStyle = DashStyle.Dash;
                }
                g.DrawRectangle(p, src);
            }
            if (FillColor != Color.Transparent)
            {
                using (SolidBrush b = new SolidBrush(FillColor))
                {
                    // The fill starts from the outline's full area (10x10 in that example) and is
                    // inset by ScaledPixels(2) on each side; where that is 2, the fill is 6x6. A
                    // Transparent fill colour draws the outline only.
                    var brect = new Rectangle(src.Left, src.Top, src.Width + 1, src.Height + 1);
                    int inf = SizingAndSpacing.ScaledPixels(2);
                    brect.Inflate(-inf, -inf);
                    g.FillRectangle(b, brect);
                }
            }
        }

        protected virtual void PaintCellContentForeground(Graphics g, Rectangle CellBounds,
                                                          GridEditorColumnType ColType,
                                                          int RowIndex,
                                                          object Value)
        {
            // The base drawing covers only the two element colour columns; other types passed here
            // draw nothing unless a derived editor overrides this.
            if ((ColType == GridEditorColumnType.ElementsColor) ||
                (ColType == GridEditorColumnType.ElementColorInt))
            {
                // Values that are not a boxed Color draw nothing.
                if (Value != null && Value is Color)
                {
                    Color col = (Color)Value;
                    // A colour with alpha 0 gets no fill: fillcol stays Transparent and only the
                    // outline square is drawn. Any other colour fills the square.
                    bool Dashed = ((col.ToArgb() & 0xFF000000) == 0);
                    // Inset from the cell by ScaledPixels(3) on each side before the square is
                    // fitted.
                    int inf = SizingAndSpacing.ScaledPixels(3);
                    Rectangle rect = CellBounds;
                    rect.Inflate(-inf, -inf);

                    Color fillcol = Color.Transparent;
                    if (!Dashed)
                    {
                        fillcol = col;
                    }
                    DrawInCellSquareRect(g, CellBounds, rect, fillcol, true);
                }
            }
        }

        protected void OnCellPainting(object sender, DataGridViewCellPaintingEventArgs e)
        {
            // For header cells of real columns, the background is picked by sort and hover state:
            // sorted and hovered gives ColumnSortedHoveredColor, sorted only ColumnSortedColor,
            // hovered only ColumnHoveredColor, and neither ColumnColor.
            if ((e.RowIndex == -1) && (e.ColumnIndex >= 0))
            {
                var style = e.CellStyle;
                var Col = Grid.Columns[e.ColumnIndex];
                if (Col != null)
                {
                    var HasSort = false;
                    var Sort = bindingSource.SortProperty;
                    if (Sort != null)
                    {
                        // A column counts as sorted when its bound property is the binding
                        // source's sort property.
                        if (Col.DataPropertyName == Sort.Name)
                        {
                            HasSort = true;
                        }
                    }

                    var col = ColumnColor;
                    if (HasSort)
                    {

                        if (e.ColumnIndex == ColumnHovered)
                        {
                            col = ColumnSortedHoveredColor;
                        }
                        else
                        {
                            col = ColumnSortedColor;
                        }
                    }
                    else
                    {
                        if (e.ColumnIndex == ColumnHovered)
                        {
                            col = ColumnHoveredColor;
                        }
                    }

                    // Going through SetBackColor also greys headers when EditMode is None, and
                    // sets the header's selection colour.
                    SetBackColor(style, col);

                    e.Handled = true;
                }
            }

            // The block below also runs for header cells. It resets Handled to false there, since
            // GetGridEditorObject gives null for row -1 or the type is None, so the grid still
            // paints the header itself with the style set above.
            if ((e.ColumnIndex >= 0) && (e.ColumnIndex < Grid.Columns.Count))
            {
                var Col = Grid.Columns[e.ColumnIndex];
                // Columns without a type, for example before ReindexColumns, are painted by the
                // grid as usual.
                var ColType = GetColumnTypeForIndex(e.ColumnIndex);
                if (ColType == GridEditorColumnType.None)
                {
                    e.Handled = false;
                    return;
                }

                var o = GetGridEditorObject(e.RowIndex);
                if (o == null)
                {
                    e.Handled = false;
                    return;
                }
                // Item colours go into the cell style before any painting, so cells the grid
                // paints by default use them too.
                AssignCellStyle(ColType, o, e.CellStyle);

                switch (ColType)
                {
                    case GridEditorColumnType.GroupColor:
                        {
                            // Paints every requested part except the background, then adds the
                            // derived editor's drawing when the background part was requested.
                            // Handled stops the grid from painting the cell again.
                            e.Paint(e.ClipBounds, e.PaintParts & ~DataGridViewPaintParts.Background);
                            if ((e.PaintParts & DataGridViewPaintParts.Background) == DataGridViewPaintParts.Background)
                            {
                                PaintCellContentForeground(e.Graphics, e.CellBounds, ColType, e.RowIndex, e.Value);
                            }
                            e.Handled = true;
                            return;
                        }

                    case GridEditorColumnType.ElementsColor:
                    case GridEditorColumnType.ElementColorInt:
                    case GridEditorColumnType.IsFormulaColor:
                        {
                            // The same, except the swatch is drawn when the content-foreground
                            // part is requested, over the parts just painted.
                            e.Paint(e.ClipBounds, e.PaintParts & ~DataGridViewPaintParts.Background);
                            if ((e.PaintParts & DataGridViewPaintParts.ContentForeground) == DataGridViewPaintParts.ContentForeground)
                            {
                                PaintCellContentForeground(e.Graphics, e.CellBounds, ColType, e.RowIndex, e.Value);
                            }
                            e.Handled = true;
                            return;
                        }
                }

                // All other typed cells are painted by the grid with the style assigned above.
                e.Handled = false;
            }
        }
        #endregion

        //---------------------------------

        #region IsLocked
        public GridEditMode EditMode
        {
            get
            {
                return _EditMode;
            }
            set
            {
                _EditMode = value;
            }
        }

        // If the grid is suspended then cellValueChanged event
        //  will not be indicated
        protected bool GridUpdating { get; private set; }

        /// <summary>
        /// LockGrid and UnlockGrid must be used in pairs with the same blockCursor/AffectBinding value.
        /// They are not counted, so a nested unlock clears GridUpdating early.
        /// </summary>
        public void LockGrid(bool blockCursor = false)
        {
            if (Grid != null)
            {
                // Set first, so events raised while binding and layout are suspended are already
                // ignored.
                GridUpdating = true;
                if (blockCursor && (bindingSource != null))
                {
                    // Only blockCursor suspends binding; UnlockGrid must then be called with
                    // AffectBinding true to resume it.
                    bindingSource.SuspendBinding();
                }
                Grid.SuspendLayout();
            }
        }

        public void UnlockGrid(bool AffectBinding = false, bool ReindexEnabled = false)
        {
            if (Grid != null)
            {
                if (AffectBinding && (bindingSource != null))
                {
                    bindingSource.ResumeBinding();
                }
                if (ReindexEnabled)
                {
                    // Rebuilds TypeList from the current columns, for callers that added columns
                    // under the lock.
                    ReindexColumns();
                }
                // ResumeLayout(false) resumes layout without forcing an immediate layout pass.
                Grid.ResumeLayout(false);

                // Cleared last, so events raised while binding and layout resume are still
                // ignored.
                GridUpdating = false;
            }
        }
        #endregion

        //---------------------------------

        #region Null Method
        public bool AddEnabled
        {
            get
            {
                // GridEditMode is a set of flags; each of these properties tests one bit of
                // EditMode.
                return (EditMode & GridEditMode.AddEnabled) != 0;
            }
        }

        public bool CopyEnabled
        {
            get
            {
                // Copying relies on the add flag and needs at least one selected row.
                return AddEnabled && (Grid.SelectedRows.Count > 0);
            }
        }

        public bool RemoveEnabled
        {
            get
            {
                return (Grid.SelectedRows.Count > 0) &&
                       ((EditMode & GridEditMode.RemoveEnabled) != 0);
            }
        }

        public List<int> GetIndexes(DataGridViewSelectedRowCollection SelectedRows)
        {
            // Row indices in the order the SelectedRows collection gives them, unsorted, so
            // callers sort. The result is null only when the collection itself is null, and an
            // empty list when nothing is selected.
            List<int> Res = new List<int>();

            if (SelectedRows != null)
            {
                foreach (DataGridViewRow Row in SelectedRows)
                {
                    Res.Add(Row.Index);
                }

                return Res;
            }

            return null;
        }

        public bool MoveUpEnabled
        {
            get
            {
                if ((EditMode & GridEditMode.MoveEnabled) == 0)
                {
                    return false;
                }

                // In block mode the lowest selected row decides, because the block moves as a
                // whole: rows {2,3} can move up, {0,3} cannot.
                if (MultiMoveEnabled)
                {
                    var indices = GetIndexes(Grid.SelectedRows);
                    if (indices != null && indices.Count > 0)
                    {
                        indices.Sort();
                        return (indices[0] > 0);
                    }
                }
                else
                {
                    // Single-row moves need exactly one selected row.
                    return ((Grid.SelectedRows.Count == 1) &&
                            (Grid.SelectedRows[0].Index > 0));
                }

                // Also reached when nothing is selected in block mode.
                return false;
            }
        }

        public bool MoveDownEnabled
        {
            get
            {
                if ((EditMode & GridEditMode.MoveEnabled) == 0)
                {
                    return false;
                }

                if (MultiMoveEnabled)
                {
                    var indices = GetIndexes(Grid.SelectedRows);
                    if (indices != null && (indices.Count > 0))
                    {
                        indices.Sort();
                        // The highest selected row must not be the last row.
                        return (indices[indices.Count - 1] < Grid.Rows.Count - 1);
                    }
                }
                else
                {
                    return ((Grid.SelectedRows.Count == 1) &&
                            (Grid.SelectedRows[0].Index < Grid.Rows.Count - 1));
                }

                return false;
            }
        }
        #endregion

        //---------------------------------

        private enum MoveUpDown { Up, Down };

        /// <summary>
        /// Bounds check for a single-row move: up needs a row above, down a row below.
        /// </summary>
        private bool CanMove(MoveUpDown move, int index)
        {
            switch (move)
            {
                case MoveUpDown.Up: return (index > 0);
                case MoveUpDown.Down: return (index < Grid.Rows.Count - 1);
            }
            return false;
        }

        public virtual void UpdateAllHighlights()
        {
            // Recolours every item; HighlighsEnabled picks between the validity rules of
            // UpdateHighlights and the plain defaults. Only the item properties change, and the
            // grid shows the result on its next paint.
            if (bindingSource != null)
            {
                for (int i = 0; i < bindingSource.Count; i++)
                {
                    if (HighlighsEnabled)
                    {
                        UpdateHighlights(i);
                    }
                    else
                    {
                        SetDefaultHighlights(i);
                    }
                }
            }
        }

        protected void UpdateHighlights(int Index)
        {
            // Indices outside the list are ignored; InsertObjects can pass -1 here after an empty
            // insert.
            if (bindingSource == null) return;
            if (Index < 0) return;
            if (Index >= bindingSource.Count) return;
            T o = bindingSource[Index] as T;
            UpdateHighlights(o);
        }

        protected virtual void UpdateHighlights(T o)
        {
            Color Back = Color.White;
            Color Fore = Color.Black;

            // An unused item gets the non-active pair, a used valid item the defaults, and a used
            // invalid item the invalid pair. The result is stored on the item, where
            // AssignCellStyle reads it; derived editors override this for their own rules.
            if (o.IsUsing())
            {
                if (o.IsValid())
                {
                    Back = BackDefault;
                    Fore = ForeDefault;
                }
                else
                {
                    Back = BackInvalid;
                    Fore = ForeInvalid;
                }
            }
            else
            {
                Back = BackNonActive;
                Fore = ForeNonActive;
            }

            o.BackColor = Back;
            o.ForeColor = Fore;
        }

        protected virtual void SetDefaultHighlights(int Index)
        {
            // The same range checks as UpdateHighlights(int), but the item gets the default pair
            // whatever its state.
            if (bindingSource == null) return;
            if (Index < 0) return;
            if (Index >= bindingSource.Count) return;
            T o = bindingSource[Index] as T;
            o.BackColor = BackDefault;
            o.ForeColor = ForeDefault;
        }

        /// <summary>
        /// When false, UpdateAllHighlights gives every item the default colours.
        /// </summary>
        public bool HighlighsEnabled = true;

        /// <summary>
        /// Static fields of a generic class exist once per constructed type, so one colour selector
        /// and its popup are shared by all GridEditor instances with the same T, created on first
        /// use.
        /// </summary>
        static ColorSelector colorSel = null;
        static Popup groupMenuHostPopup = null;

        private static void CreateColorSelector(bool AuxVisible)
        {
            // AuxVisible is passed only here, at creation, so the AuxColorText of the first
            // ShowColorMenuEx call decides it for all later calls with the same T.
            groupMenuHostPopup = new Popup();
            colorSel = new ColorSelector(groupMenuHostPopup, null, AuxVisible);

            groupMenuHostPopup.Child = colorSel;
            groupMenuHostPopup.HideByClickingOnParentControl = true;
            groupMenuHostPopup.AllowAnimation = false;
            groupMenuHostPopup.AllowShadow = false;
            groupMenuHostPopup.HidingAnimationEnabled = false;
        }

        public void ShowColorMenuEx(int ColumnIndex, int RowIndex, Color col, string AuxColorText = null)
        {
            if (colorSel == null)
            {
                CreateColorSelector(AuxColorText != null);
            }

            // Setup gets this call's starting colour and auxiliary text.
            colorSel.Setup(col, AuxColorText);

            // The handlers are reassigned on every call and capture this call's column and row, so
            // the shared selector reports to the editor and cell that opened it last. On OK, the
            // chosen Color goes through DoValueChanged to ApplyValue, and the grid repaints.
            colorSel.OnOk = () =>
            {
                GridEditorColumnType colType = GetColumnTypeForIndex(ColumnIndex);
                DoValueChanged(colType, RowIndex, colorSel.SelectedColor);

                Grid.Invalidate();
            };
            // When editing finishes, ApplyValue receives the boxed integer 0 for the same cell
            // instead of a Color.
            colorSel.EditFinishedCallBack = () =>
            {
                GridEditorColumnType colType = GetColumnTypeForIndex(ColumnIndex);
                int SelectColorIndex = 0;
                DoValueChanged(colType, RowIndex, SelectColorIndex);
            };
            // Placed just below the cell and kept inside the screen's working area by
            // GetPopupPoint.
            Point p = GetPopupPoint(ColumnIndex, RowIndex, colorSel.Size);
            groupMenuHostPopup.PlacementOffset = new Size(p);

            groupMenuHostPopup.Owner = OwnerForm;
            groupMenuHostPopup.ShowWithoutOwner();
        }

        protected void SetEditCell(int ColumnIndex, int RowIndex)
        {
            // Stores a cell for derived editors; -1 in both indices, as ClearEditCell sets and as
            // the fields start, means no cell.
            InstantEditColumnIndex = ColumnIndex;
            InstantEditRowIndex = RowIndex;
        }

        protected void ClearEditCell()
        {
            InstantEditColumnIndex = -1;
            InstantEditRowIndex = -1;
        }

        protected int InstantEditColumnIndex = -1;
        protected int InstantEditRowIndex = -1;

        protected virtual void EnterEditMode(GridEditorColumnType ColType, int RowIndex)
        {
            if (Grid != null)
            {
                // An edit begins only in the programmatic mode the constructor set, on a grid that
                // is not read-only, and when the derived editor reports the cell as Enabled.
                if (Grid.EditMode == DataGridViewEditMode.EditProgrammatically)
                {
                    if (!Grid.ReadOnly)
                    {
                        CellEditState ces = GetCellEditState(ColType, RowIndex);
                        if (ces == CellEditState.Enabled)
                        {
                            // BeginEdit acts on the grid's current cell, not on RowIndex, which
                            // only feeds GetCellEditState, so callers must make the target cell
                            // current first, as EnterEditModeManual does. True selects the cell's
                            // whole content.
                            Grid.BeginEdit(true);
                        }
                    }
                }
            }
        }

        public void EnterEditModeManual(GridEditorColumnType ColumnType)
        {
            if (ColumnType != GridEditorColumnType.None)
            {
                // Targets the first row of the SelectedRows collection, which is not necessarily
                // the lowest selected index.
                var Rows = Grid.SelectedRows;
                if (Rows != null)
                {
                    if (Rows.Count > 0)
                    {
                        var Row = Rows[0];
                        // Looks the column up in TypeList, so it finds nothing before
                        // ReindexColumns has run.
                        int ColIndex = GetColumnIndexForType(ColumnType);
                        if ((ColIndex >= 0) && (ColIndex < Row.Cells.Count))
                        {
                            var Cell = Row.Cells[ColIndex];
                            if (Cell != null)
                            {
                                // The cell becomes current so that BeginEdit in EnterEditMode
                                // edits it.
                                Grid.CurrentCell = Cell;
                                Cell.Selected = true;
                                EnterEditMode(ColumnType, Cell.RowIndex);
                            }
                        }
                    }
                }
            }
        }

        protected Point GetPopupPoint(int ColumnIndex, int RowIndex, Size EditorSize)
        {
            // The cell rectangle in grid coordinates (false includes any part scrolled out of
            // view), converted to screen coordinates.
            var cell = Grid.GetCellDisplayRectangle(ColumnIndex, RowIndex, false);
            var pt = Grid.PointToScreen(cell.Location);

            // By default the popup sits just below the cell, aligned with its left edge.
            int Y = pt.Y + cell.Height;
            int X = pt.X;

            var work = Screen.GetWorkingArea(pt);
            if (work != Rectangle.Empty)
            {
                // Moved up or left when the popup would cross the bottom or right edge of the
                // working area. For a cell at screen Y 700 with height 20, a popup 150 high and a
                // working area ending at 768, Y would be 720 but 720 + 150 exceeds 768, so Y
                // becomes 618. Top and left edges are not checked.
                if (Y + EditorSize.Height > work.Y + work.Height)
                {
                    Y = work.Y + work.Height - EditorSize.Height;
                }
                if (X + EditorSize.Width > work.X + work.Width)
                {
                    X = work.X + work.Width - EditorSize.Width;
                }
            }

            return new Point(X, Y);
        }

        /// <summary>
        /// Empty in the base editor: a right click shows nothing unless a derived editor overrides
        /// this.
        /// </summary>
        protected virtual void ShowContextMenu(Control MenuOwner, Point OriginPoint)
        {
        }

        protected GridEditMode _EditMode;

        public virtual void ClearSelection()
        {
            // Grid.ClearSelection also raises SelectionChanged, which OnGridSelectionChanged
            // reports unless the grid is locked, so listeners may receive two selection
            // notifications.
            Grid.ClearSelection();
            FireGridChanged(GlobalGridChangeLevel.SelectionChanged, 0, -1);
        }

        protected void EnsureRowVisible(int RowIndex)
        {
            // A negative index does nothing; callers must keep the index below Grid.Rows.Count.
            if (RowIndex < 0) return;

            if (!Grid.Rows[RowIndex].Displayed)
            {
                // Scrolls a hidden row to the top. Any exception from setting
                // FirstDisplayedScrollingRowIndex is swallowed, and the scroll position then stays
                // as it was.
                try
                {
                    if (Grid.RowCount > RowIndex)
                        Grid.FirstDisplayedScrollingRowIndex = RowIndex;
                }
                catch (Exception) { }

            }

            // The clipped rectangle (true) is shorter than the full one when the row is only
            // partly visible, for example cut at the bottom edge; the row is then scrolled to the
            // top as well.
            var rect0 = Grid.GetRowDisplayRectangle(RowIndex, true);
            var rect1 = Grid.GetRowDisplayRectangle(RowIndex, false);

            if (rect0.Height != rect1.Height)
            {
                Grid.FirstDisplayedScrollingRowIndex = RowIndex;
            }
        }

        /// <summary>
        /// Hash of the item last passed to UpdateSelectedRow, used to tell a reload of the same
        /// item from a different one.
        /// </summary>
        protected int ItemHashCode = 0;
        protected virtual void UpdateSelectedRow(object item, List<int> SelectedIndices)
        {
            if (item == null) return;

            // When the same item (same hash) comes again with a kept selection, that selection is
            // restored; a different item, an empty selection or a first call selects row 0. For
            // example, reloading item A with {3,4} selects rows 3 and 4, while then loading item B
            // selects row 0 and remembers B.
            int Hash = item.GetHashCode();
            bool Old = (Hash == ItemHashCode);
            ItemHashCode = Hash;

            bool SelectZero = true;

            if (Old)
            {
                if ((SelectedIndices != null) && (SelectedIndices.Count > 0))
                {
                    SetSelected(SelectedIndices);
                    SelectZero = false;
                }
            }

            if (SelectZero)
            {
                SetSelected(0);
            }
        }

        protected virtual void SetSelectedInternal(int index)
        {
            // Cleared first, so a negative index or one beyond the rows leaves no row selected.
            Grid.ClearSelection();

            if (Grid.Rows.Count <= index) { return; }
            if (index < 0) return;

            EnsureRowVisible(index);
            Grid.Rows[index].Selected = true;
        }

        protected virtual void SetSelected(int index)
        {
            try
            {
                // Locked so the selection changes raised here are not reported; callers report the
                // change themselves.
                LockGrid(false);
                SetSelectedInternal(index);
            }
            finally
            {
                UnlockGrid(false, false);
            };
        }

        protected virtual void SetSelectedInternal(List<int> row_indices)
        {
            Grid.ClearSelection();

            if (row_indices != null)
            {
                if (row_indices.Count > 0)
                {
                    // Sorts the caller's list in place. The lowest index is the one scrolled into
                    // view, and indices outside the rows are skipped.
                    row_indices.Sort();
                    int VisIndex = row_indices[0];
                    EnsureRowVisible(VisIndex);

                    foreach (int i in row_indices)
                    {
                        if ((i >= 0) && (i < Grid.Rows.Count))
                        {
                            Grid.Rows[i].Selected = true;
                        }
                    }
                }
            }
        }

        protected virtual void SetSelected(List<int> row_indices)
        {
            try
            {
                LockGrid(false);
                SetSelectedInternal(row_indices);
            }
            finally
            {
                UnlockGrid(false, false);
            };
        }        

        public virtual void SetSelectedByError(List<int> row_indices)
        {
            // Selects the erroneous rows under the lock, then reports a single Error-level change
            // instead of a selection change.
            SetSelected(row_indices);
            FireGridChanged(GlobalGridChangeLevel.Error, 0, -1);
        }

        protected List<int> GetSelectedIndices()
        {
            // Unlike GetIndexes, this returns null when no row is selected, never an empty list;
            // the order is that of SelectedRows, unsorted.
            List<int> res = null;
            if (Grid.SelectedRows != null)
            {
                if (Grid.SelectedRows.Count > 0)
                {
                    res = new List<int>();
                    foreach (DataGridViewRow row in Grid.SelectedRows)
                    {
                        res.Add(row.Index);
                    }
                }
            }

            return res;
        }

        protected DataGridViewRow GetLastSelectedRow()
        {
            // The selected row with the highest index, or null when nothing is selected; new items
            // are inserted after it.
            DataGridViewRow LastSelected = null;
            if (Grid.SelectedRows != null)
            {
                foreach (DataGridViewRow row in Grid.SelectedRows)
                {
                    if (LastSelected == null || (row.Index > LastSelected.Index))
                    {
                        LastSelected = row;
                    }
                }
            }

            return LastSelected;
        }

        protected DataGridViewRow GetRow(int index)
        {
            if ((Grid.Rows != null) && (index >= 0) && (index < Grid.Rows.Count))
            {
                return Grid.Rows[index];
            }

            return null;
        }

        //------------------------
        public void AddObjectAtEnd(T obj)
        {
            DataGridViewRow selected = null;

            if (Grid.Rows.Count > 0)
            {
                // Passing the last row makes InsertObject_ append. With no rows, null makes it
                // fall back to the selection, which is empty, so the item is appended at position
                // 0.
                selected = Grid.Rows[Grid.Rows.Count - 1];
            }

            InsertObject(selected, obj);
        }

        public void AddObjectAtCurrent(T obj)
        {
            // Inserts after the highest selected row; with no selection, the item is appended.
            var selected = GetLastSelectedRow();
            InsertObject(selected, obj);
        }

        public void AddObjectsAtCurrent(List<T> objList)
        {
            var selected = GetLastSelectedRow();
            InsertObjects(selected, objList);
        }

        protected virtual int InsertObject_(DataGridViewRow selected, T obj)
        {
            // Without an explicit row, the first row of SelectedRows is the anchor; with no
            // selection either, the item goes to the end.
            if (selected == null)
            {
                if (Grid.SelectedRows.Count > 0)
                {
                    selected = Grid.SelectedRows[0];
                }
            }
            int Index = 0;

            if (bindingSource != null)
            {
                try
                {
                    LockGrid(false);

                    // A null item is replaced by a blank T.
                    if (obj == null)
                    {
                        obj = new T();
                    }

                    // Appends when there is no anchor or the anchor is the last row.
                    // Grid.Rows.Count already includes the new row when Index is computed: with 5
                    // rows, the item goes to position 5 and Index is 6 - 1 = 5.
                    if ((selected == null) || (selected.Index == Grid.Rows.Count - 1))
                    {
                        bindingSource.Insert(Grid.Rows.Count, obj);
                        Index = Grid.Rows.Count - 1;
                    }
                    else
                    {
                        // Otherwise the item goes right after the anchor: anchor row 2 puts it at
                        // 3 and returns 3.
                        Index = selected.Index;
                        bindingSource.Insert(++Index, obj);
                    }
                    // ResetSort runs inside the lock, after the insert.
                    ResetSort(true);
                }
                finally
                {
                    UnlockGrid(false, false);
                }
            }

            // Returns 0 when there is no binding source.
            return Index;
        }

        /// <summary>
        /// The highlight and selection use the returned index. The returned row is the grid row at
        /// that index.
        /// </summary>
        public virtual DataGridViewRow InsertObject(DataGridViewRow selected, T obj)
        {
            // Inserts under the lock, then colours and selects the new row and reports one
            // InsertObject change with its index. SetSelected locks again, so the selection change
            // is not reported separately.
            int Index = InsertObject_(selected, obj);

            UpdateHighlights(Index);
            SetSelected(Index);
            FireGridChanged(GlobalGridChangeLevel.InsertObject, 0, Index);

            // The row is returned only when a row is selected and Index lies within the rows;
            // otherwise null.
            if ((Grid.SelectedRows != null) &&
                (Grid.SelectedRows.Count > 0) &&
                (Index >= 0) &&
                (Index < Grid.Rows.Count))
            {
                return Grid.Rows[Index];
            }
            else
            {
                return null;
            }
        }

        protected virtual int InsertObjects_(DataGridViewRow selected, List<T> objList)
        {
            if (selected == null)
            {
                if (Grid.SelectedRows.Count > 0)
                {
                    selected = Grid.SelectedRows[0];
                }
            }
            // A null or empty list inserts nothing and returns -1, so InsertObjects then clears
            // the selection and fires with row -1.
            if (objList == null) { return -1; }
            if (objList.Count == 0) { return -1; }

            int Index = 0;

            if (bindingSource != null)
            {
                try
                {
                    LockGrid(false);
                    int Inserted = 0;
                    foreach (T obj in objList)
                    {
                        // Appends once the objects inserted so far reach the end: with rows 0..4
                        // and anchor 4, every object is appended. With anchor 1 and objects A, B
                        // and C, they land at 2, 3 and 4 in list order.
                        if ((selected == null) || (selected.Index + Inserted == Grid.Rows.Count - 1))
                        {
                            bindingSource.Insert(Grid.Rows.Count, obj);
                            Index = Grid.Rows.Count - 1;
                        }
                        else
                        {
                            // selected.Index does not change during the loop, so each object goes
                            // after the objects inserted earlier behind the selected row.
                            Index = selected.Index + Inserted;
                            bindingSource.Insert(++Index, obj);
                        }
                        Inserted++;
                    }
                    ResetSort(true);
                }
                finally
                {
                    UnlockGrid(false, false);
                }
            }
            // Index of the last inserted object; InsertObjects highlights and selects only that
            // row.
            return Index;
        }

        public virtual DataGridViewRow InsertObjects(DataGridViewRow selected, List<T> objList)
        {
            var Index = InsertObjects_(selected, objList);

            UpdateHighlights(Index);
            SetSelected(Index);
            FireGridChanged(GlobalGridChangeLevel.InsertObject, 0, Index);

            if ((Grid.SelectedRows != null) &&
                (Grid.SelectedRows.Count > 0) &&
                (Index >= 0) &&
                (Index < Grid.Rows.Count))
            {
                return Grid.Rows[Index];
            }
            else
            {
                return null;
            }
        }

        public void DuplicateSelectedRows()
        {
            if (Grid.SelectedRows != null)
            {
                if (Grid.SelectedRows.Count > 0)
                {
                    var row = Grid.SelectedRows[0];
                }

                // Copies go after the highest selected row, or after the last row when nothing is
                // selected.
                var selected = GetLastSelectedRow();

                int Index = Grid.Rows.Count - 1;
                if (selected != null)
                {
                    Index = selected.Index;
                }

                var SelectedList = new List<int>();
                // Copies follow the order of the SelectedRows collection, not row order, each
                // placed after the previous copy: with rows 1 and 3 selected, the copies land at 4
                // and 5.
                foreach (DataGridViewRow Row in Grid.SelectedRows)
                {
                    T Item = Row.DataBoundItem as T;
                    T NewItem = DuplicateItem(Item);

                    // Not done under LockGrid, so grid events raised by these inserts are reported
                    // as usual.
                    bindingSource.Insert(++Index, NewItem);
                    SelectedList.Add(Index);
                }

                // Selects all the copies and reports CopyObject with the last copy's index.
                SetSelected(SelectedList);
                FireGridChanged(GlobalGridChangeLevel.CopyObject, 0, Index);
            }
        }

        protected virtual T DuplicateItem(T item)
        {
            // Uses the item's Clone; the result is null if Clone returns something that is not a
            // T.
            return item.Clone() as T;
        }

        public virtual void MoveSelectedDown()
        {
            Move(MoveUpDown.Down);
        }

        public virtual void MoveSelectedUp()
        {
            Move(MoveUpDown.Up);
        }

        private void Move(MoveUpDown move)
        {
            if (Grid.Rows.Count == 0) return;
            if (Grid.SelectedRows == null) return;
            if (Grid.SelectedRows.Count == 0) return;

            if (MultiMoveEnabled)
            {
                var indices = GetIndexes(Grid.SelectedRows);
                if (indices != null)
                {
                    // Sorted ascending, so the whole selected block moves one step or nothing
                    // moves.
                    indices.Sort();
                    if (bindingSource != null)
                    {
                        try
                        {
                            LockGrid(false);
                            // The sort is reset before items in the underlying list are swapped.
                            ResetSort(true);
                            if (move == MoveUpDown.Up)
                            {
                                // Moving up walks from the top, each item swapping with the one
                                // above it, so the row above the block ends up below it. With
                                // {2,3}, row 2 swaps with 1, then row 3 with 2, and the old row 1
                                // lands at 3.
                                if (indices[0] > 0)
                                {
                                    for (int i = 0; i < indices.Count; i++)
                                    {
                                        int index1 = indices[i];
                                        int index0 = indices[i] - 1;
                                        object tmp = bindingSource.List[index1];
                                        bindingSource.List[index1] = bindingSource.List[index0];
                                        bindingSource.List[index0] = tmp;

                                        indices[i] = indices[i] - 1;
                                    }
                                }
                            }
                            else if (move == MoveUpDown.Down)
                            {
                                // Moving down walks from the bottom for the same reason; the block
                                // stays where it is when its last row is already the last item.
                                if (indices[indices.Count - 1] < bindingSource.List.Count - 1)
                                {
                                    for (int i = indices.Count - 1; i >= 0; i--)
                                    {
                                        int index1 = indices[i];
                                        int index0 = indices[i] + 1;
                                        object tmp = bindingSource.List[index1];
                                        bindingSource.List[index1] = bindingSource.List[index0];
                                        bindingSource.List[index0] = tmp;

                                        indices[i] = indices[i] + 1;
                                    }
                                }
                            }
                        }
                        finally
                        {
                            UnlockGrid(false, false);
                        }
                    }
                }
                // The shifted indices are reselected and MoveObject is reported with row 0, even
                // when the block was at the edge and nothing moved.
                SetSelected(indices);
                FireGridChanged(GlobalGridChangeLevel.MoveObject, 0, 0);
            }
            else
            {
                // Single-row mode moves the first row of SelectedRows.
                DataGridViewRow Row = Grid.SelectedRows[0];
                int index = Row.Index;
                if (CanMove(move, index))
                {
                    int newIndex = move == MoveUpDown.Down ? index + 1 : index - 1;
                    if (bindingSource != null)
                    {
                        try
                        {
                            LockGrid(false);
                            ResetSort(true);
                            object tmp = bindingSource.List[index];
                            bindingSource.List[index] = bindingSource.List[newIndex];
                            bindingSource.List[newIndex] = tmp;
                        }
                        finally
                        {
                            UnlockGrid(false, false);
                        }
                    }
                    SetSelected(newIndex);
                    // Reports the row's index from before the move.
                    FireGridChanged(GlobalGridChangeLevel.MoveObject, 0, index);
                }
            }
        }

        public virtual void Clear()
        {
            Grid.Rows.Clear();
        }

        protected virtual DataGridViewRow DeleteAllSelectedCore()
        {
            // Returns the row to select afterwards: the row just after the highest selected one,
            // or null when nothing follows, nothing is selected or the grid is empty.
            if (Grid.Rows.Count == 0) return null;

            var arr = new List<DataGridViewRow>();

            if (Grid.SelectedRows != null)
            {
                if (Grid.SelectedRows.Count == 0) return null;

                foreach (DataGridViewRow row in Grid.SelectedRows)
                {
                    arr.Add(row);
                }
            }

            DataGridViewRow first = null;

            // Rows are sorted by index, with null entries first, so the last entry is the highest
            // selected row.
            arr.Sort((r1, r2) =>
            {
                if (r1 == null)
                {
                    if (r2 == null) return 0;
                    return -1;
                }
                else
                {
                    if (r2 == null) return 1;
                    return r1.Index.CompareTo(r2.Index);
                }
            });

            var Last = arr.LastOrDefault();
            if (Last != null)
            {
                // Chosen before deleting. This row is not selected, so it survives, and its index
                // shifts down once the rows above it go.
                if (Last.Index < Grid.Rows.Count - 1)
                {
                    first = Grid.Rows[Last.Index + 1];
                }
            }

            try
            {
                LockGrid(false);

                // Removes the bound items; the grid drops their rows through the binding.
                foreach (DataGridViewRow row in arr)
                {
                    if (bindingSource != null)
                    {
                        var Item = row.DataBoundItem;
                        bindingSource.Remove(Item);
                    }
                }
            }
            finally
            {
                UnlockGrid(false, false);
                
            }
            return first;
        }

        public virtual void DeleteAllSelected()
        {
            var first = DeleteAllSelectedCore();
            if (Grid.Rows.Count > 0)
            {
                // Selects the surviving row that followed the selection, at its shifted index:
                // with rows 0..5 and rows 1 and 3 deleted, old row 4 is selected at index 2.
                // Without such a row, the new last row is selected.
                int last = first != null ? first.Index : (Grid.Rows.Count - 1);
                SetSelected(last);

            }

            // RemoveObject is reported even when nothing was deleted.
            FireGridChanged(GlobalGridChangeLevel.RemoveObject, 0, -1);
        }

        public virtual void Shuffle()
        {
            Random rnd = new Random();

            if (bindingSource != null)
            {
                try
                {
                    LockGrid(false);
                    // Each position is swapped with a random position anywhere in the list, under
                    // the lock; a new Random is created on every call.
                    for (int i = 0; i < bindingSource.Count; i++)
                    {
                        int rand = rnd.Next(bindingSource.Count);
                        object tmp = bindingSource.List[i];
                        bindingSource.List[i] = bindingSource.List[rand];
                        bindingSource.List[rand] = tmp;
                    }
                }
                finally
                {
                    UnlockGrid(false, false);
                }

                // Reported as a selection change, not as a move.
                FireGridChanged(GlobalGridChangeLevel.SelectionChanged, 0, -1);
            }
        }

        public virtual Ralvidor.CommonData.UniversalOrdererBase<T> GetOrderer(string Name, System.ComponentModel.ListSortDirection Direction, ref string AlternatePropertyName)
        {
            UniversalOrdererBase<T> Orderer = null;
            // Reset first, so callers get null for every name that has no alternate property.
            AlternatePropertyName = null;

            if (Name == "Name")
            {
                // "Name" is ordered as strings.
                Orderer = new StringOrderer<T>();
            }
            else if (Name == "ElementColor")
            {
                // "ElementColor" is ordered as integers, with AlternatePropertyName set to
                // ElementColorInt; any other name gets no orderer (null).
                Orderer = new IntOrderer<T>();
                AlternatePropertyName = "ElementColorInt";
            }

            return Orderer;
        }

        public virtual string GetTitle()
        {
            // With no title, PublishTable writes no title line.
            return null;
        }

        public virtual string GetColumnTitles(ref int Count)
        {
            return "ab \tcd \tab \tcd \t";
        }

        public virtual string GetPublishLine(GridEditorObject o)
        {
            // By default the line is the item's own GetPublishLine; derived editors override this
            // for their columns.
            return o.GetPublishLine();
        }

        public virtual void PublishTable(string FileName)
        {
            if (bindingSource == null) return;

            // Without a file name, asks for one in a save dialog limited to .rtf; cancelling ends
            // without writing anything.
            if (string.IsNullOrEmpty(FileName))
            {
                var SaveToFileDlg = new SaveFileDialog();

                SaveToFileDlg.Title = Strings.CommutationsOptionsPage_RTF_SaveDialog_Title;
                SaveToFileDlg.Filter =
                        String.Format("{0} (*.rtf)|*.rtf",
                                      Strings.CommutationsOptionsPage_RTF_SaveDialog_Filter_RTF);

                if (SaveToFileDlg.ShowDialog() != DialogResult.OK) return;

                FileName = SaveToFileDlg.FileName;
            }

            var sbTab = new StringBuilder();
            int Count = 0;
            // The table text is tab-separated: an optional header line from GetColumnTitles, then
            // one line per used item. Items whose IsUsing is false, and empty lines, are left out.
            string HeaderLine = GetColumnTitles(ref Count);
            if (!string.IsNullOrEmpty(HeaderLine))
            {
                HeaderLine += Environment.NewLine;
                sbTab.Append(HeaderLine);
            }

            for (int i = 0; i < bindingSource.Count; i++)
            {
                var row = GetRow(i);

                GridEditorObject o = bindingSource.List[i] as GridEditorObject;

                if (o.IsUsing())
                {
                    string line = GetPublishLine(o);

                    if (!string.IsNullOrEmpty(line))
                    {
                        line += Environment.NewLine;
                        sbTab.Append(line);
                    }
                }
            }

            List<RowDescription> TableDefinitions = new List<RowDescription>();

            var Header = new RowDescription()
            {
                Shading = 1500,
                FirstColShading = 2000,
                FirstColWidth = 1200,
                BorderWidthRight = 30,
                BorderWidthBottom = 30,
                TextAlign = (Ralvidor.CommonData.RtfExport.TextAlign.Center)
            };
            TableDefinitions.Add(Header);
            var Data = new RowDescription()
            {
                Shading = 0,
                FirstColShading = Header.FirstColShading,
                FirstColWidth = Header.FirstColWidth,
                BorderWidthRight = Header.BorderWidthRight,
                TextAlign = (Ralvidor.CommonData.RtfExport.TextAlign.Right)
            };
            TableDefinitions.Add(Data);

            string s = sbTab.ToString();
            PublishErrorCode Code = PublishErrorCode.Ok;
            var file = new RTFFile(true);
            // Opened with the ANSI code page of the current culture.
            bool Res = file.Open(FileName, System.Globalization.CultureInfo.CurrentCulture.TextInfo.ANSICodePage);
            if (Res)
            {
                file.WriteStandardHeaders();

                string Title = GetTitle();
                if (!string.IsNullOrEmpty(Title))
                {
                    // The title is written only when GetTitle gives text.
                    file.WriteString(Title, true, 1);
                }

                var f = RTFFile.TableFormat.Default;
                f.BaseWidth = 5000;

                // The table is written only if no error has occurred so far. The file is closed
                // either way, and its error state is converted to a PublishErrorCode.
                if (file.Error == RTFFileError.Ok)
                {
                    var t = file.GetStandardTableLayout();
                    file.WriteTableSmart(s, t, f);
                }
                

                file.Close();

                Code = PublishManagerEx.ConvertRTFErrorCode(file);
            }

            // On success, an existing file is passed to Win32.OpenFolderAndSelectItem; other codes
            // go to PublishManagerEx.ProcessError.
            if (Code == PublishErrorCode.Ok)
            {
                if (System.IO.File.Exists(FileName))
                {
                    Win32.OpenFolderAndSelectItem(FileName);
                }
            }
            else
            {
                PublishManagerEx.ProcessError(Code);
            }
        }
        #region abstract
        public virtual void CommitEditing()
        {
            // Commits a pending cell edit so its value reaches the bound item before the caller
            // reads the data; with no cell in edit mode it does nothing.
            if (Grid.IsCurrentCellInEditMode)
            {
                Grid.EndEdit();
            }
        }

        public void ShowSelected____(string text)
        {
        }


        #endregion
    }
}
