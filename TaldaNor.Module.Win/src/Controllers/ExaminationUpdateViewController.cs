/*
 * Refreshes patient and examination views when an application module implementing IViewUpdater
 * raises Update or UpdateObject. Those events may come from other threads, so both handlers Post
 * their work to the SynchronizationContext captured at activation and check first that the
 * controller still has a View. UpdateObject reloads one object, and Update refreshes the whole
 * object space, committing pending changes first in most views. The public Refresh refreshes the
 * controller's object space and those of nested frames, each distinct one once.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Editors;
using System.Threading;
using System.Collections;
using Nostrum.XDynamicModule;
using TaldaNor.Module.BusinessObjects;


namespace TaldaNor.Module.Win.Controllers
{
    public class ExaminationUpdateViewController : ViewController
    {
        public ExaminationUpdateViewController()
        {
            InitializeComponent();
            // Target required Views (via the TargetXXX properties) and create their Actions.
            RegisterActions(components);
        }

        IViewUpdater viewUpdater;
        SynchronizationContext syncContext;
        private System.ComponentModel.IContainer components;

        protected override void OnActivated()
        {
            // Activation must run on a thread with a synchronization context, because both
            // handlers call Post on this field.
            syncContext = SynchronizationContext.Current;
            if (View.Id == "IPatient_WorkspaceListView" ||
                View.Id == "IExamination_CompactListView" ||
                View.Id == "IExamination_ListView" ||
                View.Id == "IExamination_DetailView" ||
                View.Id == "IPatient_DetailView" ||
                View.Id == "IPatient_ListView")
            {
                foreach (var module in Application.Modules)
                {
                    // Only the first module that implements IViewUpdater is subscribed, because
                    // the loop breaks after it.
                    viewUpdater = module as IViewUpdater;
                    if (viewUpdater != null)
                    {
                        viewUpdater.Update += new EventHandler(updater_Update);                        
                        viewUpdater.UpdateObject += new Action<object>(viewUpdater_UpdateObject);
                        break;
                    }
                }
            }
            base.OnActivated();
        }

        protected override void OnDeactivated()
        {            
            if (viewUpdater != null)
            {
                viewUpdater.Update -= new EventHandler(updater_Update);
                viewUpdater.UpdateObject -= new Action<object>(viewUpdater_UpdateObject);
            }
            base.OnDeactivated();
        }

        void viewUpdater_UpdateObject(object obj)
        {
            // Post runs asynchronously, so by the time the callback runs the controller may have
            // been deactivated and View may be null.
            syncContext.Post((state) => 
            {
                if (View == null)
                {
                    return;
                }
                if (obj != null)
                {
                    IObjectSpace os = View.ObjectSpace;
                    try
                    {
                        // If reloading fails with CannotLoadObjectsException, the whole object
                        // space is refreshed instead.
                        os.ReloadObject(obj);
                        View.Refresh();
                    }
                    catch (DevExpress.Xpo.Exceptions.CannotLoadObjectsException)
                    {
                        os.Refresh();
                    }
                }
                // A detail view whose current object is gone after the reload is closed.
                if (View is DetailView)
                {
                    object currentObjectFromView = View.CurrentObject;
                    if (currentObjectFromView == null)
                    {
                        View.Close();
                    }
                }
            }, null);
        }

        void updater_Update(object sender, EventArgs e)
        {
            syncContext.Post(_ => 
            {
                if (View == null)
                {
                    return;
                }
                IObjectSpace os = null;
                try
                {
                    if (View.Id == "IPatient_WorkspaceListView")
                    {
                        View.ObjectSpace.Refresh();
                    }
                    else if(View.Id == "IExamination_CompactListView")
                    {
                        // The compact examination list is refreshed only when its editor is a
                        // GridListEditor.
                        DevExpress.ExpressApp.Win.Editors.GridListEditor lew = ((ListView)View).Editor as DevExpress.ExpressApp.Win.Editors.GridListEditor;
                        if (lew != null)
                        {
                            View.ObjectSpace.Refresh();
                        }
                    }
                    else
                    {
                        os = View.ObjectSpace;
                        // In the other listed views, pending edits are committed before the object
                        // space is refreshed.
                        if (os.IsModified)
                        {
                            os.CommitChanges();
                        }
                        os.Refresh();
                        if (View is DetailView)
                        {
                            object currentObjectFromView = View.CurrentObject;
                            if (currentObjectFromView == null)
                            {
                                View.Close();
                            }
                        }
                    }
                }
                
                catch (Exception ex)
                {
                    // Errors are logged through Tracer and not rethrown, so a failed refresh does
                    // not surface from the posted callback.
                    DevExpress.Persistent.Base.Tracing.Tracer.LogError(ex);
                }
            }, null);
        }

        public void Refresh()
        {
            // Holds each object space already refreshed; Contains compares references, so a space
            // shared by nested frames is refreshed only once.
            IList osActions = new List<IObjectSpace>();

            if (ObjectSpace != null)
            {
                ObjectSpace.Refresh();
                osActions.Add(ObjectSpace);
            }

            if (View is CompositeView)
            {
                // Nested frames without a view or an object space are skipped.
                foreach (IFrameContainer frameContainer in ((CompositeView)View).GetItems<IFrameContainer>())
                {
                    if (frameContainer.Frame != null)
                    {
                        if (frameContainer.Frame.View != null)
                        {
                            if (frameContainer.Frame.View.ObjectSpace != null)
                            {
                                if (!osActions.Contains(frameContainer.Frame.View.ObjectSpace))
                                {
                                    frameContainer.Frame.View.ObjectSpace.Refresh();
                                    osActions.Add(frameContainer.Frame.View.ObjectSpace);
                                }
                            }
                        }
                    }
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
        }
    }
}
