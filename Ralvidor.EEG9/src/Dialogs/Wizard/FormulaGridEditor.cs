/*
 * Edits the items of a BioTestFormula in a DataGridView, one row per item, using FormulaGridObject
 * rows held in the base editor's binding source. Load converts each item into a grid object and
 * binds the new list, and Extract rebuilds the formula's item list from the rows. Between the two,
 * cell clicks feed ApplyValue. That method and the painting code ask GetCellEditState, which
 * decides from the EditMode flags and from whether the row has an object. GetErrors validates the
 * bound rows and reports codes into a GridErrorList. With each code it passes the row's Selected
 * flag, which in this class is only set by Extract.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using Ralvidor.CommonData;
using Ralvidor.EEG9.GridEditor;
using Ralvidor.EEG9.Properties;

namespace Ralvidor.EEG9.Dialogs.Wizard {
    /// <summary>
    /// Класс описывает редактирование сетки тестовой формулы
    /// </summary>
    class FormulaGridEditor : GridEditor<FormulaGridObject> {
        /// <summary>
        /// Оригинал эталонной формулы
        /// </summary>
        private BioTestFormula OriginalBioTestFormula;

        const int DefaultColorCount = 8;

        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="Grid">Управляемая сетка</param>
        public FormulaGridEditor(DataGridView Grid, Form Owner)
            : base(Grid, Owner) {
            // Колонка Using
            base.AddColumn(GridEditorColumnType.Active, "Using", 8, false, null);

            // Колонка From
            var cn_r1 = (DataGridViewNumericColumn)AddColumn(GridEditorColumnType.Left, "RangeFrom", 20, true, null);
            // The From and To columns share the same limits, 0 to 9999 with one decimal place, so
            // both ends of a range can be typed with the same precision.
            cn_r1.MinimumValue = 0.0M;
            cn_r1.MaximumValue = 9999.0M;
            cn_r1.DecimalPlaces = 1;
            // The decimal constructor (lo, mid, hi, isNegative, scale) gives 1 × 10^-1, so each
            // spin step is 0.1, matching DecimalPlaces = 1.
            cn_r1.StepValue = (new decimal(1, 0, 0, false, 1));
            // Колонка To
            var cn_r2 = (DataGridViewNumericColumn)AddColumn(GridEditorColumnType.Right, "RangeTo", 20, true, null);
            cn_r2.MinimumValue = 0.0M;
            cn_r2.MaximumValue = 9999.0M;
            cn_r2.DecimalPlaces = 1;
            cn_r2.StepValue = (new decimal(1, 0, 0, false, 1));
            // Колонка Color
            base.AddColumn(GridEditorColumnType.Color, "ElementColor", 20, true, null);
            // Колонка Role
            base.AddColumn(GridEditorColumnType.Role, "Role", 25, true, null);
        }

        /// <summary>
        /// Обработка локализации
        /// </summary>
        public override void Localize() {
            // Each column's type comes from its name. Active, Role and Color get only a tooltip,
            // so their header text stays as it was when the column was added.
            if (Grid.Columns != null) {
                foreach (DataGridViewColumn col in Grid.Columns) {
                    GridEditorColumnType colType = ColumnNameToColumnType(col.Name, true);
                    switch (colType) {
                        case GridEditorColumnType.Active:
                            col.ToolTipText = Strings.BioProtocolDlg_Grid_ColUsing_Tip;
                            break;

                        case GridEditorColumnType.ChannelID:
                            col.HeaderText = "_IDHEX";
                            col.ToolTipText = "_IDHEX Tip";
                            break;

                        case GridEditorColumnType.Left:
                            col.HeaderText = Strings.BioProtocolDlg_Grid_ColMin;
                            col.ToolTipText = Strings.BioProtocolDlg_Grid_ColMin_Tip;
                            break;

                        case GridEditorColumnType.Right:
                            col.HeaderText = Strings.BioProtocolDlg_Grid_ColMax;
                            col.ToolTipText = Strings.BioProtocolDlg_Grid_ColMax_Tip;
                            break;

                        case GridEditorColumnType.Role:
                            col.ToolTipText = Strings.BioProtocolDlg_Grid_Role_Tip;
                            break;

                        case GridEditorColumnType.Color:
                            col.ToolTipText = Strings.BioProtocolDlg_Grid_Color_Tip;
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Перенос объекта
        /// </summary>
        /// <param name="o">Объект редактирования сетки</param>
        /// <param name="item">Объект тестовой формулы</param>
        void TransferToObject(FormulaGridObject o, BioTestFormulaItem item) {
            // Any non-zero EnabledState counts as in use. TransferFromObject writes back only 1 or
            // 0, so a value such as 2 becomes 1 after a round trip.
            o.Using = item.EnabledState != 0;
            o.ChannelID = item.ChannelID;
            // The item stores ranges as Single and the grid edits decimals. The decimal cast
            // throws OverflowException for NaN, infinity or values beyond decimal's range.
            o.RangeFrom = (decimal)item.RangeFrom;
            o.RangeTo = (decimal)item.RangeTo;
            o.Role = (Int32)item.Role;
            o.ElementColor = item.Color.ToColor();
        }

        /// <summary>
        /// Перенос объекта
        /// </summary>
        /// <param name="o">Объект редактирования сетки</param>
        /// <param name="item">Объект тестовой формулы</param>
        void TransferFromObject(FormulaGridObject o, BioTestFormulaItem item) {
            // Either argument may be null, and then the item is left unchanged.
            if (item == null)
                return;

            if (o == null)
                return;

            item.EnabledState = o.Using ? 1 : 0;
            item.ChannelID = o.ChannelID;
            // Converting back to Single can lose decimal digits that a float cannot hold exactly,
            // for example 8.1 is stored as the nearest float.
            item.RangeFrom = (Single)o.RangeFrom;
            item.RangeTo = (Single)o.RangeTo;
            // Role goes through Byte before the enum cast, which mirrors the (Int32) widening in
            // TransferToObject.
            item.Role = (FormulaItemRole)(Byte)o.Role;

            item.Color = new ColorStorage(o.ElementColor);
        }

        /// <summary>
        /// Получить объект по умолчанию
        /// </summary>
        /// <param name="ID">Идентификатор канала</param>
        public FormulaGridObject GetDefaultObject(int ID) {
            // Builds a formula item with the defaults and converts it through TransferToObject, so
            // a new row gets the same conversions as a loaded one. The object is returned, not
            // added to the grid.
            BioTestFormulaItem objectParameters = new BioTestFormulaItem();

            objectParameters.EnabledState = 1;
            objectParameters.ChannelID = ID;
            objectParameters.RangeFrom = 8;
            objectParameters.RangeTo = 12;
            objectParameters.Role = FormulaItemRole.Positive;
            // подобрать свободный цвет
            Color color = GetFreeColor();
            objectParameters.Color.Set(color);

            FormulaGridObject o = new FormulaGridObject();
            TransferToObject(o, objectParameters);

            return o;
        }

        /// <summary>
        /// Загрузка данных в грид
        /// </summary>
        /// <param name="Item">Исходный объект</param>
        public void Load(BioTestFormula Item, GridEditMode EditMode) {
            // A null formula switches the editor to GridEditMode.Nothing and empties the grid, so
            // nothing stays editable.
            BioTestFormula theItem = Item;
            if (theItem == null) {
                base.EditMode = GridEditMode.Nothing;
                Clear();
                return;
            }

            // A null item list is replaced on the caller's formula object itself, not only
            // locally.
            if (theItem.Items == null) {
                theItem.Items = new List<BioTestFormulaItem>();
            }

            // Keeps a clone of the formula as it was loaded, taken after the null list has been
            // replaced.
            OriginalBioTestFormula = theItem.Clone() as BioTestFormula;

            base.EditMode = EditMode;

            // The selected row indices are read before the data source is replaced, so
            // UpdateSelectedRow can restore them after rebinding.
            List<int> preservedIndices = GetSelectedIndices();

            GridEditorBindingSource<FormulaGridObject> newBindingSource = null;
            try {
                // LockGrid and UnlockGrid are paired through try/finally, so the grid is unlocked
                // even if converting an item throws.
                LockGrid(true);

                if (theItem.Items.Count > 0) {
                    // Создать новый источник контроллов и перенести данные в него
                    newBindingSource = new GridEditorBindingSource<FormulaGridObject>(this);
                    for (int i = 0; i < theItem.Items.Count; i++) {
                        BioTestFormulaItem inObj = theItem.Items[i];
                        FormulaGridObject o = new FormulaGridObject();
                        TransferToObject(o, inObj);
                        newBindingSource.Add(o);
                    }
                    // Binding a fresh source replaces every row at once. The field is then read
                    // back from the grid so that it refers to the source the grid actually holds.
                    Grid.DataSource = newBindingSource;

                    // Взять выделенный контроллерами источник
                    bindingSource = Grid.DataSource as BindingSource;
                } else {
                    // With no items, the existing binding source is emptied in place and stays
                    // bound.
                    bindingSource.Clear();
                }

                // сортировка
                SetSortColumn(newBindingSource, theItem.SortColumn, false);
            } finally {
                UnlockGrid(true, true);

            }

            // Runs after the grid is unlocked and restores the selection remembered before
            // rebinding.
            UpdateSelectedRow(Item, preservedIndices);
        }

        /// <summary>
        /// Выгрузка данных из грида
        /// </summary>
        /// <param name="item">Исходный объект</param>
        /// <param name="Param">Параметр процедуры</param>
        public void Extract(BioTestFormula item, int Param = 0) {
            // A null target is ignored. Otherwise its item list is cleared or created and then
            // refilled in row order, so no earlier items survive.
            BioTestFormula theItem = item;
            if (theItem == null)
                return;

            try {
                LockGrid(false);

                if (theItem.Items == null)
                    theItem.Items = new List<BioTestFormulaItem>();
                else
                    theItem.Items.Clear();

                if (bindingSource != null) {
                    for (int i = 0; i < bindingSource.Count; i++) {
                        // The row is fetched next to its bound object so that the row's selection
                        // can be copied into the object.
                        DataGridViewRow row = GetRow(i);

                        // Entries that are not FormulaGridObject are skipped, and they produce no
                        // item.
                        FormulaGridObject o = bindingSource.List[i] as FormulaGridObject;

                        if (o != null) {
                            BioTestFormulaItem outObj = new BioTestFormulaItem();
                            TransferFromObject(o, outObj);
                            // A missing row counts as not selected. GetErrors later passes this
                            // flag along with each error.
                            o.Selected = (row == null) ? false : row.Selected;

                            theItem.Items.Add(outObj);
                        }
                    }
                }

                // сортировка
                theItem.SortColumn = GetSortColumn();
            } finally {
                UnlockGrid(false, false);
            }
        }

        /// <summary>
        /// Восстановить после ошибок
        /// </summary>
        /// <param name="InvalidJoints">Список ошибочных ячеек</param>
        public void GetErrors(GridErrorList InvalidJoints) {
            // Codes are added to the caller's list, so the list should be empty or meant to
            // collect errors from more than one source.
            if (InvalidJoints == null)
                return;

            // An empty table is reported with row index -1, because the code concerns no single
            // row. No other check runs after that.
            if (bindingSource.List == null || bindingSource.List.Count == 0) {
                InvalidJoints.Add(4096, -1, false);
                return;
            }

            // Stays false unless at least one row is in use. It decides the table-wide code at the
            // end.
            bool foundUsing = false;

            // Проверка для всех строчек таблицы
            for (int i = 0; i < bindingSource.List.Count; i++) {
                // Найти в котроллере объект для соответствующих настроек
                FormulaGridObject o = (FormulaGridObject)bindingSource.List[i];
                // The flag is cleared at the start of each row's checks. A later row can still set
                // it again on an earlier row when it finds a duplicate.
                o.ErrorDetected = false;

                // Rows not in use are neither checked nor compared against, so two identical
                // unused rows give no error.
                if (o.IsUsing()) {
                    foundUsing = true;

                    // Проверки min,max
                    if (o.RangeFrom >= o.RangeTo) {
                        InvalidJoints.Add(2, i, o.Selected);
                        o.ErrorDetected = true;
                    }

                    // Проверка дублирования диапазонов
                    for (int j = i-1; j >= 0; j--) {
                        FormulaGridObject o2 = (FormulaGridObject)bindingSource.List[j];

                        if (   o2.IsUsing()
                            && o.RangeFrom == o2.RangeFrom 
                            && o.RangeTo == o2.RangeTo) {
                            InvalidJoints.Add(512, i, o.Selected);
                            InvalidJoints.Add(512, j, o2.Selected);
                            o.ErrorDetected = true;
                            o2.ErrorDetected = true;
                        }
                    }
                }
            }

            // Reported with row -1 when no row is in use, and also when the only rows in use are
            // invalid.
            if (!foundUsing) {
                InvalidJoints.Add(8192, -1, false);
            }
        }

        /// <summary>
        /// Обработка щелчков в ячейках Left и Right
        /// </summary>
        protected override void OnGridCellClick(object sender, DataGridViewCellEventArgs e) {
            // From and To enter edit mode on a single click, but only when GetCellEditState allows
            // it.
            GridEditorColumnType colType = GetColumnTypeForIndex(e.ColumnIndex);

            if ((colType== GridEditorColumnType.Left)
                || (colType == GridEditorColumnType.Right)) {
                if (GetCellEditState(colType, e.RowIndex) == CellEditState.Enabled) {
                    EnterEditMode(colType, e.RowIndex);
                }
            } else if (colType == GridEditorColumnType.Role) {
                // A click on the role's image toggles it (ApplyValue): Mono's text cell takes a
                // content click over its text's width from the left edge only.
                DoValueChanged(colType, e.RowIndex, null);
            }
        }

        /// <summary>
        /// Обработка щелчков мыши в ячейках Color
        /// </summary>
        protected override void OnGridCellDoubleClick(object sender, DataGridViewCellEventArgs e) {
            // Colour changes start from a double click, not a single one.
            GridEditorColumnType colType = GetColumnTypeForIndex(e.ColumnIndex);

            if (colType == GridEditorColumnType.Color) {
                if (GetCellEditState(colType, e.RowIndex) == CellEditState.Enabled) {
                    // Red is only the starting value. The menu opens only when the row has an
                    // object, and then it shows that row's current colour.
                    Color c = Color.Red;

                    FormulaGridObject o = GetGridEditorObject(e.RowIndex);
                    if (o != null) {
                        c = o.ElementColor;

                        string defaultColorFilterIn = null;
                        ShowColorMenuEx(e.ColumnIndex, e.RowIndex, c, defaultColorFilterIn);
                    }
                }
            }
        }

        /// <summary>
        /// Установка значения столбца.
        /// </summary>
        /// <param name="ColType">Тип колонки</param>
        /// <param name="RowIndex">Индекс строки таблицы</param>
        /// <param name="Value">Значение</param>
        /// <returns>Уровень изменений</returns>
        protected override GlobalGridChangeLevel ApplyValue(GridEditorColumnType ColType,
                                                            int RowIndex, object Value) {
            // While the grid is being updated by code, no change is applied, so binding and
            // loading cannot toggle values.
            if (GridUpdating)
                return GlobalGridChangeLevel.None;

            // Row index -1 is the header row, which has no object to change.
            if (RowIndex == -1)
                return GlobalGridChangeLevel.None;

            FormulaGridObject o = null;
            GlobalGridChangeLevel changeLvl = GlobalGridChangeLevel.None;

            switch (ColType) {
                // Изменение активности
                case GridEditorColumnType.Active:
                    if (GetCellEditState(ColType, RowIndex) == CellEditState.Enabled) {
                        o = GetGridEditorObject(RowIndex);
                        if (o != null) {
                            // Using is flipped rather than set from Value, so each call reverses
                            // the check box.
                            o.Using = !o.Using;
                            changeLvl = GlobalGridChangeLevel.CleanData;
                        }
                    }
                    break;

                // Изменение диапазонов
                case GridEditorColumnType.Left:
                case GridEditorColumnType.Right:
                    if (GetCellEditState(ColType, RowIndex) == CellEditState.Enabled) {
                        o = GetGridEditorObject(RowIndex);
                        if (o != null) {
                            // No range value is written here. The method only reports the change
                            // when the row has an object.
                            changeLvl = GlobalGridChangeLevel.CleanData;
                        }
                    }
                    break;

                // Изменение роли
                case GridEditorColumnType.Role:
                    if (GetCellEditState(ColType, RowIndex) == CellEditState.Enabled) {
                        o = GetGridEditorObject(RowIndex);
                        if (o != null) {
                            // Any role other than Positive, including Negative, becomes the
                            // opposite side, so a role outside these two becomes Positive.
                            if (o.Role == (int)FormulaItemRole.Positive)
                                o.Role = (int)FormulaItemRole.Negative;
                            else
                                o.Role = (int)FormulaItemRole.Positive;
                            changeLvl = GlobalGridChangeLevel.CleanData;
                        }
                    }
                    break;

                // Изменение цвета
                case GridEditorColumnType.Color:
                    // Unlike the other cases, the edit state is not checked here. Value must be a
                    // boxed Color, because the unboxing cast below needs one.
                    o = GetGridEditorObject(RowIndex);
                    if (o != null) {
                        Color c = (Color)Value;
                        o.ElementColor = c;

                        changeLvl = GlobalGridChangeLevel.CleanData;
                    }
                    break;

                default:
                    // Column types without a case of their own still report CleanData.
                    changeLvl = GlobalGridChangeLevel.CleanData;
                    break;
            }

            // Called for every column type, even when nothing changed, so the base can decide
            // whether the current sort is still valid.
            CheckResetSort(ColType);

            return changeLvl;
        }

        /// <summary>
        /// Контроль доступности ячейки для редактирования
        /// </summary>
        /// <param name="ColType">Тип колонки</param>
        /// <param name="RowIndex">Индекс строки таблицы</param>
        protected override CellEditState GetCellEditState(GridEditorColumnType ColType, int RowIndex) {
            // Column types not handled below return Unknown.
            CellEditState EditState = CellEditState.Unknown;

            switch (ColType) {
                case GridEditorColumnType.Active:
                    // The EditMode flags are tested with a bitwise AND, so other flags set at the
                    // same time do not matter.
                    if ((EditMode & GridEditMode.CheckboxActive) > 0) {
                        EditState = CellEditState.Enabled;
                    } else {
                        EditState = CellEditState.Disabled;
                    }
                    break;

                // разрешено только у тех строчек, у которых есть объекты
                case GridEditorColumnType.Left:
                case GridEditorColumnType.Right:
                    // In Data mode, a row without a bound object gives Impossible. Outside Data
                    // mode the result is Disabled whether or not an object exists.
                    EditState = CellEditState.Impossible;

                    if ((EditMode & GridEditMode.Data) > 0) {
                        FormulaGridObject o = GetGridEditorObject(RowIndex);
                        if (o != null) {
                            EditState = CellEditState.Enabled;
                        }
                    } else {
                        EditState = CellEditState.Disabled;
                    }
                    break;

                case GridEditorColumnType.Role:
                    // The Role column checks only the mode and not whether the row has an object.
                    // PaintCellContentForeground still draws nothing for a row without one.
                    if ((EditMode & GridEditMode.Data) > 0) {
                        EditState = CellEditState.Enabled;
                    } else {
                        EditState = CellEditState.Disabled;
                    }
                    break;

                // разрешено только у тех строчек. у которых есть объекты
                case GridEditorColumnType.Color:
                    EditState = CellEditState.Impossible;

                    if ((EditMode & GridEditMode.Data) > 0) {
                        FormulaGridObject o = GetGridEditorObject(RowIndex);
                        if (o != null) {
                            EditState = CellEditState.Enabled;
                        }
                    } else {
                        EditState = CellEditState.Disabled;
                    }
                    break;
            }

            return EditState;
        }

        /// <summary>
        /// Рисуем ячейку
        /// </summary>
        /// <param name="g">Графический холст</param>
        /// <param name="CellBounds">Границы ячейки</param>
        /// <param name="ColType">Тип колонки</param>
        /// <param name="RowIndex">Индекс строки таблицы</param>
        /// <param name="Value">Значение</param>
        protected override void PaintCellContentForeground(Graphics g, Rectangle CellBounds, 
                                                            GridEditorColumnType ColType,
                                                            int RowIndex, object Value) {
            switch (ColType) {
                // Активность
                case GridEditorColumnType.Active: {
                        // рисуем состояние активности
                        if ((EditMode & GridEditMode.CheckboxActive) > 0) {
                            // The Active cell gets an outline whose colour shows whether the check
                            // box can be edited in the current mode.
                            g.DrawRectangle(System.Drawing.Pens.BurlyWood, CellBounds);
                        } else {
                            g.DrawRectangle(System.Drawing.Pens.Coral, CellBounds);
                        }
                    }
                    break;

                // Цвет
                case GridEditorColumnType.Color: {
                        // The base paints the colour only for rows that have an object, so the
                        // empty new-row line shows no colour.
                        FormulaGridObject o = GetGridEditorObject(RowIndex);
                        if (o != null) {
                            base.PaintCellContentForeground(g, CellBounds, ColType, RowIndex, Value);
                        }
                    }
                    break;

                // Роль
                case GridEditorColumnType.Role: {
                        // The edit state is read before the object so that the icon can be drawn
                        // greyed when the cell is locked.
                        CellEditState cellEditState = GetCellEditState(ColType, RowIndex);

                        FormulaGridObject o = GetGridEditorObject(RowIndex);
                        if (o != null) {
                            // вычисляем координаты
                            int roleTypeInt = 0;
                            // A null value is treated as role 0 and goes through the same Byte
                            // narrowing as TransferFromObject.
                            if (Value != null) {
                                roleTypeInt = (int)Value;
                            }
                            FormulaItemRole roleType = (FormulaItemRole)(Byte)roleTypeInt;
                            
                            Image image = null;
                            // Only Positive and Negative have icons. Any other role draws nothing.
                            if (roleType == FormulaItemRole.Positive) {
                                image = Properties.Resources.FormulaUp_16;
                            } else if (roleType == FormulaItemRole.Negative) {
                                image = Properties.Resources.FormulaDown_16;
                            }

                            // теперь рисуем
                            if (image != null) {
			                    ((System.Drawing.Bitmap)image).SetResolution(96.0f, 96.0f);

                                // The icon is centred using its scaled size. For example, with a
                                // cell 40 pixels wide, a left edge of 100 and a scaled width of
                                // 16, x = 100 + (40 - 16) / 2 = 112.
                                int x = CellBounds.Left + (CellBounds.Width - SizingAndSpacing.ScaledPixels(image.Width)) / 2;
                                int y = CellBounds.Top + (CellBounds.Height - SizingAndSpacing.ScaledPixels(image.Height)) / 2;

                                // The icon is drawn at full colour only when the cell is editable
                                // and the row is in use. Otherwise it is greyed at the system
                                // scale factor.
                                if ((cellEditState == CellEditState.Enabled) && o.IsUsing()) {
                                    g.DrawImage(image, new Point(x, y));
                                } else {
                                    GraphicUtility.DrawImageDisabled(g, image, new Point(x, y), SizingAndSpacing.systemScaleFactor);
                                }
                            }
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Получить компаратор
        /// </summary>
        public override UniversalOrdererBase<FormulaGridObject> GetOrderer(string Name, ListSortDirection Direction, ref string AlternatePropertyName) {
            UniversalOrdererBase<FormulaGridObject> result = null;
            // Cleared before the base is consulted, so only the base can set an alternate property
            // name.
            AlternatePropertyName = null;

            // Ranges sort numerically as decimals, and ChannelID and Role sort as integers. Any
            // other column falls back to the base orderer.
            if (Name == "RangeFrom" || Name == "RangeTo") {
                result = new DecimalOrderer<FormulaGridObject>();
            }

            if (Name == "ChannelID" || Name == "Role") {
                result = new IntOrderer<FormulaGridObject>();
            }

            // если не смогли ничего определить то идем дальше в базовый код
            if (result != null)
                return result;

            return base.GetOrderer(Name, Direction, ref AlternatePropertyName);
        }

        /// <summary>
        /// Получить цвет по умолчанию
        /// </summary>
        /// <param name="DefaultIndex">Индекс цвета</param>
        private Color GetDefaultColor(Int32 DefaultIndex) {
            // Indices 0 through 8 map to fixed colours. Every other index, negative or higher,
            // gives a random colour.
            switch (DefaultIndex) {
                case 0: return Color.Blue;
                case 1: return Color.Red;
                case 2: return Color.Yellow;
                case 3: return Color.Cyan;
                case 4: return Color.Fuchsia;
                case 5: return Color.Lime;
                case 6: return Color.Orange;
                case 7: return Color.Silver;
                case 8: return Color.Khaki;
            }

            // This random branch is what GetFreeColor reaches from index 9 onward and in its final
            // fallback.
            return CommonProc.GetRandomColor(128, 255, false);
        }

        /// <summary>
        /// Подобрать неиспользуемый цвет
        /// </summary>
        private Color GetFreeColor() {
            // Обработка 128 цветов
            for (Int32 i = 0; i < 128; i++) {
                // получение очередного цвета с учетом алгоритма
                Color color = GetDefaultColor(i);

                // Candidates are tried in index order against every bound row. For example, if the
                // rows use Blue and Red, index 2 gives Yellow, and an empty table gives Blue.
                bool found = false;

                // проверка в списке элементов нет такого
                for (int j = 0; j < bindingSource.List.Count; j++) {
                    // Найти в котроллере объект для соответствующих настроек
                    FormulaGridObject o = (FormulaGridObject)bindingSource.List[j];

                    // Only RGB is compared, so two colours that differ in alpha alone count as the
                    // same.
                    if (   o.ElementColor.R == color.R
                        && o.ElementColor.G == color.G
                        && o.ElementColor.B == color.B) {
                        found = true;
                        break;
                    }
                }

                // такой цвет есть
                if (!found) {
                    // The first candidate not used by any row wins. From index 9 on the candidates
                    // are random, so the loop keeps drawing new random colours until one is free.
                    return color;
                }
            }

            // Попытка получить рандомный цвет
            return GetDefaultColor(-1);
        }
    }
}
