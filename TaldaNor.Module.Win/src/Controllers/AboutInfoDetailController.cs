/*
 * When the detail view "AboutInfo_DetailView" has its controls created, the controller fills two
 * of its items. A list box gets the loaded module assembly names, the dynamic module information,
 * the database file and the file storage directory, with a blank row after each group. A label
 * gets the version string. An item that is missing, has no control yet or has a control of another
 * type is skipped without error.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using DevExpress.ExpressApp;
using DevExpress.XtraEditors;
using TaldaNor.Configuration;

namespace TaldaNor.Module.Win.Controllers
{
    public class AboutInfoDetailController : ViewController<DetailView>
    {
        private IContainer components;

        public AboutInfoDetailController()
        {
            InitializeComponent();
            RegisterActions(components);
            // TargetViewId makes this controller activate only for the detail view with this id,
            // so the item lookups below run against that layout alone.
            TargetViewId = "AboutInfo_DetailView";
        }

        /// <summary>
        /// Runs after the base creates the item controls. Before that point, the Control properties
        /// read below would still be null.
        /// </summary>
        protected override void OnViewControlsCreated()
        {
            base.OnViewControlsCreated();
            var detailView = View;
            var modelNode = detailView.FindItem("SummaryInfo");
            if (modelNode != null)
            {
                if (modelNode.Control != null)
                {
                    var moduleInfoControl = modelNode.Control as ListBoxControl;
                    if (moduleInfoControl != null)
                    {
                        // Rows are built in group order, and an empty string gives a blank
                        // separator row. For example, two modules and no dynamic information give
                        // [A, B, "", databaseFile, storageDir, ""].
                        var modulesInformationList = new List<string>();
                        var result = Application.Modules.Select(m => m.AssemblyName);
                        if (result != null)
                        {
                            modulesInformationList.AddRange(result);
                            modulesInformationList.Add(string.Empty);
                        }
                        var dynamicModuleInformation = WindowsFormsModule.dynamicModuleManager.GetModulesInformation();
                        // When GetModulesInformation returns null, both that group and its
                        // separator row are left out.
                        if (dynamicModuleInformation != null)
                        {
                            modulesInformationList.AddRange(dynamicModuleInformation);
                            modulesInformationList.Add(string.Empty);
                        }
                        modulesInformationList.Add(Config.Data.AppSettings.DatabaseFile);
                        modulesInformationList.Add(Config.Data.AppSettings.FileStorageDirectoryAddress);
                        modulesInformationList.Add(string.Empty);
                        // A BindingSource with a null data member binds the list itself, so each
                        // string becomes one row of the list box.
                        moduleInfoControl.DataSource = new BindingSource(modulesInformationList, null);
                    }
                }
            }
            modelNode = detailView.FindItem("AboutText");
            if (modelNode != null)
            {
                if (modelNode.Control != null)
                {
                    var aboutTextControl = modelNode.Control as LabelControl;
                    if (aboutTextControl != null)
                    {
                        // Replaces any designed label text with the version string.
                        aboutTextControl.Text = CommonData.Tools.TaldaNorVersion.GetVersionString();
                    }
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new Container();
        }
    }
}
