using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraGrid;
using TaldaNor.Configuration;
using TaldaNor.FileSystemData.BusinessObjects;
using TaldaNor.Win;
using Xunit;

namespace Program.Tests.RecordsWin
{
    [Collection("Records")]
    public class DatabasePropertiesTests
    {
        static IEnumerable<Control> All(Control c) { return c.Controls.Cast<Control>().SelectMany(x => new[] { x }.Concat(All(x))); }

        [Fact]
        public void DatabasePropertiesShowTheDatabaseFacts()
        {
            using (RecordsProgram program = new RecordsProgram())
            {
                StartTests.FirstStart(program, main => { });
                Dictionary<string, string> facts = null;
                program.OnWindow<DatabasePropertiesDialog>(d =>
                {
                    Timer wait = new Timer { Interval = 50 };
                    int ticks = 0;
                    wait.Tick += (s, e) =>
                    {
                        // The dialog's layout may still be placing its controls when the handler runs
                        // (a load that never fills the grid closes it after 20 s, its facts unread).
                        GridControl grid = All(d).OfType<GridControl>().SingleOrDefault();
                        if ((grid == null || grid.DataSource == null) && ++ticks < 400) return;
                        wait.Dispose();
                        if (grid != null && grid.DataSource != null)
                            facts = grid.Rows.Cast<DataGridViewRow>().ToDictionary(r => (string)r.Cells[0].Value, r => r.Cells[1].Value.ToString());
                        d.Close();
                    };
                    wait.Start();
                });
                using (DatabasesManagmentDialog databases = new DatabasesManagmentDialog(program.Application))
                    databases.ShowProperties();
                if (program.Failure != null) throw new System.Exception("The properties dialog's handler failed", program.Failure);
                Assert.NotNull(facts);
                Assert.Equal(program.DatabaseFile, facts["DatabaseFile"]);
                Assert.Equal("1", facts["PatientsCount"]);
                Assert.Equal("0", facts["ExaminationsCount"]);
                Assert.Equal("City Clinic", facts["Organization"]);
            }
        }

        /// <summary>A database keeps its files beside its file: two added in the dialog by their names keep them apart.</summary>
        [Fact]
        public void DatabasesAddedInTheDialogKeepTheirFilesApart()
        {
            using (RecordsProgram program = new RecordsProgram())
            using (DatabasesManagmentDialog dialog = new DatabasesManagmentDialog(null))
            {
                dialog.Show();
                TextBox name = All(dialog).OfType<TextBox>().Single(t => t.Text == "TaldaNor");
                Button add = All(dialog).OfType<Button>().Single(b => b.Text == "Add");
                name.Text = "Clinic2";
                add.PerformClick();
                name.Text = "TaldaNor";
                add.PerformClick();
                List<string> files = Config.Data.DatabasesList.Databases.Select(d => FileSystemStoreConfig.GetFileData(d.FileName)).ToList();
                Assert.Equal(2, files.Distinct().Count());
            }
        }
    }
}
