// Stand-in for XAF's action list of a controller (actions by id) and the action enumerations the program names.
using System.Collections.ObjectModel;
using System.Linq;

namespace DevExpress.ExpressApp.Actions
{
    /// <summary>A controller's actions: each action added once, and it belongs to the controller.</summary>
    public class ActionList : Collection<ActionBase>
    {
        readonly Controller owner;
        public ActionList(Controller owner) { this.owner = owner; }
        public ActionBase this[string id] { get { return this.FirstOrDefault(a => a.Id == id); } }
        protected override void InsertItem(int index, ActionBase item)
        {
            if (Contains(item)) return;
            item.Controller = owner;
            base.InsertItem(index, item);
        }
    }

    public enum SingleChoiceActionItemType { ItemIsMode, ItemIsOperation }
}

namespace DevExpress.Persistent.Base
{
    public enum PredefinedCategory { Unspecified, Edit, RecordEdit, View, Reports, Tools, Export, Filters, Search, FullTextSearch, ObjectsCreation, OpenObject, Options, Print, PopupActions, RecordsNavigation, Save, UndoRedo, Diagnostic, Appearance, Menu, Link, Unlink, Workflow }
}
