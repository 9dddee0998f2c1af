/*
 * Shows an options page that lists the current license sources and the features they enable, and
 * lets the user activate the program with a license code or a license file, or reset the license.
 * Config.Data.LicensePar is the stored state. ActivationCode and LicenseKey are its in-memory
 * copies, loaded in InitializePage and rewritten by ActivateWithCode, ActivateWithFile and
 * ResetLicense, each of which saves the config and passes the new key to
 * ProtectionUpdater.LaunchForCodeChange. Rescan fills both galleries from Protector.Instance when
 * the page is entered and whenever its EnabledChanged event fires. The subscription lasts from
 * InitializePage to SessionOver. ActivateWithCode runs the online activation on a background task
 * behind a modal progress form that can cancel it.
 */
using System;
using System.Windows.Forms;

using Elegant.Ui;
using Ralvidor.EEG9.Protection;
using NLog;
using System.Collections.Generic;
using System.Drawing;
using System.ComponentModel;
using Ralvidor.CommonData.GallerySupport;
using Ralvidor.EEG9.Properties;
using System.Text;
using System.Threading.Tasks;
using System.Threading;



namespace Ralvidor.EEG9
{
    internal partial class LicenseKeyOptionsPageEx : ParametersPageBase
    {
        /// <summary>
        /// Shared by all instances; every entry written here is prefixed "LICENSE:" except the
        /// cancel trace.
        /// </summary>
        static NLog.Logger logger = NLog.LogManager.GetCurrentClassLogger();
        /// <summary>
        /// In-memory copy of Config.Data.LicensePar.Key. The activation paths compare new values
        /// against it so that an unchanged key is neither saved nor relaunched.
        /// </summary>
        private string ActivationCode = "";
        /// <summary>
        /// In-memory copy of Config.Data.LicensePar.LicenseKey, the code the user typed, as opposed
        /// to the activation code the service returned.
        /// </summary>
        private string LicenseKey = "";
        private Elegant.Ui.TextBox textBoxActivationCode;
        /// <summary>
        /// Supplies the channel factory that ActivateWithCode uses to reach the user support
        /// service.
        /// </summary>
        private UserSupportManager userSupportManager;
        private RegisterAndSelectActivationCodeControl registerAndSelectActivationCodeControl;
        private CopyAndSelectActivationCodeControl copyAndSelectActivationCodeControl;

        /// <summary>
        /// Thumbnail box geometry in unscaled pixels. Both DrawItem handlers pass sums of these
        /// through SizingAndSpacing.ScaledPixels to place the image and the text.
        /// </summary>
        private readonly int ImageBoxMarginLeft_ = 6;
        private readonly int ImageBoxMarginRight_ = 8;
        private readonly int ImageBoxMarginTop_ = 3;
        private readonly int ImageBoxHeight_ = 32;           //square image
        private readonly int ImageBoxWidth_ = 32;

        /// <summary>
        /// Re-entrancy guard for Rescan. While it is set, further Rescan calls and
        /// EnabledFeaturesChanged return at once.
        /// </summary>
        private bool scanningKeys = false;
        /// <summary>
        /// Records whether EnabledFeaturesChanged is subscribed to
        /// Protector.Instance.EnabledChanged, so that attaching and detaching each happen at most
        /// once.
        /// </summary>
        private bool FeatureAttached = false;
        
        /// <summary>
        /// Backing list for galleryHardwareKeys. PopulateLicenseKeysList adds one entry for a
        /// stored software code, if there is one, and one entry per hardware key.
        /// </summary>
        private BindingList<GalleryValue<LicenseKeyDescription>> LicenseKeyGallerySource
                                                    =
            new BindingList<GalleryValue<LicenseKeyDescription>>()
        {
            AllowEdit = true,
            AllowNew = true,
            AllowRemove = true
        };

        /// <summary>
        /// Backing list for galleryFeatures, filled by PopulateKeyFeatureList.
        /// </summary>
        private BindingList<GalleryValue<KeyFeatureDescription>> KeyFeatureGallerySource
                                            =
            new BindingList<GalleryValue<KeyFeatureDescription>>()
            {
                AllowEdit = true,
                AllowNew = true,
                AllowRemove = true
            };
        
        /// <summary>
        /// Passes false as the base constructor's second argument. The galleries are bound to their
        /// lists here, so later Populate calls on the lists drive what they show.
        /// </summary>
        internal LicenseKeyOptionsPageEx(ApplicationOptionsDlg AppOptDlg)
            : base(AppOptDlg, false)
        {
            InitializeComponent();
            galleryHardwareKeys.DataSource = LicenseKeyGallerySource;
            // Gallery tooltips are read from each GalleryValue's UserValue property.
            galleryHardwareKeys.ItemTooltipTextPropertyName = "UserValue";
            galleryHardwareKeys.Enabled = false; // кликабельность и выбираемость ключей отключены

            galleryFeatures.DataSource = KeyFeatureGallerySource;
            galleryFeatures.ItemTooltipTextPropertyName = "UserValue";

            // Created once per page and reused by every ActivateWithCode call.
            userSupportManager = new UserSupportManager();
            // The key file's activation steps (registering the installation, choosing the key file
            // received) beside the refresh button.
            registerAndSelectActivationCodeControl = new RegisterAndSelectActivationCodeControl(this);
            registerAndSelectActivationCodeControl.Dock = DockStyle.Fill;
            tableLayoutPanelMain.Controls.Add(registerAndSelectActivationCodeControl, 0, 6);
            ProcessControls(this);
        }

        private void CreateTextBox()
        {
            textBoxActivationCode = new Elegant.Ui.TextBox();
            textBoxActivationCode.Dock = DockStyle.Fill;
            textBoxActivationCode.ReadOnly = true;
            textBoxActivationCode.Margin = new Padding(28, 0, 0, 14);
            tableLayoutPanelMain.Controls.Add(textBoxActivationCode, 0, 8);
        }

        /// <summary>
        /// Exposes the page's root layout table to callers of the base class API.
        /// </summary>
        public override TableLayoutPanel GetTableLayoutPanel()
        {
            return tableLayoutPanelMain;
        }

        private void buttonRefresh_Click(object sender, EventArgs e)
        {
            // Reruns the protection update with the in-memory activation code, without reading the
            // config again.
            ProtectionUpdater.LaunchForCodeChange(AppOptionsDlg, ActivationCode);
        }

        /// <summary>
        /// Reads the key list first and the feature list second, on the calling thread. Each list
        /// marshals its own gallery update onto the UI thread.
        /// </summary>
        public void Rescan()
        {
            if (scanningKeys)
            {
                return;
            }

            try
            {
                // Set before the work starts and cleared in finally, so an exception from
                // Protector or Invoke cannot leave rescans blocked for good.
                scanningKeys = true;
                PopulateLicenseKeysList();
                PopulateKeyFeatureList();
            }
            finally
            {
                scanningKeys = false;
            }
        }

        #region PAGE CONTROL

        /// <summary>
        /// Must run before the activation paths rely on ActivationCode, because it loads that value
        /// and LicenseKey from the config. It ends by pushing the status to the register control.
        /// </summary>
        public override void InitializePage()
        {
            // The FeatureAttached flag makes repeated InitializePage calls safe; they do not add a
            // second handler.
            AttachToProtectorEvents();

            ActivationCode = Config.Data.LicensePar.Key;
            LicenseKey = Config.Data.LicensePar.LicenseKey;
            // Shows the installation ID that buttonCopyToClipboard copies and that
            // ActivateWithCode sends to the service.
            textBoxRequestCode.Text = ActivationCodeHelper.GetInstallationID();
            if (copyAndSelectActivationCodeControl != null)
            {
                copyAndSelectActivationCodeControl.LicenseKeyTextBox.Text = LicenseKey;
            }

            UpdateControls();
        }

        public override void BeforePageEnter(bool Initialiation)
        {
        }

        /// <summary>
        /// Rescan runs before the widths are set, so the galleries already hold their new items
        /// when their item widths are recalculated.
        /// </summary>
        public override void AfterPageEnter()
        {
            Rescan();

            GalleryExt.SetGalleryItemWidth(galleryHardwareKeys);
            GalleryExt.SetGalleryItemWidth(galleryFeatures);
        }

        public override void SaveConfigParameters()
        {
            // ORs the flag in, so scope bits that other pages have set are kept.
            AppSharedData.ComplexUpdateSelectorScope |=
                            Ralvidor.CommonData.SelectorScope.FiltersOptionsApplicationNotification;
        }

        /// <summary>
        /// The base is updated first, then the session data is forwarded to each child control that
        /// exists.
        /// </summary>
        internal override void SessionStarted(ApplOptSessionSharedData AppSharedData)
        {
            base.SessionStarted(AppSharedData);
            if (registerAndSelectActivationCodeControl != null)
            {
                registerAndSelectActivationCodeControl.SessionStarted(AppSharedData);
            }
            if (copyAndSelectActivationCodeControl != null)
            {
                copyAndSelectActivationCodeControl.SessionStarted(AppSharedData);
            }
        }

        /// <summary>
        /// Unsubscribing keeps Protector.Instance from holding and calling this page after the
        /// session ends.
        /// </summary>
        public override void SessionOver()
        {
            DetachFromProtectorEvents();
        }

        #endregion

        #region GUI
        /// <summary>
        /// Layout is suspended while heights, scaling and texts change. ResizeControls runs after
        /// layout resumes, so it reads the current widths.
        /// </summary>
        public override void TuneView()
        {
            try
            {
                SuspendLayout();
                // PageScaled makes the scaling a one-time step. Without it, each TuneView would
                // multiply the item heights again: 40 at factor 1.5 would become 60, then 90.
                if (!PageScaled)
                {
                    galleryHardwareKeys.ItemHeight = (int)(galleryHardwareKeys.ItemHeight * SizingAndSpacing.systemScaleFactor);
                    galleryFeatures.ItemHeight = (int)(galleryFeatures.ItemHeight * SizingAndSpacing.systemScaleFactor);
                    SizingAndSpacing.ScaleFormDpi(this);
                    PageScaled = true;
                }

                Localize();

                // Keeps the feature list display-only, like the hardware key gallery disabled in
                // the constructor.
                galleryFeatures.Enabled = false;
            }
            finally
            {
                ResumeLayout(false);
            }
            ResizeControls();
        }

        private void Localize()
        {
            labelCaption.Text = Strings.LicenceKeyOptionsPage_Caption;
            separatorAvailableKeys.Text = Strings.LicenceKeyOptionsPage_separatorAvailableLicences;
            // The separators are invalidated after a text change so that the new caption is
            // repainted.
            separatorAvailableKeys.Invalidate();

            separatorFeatures.Text = Strings.LicenceKeyOptionsPage_separatorFeatures;
            separatorFeatures.Invalidate();

            buttonRefresh.Text = Strings.LicenceKeyOptionsPage_buttonRefresh_Text;
            buttonRefresh.ScreenTip.Text = Strings.LicenceKeyOptionsPage_buttonRefresh_Tip;

            labelActivationNote.Text = Strings.LicenceKeyOptionsPage_labelActivationNote_Text;
            buttonEnterLicenseCode.Text = Strings.LicenceKeyOptionsPage_buttonEnterLicenceCode_Text;
            buttonEnterLicenseCode.ScreenTip.Text = Strings.LicenceKeyOptionsPage_buttonEnterLicenceCode_Tip;

            labelProblems.Text = Strings.LicenceKeyOptionsPage_labelProblems;
            buttonCopyToClipboard.ScreenTip.Text = Strings.LicenceKeyOptionsPage_buttonCopy_Tip;
            textBoxRequestCode.ScreenTip.Text = Strings.LicenceKeyOptionsPage_textBoxRequestCode_Tip;
        }

        private void ResizeControls()
        {
            // Both buttons get 75 as their base width argument.
            SizingAndSpacing.SetButtonBaseWidth(buttonRefresh, true, 75);
            SizingAndSpacing.SetButtonBaseWidth(buttonEnterLicenseCode, true, 75);

            // Fits items to the gallery. For example, a gallery 319 pixels wide gets items 303
            // pixels wide, and the DrawItem handlers compute their text width from this value.
            galleryHardwareKeys.ItemWidth = galleryHardwareKeys.Width - 16;
            galleryFeatures.ItemWidth = galleryFeatures.Width - 16;

            if (copyAndSelectActivationCodeControl != null)
            {
                copyAndSelectActivationCodeControl.ResizeControls();
            }

        }

        #endregion GUI

        #region EVENT HANDLERS

        private void AttachToProtectorEvents()
        {
            if (!FeatureAttached)
            {
                Ralvidor.EEG9.Protection.Protector.Instance.EnabledChanged += EnabledFeaturesChanged;
                FeatureAttached = true;
            }
        }

        private void DetachFromProtectorEvents()
        {
            if (FeatureAttached)
            {
                Ralvidor.EEG9.Protection.Protector.Instance.EnabledChanged -= EnabledFeaturesChanged;
                FeatureAttached = false;
            }
        }

        /// <summary>
        /// Draws one license tile: an optional thumbnail on the left and two text lines to its
        /// right. The lines are the source type, then either the dongle name and ID or the code's
        /// serial.
        /// </summary>
        private void HardwareKeyGallery_DrawItem(object sender, GalleryDrawItemEventArgs e)
        {
            GalleryValue<LicenseKeyDescription> GalleryItem = e.Item as GalleryValue<LicenseKeyDescription>;
            if (GalleryItem == null) return;

            LicenseKeyDescription KeyDescription = GalleryItem.Value;
            StringFormat StrFormat = new StringFormat()
            {
                Alignment = StringAlignment.Near,
                LineAlignment = StringAlignment.Center,
                Trimming = StringTrimming.EllipsisCharacter,
                FormatFlags = StringFormatFlags.MeasureTrailingSpaces | StringFormatFlags.NoWrap
            };
            Graphics Gr = e.Graphics;
            int ImageX = SizingAndSpacing.ScaledPixels(ImageBoxMarginLeft_);
            int ImageY = SizingAndSpacing.ScaledPixels(ImageBoxMarginTop_);
            Bitmap Picture = GalleryItem.Thumbnail as Bitmap;
            if (Picture != null)
            {
                // Setting 96 DPI makes DrawImage at a point paint the bitmap at its pixel size,
                // whatever resolution is stored in the image.
                Picture.SetResolution(96, 96);
                Gr.DrawImage(Picture, ImageX, ImageY);
            }
            // The text starts after the image box: ScaledPixels(32 + 6 + 8), which is 46 when
            // ScaledPixels returns its input.
            int X = SizingAndSpacing.ScaledPixels(ImageBoxWidth_ + ImageBoxMarginLeft_ + ImageBoxMarginRight_);
            int Y = SizingAndSpacing.ScaledPixels(6);
            // Subtracts the image box plus 10 more pixels. At that scale, a 303-pixel item leaves
            // 303 - 56 = 247 pixels for text, and a 40-pixel item height leaves 40 - 13 = 27.
            int W = galleryHardwareKeys.ItemWidth - SizingAndSpacing.ScaledPixels(ImageBoxWidth_ + ImageBoxMarginLeft_ + ImageBoxMarginRight_ + 10);
            int H = galleryHardwareKeys.ItemHeight - SizingAndSpacing.ScaledPixels(13);
            Rectangle TextRect = new Rectangle(X, Y, W, H);
            Font TextFont = e.TextFont;
            Elegant.Ui.Control UiControl = sender as Elegant.Ui.Control;
            // The gallery's own font is used when the sender is an Elegant.Ui control; otherwise
            // the font from the event arguments is kept.
            if (UiControl != null)
            {
                TextFont = UiControl.Font;
            }
            Color TextColor = e.TextColor;

            // Any license type other than Hardware or Software is drawn as "Unknown".
            string info = "Unknown";
            if (KeyDescription.LicType == LicenseType.Hardware)
            {
                // The ID is printed as 8 hex digits, so an ID of 0x1A2B appears as "(0x00001A2B)".
                info = "USB Dongle" + Environment.NewLine + KeyDescription.Name + " (0x" + KeyDescription.ID.ToString("X8") + ")";
            }
            else
            {
                if (KeyDescription.LicType == LicenseType.Software)
                {
                    // software
                    info = "License Code" + Environment.NewLine + KeyDescription.SerialNumber;
                }
            }
            using (SolidBrush TextBrush = new SolidBrush(TextColor))
            {
                Gr.DrawString(info, TextFont, TextBrush, TextRect, StrFormat);
            }
            
        }
        
        private void HardwareKeyGallery_SelectedItemChanged(object sender, GallerySelectedItemChangedEventArgs e)
        {
        }

        /// <summary>
        /// Same layout as the license tile, but the bottom margin is 10 scaled pixels, not 13, and
        /// the two lines are the feature's name and subtitle.
        /// </summary>
        private void KeyFeature_DrawItem(object sender, GalleryDrawItemEventArgs e)
        {
            GalleryValue<KeyFeatureDescription> GalleryItem = e.Item as GalleryValue<KeyFeatureDescription>;
            if (GalleryItem == null) return;

            KeyFeatureDescription FeatureDescription = GalleryItem.Value;
            StringFormat StrFormat = new StringFormat()
            {
                Alignment = StringAlignment.Near,
                LineAlignment = StringAlignment.Center,
                Trimming = StringTrimming.EllipsisCharacter,
                FormatFlags = StringFormatFlags.NoWrap
            };

            Graphics Gr = e.Graphics;
            // recommended size for the image 32 x 32 pix
            int ImageX = SizingAndSpacing.ScaledPixels(ImageBoxMarginLeft_);
            int ImageY = SizingAndSpacing.ScaledPixels(ImageBoxMarginTop_);
            Bitmap Picture = GalleryItem.Thumbnail as Bitmap;
            // No image is drawn when the thumbnail is missing. This happens for features whose
            // state matched none of the icon cases in PopulateKeyFeatureList.
            if (Picture != null)
            {
                Picture.SetResolution(96, 96);
                Gr.DrawImage(Picture, ImageX, ImageY);
            }
            int X = SizingAndSpacing.ScaledPixels(ImageBoxWidth_ + ImageBoxMarginLeft_ + ImageBoxMarginRight_);
            int Y = SizingAndSpacing.ScaledPixels(6);
            int W = galleryFeatures.ItemWidth - SizingAndSpacing.ScaledPixels(ImageBoxWidth_ + ImageBoxMarginLeft_ + ImageBoxMarginRight_ + 10);
            int H = galleryFeatures.ItemHeight - SizingAndSpacing.ScaledPixels(10); 
            Rectangle TextRect = new Rectangle(X, Y, W, H);

            Font TextFont = e.TextFont;
            Elegant.Ui.Control UiControl = sender as Elegant.Ui.Control;
            if (UiControl != null)
            {
                TextFont = UiControl.Font;
            }

            string info = FeatureDescription.Name + Environment.NewLine + FeatureDescription.SubTitle;

            Color TextColor = e.TextColor;

            using (SolidBrush TextBrush = new SolidBrush(TextColor))
            {
                Gr.DrawString(info, TextFont, TextBrush, TextRect, StrFormat);
            }
        }

        /// <summary>
        /// Protector's feature changes trigger a full rescan. The event is ignored while a rescan
        /// is already running, which covers one raised by a Protector call inside Rescan itself.
        /// </summary>
        private void EnabledFeaturesChanged(object sender, EnabledFeaturesChangedEventArgs e)
        {
            if (scanningKeys)
            {
                return;
            }

            // Marks the shared manufacturers data as stale before the lists are rebuilt.
            AppSharedData.ManufacturersPopulated = false;
            Rescan();
        }

        private void PopulateLicenseKeysList()
        {
            // The protector is queried before Invoke, so only the gallery update runs on the UI
            // thread.
            List<LicenseKeyDescription> KeyList = Ralvidor.EEG9.Protection.Protector.Instance.GetHardwareKeyList();


            // Invoke runs the delegate on the thread that owns the page's window handle and blocks
            // until it is done.
            this.Invoke(new MethodInvoker(delegate ()
            {
                LicenseKeyGallerySource.Populate(() =>
                {
                    string CurActivationCode = Config.Data.LicensePar.Key;
                    string CurLicenseKey = Config.Data.LicensePar.LicenseKey;
                    string fileName = Config.Data.LicensePar.KeyFile;
                    DateTime dt = Config.Data.LicensePar.ActivationDateTime_;
                    // The software tile's serial is the activation time, formatted in the current
                    // culture. HardwareKeyGallery_DrawItem prints it under "License Code".
                    string serial = dt.ToString();

                    // A software tile is listed only while an activation code is stored. After
                    // ResetLicense, only dongles remain.
                    if (!String.IsNullOrEmpty(CurActivationCode))
                    {
                        LicenseKeyDescription software = new LicenseKeyDescription(LicenseType.Software, Strings.LicenceKeyOptionsPage_LicenceCode, 0, serial);
                        LicenseKeyGallerySource.Add(new GalleryValue<LicenseKeyDescription>(software, software.Name, Resources.License_32, null, null, GalleryValueFlags.DoNotSort));

                    }

                    // The same dongle image is used for every hardware key entry.
                    Image guardantKeyImage = Resources.GuardantKey_32;

                    foreach (LicenseKeyDescription KeyDescription in KeyList)
                    {
                        LicenseKeyGallerySource.Add
                        (
                            new GalleryValue<LicenseKeyDescription>(KeyDescription, KeyDescription.Name, guardantKeyImage, null, null, GalleryValueFlags.DoNotSort)
                        );
                    }
                },
                true);

            }));
        }

        /// <summary>
        /// Lists a default tile first. Individual features follow only when the protector does not
        /// report everything as enabled.
        /// </summary>
        private void PopulateKeyFeatureList()
        {
            List<KeyFeatureDescription> FeatureList = Ralvidor.EEG9.Protection.Protector.Instance.GetKeyFeatureKeyList();
            // список фич и их состояние для нормального ключа

            if (FeatureList.Count == 0)
            {
                // An empty feature list leaves the gallery as it was, with no call to Populate.
                return;
            }

            this.Invoke(new MethodInvoker(delegate ()
            {
                KeyFeatureGallerySource.Populate(() =>
                    {
                        // allEnabled - отдельная плашка!
                        KeyFeatureDescription FeatureDescription = Ralvidor.EEG9.Protection.Protector.Instance.GetDefaultFeature();
                        Image IconDefault = Resources.KeyFeatureEnabled;
                        KeyFeatureGallerySource.Add(new GalleryValue<KeyFeatureDescription>(
                                            FeatureDescription, "_ralvidor", IconDefault, null, null, GalleryValueFlags.DoNotSort));

                        if (!Ralvidor.EEG9.Protection.Protector.Instance.IsAllEnable)
                        {
                            foreach (KeyFeatureDescription KeyDescription in FeatureList)
                            {
                                Image IconFeature = null;
                                // Enabled and TemporaryEnabled share the enabled icon. Disabled
                                // and Error get their own icons, and any other state gets no
                                // image.
                                if (KeyDescription.State == KeyFeatureState.Enabled || KeyDescription.State == KeyFeatureState.TemporaryEnabled)
                                {
                                    IconFeature = Resources.KeyFeatureEnabled;
                                }
                                else if (KeyDescription.State == KeyFeatureState.Disabled)
                                {
                                    IconFeature = Resources.KeyFeatureDisabled;
                                }
                                else if (KeyDescription.State == KeyFeatureState.Error)
                                {
                                    IconFeature = Resources.KeyFeatureError;
                                }

                                KeyFeatureGallerySource.Add(new GalleryValue<KeyFeatureDescription>(
                                            KeyDescription, KeyDescription.Name, IconFeature, null, null, GalleryValueFlags.DoNotSort));
                            }
                        }
                    },
                    true);
            }));
        }


        private void buttonCopy_Click(object sender, EventArgs e)
        {
        }

        private void buttonPaste_Click(object sender, EventArgs e)
        {
            string OldActivationCode = ActivationCode;

            try
            {
                ActivationCode = Clipboard.GetText();
            }
            catch (Exception ex)
            {
                string Msg = Strings.LicenceKeyOptionsPage_ClipboardPasteError + ":" + Environment.NewLine + Environment.NewLine + ex.Message;
                Elegant.Ui.MessageBox.Show(TopLevelControl, Msg, labelCaption.Text, Elegant.Ui.MessageBoxButtons.OK, Elegant.Ui.MessageBoxIcon.Error);
                return;
            }



            if (OldActivationCode != ActivationCode)
            {
                ProtectionUpdater.LaunchForCodeChange(AppOptionsDlg, ActivationCode);
            }
        }

        /// <summary>
        /// Both SizeChanged handlers reapply the item width through GalleryExt whenever the gallery
        /// is resized.
        /// </summary>
        private void galleryHardwareKeys_SizeChanged(object sender, EventArgs e)
        {
            GalleryExt.SetGalleryItemWidth(galleryHardwareKeys);
        }

        private void galleryKeyFeature_SizeChanged(object sender, EventArgs e)
        {
            GalleryExt.SetGalleryItemWidth(galleryFeatures);
        }


        /// <summary>
        /// Kept between dialog openings, so the same object, holding the previous entries, is
        /// passed to each new ActivationDialog. ResetLicense clears it.
        /// </summary>
        private ActivationParams activationParams;

        /// <summary>
        /// Nothing happens unless the dialog returns OK. A reset request wins over the chosen mode.
        /// A code that fails IsValidLicenseCode and a file that does not exist are both dropped
        /// without a message.
        /// </summary>
        private void buttonActivateByCode_Click(object sender, EventArgs e)
        {
            if (activationParams==null)
            {
                activationParams = new ActivationParams();
            }
            ActivationDialog form = new ActivationDialog(activationParams);
            form.StartPosition = FormStartPosition.CenterParent;
            DialogResult result = form.ShowDialog();

            if (result==DialogResult.OK)
            {
                if (activationParams.NeedReset)
                {
                    ResetLicense();
                } else
                {
                    if (activationParams.Mode == LicenseMode.Code)
                    {
                        string code = activationParams.Code;
                        // Dashes are removed and surrounding spaces trimmed before validation. For
                        // example, " ABCD-EFGH " becomes "ABCDEFGH".
                        code = code.Replace("-", "").Trim();
                        if (Protector.IsValidLicenseCode(code))
                        {
                            ActivateWithCode(code);
                        }
                    }
                    else
                    if (activationParams.Mode == LicenseMode.File)
                    {
                        string file = activationParams.File;
                        if (System.IO.File.Exists(file))
                        {
                            ActivateWithFile(file);
                        }
                    }

                }

            }

        }

        /// <summary>
        /// Empty text is not copied. Clipboard errors are logged, not shown to the user.
        /// </summary>
        private void buttonCopyToClipboard_Click(object sender, EventArgs e)
        {
            try
            {
                string text = textBoxRequestCode.Text;
                if (!string.IsNullOrEmpty(text))
                {
                    Clipboard.SetText(text);
                }
            }
            catch (Exception ex)
            {
                logger.Error("LICENSE: Copy to clipboard " + ex.ToString());
            }
        }

        /// <summary>
        /// The file's text is the activation code itself. It is decoded from the bytes that a
        /// single Read call returns into a 1 MiB buffer, using the system default encoding.
        /// </summary>
        internal void ActivateWithFile(string fileName)
        {
            string text = "";
            System.IO.Stream stream = null;
            try {
                stream = System.IO.File.Open(fileName, System.IO.FileMode.Open, System.IO.FileAccess.Read);
                byte[] buf = new byte[1*1024*1024];
                int count = stream.Read(buf, 0, buf.Length);
                text = Encoding.Default.GetString(buf, 0, count);                
            }
            catch (Exception ex)
            {
                // On a read error, text stays empty and the method ends without touching the
                // config.
                logger.Error("LICENSE: Activate with file " + ex.ToString());
            }
            finally {
                if (stream!=null)
                {
                    stream.Close();
                    stream = null;
                }
            }

            if (!string.IsNullOrEmpty(text))
            {
                // An unchanged code is not saved or relaunched again.
                if (ActivationCode != text)
                {
                    ActivationCode = text;
                    DateTime dt = DateTime.Now;
                    Config.Data.LicensePar.ActivationDateTime_ = dt;
                    Config.Data.LicensePar.Key = ActivationCode;
                    Config.Data.LicensePar.KeyFile = fileName;

                    // The config fields are set first so that the save writes them. Launching
                    // afterwards passes the saved key. This step runs whether or not the save
                    // succeeded.
                    TrySaveLicenseConfig();
                    ProtectionUpdater.LaunchForCodeChange(AppOptionsDlg, Config.Data.LicensePar.Key);

                    UpdateControls();
                }
            }

        }


        /// <summary>
        /// Clears the stored key, file and license code, and the in-memory copies. It still records
        /// the current time as the activation time, then saves and relaunches with an empty key.
        /// </summary>
        private void ResetLicense()
        {
            Config.Data.LicensePar.ActivationDateTime_ = DateTime.Now;
            Config.Data.LicensePar.Key = "";
            Config.Data.LicensePar.KeyFile = "";
            Config.Data.LicensePar.LicenseKey = "";
            ActivationCode = "";
            LicenseKey = "";
            activationParams = null;

            TrySaveLicenseConfig();
            ProtectionUpdater.LaunchForCodeChange(AppOptionsDlg, Config.Data.LicensePar.Key);
            UpdateControls();
        }


        /// <summary>
        /// Returns false on failure, after logging and showing the full exception text in a message
        /// box. Callers in this class go on either way.
        /// </summary>
        private static bool TrySaveLicenseConfig()
        {
            bool result = true;
            try
            {
                Config.Data.LicensePar.Save();
            }
            catch (Exception ex)
            {
                result = false;
                logger.Error("LICENSE: Save parameters " + ex.ToString());
                System.Windows.Forms.MessageBox.Show(ex.ToString());
            }
            return result;
        }

        /// <summary>
        /// Runs the service call on a task that starts only once the progress form is shown. Cancel
        /// or close requests abort the WCF channel and are held off until the task ends. After
        /// ShowDialog returns, the task's final state picks between storing the new code, a failure
        /// message, or silent return.
        /// </summary>
        internal void ActivateWithCode(string licenseKey)
        {
            ProgressFormEx form = new ProgressFormEx();
            form.CloseEnabled = true;
            form.StartPosition = FormStartPosition.CenterParent;
            form.progressBar.MarqueeAnimationSpeed = 7;

            IProgressAffordable iform = form;
            iform.UpdateProgressText(Strings.Licence_Progress_Activating);
            iform.InitializeEx(Strings.Licence_ActivatingCode_Title, ProgressOptions.MarqueeProgress | ProgressOptions.AllowCancel);

            CancellationTokenSource cancellationTokenSource = new CancellationTokenSource();

            // Called from FormClosing; the userClosing argument is not used.
            Action<bool> cancelTask=(bool userClosing) => {
                cancellationTokenSource.Cancel();
            };

            CancellationToken ct = cancellationTokenSource.Token;
            System.ServiceModel.IClientChannel channel = null;
            object locker = new object();


            // Aborting the channel under the lock interrupts an Open or Activate call that is
            // blocked on the network. The lock pairs with the assignment inside the task, so the
            // abort sees either no channel or the current one.
            ct.Register(() => {
                lock (locker) {
                    if (channel != null) {
                        channel.Abort();
                    }
                }
            });

            // The task is created with ct, so a cancellation that happens before it starts leaves
            // it Canceled without running the body.
            var activationTask = new Task<ActivationResult>(() => {
                try
                {
                    IUserSupportService serv = userSupportManager.Factory.CreateChannel();
                    lock (locker)
                    {
                        channel = serv as System.ServiceModel.IClientChannel;
                    }
                    // The ThrowIfCancellationRequested checks between steps use the task's own
                    // token, so a cancel seen here ends the task as Canceled rather than Faulted.
                    ct.ThrowIfCancellationRequested();
                    channel.Open();
                    string installationId = ActivationCodeHelper.GetInstallationID();
                    ct.ThrowIfCancellationRequested();

                    return serv.Activate(licenseKey, installationId);
                }
                finally
                {
                    // The channel is always aborted in finally; no separate Close is made after a
                    // successful call.
                    if (channel != null) {
                        channel.Abort();
                        channel = null;
                    }
                }
            }, ct);

            // The continuation runs on the UI synchronization context and closes the form whatever
            // way the task ended. This is what finally ends ShowDialog.
            activationTask.ContinueWith(t => {
                if (form != null) {
                    form.Close();
                }
            }, TaskScheduler.FromCurrentSynchronizationContext());

            // Starting in Shown makes sure the modal loop is running before the work begins, so
            // the continuation's Close has a form to close.
            form.Shown += (object o, EventArgs a) => { 
                activationTask.Start();
            };

            form.buttonCancel.Click += (object o, EventArgs a) => {
                form.Close();
            };

            // While the task is running, closing is refused and a cancel is requested instead. The
            // form closes when the continuation fires after the task ends.
            form.FormClosing += (object o, FormClosingEventArgs a) => {
                if (activationTask.Status == TaskStatus.Running) {
                    a.Cancel = true; // мы будем закрываться отдельно, по завершению задачи
                    cancelTask(true);
                }             
            };

            form.ShowDialog();
            

            if (!activationTask.IsCanceled && !activationTask.IsFaulted)
            {
                var activationResult = activationTask.Result;
                var code = activationResult.Result.Code;
                // RepeatedActivation is accepted like OK. The returned activation code is stored
                // only if it differs from the current one.
                if (code == OperationCode.OK || code==OperationCode.RepeatedActivation)
                {
                    string activationCode = activationResult.ActivationCode;
                    if (ActivationCode != activationCode)
                    {
                        ActivationCode = activationCode;
                        LicenseKey = licenseKey;
                        Config.Data.LicensePar.Key = ActivationCode;
                        Config.Data.LicensePar.LicenseKey = LicenseKey;
                        Config.Data.LicensePar.ActivationDateTime_ = DateTime.Now;
                        // A code activation clears the key file path recorded by an earlier file
                        // activation.
                        Config.Data.LicensePar.KeyFile = "";
                        TrySaveLicenseConfig();
                        ProtectionUpdater.LaunchForCodeChange(AppOptionsDlg, ActivationCode);
                        UpdateControls();
                    }
                }
                else
                {
                    logger.Error("LICENSE: Activation Failed: " + code.ToString());
                    // These three codes are shown as an invalid-code message. Any other failure
                    // code is shown as the service being unavailable.
                    if (
                        code == OperationCode.ActivationsLimitExceeded || 
                        code == OperationCode.LicenseCodeBlocked || 
                        code == OperationCode.LicenseCodeNotFound
                        ) {
                        Ralvidor.MBox.Show(Strings.Licence_ActivatingCode_FailedTitle,
                            Strings.Licence_ActivatingCode_FailedNotValid,
                            SystemIcons.Error
                          );
                    } else {
                        Ralvidor.MBox.Show(Strings.Licence_ActivatingCode_FailedTitle,
                            Strings.Licence_ActivatingCode_FailedNotServiceUnavailable,
                            SystemIcons.Error
                          );
                    }
                }

            } //if
            
            else {
                // A cancel can also surface as a Faulted task, because aborting the channel makes
                // the WCF call throw. Checking the token first treats that as a quiet cancel too.
                if (activationTask.IsCanceled || ct.IsCancellationRequested) {
                    logger.Debug("activationTask cancelled...");
                    return;
                } else if (activationTask.IsFaulted) {
                    var ex = activationTask.Exception;
                    if (ex != null) {
                        var inner = ex.InnerException;
                        if (inner != null) {
                            // Any other inner exception is logged, then reported to the user as a
                            // connection failure.
                            if (inner is OperationCanceledException) {
                                return;
                            } else {
                                logger.Error("LICENSE: Activation Faulted: " + inner.ToString());
                            }

                        } else {
                            logger.Error("LICENSE: Activation Faulted: " + ex.ToString());
                        }
                    } else {
                        logger.Error("LICENSE: Activation unknown error");
                    }
                    Ralvidor.MBox.Show(Strings.Licence_ActivatingCode_FailedTitle,
                        Strings.Licence_ActivatingCode_FailedNoConnection,
                        SystemIcons.Error,
                        System.Windows.Forms.MessageBoxButtons.OK);
                }
            }


        }

        /// <summary>
        /// Pushes the in-memory activation code to the register control so it can refresh its
        /// status.
        /// </summary>
        private void UpdateControls()
        {
            if (registerAndSelectActivationCodeControl!=null)
            {
                registerAndSelectActivationCodeControl.UpdateStatus2(ActivationCode);
            }

        }
        #endregion EVENT HANDLERS
    }
}
