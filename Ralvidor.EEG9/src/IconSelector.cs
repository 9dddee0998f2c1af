/*
 * Wraps one Elegant.Ui Gallery of fixed-size icons in a user control and hosts it in a floating
 * popup so the user can pick one icon. IconSelectorPopup fills the gallery either by copying
 * another gallery's items or by loading numbered images from the project resources. It then sizes
 * the control so all rows fit. Show preselects the icon whose tooltip matches the given name,
 * stores the callback and opens the popup. Clicking an item passes its tooltip text, which serves
 * as the icon's identifier, to that callback and hides the popup.
 */
using Elegant.Ui;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Ralvidor.EEG9
{
    /// <summary>
	/// Summary description for IconSelector.
	/// </summary>
	public class IconSelector : System.Windows.Forms.UserControl
	{
        /// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;
        /// <summary>
        /// Internal so IconSelectorPopup can set its layout and add items directly.
        /// </summary>
        internal Elegant.Ui.Gallery gallery;

		public IconSelector()
		{
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Contained components are released only on an explicit Dispose, not from the
			// finalizer path.
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
        private void InitializeComponent()
        {
            this.gallery = new Elegant.Ui.Gallery();
            ((System.ComponentModel.ISupportInitialize)(this.gallery)).BeginInit();
            this.SuspendLayout();
            // 
            // gallery
            // 
            this.gallery.AutoScrollMinSize = new System.Drawing.Size(0, 0);
            this.gallery.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gallery.ExpandButtonVisible = false;
            this.gallery.Id = "02f62ce2-d71f-4b99-b45c-e4d2db1ee352";
            this.gallery.ItemHeight = 40;
            this.gallery.ItemWidth = 40;
            this.gallery.Location = new System.Drawing.Point(0, 0);
            this.gallery.MaximumItemsInRowCount = 1;
            this.gallery.MinimumItemsInRowCount = 1;
            this.gallery.Name = "gallery";
            this.gallery.ImageAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.gallery.Popup.RedirectKeyboardInputToChild = false;
            this.gallery.Popup.KeepPopupsWithOffsetPlacementWithinPlacementArea = false;
            this.gallery.Popup.PlacementMode = Elegant.Ui.PopupPlacementMode.BottomLeft;
            this.gallery.Popup.Size = new System.Drawing.Size(100, 100);
            this.gallery.PopupMaximumItemsInRowCount = 4;
            this.gallery.PopupResizeMode = Elegant.Ui.GalleryPopupResizeMode.ShowVerticalScrollBar;
            this.gallery.Size = new System.Drawing.Size(186, 149);
            this.gallery.TabIndex = 0;
            // 
            // IconSelector
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.gallery);
            this.Name = "IconSelector";
            this.Size = new System.Drawing.Size(186, 149);
            ((System.ComponentModel.ISupportInitialize)(this.gallery)).EndInit();
            this.ResumeLayout(false);

        }
		#endregion
	}

    public class IconSelectorPopup
    {
        Popup popup;
        IconSelector iconSelector;
        Action<string> onSelect;

        public IconSelectorPopup(Gallery gallery)
        {
            popup = new Popup()
            {
                PlacementMode = PopupPlacementMode.Floating,
                AllowAnimation = false,
                HidingAnimationEnabled = false,
                AllowShadow = false
            };
            iconSelector = new IconSelector();
            
            iconSelector.gallery.MaximumItemsInRowCount = gallery.MaximumItemsInRowCount;
            iconSelector.gallery.MinimumItemsInRowCount = gallery.MinimumItemsInRowCount;
            iconSelector.gallery.ItemWidth = gallery.ItemWidth;
            iconSelector.gallery.ItemHeight = gallery.ItemHeight;
            // Width is columns times item width plus 2 pixels, so 4 columns of 40 gives 162.
            iconSelector.Width = gallery.MaximumItemsInRowCount * gallery.ItemWidth + 2;

            // Each copy keeps the source item's image and tooltip text, so selection reports the
            // same names as the source gallery.
            for (int i = 0; i < gallery.Items.Count; i++)
            {
                GalleryItem item = gallery.Items[i] as GalleryItem;
                iconSelector.gallery.Items.Add(new GalleryItem(item.Image, item.TooltipText));
            }

            // Row count is rounded up. For example, 10 items at 4 per row gives 10 / 4 + 1 = 3
            // rows, so height is 3 * 40 + 2 = 122.
            if (iconSelector.gallery.Items.Count % gallery.MaximumItemsInRowCount != 0)
                iconSelector.Height = (iconSelector.gallery.Items.Count / gallery.MaximumItemsInRowCount + 1) * gallery.ItemWidth + 2;
            else
                iconSelector.Height = (iconSelector.gallery.Items.Count / gallery.MaximumItemsInRowCount) * gallery.ItemWidth + 2;

            iconSelector.gallery.PreviewClick += new PreviewEventHandler(gallery_PreviewClick);

            popup.Child = iconSelector;

        }

        /// <summary>
        /// Loads images whose resource names come from formatting pattern with 0, 1, 2 and so on.
        /// Loading stops at the first name with no Image resource, so a gap in the numbering ends
        /// the list.
        /// </summary>
        public IconSelectorPopup(int iconsInRowCount, int iconSize, string pattern)
        {
            popup = new Popup()
            {
                PlacementMode = PopupPlacementMode.Floating
            };

            iconSelector = new IconSelector();
            iconSelector.gallery.MaximumItemsInRowCount = iconsInRowCount;
            iconSelector.gallery.MinimumItemsInRowCount = 1;
            iconSelector.gallery.ItemWidth = iconSize;
            iconSelector.gallery.ItemHeight = iconSize;
            iconSelector.Width = iconsInRowCount * iconSize + 2;

            string key = string.Format(pattern, 0);
            Image image = Ralvidor.EEG9.Properties.Resources.ResourceManager.GetObject(key) as Image;
            // Starts at 1 because key 0 was already fetched before the loop.
            int i = 1;
            while (image != null)
            {
                iconSelector.gallery.Items.Add(new GalleryItem(image, key));
                key = string.Format(pattern, i);
                image = Ralvidor.EEG9.Properties.Resources.ResourceManager.GetObject(key) as Image;
                i++;
            }

            // With no items the height is 2. An iconsInRowCount of 0 throws DivideByZeroException
            // here.
            if (iconSelector.gallery.Items.Count % iconsInRowCount != 0)
                iconSelector.Height = (iconSelector.gallery.Items.Count / iconsInRowCount + 1) * iconSize + 2;
            else
                iconSelector.Height = (iconSelector.gallery.Items.Count / iconsInRowCount) * iconSize + 2;

            iconSelector.gallery.PreviewClick += new PreviewEventHandler(gallery_PreviewClick);

            popup.Child = iconSelector;

        }

        void gallery_PreviewClick(object sender, EventArgs e)
        {
            // Without a callback the popup still hides.
            if (onSelect != null)
            {
                GalleryItem selectedItem = iconSelector.gallery.SelectedItem as GalleryItem;
                if (selectedItem != null)
                    onSelect(selectedItem.TooltipText);
            }
            popup.Hide();
        }

        public void Show(Point location, string selectedIcon, Action<string> onSelect)
        {
            // If no tooltip matches selectedIcon, the gallery's selection is left unchanged.
            for (int i = 0; i < iconSelector.gallery.Items.Count; i++)
            {
                GalleryItem item = iconSelector.gallery.Items[i] as GalleryItem;
                if (item.TooltipText == selectedIcon)
                {
                    iconSelector.gallery.SelectedItem = item;
                    break;
                }
            }
            popup.PlacementOffset = new Size(location.X, location.Y);
            // Replaced on every Show, so only the latest caller is notified.
            this.onSelect = onSelect;
            popup.ShowWithoutOwner();
        }

    }
}
