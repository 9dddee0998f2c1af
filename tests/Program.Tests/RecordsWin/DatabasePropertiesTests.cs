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

        /// <summary>Adds in the dialog, shown, by its Add button each name with the file offered (or, after a '|', the file given under the databases' folder, or none).</summary>
        static void Add(DatabasesManagmentDialog dialog, params string[] entries)
        {
            dialog.Show();
            TextBox name = All(dialog).OfType<TextBox>().Single(t => t.Text == "TaldaNor");
            TextBox file = All(dialog).OfType<TextBox>().Single(t => t != name);
            string databases = System.IO.Path.GetDirectoryName(System.IO.Path.GetDirectoryName(file.Text));
            foreach (string[] entry in entries.Select(e => e.Split('|')))
            {
                name.Text = entry[0];
                if (entry.Length > 1) file.Text = entry[1] == "" ? "" : System.IO.Path.Combine(databases, entry[1]);
                All(dialog).OfType<Button>().Single(b => b.Text == "Add").PerformClick();
            }
        }

        /// <summary>A database keeps its files beside its file: two added in the dialog by their names keep them apart.</summary>
        [Fact]
        public void DatabasesAddedInTheDialogKeepTheirFilesApart()
        {
            using (RecordsProgram program = new RecordsProgram())
            using (DatabasesManagmentDialog dialog = new DatabasesManagmentDialog(null))
            {
                Add(dialog, "Clinic2", "TaldaNor");
                List<string> files = Config.Data.DatabasesList.Databases.Select(d => FileSystemStoreConfig.GetFileData(d.FileName)).ToList();
                Assert.Equal(2, files.Distinct().Count());
            }
        }

        /// <summary>The dialog refuses a blank name, a listed name and a file in a listed database's folder, each with a message.</summary>
        [Fact]
        public void DatabasesDialogRefusesABlankOrListedNameAndAnotherDatabasesFolder()
        {
            using (RecordsProgram program = new RecordsProgram())
            using (DatabasesManagmentDialog dialog = new DatabasesManagmentDialog(null))
            {
                Add(dialog, "Clinic2", "Clinic2", " ", "Clinic4|Clinic2/Clinic4.mdb");
                Assert.Equal(new[] { "Clinic2" }, Config.Data.DatabasesList.Databases.Select(d => d.Name));
                Assert.Equal(3, program.Messages.Count);
            }
        }

        /// <summary>An emptied file box is refused with a message; a name with a space after it is listed once, as checked.</summary>
        [Fact]
        public void DatabasesDialogRefusesAnEmptyFileAndListsANameOnce()
        {
            using (RecordsProgram program = new RecordsProgram())
            using (DatabasesManagmentDialog dialog = new DatabasesManagmentDialog(null))
            {
                Add(dialog, "Clinic5|", "Clinic5 ", "Clinic5");
                Assert.Equal(new[] { "Clinic5" }, Config.Data.DatabasesList.Databases.Select(d => d.Name));
                Assert.Equal(2, program.Messages.Count);
            }
        }

        /// <summary>Properties of the active database › change location, to the folder given, OK (a refused folder keeps the dialog, which is then cancelled, unless it is taken).</summary>
        static void ChangeLocation(RecordsProgram program, string folder, bool taken = false)
        {
            program.OnWindow<DatabasePropertiesDialog>(d =>
            {
                Timer wait = new Timer { Interval = 50 };
                int ticks = 0;
                wait.Tick += (s, e) =>
                {
                    Control move = All(d).Single(c => c.Name == "ChangeLocationButton");
                    if (!move.Enabled && ++ticks < 400) return;
                    wait.Dispose();
                    ((Button)move).PerformClick();
                    d.Close();
                };
                wait.Start();
            });
            program.OnWindow<ChangeDbLocationDialog>(c =>
            {
                c.NewPath = folder;
                All(c).OfType<Button>().Single().PerformClick();
                if (!taken) c.BeginInvoke((System.Action)(() => c.DialogResult = DialogResult.Cancel));
            });
            using (DatabasesManagmentDialog databases = new DatabasesManagmentDialog(program.Application))
                databases.ShowProperties();
        }

        /// <summary>The change of location refuses, with a message (its dialog kept open, nothing moved), the folder of another listed database.</summary>
        [Fact]
        public void ChangeOfLocationRefusesAnotherDatabasesFolder()
        {
            using (RecordsProgram program = new RecordsProgram())
            {
                StartTests.FirstStart(program, main => { });
                string other = System.IO.Path.Combine(program.Folder, "Databases", "Clinic2");
                System.IO.Directory.CreateDirectory(other);
                Config.Data.DatabasesList.Databases.Add(new DatabasesListItem { Name = "Clinic2", FileName = System.IO.Path.Combine(other, "Clinic2.mdb") });
                ChangeLocation(program, other);
                Assert.StartsWith("The folder", program.Messages.Last());
                Assert.Empty(System.IO.Directory.GetFiles(other));
            }
        }

        /// <summary>The change of location refuses an emptied folder box with a message (its dialog kept open, the database where it was).</summary>
        [Fact]
        public void ChangeOfLocationRefusesABlankFolder()
        {
            using (RecordsProgram program = new RecordsProgram())
            {
                StartTests.FirstStart(program, main => { });
                ChangeLocation(program, "");
                Assert.Equal("Enter the database's folder.", program.Messages.Last());
                Assert.Equal(program.DatabaseFile, Config.Data.DatabasesList.Databases.Single().FileName);
            }
        }

        /// <summary>A move that fails (the new folder's FileData already holds a file of the name; the program tells the error) leaves the files that folder held.</summary>
        [Fact]
        public void AFailedMoveKeepsTheFilesTheNewFolderHeld()
        {
            using (RecordsProgram program = new RecordsProgram())
            {
                StartTests.FirstStart(program, main => { });
                string data = FileSystemStoreConfig.GetFileData(Config.Data.DatabasesList.Databases.Single().FileName);
                string target = System.IO.Path.Combine(program.Folder, "Moved"), held = System.IO.Path.Combine(target, "FileData");
                System.IO.Directory.CreateDirectory(data);
                System.IO.Directory.CreateDirectory(held);
                System.IO.File.WriteAllText(System.IO.Path.Combine(data, "a.txt"), "moved");
                System.IO.File.WriteAllText(System.IO.Path.Combine(held, "a.txt"), "held");
                Assert.Throws<DevExpress.ExpressApp.UserFriendlyException>(() => ChangeLocation(program, target, true));
                Assert.True(System.IO.File.Exists(System.IO.Path.Combine(held, "a.txt")));
            }
        }

        /// <summary>The progress window takes the copy's text (its model mask) from another thread (the copy's timer) on its own thread.</summary>
        [Fact]
        public void ProgressWindowSetsItsDescriptionOnItsOwnThread()
        {
            using (TaldaNor.Module.Win.Editors.ProgressForm progress = new TaldaNor.Module.Win.Editors.ProgressForm())
            {
                progress.Show();
                System.Threading.Thread setOn = null;
                foreach (Control c in All(progress)) c.TextChanged += (s, e) => setOn = System.Threading.Thread.CurrentThread;
                System.Threading.Tasks.Task set = System.Threading.Tasks.Task.Run(() => progress.Description =
                    string.Format(DevExpress.ExpressApp.Utils.CaptionHelper.GetLocalizedText("DatabaseTransferController", "TotalCopiedMask_0_1"), "1 MB", "2 MB"));
                while (!set.IsCompleted) Application.DoEvents();
                set.Wait();
                Assert.Equal("Copied 1 MB of 2 MB", progress.Description);
                Assert.Same(System.Threading.Thread.CurrentThread, setOn);
            }
        }
    }
}
