namespace Ralvidor.EEG9 {
	partial class DeviceSelector {
		private System.ComponentModel.IContainer components = null;

		protected override void Dispose(bool disposing) {
			if (disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent() {
			this.components = new System.ComponentModel.Container();
			this.galleryDevices = new GalleryExt();
			this.menuDevice = new Elegant.Ui.ContextMenu(this.components);
			this.separatorDeviceTitle = new Elegant.Ui.Separator();
			this.buttonIdentify = new Elegant.Ui.Button();
			this.buttonRemove = new Elegant.Ui.Button();
			this.contextMenuExtenderProvider1 = new Elegant.Ui.ContextMenuExtenderProvider(this.components);
			((System.ComponentModel.ISupportInitialize)(this.galleryDevices)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.galleryDevices.Popup)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.menuDevice)).BeginInit();
			this.SuspendLayout();
			// 
			// galleryDevices
			// 
			this.galleryDevices.AutoScrollMinSize = new System.Drawing.Size(0, 0);
			this.galleryDevices.Dock = System.Windows.Forms.DockStyle.Fill;
			this.galleryDevices.ExpandButtonVisible = false;
			this.galleryDevices.Id = "a33287f3-396b-45e1-abb0-fda24a9b0c61";
			this.galleryDevices.InformativenessFixedLevel = "Elegant.Ui.GalleryInformativenessLevel:Expanded";
			this.galleryDevices.InformativenessMinimumLevel = "Elegant.Ui.GalleryInformativenessLevel:Expanded";
			this.galleryDevices.ItemDrawMode = Elegant.Ui.GalleryItemDrawMode.OwnerDraw;
			this.galleryDevices.ItemHeight = 40;
			this.galleryDevices.Items.AddRange(new object[] {
				new Elegant.Ui.GalleryItem(((System.Drawing.Image)(null)), ((System.Drawing.Image)(null)), ((string)(null)), ((string)(null)))});
			this.galleryDevices.ItemWidth = 100;
			this.galleryDevices.Location = new System.Drawing.Point(0, 0);
			this.galleryDevices.MaximumItemsInRowCount = 1;
			this.galleryDevices.MinimumItemsInRowCount = 1;
			this.galleryDevices.Name = "galleryDevices";
			this.galleryDevices.Popup.KeepPopupsWithOffsetPlacementWithinPlacementArea = false;
			this.galleryDevices.Popup.PlacementMode = Elegant.Ui.PopupPlacementMode.Bottom;
			this.galleryDevices.Popup.RedirectKeyboardInputToChild = false;
			this.galleryDevices.Popup.Size = new System.Drawing.Size(100, 100);
			this.galleryDevices.Size = new System.Drawing.Size(390, 496);
			this.galleryDevices.TabIndex = 15;
			this.galleryDevices.Text = "galleryDevices";
			this.galleryDevices.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.galleryDevices.DrawItem += new System.EventHandler<Elegant.Ui.GalleryDrawItemEventArgs>(this.galleryDevices_DrawItem);
			this.galleryDevices.PreviewMouseClick += new Elegant.Ui.PreviewMouseEventHandler(this.galleryDevices_PreviewMouseClick);
			this.galleryDevices.PreviewMouseDown += new Elegant.Ui.PreviewMouseEventHandler(this.galleryDevices_PreviewMouseDown);
			this.galleryDevices.SizeChanged += new System.EventHandler(this.galleryDevices_SizeChanged);
			// 
			// menuDevice
			// 
			this.menuDevice.Items.AddRange(new System.Windows.Forms.Control[] {
				this.separatorDeviceTitle,
				this.buttonIdentify,
				this.buttonRemove});
			this.menuDevice.KeepPopupsWithOffsetPlacementWithinPlacementArea = false;
			this.menuDevice.PlacementMode = Elegant.Ui.PopupPlacementMode.Bottom;
			this.menuDevice.PlacementOffset = new System.Drawing.Size(6, 124);
			this.menuDevice.Size = new System.Drawing.Size(100, 100);
			// 
			// separatorDeviceTitle
			// 
			this.separatorDeviceTitle.Id = "c2fe1506-27ac-40b2-a5ce-93facc63a023";
			this.separatorDeviceTitle.InformativenessFixedLevel = "Elegant.Ui.PopupMenuSeparatorInformativenessLevel:SeparatorWithText";
			this.separatorDeviceTitle.Location = new System.Drawing.Point(2, 2);
			this.separatorDeviceTitle.Name = "separatorDeviceTitle";
			this.separatorDeviceTitle.Orientation = Elegant.Ui.SeparatorOrientation.Horizontal;
			this.separatorDeviceTitle.Size = new System.Drawing.Size(138, 20);
			this.separatorDeviceTitle.TabIndex = 3;
			this.separatorDeviceTitle.Text = "_Device ---";
			// 
			// buttonIdentify
			// 
			this.buttonIdentify.Id = "06451402-6809-4618-8281-2460a502bb67";
			this.buttonIdentify.Location = new System.Drawing.Point(2, 22);
			this.buttonIdentify.Name = "buttonIdentify";
			this.buttonIdentify.Size = new System.Drawing.Size(138, 23);
			this.buttonIdentify.TabIndex = 4;
			this.buttonIdentify.Text = "_Identify";
			this.buttonIdentify.Click += new System.EventHandler(this.buttonIdentify_Click);
			// 
			// buttonRemove
			// 
			this.buttonRemove.Id = "750e0180-1eab-4491-b244-5438c5ddf920";
			this.buttonRemove.Location = new System.Drawing.Point(2, 45);
			this.buttonRemove.Name = "buttonRemove";
			this.buttonRemove.Size = new System.Drawing.Size(138, 23);
			this.buttonRemove.TabIndex = 5;
			this.buttonRemove.Text = "_Remove";
			this.buttonRemove.Click += new System.EventHandler(this.buttonRemove_Click);
			// 
			// DeviceSelector
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(192)))), ((int)(((byte)(255)))));
			this.Controls.Add(this.galleryDevices);
			this.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.Margin = new System.Windows.Forms.Padding(0);
			this.Name = "DeviceSelector";
			this.Size = new System.Drawing.Size(390, 496);
			((System.ComponentModel.ISupportInitialize)(this.galleryDevices.Popup)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.galleryDevices)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.menuDevice)).EndInit();
			this.ResumeLayout(false);
		}

		private GalleryExt galleryDevices;
		private Elegant.Ui.ContextMenu menuDevice;
		private Elegant.Ui.Separator separatorDeviceTitle;
		private Elegant.Ui.Button buttonIdentify;
		private Elegant.Ui.Button buttonRemove;
		private Elegant.Ui.ContextMenuExtenderProvider contextMenuExtenderProvider1;
	}
}
