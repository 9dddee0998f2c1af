/*
 * Presents an already read table in a read-only grid. Clicking Import turns its rows into patients
 * before the button's OK result closes the dialog, while Esc or Cancel closes it with nothing
 * written.
 */
using System;
using System.Data;
using System.Windows.Forms;
using DevExpress.ExpressApp;

namespace TaldaNor.Module.Controllers
{
    /// <summary>
    /// Shows the rows read from a patients workbook; Import creates a patient of each row that is
    /// not blank and saves them, Cancel closes without saving.
    /// </summary>
    public class ImportPatientsForm : Form
    {
        private readonly XafApplication application;
        private readonly DataTable table;

        public ImportPatientsForm(XafApplication application, DataTable table)
        {
            this.application = application;
            this.table = table;
            Text = application.ApplicationName;
            // With AllowUserToAddRows off, the grid shows no blank new row at the end.
            DataGridView grid = new DataGridView { Dock = DockStyle.Fill, DataSource = table, ReadOnly = true, AllowUserToAddRows = false };
            Button importButton = new Button { Text = "Import", DialogResult = DialogResult.OK };
            Button cancelButton = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
            FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 36, FlowDirection = FlowDirection.RightToLeft };
            buttons.Controls.AddRange(new Control[] { cancelButton, importButton });
            Controls.Add(grid);
            Controls.Add(buttons);
            AcceptButton = importButton;
            CancelButton = cancelButton;
            // The count that ImportPatients returns is dropped here. The Import button's OK result
            // closes the form after this handler.
            importButton.Click += (o, a) => ImportPatients();
        }

        /// <summary>The number of patients created.</summary>
        public int ImportPatients()
        {
            int count = 0;
            // All rows go into one object space and are saved by a single CommitChanges. Blank
            // rows give null and are not counted, so 5 rows with 2 blank return 3.
            using (IObjectSpace objectSpace = application.CreateObjectSpace())
            {
                foreach (DataRow row in table.Rows)
                {
                    if (PatientImportHelper.CreatePatientFromDataRow(objectSpace, row) != null)
                        count++;
                }
                objectSpace.CommitChanges();
            }
            return count;
        }
    }
}
