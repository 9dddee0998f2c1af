/*
 * Shows a wizard page with a patient summary line and a three-column grid of patient info fields,
 * and a check box that switches service fields in and out of the grid. Initialize builds the grid
 * and docks it into the designer's table layout; Localize replaces the placeholder captions, and
 * BeforeEnter fills the summary, the grid and the check box from patInfo each time the page is
 * entered. The check box state and the grid share one setting,
 * Config.Data.SysPar.CaseInfoShowServiceFieldsEnabled: the click handler flips it, then rebuilds
 * the grid and re-syncs the check box from it. When no field passes the filter, a bordered "no
 * data" panel takes the grid's cell instead.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

using Ralvidor.CommonData;
using Ralvidor.EEG9.Controls.TableSupport;
using Ralvidor.ObsaNor;
using Ralvidor.Parameters;
using Ralvidor.Processing;


namespace Ralvidor.EEG9.Dialogs.Wizard
{
    /// <summary>
    /// Страница "Данные о пациенте" в диалоговом окне "Case Information"
    /// </summary>
    internal partial class WizardPatientDataPage : WizardPage
    {
        #region Constructor

        /// <summary>
        /// Конструктор
        /// </summary>
        public WizardPatientDataPage(WizardPageParameters Pars)
            : base(Pars)
        {
            this.InitializeComponent();

            // tableLayoutMain exists only after InitializeComponent, so this assignment must
            // follow it or layoutPanel would be set to null.
            this.layoutPanel = tableLayoutMain;
        }

        #endregion

        #region overrides + методы базового класса

        /// <summary>
        /// Инициализация
        /// </summary>
        internal override void Initialize(WizardDlg ParentDlg)
        {
            // The grid is created here and nowhere else, so Localize, BeforeEnter and Destroy all
            // depend on Initialize having run first; each of them dereferences dataGridPatData.
            base.Initialize(ParentDlg);

            // создание таблицы страницы

            this.CreatePatDataGrid();
        }

        /// <summary>
        /// Разрушение
        /// </summary>
        public override void Destroy()
        {
            // The grid is built in code rather than by the designer, so the designer's Dispose
            // does not own it and it is released here before the base teardown.
            this.dataGridPatData.Dispose();

            base.Destroy();
        }

        /// <summary>
        /// Обновление размера и положения контролов
        /// </summary>
        protected override void ResizeControls()
        {
            // флажок Show Service

            SizingAndSpacing.SetCheckBoxWidth(this.checkBoxShowService);
        }

        /// <summary>
        /// Локализация
        /// </summary>
        protected override void Localize()
        {
            // заголовок страницы

            this.labelPatDataPageCaption.Text = Strings.CaseInformationDlgEx_PagePatientCaption;

            // сепараторы

            this.separatorPatDataBrief.Text = Strings.CaseInformationDlgEx_separatorPatientDetailed;
            this.separatorPatDataBrief.Invalidate();
            this.separatorPatDataDetailed.Text = Strings.CaseInformationDlgEx_separatorPatientDetailed;
            this.separatorPatDataDetailed.Invalidate();

            // флажок Service

            this.checkBoxShowService.Text = Strings.CaseInformationDlgEx_checkBoxShowServiceItems_Text;
            this.checkBoxShowService.ScreenTip.Text = Strings.CaseInformationDlgEx_checkBoxShowServiceItems_Tip;

            // таблица данных

            this.labelNoData.Text = Strings.CaseInformationDlgEx_NoData_Text;

            // Columns are looked up by the Name values given in CreatePatDataGrid, so these
            // constants must stay in step with them or the indexer returns no column.
            DataGridViewColumn col = this.dataGridPatData.Columns[CODE_COL];
            col.HeaderText = Strings.CaseInformationDlgEx_grid_Code_Text;
            col.ToolTipText = Strings.CaseInformationDlgEx_grid_Code_Tip;

            col = this.dataGridPatData.Columns[NAME_COL];
            col.HeaderText = Strings.CaseInformationDlgEx_grid_Name_Text;
            col.ToolTipText = Strings.CaseInformationDlgEx_grid_Name_Tip;

            col = this.dataGridPatData.Columns[VALUE_COL];
            col.HeaderText = Strings.CaseInformationDlgEx_grid_Value_Text;
            col.ToolTipText = Strings.CaseInformationDlgEx_grid_Value_Tip;
        }

        /// <summary>
        /// Обновление страницы после отображения на экране и перед вводом с клавиатуры
        /// </summary>
        public override void BeforeEnter()
        {
            // The summary, then the grid, then the check box; the check box is set last so it
            // reflects the same setting the grid was just filtered by.
            this.UpdatePatDataBrief();

            this.UpdatePatDataTable();

            this.UpdateButtons();
        }

        #endregion

        #region Patient Data Grid

        /// <summary>
        /// Создание таблицы данных о пациенте
        /// </summary>
        private void CreatePatDataGrid()
        {
            this.dataGridPatData = new DataGridView();
            this.dataGridPatData.Visible = true;

            this.SetGridOptions(this.dataGridPatData);

            // The grid spans both columns and rows 4 and 5, that is the fixed 220-pixel row plus
            // the 100% row, leaving row 6 below it for the check box.
            this.tableLayoutMain.SetColumnSpan(this.dataGridPatData, 2);
            this.tableLayoutMain.SetRowSpan(this.dataGridPatData, 2);

            this.tableLayoutMain.Controls.Add(this.dataGridPatData, 0, 4);

            // создание колонок

            DataGridViewColumn col;

            col = new DataGridViewColumn();
            col.CellTemplate = new TextBoxCell();
            col.SortMode = DataGridViewColumnSortMode.NotSortable;
            col.Name = CODE_COL;
            // Widths are in pixels: Code 40 and Name 200, while the Value column's Fill mode makes
            // it take whatever width remains, so its 1000 is only a starting value.
            col.Width = 40;
            col.ReadOnly = false;
            col.HeaderText = "_Code";
            this.dataGridPatData.Columns.Add(col);
            // The Code column is kept in a field so UpdatePatDataTable can show it only while
            // service fields are shown.
            this.CodeColumn = col;

            col = new DataGridViewColumn();
            col.CellTemplate = new TextBoxCell();
            col.SortMode = DataGridViewColumnSortMode.NotSortable;
            col.Name = NAME_COL;
            col.Width = 200;
            col.ReadOnly = false;
            col.HeaderText = "_Name";
            this.dataGridPatData.Columns.Add(col);

            col = new DataGridViewColumn();
            col.CellTemplate = new TextBoxCell();
            col.SortMode = DataGridViewColumnSortMode.NotSortable;
            col.Name = VALUE_COL;
            col.ReadOnly = false;
            col.Width = 1000;
            col.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            col.HeaderText = "_Value";
            this.dataGridPatData.Columns.Add(col);
        }

        #endregion


        #region Events

        /// <summary>
        /// Click по флажку "Service"
        /// </summary>
        private void checkBoxShowService_Click(object sender, EventArgs e)
        {
            // While interaction is suspended the click is ignored entirely, so the setting is not
            // flipped and the grid is left as it is.
            if (this.InteractionSuspended)
            {
                return;
            }

            // The setting lives in shared configuration, not on the page, so the toggle persists
            // beyond this page and is read back by UpdatePatDataTable and UpdateButtons.
            Config.Data.SysPar.CaseInfoShowServiceFieldsEnabled = !Config.Data.SysPar.CaseInfoShowServiceFieldsEnabled;

            this.UpdatePatDataTable();

            this.UpdateButtons();
        }

        #endregion

        #region Patient Data Grid

        /// <summary>
        /// Обновление кратких данных о пациенте
        /// </summary>
        private void UpdatePatDataBrief()
        {
            // A missing patInfo and an empty description both end in the localized no-data text.
            string briefDescription = patInfo != null ? patInfo.GetPatientDescription(this.ResMan.session, false) : null;

            if (!string.IsNullOrEmpty(briefDescription))
            {
                this.labelPatDataBrief.Text = briefDescription;
            }
            else
            {
                this.labelPatDataBrief.Text = Strings.CaseInformationDlgEx_NoData_Text;
            }
        }

        /// <summary>
        /// Обновление таблицы данных о пациенте
        /// </summary>
        private void UpdatePatDataTable()
        {
            List<PatInfoField> patInfoFields = new List<PatInfoField>();

            // With no patInfo the dates stay at DateTime.MinValue, but then the list is empty and
            // no row would use them.
            DateTime birthDate = DateTime.MinValue;
            DateTime examDate = DateTime.MinValue;

            if (patInfo != null)
            {
                if (patInfo.PatInfoFields != null)
                {
                    foreach (PatInfoField field in patInfo.PatInfoFields)
                    {
                        // Service fields are kept only when the setting is on; other fields are
                        // always kept, in the order patInfo lists them.
                        if (Config.Data.SysPar.CaseInfoShowServiceFieldsEnabled || !PatDataConst.IsServiceID(field.IDCode))
                        {
                            patInfoFields.Add(field);
                        }
                    }
                }

                // Both dates are computed once here instead of per row, since every BirthDate,
                // ExamDate or ExamTime row reuses them.
                birthDate = patInfo.GetBirthDate_DateTime();
                examDate = patInfo.GetExamDateTime(true);
            }

            try
            {
                // Layout is suspended on the page, the table and the grid for the whole rebuild,
                // and the finally block resumes all three even on the early return below.
                this.SuspendLayout();
                this.tableLayoutMain.SuspendLayout();
                this.dataGridPatData.SuspendLayout();

                // ОЧИСТКА

                this.dataGridPatData.Rows.Clear();

                this.CodeColumn.Visible = Config.Data.SysPar.CaseInfoShowServiceFieldsEnabled;

                // НЕТ ДАННЫХ

                if (patInfoFields == null || patInfoFields.Count == 0)
                {
                    // The no-data panel takes over the grid's parent, margin, bounds and both
                    // spans, so it fills the same two table rows; the grid is hidden rather than
                    // removed and comes back on the next rebuild that has fields.
                    this.panelNoData.Parent = this.dataGridPatData.Parent;
                    this.panelNoData.Margin = this.dataGridPatData.Margin;
                    this.panelNoData.Bounds = this.dataGridPatData.Bounds;
                    this.panelNoData.BorderStyle = Elegant.Ui.PanelBorderStyle.FixedSingle;

                    this.dataGridPatData.Visible = false;

                    this.tableLayoutMain.SetColumnSpan(this.panelNoData, 2);
                    this.tableLayoutMain.SetRowSpan(this.panelNoData, 2);

                    this.panelNoData.Dock = DockStyle.Fill;

                    this.panelNoData.Visible = true;

                    return;
                }

                // ИСТОЧНИК ДАННЫХ

                this.panelNoData.Visible = false;

                // ЗАПОЛНЕНИЕ

                this.dataGridPatData.Rows.Add(patInfoFields.Count);

                // Rows were added in one call above, so each field fills the row with the same
                // index.
                for (int i = 0; i < patInfoFields.Count; i++)
                {
                    PatInfoField field = patInfoFields[i];

                    DataGridViewRow row = this.dataGridPatData.Rows[i];

                    uint idCode = field.IDCode;

                    // название признака

                    string name;

                    // A field with no stored name falls back to the standard name looked up by its
                    // numeric code.
                    if (string.IsNullOrEmpty(field.Name))
                    {
                        name = PatDataConst.GetStardardPatientInfoName(idCode, ExternalApplicationMode.CaseInformationDlg);
                    }
                    else
                    {
                        name = field.Name;
                    }

                    row.Cells[NAME_COL].Value = name;

                    // код

                    row.Cells[CODE_COL].Value = field.IDCode.ToString();

                    // значение

                    string value = field.Value;

                    // With service fields shown, date fields keep the stored text in brackets
                    // after the formatted value, for example a birth date formatted as 3/5/1980
                    // with stored text X becomes "3/5/1980 (X)"; otherwise only the formatted part
                    // is shown. The format follows the current culture.
                    if (Config.Data.SysPar.CaseInfoShowServiceFieldsEnabled)
                    {
                        switch (field.ID)
                        {
                            case PatInfoID.BirthDate:
                                // The exam date and the exam time rows both format examDate, one
                                // as a short date and one as a long time.
                                value = string.Format("{0} ({1})", birthDate.ToShortDateString(), value);
                                break;

                            case PatInfoID.ExamDate:
                                value = string.Format("{0} ({1})", examDate.ToShortDateString(), value);
                                break;

                            case PatInfoID.ExamTime:
                                value = string.Format("{0} ({1})", examDate.ToLongTimeString(), value);
                                break;
                        }
                    }
                    else
                    {
                        switch (field.ID)
                        {
                            case PatInfoID.BirthDate:
                                value = birthDate.ToShortDateString();
                                break;

                            case PatInfoID.ExamDate:
                                value = examDate.ToShortDateString();
                                break;

                            case PatInfoID.ExamTime:
                                value = examDate.ToLongTimeString();
                                break;
                        }
                    }

                    // This runs after the date switch and overrides it; it parses the raw
                    // field.Value, not the text built above. For example 255 becomes the
                    // ExaminationMethodId name for 255 followed by [0x000000FF]; text that does
                    // not parse is left as built.
                    if (field.IDCode == 513u)
                    {
                        int val;

                        if (int.TryParse(field.Value, out val))
                        {
                            value = string.Format("{0} [0x{1}]", (ExaminationMethodId)val, val.ToString("X8"));
                        }
                    }

                    row.Cells[VALUE_COL].Value = value;

                    // Wrapping lets long values span several lines inside the row instead of being
                    // cut off.
                    row.DefaultCellStyle.WrapMode = DataGridViewTriState.True;
                }

                this.dataGridPatData.ColumnHeadersVisible = true;
                this.dataGridPatData.Visible = true;
            }
            finally
            {
                // Layout is resumed without layout passes and then performed once, outermost
                // container first, so inner controls are laid out against the outer sizes already
                // computed.
                this.dataGridPatData.ResumeLayout(false);
                this.tableLayoutMain.ResumeLayout(false);
                this.ResumeLayout(false);
                this.PerformLayout();
                this.tableLayoutMain.PerformLayout();
                this.dataGridPatData.PerformLayout();
            }
        }

        #endregion

        #region вспомогательные методы и свойства

        /// <summary>
        /// Обновление состояния контролов
        /// </summary>
        public override void UpdateButtons()
        {
            try
            {
                // The flag is raised around the programmatic change of Checked and lowered in
                // finally even if that assignment throws.
                this.ControlsUpdating = true;

                this.checkBoxShowService.Checked = Config.Data.SysPar.CaseInfoShowServiceFieldsEnabled;
            }
            finally
            {
                this.ControlsUpdating = false;
            }
        }


        #endregion
    }
}
