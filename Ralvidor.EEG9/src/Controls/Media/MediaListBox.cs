/*
 * An owner-drawn list box with no selection that highlights the row under the mouse and raises
 * ItemClick with the clicked ListBoxItem. Mouse moves set HotIndex, whose setter invalidates only
 * the new and previous hot rows; OnDrawItem then skips every other row. OnPaint and
 * OnPaintBackground do nothing, so all painting comes from OnDrawItem. ListBoxItem pairs display
 * text with a caller-defined Tag.
 */
using System;
using System.Drawing;
using System.Windows.Forms;


namespace Ralvidor.EEG9.Controls.Media
{
    public class MediaListBox : ListBox
    {
        public MediaListBox()
        {
            InitializeComponent();

            this.DoubleBuffered = true;

            this.SelectionMode = SelectionMode.None;
            
			this.SetStyle(ControlStyles.ResizeRedraw, false);
			this.SetStyle(ControlStyles.Opaque, true);
            this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
        }

		/// <summary>
		/// Gets or sets the item under cursor
		/// </summary>
		public int HotIndex
		{
			get
			{
				return hotIndex;
			}

			set
			{
				// The previous index is kept so its row can be repainted without the highlight. It
				// is checked against Items.Count because that row may no longer exist, and -1 on
				// either side skips invalidation for that side.
				if (hotIndex != value)
				{
					this.prevHotIndex = hotIndex;
					hotIndex = value;

					if (hotIndex >= 0)
					{
						Rectangle rc = this.GetItemRectangle(hotIndex);
						this.Invalidate(rc);
					}
					if (this.prevHotIndex >= 0 && this.prevHotIndex < this.Items.Count)
					{
						Rectangle rc = this.GetItemRectangle(prevHotIndex);
						this.Invalidate(rc);
					}
				}
			}
		}

        /// <summary>
        /// While _readOnly is set, messages with the listed ids return without reaching the default
        /// list box procedure.
        /// </summary>
        protected override void DefWndProc(ref Message m)
        {
            if (_readOnly && ((m.Msg > 512 && m.Msg < 526) || (m.Msg > 256 && m.Msg < 265) || m.Msg == 8465 || m.Msg == 135))
                return;

            base.DefWndProc(ref m);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
        }

        protected override void OnPaintBackground(PaintEventArgs pevent)
        {
        }

        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            if (e.Index < 0)
                return;

			// While an item is hot, rows other than the hot and previous hot ones are left
			// unpainted; with HotIndex at -1, every row is drawn.
			if ((hotIndex > -1) && (e.Index != hotIndex) && (e.Index != prevHotIndex))
				return;

			// Ignore Focus state
			if (e.State.HasFlag(DrawItemState.Focus))
				return;

			Graphics g = e.Graphics;

			Color backColor = this.BackColor;

			if (e.Index == this.HotIndex)
			{
				// The hot row is drawn lighter while the mouse button is held down than when it is
				// only hovered.
				backColor = mouseDown ? Color.FromArgb(164, 166, 166) : Color.FromArgb(132, 136, 138);
			}

			using (Brush br = new SolidBrush(backColor))
				g.FillRectangle(br, e.Bounds);

			// Items that are not a ListBoxItem get only the background fill.
			ListBoxItem item = Items[e.Index] as ListBoxItem;

			if (item == null)
				return;

			string text = item.Text;

			StringFormat sf = new StringFormat()
			{
				Trimming = StringTrimming.EllipsisCharacter,
				Alignment = StringAlignment.Center,
				LineAlignment = StringAlignment.Center,
				FormatFlags = StringFormatFlags.NoWrap,
			};

			using (sf)
			{
				SizeF sz = g.MeasureString(text, e.Font, e.Bounds.Width, sf);

				float x = 0;
				// Text is centered vertically on its measured height: bounds at Y = 60 with height
				// 30 and text 20 high give y = 65.
				float y = e.Bounds.Y + (e.Bounds.Height - sz.Height) / 2;
				float w = e.Bounds.Width;
				float h = sz.Height;

				RectangleF rc = new RectangleF(x, y, w, h);

				Color foreColor = Color.WhiteSmoke;

				Font fnt = e.Font;

				if (e.State.HasFlag(DrawItemState.Selected))
					fnt = new Font(e.Font, FontStyle.Bold);

				using (Brush br = new SolidBrush(foreColor))
					g.DrawString(text, fnt, br, rc, sf);
			}
        }

        /// <summary>
        /// ResizeRedraw is off, so a resize invalidates the whole control here.
        /// </summary>
        protected override void OnResize(System.EventArgs e)
        {
            this.Invalidate();
            base.OnResize(e);
        }

        /// <summary>
        /// Updates the item under cursor.
        /// </summary>
		protected override void OnMouseMove(MouseEventArgs e)
		{
			// IndexFromPoint yields -1 when the cursor is past the last item, which clears the
			// highlight.
			HotIndex = IndexFromPoint(e.Location);

			base.OnMouseMove(e);
		}

		protected override void OnMouseLeave(EventArgs e)
		{
			HotIndex = -1;

			base.OnMouseLeave(e);
		}

        private bool mouseDown;
        private int hotIndex = -1;

        protected override void OnMouseDown(MouseEventArgs e)
        {
            this.mouseDown = true;
            this.Invalidate();

            base.OnMouseDown(e);
        }

        public event Action<object, ListBoxItem> ItemClick;

        protected override void OnMouseClick(MouseEventArgs e)
        {
            // The click goes to the hot row rather than to the click point, after a range check
            // against the current item count.
            if ((this.hotIndex > -1) && (this.hotIndex < this.Items.Count))
            {
                ListBoxItem item = this.Items[this.hotIndex] as ListBoxItem;

                if (item != null)
                    this.OnItemClick(item);

                if (hotIndex > -1)
                {
                    Rectangle rc = this.GetItemRectangle(hotIndex);
                    this.Invalidate(rc);
                }
            }

            base.OnMouseClick(e);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            this.mouseDown = false;
            base.OnMouseUp(e);
        }

        private void OnItemClick(ListBoxItem item)
        {
            if (this.ItemClick != null)
                this.ItemClick(this, item);
        }

        private bool _readOnly = true;
        private int prevHotIndex = -1;
        
        private void InitializeComponent()
        {
            this.SuspendLayout();

            this.HorizontalScrollbar = false;

            this.Margin = new System.Windows.Forms.Padding(0);

            this.ItemHeight = 30;

            this.BackColor = Color.FromArgb(110, 114, 115);
            this.ForeColor = Color.WhiteSmoke;
            this.Font = new Font("Segoe UI", 11.25F);

            DrawMode = DrawMode.OwnerDrawFixed;
            this.BorderStyle = BorderStyle.None;

            this.IntegralHeight = false;
            
            this.ResumeLayout(false);
        }
    }

    public class ListBoxItem
    {
        public string Text { get; set; }
        public object Tag { get; set; }

        public override string ToString()
        {
            // Never returns null, so the list box gets empty text for an item without Text.
            return this.Text ?? string.Empty;
        }
    }
}
