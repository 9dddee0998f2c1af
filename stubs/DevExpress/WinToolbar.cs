// Stand-in for the XAF Windows templates' action containers: a plain tool strip of a frame's actions (a window's or a nested frame's).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Data.Filtering;
using DevExpress.ExpressApp.Actions;

namespace DevExpress.ExpressApp.Win.Templates
{
    /// <summary>
    /// One item an action of the frame's active controllers: shown while the action is active and
    /// targets the frame's view, enabled while it is enabled and the view's selection fits it; a
    /// choice action lists its active items. An action's error goes to the thread's exception
    /// handler, as an error of a window's message does.
    /// </summary>
    public static class ActionsToolbar
    {
        /// <summary>After an action has run: what the caller gives, else each item follows its action again (the view's objects may have changed).</summary>
        public static void Fill(ToolStrip toolbar, Frame frame, Action executed)
        {
            List<Action> syncs = new List<Action>();
            Action after = executed ?? (() => syncs.ForEach(s => s()));
            foreach (ActionBase action in frame.Controllers.Where(c => c.IsActivated).SelectMany(c => c.Actions).Where(a => a.Category != "PopupActions" && a.Category != "ListView"))
                toolbar.Items.Add(Item(action, frame, after, syncs));
        }

        static ToolStripItem Item(ActionBase action, Frame frame, Action executed, List<Action> syncs)
        {
            string caption = action.Caption ?? action.Id;
            SingleChoiceAction choice = action as SingleChoiceAction;
            ToolStripItem item;
            if (choice != null)
            {
                // The choices as they are when the button is pressed, in a menu below it.
                item = new ToolStripButton(caption + " \u25BE");
                item.Click += (s, e) =>
                {
                    ContextMenuStrip menu = new ContextMenuStrip();
                    AddChoices(menu.Items, choice.Items, chosen => Run(() => choice.DoExecute(chosen), executed));
                    menu.Show(item.Owner, item.Bounds.Left, item.Bounds.Bottom);
                };
            }
            else item = new ToolStripButton(caption, null, (s, e) => Run(() => Execute(action, frame), executed));
            item.Tag = action;
            Action sync = () =>
            {
                // An item of a closed toolbar follows nothing.
                if (item.Owner != null && item.Owner.IsDisposed) return;
                View view = frame.View;
                bool available = action.Active && view != null && Targets(action, view) && (choice == null || choice.Items.Any(i => i.Active));
                // Mono lays out again only the toolbar of an item shown before: one that comes up places itself by a new layout.
                if (available != item.Available) { item.Available = available; if (item.Owner != null) item.Owner.PerformLayout(); }
                item.Enabled = action.Enabled && view != null && SelectionFits(action, view);
            };
            action.Active.ResultValueChanged += (s, e) => sync();
            action.Enabled.ResultValueChanged += (s, e) => sync();
            if (frame.View != null) frame.View.CurrentObjectChanged += (s, e) => sync();
            syncs.Add(sync);
            sync();
            return item;
        }

        static void AddChoices(ToolStripItemCollection items, ChoiceActionItemCollection choices, Action<ChoiceActionItem> execute)
        {
            foreach (ChoiceActionItem choice in choices.Where(c => c.Active))
            {
                ChoiceActionItem chosen = choice;
                ToolStripMenuItem menu = new ToolStripMenuItem(choice.Caption ?? choice.Id) { Enabled = choice.Enabled };
                if (choice.Items.Count > 0) AddChoices(menu.DropDownItems, choice.Items, execute);
                else menu.Click += (s, e) => execute(chosen);
                items.Add(menu);
            }
        }

        static void Execute(ActionBase action, Frame frame)
        {
            SimpleAction simple = action as SimpleAction;
            if (simple != null) simple.DoExecute();
            PopupWindowShowAction popup = action as PopupWindowShowAction;
            if (popup != null)
                using (WinWindow window = new PopupWindowShowActionHelper(popup).CreatePopupWindow(frame.Application, false))
                    window.ShowDialog();
        }

        /// <summary>Runs an action (its error goes to the thread's exception handler), then what follows it.</summary>
        public static void Run(Action run, Action executed)
        {
            try { run(); }
            catch (Exception e) { Application.OnThreadException(e); }
            if (executed != null) executed();
        }

        /// <summary>A view controller's action: its own view id, kind, object type and nesting fit the view.</summary>
        static bool Targets(ActionBase action, View view)
        {
            if (!(action.Controller is ViewController)) return true;
            if (!string.IsNullOrEmpty(action.TargetViewId) && !action.TargetViewId.Split(';').Contains(view.Id)) return false;
            if (action.TargetViewType == ViewType.DetailView && !(view is DetailView) || action.TargetViewType == ViewType.ListView && !(view is ListView)) return false;
            if (action.TypeOfView != null && !action.TypeOfView.IsInstanceOfType(view)) return false;
            if (action.TargetObjectType != null && (view.ObjectTypeInfoType == null || !action.TargetObjectType.IsAssignableFrom(view.ObjectTypeInfoType))) return false;
            return action.TargetViewNesting == Nesting.Any || (action.TargetViewNesting == Nesting.Root) == view.IsRoot;
        }

        /// <summary>The view's selected objects are as many as the action needs, and each meets its criteria.</summary>
        static bool SelectionFits(ActionBase action, View view)
        {
            IList selected = view.SelectedObjects;
            if (action.SelectionDependencyType == SelectionDependencyType.RequireSingleObject && selected.Count != 1) return false;
            if (action.SelectionDependencyType == SelectionDependencyType.RequireMultipleObjects && selected.Count == 0) return false;
            if (string.IsNullOrEmpty(action.TargetObjectsCriteria)) return true;
            CriteriaOperator criteria = CriteriaOperator.Parse(action.TargetObjectsCriteria);
            return selected.Cast<object>().All(o => CriteriaEvaluator.Fit(criteria, o));
        }
    }
}
