// Stand-in for XAF's action list of a controller (actions by id) and the action enumerations the program names.
using System.Collections.Generic;
using System.Linq;

namespace DevExpress.ExpressApp.Actions
{
    public class ActionList : List<ActionBase>
    {
        public ActionBase this[string id] { get { return this.FirstOrDefault(a => a.Id == id); } }
    }

    public enum SingleChoiceActionItemType { ItemIsMode, ItemIsOperation }
}

namespace DevExpress.Persistent.Base
{
    public enum PredefinedCategory { Unspecified, Edit, RecordEdit, View, Reports, Tools, Export, Filters, Search, FullTextSearch, ObjectsCreation, OpenObject, Options, Print, PopupActions, RecordsNavigation, Save, UndoRedo, Diagnostic, Appearance, Menu, Link, Unlink, Workflow }
}
