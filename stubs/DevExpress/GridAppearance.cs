// Stand-in for the XtraGrid column filters and appearances the list views set: plain values (the grid is not drawn by a skin here).
using System;
using System.Linq;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;

namespace DevExpress.XtraEditors.Controls
{
    public enum FilterButtonShowMode { Default, Button, SmartTag }
}

namespace DevExpress.ExpressApp.Win.Editors
{
    public enum AppearanceFocusedCellMode { Enabled, Disabled, Smart }
}

namespace DevExpress.XtraGrid.Columns
{
    /// <summary>A column's filter, as criteria text; Empty for none.</summary>
    public class ColumnFilterInfo
    {
        public static readonly ColumnFilterInfo Empty = new ColumnFilterInfo(string.Empty);
        public ColumnFilterInfo(string filterString) { FilterString = filterString; }
        public string FilterString { get; private set; }
    }

    public partial class GridColumn
    {
        public ColumnFilterInfo FilterInfo { get; set; } = ColumnFilterInfo.Empty;
        public AppearanceObject AppearanceHeader { get; } = new AppearanceObject();
    }
}

namespace DevExpress.XtraGrid.Views.Grid
{
    public partial class GridView
    {
        public GridViewAppearances Appearance { get; } = new GridViewAppearances();
        public event EventHandler ColumnFilterChanged;
        /// <summary>The filters of the columns, joined as the filter panel shows them.</summary>
        public string FilterPanelText { get { return string.Join(" And ", Columns.Where(c => c.FilterInfo != ColumnFilterInfo.Empty).Select(c => c.FilterInfo.FilterString)); } }

        public class GridViewAppearances
        {
            public AppearanceObject FilterPanel { get; } = new AppearanceObject();
        }

        public partial class ViewOptions
        {
            public DevExpress.XtraEditors.Controls.FilterButtonShowMode HeaderFilterButtonShowMode { get; set; }
            public bool ShowFooter { get; set; }
        }
    }
}
