using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Win.Templates;
using TaldaNor.Module.DC;
using Xunit;

namespace Program.Tests.RecordsWin
{
    /// <summary>The notes of the examination chosen in the workspace.</summary>
    [Collection("Records")]
    public class ExaminationNotesTests
    {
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
            return parent.Controls.Cast<Control>().SelectMany(c => (c is TextBoxBase ? new[] { c.Text } : new string[0]).Concat(Texts(c)));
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
                    using (IObjectSpace os = program.Application.CreateObjectSpace())
                    {
                        IExamination created = os.CreateObject<IExamination>();
                        created.Patient = os.GetObjects<IPatient>().Single();
                        created.ExaminationSoftType = os.GetObjects<TaldaNor.Module.BusinessObjects.ExaminationSoftType>().First();
                        os.CommitChanges();
                        oid = os.GetKeyValue(created);
                    }
                    Frame examinations = WorkspaceTests.Item(main, "wsExaminations");
                    examinations.View.CurrentObject = examinations.View.ObjectSpace.GetObjectByKey(typeof(IExamination), oid);
                    program.OnWindow<PopupForm>(f =>
                    {
                        ((IExaminationNotes)f.Frame.View.CurrentObject).Notes = "Sleep deprived";
                        f.Accept();
                    });
                    ((Button)Find(main, "Notes")).PerformClick();
                    shown = Texts(main).Contains("Sleep deprived");
                });
                Assert.True(shown);
                using (IObjectSpace os = program.Application.CreateObjectSpace())
                    Assert.Equal("Sleep deprived", ((IExamination)os.GetObjectByKey(typeof(IExamination), oid)).ExaminationNotes.Notes);
            }
        }
    }
}
