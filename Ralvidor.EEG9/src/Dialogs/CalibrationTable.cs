/*
 * Shows one slice of a calibration profile in an editable grid, one row per channel entry, with an
 * optional correction check column, the channel name, the offset and two gains shown as
 * reciprocals. CreateDataGrid must run first to build the grid and wire its events. Restructure
 * then picks the slice and builds the columns and rows, and UpdateValues fills the cells and
 * colours the extreme rows. Edits and check clicks write straight into the slice's CalEntry
 * objects and then call UpdateValues again, so the cells are redrawn from the entries.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using Ralvidor.CommonData;
using Ralvidor.Essentials.Calibration;
using Ralvidor.Hardware;
using Ralvidor.EEG9.Controls.TableSupport;

namespace Ralvidor.EEG9.Dialogs
{
    //таблица для отображения параметров калибровочного профиля
    public class CalibrationTable : Panel
    {
        /// <summary>
        /// Null until CreateDataGrid runs; Restructure and UpdateValues use it without a check, so
        /// CreateDataGrid has to be called before them.
        /// </summary>
        public DataGridView datagrid;

        /// <summary>
        /// Read only by Restructure: when false, no check column is built even if
        /// SelectionColumnEnabled is passed as true.
        /// </summary>
        public bool CheckBoxEnabled = true;

        /// <summary>
        /// Read on every UpdateValues call; when false, all cell text stays in WindowText.
        /// </summary>
        public bool HighlightMinMax = true;

        /// <summary>
        /// Stored by Restructure and only used there to pick the slice.
        /// </summary>
        CalibrationProfile profile;

        /// <summary>
        /// The slice shown in the grid; row i maps to entries[i]. It is null when there is no
        /// profile or the index is out of range, and then UpdateValues does nothing.
        /// </summary>
        CalibrationSlice ActiveSlice = null;


        public CalibrationTable()
        {
            
        }

        /// <summary>
        /// UpdateValues and both handlers find columns by these names, not by position, because the
        /// positions shift by one when the check column is left out.
        /// </summary>
        const string COL_CHECK = "check";
        const string COL_NAME = "name";
        const string COL_OFFSET = "offset";
        const string COL_GAIN = "gain";
        const string COL_ITGAIN = "itgain";

        //создать контролы для вывода данных
        public void CreateDataGrid()
        {
            DataGridViewCellStyle colHeaderStyle = new DataGridViewCellStyle();
            colHeaderStyle.Alignment = DataGridViewContentAlignment.TopLeft;
            colHeaderStyle.BackColor = Color.Navy;
            colHeaderStyle.ForeColor = Color.White;
            colHeaderStyle.WrapMode = DataGridViewTriState.False;
            colHeaderStyle.Padding = new System.Windows.Forms.Padding(6,0,6,0);

            DataGridViewCellStyle CommonCellStyle = new DataGridViewCellStyle();
            CommonCellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
            CommonCellStyle.BackColor = Color.White;
            CommonCellStyle.ForeColor = Color.Black;
            CommonCellStyle.Padding = new System.Windows.Forms.Padding(6, 0, 6, 0);

            // Light selection background, so the red and blue text set per cell in UpdateValues
            // stays readable on a selected cell.
            CommonCellStyle.SelectionBackColor = Color.FromArgb(255,216,107);
            CommonCellStyle.WrapMode = DataGridViewTriState.False;


            datagrid = new DataGridView();
            datagrid.CellBorderStyle = DataGridViewCellBorderStyle.Single;
            datagrid.GridColor = Color.LightGray;
            datagrid.BorderStyle = System.Windows.Forms.BorderStyle.None;
            datagrid.ColumnHeadersVisible = true;
            datagrid.BackgroundColor = Color.White;
            datagrid.Dock = System.Windows.Forms.DockStyle.Fill;
            // The grid's font, as Windows' DataGridView gives a style with none; Mono's paints its cells with none.
            colHeaderStyle.Font = CommonCellStyle.Font = datagrid.Font;
            datagrid.ColumnHeadersDefaultCellStyle = colHeaderStyle;
            datagrid.DefaultCellStyle = CommonCellStyle;
            datagrid.ClipboardCopyMode = DataGridViewClipboardCopyMode.Disable;
            datagrid.ScrollBars = ScrollBars.Both;
            datagrid.AutoSizeRowsMode = DataGridViewAutoSizeRowsMode.None;
            datagrid.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.None;

            datagrid.RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            datagrid.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            datagrid.AllowUserToAddRows = false;
            datagrid.AllowUserToOrderColumns = false;
            datagrid.AllowUserToResizeRows = false;
            datagrid.AllowUserToResizeColumns = true;
            datagrid.RowHeadersVisible = false;
            datagrid.MultiSelect = false;

            //не разрешаем выбор строк, разрешаем выбор ячеек
            datagrid.EditMode = DataGridViewEditMode.EditProgrammatically;
            // With MultiSelect off, this leaves a single current cell rather than whole rows.
            datagrid.SelectionMode = DataGridViewSelectionMode.CellSelect;

          
            //начинаем редактирование при нажатии на любую кнопку клавиатуры(активно только когда выбрана ячейка)
            datagrid.EditMode = DataGridViewEditMode.EditOnKeystroke;
            //разрешаем редактирование
            datagrid.ReadOnly = false;


            // Clicks in the check column toggle correction, and the end of an edit writes the
            // typed number back into the entry.
            datagrid.CellContentClick += new DataGridViewCellEventHandler(OnDataGridCellContentClick);
            datagrid.CellEndEdit += new DataGridViewCellEventHandler(OnDataGridCellEndEdit);
            datagrid.CellLeave += OnDataGridCellLeave;

            // The panel fills its parent, and the grid fills the panel.
            this.Dock = System.Windows.Forms.DockStyle.Fill;
            this.Controls.Add(datagrid);
        }


        void OnDataGridCellLeave(object sender, DataGridViewCellEventArgs e)
        {
        }

        //Настроить колонки в таблице с калибровочными коэффициентами
        public void Restructure(CalibrationProfile profile, bool SelectionColumnEnabled, int ActiveSliceIndex = 0)
        {
            this.profile = profile;
            ActiveSlice = null;
            // The index is range-checked, so a bad index or null profile gives an empty grid
            // rather than an exception.
            if ((profile != null)&&(ActiveSliceIndex>=0)&&(ActiveSliceIndex<profile.slices.Count))
            {
                ActiveSlice = profile.slices[ActiveSliceIndex];
            }

            //если число колонок и размер профиля корректен, то перерисовывать не нужно
            if ((ActiveSlice!=null)&&(datagrid.RowCount == ActiveSlice.entries.Count))
            {
                // Four data columns (name, offset, gain, ITgain), plus one when the selection
                // column is asked for. Example: 16 entries, 16 rows and 5 columns with
                // SelectionColumnEnabled true returns here with the grid untouched, so the caller
                // still needs UpdateValues to show new values.
                if (datagrid.ColumnCount == 4+ (SelectionColumnEnabled ? 1 : 0))
                {
                    return;
                }
            }

            datagrid.SuspendLayout();
            // Clearing the columns drops every cell, so the rows are rebuilt below along with
            // them.
            datagrid.Columns.Clear();
            datagrid.Rows.Clear();

            if (CheckBoxEnabled)
            {
                if (SelectionColumnEnabled)
                {
                    //колонка для выставления "галочек"
                    CheckBoxColumn col = new CheckBoxColumn();
                    col.Name = COL_CHECK;
                    col.SortMode = DataGridViewColumnSortMode.NotSortable;
                    col.HeaderText = "Вкл";
                    // Read-only so the grid doesn't flip the box itself;
                    // OnDataGridCellContentClick flips the entry and UpdateValues redraws the box.
                    col.ReadOnly = true;
                    col.Width = 32;
                    col.Resizable = DataGridViewTriState.False;
                    col.ValueType = typeof(int);
                    col.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
                    datagrid.Columns.Add(col);
                }
            }

            //колонка для вывода имени канала
            TextBoxColumn colname = new TextBoxColumn();
            colname.Name = COL_NAME;
            colname.SortMode = DataGridViewColumnSortMode.NotSortable;
            colname.HeaderText = "Канал";
            colname.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
            colname.ReadOnly = true;
            datagrid.Columns.Add(colname);



            DataGridViewColumn col1 = null;

            //колонка для вывода смещения
            col1 = new DataGridViewColumn();
            col1.CellTemplate = new TextBoxCell();
            col1.SortMode = DataGridViewColumnSortMode.NotSortable;
            col1.Name = COL_OFFSET;
            col1.ReadOnly = false;
            col1.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
            col1.HeaderText = "Смещение";
            datagrid.Columns.Add(col1);


            //колонка для вывода коэффициента усиления
            col1 = new DataGridViewColumn();
            col1.CellTemplate = new TextBoxCell();
            col1.SortMode = DataGridViewColumnSortMode.NotSortable;
            // Both gain columns are fixed in width, while the name and offset columns can be
            // resized.
            col1.Resizable = DataGridViewTriState.False;
            col1.Name = COL_GAIN;
            col1.ReadOnly = false;
            col1.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
            col1.HeaderText = "Усиление";
            datagrid.Columns.Add(col1);


            //колонка для вывода коэффициента усиления каналов с коррекцией электродного сопротивления
            col1 = new DataGridViewColumn();
            col1.CellTemplate = new TextBoxCell();
            col1.SortMode = DataGridViewColumnSortMode.NotSortable;
            col1.Resizable = DataGridViewTriState.False;
            col1.Name = COL_ITGAIN;
            col1.ReadOnly = false;
            col1.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
            col1.HeaderText = "Усиление КС";
            datagrid.Columns.Add(col1);


            //создаем строки в таблице
            if (ActiveSlice != null)
            {
                // Rows are created empty; UpdateValues fills them later.
                for (int i = 0; i < ActiveSlice.entries.Count; i++)
                {
                    DataGridViewRow row = new DataGridViewRow();
                    // A fixed height is needed because AutoSizeRowsMode is None.
                    row.Height = 18;
                    datagrid.Rows.Add(row);
                }
            }
            datagrid.ResumeLayout();
        }

        //обрезка для лучшего вывода
        string ShowTruncated(Single value)
        {
            // Three decimals. Example: a gain of 0.4 is shown as 1/0.4 = "2.500". No format
            // provider is passed, so the current culture is used, the same as Single.TryParse in
            // OnDataGridCellEndEdit, and an edited value reads back in the same form.
            return String.Format("{0:F3}", value);
        }


        //обновить значения и цвет отображения для выделения экстремумов, если надо
        public void UpdateValues()
        {
            if (ActiveSlice == null)
            {
                return;
            }
            //пересчитать минимумы и максимумы
            ActiveSlice.UpdateMinMax();

            datagrid.SuspendLayout();
            for (int columnIndex = 0; columnIndex < datagrid.Columns.Count; columnIndex++)
            {
                DataGridViewColumn column = datagrid.Columns[columnIndex];

                // The row index is also used as the entry index, which holds because Restructure
                // made one row per entry.
                for (int rowIndex = 0; rowIndex < datagrid.Rows.Count; rowIndex++)
                {
                    DataGridViewRow row = datagrid.Rows[rowIndex];

                    DataGridViewCell cell = row.Cells[columnIndex];
                    

                    bool HighlightColumn = HighlightMinMax;
                    Color LineColor = SystemColors.WindowText;

                    CalEntry entry = ActiveSlice.entries[rowIndex];

                    if (column.Name == COL_CHECK)
                    {
                        cell.Value = entry.CorrectionEnabled;              
                    }
                    else
                        if (column.Name == COL_NAME)
                        {
                            cell.Value = entry.Name;                       
                        }
                        else
                            if (column.Name == COL_OFFSET)
                            {
                                cell.Value = entry.Offset;
                                

                                //если есть экстремумы, выделяем их цветом
                                if ((HighlightColumn) && (ActiveSlice.OffsetMax>ActiveSlice.OffsetMin))
                                {
                                    if (CommonProc.AlmostEqual(entry.Offset, ActiveSlice.OffsetMax))
                                    {
                                        LineColor = Color.Red;
                                    }
                                    if (CommonProc.AlmostEqual(entry.Offset, ActiveSlice.OffsetMin))
                                    {
                                        LineColor = Color.Blue;
                                    }
                                }

                            }
                            else
                                if (column.Name == COL_GAIN)
                                {
                                    // Gain is shown as its reciprocal. Example: a stored 0.25
                                    // shows "4.000". A zero gain shows 0 and is not divided.
                                    if (entry.Gain != 0)
                                    {
                                        cell.Value = ShowTruncated(1.0f / entry.Gain);
                                    }
                                    else
                                    {
                                        cell.Value = 0;
                                    }

                                    //если есть экстремумы, выделяем их цветом
                                    if ((HighlightColumn) && (ActiveSlice.GainMax>ActiveSlice.GainMin))
                                    {
                                        if (CommonProc.AlmostEqual(entry.Gain, ActiveSlice.GainMax))
                                        {
                                            LineColor = Color.Red;
                                        }
                                        if (CommonProc.AlmostEqual(entry.Gain, ActiveSlice.GainMin))
                                        {
                                            LineColor = Color.Blue;
                                        }
                                    }

                                }
                                else
                                    if (column.Name == COL_ITGAIN)
                                    {
                                        // Same reciprocal display and zero case as the gain
                                        // column.
                                        if (entry.ITGain != 0)
                                        {
                                            cell.Value = ShowTruncated(1.0f / entry.ITGain);
                                        }
                                        else
                                        {
                                            cell.Value = 0;
                                        }
                                        //если есть экстремумы, выделяем их цветом
                                        if ((HighlightColumn) && (ActiveSlice.ITGainMax>ActiveSlice.ITGainMin))
                                        {
                                            if (CommonProc.AlmostEqual(entry.ITGain, ActiveSlice.ITGainMax))
                                            {
                                                LineColor = Color.Red;
                                            }
                                            if (CommonProc.AlmostEqual(entry.ITGain, ActiveSlice.ITGainMin))
                                            {
                                                LineColor = Color.Blue;
                                            }
                                        }
                                    }


                    //цвет ячейки и цвет при выделении строки одинаковый! делаем цвет строки - цвет выделения
                    cell.Style.ForeColor = LineColor;
                    cell.Style.SelectionForeColor = LineColor;
                }
            }
            datagrid.ResumeLayout();
        }


        void OnDataGridCellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            DataGridView dg = sender as DataGridView;
            // The cell comes from the event's column and row indices on the grid that raised the
            // event.
            DataGridViewCell cell = dg[e.ColumnIndex, e.RowIndex] as DataGridViewCell;

            if ((cell.OwningColumn.Name == COL_OFFSET) ||
                (cell.OwningColumn.Name == COL_GAIN) ||
                (cell.OwningColumn.Name == COL_ITGAIN))
            {
                float val = 0;
                // Edited text comes in as a string. A value that is not a string or doesn't parse
                // leaves Ok false, and the entry keeps its old value.
                bool Ok = Single.TryParse(cell.Value as String, out val);

                CalEntry entry = null;
                // Guards against a row index outside the slice's entries.
                if ((e.RowIndex >= 0) && (e.RowIndex < ActiveSlice.entries.Count))
                {
                    entry = ActiveSlice.entries[e.RowIndex];
                }

                if (entry != null)
                {
                    if (cell.OwningColumn.Name == COL_OFFSET)
                    {
                        if (Ok)
                        {
                            entry.Offset = val;
                        }
                    }
                            else
                                if (cell.OwningColumn.Name == COL_GAIN)
                                {
                                    if (Ok)
                                    {
                                        // Inverse of the display. Typing 4 stores Gain 0.25, which
                                        // shows again as "4.000"; typing 0 stores 1.0, which shows
                                        // as "1.000".
                                        if (val != 0)
                                        {
                                            entry.Gain = 1.0f / val;
                                        }
                                        else
                                        {
                                            entry.Gain = 1.0f;
                                        }
                                    }

                                }
                                else
                                    if (cell.OwningColumn.Name == COL_ITGAIN)
                                    {
                                        if (Ok)
                                        {
                                            if (val != 0)
                                            {
                                                entry.ITGain = 1.0f / val;
                                            }
                                            else
                                            {
                                                entry.ITGain = 1.0f;
                                            }
                                        }
                                    }
                    // Runs even when the parse failed. UpdateValues then rewrites the cell from
                    // the entry, replacing whatever text was typed.
                    entry.Validate();
                   
                    UpdateValues();
                }
            }
        }


        void OnDataGridCellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            DataGridView dg = sender as DataGridView;
            if (dg == null)
            {
                return;
            }


            // Only clicks in the check column change anything; all other content clicks are
            // ignored.
            if (dg.Columns[e.ColumnIndex].Name == COL_CHECK)
            {
                if (e.RowIndex >= 0)
                {
                    CalEntry entry = null;
                    if ((e.RowIndex >= 0) && (e.RowIndex < ActiveSlice.entries.Count))
                    {
                        entry = ActiveSlice.entries[e.RowIndex];
                    }

                    if (entry != null)
                    {
                        // The cell holds CorrectionEnabled as written by UpdateValues, so negating
                        // it toggles the entry. Example: true becomes false, and the redraw shows
                        // the box cleared.
                        bool? Checked = dg.Rows[e.RowIndex].Cells[e.ColumnIndex].Value as bool?;

                        entry.CorrectionEnabled = !Checked.Value;

                        // Redraws from the entry, so the check box shows the new state.
                        UpdateValues();
                    }
                }
            }
            
        }

    }
}
