// Stand-in for Elegant.Ui (ribbon-control library), built on WinForms.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Elegant.Ui
{
    /// <summary>A popup window: holds its Child (or items) and shows them in a borderless window placed against its owner.</summary>
    public class Popup : Control, IMessageFilter
    {
        private Form host;
        private System.Windows.Forms.Control child;
        private System.Windows.Forms.Control shownOwner;

        public event EventHandler Showing;

        public Popup()
        {
            Size = new Size(100, 100);
        }

        public Popup(IContainer container) : this()
        {
            if (container != null)
                container.Add(this);
        }

        public Popup(System.Windows.Forms.Control owner) : this()
        {
            Owner = owner;
        }

        public System.Windows.Forms.Control Owner { get; set; }
        public PopupPlacementMode PlacementMode { get; set; } = PopupPlacementMode.Bottom;
        public Size PlacementOffset { get; set; }
        public SizeToContentMode SizeToContentMode { get; set; }
        public bool AllowAnimation { get; set; }
        public bool AllowShadow { get; set; }
        public bool AutoCloseOnHide { get; set; }
        public bool HideByClickingOnParentControl { get; set; }
        public bool HideOnMenuDown { get; set; }
        public bool HidingAnimationEnabled { get; set; }
        public bool KeepPopupsWithOffsetPlacementWithinPlacementArea { get; set; }
        public bool RedirectKeyboardInputToChild { get; set; }

        /// <summary>The one control the popup shows.</summary>
        public System.Windows.Forms.Control Child
        {
            get { return child; }
            set
            {
                if (child != null)
                    Controls.Remove(child);
                child = value;
                if (child != null)
                {
                    Size = child.Size;
                    child.Location = Point.Empty;
                    Controls.Add(child);
                }
            }
        }

        /// <summary>True while the popup's window is shown; setting it shows or hides the popup.</summary>
        public new bool Visible
        {
            get { return host != null && !host.IsDisposed && host.Visible; }
            set { if (value) Show(); else Hide(); }
        }

        /// <summary>Gives the shown popup's window the focus.</summary>
        public void SetInitialFocus()
        {
            if (host != null && !host.IsDisposed)
                host.Activate();
            Focus();
        }

        /// <summary>Shows the popup against its owner, at its placement offset.</summary>
        public void Show()
        {
            ShowAt(Owner, PlacementMode);
        }

        /// <summary>Shows the popup at its placement offset on the screen (its callers give screen points).</summary>
        public void ShowWithoutOwner()
        {
            ShowAt(null, PlacementMode);
        }

        public new void Hide()
        {
            if (host != null && !host.IsDisposed && host.Visible)
            {
                host.Hide();
                OnVisibleChanged(EventArgs.Empty);
            }
        }

        public void Close()
        {
            Hide();
        }

        internal void ShowAt(System.Windows.Forms.Control owner, PopupPlacementMode mode)
        {
            Showing?.Invoke(this, EventArgs.Empty);
            if (host == null || host.IsDisposed)
            {
                host = new Form { FormBorderStyle = FormBorderStyle.None, ShowInTaskbar = false, StartPosition = FormStartPosition.Manual, TopMost = true };
                host.Deactivate += (s, e) => Hide();
            }
            if (Parent != host)
            {
                Dock = DockStyle.None;
                Location = Point.Empty;
                entering = true;
                try { host.Controls.Add(this); }
                finally { entering = false; }
            }
            PerformLayout();
            Size size = Size;
            if (size.Width <= 0 || size.Height <= 0)
                size = PreferredSize;
            host.ClientSize = Size = size;
            Point origin = Point.Empty;
            if (owner != null && !IsScreenPlacement(mode))
            {
                origin = owner.PointToScreen(Point.Empty);
                if (IsBelowPlacement(mode))
                    origin.Y += owner.Height;
                else if (mode == PopupPlacementMode.Right || mode == PopupPlacementMode.RightBottom)
                    origin.X += owner.Width;
            }
            host.Location = origin + PlacementOffset;
            shownOwner = owner;
            // The popup watches the presses from its first show on (a filter taken out as it hides would
            // make the application skip the next popup's filter for the press that hides it).
            if (!filtering)
                Application.AddMessageFilter(this);
            filtering = true;
            // Mono's modal loop disables the window of each form made before a dialog opens, behind its
            // Enabled (still true): a popup made before the dialog shown now takes its clicks again.
            host.Enabled = false;
            host.Enabled = true;
            host.Show();
            // A menu fits the items it shows now (their visibility is set before each show), laid out
            // as shown: in its hidden window it laid out none (an item made since had no width).
            if (this is PopupMenu)
            {
                PerformLayout();
                host.ClientSize = Size = PreferredSize;
            }
            // The popup stays on the screen: moved up and left where it would run past its edges.
            Rectangle screen = Screen.FromPoint(host.Location).WorkingArea;
            host.Location = new Point(Math.Max(screen.Left, Math.Min(host.Left, screen.Right - host.Width)), Math.Max(screen.Top, Math.Min(host.Top, screen.Bottom - host.Height)));
            OnVisibleChanged(EventArgs.Empty);
        }

        /// <summary>
        /// A mouse press outside the shown popup and its owner closes it, as the library's popups do
        /// (the owner's own click opens or closes it); a press in a drop-down of its own (a popup shown
        /// against one of its controls, or the list of one of its combo boxes) leaves it open.
        /// </summary>
        bool IMessageFilter.PreFilterMessage(ref Message m)
        {
            if (!Visible || m.Msg != 0x201 && m.Msg != 0x204 && m.Msg != 0x207 && m.Msg != 0xA1 && m.Msg != 0xA4)
                return false;
            if (!Holds(FromChildHandle(m.HWnd)) && !ListDown(this))
                Hide();
            return false;
        }

        /// <summary>True for a control in the popup's window or its owner, or in a popup shown against one of them.</summary>
        private bool Holds(System.Windows.Forms.Control target)
        {
            for (System.Windows.Forms.Control c = target; c != null; )
            {
                if (c == host || c == shownOwner)
                    return true;
                Popup other = c as Popup;
                c = other != null && other != this && other.Visible ? other.shownOwner : c.Parent;
            }
            return false;
        }

        /// <summary>True while a combo box in the control shows its list (a press then goes to the list, which closes on a press outside it).</summary>
        private static bool ListDown(System.Windows.Forms.Control control)
        {
            foreach (System.Windows.Forms.Control c in control.Controls)
                if ((c as System.Windows.Forms.ComboBox)?.DroppedDown == true || ListDown(c))
                    return true;
            return false;
        }

        /// <summary>Set once the popup watches the application's messages.</summary>
        private bool filtering;

        /// <summary>Set while the popup enters its (hidden) window: it tells VisibleChanged only as it shows or hides.</summary>
        private bool entering;

        protected override void OnVisibleChanged(EventArgs e)
        {
            if (!entering)
                base.OnVisibleChanged(e);
        }

        /// <summary>
        /// A child that sizes itself (AutoSize) gives the popup the size it lays itself out at, as the
        /// library's popups fit their content: not its designer's size, which WinForms keeps as the least
        /// size of a control that only grows (GrowOnly, a user control's default).
        /// </summary>
        protected override void OnLayout(LayoutEventArgs e)
        {
            if (child != null && child.AutoSize)
                Size = child.Size = child.PreferredSize;
            base.OnLayout(e);
        }

        private static bool IsScreenPlacement(PopupPlacementMode mode)
        {
            return mode == PopupPlacementMode.Absolute || mode == PopupPlacementMode.AbsolutePoint || mode == PopupPlacementMode.ScreenLeft;
        }

        private static bool IsBelowPlacement(PopupPlacementMode mode)
        {
            return mode == PopupPlacementMode.Bottom || mode == PopupPlacementMode.Below || mode == PopupPlacementMode.BottomLeft || mode == PopupPlacementMode.BottomRight
                || mode == PopupPlacementMode.DropDown || mode == PopupPlacementMode.BottomSizeToContent || mode == PopupPlacementMode.BelowOrAboveAvoidArea
                || mode == PopupPlacementMode.ControlLeftTopControlLeftBottom || mode == PopupPlacementMode.Automatic || mode == PopupPlacementMode.BestFit;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && host != null)
            {
                Application.RemoveMessageFilter(this);
                host.Controls.Remove(this);
                host.Dispose();
                host = null;
            }
            base.Dispose(disposing);
        }
    }
}
