// Stand-in for the DevExpress WinForms controls the database dialog names (XtraEditors, XtraLayout, XtraGrid): plain WinForms controls at the places the designer gives them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace DevExpress.Utils
{
    public class ImageCollection : IDisposable
    {
        public Size ImageSize { get; set; }
        public ImageList Images { get; } = new ImageList();
        public void AddImage(Image image) { Images.Add(image, null); }
        public void AddImage(Image image, string key) { Images.Add(image, key); }
        public void Dispose() { Images.Clear(); }

        /// <summary>The images in order, with the key each was added under.</summary>
        public class ImageList : List<Image>
        {
            public List<string> Keys { get; } = new List<string>();
            public void Add(Image image, string key) { Add(image); Keys.Add(key); }
            public new void Clear() { base.Clear(); Keys.Clear(); }
        }
    }

    public enum FormatType { None, Numeric, DateTime, Custom }

    public class FormatInfo
    {
        public FormatType FormatType { get; set; }
        public string FormatString { get; set; }
    }
}

namespace DevExpress.XtraEditors
{
    public class XtraForm : Form { }

    public static class XtraMessageBox
    {
        /// <summary>
        /// Shows the standard WinForms MessageBox with the same arguments, unlike DevExpress, which
        /// draws its own message box in the application's skin.
        /// </summary>
        public static DialogResult Show(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon) { return MessageBox.Show(text, caption, buttons, icon); }
        public static DialogResult Show(IWin32Window owner, string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon) { return MessageBox.Show(owner, text, caption, buttons, icon); }
    }

    public class SimpleButton : Button
    {
        public object StyleController { get; set; }
    }

    /// <summary>An editor: a text box with its properties.</summary>
    public class BaseEdit : TextBox
    {
        public BaseEdit() { Properties = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit(this); }
        public DevExpress.XtraEditors.Repository.RepositoryItemTextEdit Properties { get; private set; }
        public object StyleController { get; set; }
        public bool AutoSizeInLayoutControl { get; set; }
        /// <summary>
        /// Reads back as the Text string, so a number, date or null set here comes back as its
        /// string form (null as an empty string). DevExpress keeps the object that was assigned
        /// until the user edits the text.
        /// </summary>
        public object EditValue { get { return Text; } set { Text = Convert.ToString(value); } }
        public event EventHandler EditValueChanged;
        protected override void OnTextChanged(EventArgs e) { base.OnTextChanged(e); if (EditValueChanged != null) EditValueChanged(this, e); }
    }

    public class TextEdit : BaseEdit { }
}

namespace DevExpress.XtraEditors.Repository
{
    public class RepositoryItem : Component, ISupportInitialize
    {
        public virtual bool ReadOnly { get; set; }
        public string Name { get; set; }
        public object Tag { get; set; }
        public bool AutoHeight { get; set; }
        public string NullText { get; set; }
        public DevExpress.XtraEditors.Controls.BorderStyles BorderStyle { get; set; }
        public AppearanceInfo Appearance { get; } = new AppearanceInfo();
        public class AppearanceInfo
        {
            public Color BorderColor { get; set; }
            public Color BackColor { get; set; }
            public AppearanceOptions Options { get; } = new AppearanceOptions();
        }
        public class AppearanceOptions { public bool UseBorderColor { get; set; } public bool UseBackColor { get; set; } }
        void ISupportInitialize.BeginInit() { }
        void ISupportInitialize.EndInit() { }
    }

    public class RepositoryItemTextEdit : RepositoryItem
    {
        readonly TextBox owner;
        public RepositoryItemTextEdit() : this(new TextBox()) { }
        public RepositoryItemTextEdit(TextBox owner) { this.owner = owner; }
        public override bool ReadOnly { get { return owner.ReadOnly; } set { owner.ReadOnly = value; } }
        public int MaxLength { get { return owner.MaxLength; } set { owner.MaxLength = value; } }
    }

    public class RepositoryItemCheckEdit : RepositoryItem
    {
        readonly Control owner;
        public RepositoryItemCheckEdit() : this(new CheckBox()) { }
        public RepositoryItemCheckEdit(Control owner) { this.owner = owner; }
        public string Caption { get { return owner.Text; } set { owner.Text = value; } }
        /// <summary>Check edits of one index (0 or more) beside each other act as radio buttons; -1 is none.</summary>
        public int RadioGroupIndex { get; set; } = -1;
        public DevExpress.XtraEditors.Controls.CheckStyles CheckStyle { get; set; }
        public Image PictureChecked { get; set; }
    }

    public class RepositoryItemLookUpEdit : RepositoryItem
    {
        public DevExpress.Utils.DefaultBoolean AllowDropDownWhenReadOnly { get; set; }
        public List<DevExpress.XtraEditors.Controls.EditorButton> Buttons { get; } = new List<DevExpress.XtraEditors.Controls.EditorButton>();
        public object DataSource { get; set; }
        public string DisplayMember { get; set; }
        public string ValueMember { get; set; }
        public bool ShowLines { get; set; }
        public bool PopupSizeable { get; set; }
        public DevExpress.XtraEditors.Controls.BestFitMode BestFitMode { get; set; }
        public DevExpress.XtraEditors.Controls.ResizeMode PopupResizeMode { get; set; }
        public DevExpress.XtraEditors.Controls.LookUpColumnInfoCollection Columns { get; } = new DevExpress.XtraEditors.Controls.LookUpColumnInfoCollection();
        public event EventHandler Initialized;
        /// <summary>The editor takes the data source's rows.</summary>
        public void ForceInitialize() { if (Initialized != null) Initialized(this, EventArgs.Empty); }
        /// <summary>A column for each public property of the data source's rows.</summary>
        public void PopulateColumns()
        {
            Columns.Clear();
            IEnumerable rows = DataSource as IEnumerable;
            object first = rows == null ? null : rows.Cast<object>().FirstOrDefault();
            if (first != null) foreach (System.Reflection.PropertyInfo p in first.GetType().GetProperties()) Columns.Add(new DevExpress.XtraEditors.Controls.LookUpColumnInfo { FieldName = p.Name });
        }
        public int DropDownRows { get; set; }
        public bool ShowFooter { get; set; }
        public bool ShowHeader { get; set; }
    }

    public class RepositoryItemDateEdit : RepositoryItem
    {
        public object NullDate { get; set; }
        public List<DevExpress.XtraEditors.Controls.EditorButton> Buttons { get; } = new List<DevExpress.XtraEditors.Controls.EditorButton>();
        public DevExpress.XtraEditors.Mask.MaskProperties Mask { get; } = new DevExpress.XtraEditors.Mask.MaskProperties();
        public DevExpress.Utils.DefaultBoolean VistaDisplayMode { get; set; }
        public DevExpress.Utils.DefaultBoolean AllowDropDownWhenReadOnly { get; set; }
        public string NullValuePrompt { get; set; }
        public RepositoryItemButtonEdit VistaTimeProperties { get; } = new RepositoryItemButtonEdit();
        public DevExpress.Utils.FormatInfo DisplayFormat { get; } = new DevExpress.Utils.FormatInfo();
    }

    public class RepositoryItemImageComboBox : RepositoryItem
    {
        public DevExpress.Utils.ImageCollection SmallImages { get; set; }
        public DevExpress.Utils.ImageCollection LargeImages { get; set; }
        public List<DevExpress.XtraEditors.Controls.ImageComboBoxItem> Items { get; } = new List<DevExpress.XtraEditors.Controls.ImageComboBoxItem>();
        public List<object> Buttons { get; } = new List<object>();
    }

    public class RepositoryItemHyperLinkEdit : RepositoryItem
    {
        public bool SingleClick { get; set; }
        public event EventHandler<DevExpress.XtraEditors.Controls.OpenLinkEventArgs> OpenLink;
        /// <summary>
        /// Only raises OpenLink with the link as EditValue. Whatever a handler does with Handled,
        /// nothing is opened here, unlike DevExpress, which starts the link through the shell
        /// unless a handler marks it handled.
        /// </summary>
        public void Open(object link)
        {
            DevExpress.XtraEditors.Controls.OpenLinkEventArgs args = new DevExpress.XtraEditors.Controls.OpenLinkEventArgs(link);
            if (OpenLink != null) OpenLink(this, args);
        }
    }
}

namespace DevExpress.XtraEditors.Controls
{
    public class ImageComboBoxItem
    {
        public ImageComboBoxItem() { }
        public ImageComboBoxItem(string description, object value, int imageIndex) { Description = description; Value = value; ImageIndex = imageIndex; }
        public string Description { get; set; }
        public object Value { get; set; }
        public int ImageIndex { get; set; }
    }

    public enum BorderStyles { Default, NoBorder, Simple, Flat, HotFlat, UltraFlat, Style3D, Office2003 }
    public enum CheckStyles { Standard, Radio, UserDefined }
    public enum ButtonPredefines { Glyph, Close, Right, Left, Up, Down, OK, Plus, Minus, Redo, Undo, Delete, Search, Clear, Separator, Ellipsis, Combo, DropDown, SpinUp, SpinDown, SpinRight, SpinLeft }

    public class EditorButton
    {
        public EditorButton() { }
        public EditorButton(ButtonPredefines kind) { Kind = kind; }
        public ButtonPredefines Kind { get; set; }
    }

    public class OpenLinkEventArgs : HandledEventArgs
    {
        public OpenLinkEventArgs(object link) { EditValue = link; }
        public object EditValue { get; set; }
    }
}

namespace DevExpress.XtraEditors.DXErrorProvider
{
    public enum ErrorType { None, Default, Information, Warning, Critical, User1, User2 }

    /// <summary>Keeps an error text and kind for each control it is told of.</summary>
    public class DXErrorProvider : Component
    {
        readonly Dictionary<Control, KeyValuePair<string, ErrorType>> errors = new Dictionary<Control, KeyValuePair<string, ErrorType>>();
        public DXErrorProvider() { }
        public DXErrorProvider(ContainerControl containerControl) { ContainerControl = containerControl; }
        public DXErrorProvider(IContainer container) { if (container != null) container.Add(this); }
        public ContainerControl ContainerControl { get; set; }
        /// <summary>A blank icon: the art is not here.</summary>
        public static Image GetErrorIconInternal(ErrorType type) { return new Bitmap(12, 12); }
        /// <summary>
        /// Only records the text and kind so that GetError and HasErrors can report them. No icon
        /// or tooltip appears beside the control, unlike DevExpress, which draws the error icon
        /// next to it.
        /// </summary>
        public void SetError(Control control, string errorText, ErrorType errorType) { SetErrorInfo(control, errorText, errorType); }
        public void SetError(Control control, string errorText) { SetErrorInfo(control, errorText, ErrorType.Default); }
        public string GetError(Control control) { KeyValuePair<string, ErrorType> e; return errors.TryGetValue(control, out e) ? e.Key : string.Empty; }
        public bool HasErrors { get { return errors.Values.Any(e => !string.IsNullOrEmpty(e.Key)) || SourceErrors().Any(e => !string.IsNullOrEmpty(e)); } }

        object dataSource;
        /// <summary>An object that tells its errors (IDXDataErrorInfo): the controls bound to it show them, again each time it changes.</summary>
        public object DataSource
        {
            get { return dataSource; }
            set
            {
                if (dataSource is INotifyPropertyChanged) ((INotifyPropertyChanged)dataSource).PropertyChanged -= SourceChanged;
                dataSource = value;
                if (dataSource is INotifyPropertyChanged) ((INotifyPropertyChanged)dataSource).PropertyChanged += SourceChanged;
                SourceChanged(this, null);
            }
        }

        IEnumerable<string> SourceErrors()
        {
            IDXDataErrorInfo info = dataSource as IDXDataErrorInfo;
            if (info == null) yield break;
            ErrorInfo error = new ErrorInfo();
            info.GetError(error);
            yield return error.ErrorText;
            foreach (PropertyDescriptor p in TypeDescriptor.GetProperties(dataSource)) yield return PropertyError(p.Name);
        }

        string PropertyError(string name)
        {
            ErrorInfo error = new ErrorInfo();
            ((IDXDataErrorInfo)dataSource).GetPropertyError(name, error);
            return error.ErrorText;
        }

        void SourceChanged(object sender, PropertyChangedEventArgs e)
        {
            if (!(dataSource is IDXDataErrorInfo) || ContainerControl == null) return;
            Stack<Control> controls = new Stack<Control>(ContainerControl.Controls.Cast<Control>());
            while (controls.Count > 0)
            {
                Control control = controls.Pop();
                foreach (Control child in control.Controls) controls.Push(child);
                foreach (Binding binding in control.DataBindings)
                    if (binding.DataSource == dataSource) SetErrorInfo(control, PropertyError(binding.BindingMemberInfo.BindingField), ErrorType.Default);
            }
        }
        public void ClearErrors() { errors.Clear(); }
        protected virtual void SetErrorInfo(Control control, string errorText, ErrorType errorType)
        {
            if (string.IsNullOrEmpty(errorText)) errors.Remove(control); else errors[control] = new KeyValuePair<string, ErrorType>(errorText, errorType);
        }
    }
}

namespace DevExpress.XtraLayout
{
    public enum SizeConstraintsType { Default, SupportHorzAlignment, Custom }

    /// <summary>Lays its controls out where the designer put them; a control the designer left at no place goes where its item is, after the item's caption.</summary>
    public class LayoutControl : Panel, ISupportInitialize
    {
        protected override void OnLayout(LayoutEventArgs levent)
        {
            base.OnLayout(levent);
            if (Root != null) Place(Root, Point.Empty);
        }

        /// <summary>
        /// Each item keeps the designer's Location and Size, offset by the origins of its enclosing
        /// groups. A caption takes a fixed 18-pixel strip above the control, or at least 90 pixels
        /// plus TextToControlDistance to its left. A control that already has a non-empty Location
        /// and has not been placed here is left where it is. DevExpress instead computes item
        /// bounds from the layout tree and the control's size, so here resizing the form does not
        /// move or stretch any item.
        /// </summary>
        void Place(LayoutControlGroup group, Point origin)
        {
            foreach (BaseLayoutItem item in group.Items)
            {
                Point at = new Point(origin.X + item.Location.X, origin.Y + item.Location.Y);
                LayoutControlGroup inner = item as LayoutControlGroup;
                if (inner != null) { Place(inner, at); continue; }
                LayoutControlItem controlItem = item as LayoutControlItem;
                if (controlItem == null || controlItem.Control == null || !Controls.Contains(controlItem.Control)) continue;
                Control control = controlItem.Control;
                if (!controlItem.Placed && control.Location != Point.Empty) continue;
                controlItem.Placed = true;
                bool shown = item.Visibility != DevExpress.XtraLayout.Utils.LayoutVisibility.Never;
                Rectangle bounds = new Rectangle(at, item.Size);
                if (item.TextVisible && !string.IsNullOrEmpty(item.Text))
                {
                    if (item.Label.Parent != this) Controls.Add(item.Label);
                    item.Label.Visible = shown;
                    if (controlItem.TextLocation == DevExpress.Utils.Locations.Top)
                    {
                        item.Label.Bounds = new Rectangle(at.X, at.Y, item.Size.Width, 18);
                        bounds = new Rectangle(at.X, at.Y + 18, item.Size.Width, item.Size.Height - 18);
                    }
                    else
                    {
                        int textWidth = Math.Max(item.TextSize.Width, 90) + item.TextToControlDistance;
                        item.Label.Bounds = new Rectangle(at.X, at.Y + 2, textWidth, item.Size.Height - 2);
                        bounds = new Rectangle(at.X + textWidth, at.Y, item.Size.Width - textWidth, item.Size.Height);
                    }
                }
                control.Bounds = bounds;
                control.Visible = shown;
            }
        }

        public bool AllowCustomizationMenu { get; set; }
        public LayoutControlGroup Root { get; set; }
        public List<BaseLayoutItem> HiddenItems { get; } = new List<BaseLayoutItem>();
        public CustomizationOptions OptionsCustomizationForm { get; } = new CustomizationOptions();
        void ISupportInitialize.BeginInit() { }
        void ISupportInitialize.EndInit() { }

        public class CustomizationOptions { public Rectangle DesignTimeCustomizationFormPositionAndSize { get; set; } }
    }

    public class BaseLayoutItem : Component, ISupportInitialize
    {
        string text;
        DevExpress.XtraLayout.Utils.LayoutVisibility visibility;
        /// <summary>The caption as its layout control shows it.</summary>
        internal Label Label { get; } = new Label();
        public string Name { get; set; }
        public string Text { get { return text; } set { text = value; Label.Text = value; } }
        public string CustomizationFormText { get; set; }
        public bool TextVisible { get; set; } = true;
        public DevExpress.XtraLayout.Utils.LayoutVisibility Visibility
        {
            get { return visibility; }
            set
            {
                visibility = value;
                LayoutControlItem item = this as LayoutControlItem;
                if (item != null && item.Control != null && item.Placed) { item.Control.Visible = value != DevExpress.XtraLayout.Utils.LayoutVisibility.Never; Label.Visible = item.Control.Visible && Label.Parent != null; }
            }
        }
        public Size TextSize { get; set; }
        public int TextToControlDistance { get; set; }
        public bool AllowHotTrack { get; set; }
        public Point Location { get; set; }
        public Size Size { get; set; }
        public Size MinSize { get; set; }
        public Size MaxSize { get; set; }
        public SizeConstraintsType SizeConstraintsType { get; set; }
        void ISupportInitialize.BeginInit() { }
        void ISupportInitialize.EndInit() { }
    }

    public class LayoutControlItem : BaseLayoutItem
    {
        public Control Control { get; set; }
        public DevExpress.Utils.Locations TextLocation { get; set; }
        internal bool Placed { get; set; }
    }

    public class LayoutControlGroup : BaseLayoutItem
    {
        public DevExpress.Utils.DefaultBoolean EnableIndentsWithoutBorders { get; set; }
        public bool GroupBordersVisible { get; set; }
        public List<BaseLayoutItem> Items { get; } = new List<BaseLayoutItem>();
    }

    public class EmptySpaceItem : BaseLayoutItem { }
    public class SimpleSeparator : BaseLayoutItem { }
}

namespace DevExpress.XtraLayout.Utils
{
    public enum LayoutVisibility { Always, Never, OnlyInCustomization, OnlyInRuntime }
}

namespace DevExpress.Utils
{
    public enum Locations { Default, Top, Left, Bottom, Right }
}

namespace DevExpress.XtraGrid
{
    /// <summary>A grid that shows its data source through its main view's columns.</summary>
    public class GridControl : DataGridView, ISupportInitialize
    {
        public GridControl()
        {
            ReadOnly = true; AllowUserToAddRows = false; AutoGenerateColumns = false; RowHeadersVisible = false;
            CurrentCellChanged += (o, a) => { DevExpress.XtraGrid.Views.Grid.GridView view = mainView as DevExpress.XtraGrid.Views.Grid.GridView; if (view != null) view.OnFocusedRowChanged(); };
        }
        public NavigatorInfo EmbeddedNavigator { get; } = new NavigatorInfo();
        public class NavigatorInfo { public string Text { get; set; } }
        DevExpress.XtraGrid.Views.Base.BaseView mainView;
        public DevExpress.XtraGrid.Views.Base.BaseView MainView
        {
            get { return mainView; }
            set { mainView = value; }
        }
        public List<DevExpress.XtraGrid.Views.Base.BaseView> ViewCollection { get; } = new List<DevExpress.XtraGrid.Views.Base.BaseView>();
        public DevExpress.XtraGrid.Views.Base.BaseView FocusedView { get { return mainView; } }
        public List<DevExpress.XtraEditors.Repository.RepositoryItem> RepositoryItems { get; } = new List<DevExpress.XtraEditors.Repository.RepositoryItem>();
        public new object DataSource
        {
            get { return base.DataSource; }
            set
            {
                DevExpress.XtraGrid.Views.Grid.GridView view = mainView as DevExpress.XtraGrid.Views.Grid.GridView;
                // A view without columns gets one for each displayable property of the rows.
                if (view != null && view.Columns.Count == 0 && value != null)
                {
                    DevExpress.Xpo.XPServerCollectionSource server = value as DevExpress.Xpo.XPServerCollectionSource;
                    DevExpress.Xpo.XPCollection<object> collection = value as DevExpress.Xpo.XPCollection<object>;
                    string shown = server != null ? server.DisplayableProperties : collection != null ? collection.DisplayableProperties : null;
                    IList list = value is IListSource ? ((IListSource)value).GetList() : value as IList;
                    object first = list != null && list.Count > 0 ? list[0] : null;
                    PropertyDescriptorCollection properties = first != null && !(value is System.Data.DataTable) ? TypeDescriptor.GetProperties(first) : ListBindingHelper.GetListItemProperties(value);
                    IEnumerable<PropertyDescriptor> names = shown == null ? properties.Cast<PropertyDescriptor>() : shown.Split(';').Select(n => properties.Find(n, false)).Where(p => p != null);
                    foreach (PropertyDescriptor p in names)
                        view.Columns.Add(new DevExpress.XtraGrid.Columns.GridColumn { FieldName = p.Name, Caption = p.DisplayName, Visible = true, VisibleIndex = view.Columns.Count, Width = 100 });
                }
                if (view != null && Columns.Count == 0)
                    foreach (DevExpress.XtraGrid.Columns.GridColumn c in view.Columns.Where(c => c.Visible).OrderBy(c => c.VisibleIndex))
                        Columns.Add(c.Shown = new DataGridViewTextBoxColumn { Name = c.Name, DataPropertyName = c.FieldName, HeaderText = c.Caption, Width = c.Width });
                if (view != null) ColumnHeadersVisible = view.OptionsView.ShowColumnHeaders;
                base.DataSource = value;
            }
        }
        /// <summary>A right click asks the view for its menu at the spot hit (a row, a column header) and shows the menu it is given.</summary>
        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            DevExpress.XtraGrid.Views.Grid.GridView view = mainView as DevExpress.XtraGrid.Views.Grid.GridView;
            if (e.Button != MouseButtons.Right || view == null) return;
            HitTestInfo hit = HitTest(e.X, e.Y);
            DevExpress.XtraGrid.Views.Grid.ViewInfo.GridHitInfo info = new DevExpress.XtraGrid.Views.Grid.ViewInfo.GridHitInfo
            {
                HitTest = hit.Type == DataGridViewHitTestType.Cell ? DevExpress.XtraGrid.Views.Grid.ViewInfo.GridHitTest.RowCell : hit.Type == DataGridViewHitTestType.RowHeader ? DevExpress.XtraGrid.Views.Grid.ViewInfo.GridHitTest.RowIndicator
                    : hit.Type == DataGridViewHitTestType.ColumnHeader ? DevExpress.XtraGrid.Views.Grid.ViewInfo.GridHitTest.Column : DevExpress.XtraGrid.Views.Grid.ViewInfo.GridHitTest.None,
                RowHandle = hit.RowIndex >= 0 ? hit.RowIndex : int.MinValue,
            };
            DevExpress.XtraGrid.Views.Grid.GridViewMenu menu = info.InRow ? new DevExpress.XtraGrid.Views.Grid.GridViewMenu(DevExpress.XtraGrid.Views.Grid.GridMenuType.Row)
                : info.HitTest == DevExpress.XtraGrid.Views.Grid.ViewInfo.GridHitTest.Column ? new DevExpress.XtraGrid.Views.Grid.GridViewMenu(DevExpress.XtraGrid.Views.Grid.GridMenuType.Column) : null;
            DevExpress.XtraGrid.Views.Grid.PopupMenuShowingEventArgs args = new DevExpress.XtraGrid.Views.Grid.PopupMenuShowingEventArgs(menu, info, e.Location);
            view.OnPopupMenuShowing(args);
            if (args.Allow && args.Menu != null && args.Menu.Items.Count > 0) args.Menu.Show(null, this, e.Location);
        }
        void ISupportInitialize.BeginInit() { }
        void ISupportInitialize.EndInit() { }
    }
}

namespace DevExpress.XtraGrid.Columns
{
    public class GridColumnCollection : List<GridColumn>
    {
        public GridColumn this[string fieldName] { get { return this.FirstOrDefault(c => c.FieldName == fieldName); } }
        public GridColumn ColumnByFieldName(string fieldName) { return this[fieldName]; }
    }

    public partial class GridColumn
    {
        public DevExpress.XtraEditors.Repository.RepositoryItem ColumnEdit { get; set; }
        public int SortIndex { get; set; } = -1;
        public DevExpress.Data.ColumnSortOrder SortOrder { get; set; }
        public ColumnOptions OptionsColumn { get; } = new ColumnOptions();
        public DevExpress.Utils.FormatInfo DisplayFormat { get; } = new DevExpress.Utils.FormatInfo();
        public class ColumnOptions { public bool ShowInCustomizationForm { get; set; } = true; public bool AllowEdit { get; set; } = true; }
        public string Name { get; set; }
        string caption;
        /// <summary>The grid's column that shows this one.</summary>
        internal DataGridViewColumn Shown { get; set; }
        public string Caption { get { return caption; } set { caption = value; if (Shown != null) Shown.HeaderText = value; } }
        public string FieldName { get; set; }
        public bool Visible { get; set; }
        public int VisibleIndex { get; set; }
        public int Width { get; set; } = 75;
    }
}

namespace DevExpress.XtraGrid.Views.Base
{
    public class FocusedRowChangedEventArgs : EventArgs
    {
        public FocusedRowChangedEventArgs(int prevFocusedRowHandle, int focusedRowHandle) { PrevFocusedRowHandle = prevFocusedRowHandle; FocusedRowHandle = focusedRowHandle; }
        public int PrevFocusedRowHandle { get; private set; }
        public int FocusedRowHandle { get; private set; }
    }
    public delegate void FocusedRowChangedEventHandler(object sender, FocusedRowChangedEventArgs e);

    public class BaseView : Component, ISupportInitialize
    {
        public string Name { get; set; }
        public DevExpress.XtraGrid.GridControl GridControl { get; set; }
        void ISupportInitialize.BeginInit() { }
        void ISupportInitialize.EndInit() { }
    }
}

namespace DevExpress.XtraGrid.Views.Grid
{
    public enum DrawFocusRectStyle { None, CellFocus, RowFocus, RowFullFocus }

    public class CustomRowCellEditEventArgs : EventArgs
    {
        public CustomRowCellEditEventArgs(int rowHandle, DevExpress.XtraGrid.Columns.GridColumn column) { RowHandle = rowHandle; Column = column; }
        public int RowHandle { get; private set; }
        public DevExpress.XtraGrid.Columns.GridColumn Column { get; private set; }
        public DevExpress.XtraEditors.Repository.RepositoryItem RepositoryItem { get; set; }
    }
    public delegate void CustomRowCellEditEventHandler(object sender, CustomRowCellEditEventArgs e);

    /// <summary>The rows of the grid's data source, by handle (the row's index).</summary>
    public partial class GridView : DevExpress.XtraGrid.Views.Base.BaseView
    {
        public DevExpress.XtraGrid.Columns.GridColumnCollection Columns { get; } = new DevExpress.XtraGrid.Columns.GridColumnCollection();
        public SelectionOptions OptionsSelection { get; } = new SelectionOptions();
        public DetailOptions OptionsDetail { get; } = new DetailOptions();
        public FindOptions OptionsFind { get; } = new FindOptions();
        public class FindOptions { public bool AlwaysVisible { get; set; } public int FindDelay { get; set; } public DevExpress.XtraEditors.FindMode FindMode { get; set; } }
        /// <summary>The find panel's text (the list's grid keeps the rows that show it).</summary>
        public string FindFilterText { get; set; }
        public event DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventHandler FocusedRowChanged;
        int lastFocused = int.MinValue;
        public void OnFocusedRowChanged()
        {
            int focused = FocusedRowHandle;
            if (focused == lastFocused) return;
            DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventArgs args = new DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventArgs(lastFocused, focused);
            lastFocused = focused;
            if (FocusedRowChanged != null) FocusedRowChanged(this, args);
        }
        public event RowClickEventHandler RowClick;
        public event RowCellStyleEventHandler RowCellStyle;
        public event PopupMenuShowingEventHandler PopupMenuShowing;
        public event EventHandler Click;
        public event DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventHandler CustomDrawCell;
        public event CustomMasterRowEventHandler MasterRowExpanded;
        public event MasterRowGetRelationCountEventHandler MasterRowGetRelationCount;
        public event MasterRowGetRelationNameEventHandler MasterRowGetRelationName;
        public event MasterRowEmptyEventHandler MasterRowEmpty;
        public event MasterRowGetChildListEventHandler MasterRowGetChildList;

        /// <summary>A detail view shows one master row's child list; its source row is that master row.</summary>
        public bool IsDetailView { get { return SourceRow != null; } }
        public object SourceRow { get; private set; }
        readonly Dictionary<int, GridView> expanded = new Dictionary<int, GridView>();
        /// <summary>
        /// These four do nothing here. DevExpress expands every group row, sizes each column to its
        /// content, and holds repainting from BeginUpdate until the matching EndUpdate.
        /// </summary>
        public void ExpandAllGroups() { }
        public void BestFitColumns() { }
        public void BeginUpdate() { }
        public void EndUpdate() { }
        public DataControllerInfo DataController { get { return new DataControllerInfo(this); } }
        public bool IsMasterRowEmpty(int rowHandle)
        {
            MasterRowEmptyEventArgs args = new MasterRowEmptyEventArgs(rowHandle, 0) { IsEmpty = true };
            if (MasterRowEmpty != null) MasterRowEmpty(this, args);
            return args.IsEmpty;
        }
        public bool GetMasterRowExpanded(int rowHandle) { return expanded.ContainsKey(rowHandle); }
        public void CollapseMasterRow(int rowHandle) { expanded.Remove(rowHandle); }
        public void ExpandMasterRow(int rowHandle)
        {
            MasterRowGetChildListEventArgs args = new MasterRowGetChildListEventArgs(rowHandle, 0);
            if (MasterRowGetChildList != null) MasterRowGetChildList(this, args);
            // The detail view is attached to a new GridControl that this code never adds to a
            // form, so nothing appears on screen. DevExpress draws the detail inside the master
            // grid under the expanded row.
            GridControl control = new GridControl();
            GridView detail = new GridView { GridControl = control, SourceRow = GetRow(rowHandle) };
            control.MainView = detail;
            control.DataSource = args.ChildList;
            expanded[rowHandle] = detail;
            if (MasterRowExpanded != null) MasterRowExpanded(this, new CustomMasterRowEventArgs(rowHandle, 0));
        }
        public DevExpress.XtraGrid.Views.Base.BaseView GetDetailView(int rowHandle, int relationIndex) { GridView view; return expanded.TryGetValue(rowHandle, out view) ? view : null; }
        public void OnRowClick(int rowHandle, int clicks) { if (RowClick != null) RowClick(this, new RowClickEventArgs(rowHandle, clicks)); if (Click != null) Click(this, EventArgs.Empty); }
        public void OnRowCellStyle(RowCellStyleEventArgs e) { if (RowCellStyle != null) RowCellStyle(this, e); }
        public void OnPopupMenuShowing(PopupMenuShowingEventArgs e) { if (PopupMenuShowing != null) PopupMenuShowing(this, e); }
        public void OnCustomDrawCell(DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventArgs e) { if (CustomDrawCell != null) CustomDrawCell(this, e); }

        public class DataControllerInfo
        {
            readonly GridView view;
            public DataControllerInfo(GridView view) { this.view = view; }
            public object CurrentControllerRowObject { get { return view.FocusedRowHandle < 0 ? null : view.GetRow(view.FocusedRowHandle); } }
        }
        public class SelectionOptions
        {
            public bool EnableAppearanceFocusedCell { get; set; } = true;
            public bool MultiSelect { get; set; }
            public GridMultiSelectMode MultiSelectMode { get; set; }
        }
        public class DetailOptions
        {
            public bool EnableMasterViewMode { get; set; } = true;
            public bool ShowDetailTabs { get; set; } = true;
            public bool AllowZoomDetail { get; set; } = true;
            public bool AllowExpandEmptyDetails { get; set; }
        }
        public DrawFocusRectStyle FocusRectStyle { get; set; }
        public BehaviorOptions OptionsBehavior { get; } = new BehaviorOptions();
        public ViewOptions OptionsView { get; } = new ViewOptions();
        public bool LoadingPanelVisible { get; private set; }
        /// <summary>The current row's index; int.MinValue (the invalid handle) when there is none.</summary>
        public int FocusedRowHandle
        {
            get { return GridControl == null || GridControl.CurrentRow == null ? int.MinValue : GridControl.CurrentRow.Index; }
            set { if (GridControl != null && value >= 0 && value < GridControl.Rows.Count) GridControl.CurrentCell = GridControl.Rows[value].Cells.Cast<DataGridViewCell>().FirstOrDefault(c => c.Visible); }
        }
        public event CustomRowCellEditEventHandler CustomRowCellEdit;
        public void ShowLoadingPanel() { LoadingPanelVisible = true; }
        public void HideLoadingPanel() { LoadingPanelVisible = false; }
        /// <summary>The data source's rows; a grid filled row by row: the objects its rows stand for.</summary>
        IList Rows
        {
            get
            {
                object source = GridControl == null ? null : GridControl.DataSource;
                if (source == null && GridControl != null) return GridControl.Rows.Cast<DataGridViewRow>().Select(r => r.Tag).ToList();
                return source is IListSource ? ((IListSource)source).GetList() : source as IList;
            }
        }
        public int RowCount { get { IList rows = Rows; return rows == null ? 0 : rows.Count; } }
        public object GetRow(int rowHandle) { return Rows[rowHandle]; }
        public object GetRowCellValue(int rowHandle, string fieldName) { return DevExpress.Xpo.ObjectValue.Get(GetRow(rowHandle), fieldName); }

        /// <summary>The editor the view's handlers give a cell.</summary>
        public DevExpress.XtraEditors.Repository.RepositoryItem GetRowCellRepositoryItem(int rowHandle, DevExpress.XtraGrid.Columns.GridColumn column)
        {
            CustomRowCellEditEventArgs args = new CustomRowCellEditEventArgs(rowHandle, column);
            if (CustomRowCellEdit != null) CustomRowCellEdit(this, args);
            // Gives null when no handler sets an editor, unlike DevExpress, which falls back to
            // the column's ColumnEdit or the column type's default editor.
            return args.RepositoryItem;
        }

        public class BehaviorOptions { public bool ReadOnly { get; set; } public bool Editable { get; set; } = true; }
        public partial class ViewOptions
        {
            public bool ShowColumnHeaders { get; set; } = true;
            public bool ShowGroupPanel { get; set; } = true;
            public bool ShowIndicator { get; set; } = true;
            public bool ShowDetailButtons { get; set; } = true;
        }
    }
}

namespace DevExpress.XtraEditors.DXErrorProvider
{
    public class ErrorInfo
    {
        public string ErrorText { get; set; }
    }

    /// <summary>An object that tells the editors bound to it what is wrong with it and its properties.</summary>
    public interface IDXDataErrorInfo
    {
        void GetPropertyError(string propertyName, ErrorInfo info);
        void GetError(ErrorInfo info);
    }
}
