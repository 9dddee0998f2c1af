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
    public class ImageCollection
    {
        public Size ImageSize { get; set; }
        public List<Image> Images { get; } = new List<Image>();
        public void AddImage(Image image) { Images.Add(image); }
    }
}

namespace DevExpress.XtraEditors
{
    public class XtraForm : Form { }

    public class SimpleButton : Button
    {
        public object StyleController { get; set; }
    }

    public class TextEdit : TextBox
    {
        public TextEdit() { Properties = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit(this); }
        public DevExpress.XtraEditors.Repository.RepositoryItemTextEdit Properties { get; private set; }
        public object StyleController { get; set; }
    }
}

namespace DevExpress.XtraEditors.Repository
{
    public class RepositoryItem : ISupportInitialize
    {
        public virtual bool ReadOnly { get; set; }
        void ISupportInitialize.BeginInit() { }
        void ISupportInitialize.EndInit() { }
    }

    public class RepositoryItemTextEdit : RepositoryItem
    {
        readonly TextBox owner;
        public RepositoryItemTextEdit(TextBox owner) { this.owner = owner; }
        public override bool ReadOnly { get { return owner.ReadOnly; } set { owner.ReadOnly = value; } }
        public int MaxLength { get { return owner.MaxLength; } set { owner.MaxLength = value; } }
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
        public ImageComboBoxItem(string description, object value, int imageIndex) { Description = description; Value = value; ImageIndex = imageIndex; }
        public string Description { get; private set; }
        public object Value { get; private set; }
        public int ImageIndex { get; private set; }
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

    public class DXErrorProvider
    {
        /// <summary>A blank icon: the art is not here.</summary>
        public static Image GetErrorIconInternal(ErrorType type) { return new Bitmap(12, 12); }
    }
}

namespace DevExpress.XtraLayout
{
    public enum SizeConstraintsType { Default, SupportHorzAlignment, Custom }

    /// <summary>Lays its controls out where the designer put them.</summary>
    public class LayoutControl : Panel, ISupportInitialize
    {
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
        public string Name { get; set; }
        public string Text { get; set; }
        public string CustomizationFormText { get; set; }
        public bool TextVisible { get; set; }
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

namespace DevExpress.XtraGrid
{
    /// <summary>A grid that shows its data source through its main view's columns.</summary>
    public class GridControl : DataGridView, ISupportInitialize
    {
        public GridControl() { ReadOnly = true; AllowUserToAddRows = false; AutoGenerateColumns = false; RowHeadersVisible = false; }
        DevExpress.XtraGrid.Views.Base.BaseView mainView;
        public DevExpress.XtraGrid.Views.Base.BaseView MainView
        {
            get { return mainView; }
            set { mainView = value; }
        }
        public List<DevExpress.XtraGrid.Views.Base.BaseView> ViewCollection { get; } = new List<DevExpress.XtraGrid.Views.Base.BaseView>();
        public DevExpress.XtraGrid.Views.Base.BaseView FocusedView { get { return mainView; } }
        public new object DataSource
        {
            get { return base.DataSource; }
            set
            {
                DevExpress.XtraGrid.Views.Grid.GridView view = mainView as DevExpress.XtraGrid.Views.Grid.GridView;
                if (view != null && Columns.Count == 0)
                    foreach (DevExpress.XtraGrid.Columns.GridColumn c in view.Columns.Where(c => c.Visible).OrderBy(c => c.VisibleIndex))
                        Columns.Add(new DataGridViewTextBoxColumn { Name = c.Name, DataPropertyName = c.FieldName, HeaderText = c.Caption, Width = c.Width });
                if (view != null) ColumnHeadersVisible = view.OptionsView.ShowColumnHeaders;
                base.DataSource = value;
            }
        }
        void ISupportInitialize.BeginInit() { }
        void ISupportInitialize.EndInit() { }
    }
}

namespace DevExpress.XtraGrid.Columns
{
    public class GridColumn
    {
        public string Name { get; set; }
        public string Caption { get; set; }
        public string FieldName { get; set; }
        public bool Visible { get; set; }
        public int VisibleIndex { get; set; }
        public int Width { get; set; }
    }
}

namespace DevExpress.XtraGrid.Views.Base
{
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
    public class GridView : DevExpress.XtraGrid.Views.Base.BaseView
    {
        public List<DevExpress.XtraGrid.Columns.GridColumn> Columns { get; } = new List<DevExpress.XtraGrid.Columns.GridColumn>();
        public DrawFocusRectStyle FocusRectStyle { get; set; }
        public BehaviorOptions OptionsBehavior { get; } = new BehaviorOptions();
        public ViewOptions OptionsView { get; } = new ViewOptions();
        public bool LoadingPanelVisible { get; private set; }
        public int FocusedRowHandle { get { return GridControl == null || GridControl.CurrentRow == null ? -1 : GridControl.CurrentRow.Index; } }
        public event CustomRowCellEditEventHandler CustomRowCellEdit;
        public void ShowLoadingPanel() { LoadingPanelVisible = true; }
        public void HideLoadingPanel() { LoadingPanelVisible = false; }
        public int RowCount { get { IList rows = GridControl == null ? null : GridControl.DataSource as IList; return rows == null ? 0 : rows.Count; } }
        public object GetRow(int rowHandle) { return ((IList)GridControl.DataSource)[rowHandle]; }
        public object GetRowCellValue(int rowHandle, string fieldName) { return DevExpress.Xpo.ObjectValue.Get(GetRow(rowHandle), fieldName); }

        /// <summary>The editor the view's handlers give a cell.</summary>
        public DevExpress.XtraEditors.Repository.RepositoryItem GetRowCellRepositoryItem(int rowHandle, DevExpress.XtraGrid.Columns.GridColumn column)
        {
            CustomRowCellEditEventArgs args = new CustomRowCellEditEventArgs(rowHandle, column);
            if (CustomRowCellEdit != null) CustomRowCellEdit(this, args);
            return args.RepositoryItem;
        }

        public class BehaviorOptions { public bool ReadOnly { get; set; } }
        public class ViewOptions
        {
            public bool ShowColumnHeaders { get; set; } = true;
            public bool ShowGroupPanel { get; set; } = true;
            public bool ShowIndicator { get; set; } = true;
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
