// Stand-in for the DevExpress bars, menus, skins, master-detail grid and editors that the examination, patient and ambulatory-recording views name: plain WinForms-backed objects that keep what the code sets and raise the events it handles.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace DevExpress.XtraBars
{
    public enum BarItemPaintStyle { Standard, Caption, CaptionInMenu, CaptionGlyph }
    public enum BarLinkUserDefines { None = 0, Caption = 1, Glyph = 2, PaintStyle = 4, Width = 8 }
    public enum BarDockStyle { None, Left, Top, Right, Bottom, Standalone }
    public enum BarCanDockStyle { Floating = 1, Left = 2, Top = 4, Right = 8, Bottom = 16, Standalone = 32, All = 63 }
    public enum BarItemVisibility { Always, Never, OnlyInCustomizing, OnlyInRuntime }

    public class ItemClickEventArgs : EventArgs
    {
        public ItemClickEventArgs(BarItem item) { Item = item; }
        public BarItem Item { get; private set; }
    }
    public delegate void ItemClickEventHandler(object sender, ItemClickEventArgs e);

    public class BarItem : Component
    {
        public string Caption { get; set; }
        public int Id { get; set; }
        public string Name { get; set; }
        public Image Glyph { get; set; }
        public BarItemPaintStyle PaintStyle { get; set; }
        public BarItemVisibility Visibility { get; set; }
        public bool Enabled { get; set; } = true;
        public string Hint { get; set; }
        public object Tag { get; set; }
        public event ItemClickEventHandler ItemClick;
        public void PerformClick() { if (ItemClick != null) ItemClick(this, new ItemClickEventArgs(this)); }
    }

    public class BarButtonItem : BarItem { }

    public class BarStaticItem : BarItem { public StringAlignment TextAlignment { get; set; } }

    public class BarEditItem : BarItem
    {
        object editValue;
        public DevExpress.XtraEditors.Repository.RepositoryItem Edit { get; set; }
        public int Width { get; set; }
        public object EditValue { get { return editValue; } set { editValue = value; if (EditValueChanged != null) EditValueChanged(this, EventArgs.Empty); } }
        public event EventHandler EditValueChanged;
    }

    public class LinkPersistInfo
    {
        public LinkPersistInfo(BarItem item) : this(item, false) { }
        public LinkPersistInfo(BarItem item, bool beginGroup) { Item = item; BeginGroup = beginGroup; }
        /// <summary>
        /// This stub ignores userDefine. DevExpress keeps which link settings the user defined on
        /// the link.
        /// </summary>
        public LinkPersistInfo(BarLinkUserDefines userDefine, BarItem item, BarItemPaintStyle paintStyle) : this(item) { PaintStyle = paintStyle; }
        /// <summary>
        /// Only the item, the group start and the paint style are kept. The userDefine, caption,
        /// mostRecentlyUsed, visible, width and glyph arguments are dropped, whereas DevExpress
        /// keeps them on the link.
        /// </summary>
        public LinkPersistInfo(BarLinkUserDefines userDefine, BarItem item, string caption, bool beginGroup, bool mostRecentlyUsed, bool visible, int width, Image glyph, BarItemPaintStyle paintStyle) : this(item, beginGroup) { PaintStyle = paintStyle; }
        public BarItem Item { get; private set; }
        public bool BeginGroup { get; private set; }
        public BarItemPaintStyle PaintStyle { get; private set; }
    }

    public class BarDockControl : Control { }
}

namespace DevExpress.Utils.Menu
{
    public class DXMenuItem
    {
        public DXMenuItem() { }
        public DXMenuItem(string caption) { Caption = caption; }
        public DXMenuItem(string caption, EventHandler click) : this(caption) { if (click != null) Click += click; }
        public string Caption { get; set; }
        public Image Image { get; set; }
        public Shortcut Shortcut { get; set; }
        public bool BeginGroup { get; set; }
        public bool Enabled { get; set; } = true;
        public object Tag { get; set; }
        public event EventHandler Click;
        public void PerformClick() { if (Click != null) Click(this, EventArgs.Empty); }
    }

    public class DXSubMenuItem : DXMenuItem
    {
        public DXSubMenuItem() { }
        public DXSubMenuItem(string caption) : base(caption) { }
        public List<DXMenuItem> Items { get; } = new List<DXMenuItem>();
    }

    /// <summary>A popup menu: shown as a context menu strip holding its items.</summary>
    public class DXPopupMenu : DXSubMenuItem
    {
        /// <summary>
        /// The manager argument is ignored, and each call builds a new ContextMenuStrip from the
        /// top-level items only. A DXSubMenuItem shows as a plain entry without its children, and
        /// Shortcut is not shown. DevExpress shows nested items as submenus through its menu
        /// manager.
        /// </summary>
        public void Show(object manager, Control control, Point point)
        {
            ContextMenuStrip strip = new ContextMenuStrip();
            foreach (DXMenuItem item in Items)
            {
                DXMenuItem target = item;
                if (item.BeginGroup && strip.Items.Count > 0) strip.Items.Add(new ToolStripSeparator());
                strip.Items.Add(new ToolStripMenuItem(item.Caption, item.Image, (s, e) => target.PerformClick()) { Enabled = item.Enabled });
            }
            strip.Show(control, point);
        }
    }
}

namespace DevExpress.LookAndFeel
{
    public class UserLookAndFeel
    {
        public static UserLookAndFeel Default { get; } = new UserLookAndFeel();
        public string SkinName { get; private set; }
        /// <summary>
        /// Only the name is recorded; no control is restyled. In DevExpress, setting the skin
        /// repaints the controls that use this look and feel.
        /// </summary>
        public void SetSkinStyle(string skinName) { SkinName = skinName; }
    }
}

namespace DevExpress.Skins
{
    /// <summary>The look and feel has no skins here: a colour stays as it is.</summary>
    public class Skin
    {
        public Color TranslateColor(Color color) { return color; }
    }

    public static class GridSkins
    {
        /// <summary>
        /// Any look and feel, whatever skin name was set on it, gets a fresh Skin here. DevExpress
        /// returns the grid skin of the look and feel's active skin.
        /// </summary>
        public static Skin GetSkin(DevExpress.LookAndFeel.UserLookAndFeel lookAndFeel) { return new Skin(); }
    }
}

namespace DevExpress.XtraGrid.Selection
{
    /// <summary>Rows ticked in the grid, by row object; the callback runs on each change.</summary>
    public class GridCheckMarksSelection
    {
        readonly DevExpress.XtraGrid.Views.Grid.GridView view;
        readonly Action changed;
        readonly ArrayList selection = new ArrayList();
        public GridCheckMarksSelection(DevExpress.XtraGrid.Views.Grid.GridView view, Action changed) { this.view = view; this.changed = changed; }
        public int SelectedCount { get { return selection.Count; } }
        public ArrayList GetSelectedRows() { return new ArrayList(selection); }
        public void SelectRow(int rowHandle, bool select)
        {
            object row = view.GetRow(rowHandle);
            if (select && !selection.Contains(row)) selection.Add(row);
            if (!select) selection.Remove(row);
            Changed();
        }
        public void RemoveRow(object row) { selection.Remove(row); Changed(); }
        public void ClearSelection() { selection.Clear(); Changed(); }
        void Changed() { if (changed != null) changed(); }
    }
}

namespace DevExpress.Data
{
    public enum ColumnSortOrder { None, Ascending, Descending }
}

namespace DevExpress.XtraGrid.Views.Base
{
    public class RowCellCustomDrawEventArgs : EventArgs
    {
        public RowCellCustomDrawEventArgs(int rowHandle, DevExpress.XtraGrid.Columns.GridColumn column, object cell) { RowHandle = rowHandle; Column = column; Cell = cell; }
        public int RowHandle { get; private set; }
        public DevExpress.XtraGrid.Columns.GridColumn Column { get; private set; }
        public object Cell { get; private set; }
    }
    public delegate void RowCellCustomDrawEventHandler(object sender, RowCellCustomDrawEventArgs e);
}

namespace DevExpress.XtraGrid.Views.Grid.ViewInfo
{
    public enum GridHitTest { None, Column, ColumnEdge, ColumnButton, ColumnFilterButton, GroupPanel, GroupPanelColumn, RowCell, RowIndicator, Row, RowDetail, EmptyRow, Footer }

    public class GridHitInfo
    {
        public GridHitTest HitTest { get; set; }
        public int RowHandle { get; set; }
        public bool InRow { get { return HitTest == GridHitTest.Row || HitTest == GridHitTest.RowCell || HitTest == GridHitTest.RowIndicator || HitTest == GridHitTest.RowDetail; } }
    }

    public class GridCellInfo
    {
        public Rectangle CellButtonRect { get; set; }
        public Rectangle CellValueRect { get; set; }
    }
}

namespace DevExpress.XtraGrid.Views.Grid
{
    public enum GridMultiSelectMode { RowSelect, CellSelect, CheckBoxRowSelect }
    public enum GridMenuType { User, Column, Group, Summary, Row }

    public class GridViewMenu : DevExpress.Utils.Menu.DXPopupMenu
    {
        public GridViewMenu(GridMenuType menuType) { MenuType = menuType; }
        public GridMenuType MenuType { get; private set; }
    }

    public class RowClickEventArgs : EventArgs
    {
        public RowClickEventArgs(int rowHandle, int clicks) { RowHandle = rowHandle; Clicks = clicks; }
        public int RowHandle { get; private set; }
        public int Clicks { get; private set; }
    }
    public delegate void RowClickEventHandler(object sender, RowClickEventArgs e);

    public class AppearanceObject
    {
        public Color ForeColor { get; set; }
        public Color BackColor { get; set; }
        public Font Font { get; set; } = Control.DefaultFont;
        public static Font DefaultFont { get { return Control.DefaultFont; } }
    }

    public class RowCellStyleEventArgs : EventArgs
    {
        public RowCellStyleEventArgs(int rowHandle, DevExpress.XtraGrid.Columns.GridColumn column, object cellValue) { RowHandle = rowHandle; Column = column; CellValue = cellValue; }
        public int RowHandle { get; private set; }
        public object CellValue { get; private set; }
        public DevExpress.XtraGrid.Columns.GridColumn Column { get; private set; }
        public AppearanceObject Appearance { get; } = new AppearanceObject();
    }
    public delegate void RowCellStyleEventHandler(object sender, RowCellStyleEventArgs e);

    public class PopupMenuShowingEventArgs : EventArgs
    {
        public PopupMenuShowingEventArgs(GridViewMenu menu, DevExpress.XtraGrid.Views.Grid.ViewInfo.GridHitInfo hitInfo, Point point) { Menu = menu; HitInfo = hitInfo; Point = point; }
        public GridViewMenu Menu { get; private set; }
        public DevExpress.XtraGrid.Views.Grid.ViewInfo.GridHitInfo HitInfo { get; private set; }
        public Point Point { get; private set; }
        public bool Allow { get; set; } = true;
    }
    public delegate void PopupMenuShowingEventHandler(object sender, PopupMenuShowingEventArgs e);

    public class CustomMasterRowEventArgs : EventArgs
    {
        public CustomMasterRowEventArgs(int rowHandle, int relationIndex) { RowHandle = rowHandle; RelationIndex = relationIndex; }
        public int RowHandle { get; private set; }
        public int RelationIndex { get; private set; }
    }
    public delegate void CustomMasterRowEventHandler(object sender, CustomMasterRowEventArgs e);

    public class MasterRowGetRelationCountEventArgs : EventArgs
    {
        public MasterRowGetRelationCountEventArgs(int rowHandle) { RowHandle = rowHandle; }
        public int RowHandle { get; private set; }
        public int RelationCount { get; set; }
    }
    public delegate void MasterRowGetRelationCountEventHandler(object sender, MasterRowGetRelationCountEventArgs e);

    public class MasterRowGetRelationNameEventArgs : CustomMasterRowEventArgs
    {
        public MasterRowGetRelationNameEventArgs(int rowHandle, int relationIndex) : base(rowHandle, relationIndex) { }
        public string RelationName { get; set; }
    }
    public delegate void MasterRowGetRelationNameEventHandler(object sender, MasterRowGetRelationNameEventArgs e);

    public class MasterRowEmptyEventArgs : CustomMasterRowEventArgs
    {
        public MasterRowEmptyEventArgs(int rowHandle, int relationIndex) : base(rowHandle, relationIndex) { }
        public bool IsEmpty { get; set; }
    }
    public delegate void MasterRowEmptyEventHandler(object sender, MasterRowEmptyEventArgs e);

    public class MasterRowGetChildListEventArgs : CustomMasterRowEventArgs
    {
        public MasterRowGetChildListEventArgs(int rowHandle, int relationIndex) : base(rowHandle, relationIndex) { }
        public IList ChildList { get; set; }
    }
    public delegate void MasterRowGetChildListEventHandler(object sender, MasterRowGetChildListEventArgs e);
}

namespace DevExpress.ExpressApp.Win.Editors
{
    public class XafGridView : DevExpress.XtraGrid.Views.Grid.GridView { }

    /// <summary>A list editor that shows the list view's objects in a grid.</summary>
    public class GridListEditor : DevExpress.ExpressApp.Editors.ListEditor
    {
        public GridListEditor()
        {
            // The grid and its view exist from construction in this stub. In XAF, a GridListEditor
            // creates them only when its controls are created, and Grid is null before that.
            Grid = new DevExpress.XtraGrid.GridControl();
            GridView = new XafGridView { GridControl = Grid };
            Grid.MainView = GridView;
            Control = Grid;
        }
        public DevExpress.XtraGrid.GridControl Grid { get; private set; }
        public XafGridView GridView { get; private set; }
        public AppearanceFocusedCellMode AppearanceFocusedCellMode { get; set; }
        /// <summary>The rows in the order the grid shows them.</summary>
        public IList GetOrderedObjects() { return Enumerable.Range(0, GridView.RowCount).Select(GridView.GetRow).ToList(); }
    }
}

namespace DevExpress.ExpressApp.ConditionalAppearance
{
    public interface IAppearanceFormat
    {
        Color FontColor { get; set; }
        Color BackColor { get; set; }
        FontStyle FontStyle { get; set; }
    }

    public class AppearanceObject : IAppearanceFormat
    {
        public Color FontColor { get; set; }
        public Color BackColor { get; set; }
        public FontStyle FontStyle { get; set; }
    }

    public class ApplyAppearanceEventArgs : EventArgs
    {
        public ApplyAppearanceEventArgs(string itemName, object[] contextObjects, IAppearanceFormat appearanceObject) { ItemName = itemName; ContextObjects = contextObjects; AppearanceObject = appearanceObject; }
        public string ItemName { get; private set; }
        public object[] ContextObjects { get; private set; }
        public IAppearanceFormat AppearanceObject { get; private set; }
    }

    /// <summary>
    /// Lets handlers change an item's look for the objects it shows. The rules of the selected
    /// objects' class that disable actions are applied to the frame's actions (an action is
    /// disabled while a selected object meets such a rule's criteria), as the selection changes
    /// and the view's objects are read again; those that disable view items make a detail view's
    /// properties read-only (DcObjectView); other looks are values only.
    /// </summary>
    public class AppearanceController : ViewController
    {
        const string Key = "ConditionalAppearance";
        public event EventHandler<ApplyAppearanceEventArgs> CustomApplyAppearance;
        public IAppearanceFormat Apply(string itemName, params object[] contextObjects)
        {
            ApplyAppearanceEventArgs args = new ApplyAppearanceEventArgs(itemName, contextObjects, new AppearanceObject());
            if (CustomApplyAppearance != null) CustomApplyAppearance(this, args);
            return args.AppearanceObject;
        }

        protected override void OnActivated()
        {
            base.OnActivated();
            View.CurrentObjectChanged += ApplyRules;
            if (View is ListView) ((ListView)View).CollectionSource.CollectionReloaded += ApplyRules;
            if (ObjectSpace != null) { ObjectSpace.Reloaded += ApplyRules; ObjectSpace.Committed += ApplyRules; ObjectSpace.ObjectChanged += ApplyRules; }
            ApplyRules(this, EventArgs.Empty);
        }

        protected override void OnDeactivated()
        {
            View.CurrentObjectChanged -= ApplyRules;
            if (View is ListView) ((ListView)View).CollectionSource.CollectionReloaded -= ApplyRules;
            if (ObjectSpace != null) { ObjectSpace.Reloaded -= ApplyRules; ObjectSpace.Committed -= ApplyRules; ObjectSpace.ObjectChanged -= ApplyRules; }
            base.OnDeactivated();
        }

        void ApplyRules(object sender, EventArgs e)
        {
            if (View == null || Frame == null) return;
            string context = View is DetailView ? "DetailView" : View is ListView ? "ListView" : null;
            HashSet<string> disabled = new HashSet<string>(View.SelectedObjects.Cast<object>().SelectMany(o => DisabledItems(o, "Action", context, View.Id)));
            foreach (DevExpress.ExpressApp.Actions.ActionBase action in Frame.Controllers.SelectMany(c => c.Actions).ToList())
                if (disabled.Contains(action.Id)) action.Enabled[Key] = false;
                else if (action.Enabled.Contains(Key)) action.Enabled.RemoveItem(Key);
        }

        /// <summary>The items (actions, or view items: the object's properties) that the rules of the object's class (a domain component's interfaces) disable in the view's context while the object meets their criteria.</summary>
        public static IEnumerable<string> DisabledItems(object obj, string itemType, string context, string viewId)
        {
            if (obj == null) return new string[0];
            Type entity = DevExpress.ExpressApp.DC.DcRuntime.EntityOf(obj.GetType());
            Type[] types = entity == null ? new[] { obj.GetType() } : new[] { entity }.Concat(entity.GetInterfaces()).ToArray();
            return types.SelectMany(t => Attribute.GetCustomAttributes(t, typeof(AppearanceAttribute)).Cast<AppearanceAttribute>())
                .Where(a => a.Disables && (a.AppearanceItemType ?? "ViewItem") == itemType
                    && (string.IsNullOrEmpty(a.Context) || a.Context.Split(';').Select(c => c.Trim()).Any(c => c == "Any" || c == context || c == viewId)) && Fits(a, obj))
                .SelectMany(a => a.TargetItems.Split(',').Select(i => i.Trim()).Where(i => i.Length > 0)).ToList();
        }

        /// <summary>The object meets the rule's criteria (none: always); a criteria naming a member the object lacks is not met.</summary>
        static bool Fits(AppearanceAttribute rule, object obj)
        {
            try { return DevExpress.Data.Filtering.CriteriaEvaluator.Fit(DevExpress.Data.Filtering.CriteriaOperator.Parse(rule.Criteria), obj); }
            catch (InvalidOperationException) { return false; }
        }
    }
}
