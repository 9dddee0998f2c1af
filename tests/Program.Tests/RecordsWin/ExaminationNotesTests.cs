/*
 * Drives the Windows program to check that an examination's notes are edited in its windows and
 * saved. The helpers find a button by its text, gather the text of every text box, and create a
 * saved examination of the sample patient. One test edits the notes through the workspace's Notes
 * button and its popup. The other restarts the program, reads the notes the workspace lists, then
 * edits them in the examination's own window through its property descriptor.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.SystemModule;
using DevExpress.ExpressApp.Win.Templates;
using TaldaNor.Module.DC;
using TaldaNor.Module.Win.Controllers;
using TaldaNor.Module.Win.Templates;
using Xunit;

namespace Program.Tests.RecordsWin
{
    /// <summary>The notes of the examination chosen in the workspace.</summary>
    [Collection("Records")]
    public class ExaminationNotesTests
    {
        /// <summary>
        /// Depth first: it returns the first Button whose text matches, or null when the whole tree
        /// has none.
        /// </summary>
        static Control Find(Control parent, string text)
        {
            foreach (Control c in parent.Controls)
            {
                if (c is Button && c.Text == text) return c;
                Control found = Find(c, text);
                if (found != null) return found;
            }
            return null;
        }

        static IEnumerable<string> Texts(Control parent)
        {
            // Each text box's text comes before the texts nested inside it; controls of any other
            // kind contribute only their children's texts.
            return parent.Controls.Cast<Control>().SelectMany(c => (c is TextBoxBase ? new[] { c.Text } : new string[0]).Concat(Texts(c)));
        }

        /// <summary>An examination of the sample patient with these notes, saved; its key.</summary>
        static object NewExamination(RecordsProgram program, string notes)
        {
            using (IObjectSpace os = program.Application.CreateObjectSpace())
            {
                IExamination created = os.CreateObject<IExamination>();
                // Single expects the sample patient to be the only patient.
                created.Patient = os.GetObjects<IPatient>().Single();
                // Any soft type will do, so the first one returned is used.
                created.ExaminationSoftType = os.GetObjects<TaldaNor.Module.BusinessObjects.ExaminationSoftType>().First();
                // A new examination already has a notes part, so its Notes can be set directly.
                created.ExaminationNotes.Notes = notes;
                os.CommitChanges();
                // The key is returned because the object itself belongs to a space that is
                // disposed here.
                return os.GetKeyValue(created);
            }
        }

        /// <summary>The notes button beside the workspace's examinations opens the chosen examination's notes; OK saves them, and the workspace shows them.</summary>
        [Fact]
        public void NotesEditedInTheirDialogAreSaved()
        {
            using (RecordsProgram program = new RecordsProgram())
            {
                object oid = null;
                bool shown = false;
                StartTests.FirstStart(program, main =>
                {
                    // The examination is created once the main window is up, outside the
                    // workspace's own space.
                    oid = NewExamination(program, null);
                    Frame examinations = WorkspaceTests.Item(main, "wsExaminations");
                    // The object is fetched through the view's own space so the view holds its own
                    // copy of the examination saved elsewhere.
                    examinations.View.CurrentObject = examinations.View.ObjectSpace.GetObjectByKey(typeof(IExamination), oid);
                    // The handler is registered before the click because the popup opens while
                    // PerformClick runs.
                    program.OnWindow<PopupForm>(f =>
                    {
                        ((IExaminationNotes)f.Frame.View.CurrentObject).Notes = "Sleep deprived";
                        f.Accept();
                    });
                    ((Button)Find(main, "Notes")).PerformClick();
                    // The texts are read right after the click, so the workspace must already show
                    // the accepted notes.
                    shown = Texts(main).Contains("Sleep deprived");
                });
                Assert.True(shown);
                using (IObjectSpace os = program.Application.CreateObjectSpace())
                    Assert.Equal("Sleep deprived", ((IExamination)os.GetObjectByKey(typeof(IExamination), oid)).ExaminationNotes.Notes);
            }
        }

        /// <summary>
        /// At the next start the workspace shows the first examination's notes; its window shows
        /// them as their text and edits them in place (an aggregated part, no look-up); the edit is saved.
        /// </summary>
        [Fact]
        public void ExaminationsWindowShowsItsNotesAsTextAndEditsThem()
        {
            using (RecordsProgram program = new RecordsProgram())
            {
                object oid = null;
                // The first start only creates the examination with its notes.
                StartTests.FirstStart(program, main => oid = NewExamination(program, "Sleep deprived"));
                // Disposing the application ends the first start, so Start runs the program anew.
                program.Application.Dispose();
                bool listed = false;
                string text = null;
                // The detail window's handler is registered inside the main window's handler,
                // before the edit action opens that window.
                program.OnWindow<MainFormTemplate>(main =>
                {
                    listed = Texts(main).Contains("Sleep deprived");
                    program.OnWindow<DetailViewFormTemplate>(f =>
                    {
                        object examination = f.Frame.View.CurrentObject;
                        // The descriptor's converter turns the aggregated notes part into its text
                        // and exposes the part's own Notes property for editing.
                        System.ComponentModel.PropertyDescriptor notes = System.ComponentModel.TypeDescriptor.GetProperties(examination)["ExaminationNotes"];
                        object part = notes.GetValue(examination);
                        text = notes.Converter.ConvertToString(part);
                        notes.Converter.GetProperties(part)["Notes"].SetValue(part, "Rested");
                        // SaveAndClose commits the edit and closes the window, giving control back
                        // to the main window's handler.
                        f.Frame.GetController<DetailViewController>().SaveAndCloseAction.DoExecute();
                    });
                    ((SimpleAction)WorkspaceTests.Item(main, "wsExaminations").GetController<ExaminationViewController>().Actions[ExaminationViewController.ActionEditExaminationId]).DoExecute();
                    // Closing the main window lets Start return, so the assertions below run.
                    main.Close();
                });
                program.Start();
                Assert.True(listed);
                Assert.Equal("Sleep deprived", text);
                using (IObjectSpace os = program.Application.CreateObjectSpace())
                    Assert.Equal("Rested", ((IExamination)os.GetObjectByKey(typeof(IExamination), oid)).ExaminationNotes.Notes);
            }
        }
    }
}
