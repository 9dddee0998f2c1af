/*
 * Provides the options page for the conclusion template library. It binds the designer's gallery,
 * buttons and text boxes to a LibraryInterface, which handles add, delete, reorder, naming, icon
 * and shortcut editing. This page adds only Main-type filtering, opening a template file in an
 * external program, and the Edited marking. The host dialog calls InitializePage to attach the
 * shared library and SaveConfigParameters to commit it. SessionOver then detaches the library
 * until the next InitializePage. TuneView scales the page once, localizes its text and fits the
 * label widths.
 */
using System;
using System.Diagnostics;
using System.Windows.Forms;

using Elegant.Ui;

using Ralvidor.CommonData;
using Ralvidor.CommonData.GallerySupport;
using Ralvidor.Essentials;
using Ralvidor.EEG9.Controls;

using Strings = Ralvidor.EEG9.Properties.Strings;

namespace Ralvidor.EEG9 
{
    ///<summary>
    /// A class that implements an option page for working with conclusion templates.
    ///</summary>
    internal partial class ConclusionTemplatesOptionsPage : ParametersPageBase
    {
        ///<summary>
        /// Library interface for the conclusion templates.
        ///</summary>
        private LibraryInterface<ConclusionTemplate> li;

        ///<summary>
        /// Not visible button for external management.
        ///</summary>
		private Elegant.Ui.Button DummyButton;

		#region Class Service Code
		/// <summary>
		/// Gives the base page the root layout table that the designer fills with all of this
		/// page's controls.
		/// </summary>
		override public TableLayoutPanel GetTableLayoutPanel()
		{
			return tableLayoutPanelMain;
		}

        ///<summary>
        /// Constructor of class.
        ///<param name="AppOptDlg">The owner of the page is the "Application options" dialog box.</param>
        ///</summary>
		internal ConclusionTemplatesOptionsPage(
			ApplicationOptionsDlg AppOptDlg, 
            ShortсutRemapDelegate<ConclusionTemplate> remap = null, 
            ShortCutRemoveDelegate<ConclusionTemplate> remove = null
            )
			: base(AppOptDlg,false)
		{
			// The designer controls must exist before SetupLibraryInterface hands them to the
			// library interface; otherwise it would receive null fields.
			InitializeComponent();
            SetupLibraryInterface(remap, remove);
			ProcessControls(this);
		}
        
        private void SetupLibraryInterface(
            ShortсutRemapDelegate<ConclusionTemplate> remap,
            ShortCutRemoveDelegate<ConclusionTemplate> remove)
        {
            // This button is never added to any control collection, so it stays invisible. It is
            // registered as the library's copy button, and its Enabled state drives the visible
            // copy and edit buttons.
            DummyButton = new Elegant.Ui.Button();
            li = new LibraryInterface<ConclusionTemplate>(CreateDefaultConclusionTemplate)
            {
                VisibleItems = IsVisibleItem,
                ActionAllowed = IsEditableItem,

                ButtonAdd = buttonAddTemplate,
                ButtonCopy = DummyButton,//We cannot set the buttonAdd due to all items will be unvisible.
                ButtonDelete = buttonDeleteTemplate,
                ButtonMoveDown = buttonDownTemplate,
                ButtonMoveUp = buttonUpTemplate,

                GalleryIcon = galleryTemplateIcon,
                GalleryLibrary = galleryTemplates,

                TextBoxName = textBoxTemplateName,
                IconPattern = "Concl_{0}",
                TextBoxShortcut = new TextBoxShortcutWrapper<ConclusionTemplate>(textBoxTemplateShortcut, remap, remove),

                ParentControl = this
            };
            
            // These handlers add page-specific behaviour on top of what the library interface
            // wires for the buttons it was given. The edit button is not among those buttons.
            li.BeforeCurrentItemChanged += new EventHandler(libraryInterface_BeforeCurrentItemChanged);
            buttonEditTemplate.Click += new System.EventHandler(buttonEditTemplate_Click);
            buttonCopyTemplate.Click += new System.EventHandler(buttonCopyTemplate_Click);
            galleryTemplates.PreviewMouseDown += new Elegant.Ui.PreviewMouseEventHandler(galleryTemplates_PreviewMouseDown);

            // EnabledChanged fires only on a change, so the two assignments below copy the
            // starting state once. Afterwards the handler keeps both buttons in step with the
            // hidden button.
            DummyButton.EnabledChanged += new EventHandler(DummyButton_EnabledChanged);
            buttonCopyTemplate.Enabled = DummyButton.Enabled;
            buttonEditTemplate.Enabled = DummyButton.Enabled;
		}

        ///<summary>
        /// Creating a new pattern.
        ///</summary>
        private ConclusionTemplate CreateDefaultConclusionTemplate()
        {
            // The new item comes from the program-wide template list. If that returns null, no
            // parameters are set and null is passed back to the library interface.
            ConclusionTemplate initializer = Program.ConclusionTemplateList.GenerateSimpleConclusionTemplate();
            if (initializer != null)
            {
                // New templates start flagged Edited, with the localized default name. The
                // thumbnail "Concl_00" follows the IconPattern form "Concl_{0}".
                initializer.Parameters = new LibraryItemParameters
                {
                    Name = Strings.ConclusionTemplateOptionsPage_NewConclusionTemplate,
                    Status = LibraryItemStatus.Edited,
                    Thumbnail = "Concl_00"
                };
            }
            return initializer;
        }

        /// <summary>
        /// Are conclusion template visible in list of a templates of current type?
        /// </summary>
        private bool IsVisibleItem(ConclusionTemplate tempate)
        {
            // Filter used by the library interface. Only Main-type templates appear in the
            // gallery; other types stay in the library but are hidden.
            bool res = false;
            if (tempate.TemplateType == ConclusionTemplateType.Main)
            {
                res = true;
            }
            
            return res;
        }

        /// <summary>
        /// Is it possible to edit conclusion template?
        /// </summary>
        private bool IsEditableItem(ConclusionTemplate tempate, Application_Options.LibraryInterface.ActionControlElement element)
        {
            // Every action on every template is allowed here, whatever the control element.
            return true;//We will check it on start of the report generation.
        }

        private void libraryInterface_BeforeCurrentItemChanged(object sender, EventArgs e)
        {
            // The interface comes from sender. When there is no current item, nothing is marked.
            LibraryInterface<ConclusionTemplate> li = sender as LibraryInterface<ConclusionTemplate>;
            if (li != null && li.CurrentItem != null)
            {
                // Flags the item that is losing focus as Edited, so changes made through the name,
                // shortcut or icon controls are kept. SaveConfigParameters raises this same event
                // to flag the last selected item.
                li.CurrentItem.Parameters.Status = LibraryItemStatus.Edited;
            }
        }

        ///<summary>
        /// Handler for click event at edit template.
        ///</summary>
        ///<param name="sender">The button instance.</param>
        ///<param name="e">Event's parameters.</param>
        private void buttonEditTemplate_Click(object sender, EventArgs e)
        {

            // With no current selection, the click does nothing.
            if (li != null && li.CurrentItem != null)
            {
                ConclusionTemplate template = li.CurrentItem;
                if (template != null)
                {
                    OpenTemplateWithDefaultProgram(template);
                }
            }
        }

        ///<summary>
        /// Handler for click event at duplicate template.
        ///</summary>
        ///<param name="sender">The button instance.</param>
        ///<param name="e">Event's parameters.</param>
        private void buttonCopyTemplate_Click(object sender, EventArgs e)
        {
            // Forwards the click to the hidden button registered as ButtonCopy, so the library
            // interface's copy handling runs for the current item.
            DummyButton.PerformClick();
        }

        ///<summary>
        /// The event handler for controlling the state of buttons for default template settings.
        ///<param name="sender">The button instance.</param>
        ///<param name="e">Event's parameters.</param>
        ///</summary>
		private void DummyButton_EnabledChanged(object sender, EventArgs e)
		{
            buttonCopyTemplate.Enabled = DummyButton.Enabled;
            buttonEditTemplate.Enabled = DummyButton.Enabled;
		}

        ///<summary>
        /// Gallery item - selected template type - mouse double clicked.
        ///</summary>
        ///<param name="sender">The gallery instance.</param>
        ///<param name="e">Event's parameters.</param>
        private void galleryTemplates_PreviewMouseDown(object sender, Elegant.Ui.PreviewMouseEventArgs e)
        {
            // Acts only on the second press of a double click. Single clicks pass through to the
            // gallery's normal selection.
            if (e.Clicks == 2)
            {
                GalleryItemControl target = e.Target as GalleryItemControl;
                if (target != null)
                {
                    // Only items that wrap a non-null ConclusionTemplate are opened. Clicks
                    // elsewhere in the gallery, or on other item types, are ignored.
                    GalleryValue<ConclusionTemplate> select = target.GalleryItem as GalleryValue<ConclusionTemplate>;
                    if (select != null && select.Value != null)
                    {
                        ConclusionTemplate template = select.Value;
                        if (template != null)
                        {
                            OpenTemplateWithDefaultProgram(template);
                        }
                    }
                }
            }
        }

        private void OpenTemplateWithDefaultProgram(ConclusionTemplate template)
        {
            Process proc = null;
            try
            {
                // The template's file name is obtained and a process is started with it. Any
                // exception from extraction or start is caught and reported as FileOpenError
                // instead of reaching the UI event.
                string templatFileName = template.ExtractFileName();
                proc = new System.Diagnostics.Process();
                proc.StartInfo = new System.Diagnostics.ProcessStartInfo(templatFileName);
                proc.Start();
            }
            catch
            {
                ErrorManager.ProcessError(EEG9ErrorCode.FileOpenError);
            }
            finally
            {
                // Disposing releases only this Process object's handle; the started program keeps
                // running.
                if (proc != null)
                    proc.Dispose();
            }
        }

        ///<inheritdoc />
        public override void InitializePage()
        {
            // The shared library is assigned first, because the calls below read li.Library.
            this.li.Library = AppSharedData.ConclusionTemplateLib;

            this.li.PopulateIconsGallery();

			this.li.UpdateMainGalleryEnvironment(
				this.li.Library.InItem,
				true, true,
				null);

			// The "as" cast yields null if InItem is not a ConclusionTemplate, and that null is
			// passed on to SetCurrentItem.
			ConclusionTemplate currentTemplate = this.li.Library.InItem as ConclusionTemplate;
			this.li.SetCurrentItem(currentTemplate);
		}

        ///<inheritdoc />
        public override void AfterPageEnter()
        {
            // Item width is set after the page is entered, when the gallery has its displayed
            // size.
            GalleryExt.SetGalleryItemWidth(galleryTemplates);
        }

        ///<inheritdoc />
        public override void SaveConfigParameters()
        {
            // Marks the still-selected template as Edited through
            // libraryInterface_BeforeCurrentItemChanged. The OR then adds the conclusion-template
            // flag while keeping flags other pages have set.
            this.li.FireBeforeCurrentItemChanged();

            AppSharedData.ComplexUpdateSelectorScope |= SelectorScope.UpdateConclusionTemplates;
        }

        ///<inheritdoc />
        public override void SessionOver()
        {
            // Detaches the shared library; InitializePage attaches it again for the next session.
            this.li.Library = null;
        }

        #region ISizingAndSpacing
        ///<inheritdoc />
        public override void TuneView()
        {
            // Layout is suspended across scaling, text and size changes, and resumed in finally
            // even if one of them throws.
            try
            {
                this.SuspendLayout();

                // DPI scaling runs once per page, because scaling again on each TuneView would
                // compound the sizes.
                if (!this.PageScaled)
                {
                    SizingAndSpacing.ScaleFormDpi(this);
                    this.PageScaled = true;
                }

                // Text is localized before resizing, because the label widths below are measured
                // from the current text.
                this.Localize();

                this.ResizeControls();
            }
            finally
            {
                this.ResumeLayout(false);
            }
        }

        private void ResizeControls()
        {
            // The three labels sit left of the name, shortcut and icon controls in the flow panel.
            // Making them one width lines those controls up in a column.
            Elegant.Ui.Control[] controls = new Elegant.Ui.Control[]
            { 
                labelTemplateName,
                this.labelTemplateShortcut,
                this.labelTemplateIcon
            };

            foreach (Elegant.Ui.Label c in controls)
            {
                SizingAndSpacing.SetLabelWidth(c, true);
            }

            SizingAndSpacing.EqualizeControlsWidth(controls, false);

            // Replaces the designer's item height of 40 with 36 scaled by the system factor,
            // truncated by the cast. For example, 1.25 gives 45 and 1.5 gives 54.
            this.galleryTemplates.ItemHeight = (int)(36 * SizingAndSpacing.systemScaleFactor);
        }

        private void Localize()
        {
            this.labelCaption.Text = Strings.ConclusionTemplateOptionsPage_labelCaption_Text;

            this.separatorTemplatesLibrary.Text = Strings.ConclusionTemplateOptionsPage_SeparatorTemplates_Text;
            // The separator is invalidated so that it repaints with its new text.
            this.separatorTemplatesLibrary.Invalidate();

            this.labelTemplateName.Text = Strings.ApplicationOptionsDlg_labelName;
            this.labelTemplateShortcut.Text = Strings.ApplicationOptionsDlg_labelShortcut;
            this.labelTemplateIcon.Text = Strings.ApplicationOptionsDlg_labelIcon;

            this.galleryTemplateIcon.ScreenTip.Text = Strings.ConclusionTemplatesOptionsPage_TemplateIcon_Tip;
            this.textBoxTemplateShortcut.ScreenTip.Text = Strings.ConclusionTemplatesOptionsPage_textBoxTemplateShortcut_Tip;
            this.textBoxTemplateName.ScreenTip.Text = Strings.ConclusionTemplatesOptionsPage_textBoxTemplateName_Tip;
            
            // Tooltips for the six library buttons; the hidden copy button has none.
            buttonAddTemplate.ScreenTip.Text = Strings.ConclusionTemplatesOptionsPage_buttonAddTemplate_Tip;
            buttonEditTemplate.ScreenTip.Text = Strings.ConclusionTemplatesOptionsPage_buttonEditTemplate_Tip;
            buttonCopyTemplate.ScreenTip.Text = Strings.ConclusionTemplatesOptionsPage_buttonCopyTemplate_Tip;
            buttonUpTemplate.ScreenTip.Text = Strings.ConclusionTemplatesOptionsPage_buttonUpTemplate_Tip;
            buttonDownTemplate.ScreenTip.Text = Strings.ConclusionTemplatesOptionsPage_buttonDownTemplate_Tip;
            buttonDeleteTemplate.ScreenTip.Text = Strings.ConclusionTemplatesOptionsPage_buttonDeleteTemplate_Tip;
        }
        #endregion
#endregion
    }
}
