// Stand-in for Elegant.Ui (ribbon-control library), built on WinForms.
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Elegant.Ui
{
    /// <summary>
    /// A gallery: its items (its own or its data source's) shown as item controls in rows; a click
    /// selects one. Rows more than it shows are reached by a scroll bar along its right side (the
    /// real ribbon's gallery has scroll buttons there), or the wheel.
    /// </summary>
    public class Gallery : Control
    {
        private object dataSource;
        private object selectedItem;
        private int firstRow;
        private readonly System.Windows.Forms.VScrollBar scroll = new System.Windows.Forms.VScrollBar { Visible = false };

        public event EventHandler<GallerySelectedItemChangedEventArgs> SelectedItemChanged;
        public event EventHandler<GalleryItemClickEventArgs> ItemClick;
        public event EventHandler<GalleryDrawItemEventArgs> DrawItem;
        public event EventHandler<IsPopupOpenChangingEventArgs> IsPopupOpenChanging;
        public event EventHandler ButtonClick;
        public event PreviewEventHandler PreviewClick;
        public event PreviewMouseEventHandler PreviewMouseClick;
        public event PreviewMouseEventHandler PreviewMouseDown;
        public event PreviewMouseEventHandler PreviewMouseDoubleClick;

        public Gallery()
        {
            Items = new GalleryItemCollection(this);
            Popup = new PopupMenu();
            SetStyle(ControlStyles.Selectable, true);
            scroll.Scroll += delegate (object sender, ScrollEventArgs e) { ScrollRows(e.NewValue - firstRow); };
            Controls.Add(scroll);
        }

        public GalleryItemCollection Items { get; }
        /// <summary>
        /// Kept but never read by this stub's layout or painting, so no categories are shown.
        /// </summary>
        public GalleryItemCategoryCollection ItemCategories { get; } = new GalleryItemCategoryCollection();
        public PopupMenu Popup { get; }
        public int ItemWidth { get; set; } = 48;
        public int ItemHeight { get; set; } = 48;
        public int MaximumItemsInRowCount { get; set; }
        /// <summary>
        /// Only MaximumItemsInRowCount limits a row in this stub; the minimum is stored and never
        /// read, so a narrow gallery can drop to one item a row.
        /// </summary>
        public int MinimumItemsInRowCount { get; set; }
        /// <summary>
        /// Stored only: a drop-down gallery's popup lists one item a row, sized in SetPopupOpen,
        /// whatever these and PopupResizeMode hold.
        /// </summary>
        public int PopupMaximumItemsInRowCount { get; set; }
        public int PopupMinimumItemsInRowCount { get; set; }
        public GalleryPopupResizeMode PopupResizeMode { get; set; }
        public GalleryItemDrawMode ItemDrawMode { get; set; }
        /// <summary>
        /// Stored only: a click always selects the item and raises the previews and ItemClick,
        /// whatever mode is set.
        /// </summary>
        public GalleryInteractionMode InteractionMode { get; set; }
        /// <summary>
        /// This and the category filter and category-name settings below are stored only; this stub
        /// draws no expand button and no category filter.
        /// </summary>
        public bool ExpandButtonVisible { get; set; } = true;
        public bool ItemCategoryFilterDropDownVisible { get; set; }
        public bool ItemCategoryFilterEnabled { get; set; }
        public string ItemCategoryNamePropertyName { get; set; }
        public string ItemImagePropertyName { get; set; }
        public string ItemTooltipTextPropertyName { get; set; }
        /// <summary>
        /// Padding, scroll size, alignments, text-image relation and spacing, ellipsis, wrap and
        /// flat style are stored only: standard painting here always puts the image left of the
        /// text with a 3-pixel gap and ends long text with an ellipsis.
        /// </summary>
        public Padding ItemContentPadding { get; set; }
        public Size AutoScrollMinSize { get; set; }
        public ContentAlignment TextAlign { get; set; } = ContentAlignment.MiddleLeft;
        public ContentAlignment ImageAlign { get; set; } = ContentAlignment.MiddleLeft;
        public TextImageRelation TextImageRelation { get; set; } = TextImageRelation.ImageBeforeText;
        public int ImageToTextSpace { get; set; } = 3;
        public bool AutoEllipsis { get; set; }
        public bool WordWrap { get; set; }
        public FlatStyle FlatStyle { get; set; }
        public ControlImageSet SmallImages { get; } = new ControlImageSet();
        /// <summary>
        /// Never read in this stub: a drop-down gallery draws its small image even at the
        /// large-image level.
        /// </summary>
        public ControlImageSet LargeImages { get; } = new ControlImageSet();
        public Image DefaultSmallImage { get; set; }

        /// <summary>The item under the mouse.</summary>
        public object HoveredItem { get; internal set; }

        public override ControlInformativeness Informativeness
        {
            get { return Parent is RibbonGroup ? (ControlInformativeness)new RibbonGroupGalleryInformativeness(InformativenessLevel) : new GalleryInformativeness(InformativenessLevel); }
        }

        /// <summary>The list the items come from: each of its elements is an item; a binding list's changes are followed.</summary>
        public object DataSource
        {
            get { return dataSource; }
            set
            {
                IBindingList old = dataSource as IBindingList;
                if (old != null)
                    old.ListChanged -= DataSource_ListChanged;
                dataSource = value;
                IBindingList list = value as IBindingList;
                if (list != null)
                    list.ListChanged += DataSource_ListChanged;
                FillFromDataSource();
            }
        }

        public object SelectedItem
        {
            get { return selectedItem; }
            set { Select(value, false); }
        }

        public virtual Image GetSmallImage()
        {
            return DefaultSmallImage ?? SmallImages.Normal;
        }

        public void EnsureItemVisible(object item)
        {
            int i = Items.IndexOf(item);
            int perRow = PerRow, rows = VisibleRows;
            if (i < 0)
                return;
            int row = i / perRow;
            if (row < firstRow)
                firstRow = row;
            else if (row >= firstRow + rows)
                firstRow = row - rows + 1;
            PerformLayout();
        }

        public void InvalidateItem(object item)
        {
            foreach (System.Windows.Forms.Control c in ItemHost.Controls)
            {
                GalleryItemControl ic = c as GalleryItemControl;
                if (ic != null && Equals(ic.GalleryItem, item))
                    ic.Invalidate();
            }
        }

        /// <summary>
        /// Re-lays out and repaints only; with no categories kept here, there is nothing to
        /// rebuild.
        /// </summary>
        public void UpdateItemCategories()
        {
            PerformLayout();
            Invalidate(true);
        }

        internal void Select(object item, bool byUser)
        {
            if (Equals(selectedItem, item))
                return;
            selectedItem = item;
            Invalidate(true);
            OnSelectedItemChanged(new GallerySelectedItemChangedEventArgs(byUser));
        }

        protected virtual void OnSelectedItemChanged(GallerySelectedItemChangedEventArgs e)
        {
            SelectedItemChanged?.Invoke(this, e);
        }

        protected virtual void OnDrawItem(GalleryDrawItemEventArgs e)
        {
            DrawItem?.Invoke(this, e);
        }

        internal void PaintItem(GalleryDrawItemEventArgs e)
        {
            bool ownerDraw = ItemDrawMode == GalleryItemDrawMode.OwnerDraw || ItemDrawMode == GalleryItemDrawMode.OwnerDrawFixed;
            if (ownerDraw && (DrawItem != null || GetType().GetMethod("OnDrawItem", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).DeclaringType != typeof(Gallery)))
                OnDrawItem(e);
            else
            {
                e.PaintStandardBackground();
                // Content and text: the item's content (a colour's swatch) is its handler's.
                if (ItemDrawMode == GalleryItemDrawMode.ContentAndText && DrawItem != null)
                    OnDrawItem(e);
                else
                    e.PaintStandardContent(ItemImage(e.Item), ItemText(e.Item));
            }
        }

        /// <summary>
        /// The item clicked is the selected one by the time the previews run (their handlers read
        /// the gallery's SelectedItem as the item clicked); a handled preview stops the rest.
        /// </summary>
        internal void ItemClicked(GalleryItemControl control, MouseEventArgs e)
        {
            Select(control.GalleryItem, true);
            PreviewMouseEventArgs p = new PreviewMouseEventArgs(control, e);
            PreviewMouseClick?.Invoke(this, p);
            PreviewClick?.Invoke(this, p);
            if (p.Handled)
                return;
            if (DropDown)
                SetPopupOpen(false);
            ItemClick?.Invoke(this, new GalleryItemClickEventArgs(control.GalleryItem));
            ButtonClick?.Invoke(this, EventArgs.Empty);
        }

        internal bool ItemPreview(GalleryItemControl control, MouseEventArgs e, bool doubleClick)
        {
            PreviewMouseEventArgs p = new PreviewMouseEventArgs(control, e);
            (doubleClick ? PreviewMouseDoubleClick : PreviewMouseDown)?.Invoke(this, p);
            return p.Handled;
        }

        internal string ItemText(object item)
        {
            GalleryItem gi = item as GalleryItem;
            return gi != null ? gi.Text : Convert.ToString(item);
        }

        internal Image ItemImage(object item)
        {
            GalleryItem gi = item as GalleryItem;
            if (gi != null)
                return gi.Image;
            return Property(item, ItemImagePropertyName) as Image;
        }

        internal string ItemTooltip(object item)
        {
            GalleryItem gi = item as GalleryItem;
            if (gi != null)
                return gi.TooltipText;
            return Convert.ToString(Property(item, ItemTooltipTextPropertyName));
        }

        private static object Property(object item, string name)
        {
            if (item == null || string.IsNullOrEmpty(name))
                return null;
            PropertyDescriptor pd = TypeDescriptor.GetProperties(item)[name];
            return pd == null ? null : pd.GetValue(item);
        }

        private void DataSource_ListChanged(object sender, ListChangedEventArgs e)
        {
            FillFromDataSource();
        }

        private void FillFromDataSource()
        {
            IEnumerable list = dataSource as IEnumerable;
            if (dataSource is IListSource)
                list = ((IListSource)dataSource).GetList();
            Items.Clear();
            if (list != null)
                foreach (object o in list)
                    Items.Add(o);
            // A selection the new items lack is dropped quietly: no item was chosen (a dialog's
            // gallery whose source is cleared as it closes reads its selection in its handler).
            if (selectedItem != null && !Items.Contains(selectedItem))
            {
                selectedItem = null;
                Invalidate(true);
            }
        }

        private int PerRow
        {
            get
            {
                int n = Math.Max(1, (Width - (Overflow ? scroll.Width : 0)) / Math.Max(1, ItemWidth));
                return MaximumItemsInRowCount > 0 ? Math.Min(n, MaximumItemsInRowCount) : n;
            }
        }

        private int VisibleRows
        {
            get { return Math.Max(1, Height / Math.Max(1, ItemHeight)); }
        }

        /// <summary>More items than the rows shown hold: the scroll bar takes its place at the right.</summary>
        private bool Overflow
        {
            get { return !DropDown && Items.Count > VisibleRows * Math.Max(1, Width / Math.Max(1, ItemWidth)); }
        }

        /// <summary>
        /// A drop-down gallery (its level one of the DropDown levels) shows its text; its items are
        /// listed in its popup, which a click opens.
        /// </summary>
        private bool DropDown
        {
            get
            {
                object level = InformativenessLevel;
                return level is GalleryInformativenessLevel && ((GalleryInformativenessLevel)level == GalleryInformativenessLevel.DropDownSmallImage || (GalleryInformativenessLevel)level == GalleryInformativenessLevel.DropDownLargeImage);
            }
        }

        /// <summary>The control the item controls stand in: the popup of a drop-down gallery, else the gallery.</summary>
        private System.Windows.Forms.Control ItemHost
        {
            get { return DropDown ? (System.Windows.Forms.Control)Popup : this; }
        }

        internal void ItemsChanged()
        {
            System.Windows.Forms.Control host = ItemHost;
            host.Controls.Clear();
            foreach (object item in Items)
            {
                host.Controls.Add(new GalleryItemControl(this, item));
            }
            Controls.Add(scroll);
            PerformLayout();
        }

        /// <summary>
        /// A drop-down gallery needs a row, as wide as high (the rest is what its container gives it);
        /// a gallery of its own items, the rows of all its items (MaximumItemsInRowCount a row, else one).
        /// </summary>
        public override Size GetPreferredSize(Size proposedSize)
        {
            if (DropDown || Items.Count == 0)
                return new Size(ItemHeight, ItemHeight);
            int perRow = Math.Max(1, Math.Min(Items.Count, MaximumItemsInRowCount));
            return new Size(perRow * ItemWidth, (Items.Count + perRow - 1) / perRow * ItemHeight);
        }

        /// <summary>Opens or closes a drop-down gallery's popup, unless IsPopupOpenChanging cancels.</summary>
        private void SetPopupOpen(bool open)
        {
            IsPopupOpenChangingEventArgs e = new IsPopupOpenChangingEventArgs(open);
            IsPopupOpenChanging?.Invoke(this, e);
            if (e.Cancel)
                return;
            if (open)
            {
                // As wide as the gallery, its items and their texts.
                int width = Math.Max(Width, ItemWidth);
                foreach (object item in Items)
                    width = Math.Max(width, TextRenderer.MeasureText(ItemText(item) ?? "", Font).Width + ItemHeight + 8);
                foreach (System.Windows.Forms.Control control in Popup.Controls)
                    control.Height = ItemHeight;
                Popup.Size = new Size(width, Math.Max(ItemHeight, Items.Count * ItemHeight));
                Popup.ShowAt(this, Popup.PlacementMode);
            }
            else
                Popup.Hide();
        }

        protected override void OnMouseClick(MouseEventArgs e)
        {
            base.OnMouseClick(e);
            if (DropDown && Enabled)
                SetPopupOpen(!Popup.Visible);
        }

        /// <summary>A drop-down gallery draws its text (its small image before it) and its drop sign.</summary>
        protected override void OnPaintForeground(PaintEventArgs e)
        {
            base.OnPaintForeground(e);
            if (!DropDown)
                return;
            Rectangle r = Rectangle.FromLTRB(2, 0, Width - 12, Height);
            Image image = GetSmallImage();
            if (image != null && !string.IsNullOrEmpty(Text))
            {
                e.Graphics.DrawImage(image, new Rectangle(r.X, (Height - 16) / 2, 16, 16));
                r = Rectangle.FromLTRB(r.X + 19, r.Top, r.Right, r.Bottom);
            }
            TextRenderer.DrawText(e.Graphics, DisplayText, Font, r, Enabled ? ForeColor : SystemColors.GrayText, TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
            int x = Width - 9, y = Height / 2 - 1;
            e.Graphics.FillPolygon(SystemBrushes.ControlText, new[] { new Point(x, y), new Point(x + 6, y), new Point(x + 3, y + 3) });
            ControlPaint.DrawBorder(e.Graphics, ClientRectangle, SystemColors.ControlDark, ButtonBorderStyle.Solid);
        }

        protected override void OnLayout(LayoutEventArgs levent)
        {
            scroll.Visible = Overflow;
            int perRow = PerRow, rows = VisibleRows, width = Width - (Overflow ? scroll.Width : 0), w = Math.Min(ItemWidth, Math.Max(1, width));
            if (perRow == 1)
                w = width;
            scroll.SetBounds(width, 0, scroll.Width, Height);
            scroll.Maximum = Math.Max(0, (Items.Count + perRow - 1) / perRow - 1);
            scroll.LargeChange = rows;
            scroll.Value = Math.Min(firstRow, scroll.Maximum);
            for (int i = 0; i < Controls.Count - 1; i++)
            {
                int row = i / perRow - firstRow;
                System.Windows.Forms.Control c = Controls[i];
                c.Visible = row >= 0 && row < rows;
                c.SetBounds(i % perRow * w, row * ItemHeight, w, ItemHeight);
            }
            base.OnLayout(levent);
        }

        /// <summary>The popup's window goes with the gallery.</summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
                Popup.Dispose();
            base.Dispose(disposing);
        }

        protected override void OnMouseWheel(MouseEventArgs e)
        {
            base.OnMouseWheel(e);
            ScrollRows(-Math.Sign(e.Delta));
        }

        /// <summary>The rows shown moved by that many, within the items' rows.</summary>
        internal void ScrollRows(int rows)
        {
            int maxFirst = Math.Max(0, (Items.Count + PerRow - 1) / PerRow - VisibleRows);
            firstRow = Math.Max(0, Math.Min(maxFirst, firstRow + rows));
            PerformLayout();
        }
    }
}
