/*
 * Shows processing results in a read-only grid and exports them as tab-separated plain or RTF
 * text. A ValueGridEditor binds the grid, filling rows from LinkMan and columns from ColumnMan.
 * Restructure only marks the column layout as stale, and the next UpdateValues rebuilds it,
 * reloads values and shows or hides the grid. CheckErrors sets ErrorCode, which OnPaint draws on
 * the panel. Clicks on the row-state header are reported through RowCheckClicked, right-clicks on
 * either the panel or the grid raise EventContextMenu, and window messages go to
 * Program.KeyManager before default handling.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.Drawing;

using Ralvidor.CommonData;
using Ralvidor.Essentials;

using Ralvidor.Parameters;

namespace Ralvidor.EEG9
{


    public class TableContainerEx : ProcessingContainerBase
    {
        /// <summary>
        /// Set by CheckErrors and read by OnPaint; it stays _OK until CheckErrors finds a problem.
        /// </summary>
        public EEG9ErrorCode ErrorCode;

        /// <summary>
        /// Docked to fill the panel, so while it is visible it covers everything OnPaint would
        /// draw.
        /// </summary>
        private DataGridView table;

        /// <summary>
        /// Owns the grid's binding and does all restructuring, loading, highlighting and title
        /// formatting for it.
        /// </summary>
        private ValueGridEditor ValuesEditor;

        /// <summary>
        /// Set by Restructure and consumed by the next UpdateValues, so several Restructure calls
        /// in a row cost only one rebuild.
        /// </summary>
        private bool restructureRequired = false;
        /// <summary>
        /// Result of the last rebuild, cleared again when there are no links; it alone decides
        /// whether the grid is shown and enabled.
        /// </summary>
        private bool StructureValid = false;

        /// <summary>
        /// WindowPar is stored before CreateGrid runs; the grid and its editor are created once,
        /// here, and never replaced.
        /// </summary>
        public TableContainerEx(WindowLayoutParameters WindowPar)
        {
            this.WindowPar = WindowPar;
            CreateGrid();
        }

        public AppearanceParametersTables AppearPar
        {
            get;
            private set;
        }

        public void SetAppearanceParams(AppearanceParametersTables AppearPar)
        {
            this.AppearPar = AppearPar;
        }


        public event EventHandler<RowCheckClickedEventArgs> RowCheckClicked;



        private void CreateGrid()
        {
            table = new HotKeySupportDataGridView();

            // The options dialog form is passed to the editor as it stands; the grid itself is
            // created first so the editor can bind to it.
            Form optionsBaseForm = DocumentForm.applicationOptionsDlg;
            ValuesEditor = new ValueGridEditor(table, optionsBaseForm);
            ValuesEditor.CreateBinding();

            // Removed again in DestroyControl; without that, the editor keeps a reference back to
            // this container.
            ValuesEditor.EventGridChanged += new GridChangedEventHandler(OnGridChanged);

            try
            {
                // Both layouts are suspended so docking and adding the grid settle in one pass;
                // the finally block resumes them even if a step throws.
                SuspendLayout();
                table.SuspendLayout();

                // The grid starts hidden and stays so until UpdateValues finds a valid structure
                // with data.
                table.Visible = false;
                table.Dock = DockStyle.Fill;

                ValuesEditor.ResizeControls();

                this.Controls.Add(table);

                table.MultiSelect = false;
                // Cells cannot be edited in place; a row's using state changes only through
                // RowCheckClicked and whoever handles it.
                table.ReadOnly = true;
            }
            finally
            {
                table.ResumeLayout(true);
                ResumeLayout(true);
            }

            // The grid covers the panel, so without this handler a right-click on the table would
            // never reach the panel's OnMouseDown.
            table.MouseDown += OnTableMouseDown;


        }

        /// <summary>
        /// The key manager sees every message first; when it returns true the message is consumed
        /// and default processing is skipped.
        /// </summary>
        protected override void DefWndProc(ref Message m)
        {
            if (Program.KeyManager.ProcessMessageForControl(ref m, this))
            {
                return;
            }
            base.DefWndProc(ref m);
        }


        /// <summary>
        /// Grid subclass that routes its messages through the same key manager, so hot keys still
        /// work while the grid has focus.
        /// </summary>
        class HotKeySupportDataGridView : DataGridView
        {
            protected override void DefWndProc(ref Message m)
            {
                if (Program.KeyManager.ProcessMessageForControl(ref m, this))
                {
                    return;
                }
                base.DefWndProc(ref m);
            }
        }


        public void DestroyControl()
        {
            // A new delegate instance still removes the earlier subscription, because delegates
            // compare equal by target and method.
            ValuesEditor.EventGridChanged -= new GridChangedEventHandler(OnGridChanged);
            ValuesEditor.Destroy();
        }


        /// <summary>
        /// Defers the real work: it only sets the flag for UpdateValues and returns true in every
        /// case.
        /// </summary>
        public bool Restructure()
        {
            restructureRequired = true;

            return true;
        }


        public void UpdateValues()
        {
            // is a call to Restructure() was earlier
            if (restructureRequired)
            {
                // Columns are rebuilt from ColumnMan, and captions are localized only when the
                // rebuild succeeds.
                StructureValid = ValuesEditor.Restructure(ColumnMan);
                if (StructureValid)
                {
                    ValuesEditor.Localize();
                }
                // Cleared even after a failed rebuild, so a failure is not retried until
                // Restructure is called again.
                restructureRequired = false;
            }

            // if the structure was successfully created earlier,
            // we should to check that there are some data

            if (StructureValid)
            {
                // Valid columns with no links still hide the grid; StructureValid then stays false
                // until a later Restructure and UpdateValues succeed.
                if (LinkMan.List == null || LinkMan.List.Count == 0)
                {
                    StructureValid = false;
                }
            }

            // depending on structure validity we enable or disable the grid
            table.Enabled = StructureValid;
            // A hidden grid uncovers the panel, letting OnPaint fill it and draw any error text.
            table.Visible = StructureValid;

            if (!StructureValid)
            {
                return;
            }

            // Highlight flags are copied before every load so appearance changes take effect on
            // the next update; with no AppearPar the editor keeps its earlier flags.
            if (AppearPar != null)
            {
                ValuesEditor.MinEnabled = AppearPar.HighlightMinimum == 1;
                ValuesEditor.MaxEnabled = AppearPar.HighlightMaximum == 1;
                ValuesEditor.AverageEnabled = AppearPar.ShowAverage == 1;
            }
            ValuesEditor.Load(LinkMan, ColumnMan, GridEditor.GridEditMode.All);

            // Runs after Load, because highlights depend on the values just loaded.
            ValuesEditor.UpdateAllHighlights();
        }




        /// <summary>
        /// Any row-header click forces a grid repaint; only clicks in the row-state column also
        /// raise RowCheckClicked.
        /// </summary>
        void OnGridChanged(object sender, GridChangedEventArgs e)
        {
            bool redrawRequired = false;
            if (e.Level == GlobalGridChangeLevel.RowHeaderClicked)
            {
                redrawRequired = true;

                GridEditorColumnType ct = e.ColumnType;
                if (ct == GridEditorColumnType.RowState)
                {
                    if (RowCheckClicked != null)
                    {
                        ValueGridObject gro = ValuesEditor.GetGridEditorObject(e.RowIndex);
                        // Defaults used when the grid row has no editor object: the event then
                        // carries source index -1 and the value false.
                        int sourceIndex = -1;
                        bool isUsing = true;

                        if (gro != null)
                        {
                            sourceIndex = gro.SourceIndex;
                            isUsing = gro.Using;
                        }

                        // The container does not change the row itself; it reports the link's
                        // source index and the inverse of its current Using, leaving the change to
                        // the subscriber.
                        RowCheckClicked.Invoke(this,
                            new RowCheckClickedEventArgs(sourceIndex, !isUsing)
                            );
                    }
                }
            }
            if (redrawRequired)
            {
                ValuesEditor.Grid.Invalidate();
            }
        }


        public void Redraw()
        {
            table.Invalidate();
        }


        // This function builds the table presentation in RTF or in plain text form
        // and returns it.


        public virtual StringBuilder GetTableTextPresentation(
            PublishTarget Target,
            bool MeasureUnitsInColumn,
            bool TableHeaderEnabled,
            ref int Columns,
            ref int AverageIndex // The variable, where the table index of average row is stored
            )
        {
            // Reset first so callers see -1 when no average row is written, including the empty
            // result returned outside table view.
            AverageIndex = -1;

            if (WindowPar.ViewMode != ViewMode.Table)
            {
                return new StringBuilder();
            }

            StringBuilder box = new StringBuilder();


            // One for the name column plus one per column with OptionsEnabled; for example, three
            // columns of which two are enabled give Columns = 3.
            Columns = 1;
            foreach (ProcessingColumnNumeric LocalColumn in ColumnMan.List)
            {
                if ((LocalColumn.EnabledState & ProcessingColumnState.OptionsEnabled) != 0)
                {
                    Columns++;
                }
            }

            int colIndex = 1;


            AppearPar.ShowDescription = 1;

            // The first header cell labels the name column as pair or lead, matching LinkMan's
            // mode.
            if (TableHeaderEnabled)
            {
                if (LinkMan.PairsModeEnabled)
                {
                    box.Append(Strings.ProcessingWindow_Table_Pair);
                }
                else
                {
                    box.Append(Strings.ProcessingWindow_Table_Lead);
                }
                box.Append("\t");


                // Plain clipboard text gets a type-name row and possibly a second description row;
                // every other target gets a single combined header row.
                if (Target == PublishTarget.ClipboardPlain)
                {
                    colIndex = 1;
                    foreach (ProcessingColumnNumeric LocalColumn in ColumnMan.List)
                    {
                        if ((LocalColumn.EnabledState & ProcessingColumnState.OptionsEnabled) != 0)
                        {
                            TitleFlags tf = TitleFlags.TypeNameColumn;

                            box.Append(ValuesEditor.GetColumnTitle(LocalColumn, tf));
                            // colIndex is pre-incremented, so the last column gets no tab: with
                            // Columns = 3, the first enabled column is followed by a tab (2 < 3)
                            // and the second is not (3 < 3 fails).
                            if (++colIndex < Columns || Target == PublishTarget.ClipboardRTF)
                            {
                                box.Append("\t");
                            }
                        }
                    }
                    box.AppendLine("");

                    // The second header row is written only when some enabled band column has a
                    // description, or when units go in the header.
                    bool canPutMinMax = false;
                    // Calculating the situation, when min and max is shown in column headers.
                    // In such case we need to reserve one row for min and max
                    if (AppearPar.ShowDescription == 1)
                    {
                        foreach (ProcessingColumnNumeric LocalColumn in ColumnMan.List)
                        {
                            if ((LocalColumn.EnabledState & ProcessingColumnState.OptionsEnabled) == 0)
                            {
                                continue;
                            }

                            // Only band columns count here; other numeric column kinds are skipped
                            // even when they have a description.
                            ProcessingColumnBand bc = LocalColumn as ProcessingColumnBand;
                            if (bc == null)
                            {
                                continue;
                            }
                            if (!String.IsNullOrEmpty(LocalColumn.Description))
                            {
                                canPutMinMax = true;
                                break;
                            }
                        }
                    }
                    if (canPutMinMax || MeasureUnitsInColumn)
                    {
                        // A blank cell under the name column keeps the description row aligned
                        // with the columns.
                        box.Append(" ");
                        box.Append("\t");
                        colIndex = 1;
                        foreach (ProcessingColumnNumeric LocalColumn in ColumnMan.List)
                        {
                            if ((LocalColumn.EnabledState & ProcessingColumnState.OptionsEnabled) != 0)
                            {
                                if (LocalColumn != null)
                                {
                                    TitleFlags tf = TitleFlags.DescriptionColumn;
                                    if (MeasureUnitsInColumn)
                                    {
                                        tf |= TitleFlags.MeasureUnitsColumn;
                                    }

                                    box.Append(ValuesEditor.GetColumnTitle(LocalColumn, tf));
                                }
                                if (++colIndex < Columns || Target == PublishTarget.ClipboardRTF)
                                {
                                    box.Append("\t");
                                }
                            }
                        }
                        box.AppendLine("");
                    }
                }
                else
                {
                    // Combined header for non-plain targets: columns that are not in expression
                    // mode get a "# " prefix, and every title is followed by a tab, the last one
                    // included.
                    colIndex = 1;
                    foreach (ProcessingColumnNumeric LocalColumn in ColumnMan.List)
                    {
                        if ((LocalColumn.EnabledState & ProcessingColumnState.OptionsEnabled) != 0)
                        {
                            if (!LocalColumn.ExpressionMode)
                            {
                                box.Append("# ");
                            }

                            TitleFlags tf = TitleFlags.TypeNameColumn | TitleFlags.DescriptionColumn | TitleFlags.PlainCaptions;

                            if (MeasureUnitsInColumn)
                            {
                                tf |= TitleFlags.MeasureUnitsColumn;
                            }

                            box.Append(ValuesEditor.GetColumnTitle(LocalColumn, tf));
                            box.Append("\t");
                        }
                    }
                    box.AppendLine("");
                }
            }

            MeasureUnits units = MeasureUnits.Empty;

            bool MinEnabled = false;
            bool MaxEnabled = false;
            bool AverageEnabled = false;
            // The export reads the same appearance flags as the grid; each flag is false when
            // AppearPar is null.
            if (AppearPar != null)
            {
                MinEnabled = AppearPar.HighlightMinimum == 1;
                MaxEnabled = AppearPar.HighlightMaximum == 1;
                AverageEnabled = AppearPar.ShowAverage == 1;
            }
            // Minimum and maximum colouring in RTF happens only when both highlights are on.
            bool MinMaxEnabled = MinEnabled && MaxEnabled;

            // Rows are written in grid order, so the output follows the grid's current row order,
            // not LinkMan's order.
            for (int iCount = 0; iCount < table.Rows.Count; iCount++)
            {
                ValueGridObject gro = ValuesEditor.GetGridEditorObject(iCount);
                if (gro == null)
                {
                    continue;
                }

                bool LinkUsing = gro.IsUsing();
                // Plain text leaves unused rows out entirely; RTF keeps them but draws them in
                // gray.
                if (Target == PublishTarget.ClipboardPlain)
                {
                    if (!LinkUsing)
                    {
                        continue;
                    }
                }

                ProcessingLink link = null;

                // A source index outside LinkMan leaves link null, so the row is treated as a
                // possible average row.
                if (gro.SourceIndex >= 0 && gro.SourceIndex < LinkMan.List.Count)
                {
                    link = LinkMan.List[gro.SourceIndex];
                }



                bool LinkIsAverage = false;
                // A row without a link is written only if it is the average row; AverageIndex
                // receives its grid row index, and if several qualify the last one wins.
                if (link == null)
                {
                    // Ny chance that we are dealing with average row.
                    // If it is not a case - we need to skip to the next row.
                    if (!gro.IsAverage)
                    {
                        continue;
                    }

                    LinkIsAverage = true;
                    AverageIndex = iCount;
                }




                if (!LinkIsAverage)
                {

                    // If we are dealing with RTF and the row is disabled,
                    // we need to paint it gray    
                    if (Target == PublishTarget.ClipboardRTF)
                    {
                        // An RTF \cf colour stays in force until the next \cf, so this gray
                        // carries from the name into the row's value cells.
                        if (!LinkUsing)
                        {
                            box.AppendFormat("\\cf{0} ",
                                Ralvidor.CommonData.RtfExport.RTFFile.GetColorIndex(Color.Gray.R, Color.Gray.G, Color.Gray.B)
                                );


                        }
                    }
                    box.Append(link.Name);
                }
                else
                {
                    box.Append(Strings.ProcessingWindow_Table_Average);
                }
                box.Append("\t");


                
                colIndex = 1;
                foreach (ProcessingColumnNumeric LocalColumn in ColumnMan.List)
                {
                    if ((LocalColumn.EnabledState & ProcessingColumnState.OptionsEnabled) != 0)
                    {

                        double Value = 0.0;
                        int ValueState = 0;

                        if (!LinkIsAverage)
                        {
                            // Values come from the column's data at the link's own Index, not at
                            // the grid row index.
                            Value = LocalColumn.Data[link.Index].Value;
                            ValueState = LocalColumn.Data[link.Index].State;
                        }
                        else
                        {
                            if (Target == PublishTarget.ClipboardRTF)
                            {
                                Value = LocalColumn.LocalColumnEnabledAverage;
                            }
                            else
                            {
                                Value = LocalColumn.LocalColumnEnabledAverage;
                            }
                            // The average cell is written only when the column reports a valid
                            // average; otherwise the cell stays empty.
                            ValueState = LocalColumn.LocalColumnAverage_Valid ? 1 : 0;
                        }



                        units = WindowPar.VerticalUnits;
                        MeasureUnits UsedUnits = units;

                        // A column's own unit overrides the window's vertical unit.
                        if (LocalColumn.Units != MeasureUnits.Empty)
                        {
                            UsedUnits = LocalColumn.Units;
                        }

                        // When units are shown in the header, values are written without units,
                        // except gradus values, which keep theirs.
                        if (MeasureUnitsInColumn && UsedUnits != MeasureUnits.Gradus)
                        {
                            UsedUnits = MeasureUnits.Empty;
                        }
						
                        // A zero state means no value, so the cell stays empty but keeps its tab
                        // separator.
                        if (ValueState != 0)
                        {
                            if (Target == PublishTarget.ClipboardRTF)
                            {
                                bool notAColorized = false;
                                if (!LinkIsAverage)
                                {
                                    if (LinkUsing == true && MinMaxEnabled == true)
                                    {
                                        // If Min == Max, nothing is highlighted.
                                        bool isMin_MaxDifferent = !(CommonProc.AlmostEqual(LocalColumn.LocalColumnEnabled_Min, LocalColumn.LocalColumnEnabled_Max, 0.0001));
                                        if (isMin_MaxDifferent && !Double.IsNaN(Value))
                                        {
                                            // Values matching the minimum get blue and values
                                            // matching the maximum get red, both within the same
                                            // 0.0001 tolerance.
                                            if (CommonProc.AlmostEqual(Value, LocalColumn.LocalColumnEnabled_Min, 0.0001))
                                            {
                                                box.AppendFormat("\\cf{0} ", Ralvidor.CommonData.RtfExport.RTFFile.GetColorIndex(System.Drawing.Color.Blue));
                                                notAColorized = true;
                                            }
                                            if (CommonProc.AlmostEqual(Value, LocalColumn.LocalColumnEnabled_Max, 0.0001))
                                            {
                                                box.AppendFormat("\\cf{0} ", Ralvidor.CommonData.RtfExport.RTFFile.GetColorIndex(System.Drawing.Color.Red));
                                                notAColorized = true;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // Reached when the row is unused or min/max highlighting
                                        // is off; only unused rows are coloured here, in gray.
                                        if (!LinkUsing)
                                        {
                                            box.AppendFormat("\\cf{0} ",
                                                Ralvidor.CommonData.RtfExport.RTFFile.GetColorIndex(Color.Gray.R, Color.Gray.G, Color.Gray.B)
                                                );
                                            notAColorized = true;
                                        }
                                    }


                                }
                                // \cf0 returns to the default colour, so a colour set for an
                                // earlier cell or the row name does not carry into this one.
                                if (!notAColorized)
                                {
                                    box.Append("\\cf0 ");
                                }

                            }

										
                            // Formats the value in the chosen unit; a unit left empty above
                            // produces a number without a unit.
                            box.Append(UnitFactorConvert.ShowValue(Value, UsedUnits, -1, true, UnitFormatMode.DynamicFormat | UnitFormatMode.UseEng3for1));

                        }
                        else
                        {
                            box.Append("");
                        }
                        if (++colIndex < Columns || Target == PublishTarget.ClipboardRTF)
                        {
                            box.Append("\t");
                        }
                    }
                }
                // Each row ends with a line break, the average row included.
                box.AppendLine("");
            }

            return box;
        }




        /// <summary>
        /// Sets ErrorCode from the window's processing type and the link and column managers;
        /// ZeroLinkCount is only read, and the result is true in every case.
        /// </summary>
        public override bool CheckErrors(ref bool ZeroLinkCount)
        {
            ErrorCode = EEG9ErrorCode._OK;

            // Pair-related checks apply to these four types, but PairwiseCoherence is left out of
            // the band check below.
            if (WindowPar.ProcType == ProcessingType.PostFilter
                || WindowPar.ProcType == ProcessingType.Window
                || WindowPar.ProcType == ProcessingType.Prospect
                || WindowPar.ProcType == ProcessingType.PairwiseCoherence
                )
            {
                if (LinkMan.PairsModeEnabled)
                {
                    if (ZeroLinkCount)
                    {
                        // With pairs mode on and no links, no pairs at all means no channels;
                        // otherwise the existing pairs are simply not selected.
                        if (LinkMan.PairsCount == 0)
                        {
                            ErrorCode = EEG9ErrorCode.FilterCreationProcessingWindow_NoChan;
                        }
                        else
                        {
                            ErrorCode = EEG9ErrorCode.FilterCreationProcessingWindow_NoPairs;
                        }
                    }
                }
                // The band check runs only when the pair check raised no error, so at most one
                // code is reported.
                if (ErrorCode == EEG9ErrorCode._OK)
                {
                    if (WindowPar.ProcType == ProcessingType.PostFilter
                        || WindowPar.ProcType == ProcessingType.Window
                        || WindowPar.ProcType == ProcessingType.Prospect
                        )
                    {
                        if (ColumnMan.BandsEnabledCount == 0)
                        {
                            ErrorCode = EEG9ErrorCode.FilterCreationProcessingWindow_NoFreq;
                        }
                    }
                }
            }
            else if (WindowPar.ProcType == ProcessingType.Artifacts)
            {
                // A null measure list leaves ErrorCode at _OK; only an empty list is an error.
                if (WindowPar.MeasureIDList != null && WindowPar.MeasureIDList.Count == 0)
                {
                    ErrorCode = EEG9ErrorCode.FilterCreationProcessingWindow_NoArtefacts;
                }
            }






            return true;
        }




        /// <summary>
        /// The panel's back is painted where its grid does not cover it (the grid hidden: an error,
        /// or no column to show, as the measure window's with no measure shown), the error text
        /// only when ErrorCode is not OK. Since background painting is turned off, nothing else
        /// fills the panel behind it.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            if (ErrorCode != EEG9ErrorCode._OK || !table.Visible)
            {
                using (SolidBrush BackBrush = new SolidBrush(this.BackColor))
                {
                    e.Graphics.FillRectangle(BackBrush, e.ClipRectangle);
                    // With no error this only clears the uncovered panel, as when the grid is
                    // hidden for lack of columns or data.
                    if (ErrorCode == EEG9ErrorCode._OK)
                        return;

                    StringBuilder box = new StringBuilder();
                    box.Append(Strings.ErrorMsg_Proc_Absent_Table_Title);
                    box.Append(" ");
                    string ErrMsg = ErrorManager.GetErrorText(ErrorCode);
                    box.Append(ErrMsg);

                    RenderErrorMessage(e.Graphics, box.ToString());
                }
            }
        }

        /// <summary>
        /// Left empty so the base class does not fill the panel; OnPaint fills it itself whenever
        /// the grid is hidden or an error is set.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs e)
        {
        }

        /// <summary>
        /// Right-clicks on the uncovered panel raise the same context-menu event as right-clicks on
        /// the grid.
        /// </summary>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                FireContextMenu();
            }
        }

        protected void OnTableMouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                FireContextMenu();
            }
        }




        public event ParametricEventHandler EventContextMenu;

        /// <summary>
        /// Raised with parameter 0 from both right-click paths; nothing happens when no handler is
        /// attached.
        /// </summary>
        public void FireContextMenu()
        {
            if (EventContextMenu != null)
            {
                EventContextMenu(this, new ParametricEventArgs(0));
            }
        }
    }
}
