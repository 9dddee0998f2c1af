/*
 * Checks the template-file windows: a new template's detail view that copies a chosen file in, and
 * the columns of the templates list. Both tests start the program with StartTests.FirstStart.
 * Inside the main-window callback, they register OnWindow handlers for the windows that will open
 * and then show a view through ShowViewStrategy. Values captured in the handlers are asserted
 * after the program has ended.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.SystemModule;
using TaldaNor.Module.Win.Templates;
using DevExpress.XtraEditors;
using TaldaNor.Module.BusinessObjects;
using Xunit;

namespace Program.Tests.RecordsWin
{
    /// <summary>A new template file's window: an empty template, or a copy of a chosen file.</summary>
    [Collection("Records")]
    public class TemplateFileTests
    {
        /// <summary>A new template file's window (the view its module shows for a new one) saves a copy of the file chosen through its file button, and refuses to save while the choice names no file.</summary>
        [Fact]
        public void NewTemplateTakesTheChosenFile()
        {
            // The test program's folder is used for the source file.
            using (RecordsProgram program = new RecordsProgram())
            {
                string source = Path.Combine(program.Folder, "letter.rtf");
                // The source file gets a small RTF body; the final assert compares the saved copy
                // with it text for text.
                File.WriteAllText(source, @"{\rtf1 Dear «Name»}");
                // The file dialog needs the desktop folder to exist; WorkspaceTests' OnFileDialog
                // gives the same reason.
                Directory.CreateDirectory(Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory));
                // The key and the refusal are captured inside the handler and checked after the
                // program ends.
                object oid = null;
                Exception refused = null;
                StartTests.FirstStart(program, main =>
                {
                    // The new template is created in this object space, and the detail view below
                    // is built on the same space, so GetKeyValue can later read its key there.
                    IObjectSpace os = program.Application.CreateObjectSpace();
                    TemplateFile template = os.CreateObject<TemplateFile>();
                    // Registered before ShowView at the end of this callback, which opens the
                    // detail view.
                    program.OnWindow<DetailViewFormTemplate>(f =>
                    {
                        DetailView view = (DetailView)f.Frame.View;
                        // This nested handler answers the file dialog that the file button's click
                        // opens further down.
                        program.OnWindow<Form>(dialog =>
                        {
                            // The file dialog's editable combo box takes the path, and its Open
                            // button accepts it.
                            dialog.Controls.OfType<ComboBox>().First(c => c.DropDownStyle == ComboBoxStyle.DropDown).Text = source;
                            dialog.Controls.OfType<Button>().First(b => b.Text == "Open").PerformClick();
                        });
                        ((CheckEdit)view.FindItem("SelectExistTemplateFileCheckEdit").Control).Checked = true;
                        // Choosing an existing file but naming none: the save is refused.
                        refused = Assert.Throws<DevExpress.Persistent.Validation.ValidationException>(() => f.Frame.GetController<DetailViewController>().SaveAction.DoExecute());
                        ((ButtonEdit)view.FindItem("FilePropertyButtonEdit").Control).PerformClick(null);
                        // Once the file button has chosen the source file, the same save succeeds.
                        f.Frame.GetController<DetailViewController>().SaveAction.DoExecute();
                        // The key is read after the save so that it names the stored object.
                        oid = os.GetKeyValue(template);
                        f.Close();
                    });
                    // Opens the template in the view id used for new templates, on the object
                    // space that holds it.
                    ShowViewParameters svp = new ShowViewParameters(program.Application.CreateDetailView(os, "TemplateFile_DetailView_CreateNewEx", true, template));
                    // The main frame is the source, so the detail view's window handler above is
                    // the one that answers it.
                    program.Application.ShowViewStrategy.ShowView(svp, new ShowViewSource(main.Frame, null));
                });
                // The captured exception confirms that the save without a file name was refused.
                Assert.IsType<DevExpress.Persistent.Validation.ValidationException>(refused);
                using (IObjectSpace os = program.Application.CreateObjectSpace())
                {
                    // Exactly one stored template has this file name, so the refused save left no
                    // second copy.
                    Assert.Single(os.GetObjects<TemplateFile>(), t => t.FileName == "letter.rtf");
                    TemplateFile saved = (TemplateFile)os.GetObjectByKey(typeof(TemplateFile), oid);
                    Assert.Equal("letter.rtf", saved.FileName);
                    // The stored file at RealFileName has the same content as the chosen source.
                    Assert.Equal(File.ReadAllText(source), File.ReadAllText(saved.RealFileName));
                }
            }
        }

        /// <summary>The templates are listed with their own columns, none of the persistence layer's.</summary>
        [Fact]
        public void TemplatesAreListedWithTheirOwnColumns()
        {
            // Captures the grid's column names inside the window handler and checks them after the
            // program ends.
            using (RecordsProgram program = new RecordsProgram())
            {
                string[] columns = null;
                StartTests.FirstStart(program, main =>
                {
                    program.OnWindow<DetailViewFormTemplate>(f =>
                    {
                        // The list view's editor control is expected to be a DataGridView, and
                        // columns are compared by their Name.
                        columns = ((DataGridView)((DevExpress.ExpressApp.ListView)f.Frame.View).Editor.Control).Columns.Cast<DataGridViewColumn>().Select(c => c.Name).ToArray();
                        f.Close();
                    });
                    // The template list is shown in a new modal window; the handler above expects
                    // that window as a DetailViewFormTemplate.
                    ShowViewParameters svp = new ShowViewParameters { CreatedView = program.Application.CreateListView(program.Application.CreateObjectSpace(), typeof(TemplateFile), true), TargetWindow = TargetWindow.NewModalWindow };
                    program.Application.ShowViewStrategy.ShowView(svp, new ShowViewSource(null, null));
                });
                Assert.Contains("Name", columns);
                // Persistence-layer members such as IsLoading and IsDeleted must not show up as
                // columns.
                Assert.Empty(columns.Intersect(new[] { "IsLoading", "IsDeleted" }));
            }
        }
    }
}
