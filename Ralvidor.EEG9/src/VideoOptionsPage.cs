/*
 * Manages the capture device list of the options dialog. It shows the devices in an owner-drawn,
 * single-column gallery, with a detail table and action buttons beside it. Selecting an item fills
 * the details through UpdateDetails. The buttons assign the Primary or Secondary role, connect or
 * re-enter credentials, open device settings, delete, scan the network or add an ONVIF camera by
 * hand. Connect and scan both run their work on an unstarted Task that a modal progress form's
 * Shown event starts, and a UI-thread continuation closes the form. Gallery items are found again
 * after each rebuild by comparing the wrapped description by reference, because a rebuild creates
 * new wrappers.
 */
namespace Ralvidor.EEG9
{
    using NLog;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Drawing;
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;
    using System.Windows.Forms;

    using Elegant.Ui;

    using Ralvidor.CommonData;
    using Ralvidor.CommonData.GallerySupport;
    using Ralvidor.Media.Onvif;

    using MediaLibraryContracts;
    using System.Text.RegularExpressions;
    using Ralvidor;

    /// <summary>
    /// Options page for capture devices. Each gallery item wraps one entry of
    /// AppSharedData.conf.MediaPar.DevList, and every change is made to that list first and then
    /// mirrored into the gallery by UpdateBindings.
    /// </summary>
    internal class VideoOptionsPage : ParametersPageBase
    {
        /// <summary>
        /// Static, so the static TryToSetup and OpenWebPage can log through the same logger as the
        /// instance handlers.
        /// </summary>
        private static Logger logger = LogManager.GetCurrentClassLogger();

        private const string Strings_CaptureDeviceError_NotAuthorized = "NotAuthorized";
        private const string Strings_EndpointNotFoundException_Text = "EndpointNotFoundException_Message";
        private const string Strings_CommunicationException_Text = "CommunicationException_Message";
        /// <summary>
        /// Item drawing metrics, set once in the constructor from SizingAndSpacing.ScaledPixels.
        /// They are readonly, so they keep the scale that was in effect when the page was built.
        /// </summary>
        private readonly int ImageBoxHeight;
        private readonly int ImageBoxWidth;
        private readonly int ImageBoxMarginRight;
        private readonly int ImageBoxMarginTop;
        private readonly int ImageBoxMarginLeft;
        private readonly int ImageBoxPaddingLeft;
        private readonly int ImageBoxPaddingTop;
        private readonly int ImageBoxPaddingRight;
        private readonly int ImageBoxPaddingBottom;

        private const string MANUAL_ID1 = "MANUAL_ID1";
        private const string MANUAL_ID2 = "MANUAL_ID2";
        private const string MANUAL_ONVIF_ID = "MANUAL_ONVIF_ID";
        private const string TEST_ONVIF = "TEST_ONVIF";
        private const string TEST_DUMMY = "TEST_DUMMY";
        private const string TEST_USB = "TEST_USB";
        private const string TEST_MIC = "TEST_MIC";
        private const string TEST_USB_1 = "TEST_USB_1";
        private const string TEST_MIC_3 = "TEST_MIC_3";
        private const string TEST_MIC_2 = "TEST_MIC_2";
        MediaDeviceDescription test0 = new MediaDeviceDescription() {Name = TEST_DUMMY, Manual = false, DeviceType = MediaDeviceDescriptionType.Test};
        MediaDeviceDescription test1 = new MediaDeviceDescription() { Name = "MANUAL_ID1_NAME", Manual = true, DeviceType = default(MediaDeviceDescriptionType) };
        MediaDeviceDescription test2 = new MediaDeviceDescription() { Name = "MANUAL_ID2_NAME", Manual = true, DeviceType = default(MediaDeviceDescriptionType) };
        MediaDeviceDescription test3 = new MediaDeviceDescription() { Name = "MANUAL_ONVIF_ID_NAME", Manual = true, DeviceType = MediaDeviceDescriptionType.CameraOnvif };
        MediaDeviceDescription test4 = new MediaDeviceDescription() { Name = "TEST_ONVIF_NAME", Manual = false, DeviceType = MediaDeviceDescriptionType.CameraOnvif };
        MediaDeviceDescription test5 = new MediaDeviceDescription() { Name = "TEST_USB_NAME", Manual = false, DeviceType = MediaDeviceDescriptionType.CameraUSB};
        MediaDeviceDescription test6 = new MediaDeviceDescription() { Name = "TEST_MIC_NAME", Manual = false, DeviceType = MediaDeviceDescriptionType.Mic };
        MediaDeviceDescription test7 = new MediaDeviceDescription() { Name = "TEST_USB_1_NAME", Manual = false, DeviceType = MediaDeviceDescriptionType.CameraUSB };
        MediaDeviceDescription test8 = new MediaDeviceDescription() { Name = "TEST_MIC_3_NAME", Manual = false, DeviceType = MediaDeviceDescriptionType.Mic };
        MediaDeviceDescription test9 = new MediaDeviceDescription() { Name = "TEST_MIC_2_NAME", Manual = false, DeviceType = MediaDeviceDescriptionType.Mic };

        /// <summary>
        /// Data source of galleryDevices, set in InitializePage. UpdateBindings clears and refills
        /// it on every change, so an index or wrapper taken before a rebuild no longer points at
        /// the same device afterwards.
        /// </summary>
        private BindingList<GalleryValue<MediaDeviceDescription>> deviceBindingList = new BindingList<GalleryValue<MediaDeviceDescription>> {AllowEdit = true, AllowNew = true, AllowRemove = true};

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanelMain;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn1;
        private Elegant.Ui.Gallery galleryDevices;
        private Elegant.Ui.Separator CaptureDevicesSeparator;
        private Elegant.Ui.Label labelCaption;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
        private Elegant.Ui.Button PrimaryDeviceButton;
        private Elegant.Ui.Button SecondaryDeviceButton;
        private Elegant.Ui.Button SettingsButton;
        private Elegant.Ui.Button DeleteButton;
        private System.Windows.Forms.TableLayoutPanel DeviceDetailsTablePanel;
        private Elegant.Ui.Label CameraPropLabel;
        private Elegant.Ui.Label CameraLabel;
        private Elegant.Ui.Label ProfilePropLabel;
        private Elegant.Ui.Label ProfileLabel;
        private Elegant.Ui.Label StatusPropLabel;
        private Elegant.Ui.Label StatusLabel;
        private Elegant.Ui.Label TypePropLabel;
        private Elegant.Ui.Label TypeLabel;
        private Elegant.Ui.Label AddressPropLabel;
        private Elegant.Ui.Label DeviceIdPropLabel;
        private Elegant.Ui.Label DeviceDescrLabel;
        private Elegant.Ui.Button AddManuallyButton;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel2;
        private Elegant.Ui.Button ScanButton;
        private Elegant.Ui.Button AuthButton;
        private Elegant.Ui.Panel panel1;
        private System.Windows.Forms.LinkLabel connectionInfoLinkLabel;
        private Elegant.Ui.Button deviceSettingsButton;
        private Elegant.Ui.Label AddressLabel;


        /// <summary>
        /// Exposes the root layout table, which is docked to fill the page.
        /// </summary>
        public override TableLayoutPanel GetTableLayoutPanel()
        {
            return tableLayoutPanelMain;
        }


        /// <summary>
        /// The drawing metrics are assigned before InitializeComponent because readonly fields can
        /// only be set in a constructor. DrawItem, SizeChanged and the AddressLabel mouse handlers
        /// are attached here in code, while Click and SelectedItemChanged are wired inside
        /// InitializeComponent.
        /// </summary>
        internal VideoOptionsPage(ApplicationOptionsDlg AppOptDlg)
            : base(AppOptDlg, false)
        {
            // Each metric is the designer pixel value passed through ScaledPixels. The icon box is
            // 32 by 32 and sits 6 from the left and 3 from the top before scaling.
            this.ImageBoxHeight = SizingAndSpacing.ScaledPixels(32);
            this.ImageBoxWidth = SizingAndSpacing.ScaledPixels(32);
            this.ImageBoxMarginRight = SizingAndSpacing.ScaledPixels(6);
            this.ImageBoxMarginTop = SizingAndSpacing.ScaledPixels(3);
            this.ImageBoxMarginLeft = SizingAndSpacing.ScaledPixels(6);
            this.ImageBoxPaddingLeft = SizingAndSpacing.ScaledPixels(5);
            this.ImageBoxPaddingTop = SizingAndSpacing.ScaledPixels(4);
            this.ImageBoxPaddingRight = SizingAndSpacing.ScaledPixels(5);
            this.ImageBoxPaddingBottom = SizingAndSpacing.ScaledPixels(6);

            // Must run before the handler lines below, because it creates galleryDevices and
            // AddressLabel; before this call those fields are null.
            InitializeComponent();

            galleryDevices.SizeChanged += new EventHandler(this.galleryDevices_SizeChanged);
            galleryDevices.DrawItem += new EventHandler<GalleryDrawItemEventArgs>(this.MediaDeviceGallery_DrawItem);
            AddressLabel.MouseMove += new MouseEventHandler(this.AddressLabel_MouseMove);
            AddressLabel.MouseClick += new MouseEventHandler(this.AddressLabel_MouseClick);
            ProcessControls(this);
        }

        #region IAffordableParametersPage implementation

        /// <summary>
        /// Binds the gallery and selects the first device. With an empty list the selection is null
        /// and the details show placeholders.
        /// </summary>
        public override void InitializePage()
        {
            // The gallery is bound to the binding list before UpdateBindings fills it. Tooltip
            // text is read from the item property named UserValue.
            galleryDevices.DataSource = deviceBindingList;
            galleryDevices.ItemTooltipTextPropertyName = "UserValue";
            UpdateBindings();
            // With at least one device the first one, which is the Primary device when one exists,
            // is selected so the details panel opens filled.
            if (galleryDevices.Items.Count > 0)
            {
                galleryDevices.SelectedItem = galleryDevices.Items[0];
            }
            else
            {
                galleryDevices.SelectedItem = null;
            }


        }

        /// <summary>
        /// Recomputes the item width from the gallery's current size each time the page is shown.
        /// galleryDevices_SizeChanged repeats this on later resizes.
        /// </summary>
        public override void AfterPageEnter()
        {
            GalleryExt.SetGalleryItemWidth(this.galleryDevices);
        }

        /// <summary>
        /// Flags media devices as changed. The device list itself has already been edited in place
        /// by the handlers.
        /// </summary>
        public override void SaveConfigParameters()
        {
            // The or-assignment adds the media devices flag and keeps any flags that are already
            // set.
            this.AppSharedData.ComplexUpdateSelectorScope |= SelectorScope.MediaDevices;
        }

        /// <summary>
        /// Empties only the gallery binding. The configured device list is not touched.
        /// </summary>
        public override void SessionOver()
        {
            // The gallery stays empty until UpdateBindings runs again, for example from
            // InitializePage.
            deviceBindingList.Clear();
        }

        /// <summary>
        /// The order matters. Scaling comes first, then the resource texts, then the detail table
        /// style, then the placeholder state, and the button widths are set last so they are worked
        /// out from the localized texts. SetDefaultDetails runs on every call, so after TuneView
        /// the details show placeholders and every action button is disabled until the selection
        /// changes again.
        /// </summary>
        public override void TuneView()
        {
            try
            {
                // Layout stays suspended for all the changes. ResumeLayout(false) in finally
                // resumes it even when a step throws, without forcing an immediate layout pass.
                SuspendLayout();
                // DPI scaling is applied only once per page instance. Applying it again on a later
                // TuneView would scale the controls a second time.
                if (!PageScaled)
                {
                    SizingAndSpacing.ScaleFormDpi(this);
                    this.PageScaled = true;
                }
                this.Localize();
                this.SetDetailControlsStyle();
                this.SetDefaultDetails();

                // The widths are set with a base minimum first and then made equal, so the two
                // buttons end up the width of the wider one.
                var equalWidthBtns = new Elegant.Ui.Control[] { this.ScanButton, this.AddManuallyButton };
                foreach (var btn in new Elegant.Ui.Button[] { this.ScanButton, this.AddManuallyButton })
                {
                    // The base width is 75 before scaling.
                    SizingAndSpacing.SetButtonBaseWidth(btn, true, 75);
                }
                SizingAndSpacing.EqualizeControlsWidth(equalWidthBtns, false);

                // Replaces the designer height of 40 with its scaled value. DrawItem derives the
                // text box height from this value, so at scale 1 the text area is 40 - 13 = 27
                // pixels high.
                this.galleryDevices.ItemHeight = SizingAndSpacing.ScaledPixels(40);
            }
            finally
            {
                ResumeLayout(false);
            }
        }
        #endregion


        /// <summary>
        /// Replaces the designer placeholder texts with resource strings. The value labels are left
        /// alone here because UpdateDetails and SetDefaultDetails fill them.
        /// </summary>
        private void Localize()
        {
            labelCaption.Text = Strings.VideoOptionsPage_CaptionLabel_Text;
            CaptureDevicesSeparator.Text = Strings.VideoOptionsPage_CaptureDevicesSeparator_Text;

            CameraPropLabel.Text = Strings.VideoOptionsPage_CameraPropLabel_Text;
            DeviceIdPropLabel.Text = Strings.VideoOptionsPage_DeviceIdPropLabel_Text;
            PrimaryDeviceButton.ScreenTip.Text = Strings.VideoOptionsPage_PrimaryDeviceButton_Tip;
            SecondaryDeviceButton.ScreenTip.Text = Strings.VideoOptionsPage_SecondaryDeviceButton_Tip;
            AddressPropLabel.Text = Strings.VideoOptionsPage_AddressPropLabel_Text;
            ProfilePropLabel.Text = Strings.VideoOptionsPage_ProfilePropLabel_Text;

            StatusPropLabel.Text = Strings.VideoOptionsPage_StatusLabel;
            TypePropLabel.Text = Strings.VideoOptionsPage_TypePropLabel_Text;

            ScanButton.Text = Strings.VideoOptionsPage_ScanButton_Text;
            ScanButton.ScreenTip.Text = Strings.VideoOptionsPage_ScanButton_Tip;
            AddManuallyButton.Text = Strings.VideoOptionsPage_AddManuallyButton_Text;
            AddManuallyButton.ScreenTip.Text = Strings.VideoOptionsPage_AddManuallyButton_Tip;
            connectionInfoLinkLabel.Text = Strings.VideoOptionsPage_connectionInfoLinkLabel_Text;
            AuthButton.ScreenTip.Text = Strings.VideoOptionsPage_AuthButton_Tip;
            SettingsButton.ScreenTip.Text = Strings.VideoOptionsPage_SettingsButton_Tip;
            DeleteButton.ScreenTip.Text = Strings.VideoOptionsPage_DeleteButton_Tip;
        }

        /// <summary>
        /// Column 0 holds the property captions, which are right-anchored. Other columns hold the
        /// values, with a 10 pixel left gap. Buttons keep the layout set in the designer.
        /// </summary>
        private void SetDetailControlsStyle()
        {
            // Builds a bold copy of the label's current font, so the device name stands out from
            // the other values.
            this.CameraLabel.Font = new Font(this.CameraLabel.Font, FontStyle.Bold);
            this.DeviceDetailsTablePanel.Margin = new Padding(0);
            this.DeviceDetailsTablePanel.AutoSize = true;
            this.DeviceDetailsTablePanel.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            // The loop bounds are inclusive. The extra column and row return no control and are
            // skipped by the null check.
            for (int c = 0; c <= this.DeviceDetailsTablePanel.ColumnCount; c++)
            {
                for (int r = 0; r <= this.DeviceDetailsTablePanel.RowCount; r++)
                {
                    var control = this.DeviceDetailsTablePanel.GetControlFromPosition(c, r);
                    if (control != null)
                    {
                        // Only Elegant.Ui.Button is excluded. connectionInfoLinkLabel is a
                        // WinForms LinkLabel in column 0, so it also gets the caption style.
                        if (!(control is Elegant.Ui.Button))
                        {
                            control.AutoSize = true;
                            // Captions are pinned to the right edge of their column so they line
                            // up against the values, and values stretch between the left and right
                            // edges.
                            control.Anchor = c == 0 ? AnchorStyles.Top | AnchorStyles.Right : AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
                            // At scale 1, captions get only a 2 pixel bottom margin, and values
                            // get 10 on the left and 2 at the bottom.
                            control.Margin = c == 0 ? new Padding(
                                                            SizingAndSpacing.ScaledPixels(0), SizingAndSpacing.ScaledPixels(0),
                                                            SizingAndSpacing.ScaledPixels(0), SizingAndSpacing.ScaledPixels(2))
                                                    : new Padding(
                                                            SizingAndSpacing.ScaledPixels(10), SizingAndSpacing.ScaledPixels(0),
                                                            SizingAndSpacing.ScaledPixels(0), SizingAndSpacing.ScaledPixels(2));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Keeps the item width in step with the gallery size. DrawItem places the role badge from
        /// ItemWidth, so a stale width would put the badge in the wrong place.
        /// </summary>
        private void galleryDevices_SizeChanged(object sender, EventArgs e)
        {
            GalleryExt.SetGalleryItemWidth(galleryDevices);
        }

        /// <summary>
        /// Owner-draws one item: a camera icon at the left, a role badge at the right, and the name
        /// and address as two lines of text. Items without a device are skipped.
        /// </summary>
        private void MediaDeviceGallery_DrawItem(object sender, GalleryDrawItemEventArgs e)
        {
            // The as-cast yields null for any item that is not a GalleryValue of a device, and
            // such an item is left undrawn.
            var galleryItem = e.Item as GalleryValue<MediaDeviceDescription>;
            if (galleryItem == null)
            {
                return;
            }

            var device = galleryItem.Value;
            if (device == null)
            {
                return;
            }

            var graphics = e.Graphics;

            // Icon
            int imageBoxLeft = ImageBoxMarginRight;
            int imageBoxTop = ImageBoxMarginTop;
            Rectangle imageBoxRectangle = new Rectangle(imageBoxLeft, imageBoxTop, this.ImageBoxWidth, this.ImageBoxHeight);

            // Display color logic    
            Color displayColor = Color.Gray;
            if (device.DeviceType == MediaDeviceDescriptionType.CameraOnvif)
            {
                displayColor = Color.Red;
            }
            else if (device.DeviceType == MediaDeviceDescriptionType.CameraUSB)
            {
                displayColor = Color.Blue;
            }
            else if (device.DeviceType == MediaDeviceDescriptionType.Mic)
            {
                displayColor = Color.Green;
            }

            // Disposed explicitly after the manual mark. An exception thrown from DrawImage in
            // between would skip the Dispose call.
            Pen p = new Pen(displayColor);
            
            // Only devices holding the Primary or Secondary role get the active camera icon. Any
            // other role gets the inactive icon.
            if ((device.Role == MediaDeviceRole.Primary) || (device.Role == MediaDeviceRole.Secondary))
            {
                graphics.DrawImage(Ralvidor.EEG9.Properties.Resources.VideoCameraIcon, imageBoxRectangle);
            }
            else
            {
                graphics.DrawImage(Ralvidor.EEG9.Properties.Resources.VideoCameraIconOff, imageBoxRectangle);
            }
            
            // Manual-detected device type mark
            if (device.Manual == true)
            {
                // Draws an 8 by 8 pixel box in the icon's top-right corner to mark a manually
                // added device. The box color follows the device type.
                graphics.DrawRectangle(p, new Rectangle(imageBoxLeft+ImageBoxWidth-8, ImageBoxMarginTop, 8, 8));
            }

            p.Dispose();

            // Role icon
            imageBoxLeft = galleryDevices.ItemWidth - ImageBoxMarginRight - ImageBoxWidth;
            imageBoxTop = ImageBoxMarginTop;
            imageBoxRectangle = new Rectangle(imageBoxLeft, imageBoxTop, this.ImageBoxWidth, this.ImageBoxHeight);

            // Display color logic    
            displayColor = Color.Gray;
            if (device.Role == MediaDeviceRole.Primary)
            {
                displayColor = Color.Red;
            }
            else if (device.Role == MediaDeviceRole.Secondary)
            {
                displayColor = Color.Blue;
            }
            else if (device.Role == MediaDeviceRole.Tertiary)
            {
                displayColor = Color.Green;
            }

            // Only Primary and Secondary draw a badge, and every other role leaves the right side
            // empty.
            if (device.Role == MediaDeviceRole.Primary)
            {
                graphics.DrawImage(Ralvidor.EEG9.Properties.Resources.Media_Primary, imageBoxRectangle);
            }
            else if (device.Role == MediaDeviceRole.Secondary)
            {
                graphics.DrawImage(Ralvidor.EEG9.Properties.Resources.Media_Secondary, imageBoxRectangle);
            }
                        
            // Text
            int textBoxLeft = SizingAndSpacing.ScaledPixels(45);
            int textBoxTop = SizingAndSpacing.ScaledPixels(6);
            // Leaves room for the left icon area and the right badge. For a gallery width of 750
            // at a scale of 1, this is 750 - (45 + 32 + 6 + 6 + 10) = 651 pixels.
            int textBoxWidth = galleryDevices.Width - SizingAndSpacing.ScaledPixels(45 + 10) - ImageBoxWidth - ImageBoxMarginLeft - ImageBoxMarginRight;
            // Subtracts 13 scaled pixels from the item height, which leaves the 6 pixel top offset
            // plus room at the bottom.
            int textBoxHeight = galleryDevices.ItemHeight - SizingAndSpacing.ScaledPixels(13);
            Rectangle textRectangle = new Rectangle(textBoxLeft, textBoxTop, textBoxWidth, textBoxHeight);

            // The font and color come from the event arguments rather than the gallery's own Font,
            // so the text follows whatever the gallery passes for this item.
            Font itemTextFont = e.TextFont;
            Color itemTextColor = e.TextColor;
            
            // Is real device connected?
            bool isMarked = device.Available;

            // Two lines: the device name, then the raw _deviceUri string. DrawString with a
            // rectangle wraps the text inside textRectangle and clips whatever does not fit.
            string description = device.Name + Environment.NewLine +
                device._deviceUri ;
            // The brush is created per item and disposed as soon as the text is drawn.
            using (var textBrush = new SolidBrush(itemTextColor))
            {
                graphics.DrawString(description, itemTextFont, textBrush, textRectangle);
            }
        }

        /// <summary>
        /// Passes null when nothing is selected or when the selected item is not a device wrapper.
        /// UpdateDetails turns that null into the placeholder state.
        /// </summary>
        private void SelectGalleryItem()
        {
            GalleryValue<MediaDeviceDescription> personGalleryItem = this.galleryDevices.SelectedItem as GalleryValue<MediaDeviceDescription>;
            MediaDeviceDescription desc = null;
            if (personGalleryItem != null)
            {
                desc = personGalleryItem.Value;
            }

            this.UpdateDetails(desc);
        }

        /// <summary>
        /// Wired in InitializeComponent. This is how the details panel follows the gallery
        /// selection.
        /// </summary>
        private void galleryDevices_SelectedItemChanged(object sender, GallerySelectedItemChangedEventArgs e)
        {
            SelectGalleryItem();
        }

        /// <summary>
        /// A null description resets the panel and disables every action button, so no action can
        /// run without a selection.
        /// </summary>
        private void UpdateDetails(MediaDeviceDescription selectedDescription)
        {
            if (selectedDescription != null)
            {
                this.CameraLabel.Text = selectedDescription.Name;
                this.DeviceDescrLabel.Text = selectedDescription.Location;
                // The Tag holds the shown description. AddressLabel_MouseMove shows the hand
                // cursor only while the Tag is set, and SetDefaultDetails clears it.
                AddressLabel.Text = selectedDescription._deviceUri;
                AddressLabel.Tag = selectedDescription;
                TypeLabel.Text = this.GetMediaDeviceTypeString(selectedDescription.DeviceType);
                // The status text and icon follow Available, which TryToSetup sets to true after a
                // connect and to false after a retryable failure.
                StatusLabel.Text = selectedDescription.Available ? Strings.VideoOptionsPage_Ready : Strings.VideoOptionsPage_NotConnected;
                // A device without a media profile shows an empty value rather than the "---"
                // placeholder.
                ProfileLabel.Text = selectedDescription.MediaProfile != null ? selectedDescription.MediaProfile.Name : string.Empty;

                Color displayColor = selectedDescription.Available ? Color.Green : Color.Red;

                // The placeholder bitmap is replaced straight away by the status sign below.
                if (this.StatusLabel.DefaultSmallImage == null)
                {
                    this.StatusLabel.DefaultSmallImage = new Bitmap(16, 16);
                }

                this.StatusLabel.DefaultSmallImage = selectedDescription.Available ? Ralvidor.EEG9.Properties.Resources.Sign_Ok : Ralvidor.EEG9.Properties.Resources.Sign_Fail;
                // The web link label is kept hidden in the filled state, as it is in
                // SetDefaultDetails.
                connectionInfoLinkLabel.Visible = false;
                // Every action button is enabled for any selected device, whatever its type or
                // availability.
                PrimaryDeviceButton.Enabled = true;
                SecondaryDeviceButton.Enabled = true;
                deviceSettingsButton.Enabled = true;
                SettingsButton.Enabled = true;
                AuthButton.Enabled = true;
                DeleteButton.Enabled = true;
            }
            else
            {
                SetDefaultDetails();
            }

        }

        /// <summary>
        /// Restores the state for "no selection": placeholder texts, no status image, and every
        /// action button disabled.
        /// </summary>
        private void SetDefaultDetails()
        {
            // Device props
            this.CameraLabel.Text = ("---");
            this.DeviceDescrLabel.Text = ("---");
            AddressLabel.Text = ("---");
            AddressLabel.Tag = null;
            // The cursor is reset here because a null Tag stops AddressLabel_MouseMove from
            // changing it, so a hand cursor would otherwise stay on the placeholder text.
            AddressLabel.Cursor = Cursors.Default;
            StatusLabel.Text = ("---");
            ProfileLabel.Text = ("---");

            TypeLabel.Text = "---";

            PrimaryDeviceButton.Enabled = false;
            SecondaryDeviceButton.Enabled = false;
            AuthButton.Enabled = false;
            DeleteButton.Enabled = false;
            SettingsButton.Enabled = false;
            deviceSettingsButton.Enabled = false;
            // Removes the Sign_Ok or Sign_Fail image left by the previous selection.
            StatusLabel.DefaultSmallImage = null;
            connectionInfoLinkLabel.Visible = false;
        }

        /// <summary>
        /// The same button also clears the role. A second press on the device that is already
        /// Primary sets it back to Unused.
        /// </summary>
        private void PrimaryDeviceButton_Click(object sender, EventArgs e)
        {
            SetDescriptionRole(MediaDeviceRole.Primary);
        }

        private void SecondaryDeviceButton_Click(object sender, EventArgs e)
        {
            SetDescriptionRole(MediaDeviceRole.Secondary);
        }

        /// <summary>
        /// Toggles a role on the selected device. Pressing the role the device already holds clears
        /// it. Giving a role takes it away from the device that held it, so each role is held by at
        /// most one device.
        /// </summary>
        private void SetDescriptionRole(MediaDeviceRole Role)
        {
            // With no selection there is nothing to change, and the method returns before touching
            // the list or the gallery.
            GalleryValue<MediaDeviceDescription> personGalleryItem = this.galleryDevices.SelectedItem as GalleryValue<MediaDeviceDescription>;
            if (personGalleryItem == null)
            {
                return;
            }

            var selectedDescription = personGalleryItem.Value;
            if (selectedDescription != null)
            {
                if (selectedDescription.Role == Role)
                {
                    // The device stays in the gallery, now among the Unused devices.
                    selectedDescription.Role = MediaDeviceRole.Unused;
                }
                else
                {
                    // Searches the whole DevList, not only the gallery. FirstOrDefault clears just
                    // the first holder found, so if the list already held two devices with this
                    // role, the other one keeps it. Example: A is Primary and B, which is Unused,
                    // is selected. Pressing Primary makes A Unused and B Primary, and the gallery
                    // then shows B first with A among the Unused devices.
                    var prevInRoleDescription = this.AppSharedData.conf.MediaPar.DevList.FirstOrDefault(descr => descr.Role == Role);
                    if (prevInRoleDescription != null)
                    {
                        prevInRoleDescription.Role = MediaDeviceRole.Unused;
                    };
                    selectedDescription.Role = Role;
                }
                // The gallery order depends on role, so the bindings are rebuilt and the selection
                // is restored by identity rather than by index. A device that has just lost its
                // role goes to the first item instead.
                UpdateBindings();
                // Example: if B has just become Secondary, it is found again in its new position.
                // If B has just been cleared, the first gallery item is selected instead.
                if (selectedDescription.Role == MediaDeviceRole.Primary ||
                    selectedDescription.Role == MediaDeviceRole.Secondary)
                {
                    galleryDevices.SelectedItem = deviceBindingList.FirstOrDefault(item => item.Value == selectedDescription);
                }
                else
                {
                    galleryDevices.SelectedItem = deviceBindingList.FirstOrDefault();
                }
            }
        }

        /// <summary>
        /// Also wired to deviceSettingsButton. UpdateDetails is called directly afterwards because
        /// TryToSetup can change Available, the credentials and the address while the selection
        /// stays the same.
        /// </summary>
        private void SettingsButton_Click(object sender, EventArgs e)
        {
            GalleryValue<MediaDeviceDescription> personGalleryItem = this.galleryDevices.SelectedItem as GalleryValue<MediaDeviceDescription>;
            if (personGalleryItem == null)
            {
                return;
            }

            var selectedDescription = personGalleryItem.Value;
            if (selectedDescription == null)
            {
                return;
            }

            TryToSetup(selectedDescription);
            UpdateDetails(selectedDescription);
        }

        /// <summary>
        /// Shows the login dialog, connects an ONVIF session behind a modal progress form and,
        /// unless connectonly is set, opens the device settings form. It loops until the connect
        /// succeeds, the user cancels, or an error arrives that does not allow a retry. Returns
        /// true only after a successful connect. The session is always closed on exit, whatever the
        /// outcome.
        /// </summary>
        internal static bool TryToSetup(MediaDeviceDescription description, bool connectonly = false)
        {
            // Marks entry to and exit from the method in the trace log.
            logger.Trace("Begin TryToSetup(...)");
            // Null on the first pass. After a retryable failure it carries the error text into the
            // next credentials dialog.
            string errorMessage = null;
            bool result = false;
            // One session object serves every retry. It is closed after each failed attempt and
            // again in finally.
            OnvifSession onvifSession = new OnvifSession();
            try
            {
                while (true)
                {
                    // This is a non-short-circuit OR. The dialog appears when the device is not
                    // available, or on every pass when connectonly is set, so the user can change
                    // credentials even on a working device.
                    if (!description.Available | connectonly)
                    {
                        // The fourth argument is true for discovered devices. Together with the
                        // Manual check below, only a manual device takes a new host from the
                        // dialog.
                        ConnectionInfoDlg dlg = new ConnectionInfoDlg(
                                                    description._deviceUri, description.LoginStr, description.PasswordStr,
                                                    !description.Manual, errorMessage);
                        dlg.AcceptOperationButton.Text = Strings.VideoOptionsPage_AcceptOperationButton_Text;

                        // Cancelling the dialog ends the loop with result still false, and the
                        // description keeps its previous values.
                        if (dlg.ShowDialog() != DialogResult.OK)
                        {
                            dlg.Dispose();
                            break;
                        }

                        // Only manually added devices take a new address from the dialog.
                        // Discovered devices keep the address that the scan reported.
                        if (description.Manual)
                        {
                            // Stored as the dialog host's absolute URI string.
                            description._deviceUri = dlg.Host.AbsoluteUri;
                        }

                        description.LoginStr = dlg.User;
                        description.PasswordStr = dlg.Password;
                        dlg.Dispose();
                        // Runs after the new login and password are stored, so the generated ID
                        // reflects the current credentials and address.
                        description.GenerateInstanceID();
                    }

                    // The credential and URI are read for this pass, after any dialog edits, so
                    // each retry uses what the user last entered.
                    var deviceCredential = new OnvifCredential { username = description.LoginStr, password = description.PasswordStr };
                    var deviceUri = description.DeviceUri;
                    // A new token source on each pass means a cancel on an earlier attempt cannot
                    // cancel the next one.
                    var cancellationTokenSource = new CancellationTokenSource();
                    // The userClosing argument is ignored. Every call just cancels the token.
                    Action<bool> cancelTask = delegate (bool userClosing)
                    {
                        cancellationTokenSource.Cancel();
                    };

                    var form = new ProgressFormEx();
                    form.CloseEnabled = true;
                    form.StartPosition = FormStartPosition.CenterParent;
                    form.progressBar.MarqueeAnimationSpeed = 7;

                    IProgressAffordable progressAffordable = form;
                    // The progress text names the URI being connected to.
                    progressAffordable.UpdateProgressText(Strings.VideoOptionsPage_ConnectingTo + " " + deviceUri.ToString(), false);
                    progressAffordable.InitializeEx(Strings.VideoOptionsPage_Connection, ProgressOptions.Marquee_Style | ProgressOptions.NoPercentage_Mode, null);
                    
                    var cancellationToken = cancellationTokenSource.Token;
                    // The task is created unstarted and is only started from form.Shown below.
                    // This guarantees the progress dialog is up before the connect begins, so the
                    // continuation's Close cannot run before ShowDialog.
                    var connectToDeviceTask = new Task<OnvifSessionError>(() => onvifSession.Connect(deviceUri, deviceCredential, cancellationToken), cancellationToken);
                    // The continuation is marshalled to the UI thread because it closes a form.
                    // The form stays open until the task finishes in any state.
                    connectToDeviceTask.ContinueWith(t => { if (form != null) { form.Close(); } }, TaskScheduler.FromCurrentSynchronizationContext());
                    form.Shown += delegate (object o, EventArgs a) { connectToDeviceTask.Start(); };
                    // The Cancel button only requests a close. FormClosing below turns that
                    // request into a token cancel while the connect is running.
                    form.buttonCancel.Click += delegate (object o, EventArgs a) { form.Close(); };
                    // Closing is refused while the connect is still running, and the token is
                    // cancelled instead. The form then closes through the continuation once the
                    // task ends, so the Result read below never blocks the UI.
                    form.FormClosing += delegate (object o, FormClosingEventArgs a)
                    {
                        if (connectToDeviceTask.Status == TaskStatus.Running)
                        {
                            a.Cancel = true;
                            cancelTask(true);
                        }
                    };
                    // Blocks until the form closes, which normally happens through the
                    // continuation after the task has ended.
                    form.ShowDialog();
                    form.Dispose();
                    // A fault is checked before Result is read, because reading Result on a
                    // faulted task would throw an AggregateException.
                    if (!connectToDeviceTask.IsFaulted)
                    {
                        OnvifSessionError onvifError = connectToDeviceTask.Result;
                        // NoError is the only success code. Any other value goes to the failure
                        // branch.
                        if (onvifError == OnvifSessionError.NoError)
                        {
                            description.Available = true;
                            if (!connectonly)
                            {
                                // The settings form works on the open session, which is closed in
                                // finally after the form is dismissed.
                                MediaDeviceSettingsForm settingsForm = new MediaDeviceSettingsForm();
                                settingsForm.Setup(onvifSession, description);
                                settingsForm.ShowDialog();
                                settingsForm.Dispose();
                            }
                            // Success is reported once the connect works, whatever the user does
                            // in the settings form.
                            result = true;
                            break;
                        }
                        else
                        {
                            // The failed session is closed before any retry, so the next pass
                            // starts from a fresh connect.
                            onvifSession.Close(false);
                            // A user cancel ends the loop quietly with result false, without an
                            // error message.
                            if (onvifError == OnvifSessionError.OperationCancelled)
                            {
                                break;
                            }
                            errorMessage = GetErrorMessage(onvifError);
                            // Example: for a manual device, EndpointNotFound shows its message,
                            // marks the device unavailable and loops back to the dialog with that
                            // message. For a discovered device, Timeout shows its message and ends
                            // the loop with false.
                            MBox.ShowSplitted(errorMessage, SystemIcons.Error);
                            // Retry policy: an authorization failure is retried for any device,
                            // and any other error is retried only for a manual device, whose
                            // address the user can fix. The dialog then shows errorMessage on the
                            // next pass. Every other case ends the loop.
                            if (onvifError != OnvifSessionError.NotAuthorized && !description.Manual)
                            {
                                break;
                            }
                            // Marks the device unavailable so the next pass shows the credentials
                            // dialog again.
                            description.Available = false;
                        }
                    }
                    else if (connectToDeviceTask.Exception != null)
                    {
                        // A thrown exception, as opposed to an error code, is logged and shown as
                        // the generic device error, and is never retried.
                        logger.Error(connectToDeviceTask.Exception);
                        onvifSession.Close(false);
                        errorMessage = GetErrorMessage(OnvifSessionError.DeviceError);
                        MBox.ShowSplitted(errorMessage, SystemIcons.Error);
                        break;
                    }
                }
            }

            finally
            {
                // Also runs after a success and on every break, so a session opened for the
                // settings form is closed here as well.
                onvifSession.Close(false);
            }

            logger.Trace("End TryToSetup(...)");
            return result;
        }
        /// <summary>
        /// Maps a session error to a localized message. Any value without its own case, including
        /// NoError, falls back to the common error text.
        /// </summary>
        public static string GetErrorMessage(OnvifSessionError onvifError)
        {
            // Every switch branch overwrites this initial value.
            string message = "";
            switch (onvifError)
            {
                case OnvifSessionError.NotAuthorized:
                    message = Strings.OnvifDeviceError_NotAuthorized;
                    break;
                case OnvifSessionError.EndpointNotFound:
                    message = Strings.OnvifDeviceError_EndpointNotFound;
                    break;
                case OnvifSessionError.OperationCancelled:
                    message = Strings.OnvifDeviceError_OperationCancelled;
                    break;
                case OnvifSessionError.ActionNotSupported:
                    message = Strings.OnvifDeviceError_ActionNotSupported;
                    break;
                case OnvifSessionError.Timeout:
                    message = Strings.OnvifDeviceError_Timeout;
                    break;
                default:
                    message = Strings.OnvifDeviceError_CommonError;
                    break;
            }

            return message;
        }

        /// <summary>
        /// Opens the credentials dialog even for an available device, and skips the settings form.
        /// </summary>
        private void AuthButton_Click(object sender, EventArgs e)
        {
            ChangeConnectionSettings();
        }

        /// <summary>
        /// The address works as a link only while a device is selected (Tag is set) and only while
        /// Ctrl is held. The cursor shows this state.
        /// </summary>
        private void AddressLabel_MouseMove(object sender, MouseEventArgs e)
        {
            if (AddressLabel.Tag != null)
            {
                // The comparison needs Ctrl alone. Ctrl+Shift, for example, leaves the default
                // cursor.
                if (System.Windows.Forms.Control.ModifierKeys == Keys.Control)
                {
                    AddressLabel.Cursor = Cursors.Hand;
                }
                else
                {
                    AddressLabel.Cursor = Cursors.Default;
                }
            }
        }

        /// <summary>
        /// A click opens the web page only when Ctrl is the only modifier key held.
        /// </summary>
        private void AddressLabel_MouseClick(object sender, MouseEventArgs e)
        {
            if (System.Windows.Forms.Control.ModifierKeys == Keys.Control)
            {
                // The device comes from the gallery selection, not from AddressLabel.Tag. Both
                // point at the same description while the details are current.
                GalleryValue<MediaDeviceDescription> personGalleryItem = this.galleryDevices.SelectedItem as GalleryValue<MediaDeviceDescription>;
                if (personGalleryItem == null)
                {
                    return;
                }

                var selectedDescription = personGalleryItem.Value;
                // OpenWebPage itself ignores a null description.
                OpenWebPage(selectedDescription);
            }
        }

        /// <summary>
        /// Does the same as a Ctrl-click on the address, for the selected device.
        /// </summary>
        private void connectionInfoLinkLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            GalleryValue<MediaDeviceDescription> personGalleryItem = this.galleryDevices.SelectedItem as GalleryValue<MediaDeviceDescription>;
            if (personGalleryItem == null)
            {
                return;
            }

            var selectedDescription = personGalleryItem.Value;
            OpenWebPage(selectedDescription);
        }

        /// <summary>
        /// Opens only the root of the device's web server in the shell's default handler.
        /// </summary>
        private static void OpenWebPage(MediaDeviceDescription selectedDescription)
        {
            if (selectedDescription != null)
            {
                System.Uri targetUrl = selectedDescription.DeviceUri;
                try
                {
                    System.Uri uri = new System.Uri(targetUrl.GetLeftPart(System.UriPartial.Authority));
                    // Only http and https are passed to Process.Start, so any other scheme does
                    // nothing.
                    if (uri.Scheme == System.Uri.UriSchemeHttp || uri.Scheme == System.Uri.UriSchemeHttps)
                    {
                        Process.Start(uri.ToString());
                    }
                }
                catch (Exception ex)
                {
                    // A null or relative DeviceUri, or a failed Process.Start, ends up here. It is
                    // logged and nothing is shown to the user.
                    logger.Error(ex);
                }
            }
        }

        /// <summary>
        /// Runs TryToSetup with connectonly set, so the credentials dialog appears on every pass.
        /// Its result is ignored and the details are refreshed either way.
        /// </summary>
        private void ChangeConnectionSettings()
        {
            GalleryValue<MediaDeviceDescription> personGalleryItem = this.galleryDevices.SelectedItem as GalleryValue<MediaDeviceDescription>;
            if (personGalleryItem == null)
            {
                return;
            }

            var selectedDescription = personGalleryItem.Value;
            if (selectedDescription != null)
            {
                TryToSetup(selectedDescription, true);
                UpdateDetails(selectedDescription);
            }
        }

        private void DeleteButton_Click(object sender, EventArgs e)
        {
            GalleryValue<MediaDeviceDescription> personGalleryItem = this.galleryDevices.SelectedItem as GalleryValue<MediaDeviceDescription>;
            if (personGalleryItem == null)
            {
                return;
            }

            var selectedDescription = personGalleryItem.Value;
            if (selectedDescription != null)
            {
                // Index of the deleted item in the gallery, taken before the rebuild. The
                // selection then stays at the same position, or moves one item up when the last
                // item was deleted. For example, deleting index 2 of 3 items selects the new index
                // 1.
                int deleteIndex = deviceBindingList.IndexOf(personGalleryItem);
                // A wrapper that is no longer in the binding list cannot be located, so nothing is
                // deleted.
                if (deleteIndex < 0)
                {
                    return;
                }

                // Removes the description from DevList by reference, and any role it held goes
                // with it. deleteIndex counts positions in the role-sorted gallery, not in
                // DevList.
                AppSharedData.conf.MediaPar.DevList.Remove(selectedDescription);

                UpdateBindings();
                // Example: deleting index 0 of 3 items selects the new item at index 0. Deleting
                // the only item selects null, which makes the details show placeholders.
                int totalItems = deviceBindingList.Count;
                if (totalItems == 0)
                {
                    galleryDevices.SelectedItem = null;
                }
                else if (totalItems > deleteIndex)
                {
                    galleryDevices.SelectedItem = deviceBindingList[deleteIndex];
                }
                else
                {
                    galleryDevices.SelectedItem = deviceBindingList[deleteIndex - 1];
                }
            }
        }

        /// <summary>
        /// Runs a network discovery behind a modal progress form and merges the results into
        /// DevList. The gallery then selects its first item.
        /// </summary>
        private void ScanButton_Click(object sender, EventArgs e)
        {
            var form = new ProgressFormEx();
            form.CloseEnabled = true;
            form.StartPosition = FormStartPosition.CenterParent;
            form.progressBar.MarqueeAnimationSpeed = 7;

            IProgressAffordable progressAffordable = form;
            progressAffordable.UpdateProgressText(Strings.VideoOptionsPage_ScanningForDevices, false);
            progressAffordable.InitializeEx(Strings.VideoOptionsPage_Scanning, ProgressOptions.Marquee_Style | ProgressOptions.NoPercentage_Mode, null);
            
            // Captured by the cancel delegate and set on the UI thread when the user cancels. It
            // is read after ShowDialog returns.
            bool isCanceled = false;
            // Cancel aborts the shared discovery service and records the cancel. Any result the
            // task might still return is then ignored below.
            Action<bool> cancelTask = delegate (bool userClosing)
            {
                // Aborts the shared MediaCore.DiscoveryService. The task captured the same
                // instance through discoveryService.
                MediaCore.DiscoveryService.Abort();
                isCanceled = true;
            };
            var discoveryService = MediaCore.DiscoveryService;
            // Created unstarted and started from form.Shown, for the same reason as the connect
            // task in TryToSetup. The service is closed in finally, so an abort or an exception
            // still releases it.
            var scanTask = new Task<IEnumerable<DiscoveryInfo>>(() =>
            {
                IEnumerable<DiscoveryInfo> result = null;
                try
                {
                    discoveryService.Open();
                    result = discoveryService.GetVideoTransmitters(5, int.MaxValue);
                }
                finally
                {
                    discoveryService.Close();
                }
                return result;
            });
            // Closes the progress form on the UI thread once the scan ends in any state.
            scanTask.ContinueWith(t => { if (form != null) { form.Close(); } }, TaskScheduler.FromCurrentSynchronizationContext());
            form.Shown += delegate (object o, EventArgs a) { scanTask.Start(); };
            // Unlike the connect form, the Cancel button aborts the scan directly instead of
            // requesting a close. The form then closes through the continuation.
            form.buttonCancel.Click += delegate (object o, EventArgs a) { cancelTask(true); };
            // While the scan is running, the close is refused and turned into an abort. The form
            // then closes through the continuation when the task ends.
            form.FormClosing += delegate (object o, FormClosingEventArgs a)
            {
                if (scanTask.Status == TaskStatus.Running)
                    {
                        a.Cancel = true;
                        // The close-reason argument is passed on but ignored by cancelTask.
                        cancelTask(a.CloseReason == CloseReason.UserClosing);
                    }
            };
            // ShowDialog blocks until the continuation closes the form after the scan task has
            // ended.
            form.ShowDialog();
            
            // The Result is read only when the task did not fault and was not cancelled by the
            // user.
            if (!scanTask.IsFaulted && !isCanceled)
            {
                IEnumerable<DiscoveryInfo> discoveryInfos = scanTask.Result;
                // A null result skips the merge, and the method goes on to select the first item.
                if (discoveryInfos != null)
                {
                    // An empty scan returns here and leaves the list untouched. It also skips the
                    // reselection below, so the current selection stays.
                    if (discoveryInfos.Count() == 0)
                    {
                        return;
                    }

                    // DevList is updated first and the gallery is then rebuilt from it.
                    ProcessDiscoveryInfos(discoveryInfos);
                    UpdateBindings();
                }
            }

            Func<Exception, Exception> getInnerException = null;
            // Recurses down to the innermost exception. For example, an AggregateException
            // wrapping X wrapping Y yields Y. A cancellation found at that depth is treated as a
            // user abort and is not shown.
            getInnerException = delegate (Exception ex) { return ex.InnerException != null ? getInnerException(ex.InnerException) : ex; };
            // Exception is set only when the task faulted.
            if (scanTask.Exception != null)
            {
                Exception ex = getInnerException(scanTask.Exception);
                if (!(ex is OperationCanceledException))
                {
                    // Shows the full text of the innermost exception in a message box.
                    MBox.Show(ex.ToString(), "", SystemIcons.Error);
                }
            }

            // Recomputes the item width after the list changes, then selects the first item and
            // scrolls it into view.
            GalleryExt.SetGalleryItemWidth(galleryDevices);
            // If the gallery is empty, SelectedItem keeps whatever value it had before the scan.
            if (galleryDevices.Items.Count > 0)
            {
                galleryDevices.SelectedItem = galleryDevices.Items[0];
            }
            galleryDevices.EnsureItemVisible(galleryDevices.SelectedItem);
        }

        /// <summary>
        /// Merges scan results into the device list. Manually added entries are never removed here.
        /// Automatic ONVIF entries that were not found again are dropped, and devices found that
        /// have no automatic entry with the same URI are appended, with default role and
        /// credentials.
        /// </summary>
        private void ProcessDiscoveryInfos(IEnumerable<DiscoveryInfo> discoveryInfos)
        {
            if (discoveryInfos == null)
            {
                return;
            }

            // OfType filters the results lazily, so the filter runs again on each Any and foreach
            // below.
            var onvifInfos = discoveryInfos.OfType<OnvifDiscoveryInfo>();
            if (onvifInfos != null)
            {
                // Remove undetected auto entries
                AppSharedData.conf.MediaPar.DevList.RemoveAll(
                        d =>
                            d.DeviceType == MediaDeviceDescriptionType.CameraOnvif &&
                            !d.Manual &&
                            !onvifInfos.Any(i => i.DeviceUri == d.DeviceUri));

                // Add new
                foreach (var OnvifInfo in onvifInfos)
                {
                    // A manual entry with the same URI does not prevent adding an automatic one,
                    // so the same camera can appear twice, once as manual and once as found.
                    if (!AppSharedData.conf.MediaPar.DevList.Exists(d => d.DeviceUri == OnvifInfo.DeviceUri && !d.Manual))
                    {
                        // The new entry sets only its type, name and URI. Manual, credentials and
                        // role keep their default values.
                        MediaDeviceDescription descr = new MediaDeviceDescription()
                        {
                            DeviceType = MediaDeviceDescriptionType.CameraOnvif,
                            Name = OnvifInfo.Name,
                            DeviceUri = OnvifInfo.DeviceUri,
                        };
                        
                        // Appended to the end of DevList, so within its role group it is listed
                        // after the entries that were already there.
                        AppSharedData.conf.MediaPar.DevList.Add(descr);
                    }
                }
            }

            var windshowsInfos = discoveryInfos.OfType<DShowDiscoveryInfo>();
        }

        private void AddManuallyButton_Click(object sender, EventArgs e)
        {
            // Manual entries start from a preset ONVIF device-service address, which the user
            // edits in the connection dialog.
            var manualDescription = new MediaDeviceDescription()
                                    {
                                        DeviceType = MediaDeviceDescriptionType.CameraOnvif,
                                        Manual = true,
                                        DeviceUri = new Uri("http://192.168.10.1/onvif/device_service")
                                    };
            // The entry is added to the device list only after a successful connect. When the user
            // cancels or the connect fails, nothing is added.
            if (TryToSetup(manualDescription))
            {
                // Added only after a successful connect, so the entry already holds the working
                // address and credentials.
                this.AppSharedData.conf.MediaPar.DevList.Add(manualDescription);
                UpdateBindings();
                // The item width is recomputed before selecting, so the new item is laid out when
                // it is scrolled into view.
                GalleryExt.SetGalleryItemWidth(galleryDevices);
                // Found again by reference after the rebuild. The result is null if the new
                // entry's role is not one that UpdateBindings shows.
                galleryDevices.SelectedItem = deviceBindingList.FirstOrDefault(item => item.Value == manualDescription);
                galleryDevices.EnsureItemVisible(galleryDevices.SelectedItem);
            }
        }

        /// <summary>
        /// Rebuilds the gallery from DevList. It creates the list when it is null. The order is the
        /// Primary device first, then the Secondary one, then all Unused devices in list order.
        /// Only those three roles are shown. Only the first device holding a given role is taken
        /// for that position.
        /// </summary>
        private void UpdateBindings()
        {
            // Clearing first drops the old wrappers. Every later lookup must go through the new
            // ones.
            deviceBindingList.Clear();
            if (AppSharedData.conf.MediaPar.DevList == null)
            {
                // A missing list is replaced by an empty one, so the handlers can Add and Remove
                // on it without null checks.
                AppSharedData.conf.MediaPar.DevList = new List<MediaDeviceDescription>();
            }

            bool sortItems = true;
            
            if (sortItems)
            {
                // Add the primary video description to the 1st position
                var primaryDescription = AppSharedData.conf.MediaPar.DevList.FirstOrDefault(d => d.Role == MediaDeviceRole.Primary);
                if (primaryDescription != null)
                {
                    // Each wrapper holds the live description and uses its Name as the item text.
                    // The item is created with the Enabled flag.
                    this.deviceBindingList.Add(new GalleryValue<MediaDeviceDescription>(primaryDescription, primaryDescription.Name, null, null, null, GalleryValueFlags.Enabled));
                }
                // Then the secondary one to the 2nd and all others after
                var secondaryDescription = AppSharedData.conf.MediaPar.DevList.FirstOrDefault(d => d.Role == MediaDeviceRole.Secondary);
                if (secondaryDescription != null)
                {
                    this.deviceBindingList.Add(new GalleryValue<MediaDeviceDescription>(secondaryDescription, secondaryDescription.Name, null, null, null, GalleryValueFlags.Enabled));
                }
                // Example: DevList [A Unused, B Secondary, C Unused, D Primary] gives the gallery
                // order D, B, A, C.
                var unusedDescriptions = AppSharedData.conf.MediaPar.DevList.Where(d => d.Role == MediaDeviceRole.Unused);
                foreach (var description in unusedDescriptions)
                {
                    this.deviceBindingList.Add(new GalleryValue<MediaDeviceDescription>(description, description.Name, null, null, null, GalleryValueFlags.Enabled));
                }
            }
            else
            {
                foreach (MediaDeviceDescription deviceDescription in AppSharedData.conf.MediaPar.DevList)
                {
                    this.deviceBindingList.Add(new GalleryValue<MediaDeviceDescription>(deviceDescription, deviceDescription.Name, null, null, null, GalleryValueFlags.Enabled));
                }
            }
        }

        /// <summary>
        /// Returns the localized name of a device type. Any unlisted type gets the Unknown text.
        /// </summary>
        private string GetMediaDeviceTypeString(MediaDeviceDescriptionType type)
        {
            string typeString = "";
            switch (type)
            {
                case MediaDeviceDescriptionType.CameraOnvif:
                    typeString = Strings.MediaDeviceDescriptionType_CameraOnvif;
                    break;
                case MediaDeviceDescriptionType.CameraUSB:
                    typeString = Strings.MediaDeviceDescriptionType_CameraUSB;
                    break;
                case MediaDeviceDescriptionType.Mic:
                    typeString = Strings.MediaDeviceDescriptionType_Mic;
                    break;
                case MediaDeviceDescriptionType.Test:
                    // Unlike the other cases, this text is a fixed literal and is not taken from
                    // the resources.
                    typeString = "Test";
                    break;
                default:
                    typeString = Strings.MediaDeviceDescriptionType_Unknown;
                    break;
            }

            return typeString;
        }

        private void AddTestDevices()
        {
        }

        /// <summary>
        /// Disposes the components container when it is set. base.Dispose disposes the child
        /// controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout. The main table has 3 columns and 6 rows: caption in row 0, separator
        /// in row 1, and the gallery in the 100 percent row 2, with the role and action buttons in
        /// column 1 spanning rows 2 to 4. The detail panel is in row 3 and the Scan and Add buttons
        /// are in row 4. The detail table puts caption and value pairs in rows 0 to 5, the link in
        /// row 6 and a hidden settings button in row 7. WinForms auto-scaling is off, and TuneView
        /// scales the page through ScaleFormDpi instead. Localize replaces the placeholder texts
        /// set here.
        /// </summary>
        private void InitializeComponent()
        {
            this.tableLayoutPanelMain = new System.Windows.Forms.TableLayoutPanel();
            this.labelCaption = new Elegant.Ui.Label();
            this.galleryDevices = new Elegant.Ui.Gallery();
            this.CaptureDevicesSeparator = new Elegant.Ui.Separator();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.PrimaryDeviceButton = new Elegant.Ui.Button();
            this.SecondaryDeviceButton = new Elegant.Ui.Button();
            this.AuthButton = new Elegant.Ui.Button();
            this.SettingsButton = new Elegant.Ui.Button();
            this.DeleteButton = new Elegant.Ui.Button();
            this.panel1 = new Elegant.Ui.Panel();
            this.DeviceDetailsTablePanel = new System.Windows.Forms.TableLayoutPanel();
            this.CameraPropLabel = new Elegant.Ui.Label();
            this.CameraLabel = new Elegant.Ui.Label();
            this.ProfilePropLabel = new Elegant.Ui.Label();
            this.ProfileLabel = new Elegant.Ui.Label();
            this.AddressPropLabel = new Elegant.Ui.Label();
            this.DeviceIdPropLabel = new Elegant.Ui.Label();
            this.TypeLabel = new Elegant.Ui.Label();
            this.TypePropLabel = new Elegant.Ui.Label();
            this.DeviceDescrLabel = new Elegant.Ui.Label();
            this.StatusPropLabel = new Elegant.Ui.Label();
            this.StatusLabel = new Elegant.Ui.Label();
            this.deviceSettingsButton = new Elegant.Ui.Button();
            this.AddressLabel = new Elegant.Ui.Label();
            this.connectionInfoLinkLabel = new System.Windows.Forms.LinkLabel();
            this.flowLayoutPanel2 = new System.Windows.Forms.FlowLayoutPanel();
            this.ScanButton = new Elegant.Ui.Button();
            this.AddManuallyButton = new Elegant.Ui.Button();
            this.dataGridViewTextBoxColumn1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.tableLayoutPanelMain.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.galleryDevices)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.galleryDevices.Popup)).BeginInit();
            this.flowLayoutPanel1.SuspendLayout();
            this.panel1.SuspendLayout();
            this.DeviceDetailsTablePanel.SuspendLayout();
            this.flowLayoutPanel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanelMain
            // 
            this.tableLayoutPanelMain.AutoScroll = true;
            this.tableLayoutPanelMain.BackColor = System.Drawing.Color.Transparent;
            this.tableLayoutPanelMain.ColumnCount = 3;
            this.tableLayoutPanelMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 74.22179F));
            this.tableLayoutPanelMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanelMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 25.77821F));
            this.tableLayoutPanelMain.Controls.Add(this.labelCaption, 0, 0);
            this.tableLayoutPanelMain.Controls.Add(this.galleryDevices, 0, 2);
            this.tableLayoutPanelMain.Controls.Add(this.CaptureDevicesSeparator, 0, 1);
            this.tableLayoutPanelMain.Controls.Add(this.flowLayoutPanel1, 1, 2);
            this.tableLayoutPanelMain.Controls.Add(this.panel1, 0, 3);
            this.tableLayoutPanelMain.Controls.Add(this.flowLayoutPanel2, 0, 4);
            this.tableLayoutPanelMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanelMain.GrowStyle = System.Windows.Forms.TableLayoutPanelGrowStyle.FixedSize;
            this.tableLayoutPanelMain.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanelMain.Margin = new System.Windows.Forms.Padding(0);
            this.tableLayoutPanelMain.Name = "tableLayoutPanelMain";
            this.tableLayoutPanelMain.RowCount = 6;
            this.tableLayoutPanelMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanelMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanelMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanelMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanelMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanelMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 28F));
            this.tableLayoutPanelMain.Size = new System.Drawing.Size(1087, 683);
            this.tableLayoutPanelMain.TabIndex = 0;
            // 
            // labelCaption
            // 
            this.labelCaption.AutoSize = false;
            this.labelCaption.BackColor = System.Drawing.Color.Transparent;
            this.labelCaption.BackgroundImage = Ralvidor.EEG9.Properties.Resources.BackgroundRalvidor;
            this.labelCaption.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.tableLayoutPanelMain.SetColumnSpan(this.labelCaption, 3);
            this.labelCaption.Dock = System.Windows.Forms.DockStyle.Top;
            this.labelCaption.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.labelCaption.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(51)))), ((int)(((byte)(153)))));
            this.labelCaption.ImageToTextSpace = 11;
            this.labelCaption.Location = new System.Drawing.Point(0, 0);
            this.labelCaption.Margin = new System.Windows.Forms.Padding(0, 0, 0, 7);
            this.labelCaption.Name = "labelCaption";
            this.labelCaption.Padding = new System.Windows.Forms.Padding(25, 5, 0, 5);
            this.labelCaption.Size = new System.Drawing.Size(1087, 42);
            this.labelCaption.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", Ralvidor.EEG9.Properties.Resources.OptionsPageVideo_32)});
            this.labelCaption.TabIndex = 45;
            this.labelCaption.Text = "_Video settings.";
            this.labelCaption.TextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // galleryDevices
            // 
            this.galleryDevices.AutoScrollMinSize = new System.Drawing.Size(0, 0);
            this.galleryDevices.DescriptionText = "";
            this.galleryDevices.Dock = System.Windows.Forms.DockStyle.Fill;
            this.galleryDevices.ExpandButtonVisible = false;
            this.galleryDevices.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.galleryDevices.Id = "4019e5eb-639e-4804-8196-a0dd9e053189";
            this.galleryDevices.InformativenessFixedLevel = "Elegant.Ui.GalleryInformativenessLevel:Expanded";
            this.galleryDevices.InformativenessMinimumLevel = "Elegant.Ui.GalleryInformativenessLevel:Expanded";
            this.galleryDevices.ItemDrawMode = Elegant.Ui.GalleryItemDrawMode.OwnerDraw;
            this.galleryDevices.ItemHeight = 40;
            this.galleryDevices.Items.AddRange(new object[] {
            new Elegant.Ui.GalleryItem(((System.Drawing.Image)(null)), ((System.Drawing.Image)(null)), ((string)(null)), ((string)(null)))});
            this.galleryDevices.ItemWidth = 100;
            this.galleryDevices.Location = new System.Drawing.Point(28, 78);
            this.galleryDevices.Margin = new System.Windows.Forms.Padding(28, 0, 0, 5);
            this.galleryDevices.MaximumItemsInRowCount = 1;
            this.galleryDevices.MinimumItemsInRowCount = 1;
            this.galleryDevices.Name = "galleryDevices";
            this.galleryDevices.Popup.KeepPopupsWithOffsetPlacementWithinPlacementArea = false;
            this.galleryDevices.Popup.PlacementMode = Elegant.Ui.PopupPlacementMode.Bottom;
            this.galleryDevices.Popup.RedirectKeyboardInputToChild = false;
            this.galleryDevices.Popup.Size = new System.Drawing.Size(100, 100);
            this.galleryDevices.Size = new System.Drawing.Size(750, 340);
            this.galleryDevices.TabIndex = 0;
            this.galleryDevices.TabStop = false;
            this.galleryDevices.Text = "galleryDevices";
            this.galleryDevices.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.galleryDevices.SelectedItemChanged += new System.EventHandler<Elegant.Ui.GallerySelectedItemChangedEventArgs>(this.galleryDevices_SelectedItemChanged);
            // 
            // CaptureDevicesSeparator
            // 
            this.CaptureDevicesSeparator.AutoSize = false;
            this.tableLayoutPanelMain.SetColumnSpan(this.CaptureDevicesSeparator, 3);
            this.CaptureDevicesSeparator.Dock = System.Windows.Forms.DockStyle.Fill;
            this.CaptureDevicesSeparator.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.CaptureDevicesSeparator.Id = "3c9c12e5-a197-41f5-ace2-81e4ea39e639";
            this.CaptureDevicesSeparator.Location = new System.Drawing.Point(14, 49);
            this.CaptureDevicesSeparator.Margin = new System.Windows.Forms.Padding(14, 0, 14, 7);
            this.CaptureDevicesSeparator.Name = "CaptureDevicesSeparator";
            this.CaptureDevicesSeparator.Size = new System.Drawing.Size(1059, 22);
            this.CaptureDevicesSeparator.TabIndex = 44;
            this.CaptureDevicesSeparator.Text = "Capture Devices";
            // 
            // flowLayoutPanel1
            // 
            this.flowLayoutPanel1.AutoSize = true;
            this.flowLayoutPanel1.BackColor = System.Drawing.Color.Transparent;
            this.flowLayoutPanel1.Controls.Add(this.PrimaryDeviceButton);
            this.flowLayoutPanel1.Controls.Add(this.SecondaryDeviceButton);
            this.flowLayoutPanel1.Controls.Add(this.AuthButton);
            this.flowLayoutPanel1.Controls.Add(this.SettingsButton);
            this.flowLayoutPanel1.Controls.Add(this.DeleteButton);
            this.flowLayoutPanel1.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.flowLayoutPanel1.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.flowLayoutPanel1.Location = new System.Drawing.Point(785, 89);
            this.flowLayoutPanel1.Margin = new System.Windows.Forms.Padding(7, 11, 7, 0);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            this.tableLayoutPanelMain.SetRowSpan(this.flowLayoutPanel1, 3);
            this.flowLayoutPanel1.Size = new System.Drawing.Size(24, 150);
            this.flowLayoutPanel1.TabIndex = 1;
            // 
            // PrimaryDeviceButton
            // 
            this.PrimaryDeviceButton.BackColor = System.Drawing.Color.Transparent;
            this.PrimaryDeviceButton.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.PrimaryDeviceButton.Id = "b479a8f0-807c-4e7b-a1b7-64f5515772b7";
            this.PrimaryDeviceButton.Location = new System.Drawing.Point(0, 0);
            this.PrimaryDeviceButton.Name = "PrimaryDeviceButton";
            this.PrimaryDeviceButton.Size = new System.Drawing.Size(24, 24);
            this.PrimaryDeviceButton.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", Ralvidor.EEG9.Properties.Resources.LibraryItem_Primary_16)});
            this.PrimaryDeviceButton.TabIndex = 0;
            this.PrimaryDeviceButton.UseVisualThemeForForeground = false;
            this.PrimaryDeviceButton.Click += new System.EventHandler(this.PrimaryDeviceButton_Click);
            // 
            // SecondaryDeviceButton
            // 
            this.SecondaryDeviceButton.BackColor = System.Drawing.Color.Transparent;
            this.SecondaryDeviceButton.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.SecondaryDeviceButton.Id = "78fd8845-0a58-4c35-bfeb-81e72ed76e2c";
            this.SecondaryDeviceButton.Location = new System.Drawing.Point(0, 29);
            this.SecondaryDeviceButton.Margin = new System.Windows.Forms.Padding(0, 5, 0, 0);
            this.SecondaryDeviceButton.Name = "SecondaryDeviceButton";
            this.SecondaryDeviceButton.Size = new System.Drawing.Size(24, 24);
            this.SecondaryDeviceButton.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", Ralvidor.EEG9.Properties.Resources.LibraryItem_Secondary_16)});
            this.SecondaryDeviceButton.TabIndex = 1;
            this.SecondaryDeviceButton.Click += new System.EventHandler(this.SecondaryDeviceButton_Click);
            // 
            // AuthButton
            // 
            this.AuthButton.Id = "f1682af8-db91-4d91-8b5c-83c57fe6570c";
            this.AuthButton.Location = new System.Drawing.Point(0, 63);
            this.AuthButton.Margin = new System.Windows.Forms.Padding(0, 10, 0, 0);
            this.AuthButton.Name = "AuthButton";
            this.AuthButton.Size = new System.Drawing.Size(24, 24);
            this.AuthButton.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", Ralvidor.EEG9.Properties.Resources.LibraryItem_Auth_16)});
            this.AuthButton.TabIndex = 2;
            this.AuthButton.Click += new System.EventHandler(this.AuthButton_Click);
            // 
            // SettingsButton
            // 
            this.SettingsButton.Id = "a49743a0-6950-402c-955b-680583dd7003";
            this.SettingsButton.Location = new System.Drawing.Point(0, 92);
            this.SettingsButton.Margin = new System.Windows.Forms.Padding(0, 5, 0, 0);
            this.SettingsButton.Name = "SettingsButton";
            this.SettingsButton.Size = new System.Drawing.Size(24, 24);
            this.SettingsButton.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", Ralvidor.EEG9.Properties.Resources.LibraryItem_Settings_16)});
            this.SettingsButton.TabIndex = 3;
            this.SettingsButton.Click += new System.EventHandler(this.SettingsButton_Click);
            // 
            // DeleteButton
            // 
            this.DeleteButton.Id = "c7859a27-6bd7-4f22-820e-171380be9f59";
            this.DeleteButton.Location = new System.Drawing.Point(0, 126);
            this.DeleteButton.Margin = new System.Windows.Forms.Padding(0, 10, 0, 0);
            this.DeleteButton.Name = "DeleteButton";
            this.DeleteButton.Size = new System.Drawing.Size(24, 24);
            this.DeleteButton.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
            new Elegant.Ui.ControlImage("Normal", Ralvidor.EEG9.Properties.Resources.LibraryItemDelete_16)});
            this.DeleteButton.TabIndex = 4;
            this.DeleteButton.Click += new System.EventHandler(this.DeleteButton_Click);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.DeviceDetailsTablePanel);
            this.panel1.Location = new System.Drawing.Point(28, 423);
            this.panel1.Margin = new System.Windows.Forms.Padding(28, 0, 14, 14);
            this.panel1.Name = "panel1";
            this.panel1.Padding = new System.Windows.Forms.Padding(0, 0, 7, 0);
            this.panel1.Size = new System.Drawing.Size(465, 181);
            this.panel1.TabIndex = 2;
            this.panel1.TabStop = false;
            this.panel1.Text = "panel1";
            // 
            // DeviceDetailsTablePanel
            // 
            this.DeviceDetailsTablePanel.AutoSize = true;
            this.DeviceDetailsTablePanel.ColumnCount = 2;
            this.DeviceDetailsTablePanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.DeviceDetailsTablePanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.DeviceDetailsTablePanel.Controls.Add(this.CameraPropLabel, 0, 0);
            this.DeviceDetailsTablePanel.Controls.Add(this.CameraLabel, 1, 0);
            this.DeviceDetailsTablePanel.Controls.Add(this.ProfilePropLabel, 0, 3);
            this.DeviceDetailsTablePanel.Controls.Add(this.ProfileLabel, 1, 3);
            this.DeviceDetailsTablePanel.Controls.Add(this.AddressPropLabel, 0, 2);
            this.DeviceDetailsTablePanel.Controls.Add(this.DeviceIdPropLabel, 0, 1);
            this.DeviceDetailsTablePanel.Controls.Add(this.TypeLabel, 1, 4);
            this.DeviceDetailsTablePanel.Controls.Add(this.TypePropLabel, 0, 4);
            this.DeviceDetailsTablePanel.Controls.Add(this.DeviceDescrLabel, 1, 1);
            this.DeviceDetailsTablePanel.Controls.Add(this.StatusPropLabel, 0, 5);
            this.DeviceDetailsTablePanel.Controls.Add(this.StatusLabel, 1, 5);
            this.DeviceDetailsTablePanel.Controls.Add(this.deviceSettingsButton, 0, 7);
            this.DeviceDetailsTablePanel.Controls.Add(this.AddressLabel, 1, 2);
            this.DeviceDetailsTablePanel.Controls.Add(this.connectionInfoLinkLabel, 0, 6);
            this.DeviceDetailsTablePanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.DeviceDetailsTablePanel.Location = new System.Drawing.Point(0, 0);
            this.DeviceDetailsTablePanel.Margin = new System.Windows.Forms.Padding(0);
            this.DeviceDetailsTablePanel.Name = "DeviceDetailsTablePanel";
            this.DeviceDetailsTablePanel.RowCount = 9;
            this.DeviceDetailsTablePanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.DeviceDetailsTablePanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.DeviceDetailsTablePanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.DeviceDetailsTablePanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.DeviceDetailsTablePanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.DeviceDetailsTablePanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.DeviceDetailsTablePanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
            this.DeviceDetailsTablePanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
            this.DeviceDetailsTablePanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 8F));
            this.DeviceDetailsTablePanel.Size = new System.Drawing.Size(458, 181);
            this.DeviceDetailsTablePanel.TabIndex = 41;
            // 
            // CameraPropLabel
            // 
            this.CameraPropLabel.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.CameraPropLabel.Location = new System.Drawing.Point(0, 0);
            this.CameraPropLabel.Margin = new System.Windows.Forms.Padding(0, 0, 0, 4);
            this.CameraPropLabel.Name = "CameraPropLabel";
            this.CameraPropLabel.Size = new System.Drawing.Size(38, 15);
            this.CameraPropLabel.TabIndex = 0;
            this.CameraPropLabel.Text = "Device:";
            this.CameraPropLabel.TextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // CameraLabel
            // 
            this.CameraLabel.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.CameraLabel.Location = new System.Drawing.Point(68, 0);
            this.CameraLabel.Margin = new System.Windows.Forms.Padding(0, 0, 0, 4);
            this.CameraLabel.Name = "CameraLabel";
            this.CameraLabel.Size = new System.Drawing.Size(15, 15);
            this.CameraLabel.TabIndex = 37;
            this.CameraLabel.Text = "---";
            this.CameraLabel.TextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // ProfilePropLabel
            // 
            this.ProfilePropLabel.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.ProfilePropLabel.Location = new System.Drawing.Point(0, 57);
            this.ProfilePropLabel.Margin = new System.Windows.Forms.Padding(0, 0, 0, 4);
            this.ProfilePropLabel.Name = "ProfilePropLabel";
            this.ProfilePropLabel.Size = new System.Drawing.Size(37, 15);
            this.ProfilePropLabel.TabIndex = 2;
            this.ProfilePropLabel.Text = "Profile:";
            this.ProfilePropLabel.TextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // ProfileLabel
            // 
            this.ProfileLabel.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.ProfileLabel.Location = new System.Drawing.Point(68, 57);
            this.ProfileLabel.Margin = new System.Windows.Forms.Padding(0, 0, 0, 4);
            this.ProfileLabel.Name = "ProfileLabel";
            this.ProfileLabel.Size = new System.Drawing.Size(15, 15);
            this.ProfileLabel.TabIndex = 38;
            this.ProfileLabel.Text = "---";
            this.ProfileLabel.TextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // AddressPropLabel
            // 
            this.AddressPropLabel.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.AddressPropLabel.Location = new System.Drawing.Point(0, 38);
            this.AddressPropLabel.Margin = new System.Windows.Forms.Padding(0, 0, 0, 4);
            this.AddressPropLabel.Name = "AddressPropLabel";
            this.AddressPropLabel.Size = new System.Drawing.Size(45, 15);
            this.AddressPropLabel.TabIndex = 41;
            this.AddressPropLabel.Text = "Address:";
            this.AddressPropLabel.TextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // DeviceIdPropLabel
            // 
            this.DeviceIdPropLabel.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.DeviceIdPropLabel.Location = new System.Drawing.Point(0, 19);
            this.DeviceIdPropLabel.Margin = new System.Windows.Forms.Padding(0, 0, 0, 4);
            this.DeviceIdPropLabel.Name = "DeviceIdPropLabel";
            this.DeviceIdPropLabel.Size = new System.Drawing.Size(68, 15);
            this.DeviceIdPropLabel.TabIndex = 45;
            this.DeviceIdPropLabel.Text = "Descriptions:";
            this.DeviceIdPropLabel.TextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            this.DeviceIdPropLabel.Visible = false;
            // 
            // TypeLabel
            // 
            this.TypeLabel.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.TypeLabel.Location = new System.Drawing.Point(68, 76);
            this.TypeLabel.Margin = new System.Windows.Forms.Padding(0, 0, 0, 4);
            this.TypeLabel.Name = "TypeLabel";
            this.TypeLabel.Size = new System.Drawing.Size(15, 15);
            this.TypeLabel.TabIndex = 44;
            this.TypeLabel.Text = "---";
            this.TypeLabel.TextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // TypePropLabel
            // 
            this.TypePropLabel.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.TypePropLabel.Location = new System.Drawing.Point(0, 76);
            this.TypePropLabel.Margin = new System.Windows.Forms.Padding(0, 0, 0, 4);
            this.TypePropLabel.Name = "TypePropLabel";
            this.TypePropLabel.Size = new System.Drawing.Size(29, 15);
            this.TypePropLabel.TabIndex = 43;
            this.TypePropLabel.Text = "Type:";
            this.TypePropLabel.TextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // DeviceDescrLabel
            // 
            this.DeviceDescrLabel.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.DeviceDescrLabel.Location = new System.Drawing.Point(68, 19);
            this.DeviceDescrLabel.Margin = new System.Windows.Forms.Padding(0, 0, 0, 4);
            this.DeviceDescrLabel.Name = "DeviceDescrLabel";
            this.DeviceDescrLabel.Size = new System.Drawing.Size(15, 15);
            this.DeviceDescrLabel.TabIndex = 46;
            this.DeviceDescrLabel.Text = "---";
            this.DeviceDescrLabel.TextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            this.DeviceDescrLabel.Visible = false;
            // 
            // StatusPropLabel
            // 
            this.StatusPropLabel.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.StatusPropLabel.Location = new System.Drawing.Point(0, 95);
            this.StatusPropLabel.Margin = new System.Windows.Forms.Padding(0, 0, 0, 4);
            this.StatusPropLabel.Name = "StatusPropLabel";
            this.StatusPropLabel.Size = new System.Drawing.Size(35, 15);
            this.StatusPropLabel.TabIndex = 39;
            this.StatusPropLabel.Text = "Status:";
            this.StatusPropLabel.TextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // StatusLabel
            // 
            this.StatusLabel.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.StatusLabel.Location = new System.Drawing.Point(68, 95);
            this.StatusLabel.Margin = new System.Windows.Forms.Padding(0, 0, 0, 4);
            this.StatusLabel.Name = "StatusLabel";
            this.StatusLabel.Size = new System.Drawing.Size(15, 15);
            this.StatusLabel.TabIndex = 40;
            this.StatusLabel.Text = "---";
            this.StatusLabel.TextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // deviceSettingsButton
            // 
            this.DeviceDetailsTablePanel.SetColumnSpan(this.deviceSettingsButton, 2);
            this.deviceSettingsButton.Id = "97f7d344-0eed-470d-b5b8-51ed678d88d7";
            this.deviceSettingsButton.ImageToTextSpace = 3;
            this.deviceSettingsButton.Location = new System.Drawing.Point(1, 145);
            this.deviceSettingsButton.Margin = new System.Windows.Forms.Padding(1, 1, 6, 6);
            this.deviceSettingsButton.Name = "deviceSettingsButton";
            this.deviceSettingsButton.Padding = new System.Windows.Forms.Padding(3, 2, 1, 2);
            this.deviceSettingsButton.Size = new System.Drawing.Size(118, 17);
            this.deviceSettingsButton.TabIndex = 0;
            this.deviceSettingsButton.Text = "Settings...";
            this.deviceSettingsButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.deviceSettingsButton.Visible = false;
            this.deviceSettingsButton.Click += new System.EventHandler(this.SettingsButton_Click);
            // 
            // AddressLabel
            // 
            this.AddressLabel.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.AddressLabel.Location = new System.Drawing.Point(68, 38);
            this.AddressLabel.Margin = new System.Windows.Forms.Padding(0, 0, 0, 4);
            this.AddressLabel.Name = "AddressLabel";
            this.AddressLabel.Size = new System.Drawing.Size(15, 15);
            this.AddressLabel.TabIndex = 49;
            this.AddressLabel.Text = "---";
            this.AddressLabel.TextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // connectionInfoLinkLabel
            // 
            this.connectionInfoLinkLabel.AutoSize = true;
            this.DeviceDetailsTablePanel.SetColumnSpan(this.connectionInfoLinkLabel, 2);
            this.connectionInfoLinkLabel.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.connectionInfoLinkLabel.Location = new System.Drawing.Point(0, 114);
            this.connectionInfoLinkLabel.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.connectionInfoLinkLabel.Name = "connectionInfoLinkLabel";
            this.connectionInfoLinkLabel.Size = new System.Drawing.Size(188, 15);
            this.connectionInfoLinkLabel.TabIndex = 47;
            this.connectionInfoLinkLabel.TabStop = true;
            this.connectionInfoLinkLabel.Text = "Открыть web интерфейс камеры";
            this.connectionInfoLinkLabel.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.connectionInfoLinkLabel_LinkClicked);
            // 
            // flowLayoutPanel2
            // 
            this.flowLayoutPanel2.AutoSize = true;
            this.flowLayoutPanel2.Controls.Add(this.ScanButton);
            this.flowLayoutPanel2.Controls.Add(this.AddManuallyButton);
            this.flowLayoutPanel2.Location = new System.Drawing.Point(28, 618);
            this.flowLayoutPanel2.Margin = new System.Windows.Forms.Padding(28, 0, 0, 14);
            this.flowLayoutPanel2.Name = "flowLayoutPanel2";
            this.flowLayoutPanel2.Size = new System.Drawing.Size(252, 23);
            this.flowLayoutPanel2.TabIndex = 3;
            // 
            // ScanButton
            // 
            this.ScanButton.Id = "abd08576-7b0a-4a61-9a8d-ff60479017de";
            this.ScanButton.ImageToTextSpace = 3;
            this.ScanButton.Location = new System.Drawing.Point(0, 0);
            this.ScanButton.Margin = new System.Windows.Forms.Padding(0, 0, 7, 0);
            this.ScanButton.Name = "ScanButton";
            this.ScanButton.Padding = new System.Windows.Forms.Padding(3, 2, 1, 2);
            this.ScanButton.Size = new System.Drawing.Size(118, 23);
            this.ScanButton.TabIndex = 0;
            this.ScanButton.Text = "Scan for devices";
            this.ScanButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.ScanButton.Click += new System.EventHandler(this.ScanButton_Click);
            // 
            // AddManuallyButton
            // 
            this.AddManuallyButton.Id = "d42b71eb-c3af-408e-8f80-2983caf78cd2";
            this.AddManuallyButton.ImageToTextSpace = 3;
            this.AddManuallyButton.Location = new System.Drawing.Point(125, 0);
            this.AddManuallyButton.Name = "AddManuallyButton";
            this.AddManuallyButton.Padding = new System.Windows.Forms.Padding(3, 2, 1, 2);
            this.AddManuallyButton.Size = new System.Drawing.Size(127, 23);
            this.AddManuallyButton.TabIndex = 1;
            this.AddManuallyButton.Text = "Add manually";
            this.AddManuallyButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.AddManuallyButton.Click += new System.EventHandler(this.AddManuallyButton_Click);
            // 
            // dataGridViewTextBoxColumn1
            // 
            this.dataGridViewTextBoxColumn1.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.dataGridViewTextBoxColumn1.HeaderText = "NameColumn";
            this.dataGridViewTextBoxColumn1.Name = "dataGridViewTextBoxColumn1";
            this.dataGridViewTextBoxColumn1.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.dataGridViewTextBoxColumn1.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // VideoOptionsPage
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.tableLayoutPanelMain);
            this.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.Name = "VideoOptionsPage";
            this.Size = new System.Drawing.Size(1087, 683);
            this.tableLayoutPanelMain.ResumeLayout(false);
            this.tableLayoutPanelMain.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.galleryDevices.Popup)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.galleryDevices)).EndInit();
            this.flowLayoutPanel1.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.DeviceDetailsTablePanel.ResumeLayout(false);
            this.DeviceDetailsTablePanel.PerformLayout();
            this.flowLayoutPanel2.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
