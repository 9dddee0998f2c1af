/*
 * Adds a "File Location" action, in the Reports category, to detail views of
 * FileSystemStoreObject. The action opens the folder that holds the object's RealFileName. Nothing
 * happens when there is no current object, when the object is of another type, when the name is
 * empty or when the folder does not exist. Any exception is rethrown as UserFriendlyException.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using DevExpress.Persistent.Base;
using TaldaNor.FileSystemData.BusinessObjects;

namespace TaldaNor.Module.Win.Controllers
{
    public class FileObjectDetailController : ViewController<DetailView>
    {
        private IContainer components;

        public FileObjectDetailController()
        {
            InitializeComponent();
            RegisterActions(components);
            TargetObjectType = typeof(FileSystemStoreObject);
            // The action is created on the components container and then added to Actions by hand,
            // because it is not declared through a constructor that takes a controller.
            SimpleAction FileObjDetailAction = new SimpleAction(components)
                                                   {
                                                       Id = "OpenFileLocation",
                                                       Caption = "File Location",
                                                       ToolTip = "Open File Location",
                                                       Category = PredefinedCategory.Reports.ToString(),
                                                   };

            FileObjDetailAction.Execute += FileObjDetailAction_Execute;
            Actions.Add(FileObjDetailAction);
        }

        void FileObjDetailAction_Execute(object sender, SimpleActionExecuteEventArgs e)
        {
            try
            {
                object cObject = View.CurrentObject;
                if (cObject != null)
                {
                    var fObject = cObject as FileSystemStoreObject;
                    if (fObject != null)
                    {
                        String fileName = fObject.RealFileName;
                        if (!String.IsNullOrEmpty(fileName))
                        {
                            // Takes the folder part of the path, for example "D:\Data\rec.edf"
                            // gives "D:\Data". A missing folder is skipped by the Exists check.
                            String location = Path.GetDirectoryName(fileName);
                            if (Directory.Exists(location))
                            {
                                // Starting a process with a folder path lets the Windows shell
                                // open that folder in its file browser.
                                Process.Start(location);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                throw new UserFriendlyException(ex);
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
