/*
 * Adds a choice to the TemplateFile creation detail view: start from an empty template or load an
 * existing file from disk. When its view controls are created it finds two check edits and a
 * button edit by view item id, turns the check edits into a radio pair and wires the button edit
 * to a file dialog. When the object space commits, the current TemplateFile is filled either with
 * an empty file named Template.rtf or with the chosen file's contents. The control fields set in
 * OnViewControlsCreated are read at commit time. If any of those controls is missing, the commit
 * leaves the file untouched.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.Editors;
using DevExpress.ExpressApp.Utils;
using DevExpress.ExpressApp.Win.Editors;
using DevExpress.Persistent.Validation;
using DevExpress.ExpressApp;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.DXErrorProvider;

using TaldaNor.FileSystemData.BusinessObjects;
using TaldaNor.Module.BusinessObjects;
using TaldaNor.Module;


using System.IO;

namespace TaldaNor.Module.Win.Controllers
{
    public class TemplateFileDetailViewController : ViewController<DetailView>
    {
        /// <summary>
        /// Group name passed to CaptionHelper for every localized text this controller reads.
        /// </summary>
        public const string LocalizationGroupId = "TemplateFileDetailViewController";

        private CheckEdit createEmptyTemplateCheckEdit;
        private CheckEdit selectExistTemplateFileCheckEdit;
        private ButtonEdit selectFileButtonEdit;
        private IContainer components;
        /// <summary>
        /// Marks the button edit when no source file was given at commit; the mark is cleared when
        /// the path changes or the radio choice changes.
        /// </summary>
        private DXErrorProvider errorProvider = new DXErrorProvider();

        public TemplateFileDetailViewController()
        {
            // The container must exist before RegisterActions receives it.
            this.InitializeComponent();
            RegisterActions(this.components);
            // Limits the controller to views with exactly this id.
            this.TargetViewId = "TemplateFile_DetailView_CreateNewEx";
        }

        protected override void OnActivated()
        {
            base.OnActivated();

            FileObjectDetailController controller = Frame.GetController<FileObjectDetailController>();
            if (controller != null)
            {
                ActionBase action = controller.Actions["OpenFileLocation"];
                if (action != null)
                {
                    // Deactivates OpenFileLocation under the key "CreateNewContext" while this
                    // controller is active.
                    action.Active.SetItemValue("CreateNewContext", false);
                }
            }
            // Paired with the unsubscribe in OnDeactivated, so the handler doesn't stay attached
            // to the object space.
            this.ObjectSpace.Committing += ObjectSpace_Committing;
        }

        protected override void OnDeactivated()
        {
            this.ObjectSpace.Committing -= ObjectSpace_Committing;
            FileObjectDetailController controller = Frame.GetController<FileObjectDetailController>();
            if (controller != null)
            {
                ActionBase action = controller.Actions["OpenFileLocation"];
                if (action != null)
                {
                    // Removes only this controller's key, so the action's activity depends again
                    // on its other reasons.
                    action.Active.RemoveItem("CreateNewContext");
                }
            }
            base.OnDeactivated();
        }

        protected override void OnViewControlsCreated()
        {
            base.OnViewControlsCreated();

            // Each lookup may return null when the item is absent or its control has another type,
            // hence the null checks below.
            this.selectFileButtonEdit = GetControl<ButtonEdit>("FilePropertyButtonEdit");
            this.createEmptyTemplateCheckEdit = GetControl<CheckEdit>("CreateEmptyTemplateFileCheckEdit");
            this.selectExistTemplateFileCheckEdit = GetControl<CheckEdit>("SelectExistTemplateFileCheckEdit");
            if (selectFileButtonEdit != null)
            {
                // Read-only so the path can be set only through the dialog.
                selectFileButtonEdit.Properties.ReadOnly = true;
                selectFileButtonEdit.ButtonClick += (object o, ButtonPressedEventArgs a) =>
                {
                    try
                    {
                        OpenFileDialog dlg = new OpenFileDialog()
                        {
                            CheckFileExists = true,
                            Multiselect = false,
                            CheckPathExists = true,
                            Filter = "Rtf Files (.rtf)|*.rtf|All Files (*.*)|*.*"
                        };
                        if (dlg.ShowDialog() == DialogResult.OK)
                        {
                            var currObject = View.CurrentObject;
                            if (currObject != null)
                            {
                                TemplateFile file = currObject as TemplateFile;
                                if (file != null)
                                {
                                    string filePath = dlg.FileName;
                                    // Only the editor's value changes here; the path is read and
                                    // the file loaded at commit.
                                    selectFileButtonEdit.EditValue = filePath;
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // Dialog failures reach the user wrapped as UserFriendlyException.
                        throw new UserFriendlyException(ex);
                    }
                };
            }
            if (createEmptyTemplateCheckEdit != null && selectExistTemplateFileCheckEdit != null && selectFileButtonEdit != null)
            {
                createEmptyTemplateCheckEdit.Text = CaptionHelper.GetLocalizedText(LocalizationGroupId, "CreateEmptyTemplateCheckEdit_Text");
                selectExistTemplateFileCheckEdit.Text = CaptionHelper.GetLocalizedText(LocalizationGroupId, "SelectExistTemplateFileCheckEdit_Text");

                createEmptyTemplateCheckEdit.AutoSizeInLayoutControl = true;
                selectExistTemplateFileCheckEdit.AutoSizeInLayoutControl = true;
                selectFileButtonEdit.AutoSizeInLayoutControl = true;

                createEmptyTemplateCheckEdit.Properties.CheckStyle = CheckStyles.Radio;
                selectExistTemplateFileCheckEdit.Properties.CheckStyle = CheckStyles.Radio;

                // The same RadioGroupIndex makes the two check edits mutually exclusive, so
                // checking one unchecks the other. The handler on the first one therefore sees
                // both kinds of switch.
                createEmptyTemplateCheckEdit.Properties.RadioGroupIndex = 0;
                selectExistTemplateFileCheckEdit.Properties.RadioGroupIndex = 0;
                // Empty template is the default, so the file picker starts disabled.
                createEmptyTemplateCheckEdit.Checked = true;
                selectFileButtonEdit.Enabled = !createEmptyTemplateCheckEdit.Checked;
                createEmptyTemplateCheckEdit.CheckedChanged += (object o, EventArgs a) =>
                {
                    selectFileButtonEdit.Enabled = !createEmptyTemplateCheckEdit.Checked;
                    errorProvider.SetError(selectFileButtonEdit, null);
                };
                selectFileButtonEdit.EditValueChanged += (object o, EventArgs a) =>
                {
                    errorProvider.SetError(selectFileButtonEdit, null);
                };
            }
        }

        private void ObjectSpace_Committing(object sender, CancelEventArgs e)
        {
            try{
            if (createEmptyTemplateCheckEdit != null && selectExistTemplateFileCheckEdit != null && selectFileButtonEdit != null)
            {
                var currObject = View.CurrentObject;
                if (currObject != null)
                {
                    TemplateFile file = currObject as TemplateFile;
                    if (file != null)
                    {
                        // The storage place is the template type's string, an underscore and a new
                        // GUID. If the type prints as X, the result is "X_" plus a 36-character
                        // GUID, different on each commit.
                        string filePlace = file.TemplateType.ToString() + "_" + Guid.NewGuid().ToString();
                        // Name used for an empty template. It is replaced by the source file's
                        // name when a file is loaded.
                        string fileName = "Template.rtf";

                        bool createEmptyTemplate = createEmptyTemplateCheckEdit.Checked;
                        if (!createEmptyTemplate)
                        {
                            // The value is a string only because the dialog handler assigns one;
                            // it stays null until a file is picked.
                            string sourceFile = (string)selectFileButtonEdit.EditValue;
                            if (string.IsNullOrEmpty(sourceFile))
                            {
                                string errorMessage = CaptionHelper.GetLocalizedText(LocalizationGroupId, "TemplateFileMustBeSpecified");
                                errorProvider.SetError(selectFileButtonEdit, errorMessage);
                                // Builds a validation result with no rule in the Save context, so
                                // the message reaches the user through XAF's validation handling.
                                // The error provider also marks the field.
                                var ruleValidationResult = new RuleValidationResult((IRule)null, file, ValidationState.Invalid, errorMessage);
                                var ruleResultItem = new RuleSetValidationResultItem(file, ContextIdentifier.Save, null, ruleValidationResult);
                                var ruleResult = new RuleSetValidationResult();
                                ruleResult.AddResult(ruleResultItem);
                                throw new ValidationException("string.IsNullOrEmpty(sourceFile)", ruleResult);
                            }
                            // For "C:\docs\a.rtf" this gives "a.rtf".
                            fileName = System.IO.Path.GetFileName(sourceFile);
                            System.IO.Stream sourceStream = null;
                            try
                            {
                                // FileShare.ReadWrite lets the file open even while another
                                // process has it open for writing.
                                sourceStream = System.IO.File.Open(sourceFile, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.ReadWrite);
                                file.LoadFromStream(filePlace, fileName, sourceStream);
                            }
                            finally
                            {
                                // Runs even when LoadFromStream throws, so the source file handle
                                // is always released.
                                if (sourceStream != null)
                                {
                                    sourceStream.Close();
                                    sourceStream = null;
                                }
                            }
                        }
                        else
                        {
                            file.InitEmptyFile(filePlace, fileName);
                        }
                    }
                }
            }
            }
            catch (ValidationException)
            {
                // Rethrown as is, so the validation result isn't wrapped by the general handler
                // below.
                throw;
            }
            catch (Exception ex)
            {
                // Every other failure is rethrown wrapped as
                // a UserFriendlyException.
                throw new UserFriendlyException(ex);
            }
        }

        /// <summary>
        /// Returns the control of the view item with the given id. It returns null when the item or
        /// its control is missing, or when the control is not a T.
        /// </summary>
        private T GetControl<T>(string id) where T : Control
        {
            T resultControl = default(T);
            ViewItem viewItem = View.FindItem(id);
            if (viewItem != null && viewItem.Control != null)
            {
                resultControl = (viewItem.Control as T);
            }
            return resultControl;
        }

        protected override void Dispose(bool disposing)
        {
            // The container is disposed only on an explicit dispose, not during finalization.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates the container that the constructor hands to RegisterActions and that Dispose
        /// releases.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
        }
    }
}
