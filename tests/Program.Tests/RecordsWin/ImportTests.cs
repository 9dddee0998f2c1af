/*
 * Drives the records program's import wizard from start to finish through its real windows. Each
 * test writes a recording to disk and starts a fresh RecordsProgram. It queues window handlers
 * with OnWindow and then executes an import action. The handlers fill in the file or folder dialog
 * and click through the wizard while the action runs its modal windows. After
 * StartTests.FirstStart returns, a new object space reads the database, and the stored
 * examination's patient and file bytes are compared with what was written. WinEegFile builds a
 * header by hand; the folder test writes its file with the GARLARADocument library and needs the
 * studio program from WorkspaceTests.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using DevExpress.XtraEditors;
using DevExpress.XtraWizard;
using Program.Tests.Plugins;
using Ralvidor.CommonData;
using Ralvidor.ObsaNor;
using TaldaNor.Module.DC;
using TaldaNor.Module.Win.Controllers.Import;
using TaldaNor.Module.Win.Controllers;
using TaldaNor.Module.Win.Editors;
using Xunit;

namespace Program.Tests.RecordsWin
{
    /// <summary>The import of examination files through the import wizard.</summary>
    [Collection("Records")]
    public class ImportTests
    {
        /// <summary>A WinEEG recording whose header names its patient.</summary>
        static string WinEegFile(string dir, string name)
        {
            // Every text field of the header is encoded as Windows-1251, so Cyrillic names take
            // one byte per character: "Сидоров Пётр" is 12 characters and 12 bytes.
            Encoding cp1251 = Encoding.GetEncoding(1251);
            MemoryStream header = new MemoryStream();
            // The header starts with a 132-byte block that is zero except for three numbers
            // written at offsets 0, 20 and 62.
            byte[] start = new byte[132];
            BitConverter.GetBytes((short)772).CopyTo(start, 0);
            BitConverter.GetBytes(200).CopyTo(start, 20);
            BitConverter.GetBytes((short)0x100).CopyTo(start, 62);
            header.Write(start, 0, start.Length);
            // A further 72 zero bytes come before the text fields, so the first field begins at
            // byte 204.
            header.Write(new byte[72], 0, 72);
            // Each tuple is a text and the fixed width of its field. The name passed in is the
            // fifth field: 204 + 12 + 52 + 12 + 10 puts it at byte 290. The widths add up to 310,
            // so the file is 514 bytes long.
            foreach (Tuple<string, int> f in new[] { Tuple.Create("x", 12), Tuple.Create("Фон", 52), Tuple.Create("02.01.25", 12), Tuple.Create("13:14", 10),
                Tuple.Create(name, 52), Tuple.Create("05.03.90", 12), Tuple.Create("М", 2), Tuple.Create("Тверь", 52),
                Tuple.Create("P-17", 32), Tuple.Create("Норма", 52), Tuple.Create("H-9", 22) })
            {
                // The field starts as zeros and the text is copied to its front, so shorter text
                // is padded with zero bytes; text longer than the width makes CopyTo throw.
                byte[] bytes = new byte[f.Item2];
                cp1251.GetBytes(f.Item1).CopyTo(bytes, 0);
                header.Write(bytes, 0, bytes.Length);
            }
            string file = Path.Combine(dir, "exam1.eeg");
            File.WriteAllBytes(file, header.ToArray());
            return file;
        }

        /// <summary>
        /// Pumps the message loop while it waits, so work the wizard posts to this thread can run.
        /// It gives up after 1200 rounds of 50 ms, about a minute, without reporting, and the
        /// assertions that follow decide the outcome.
        /// </summary>
        static void WaitFor(Func<bool> done)
        {
            for (int i = 0; i < 1200 && !done(); i++)
            {
                System.Threading.Thread.Sleep(50);
                Application.DoEvents();
            }
        }

        /// <summary>
        /// Files chosen in the import's file dialog go through the wizard (its automatic mode): each
        /// becomes an examination of a new patient named by the file's header, with the file copied in.
        /// </summary>
        [Fact]
        public void ImportedFileBecomesAnExaminationOfANewPatient()
        {
            using (RecordsProgram program = new RecordsProgram())
            {
                // The recording is written into the program's own temporary folder, which Dispose
                // deletes.
                string file = WinEegFile(program.Folder, "Сидоров Пётр");
                Directory.CreateDirectory(Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory));
                List<object> patients = null;
                string report = null;
                StartTests.FirstStart(program, main =>
                {
                    // Handlers match by type, and the first matching handler in the list takes a
                    // window. This Form handler would also match the wizard, so it depends on the
                    // file dialog opening first and using up this handler.
                    program.OnWindow<Form>(dialog =>
                    {
                        // The file dialog's only editable combo box is taken as its file-name box;
                        // the full path is typed there, so no folder navigation is needed.
                        dialog.Controls.OfType<ComboBox>().First(c => c.DropDownStyle == ComboBoxStyle.DropDown).Text = file;
                        dialog.Controls.OfType<Button>().First(b => b.Text == "Open").PerformClick();
                    });
                    program.OnWindow<ImportWizardForm>(f =>
                    {
                        WizardControl wizard = f.Controls.OfType<WizardControl>().Single();
                        // In automatic mode one Next starts the import, which runs in the
                        // background until the wizard reaches its completion page.
                        wizard.OnNextClick();
                        WaitFor(() => wizard.SelectedPage is CompletionWizardPage);
                        // Every control named ImportResultMemoEdit, searched recursively, gives
                        // its text; the texts are joined so the assertion can look for "Success"
                        // in any of them.
                        report = string.Join(Environment.NewLine, f.Controls.Find("ImportResultMemoEdit", true).Select(c => c.Text));
                        // Next on the completion page finishes the wizard and lets the import
                        // action's modal loop return.
                        wizard.OnNextClick();
                    });
                    // The import action offers several sources as items; this item opens the file
                    // dialog that the first handler answers.
                    SingleChoiceAction import = (SingleChoiceAction)main.Frame.GetController<ImportController>().Actions[ImportController.ImportExaminationActionId];
                    import.DoExecute(import.Items.First(i => i.Id == "ImportExaminationFilesId"));
                    // Read inside the callback, while the main window and its patients workspace
                    // are still open.
                    patients = StartTests.Listed(main, "wsPatients");
                });
                // The header's name field splits into last name, then first name.
                Assert.Contains(patients.Cast<IPatient>(), p => p.LastName == "Сидоров" && p.FirstName == "Пётр");
                using (IObjectSpace os = program.Application.CreateObjectSpace())
                {
                    // Single requires the import to have made exactly one examination in the fresh
                    // database.
                    IExamination examination = os.GetObjects<IExamination>().Single();
                    Assert.Equal("Сидоров", examination.Patient.LastName);
                    // Byte-for-byte equality shows that the examination's file is a full copy of
                    // the recording.
                    Assert.Equal(File.ReadAllBytes(file), File.ReadAllBytes(examination.ExaminationFile.RealFileName));
                }
                Assert.Contains("Success", report);
            }
        }

        /// <summary>
        /// A folder's .garlara files (its subfolders' too), imported one by one (the wizard's manual
        /// mode): EEG Studio's components beside its program tell the file and read its patient, who
        /// becomes a new patient with the recording as an examination.
        /// </summary>
        [Fact]
        public void GarlaraFileOfAFolderImportedByHandBecomesAnExamination()
        {
            // A new GUID in "N" form (32 hex digits) gives each run its own folder on the desktop.
            string folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory), "garlara-" + Guid.NewGuid().ToString("N"));
            // The file sits one subfolder below the chosen folder, so it is found only if
            // subfolders are searched.
            string file = Path.Combine(folder, "2025", "rec.garlara");
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            GARLARADocument document = new GARLARADocument();
            document.CreateDocument(file);
            PatientInformation patient = new PatientInformation();
            // The three-part name is later expected as last, first and middle name.
            patient.SetValue(PatInfoID.Name, "Кузнецова Анна Ивановна");
            // Written as day.month.year: the assertion below expects 7 April 1985.
            patient.SetValue(PatInfoID.BirthDate, "07.04.1985");
            patient.SetValue(PatInfoID.Sex, "Ж");
            document.SetPatientInformation(patient);
            document.AddDefaultSession();
            document.SaveDocument();
            document.CloseDocument();
            using (PluginRun run = WorkspaceTests.StudioProgram())
            using (RecordsProgram program = new RecordsProgram())
            {
                // Places the library beside the studio program from WorkspaceTests, where the
                // components that read the .garlara file look for it; File.Copy throws if the file
                // is already there.
                File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Ralvidor.SharedImpl.dll"), Path.Combine(run.Dir, "Ralvidor.SharedImpl.dll"));
                string report = null;
                StartTests.FirstStart(program, main =>
                {
                    program.OnWindow<Form>(dialog =>
                    {
                        TreeView tree = dialog.Controls.OfType<TreeView>().Single();
                        // SelectedPath is looked up on the tree's runtime type by reflection,
                        // because TreeView itself has no such property.
                        tree.GetType().GetProperty("SelectedPath").SetValue(tree, folder);
                        dialog.Controls.OfType<Button>().First(b => b.Text == "OK").PerformClick();
                    });
                    program.OnWindow<ImportWizardForm>(f =>
                    {
                        WizardControl wizard = f.Controls.OfType<WizardControl>().Single();
                        ((RadioGroup)f.Controls.Find("ExaminationAddingRadioGroup", true).Single()).EditValue = FilesProcessingMode.Manual;
                        // Manual mode moves through three Next clicks before the import runs,
                        // instead of the single click of automatic mode.
                        wizard.OnNextClick();
                        wizard.OnNextClick();
                        wizard.OnNextClick();
                        WaitFor(() => wizard.SelectedPage is CompletionWizardPage);
                        report = string.Join(Environment.NewLine, f.Controls.Find("ImportResultMemoEdit", true).Select(c => c.Text));
                        wizard.OnNextClick();
                    });
                    SingleChoiceAction import = (SingleChoiceAction)main.Frame.GetController<ImportController>().Actions[ImportController.ImportExaminationActionId];
                    import.DoExecute(import.Items.First(i => i.Id == "ImportExaminationFromFolderId"));
                });
                Assert.Contains("Success", report);
                using (IObjectSpace os = program.Application.CreateObjectSpace())
                {
                    IExamination examination = os.GetObjects<IExamination>().Single();
                    // Compared as one array, so a wrong order of name parts fails just as a wrong
                    // part does.
                    Assert.Equal(new[] { "Кузнецова", "Анна", "Ивановна" }, new[] { examination.Patient.LastName, examination.Patient.FirstName, examination.Patient.MiddleName });
                    Assert.Equal(new DateTime(1985, 4, 7), examination.Patient.Birthday);
                    Assert.Equal(File.ReadAllBytes(file), File.ReadAllBytes(examination.ExaminationFile.RealFileName));
                }
            }
            // The desktop folder lies outside the program's temporary folder, so it is deleted
            // here.
            Directory.Delete(folder, true);
        }
    }
}
