/*
 * Shows two linked drop-downs, one for vendor and one for protocol, built from a list of
 * DeviceDetectBundle vendor/protocol pairs. Populate stores the list and fills the vendor gallery
 * with distinct vendors. SetDeviceDetectBundle then selects a vendor, refills the protocol gallery
 * with that vendor's protocols and picks a protocol the vendor actually offers, substituting a
 * default pair when the requested one is not listed. When the user changes either gallery, the
 * remembered protocol is updated and SelectedItemChanged is raised, while the shared
 * UpdatingSelection flag silences those handlers during the class's own filling and selecting. A
 * second control paints a one-pixel vertical line along its right edge.
 */
using Elegant.Ui;
using Ralvidor.CommonData;
using Ralvidor.CommonData.GallerySupport;
using Ralvidor.Essentials;
using Ralvidor.MSOInterop;
using Ralvidor.Parameters;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;


namespace Ralvidor.EEG9.Controls
{
  public class VendorProtocolSelector : UserControl
	{
    bool DebugMessages = false;
    /// <summary>
    /// Guard flag, true only while a Populate or Update method is changing gallery contents or
    /// selection; both SelectedItemChanged handlers return early while it is set, so those changes
    /// do not re-enter them or raise the public event.
    /// </summary>
    bool UpdatingSelection = false;
    /// <summary>
    /// Source list given to Populate; every vendor, protocol and validity lookup scans it, and a
    /// null list behaves like an empty one.
    /// </summary>
    List<DeviceDetectBundle> DevDetectList = null;
    TextDropDownGallery galleryVendor;
    ImageDropDownGallery galleryInterface;
    /// <summary>
    /// Protocol the user last picked, or the one requested through SetDeviceDetectBundle;
    /// UpdateInterfaceSelection tries to keep it whenever the protocol list is rebuilt.
    /// </summary>
    ProtocolClassID UserSelectedProtocol = 0;
    private System.ComponentModel.IContainer components = null;
    private Elegant.Ui.Label labelVendor;
    private System.Windows.Forms.TableLayoutPanel tableLayoutPanel;
    private Elegant.Ui.Label labelProtocol;
    /// <summary>
    /// Gallery item lists; each entry pairs an enum value with its display text (and an image for
    /// protocols), and the galleries read them through DataSource.
    /// </summary>
    BindingList<GalleryValue<VendorID>> VendorGallerySource = new BindingList<GalleryValue<VendorID>> { AllowEdit = true, AllowNew = true, AllowRemove = true };
    BindingList<GalleryValue<ProtocolClassID>> InterfaceGallerySource = new BindingList<GalleryValue<ProtocolClassID>> { AllowEdit = true, AllowNew = true, AllowRemove = true };

    public VendorProtocolSelector()
		{
			InitializeComponent();

      // Must run after InitializeComponent, because it places the galleries into the table layout
      // that InitializeComponent creates.
      InitializeGalleries();

      galleryVendor.DataSource = VendorGallerySource;
      galleryVendor.ItemTooltipTextPropertyName = "UserValue";
      galleryVendor.Popup.AllowAnimation = false;
      galleryVendor.ScaleItemsBounds = false;

      galleryInterface.DataSource = InterfaceGallerySource;
      galleryInterface.ItemTooltipTextPropertyName = "UserValue";
      galleryInterface.Popup.AllowAnimation = false;
      galleryInterface.ScaleItemsBounds = false;
    }

		public void Destroy()
		{
      VendorGallerySource.CleanUp(true);

      InterfaceGallerySource.CleanUp(true);
    }

    /// <summary>
    /// Reapplies sizes in scaled pixels; ItemWidth is copied from Width so each drop-down row spans
    /// the full width of the gallery.
    /// </summary>
    public void ResizeControls()
		{
      SizingAndSpacing.SetLabelWidth(labelVendor, true);
      SizingAndSpacing.SetLabelWidth(labelProtocol, true);
      galleryVendor.Height = SizingAndSpacing.ScaledPixels(24);
      galleryVendor.ItemHeight = SizingAndSpacing.ScaledPixels(24);
      galleryVendor.ItemWidth = galleryVendor.Width;
      galleryInterface.Width = SizingAndSpacing.ScaledPixels(80);
      galleryInterface.Height = SizingAndSpacing.ScaledPixels(24);
      galleryInterface.ItemHeight = SizingAndSpacing.ScaledPixels(24);
      galleryInterface.ItemWidth = galleryInterface.Width;
    }

    public void Localize()
    {
      labelVendor.Text = Strings.HardwareOptionsPage_labelManufacturer_Text;
      // The chained assignment gives the label and its gallery the same screen tip text.
      galleryVendor.ScreenTip.Text = labelVendor.ScreenTip.Text = Strings.HardwareOptionsPage_labelManufacturer_Tip;

      labelProtocol.Text = Strings.HardwareOptionsPage_labelInterface_Text;
      galleryInterface.ScreenTip.Text = labelProtocol.ScreenTip.Text = Strings.HardwareOptionsPage_labelInterface_Tip;
    }

    /// <summary>
    /// Collects distinct vendors in first-seen order, e.g. pairs (A,p1),(B,p2),(A,p3) give [A, B];
    /// the list is empty when no source list is set.
    /// </summary>
    private List<VendorID> GetVendorList()
    {
      List<VendorID> vendorList = new List<VendorID>();
      if (DevDetectList != null)
      {
        foreach (var item in DevDetectList)
        {
          if (!vendorList.Contains(item.Vendor))
            vendorList.Add(item.Vendor);
        }
      }
      return vendorList;
    }

    /// <summary>
    /// Collects the distinct protocols listed for one vendor in source order; with the pairs above,
    /// vendor A gives [p1, p3].
    /// </summary>
    private List<ProtocolClassID> GetProtocolList(VendorID vendor)
    {
      List<ProtocolClassID> interfaceList = new List<ProtocolClassID>();
      if (DevDetectList != null)
      {
        foreach (var item in DevDetectList)
        {
          if ((item.Vendor == vendor) && !interfaceList.Contains(item.ProtocolID))
            interfaceList.Add(item.ProtocolID);
        }
      }
      return interfaceList;
    }

    /// <summary>
    /// Returns the requested protocol if the vendor offers it, otherwise the vendor's first
    /// protocol, or None if the vendor has no entries. With vendor A offering [p1, p3], asking for
    /// p3 returns p3, asking for p2 returns p1, and a vendor that is not listed returns None.
    /// </summary>
    private ProtocolClassID GetValidatedProtocol(VendorID vendor, ProtocolClassID protocolID)
    {
      var interfaceList = GetProtocolList(vendor);
      if (interfaceList != null && interfaceList.Count > 0)
      {
        if (!interfaceList.Contains(protocolID))
          protocolID = interfaceList[0];
        return protocolID;
      }
      return ProtocolClassID.None;
    }

    /// <summary>
    /// Fixed fallback pair that SetDeviceDetectBundle substitutes when the requested pair is not in
    /// the source list.
    /// </summary>
    private DeviceDetectBundle GetDefaultBundle()
    {
      var bundle = new DeviceDetectBundle(VendorID.Ralvidor, ProtocolClassID.Emotiv1);
      return bundle;
    }

    void InitializeGalleries()
    { 
      try
      {
        // Layout is suspended while both galleries are configured and added, and resumed in
        // finally so an exception during setup cannot leave it suspended.
        SuspendLayout();
        tableLayoutPanel.SuspendLayout();
        galleryVendor = new TextDropDownGallery();
        galleryInterface = new ImageDropDownGallery();
        ((System.ComponentModel.ISupportInitialize)(galleryVendor)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(galleryVendor.Popup)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(galleryInterface)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(galleryInterface.Popup)).BeginInit();
        labelVendor.AutoSize = false;
        labelProtocol.AutoSize = false;

        // galleryVendor
        galleryVendor.AutoEllipsis = true;
        galleryVendor.AutoScrollMinSize = new System.Drawing.Size(0, 0);
        galleryVendor.CustomOwnerDraw = true;
        galleryVendor.DefaultPreferedSizeMode = true;
        galleryVendor.DrawHeaderFromSelected = true;
        galleryVendor.ExpandButtonVisible = false;
        galleryVendor.ExpandedLayout = false;
        galleryVendor.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
        galleryVendor.HeaderText = null;
        galleryVendor.Id = "b1729619-e35d-4cbf-80af-baa0173197df";
        galleryVendor.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
        galleryVendor.InformativenessFixedLevel = "Elegant.Ui.GalleryInformativenessLevel:DropDownSmallImage";
        galleryVendor.InformativenessMaximumLevel = "Elegant.Ui.GalleryInformativenessLevel:DropDownSmallImage";
        galleryVendor.ItemCategoryFilterDropDownVisible = false;
        galleryVendor.ItemDrawMode = Elegant.Ui.GalleryItemDrawMode.ImageAndText;
        galleryVendor.ItemHeight = 24;
        galleryVendor.ItemWidth = 180;
        galleryVendor.Location = new System.Drawing.Point(61, 0);
        galleryVendor.Name = "galleryVendor";
        galleryVendor.Popup.KeepPopupsWithOffsetPlacementWithinPlacementArea = false;
        galleryVendor.Popup.PlacementMode = Elegant.Ui.PopupPlacementMode.ControlLeftTopControlLeftBottom;
        galleryVendor.Popup.RedirectKeyboardInputToChild = false;
        galleryVendor.Popup.Size = new System.Drawing.Size(100, 100);
        galleryVendor.PopupMaximumItemsInRowCount = 1;
        galleryVendor.PopupMinimumItemsInRowCount = 1;
        galleryVendor.PopupResizeMode = Elegant.Ui.GalleryPopupResizeMode.Manual;
        galleryVendor.ScaleBounds = false;
        galleryVendor.ScaleItemsBounds = true;
        galleryVendor.Size = new System.Drawing.Size(139, 27);
        galleryVendor.TabIndex = 31;
        galleryVendor.Text = "Vendor";
        galleryVendor.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
        galleryVendor.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
        galleryVendor.UseMnemonic = false;
        // Both handlers check UpdatingSelection, so selections made by this class's own methods
        // are ignored and only user changes go through them.
        galleryVendor.SelectedItemChanged += new System.EventHandler<Elegant.Ui.GallerySelectedItemChangedEventArgs>(this.galleryManufacturer_SelectedItemChanged);
        galleryVendor.IsPopupOpenChanging += new System.EventHandler<Elegant.Ui.IsPopupOpenChangingEventArgs>(this.galleryManufacturer_IsPopupOpenChanging);

        // galleryInterface
        galleryInterface.AutoEllipsis = true;
        galleryInterface.AutoScrollMinSize = new System.Drawing.Size(0, 0);
        galleryInterface.DefaultPreferedSizeMode = true;
        galleryInterface.DisableInactiveTextStyle = false;
        galleryInterface.DrawHeaderFromSelected = true;
        galleryInterface.DrawItemInfoInHeader = true;
        galleryInterface.ExpandButtonVisible = false;
        galleryInterface.ExpandedLayout = false;
        galleryInterface.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
        galleryInterface.HeaderImage = null;
        galleryInterface.HeaderText = null;
        galleryInterface.Id = "ba839c64-dc05-45bf-af64-d69ec6956941";
        galleryInterface.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
        galleryInterface.InformativenessFixedLevel = "Elegant.Ui.GalleryInformativenessLevel:DropDownSmallImage";
        galleryInterface.InformativenessMaximumLevel = "Elegant.Ui.GalleryInformativenessLevel:DropDownSmallImage";
        galleryInterface.ItemCategoryFilterDropDownVisible = false;
        galleryInterface.ItemDrawMode = Elegant.Ui.GalleryItemDrawMode.ImageAndText;
        galleryInterface.ItemHeight = 24;
        galleryInterface.ItemWidth = 280;
        galleryInterface.Location = new System.Drawing.Point(269, 0);
        galleryInterface.MaxInRibbonTextLength = 300;
        galleryInterface.Name = "galleryInterface";
        galleryInterface.Popup.KeepPopupsWithOffsetPlacementWithinPlacementArea = false;
        galleryInterface.Popup.PlacementMode = Elegant.Ui.PopupPlacementMode.ControlLeftTopControlLeftBottom;
        galleryInterface.Popup.RedirectKeyboardInputToChild = false;
        galleryInterface.Popup.Size = new System.Drawing.Size(500, 100);
        galleryInterface.PopupMaximumItemsInRowCount = 1;
        galleryInterface.PopupMinimumItemsInRowCount = 1;
        galleryInterface.PopupResizeMode = Elegant.Ui.GalleryPopupResizeMode.Manual;
        galleryInterface.ScaleBounds = false;
        galleryInterface.ScaleItemsBounds = true;
        galleryInterface.SelectedIsNullImage = null;
        galleryInterface.SelectedIsNullText = null;
        galleryInterface.Text = "Interface";
        galleryInterface.Size = new System.Drawing.Size(137, 32);
        galleryInterface.SmallImages.Images.AddRange(new Elegant.Ui.ControlImage[] {
                  new Elegant.Ui.ControlImage("Normal",  global::Ralvidor.EEG9.Properties.Resources.Transparent_16)});
        galleryInterface.TabIndex = 31;
        galleryInterface.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
        galleryInterface.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
        galleryInterface.UseMnemonic = false;
        galleryInterface.SelectedItemChanged += new System.EventHandler<Elegant.Ui.GallerySelectedItemChangedEventArgs>(this.galleryInterface_SelectedItemChanged);
        galleryInterface.IsPopupOpenChanging += new System.EventHandler<Elegant.Ui.IsPopupOpenChangingEventArgs>(this.galleryInterface_IsPopupOpenChanging);

        // VendorProtocolSelector
        galleryVendor.Dock = DockStyle.Fill;
        galleryInterface.Dock = DockStyle.Fill;

        // Columns 0 and 2 already hold the labels, so the vendor and protocol galleries go into
        // columns 1 and 3, which share the remaining width 40/60 by percent.
        tableLayoutPanel.Controls.Add(galleryVendor, 1,0);
        tableLayoutPanel.Controls.Add(galleryInterface, 3, 0);
        Margin = new Padding(0, 7, 0, 0);
        tableLayoutPanel.ColumnStyles[1].SizeType = SizeType.Percent;
        tableLayoutPanel.ColumnStyles[1].Width = 40;

        tableLayoutPanel.ColumnStyles[3].SizeType = SizeType.Percent;
        tableLayoutPanel.ColumnStyles[3].Width = 60;

        ((System.ComponentModel.ISupportInitialize)(galleryVendor.Popup)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(galleryVendor)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(galleryInterface.Popup)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(galleryInterface)).EndInit();
      }
      finally
      {
        tableLayoutPanel.ResumeLayout();
        ResumeLayout(true);
      }
    }

    /// <summary>
    /// Stores the list and refills the vendor gallery only; the protocol gallery and both
    /// selections stay as they are until SetDeviceDetectBundle is called, which depends on both the
    /// stored list and the filled vendor gallery.
    /// </summary>
    public void Populate(List<DeviceDetectBundle> DevDetectList)
    {
      this.DevDetectList = DevDetectList;
      List<VendorID> vendorList = new List<VendorID>();
      if (DevDetectList != null)
      {
        foreach (var item in DevDetectList)
        {
          if (!vendorList.Contains(item.Vendor))
            vendorList.Add(item.Vendor);
        }
      }

      PopulateVendors(vendorList);
    }

    /// <summary>
    /// Fills the vendor gallery with one entry per vendor, using a display name from the switch;
    /// vendors without a case fall back to the enum name.
    /// </summary>
    private void PopulateVendors(List<VendorID> vendorList)
    {
      try
      {
        UpdatingSelection = true;

        VendorGallerySource.Populate(() =>
        {
          if (vendorList != null)
          {
            foreach (var item in vendorList)
            {
              string name = null;
              switch (item)
              {
                case VendorID.None: name = "Simulated"; break;
                case VendorID.Ralvidor: name = DeviceDetectorCommon.String_VendorRalvidor; break;
                case VendorID.Brainquiet: name = "RalvidorEU OU"; break;
                case VendorID.MCS: name = DeviceDetectorCommon.String_VendorMCS; break;
                case VendorID.Elratro: name = DeviceDetectorCommon.String_VendorElratro; break;
                case VendorID.Microsoft: name = "Microsoft"; break;
                default: name = item.ToString(); break;
              }
              VendorGallerySource.Add(new GalleryValue<VendorID>(item, name));
            }
          }
        });
      }
      finally
      {
        UpdatingSelection = false;
      }
    }

    /// <summary>
    /// Rebuilds the protocol gallery from the vendor's protocols in source order, taking each
    /// entry's description and image from DeviceDetectorCommon.
    /// </summary>
    private void PopulateInterfaces(VendorID vendor)
    {
      try
      {
        UpdatingSelection = true;

        InterfaceGallerySource.Populate(() =>
        {
          var protocolList = GetProtocolList(vendor);
          if (protocolList != null)
          {
            foreach (var item in protocolList)
            {
              var desc = DeviceDetectorCommon.GetProtocolDescription(item);
              var img = DeviceDetectorCommon.GetProtocolImage(item);
              InterfaceGallerySource.Add(new GalleryValue<ProtocolClassID>(item, desc, img));
            }
          }
        });
      }
      finally
      {
        UpdatingSelection = false;
      }
    }

    /// <summary>
    /// Returns true when the requested pair was not found and the default pair was used instead. A
    /// match needs both the vendor and the protocol to be equal.
    /// </summary>
    public bool SetDeviceDetectBundle(DeviceDetectBundle bundle)
    {
      bool defaultApplied = false;
      bool exists = false;
      if (DevDetectList != null)
      {
        foreach (var item in DevDetectList)
        {
          if ((item.Vendor == bundle.Vendor) && (item.ProtocolID == bundle.ProtocolID))
          {
            exists = true;
            break;
          }
        }
      }
      // If the default vendor is also missing from the vendor gallery, the lookup in
      // UpdateVendorSelection finds nothing and the vendor selection is set to null.
      if (!exists)
      {
        bundle = GetDefaultBundle();
        defaultApplied = true;
      }

      // The order matters: the vendor is selected first, then the protocol list is rebuilt for
      // that vendor, then the requested protocol is stored so that UpdateInterfaceSelection
      // validates it against the new list, and finally the validated result replaces it.
      UpdateVendorSelection(bundle.Vendor);

      PopulateInterfaces(bundle.Vendor);
      UserSelectedProtocol = bundle.ProtocolID;

      UserSelectedProtocol = UpdateInterfaceSelection(bundle.Vendor);
      return defaultApplied;
    }

    /// <summary>
    /// Selects the gallery entry whose value equals the vendor, or null if there is none, and
    /// enables the gallery only when there is more than one vendor to choose from.
    /// </summary>
    private void UpdateVendorSelection(VendorID vendor)
    {
      try
      {
        UpdatingSelection = true;

        var selectedItem = VendorGallerySource.FirstOrDefault(x => x.Value == vendor);
        galleryVendor.SelectedItem = selectedItem;

        galleryVendor.Enabled = VendorGallerySource.Count > 1;
      }
      finally
      {
        UpdatingSelection = false;
      }
    }

    /// <summary>
    /// Validates UserSelectedProtocol against the vendor's protocols, selects the matching entry,
    /// and enables the gallery only when it holds more than one protocol. It returns the protocol
    /// actually chosen; callers decide whether to store it.
    /// </summary>
    private ProtocolClassID UpdateInterfaceSelection(VendorID vendor)
    {
      ProtocolClassID protocol = 0;
      try
      {
        UpdatingSelection = true;

        protocol = GetValidatedProtocol(vendor, UserSelectedProtocol);
        var selectedItem = InterfaceGallerySource.FirstOrDefault(x => x.Value == protocol);
        galleryInterface.SelectedItem = selectedItem;

        galleryInterface.Enabled = InterfaceGallerySource.Count > 1;
      }
      finally
      {
        UpdatingSelection = false;
      }
      return protocol;
    }

    /// <summary>
    /// Reads both selections, using None and 0 when nothing is selected, and revalidates the
    /// protocol against the vendor. The result is null only when the vendor has no protocols in the
    /// source list. With no vendor selected, vendor None is checked, and it can still yield a pair
    /// if None appears in the list.
    /// </summary>
    private DeviceDetectBundle? GetSelectedItem()
    {
      VendorID vendor = VendorID.None;
      ProtocolClassID protocol = 0;
      if (galleryVendor.SelectedItem != null)
      {
        vendor = ((GalleryValue<VendorID>)galleryVendor.SelectedItem).Value;
      }
      if (galleryInterface.SelectedItem != null)
      {
        protocol = ((GalleryValue<ProtocolClassID>)galleryInterface.SelectedItem).Value;
      }
      protocol = GetValidatedProtocol(vendor, protocol);

      if (protocol != ProtocolClassID.None)
      {
        var bundle = new DeviceDetectBundle(vendor, protocol);
        return bundle;
      }
      return null;
    }

    /// <summary>
    /// When no valid pair is selected, returns a bundle built from VendorID.None through the
    /// single-argument constructor.
    /// </summary>
    public DeviceDetectBundle GetDeviceDetectBundle()
    {
      var bundle = GetSelectedItem();
      if (bundle != null)
        return (DeviceDetectBundle)bundle;
      else
        return new DeviceDetectBundle(VendorID.None);
    }

    public event EventHandler SelectedItemChanged;

    /// <summary>
    /// A vendor change rebuilds the protocol list and reselects a protocol without overwriting
    /// UserSelectedProtocol. For example, if the user picks p3 under vendor A and switches to B,
    /// which lacks p3, B's first protocol is shown; switching back to A selects p3 again.
    /// </summary>
    private void galleryManufacturer_SelectedItemChanged(object sender, GallerySelectedItemChangedEventArgs e)
    {
      if (UpdatingSelection)
        return;
      VendorID vendor = VendorID.None;
      if (galleryVendor.SelectedItem != null)
        vendor = ((GalleryValue<VendorID>)galleryVendor.SelectedItem).Value;
      PopulateInterfaces(vendor);
      UpdateInterfaceSelection(vendor);
      if (SelectedItemChanged != null)
        SelectedItemChanged(this, new EventArgs());
    }

    private void galleryInterface_SelectedItemChanged(object sender, GallerySelectedItemChangedEventArgs e)
    {
      if (UpdatingSelection)
        return;
      // Only a user choice reaches this point, so it becomes the protocol to keep across later
      // vendor switches.
      var protocol = ((GalleryValue<ProtocolClassID>)galleryInterface.SelectedItem).Value;
      UserSelectedProtocol = protocol;
      if (SelectedItemChanged != null)
        SelectedItemChanged(this, new EventArgs());
    }

    private void galleryManufacturer_IsPopupOpenChanging(object sender, IsPopupOpenChangingEventArgs e)
    {
      // The popup is not yet visible, so it is opening; item and popup widths are matched to the
      // control's current width, which may have changed since the last layout.
      if (!galleryVendor.Popup.Visible)
      {
        // About to open
        galleryVendor.ItemWidth = galleryVendor.Width;
        galleryVendor.Popup.Width = galleryVendor.Width;
      }
    }

    private void galleryInterface_IsPopupOpenChanging(object sender, IsPopupOpenChangingEventArgs e)
    {
      if (!galleryInterface.Popup.Visible)
      {
        // About to open
        galleryInterface.ItemWidth = galleryInterface.Width;
        galleryInterface.Popup.Width = galleryInterface.Width;
      }
    }

    /// <summary>
    /// Releases only the designer container; the gallery sources are handled by Destroy, not here.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
        components.Dispose();
      base.Dispose(disposing);
    }

    /// <summary>
    /// Builds the two labels and a one-row, four-column table in which columns 0 and 2 auto-size to
    /// the labels; the galleries are added to the other columns later by InitializeGalleries.
    /// </summary>
    private void InitializeComponent()
    {
      this.labelVendor = new Elegant.Ui.Label();
      this.tableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
      this.labelProtocol = new Elegant.Ui.Label();
      this.tableLayoutPanel.SuspendLayout();
      this.SuspendLayout();

      // labelVendor
      this.labelVendor.AutoSize = false;
      this.labelVendor.BackColor = System.Drawing.Color.FromArgb(192, 192, 0);
      this.labelVendor.Cursor = System.Windows.Forms.Cursors.Default;
      this.labelVendor.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
      this.labelVendor.Location = new System.Drawing.Point(0, 4);
      this.labelVendor.Margin = new System.Windows.Forms.Padding(0, 4, 0, 0);
      this.labelVendor.Name = "labelVendor";
      this.labelVendor.Size = new System.Drawing.Size(76, 20);
      this.labelVendor.TabIndex = 0;
      this.labelVendor.Text = "_Vendor:";

      // tableLayoutPanel
      this.tableLayoutPanel.BackColor = System.Drawing.Color.Transparent;
      this.tableLayoutPanel.ColumnCount = 4;
      this.tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
      this.tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 40F));
      this.tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
      this.tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 60F));
      this.tableLayoutPanel.Controls.Add(this.labelVendor, 0, 0);
      this.tableLayoutPanel.Controls.Add(this.labelProtocol, 2, 0);
      this.tableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
      this.tableLayoutPanel.Location = new System.Drawing.Point(0, 0);
      this.tableLayoutPanel.Margin = new System.Windows.Forms.Padding(0);
      this.tableLayoutPanel.Name = "tableLayoutPanel";
      this.tableLayoutPanel.RowCount = 1;
      this.tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
      this.tableLayoutPanel.Size = new System.Drawing.Size(572, 24);
      this.tableLayoutPanel.TabIndex = 1;

      // labelProtocol
      this.labelProtocol.AutoSize = false;
      this.labelProtocol.BackColor = System.Drawing.Color.FromArgb(192, 192, 0);
      this.labelProtocol.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
      this.labelProtocol.Location = new System.Drawing.Point(249, 4);
      this.labelProtocol.Margin = new System.Windows.Forms.Padding(4, 4, 0, 0);
      this.labelProtocol.Name = "labelProtocol";
      this.labelProtocol.Size = new System.Drawing.Size(69, 15);
      this.labelProtocol.TabIndex = 1;
      this.labelProtocol.Text = "_Protocol:";

      // VendorProtocolSelector
      this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.BackColor = System.Drawing.Color.Transparent;
      this.Controls.Add(this.tableLayoutPanel);
      this.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
      this.Name = "VendorProtocolSelector";
      this.Size = new System.Drawing.Size(572, 24);
      this.tableLayoutPanel.ResumeLayout(false);
      this.ResumeLayout(false);
    }
  }

  /// <summary>
  /// Control that draws only a vertical separator line at its right edge.
  /// </summary>
  public class Divider : UserControl
  {
    bool DebugMode = false;
    /// <summary>
    /// DebugMode switches the line colour from light gray to blue.
    /// </summary>
    public Divider(bool DebugMode)
    {
      this.DebugMode = DebugMode;
    }

    protected override void OnPaint(PaintEventArgs e)
    {
      Color clr = Color.LightGray;
      if (DebugMode)
        clr = Color.Blue;
      using (Pen pen = new Pen(clr))
      {
        // Pixel columns run from 0 to Width - 1, so a control 10 pixels wide draws the line at x =
        // 9, from top to bottom.
        e.Graphics.DrawLine(pen, Width - 1, 0, Width - 1, Height - 1);
      }
    }

    /// <summary>
    /// Leaves the background unpainted, so only the line drawn in OnPaint appears over whatever
    /// lies beneath the control.
    /// </summary>
    protected override void OnPaintBackground(PaintEventArgs pevent)
    {
    }
  }
}
