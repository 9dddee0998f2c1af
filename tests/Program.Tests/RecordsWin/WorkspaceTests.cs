/*
 * Exercises the main window's workspace: the patients and examinations lists on its dashboard,
 * their toolbar actions, examination and patient windows, plug-in programs and the ambulatory
 * recordings manager. Each test does its work inside StartTests.FirstStart's main-window callback.
 * It reaches a list's frame through Item, finds toolbar items with ToolbarItem, and registers
 * OnWindow handlers before the action that opens each window. Plug-in tests wrap the run in a
 * PluginRun that holds a program folder and registry values; NewExamination starts an examination
 * and WhileBusy waits for its program to end. Choices and Choose read and set look-up properties
 * through their type converters, and StartTests uses them too.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Threading;
using Microsoft.Win32;
using DevExpress.Data.Filtering;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.DC;
using DevExpress.ExpressApp.Editors;
using DevExpress.ExpressApp.Win.Templates;
using DevExpress.ExpressApp.SystemModule;
using TaldaNor.FileSystemData.BusinessObjects;
using TaldaNor.Module.BusinessObjects;
using TaldaNor.Module.Controllers;
using TaldaNor.Module.DC;
using TaldaNor.Module.Win.Controllers;
using TaldaNor.Module.Win.Editors;
using TaldaNor.Module.Win.Templates;
using Nostrum.XDynamicModule;
using Program.Tests.Plugins;
using Xunit;

namespace Program.Tests.RecordsWin
{
    /// <summary>The jobs of the main window's workspace: its patients and examinations lists and their actions.</summary>
    [Collection("Records")]
    public class WorkspaceTests
    {
        /// <summary>
        /// Returns the nested frame of a dashboard item, which gives access to that list's view and
        /// controllers. The main window's view must be a DashboardView.
        /// </summary>
        internal static Frame Item(MainFormTemplate main, string itemId)
        {
            return ((DashboardViewItem)((DashboardView)main.Frame.View).FindItem(itemId)).Frame;
        }

        /// <summary>The toolbar item of an action in a window or its nested frames, as the user finds it.</summary>
        internal static ToolStripItem ToolbarItem(Control window, ActionBase action)
        {
            // Searches depth first with an explicit stack, beginning at the window itself;
            // children are pushed in order, so the last child is searched first.
            Stack<Control> open = new Stack<Control>(new[] { window });
            while (open.Count > 0)
            {
                Control control = open.Pop();
                // Only ToolStrip controls are checked, and only their direct items. A match is an
                // item whose Tag is the action object itself.
                ToolStripItem item = control is ToolStrip ? ((ToolStrip)control).Items.Cast<ToolStripItem>().FirstOrDefault(i => i.Tag == action) : null;
                if (item != null) return item;
                foreach (Control child in control.Controls) open.Push(child);
            }
            // Reached only when no ToolStrip in the whole control tree carries the action.
            throw new InvalidOperationException("No toolbar item of " + action.Id);
        }

        /// <summary>The objects a list view's grid shows, in its order.</summary>
        internal static List<object> Shown(DevExpress.ExpressApp.View list)
        {
            // GetOrderedObjects gives the grid's rows as currently sorted and filtered, so the
            // find-panel test sees the effect of its text in the count.
            return ((DevExpress.ExpressApp.Win.Editors.GridListEditor)((DevExpress.ExpressApp.ListView)list).Editor).GetOrderedObjects().Cast<object>().ToList();
        }

        [Fact]
        public void NewPatientIsSavedAndListedInTheWorkspace()
        {
            using (RecordsProgram program = new RecordsProgram())
            {
                List<object> patients = null;
                StartTests.FirstStart(program, main =>
                {
                    // The new patient's window handler is registered before the New patient action
                    // below opens it; it fills in both names and saves and closes.
                    program.OnWindow<DetailViewFormTemplate>(f =>
                    {
                        IPatient patient = (IPatient)f.Frame.View.CurrentObject;
                        patient.LastName = "Petrov";
                        patient.FirstName = "Ivan";
                        f.Frame.GetController<DetailViewController>().SaveAndCloseAction.DoExecute();
                    });
                    ((SimpleAction)Item(main, "wsPatients").GetController<PatientViewController>().Actions[PatientViewController.ActionNewPatientId]).DoExecute();
                    patients = StartTests.Listed(main, "wsPatients");
                });
                // Two patients: the sample one from the first start plus the one just saved.
                Assert.Equal(2, patients.Count);
                Assert.Contains(patients.Cast<IPatient>(), p => p.LastName == "Petrov" && p.FirstName == "Ivan");
            }
        }

        /// <summary>A new patient's window closed untouched goes without asking to save; once edited it asks.</summary>
        [Fact]
        public void ClosingANewPatientsWindowAsksToSaveOnlyOnceItIsEdited()
        {
            using (RecordsProgram program = new RecordsProgram())
            {
                List<object> patients = null;
                StartTests.FirstStart(program, main =>
                {
                    SimpleAction newPatient = (SimpleAction)Item(main, "wsPatients").GetController<PatientViewController>().Actions[PatientViewController.ActionNewPatientId];
                    // The first window is closed without any edit.
                    program.OnWindow<DetailViewFormTemplate>(f => f.Close());
                    newPatient.DoExecute();
                    // An untouched window must close with no message at all.
                    Assert.Empty(program.Messages);
                    program.OnWindow<DetailViewFormTemplate>(f =>
                    {
                        ((IPatient)f.Frame.View.CurrentObject).LastName = "Petrov";
                        // Yes answers the save prompt raised by closing the edited window.
                        program.Answers.Enqueue(DialogResult.Yes);
                        f.Close();
                    });
                    newPatient.DoExecute();
                    patients = StartTests.Listed(main, "wsPatients");
                });
                // The save prompt is the first message recorded, and the Yes answer saved the
                // patient, so two are listed.
                Assert.Equal("Do you want to save changes?", program.Messages.First());
                Assert.Equal(2, patients.Count);
            }
        }

        /// <summary>The EEG Studio plug-in's recording program, stood in for in a folder of its own.</summary>
        internal static PluginRun StudioProgram()
        {
            // The plug-in's folders are written to HKLM and HKCU registry values under
            // Software\Ralvidor\Path, all pointing at the run's directory, except
            // EEGStudioProcPath, which is given null.
            PluginRun run = new PluginRun("EEGStudio.exe");
            run.SetValue(Registry.LocalMachine, @"Software\Ralvidor\Path", "EEGStudioInputPath", run.Dir);
            run.SetValue(Registry.LocalMachine, @"Software\Ralvidor\Path", "EEGStudioProcPath", null);
            run.SetValue(Registry.CurrentUser, @"Software\Ralvidor\Path", "Eeg9ConfigPath", run.Dir);
            return run;
        }

        /// <summary>A new examination of the listed patient by a plug-in (the first one: EEG Studio), once its program has ended.</summary>
        static IExamination NewExamination(MainFormTemplate main, string softType = null)
        {
            // Makes the only listed patient current, so exactly one patient must be listed; Single
            // throws otherwise.
            Item(main, "wsPatients").View.CurrentObject = StartTests.Listed(main, "wsPatients").Single();
            SingleChoiceAction action = (SingleChoiceAction)Item(main, "wsExaminations").GetController<NewExaminationController>().Actions[NewExaminationController.NewExaminationActionId];
            Assert.True(action.Enabled);
            // With no soft type given, the first item whose Data is a non-empty Guid is taken.
            // Otherwise the item whose Id parses to the same Guid is taken, so case and format
            // differences in the strings don't matter.
            action.DoExecute(action.Items.First(i => softType == null ? (Guid)i.Data != Guid.Empty : new Guid(i.Id) == new Guid(softType)));
            // The new examination is read back as the examinations view's current object.
            IExamination examination = (IExamination)Item(main, "wsExaminations").View.CurrentObject;
            WhileBusy(examination);
            return examination;
        }

        /// <summary>Until the plug-in's program has ended with the examination.</summary>
        static void WhileBusy(IExamination examination)
        {
            // Polls the plug-in up to 100 times, 100 ms apart, so the wait lasts about ten seconds
            // at most. DoEvents lets the window handle messages between polls, and the loop ends
            // quietly even if the plug-in still reports busy.
            for (int i = 0; i < 100 && (bool)examination.ExaminationSoftType.DynModule.DoVerb(VerboseCommand.IsDataSourceBusy, null); i++)
            {
                Thread.Sleep(100);
                System.Windows.Forms.Application.DoEvents();
            }
        }

        /// <summary>
        /// A new examination of the chosen patient, by a method of the EEG Studio plug-in: the
        /// plug-in starts its recording program for it, the examination is listed, and it is done
        /// once the program has ended.
        /// </summary>
        [Fact]
        public void NewExaminationStartsThePluginsProgramAndIsListed()
        {
            using (PluginRun run = StudioProgram())
            using (RecordsProgram program = new RecordsProgram())
            {
                List<object> examinations = null;
                IPatient patient = null;
                StartTests.FirstStart(program, main =>
                {
                    // Keeps the sample patient to compare it with the examination's patient by
                    // Oid.
                    patient = (IPatient)StartTests.Listed(main, "wsPatients").Single();
                    NewExamination(main);
                    examinations = StartTests.Listed(main, "wsExaminations");
                });
                IExamination examination = (IExamination)examinations.Single();
                Assert.Equal(((DCBaseObject)patient).Oid, ((DCBaseObject)examination.Patient).Oid);
                // WaitForStart returns the arguments the recording program was started with.
                string[] args = run.WaitForStart("EEGStudio.exe");
                // Only the first three arguments are checked: the database flag, the examination's
                // Oid, and -new.
                Assert.Equal(new[] { "-mdbs", "-exam=" + ((DCBaseObject)examination).Oid, "-new" }, args.Take(3));
                using (IObjectSpace os = program.Application.CreateObjectSpace())
                    Assert.Equal(ExaminationStatus.Successfully, os.GetObject(examination).Status);
            }
        }

        /// <summary>
        /// The workspace's examination toolbar shows Open examination for the selected examination
        /// in a place of its own, and its item starts the plug-in's program on the examination.
        /// </summary>
        [Fact]
        public void WorkspaceToolbarOpensTheSelectedExamination()
        {
            using (PluginRun run = StudioProgram())
            using (RecordsProgram program = new RecordsProgram())
            {
                bool shown = false;
                Guid oid = Guid.Empty;
                StartTests.FirstStart(program, main =>
                {
                    IExamination examination = NewExamination(main);
                    oid = ((DCBaseObject)examination).Oid;
                    // Gives the examination a recorded file before the open action runs.
                    File.WriteAllText(examination.ExaminationFile.RealFileName, "recorded");
                    // Clears the EEGStudio.commandline file from the run's directory before the
                    // open action starts the program again.
                    File.Delete(Path.Combine(run.Dir, "EEGStudio.commandline"));
                    SingleChoiceAction open = (SingleChoiceAction)Item(main, "wsExaminations").GetController<ExaminationViewController>().Actions[ExaminationViewController.OpenExaminationActionId];
                    ToolStripItem item = ToolbarItem(main, open);
                    // The item counts as shown in a place of its own when it is available and no
                    // other available item in the same ToolStrip overlaps its bounds.
                    shown = item.Available && item.Owner.Items.Cast<ToolStripItem>().All(i => i == item || !i.Available || !i.Bounds.IntersectsWith(item.Bounds));
                    // The open action is expected to offer exactly one item.
                    open.DoExecute(open.Items.Single());
                    WhileBusy(examination);
                });
                Assert.True(shown);
                Assert.Contains("-exam=" + oid, run.WaitForStart("EEGStudio.exe"));
            }
        }

        /// <summary>
        /// A new examination by the WinEEG or the Synapse plug-in: the plug-in writes the patient
        /// file beside its program (the folder in HKCU Software\Ralvidor\Path) and starts it with -new.
        /// </summary>
        [Theory]
        [InlineData("WINEEG.exe", "EegEvokedPath", "09EC563B-4064-4D0E-8DBA-0F7C9E216543")]
        [InlineData("eeg.exe", "MainEegPath", "AFF8E66C-2E0A-40C9-816D-A6F8DCBE2F7F")]
        public void NewExaminationByAnOlderProgramWritesItsPatientFileAndStartsIt(string exe, string pathValue, string softType)
        {
            // Each case gives the program file, the HKCU value naming its folder, and the soft
            // type's Guid, which NewExamination uses to choose the plug-in.
            using (PluginRun run = new PluginRun(exe))
            using (RecordsProgram program = new RecordsProgram())
            {
                // The plug-in is expected to write its patient file and start its program in this
                // folder.
                run.SetValue(Registry.CurrentUser, @"Software\Ralvidor\Path", pathValue, run.Dir);
                string[] expected = null;
                StartTests.FirstStart(program, main =>
                {
                    // Only EEG Studio gets its methods on its own: the user pairs the method with the program first.
                    program.OnWindow<DetailViewFormTemplate>(list =>
                    {
                        // The pair's detail window opens from the New action of the list window,
                        // so its handler is registered inside the list's handler.
                        program.OnWindow<DetailViewFormTemplate>(f =>
                        {
                            MethodsAndPrograms pair = (MethodsAndPrograms)f.Frame.View.CurrentObject;
                            IObjectSpace os = f.Frame.View.ObjectSpace;
                            // The method is looked up by its code and the program by its soft type
                            // Guid, both in the detail view's own object space so the pair can
                            // hold them.
                            pair.Method = os.FindObject<ExaminationMethodic>(CriteriaOperator.Parse("[Code] = ?", ExaminationMethodId.EEG));
                            pair.SoftType = os.FindObject<ExaminationSoftType>(CriteriaOperator.Parse("[ExaminationSoftTypeId] = ?", new Guid(softType)));
                            f.Frame.GetController<DetailViewController>().SaveAndCloseAction.DoExecute();
                        });
                        NewObjectViewController create = list.Frame.GetController<NewObjectViewController>();
                        // The New action offers exactly one item here.
                        create.NewObjectAction.DoExecute(create.NewObjectAction.Items.Single());
                        // The list window is closed after the pair has been saved, which lets
                        // ShowView below return.
                        list.Close();
                    });
                    // As the main menu's navigation action shows them (its controller is not in the build yet).
                    ShowViewParameters methods = new ShowViewParameters { CreatedView = program.Application.CreateListView(program.Application.CreateObjectSpace(), typeof(MethodsAndPrograms), true), TargetWindow = TargetWindow.NewModalWindow };
                    // Shows the pairs list in a modal window; the handlers above pair the method
                    // before the examination is created.
                    program.Application.ShowViewStrategy.ShowView(methods, new ShowViewSource(null, null));
                    IExamination examination = NewExamination(main, softType);
                    // The first two lines of the patient file should be the examination file's
                    // path and the patient's full name.
                    expected = new[] { examination.ExaminationFile.RealFileName, examination.Patient.FullName };
                });
                // Programs of this kind are started with only -new; unlike EEG Studio, they get no
                // database or examination argument.
                Assert.Equal(new[] { "-new" }, run.WaitForStart(exe));
                // The patient file is read with the Windows-1251 code page.
                string[] patData = File.ReadAllLines(Path.Combine(run.Dir, "PatData.dat"), System.Text.Encoding.GetEncoding(1251));
                Assert.Equal(expected, patData.Take(2));
            }
        }

        /// <summary>
        /// The ambulatory recordings manager is offered once the EEG Studio plug-in finds its
        /// smart-cap components beside its program; its scan ends without error and finds no recorder.
        /// </summary>
        [Fact]
        public void AmbulatoryRecordingsManagerScansForRecorders()
        {
            using (PluginRun run = StudioProgram())
            using (RecordsProgram program = new RecordsProgram())
            {
                // Copies the shared components library from the test's base directory into the
                // plug-in's folder, which is what makes the plug-in offer the manager.
                File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Ralvidor.SharedImpl.dll"), Path.Combine(run.Dir, "Ralvidor.SharedImpl.dll"));
                object devices = null;
                StartTests.FirstStart(program, main =>
                {
                    // The action is found by its string id on the main frame's controller.
                    SimpleAction action = (SimpleAction)main.Frame.GetController<AmbulatoryRecordingManagmentController>().Actions["AmbulatoryRecordingsManagmentMainMenu_ActionId"];
                    // The action must be active now that the components are beside the program.
                    Assert.True(action.Active);
                    program.OnWindow<AmbulatoryRecordingsManager>(f =>
                    {
                        // The scan button and device list are private fields of the manager, so
                        // they are read through reflection.
                        Func<string, object> field = name => typeof(AmbulatoryRecordingsManager).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(f);
                        ((DevExpress.XtraBars.BarItem)field("scanBarButton")).PerformClick();
                        // The device look-up's data source after the scan holds the recorders
                        // found.
                        devices = ((DevExpress.XtraEditors.Repository.RepositoryItemLookUpEdit)field("devicesRepositoryItemLookUpEdit")).DataSource;
                        f.Close();
                    });
                    action.DoExecute();
                    // No message during the scan means it ended without error.
                    Assert.Empty(program.Messages);
                });
                // No recorder is attached, so the list of devices is empty.
                Assert.Empty((IEnumerable<object>)devices);
            }
        }

        /// <summary>
        /// A right click on a recording's row opens that recording's menu: its Delete deletes that
        /// recording's file, not the one of the row that had the focus.
        /// </summary>
        [Fact]
        public void RecordingsMenuDeletesTheRecordingRightClicked()
        {
            using (PluginRun run = StudioProgram())
            using (RecordsProgram program = new RecordsProgram())
            {
                File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Ralvidor.SharedImpl.dll"), Path.Combine(run.Dir, "Ralvidor.SharedImpl.dll"));
                string[] files = { Path.Combine(program.Folder, "first.EEG"), Path.Combine(program.Folder, "second.EEG") };
                foreach (string file in files) File.WriteAllText(file, "recorded");
                StartTests.FirstStart(program, main =>
                {
                    program.OnWindow<AmbulatoryRecordingsManager>(f =>
                    {
                        const BindingFlags own = BindingFlags.NonPublic | BindingFlags.Instance;
                        // The manager's private nested types for a recording and for a recorder's
                        // card are reached through reflection.
                        Type manager = typeof(AmbulatoryRecordingsManager), recording = manager.GetNestedType("RecordingInfo", BindingFlags.NonPublic), storage = manager.GetNestedType("StorageDescription", BindingFlags.NonPublic);
                        // A recorder's card with the two recordings, listed as a scan lists it.
                        System.Collections.IList recordings = (System.Collections.IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(recording));
                        System.Collections.IList cards = (System.Collections.IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(storage));
                        // Creates one recording per file through the static Create method, with
                        // null as its second argument.
                        foreach (string file in files) recordings.Add(recording.GetMethod("Create").Invoke(null, new object[] { new FileInfo(file), null }));
                        cards.Add(Activator.CreateInstance(storage));
                        // The property name is used exactly as the manager's type declares it.
                        storage.GetProperty("RecorgingInfos").SetValue(cards[0], recordings);
                        // The card's drive is the root of the program's folder, where both files
                        // lie.
                        storage.GetProperty("Drive").SetValue(cards[0], new DriveInfo(Path.GetPathRoot(program.Folder)));
                        // Fills the manager's device list and grid from the one card, as a scan
                        // would.
                        manager.GetMethod("UpdateDeviceEdit", own).Invoke(f, new object[] { cards });
                        DevExpress.XtraGrid.GridControl grid = (DevExpress.XtraGrid.GridControl)manager.GetField("examinationsGridControl", own).GetValue(f);
                        // The first row has the focus; the second is right-clicked and its menu's Delete taken.
                        grid.CurrentCell = grid.Rows[0].Cells[0];
                        // The display rectangle of column 0 in row 1, that is, the second
                        // recording.
                        System.Drawing.Rectangle cell = grid.GetCellDisplayRectangle(0, 1, false);
                        // Calls the protected OnMouseUp through reflection with a right button
                        // click two pixels inside that cell, which brings up the row's menu.
                        typeof(Control).GetMethod("OnMouseUp", own).Invoke(grid, new object[] { new MouseEventArgs(MouseButtons.Right, 1, cell.X + 2, cell.Y + 2, 0) });
                        // Yes answers the delete confirmation.
                        program.Answers.Enqueue(DialogResult.Yes);
                        ((DevExpress.Utils.Menu.DXMenuItem)manager.GetField("deleteMenuItem", own).GetValue(f)).PerformClick();
                        f.Close();
                    });
                    ((SimpleAction)main.Frame.GetController<AmbulatoryRecordingManagmentController>().Actions["AmbulatoryRecordingsManagmentMainMenu_ActionId"]).DoExecute();
                });
                // Only the right-clicked second file is gone; the first one, whose row had the
                // focus, stays.
                Assert.Equal(new[] { true, false }, files.Select(File.Exists));
            }
        }

        /// <summary>The next file dialog takes this file and its button (Open, Save).</summary>
        static void OnFileDialog(RecordsProgram program, string file, string button)
        {
            // Mono's file dialogs start on the desktop and stop with a message box where that folder is missing.
            Directory.CreateDirectory(Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory));
            // The handler picks the dialog's editable combo box for the path and clicks the button
            // whose text matches.
            program.OnWindow<Form>(dialog =>
            {
                dialog.Controls.OfType<ComboBox>().First(c => c.DropDownStyle == ComboBoxStyle.DropDown).Text = file;
                dialog.Controls.OfType<Button>().First(b => b.Text == button).PerformClick();
            });
        }

        /// <summary>The file attached (Download files) in the attachments of an examination's window, as they list it.</summary>
        static FileSystemStoreObject Attach(RecordsProgram program, ListPropertyEditor files, string source)
        {
            // The file dialog handler is registered before DownloadFiles opens the dialog.
            OnFileDialog(program, source, "Open");
            ((SimpleAction)files.Frame.GetController<FileAttachmentViewController>().Actions["DownloadFiles"]).DoExecute();
            // Returns the single listed attachment whose file name matches the source; Single
            // throws if there is none or more than one.
            return ViewControls.Objects(files.ListView).Cast<FileSystemStoreObject>().Single(a => a.FileName == Path.GetFileName(source));
        }

        /// <summary>
        /// A file chosen in the attachments of an examination's window is copied into the
        /// examination's attachments folder and listed there.
        /// </summary>
        [Fact]
        public void AttachedFileIsCopiedToTheExaminationAndListed()
        {
            using (PluginRun run = StudioProgram())
            using (RecordsProgram program = new RecordsProgram())
            {
                string source = Path.Combine(run.Dir, "referral.txt");
                File.WriteAllText(source, "referral");
                FileSystemStoreObject attached = null;
                StartTests.FirstStart(program, main =>
                {
                    NewExamination(main);
                    program.OnWindow<DetailViewFormTemplate>(f =>
                    {
                        // The examination window's Attachments item is a list property editor; the
                        // file is attached through it.
                        attached = Attach(program, (ListPropertyEditor)((DetailView)f.Frame.View).FindItem("Attachments"), source);
                        f.Close();
                    });
                    ((SimpleAction)Item(main, "wsExaminations").GetController<ExaminationViewController>().Actions[ExaminationViewController.ActionEditExaminationId]).DoExecute();
                });
                // The attachment's stored file holds the source's content, so it was copied in.
                Assert.Equal("referral", File.ReadAllText(attached.RealFileName));
            }
        }

        /// <summary>Cancel in an examination's window takes it back to the stored values; an edit made after it is saved.</summary>
        [Fact]
        public void EditAfterCancelInAnExaminationsWindowIsSaved()
        {
            using (PluginRun run = StudioProgram())
            using (RecordsProgram program = new RecordsProgram())
            {
                object oid = null;
                string cancelled = "";
                StartTests.FirstStart(program, main =>
                {
                    // The Oid is kept to read the stored examination back after the program ends.
                    oid = ((DCBaseObject)NewExamination(main)).Oid;
                    program.OnWindow<DetailViewFormTemplate>(f =>
                    {
                        IExamination examination = (IExamination)f.Frame.View.CurrentObject;
                        DetailViewController detail = f.Frame.GetController<DetailViewController>();
                        examination.Diagnosis = "Abnormal";
                        // Cancel reloads the stored values, so the unsaved diagnosis is dropped.
                        detail.CancelAction.DoExecute();
                        // A new examination has no stored diagnosis, so this reads null.
                        cancelled = examination.Diagnosis;
                        examination.Diagnosis = "Normal EEG";
                        // An edit made after Cancel is still saved by Save and Close.
                        detail.SaveAndCloseAction.DoExecute();
                    });
                    ((SimpleAction)Item(main, "wsExaminations").GetController<ExaminationViewController>().Actions[ExaminationViewController.ActionEditExaminationId]).DoExecute();
                });
                Assert.Null(cancelled);
                using (IObjectSpace os = program.Application.CreateObjectSpace())
                    Assert.Equal("Normal EEG", ((IExamination)os.GetObjectByKey(typeof(IExamination), oid)).Diagnosis);
            }
        }

        /// <summary>An examination's attachment is saved out of the database (Upload files) into the file chosen.</summary>
        [Fact]
        public void AttachmentIsUploadedIntoTheFileChosen()
        {
            using (PluginRun run = StudioProgram())
            using (RecordsProgram program = new RecordsProgram())
            {
                string source = Path.Combine(run.Dir, "referral.txt"), target = Path.Combine(run.Dir, "saved.txt");
                File.WriteAllText(source, "referral");
                StartTests.FirstStart(program, main =>
                {
                    NewExamination(main);
                    program.OnWindow<DetailViewFormTemplate>(f =>
                    {
                        ListPropertyEditor files = (ListPropertyEditor)((DetailView)f.Frame.View).FindItem("Attachments");
                        Attach(program, files, source);
                        DataGridView grid = (DataGridView)files.ListView.Editor.Control;
                        // The attachment's row is found through its Tag and made current, so
                        // Upload files acts on it.
                        grid.CurrentCell = grid.Rows.Cast<DataGridViewRow>().Single(r => ((FileSystemStoreObject)r.Tag).FileName == "referral.txt").Cells[0];
                        // The save dialog handler gets the target path before the upload opens the
                        // dialog.
                        OnFileDialog(program, target, "Save");
                        ((SimpleAction)files.Frame.GetController<FileAttachmentViewController>().Actions["UploadFiles"]).DoExecute();
                        f.Close();
                    });
                    ((SimpleAction)Item(main, "wsExaminations").GetController<ExaminationViewController>().Actions[ExaminationViewController.ActionEditExaminationId]).DoExecute();
                });
                // The only message is the exit confirmation, so the upload raised no error.
                Assert.Equal(new[] { "ApplicationExitConfirmation" }, program.Messages);
                Assert.Equal("referral", File.ReadAllText(target));
            }
        }

        /// <summary>A patient's identity card type is chosen in the patient's window among the types, listed by their names.</summary>
        [Fact]
        public void IdentityCardTypeIsChosenByItsName()
        {
            using (RecordsProgram program = new RecordsProgram())
            {
                List<string> types = null;
                StartTests.FirstStart(program, main =>
                {
                    program.OnWindow<DetailViewFormTemplate>(f =>
                    {
                        object shown = f.Frame.View.CurrentObject;
                        // The IdentityCardType descriptor's converter supplies the names offered
                        // in the patient's window.
                        System.ComponentModel.PropertyDescriptor type = System.ComponentModel.TypeDescriptor.GetProperties(shown)["IdentityCardType"];
                        types = Choices(type);
                        // Passport is chosen by its display text and then saved with the window.
                        Choose(shown, type, "Passport");
                        f.Frame.GetController<DetailViewController>().SaveAndCloseAction.DoExecute();
                    });
                    ((SimpleAction)Item(main, "wsPatients").GetController<PatientViewController>().Actions[PatientViewController.ActionEditPatientId]).DoExecute();
                });
                // The two types are offered by name; sorting removes any dependence on their
                // order.
                Assert.Equal(new[] { "Birth certificate", "Passport" }, types.OrderBy(t => t));
                using (IObjectSpace os = program.Application.CreateObjectSpace())
                    Assert.Equal("Passport", os.GetObjects<IPatient>().Single().IdentityCardType.DocumentName);
            }
        }

        /// <summary>A patient renamed in the patient's window is listed in the workspace under the new name.</summary>
        [Fact]
        public void PatientRenamedInItsWindowIsListedUnderTheNewName()
        {
            using (RecordsProgram program = new RecordsProgram())
            {
                string listed = null;
                StartTests.FirstStart(program, main =>
                {
                    program.OnWindow<DetailViewFormTemplate>(f =>
                    {
                        ((IPatient)f.Frame.View.CurrentObject).LastName = "Renamed";
                        // Save and Close stores the new last name before the list is read.
                        f.Frame.GetController<DetailViewController>().SaveAndCloseAction.DoExecute();
                    });
                    ((SimpleAction)Item(main, "wsPatients").GetController<PatientViewController>().Actions[PatientViewController.ActionEditPatientId]).DoExecute();
                    // The list's only patient's full name begins with the last name, so "Renamed"
                    // gives "Renamed Patient".
                    listed = StartTests.Listed(main, "wsPatients").Cast<IPatient>().Single().FullName;
                });
                Assert.Equal("Renamed Patient", listed);
            }
        }

        /// <summary>A patient deleted from the workspace takes its examinations with it.</summary>
        [Fact]
        public void PatientDeletedFromTheWorkspaceTakesItsExaminations()
        {
            using (PluginRun run = StudioProgram())
            using (RecordsProgram program = new RecordsProgram())
            {
                StartTests.FirstStart(program, main =>
                {
                    NewExamination(main);
                    // The delete action is clicked through its toolbar item while the patient has
                    // one examination.
                    ToolbarItem(main, Item(main, "wsPatients").GetController<PatientViewController>().Actions[PatientViewController.ActionDeletePatientId]).PerformClick();
                });
                using (IObjectSpace os = program.Application.CreateObjectSpace())
                    Assert.Empty(os.GetObjects<IExamination>());
            }
        }

        /// <summary>
        /// While its program runs, an examination can't be deleted, opened or exported, nor its fields
        /// edited in its window, and its patient can't be deleted; once the program has ended, the patient can.
        /// </summary>
        [Fact]
        public void BusyExaminationAndItsPatientAreKeptUntilItsProgramEnds()
        {
            using (PluginRun run = StudioProgram())
            using (RecordsProgram program = new RecordsProgram())
            {
                List<bool> whileBusy = null;
                bool diagnosisReadOnly = false, deletableAfter = false;
                StartTests.FirstStart(program, main =>
                {
                    IExamination examination = NewExamination(main);
                    File.WriteAllText(examination.ExaminationFile.RealFileName, "recorded");
                    Guid oid = ((DCBaseObject)examination).Oid;
                    // The Windows Forms module is expected to be the single IModuleExchange among
                    // the modules, and it takes the plug-in's messages.
                    IModuleExchange module = program.Application.Modules.OfType<TaldaNor.Module.Win.WindowsFormsModule>().Single();
                    ActionList actions = Item(main, "wsExaminations").GetController<ExaminationViewController>().Actions;
                    ToolStripItem deletePatient = ToolbarItem(main, Item(main, "wsPatients").GetController<PatientViewController>().Actions[PatientViewController.ActionDeletePatientId]);
                    // Reports that the examination's program has started; DoEvents lets the
                    // toolbars update before their states are read.
                    module.ProcessMessage(oid, "ProcessStarted", null);
                    System.Windows.Forms.Application.DoEvents();
                    // Records whether delete, open and export of the examination, and delete of
                    // the patient, are enabled; all four must be false while the program runs.
                    whileBusy = new[] { ExaminationViewController.ActionDeleteExaminationId, ExaminationViewController.OpenExaminationActionId, ExaminationViewController.ExportExaminationAction }
                        .Select(id => ToolbarItem(main, actions[id]).Enabled).Concat(new[] { deletePatient.Enabled }).ToList();
                    program.OnWindow<DetailViewFormTemplate>(f =>
                    {
                        // The Diagnosis property must be read-only in the examination's window
                        // while the program runs.
                        diagnosisReadOnly = System.ComponentModel.TypeDescriptor.GetProperties(f.Frame.View.CurrentObject)["Diagnosis"].IsReadOnly;
                        f.Close();
                    });
                    ((SimpleAction)actions[ExaminationViewController.ActionEditExaminationId]).DoExecute();
                    // Reports that the program has ended; once the toolbar has updated, delete
                    // patient should be enabled again.
                    module.ProcessMessage(oid, "ProcessExited", null);
                    System.Windows.Forms.Application.DoEvents();
                    deletableAfter = deletePatient.Enabled;
                });
                Assert.Equal(new[] { false, false, false, false }, whileBusy);
                Assert.True(diagnosisReadOnly);
                Assert.True(deletableAfter);
            }
        }

        /// <summary>
        /// A plug-in's message that its program ended, or that its files went back to work, for an
        /// empty list of examinations changes no examination.
        /// </summary>
        [Fact]
        public void MessageForAnEmptyListOfExaminationsChangesNone()
        {
            using (PluginRun run = StudioProgram())
            using (RecordsProgram program = new RecordsProgram())
            {
                var states = new List<Tuple<ExaminationStatus, bool>>();
                StartTests.FirstStart(program, main =>
                {
                    IExamination examination = NewExamination(main);
                    File.WriteAllText(examination.ExaminationFile.RealFileName, "recorded");
                    Guid oid = ((DCBaseObject)examination).Oid;
                    IModuleExchange module = program.Application.Modules.OfType<TaldaNor.Module.Win.WindowsFormsModule>().Single();
                    // Reads status and busy flag from a fresh object space each time, so each
                    // value is the stored one.
                    Func<Tuple<ExaminationStatus, bool>> state = () =>
                    {
                        using (IObjectSpace os = program.Application.CreateObjectSpace())
                        {
                            IExamination stored = os.GetObjectByKey<IExamination>(oid);
                            return Tuple.Create(stored.Status, stored.IsBusy);
                        }
                    };
                    using (IObjectSpace os = program.Application.CreateObjectSpace())
                    {
                        // Setting the status to Added and committing gives a known value to
                        // compare against after each message.
                        os.GetObjectByKey<IExamination>(oid).Status = ExaminationStatus.Added;
                        os.CommitChanges();
                    }
                    // A back-to-work message with an empty Guid array must change nothing: the
                    // first state stays Added and not busy.
                    module.ProcessMessage(Guid.Empty, "FileIsBackToWork", new object[] { new Guid[0] });
                    states.Add(state());
                    module.ProcessMessage(oid, "ProcessStarted", null);
                    // After ProcessStarted makes the examination busy, ProcessExited with an empty
                    // array must leave it busy, so the second state is Busy and busy.
                    module.ProcessMessage(Guid.Empty, "ProcessExited", new object[] { new Guid[0] });
                    states.Add(state());
                });
                Assert.Equal(new[] { Tuple.Create(ExaminationStatus.Added, false), Tuple.Create(ExaminationStatus.Busy, true) }, states);
            }
        }

        /// <summary>The workspace's patients are searched in the find panel over their list: it keeps the rows that show its text.</summary>
        [Fact]
        public void PatientsAreSearchedInTheFindPanelOverTheirList()
        {
            using (RecordsProgram program = new RecordsProgram())
            {
                bool shown = false;
                int ofNobody = -1, ofSample = -1;
                StartTests.FirstStart(program, main =>
                {
                    DevExpress.ExpressApp.View patients = Item(main, "wsPatients").View;
                    // The find panel is the single TextBox among the controls of the grid's
                    // parent.
                    TextBox find = ((DevExpress.ExpressApp.Win.Editors.GridListEditor)((DevExpress.ExpressApp.ListView)patients).Editor).Grid.Parent.Controls.OfType<TextBox>().Single();
                    shown = find.Visible;
                    // No patient matches "nobody", so the grid shows no rows.
                    find.Text = "nobody";
                    ofNobody = Shown(patients).Count;
                    // The uppercase "SAMPLE" still keeps the sample patient's row, so the search
                    // ignores case.
                    find.Text = "SAMPLE";
                    ofSample = Shown(patients).Count;
                });
                Assert.True(shown);
                Assert.Equal(0, ofNobody);
                Assert.Equal(1, ofSample);
            }
        }

        /// <summary>
        /// The workspace's examination list shows the chosen patient's examinations: a new patient
        /// (saved from its window, then listed) has none, the first one has its examination again.
        /// </summary>
        [Fact]
        public void ExaminationListFollowsTheChosenPatient()
        {
            using (PluginRun run = StudioProgram())
            using (RecordsProgram program = new RecordsProgram())
            {
                List<object> ofNew = null, ofFirst = null;
                IExamination examination = null;
                StartTests.FirstStart(program, main =>
                {
                    examination = NewExamination(main);
                    // The new patient's window gets a last name and is saved through its toolbar
                    // button, which makes it the Petrov row below.
                    program.OnWindow<DetailViewFormTemplate>(f =>
                    {
                        ((IPatient)f.Frame.View.CurrentObject).LastName = "Petrov";
                        ((ToolStripButton)ToolbarItem(f, f.Frame.GetController<DetailViewController>().SaveAndCloseAction)).PerformClick();
                    });
                    DevExpress.ExpressApp.View patients = Item(main, "wsPatients").View;
                    // New patient is clicked through its toolbar item, and the handler above
                    // answers the window it opens.
                    ToolbarItem(main, Item(main, "wsPatients").GetController<PatientViewController>().Actions[PatientViewController.ActionNewPatientId]).PerformClick();
                    DataGridView grid = (DataGridView)((DevExpress.ExpressApp.ListView)patients).Editor.Control;
                    // Making Petrov's row current should show that new patient's examinations, of
                    // which there are none.
                    grid.CurrentCell = grid.Rows.Cast<DataGridViewRow>().Single(r => ((IPatient)r.Tag).LastName == "Petrov").Cells[0];
                    ofNew = Shown(Item(main, "wsExaminations").View);
                    // Moving back to the other row, the first patient, should show its single
                    // examination again.
                    grid.CurrentCell = grid.Rows.Cast<DataGridViewRow>().Single(r => ((IPatient)r.Tag).LastName != "Petrov").Cells[0];
                    ofFirst = Shown(Item(main, "wsExaminations").View);
                });
                Assert.Empty(ofNew);
                Assert.Equal(((DCBaseObject)examination).Oid, ((DCBaseObject)ofFirst.Single()).Oid);
            }
        }

        /// <summary>
        /// A method is paired with WinEEG in the pairs' window: saved with the method left empty the
        /// pair is refused with the rule's message; the look-ups then offer the methods and, for the
        /// method chosen, its programs; the pair saved is listed, and the workspace creates a WinEEG
        /// examination by it.
        /// </summary>
        [Fact]
        public void MethodPairedInItsWindowAfterARefusalCreatesAWinEEGExamination()
        {
            using (PluginRun run = new PluginRun("WINEEG.exe"))
            using (RecordsProgram program = new RecordsProgram())
            {
                // Only the WinEEG folder value is set; the test pairs the method with that program
                // itself.
                run.SetValue(Registry.CurrentUser, @"Software\Ralvidor\Path", "EegEvokedPath", run.Dir);
                List<string> programsWithoutMethod = null;
                bool openAfterRefusal = false;
                int listed = 0;
                StartTests.FirstStart(program, main =>
                {
                    program.OnWindow<DetailViewFormTemplate>(list =>
                    {
                        program.OnWindow<DetailViewFormTemplate>(f =>
                        {
                            object pair = f.Frame.View.CurrentObject;
                            System.ComponentModel.PropertyDescriptorCollection properties = System.ComponentModel.TypeDescriptor.GetProperties(pair);
                            ToolStripButton save = (ToolStripButton)ToolbarItem(f, f.Frame.GetController<DetailViewController>().SaveAndCloseAction);
                            // The first save click, with the method still empty, is refused and
                            // must leave the window open.
                            save.PerformClick();
                            openAfterRefusal = f.Visible;
                            // While no method is chosen, the SoftType look-up offers no program.
                            programsWithoutMethod = Choices(properties["SoftType"]);
                            // Method and program are chosen by their display names through their
                            // converters, then saved with a second click.
                            Choose(pair, properties["Method"], "EEG");
                            Choose(pair, properties["SoftType"], "WinEEG");
                            save.PerformClick();
                        });
                        NewObjectViewController create = list.Frame.GetController<NewObjectViewController>();
                        create.NewObjectAction.DoExecute(create.NewObjectAction.Items.Single());
                        // The pairs list shows three rows once the new pair is saved.
                        listed = Shown(list.Frame.View).Count;
                        list.Close();
                    });
                    // The pairs list is opened through the main window's navigation, which
                    // MainWindowTests looks up by type.
                    MainWindowTests.Navigation(main, typeof(MethodsAndPrograms)).DoExecute();
                    // This Guid is the WinEEG soft type from the older-program test; the new pair
                    // makes that program usable.
                    NewExamination(main, "09EC563B-4064-4D0E-8DBA-0F7C9E216543");
                });
                Assert.True(openAfterRefusal);
                // The refusal message must mention the empty method; it is the first message
                // recorded.
                Assert.Contains("Method field type must be specified!", program.Messages.First());
                Assert.Empty(programsWithoutMethod);
                Assert.Equal(3, listed);
                Assert.Equal(new[] { "-new" }, run.WaitForStart("WINEEG.exe"));
            }
        }

        /// <summary>
        /// Returns the property converter's standard values as their display strings, which is how
        /// a look-up lists its choices.
        /// </summary>
        internal static List<string> Choices(System.ComponentModel.PropertyDescriptor property)
        {
            return property.Converter.GetStandardValues().Cast<object>().Select(property.Converter.ConvertToString).ToList();
        }

        /// <summary>
        /// Converts the display text back into a value through the same converter and sets it on
        /// the owner, so the text must match one of the offered choices.
        /// </summary>
        internal static void Choose(object owner, System.ComponentModel.PropertyDescriptor property, string text)
        {
            property.SetValue(owner, property.Converter.ConvertFromString(text));
        }

        /// <summary>
        /// The patients' toolbar archives the chosen patient (the list shows it archived) and then
        /// takes it out of the archive; each action is enabled only for a patient it fits.
        /// </summary>
        [Fact]
        public void PatientIsArchivedAndUnarchivedFromTheWorkspace()
        {
            using (RecordsProgram program = new RecordsProgram())
            {
                List<bool> states = new List<bool>();
                StartTests.FirstStart(program, main =>
                {
                    Frame patients = Item(main, "wsPatients");
                    PatientViewController controller = patients.GetController<PatientViewController>();
                    ToolStripItem add = ToolbarItem(main, controller.Actions[PatientViewController.ActionAddPatientToArchiveId]);
                    ToolStripItem remove = ToolbarItem(main, controller.Actions[PatientViewController.ActionRemovePatientToArchiveId]);
                    // Each call records three values: whether the single listed patient is
                    // archived, and whether add and remove are enabled.
                    Action note = () => states.AddRange(new[] { ((IPatient)Shown(patients.View).Single()).Archived, add.Enabled, remove.Enabled });
                    note();
                    add.PerformClick();
                    note();
                    remove.PerformClick();
                    note();
                });
                // Trace: at first not archived with only add enabled; after add, archived with
                // only remove enabled; after remove, back to the first state.
                Assert.Equal(new[] { false, true, false, true, false, true, false, true, false }, states);
            }
        }

        /// <summary>
        /// Export writes the examination's folder; that the folder can't then be opened in the
        /// desktop (Mono starts no opener) is shown as the action's error, and the program goes on
        /// with its main window.
        /// </summary>
        [Fact]
        public void ExportWritesItsFolderAndItsErrorIsShownWhileTheProgramGoesOn()
        {
            using (PluginRun run = StudioProgram())
            using (RecordsProgram program = new RecordsProgram())
            {
                // The export target is an empty folder inside the program folder.
                string target = Path.Combine(program.Folder, "export");
                Directory.CreateDirectory(target);
                bool mainShown = false;
                StartTests.FirstStart(program, main =>
                {
                    NewExamination(main);
                    // The export dialog handler sets the target folder and accepts, before the
                    // export's toolbar item is clicked.
                    program.OnWindow<ExportExaminationDialog>(d =>
                    {
                        d.SelectedPath = target;
                        d.DialogResult = DialogResult.OK;
                    });
                    ToolbarItem(main, Item(main, "wsExaminations").GetController<ExaminationViewController>().Actions[ExaminationViewController.ExportExaminationAction]).PerformClick();
                    // After the export the main window must still be shown and not disposed.
                    mainShown = main.Visible && !main.IsDisposed;
                });
                Assert.True(mainShown);
                // The export wrote at least one .garlara file somewhere under the target.
                Assert.NotEmpty(Directory.GetFiles(target, "*.garlara", SearchOption.AllDirectories));
                // The failure to open the folder is the first message shown.
                Assert.Equal("Cannot find the specified file", program.Messages.First());
            }
        }
    }
}
