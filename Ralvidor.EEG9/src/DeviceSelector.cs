/*
 * Presents a list of device links as a gallery of owner-drawn rows, each with a thumbnail, a name
 * and up to two check boxes. It reports selection, check changes and context-menu commands to its
 * host through events and host-supplied delegates. GetUpdatedDevList merges a fresh detection
 * result into the kept list, and PopulateGallery stores the device, category and bundle lists in
 * the Current* fields and rebuilds DeviceSelectorSource from them. Drawing, hit testing and
 * clicking all share the row layout that GetDeviceItemArea computes from each item's BoundsWidth,
 * and that width is recorded while the row is drawn.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using Ralvidor.CommonData;
using Ralvidor.CommonData.GallerySupport;
using Ralvidor.EEG9.Properties;
using Ralvidor.Essentials;
using Ralvidor.Hardware;
using Ralvidor.Win32API;

namespace Ralvidor.EEG9 {
	public partial class DeviceSelector : UserControl {
		private bool DebugMessages = false;
		/// <summary>
		/// Host callback that classifies a link. Its result sets the row color and thumbnail tint,
		/// and when ShowCompatibleHardwareEnabled is set it also decides whether the link is listed
		/// at all.
		/// </summary>
		public delegate CompabilityRole GetCompabilityRoleFunction(IDeviceDescriptionLink devicelink);
		/// <summary>
		/// Host callback called when a check box is clicked, or when a name is clicked while check
		/// boxes are hidden. Dependent is true only for the secondary check box, and the returned
		/// change is passed on in SelectedItemChanged.
		/// </summary>
		public delegate CheckedStateChange SwitchCheckedStateFunction(IDeviceDescriptionLink devicelink, DeviceSelectorCheckAction action, bool Dependent);
		public GetCompabilityRoleFunction GetCompabilityRole = null;
		public SwitchCheckedStateFunction SwitchCheckedState = null;
		/// <summary>
		/// Host callback giving a link's category ID. PopulateGalleryCore uses its result as each
		/// row's gallery category; GetUpdatedDevList leaves the category null when no callback is
		/// set.
		/// </summary>
		public delegate string GetDeviceCategoryFunction(IDeviceDescriptionLink devicelink, bool PrimaryMode);
		public GetDeviceCategoryFunction GetCategoryID;
		/// <summary>
		/// Action passed to SwitchCheckedState on check box clicks; with None, check box clicks
		/// change nothing and only select the row.
		/// </summary>
		public DeviceSelectorCheckAction DefaultCheckAction = DeviceSelectorCheckAction.CheckExclusive;

		/// <summary>
		/// When false, UpdateCheckBoxFlags leaves the flags untouched, and a click on a row name
		/// toggles that row's checked state.
		/// </summary>
		public bool CheckBoxesVisible = true;
		/// <summary>
		/// When true, only links whose role is Master, Slave or Connectable are added to the
		/// gallery; when false, every link is added.
		/// </summary>
		public bool ShowCompatibleHardwareEnabled = false;
		/// <summary>
		/// Right click opens menuDevice only when this is set; the two flags below set the Enabled
		/// state of its buttons each time it opens.
		/// </summary>
		public bool ContextMenuEnabled = false;
		public bool ContextMenuIdentifyEnabled = false;
		public bool ContextMenuRemoveEnabled = false;

		/// <summary>
		/// Row layout sizes in scaled pixels, read by GetDeviceItemArea: the thumbnail cell sits at
		/// the left, and the check box cells sit against the right edge, inset by areaMarginRight.
		/// </summary>
		private int imageAreaWidth = SizingAndSpacing.ScaledPixels(40);
		private int imageAreaHeight = SizingAndSpacing.ScaledPixels(40);

		private int checkerAreaWidth = SizingAndSpacing.ScaledPixels(24);
		private int areaMarginRight = SizingAndSpacing.ScaledPixels(8);

		/// <summary>
		/// Binding source of the gallery; each entry wraps one link with its display text,
		/// thumbnail, role and check box flags.
		/// </summary>
		private BindingList<DeviceLinkGalleryValue> DeviceSelectorSource =
			new BindingList<DeviceLinkGalleryValue>() { AllowEdit = true, AllowNew = true, AllowRemove = true };

		/// <summary>
		/// True while the source is being refilled; SelectItem reports Loaded as false during that
		/// time.
		/// </summary>
		private bool PopulatingDevices = false;
		/// <summary>
		/// Lists from the last PopulateGalleryCore call. The parameterless PopulateGallery reuses
		/// them, and drawing, lookups and GetCheckedDevices read them.
		/// </summary>
		private List<string> CurrentCategoryList = null;
		private List<IDeviceDescriptionLink> CurrentDevList = null;
		private List<DeviceDetectBundle> CurrentBundleList = null;

		/// <summary>
		/// Regions of one row. Hit testing returns None whenever no visible check box is hit.
		/// </summary>
		private enum DeviceItemAreaType {
			None,
			Thumbnail,
			Name,
			LeadCheckBox,
			DependentCheckBox
		}

		/// <summary>
		/// Raised by every SelectItem call with the Loaded state, whether the selection was forced,
		/// and the check change.
		/// </summary>
		public event DeviceSelectedEventHandler SelectedItemChanged;
		/// <summary>
		/// Raised by the context-menu buttons with Identify or Remove; ContextItem holds the row
		/// the menu was opened for.
		/// </summary>
		public event DeviceSelectorCommandHandler ExecuteCommand;


		/// <summary>
		/// Makes the control paint itself opaquely, then binds the gallery to DeviceSelectorSource,
		/// taking each row's category from Category and its tooltip from UserValue.
		/// </summary>
		public DeviceSelector() {
			InitializeComponent();
			SetStyle(ControlStyles.ResizeRedraw, false);
			SetStyle(ControlStyles.Opaque, true);
			SetStyle(ControlStyles.UserPaint, true);
			SetStyle(ControlStyles.AllPaintingInWmPaint, true);
			SetStyle(ControlStyles.OptimizedDoubleBuffer, false);
			SetStyle(ControlStyles.SupportsTransparentBackColor, true);

			galleryDevices.SetStyle(ControlStyles.StandardDoubleClick, true);
			galleryDevices.ItemCategoryNamePropertyName = "Category";
			galleryDevices.DataSource = DeviceSelectorSource;
			galleryDevices.ItemTooltipTextPropertyName = "UserValue";
			ActiveDeviceLink = null;
		}

		/// <summary>
		/// Disposes the objects wrapped by the source; Destroy goes through here.
		/// </summary>
		public void CleanUp() {
			DeviceSelectorSource.CleanUp(disposeObject: true);
		}

		/// <summary>
		/// Maps the names of expanded gallery categories to flags and stores them in the
		/// configuration. The set already starts with Flash, Audio, Pulse and Sensor, so of the
		/// mapped names only an expanded _POLY_ changes the stored value. Nothing is stored when
		/// the gallery has no categories.
		/// </summary>
		public void SaveCatetories() {
			DeviceSelectorCategories categories = DeviceSelectorCategories.ExpandFlash | DeviceSelectorCategories.ExpandAudio | DeviceSelectorCategories.ExpandPulse | DeviceSelectorCategories.ExpandSensor;
			if (galleryDevices.ItemCategories != null) {
				foreach (Elegant.Ui.GalleryItemCategory category in galleryDevices.ItemCategories) {
					if (category.Expanded) {
						switch (category.Name) {
							case "_FLASH_":
								categories |= DeviceSelectorCategories.ExpandFlash;
								break;
							case "_AUDIO_":
								categories |= DeviceSelectorCategories.ExpandAudio;
								break;
							case "_PULSE_":
								categories |= DeviceSelectorCategories.ExpandPulse;
								break;
							case "_POLY_":
								categories |= DeviceSelectorCategories.ExpandEEG;
								break;
							case "_SENSOR_":
								categories |= DeviceSelectorCategories.ExpandSensor;
								break;
							default:
								break;
						}
					}
				}
				Config.Data.TunePar.DevSelectorCatExpanded = categories;
			}
		}

		public void Destroy() {
			CleanUp();
		}

		/// <summary>
		/// Reapplies the 40-pixel row height through SizingAndSpacing scaling.
		/// </summary>
		public void ResizeControls() {
			galleryDevices.ItemHeight = SizingAndSpacing.ScaledPixels(40);
		}

		public void SetCategories(List<CategoryDescription> AllCategoriesList) {
			GalleryExtentions.FillUpdateCategory(galleryDevices, AllCategoriesList);
		}



		/// <summary>
		/// Empties the kept list in place, or creates it, so later lookups see an empty list rather
		/// than null; a list already handed out by GetDevices is emptied too.
		/// </summary>
		public void ClearDeviceList() {
			if (CurrentDevList == null) {
				CurrentDevList = new List<IDeviceDescriptionLink>();
			} else {
				CurrentDevList.Clear();
			}
		}


		/// <summary>
		/// Returns the first entry of the given list that IsEquivalent to d, or null when the list
		/// is null or nothing matches.
		/// </summary>
		public IDeviceDescriptionLink GetExisting(List<IDeviceDescriptionLink> _DevList, IDeviceDescriptionLink d) {
			if (_DevList == null) {
				return null;
			}
			foreach (IDeviceDescriptionLink t in _DevList) {
				if (t.IsEquivalent(d)) {
					return t;
				}
			}
			return null;
		}

		/// <summary>
		/// Same lookup as above, run on CurrentDevList.
		/// </summary>
		public IDeviceDescriptionLink GetExisting(IDeviceDescriptionLink d) {
			if (CurrentDevList == null) {
				return null;
			}
			foreach (IDeviceDescriptionLink t in CurrentDevList) {
				if (t.IsEquivalent(d)) {
					return t;
				} 
			}
			return null;
		}

		/// <summary>
		/// Builds a new list from CurrentDevList and a fresh detection result. Kept links first
		/// lose Detected and have Monitored set or cleared by their bundle index. After that, only
		/// checked links (when KeepChecked is set) and links at a bundle index above zero stay.
		/// Each new link is cloned, and if its primary category is in KeepCatIDList it either
		/// replaces an equivalent kept link, is dropped when that kept link is in Sync state, or is
		/// rebuilt from a matching CurrentDevList entry. The links in CurrentDevList are modified
		/// in place.
		/// </summary>
		public List<IDeviceDescriptionLink> GetUpdatedDevList(List<IDeviceDescriptionLink> newdevlist, List<string> KeepCatIDList, bool KeepChecked, List<DeviceDetectBundle> _BundleList) {
			var devlist = new List<IDeviceDescriptionLink>();

			if (CurrentDevList != null) {
				foreach (var d in CurrentDevList) {
					// Cleared on every kept link; it is set again only when an equivalent link
					// turns up in newdevlist.
					d.Flags = d.Flags & ~DeviceDescriptionLinkFlags.Detected; // Not Detected

					// Index of the first bundle with the same category: 0 is the lead bundle,
					// above 0 a dependent one, and -1 means no match or no bundles. With -1,
					// Monitored is left as it was.
					int index = GetCurrentDeviceBundlelistIndex_(_BundleList, d.GetDeviceDetectBundle());
					if (index != -1) {
						if (index > 0) { // Dependent
							d.Flags |= DeviceDescriptionLinkFlags.Monitored; // Compatible
						} else {
							d.Flags = d.Flags & ~DeviceDescriptionLinkFlags.Monitored; // Incompatible
						}
					}
					devlist.Add(d);
				}
			}

			// With KeepChecked false, for example, a kept link at bundle index 0 or -1 is dropped
			// here, while one at index 2 stays.
			devlist.RemoveAll(x => {
				if (KeepChecked && (x.Flags & DeviceDescriptionLinkFlags.Checked) > 0) {
					return false;
				}
				int index = GetCurrentDeviceBundlelistIndex_(_BundleList, x.GetDeviceDetectBundle());
				if (index > 0) { // Dependent
					return false;
				}
				return true;
			});

			if (newdevlist != null && newdevlist.Count > 0) {

				foreach (var d in newdevlist) {
					// Flags and state below are set on the clone rather than on d; a clone that is
					// null or is not a link is skipped.
					IDeviceDescriptionLink clonedlink = d.CloneObject() as IDeviceDescriptionLink;
					if (clonedlink == null) continue;

					// The index comes from the original link's bundle and decides between
					// Monitored and Detected further down.
					int index = GetCurrentDeviceBundlelistIndex_(_BundleList, d.GetDeviceDetectBundle());
					string catID = null;
					if (GetCategoryID != null) {
						catID = GetCategoryID(clonedlink, true);
					}

					// A null catID, as when GetCategoryID is not set, matches only if
					// KeepCatIDList contains null; KeepCatIDList itself must not be null.
					if (KeepCatIDList.Contains(catID)) {
						IDeviceDescriptionLink takenLink = GetExisting(devlist, clonedlink);

						bool add = true;
						// The kept link is marked Detected and takes the new signal strength. The
						// clone then replaces it and inherits its flags, unless the kept link is
						// in Sync state; in that case the kept link stays and the clone is not
						// added.
						if (takenLink != null) {
							takenLink.Flags |= DeviceDescriptionLinkFlags.Detected;
							DeviceState state = takenLink.GetState();
							takenLink.SignalStrength = clonedlink.SignalStrength;
							if (state != DeviceState.Sync) {
								clonedlink.Flags = takenLink.Flags;
								devlist.Remove(takenLink);
							} else { // Если занят - не удаляем
								add = false;
							}
						} else {
							// Not in devlist, because it was filtered out above or already
							// replaced, but still present in CurrentDevList: a clone of that
							// earlier link comes back with its flags, and only the newly read
							// signal strength is kept.
							if (CurrentDevList != null) {
								IDeviceDescriptionLink dd = GetExisting(CurrentDevList, clonedlink);
								if (dd != null) {
									DeviceState state = clonedlink.GetState();
									string ss = clonedlink.SignalStrength;
									clonedlink = dd.CloneObject() as IDeviceDescriptionLink;
									clonedlink.Flags = dd.Flags;
									clonedlink.SignalStrength = ss;
									
									// если обнаружено устройство повторно
									if (clonedlink.GetState() == DeviceState.Active && state == DeviceState.Detected) {
										clonedlink.SetState(DeviceState.Detected);
									}
								}
							}
						}

						if (add) {
							// Index 0 adds Detected and an index above 0 adds Monitored; flags
							// inherited from a replaced link are kept in both cases.
							if (index != -1) {
								if (index > 0) { // Dependent
									clonedlink.Flags |= DeviceDescriptionLinkFlags.Monitored; // Compatible
								} else {
									clonedlink.Flags |= DeviceDescriptionLinkFlags.Detected; // Compatible
								}
							}
							devlist.Add(clonedlink);
						}
					}
				}
			}
			return devlist;
		}


		/// <summary>
		/// Rebuilds the gallery from the given lists and, when asked, reselects ActiveDeviceLink
		/// (or the first row) while reporting WasChecked.
		/// </summary>
		public void PopulateGallery(List<IDeviceDescriptionLink> devlist, List<string> CatIDList, List<DeviceDetectBundle> BundleList, bool UpdateActiveDeviceEnabled) {
			PopulateGalleryCore(devlist, CatIDList, BundleList);
			if (UpdateActiveDeviceEnabled) {
				SelectActiveDevice(CheckedStateChange.WasChecked);
			}
		}

		/// <summary>
		/// Rebuilds from the lists stored by the last PopulateGalleryCore call and always
		/// reselects.
		/// </summary>
		public void PopulateGallery() {
			PopulateGalleryCore(CurrentDevList, CurrentCategoryList, CurrentBundleList);
			SelectActiveDevice(CheckedStateChange.WasChecked);
		}

		/// <summary>
		/// Stores the three lists first, because drawing and lookups read them, then refills the
		/// source inside Populate. Rows follow the order of CurrentDevList. Check box flags are
		/// recomputed only after every row exists, because UpdateCheckBoxFlags searches the rows
		/// for the checked lead. The finally block resets PopulatingDevices even if a callback
		/// throws.
		/// </summary>
		private void PopulateGalleryCore(List<IDeviceDescriptionLink> _CurrentDevList, List<string> _CurrentCategoryList, List<DeviceDetectBundle> _CurrentBundleList) {

			CurrentDevList = _CurrentDevList;
			CurrentCategoryList = _CurrentCategoryList;
			CurrentBundleList = _CurrentBundleList;

			try {
				PopulatingDevices = true;

				DeviceSelectorSource.Populate(() => {

					string catName = null;
					if (CurrentDevList != null) {
						foreach (var dlink in CurrentDevList) {
							catName = GetCategoryID(dlink, true);
							// Master is the default when no role callback is set, so every link
							// passes the filter in that case.
							CompabilityRole role = CompabilityRole.Master;
							if (GetCompabilityRole != null) {
								role = GetCompabilityRole(dlink);
							}
							if (!ShowCompatibleHardwareEnabled || (
								role == CompabilityRole.Master ||
								role == CompabilityRole.Slave ||
								role == CompabilityRole.Connectable)) {
								var galleryValue = GetDeviceLinkItem(
									dlink,
									role,
									catName
								);
								DeviceSelectorSource.Add(galleryValue);
							}
						}
						UpdateCheckBoxFlags();
					}
				}, true);
				// The column width is recomputed after the rows change.
				GalleryExt.SetGalleryItemWidth(galleryDevices);
			}
			finally {
				PopulatingDevices = false;
			}
		}

		/// <summary>
		/// Falls back to the application icon when the link has no bitmap thumbnail; a bitmap that
		/// is found has its resolution set to 96 dpi.
		/// </summary>
		private Image GetThumbnail(IDeviceDescriptionLink dlink) {
			if (dlink == null) return null;
			Bitmap bmp = dlink.GetThumbnail() as Bitmap;
			if (bmp != null) bmp.SetResolution(96, 96);
			if (bmp == null) bmp = Resources.AppIcon_32;
			return bmp;
		}

		/// <summary>
		/// The title comes from GetTitle with the test-mode flag and is then decoded; the row is
		/// marked Enabled only if this control is enabled when the row is created.
		/// </summary>
		private DeviceLinkGalleryValue GetDeviceLinkItem(IDeviceDescriptionLink dlink, CompabilityRole role, string categoryName) {
			bool TestMode = Program.TestModeEnabled;

			var st = dlink.GetTitle(TestMode).DecodeLocalizedString();
			var image = GetThumbnail(dlink);
			GalleryValueFlags flags = GalleryValueFlags.None;
			if (Enabled) {
				flags = GalleryValueFlags.Enabled;
			}
			var item = new DeviceLinkGalleryValue(
				dlink,
				st,
				image,
				categoryName,
				flags: flags);
			item.Role = role;
			return item;
		}

		/// <summary>
		/// Refreshes the title and thumbnail of every row that wraps this exact link instance; the
		/// comparison is by reference, not IsEquivalent.
		/// </summary>
		public void UpdateGalleryValue(IDeviceDescriptionLink dlink) {
			foreach (DeviceLinkGalleryValue value in DeviceSelectorSource) {
				if (value.Value == dlink) {
					bool TestMode = Program.TestModeEnabled;
					value.UserValue = dlink.GetTitle(TestMode).DecodeLocalizedString();
					value.Thumbnail = GetThumbnail(dlink);
				}
			}
		}


		/// <summary>
		/// The last link passed to SelectItem; it can be null, or a link that no longer has a row.
		/// </summary>
		public IDeviceDescriptionLink ActiveDeviceLink { get; private set; }

		/// <summary>
		/// Finds the row equivalent to ActiveDeviceLink (with the additional check), falling back
		/// to the first row, or to null when the source is empty. It then selects that row in the
		/// gallery and raises SelectedItemChanged as forced, which also replaces ActiveDeviceLink
		/// with the row's own link.
		/// </summary>
		private void SelectActiveDevice(CheckedStateChange StateChange) {
			DeviceLinkGalleryValue neededitem = null;

			if (ActiveDeviceLink != null) {
				foreach (DeviceLinkGalleryValue element in DeviceSelectorSource) {
					IDeviceDescriptionLink dlink = element.Value;
					if (dlink != null) {
						if (dlink.IsEquivalent(ActiveDeviceLink, AdditionalCheck: true)) {
							neededitem = element;
							break;
						}
					}
				}
			}

			if ((neededitem == null) && (DeviceSelectorSource.Count > 0)) {
				neededitem = DeviceSelectorSource[0];
			}

			galleryDevices.SelectedItem = neededitem;

			if (neededitem != null) {
				SelectItem(neededitem.Value, StateChange, Forced: true);
			} else {
				SelectItem(null, StateChange, Forced: true);
			}
		}

		/// <summary>
		/// When no row is equivalent to dLink, the first row becomes active instead, and
		/// ActiveDeviceLink ends up as that row's link.
		/// </summary>
		public void SelectItem(IDeviceDescriptionLink dLink) { // no checked state change, call only from other classes
			ActiveDeviceLink = dLink;
			SelectActiveDevice(CheckedStateChange.Unchanged);
		}

		/// <summary>
		/// Only records the link and raises the event; it does not move the gallery selection.
		/// Forced is reported as UserSelected, and Loaded is false while the source is being
		/// populated.
		/// </summary>
		public void SelectItem(IDeviceDescriptionLink dLink, CheckedStateChange StateChange, bool Forced) {
			ActiveDeviceLink = dLink;

			bool Loaded = !PopulatingDevices;
			bool UserSelected = Forced;
			if (SelectedItemChanged != null) {
				SelectedItemChanged(this, new DeviceSelectedEventArgs(Loaded, UserSelected, StateChange));
			}
		}



		/// <summary>
		/// Returns the checked links of CurrentDevList in list order. It returns null, never an
		/// empty list, when nothing is checked or there is no list.
		/// </summary>
		public List<IDeviceDescriptionLink> GetCheckedDevices() {
			if (CurrentDevList == null) return null;
			List<IDeviceDescriptionLink> devlist = null;
			foreach (IDeviceDescriptionLink dlink in CurrentDevList) {
				if ((dlink).Flags.HasFlag(DeviceDescriptionLinkFlags.Checked)) {
					if (devlist == null) {
						devlist = new List<IDeviceDescriptionLink>();
					}
					devlist.Add(dlink);
				}
			}
			return devlist;
		}

		/// <summary>
		/// Returns the kept list itself, not a copy, so ClearDeviceList and the flag changes made
		/// by GetUpdatedDevList show through it.
		/// </summary>
		public List<IDeviceDescriptionLink> GetDevices() {
			return CurrentDevList;
		}

		private int GetCurrentDeviceBundlelistIndex_(DeviceDetectBundle bundle) {
			return GetCurrentDeviceBundlelistIndex_(CurrentBundleList, bundle);
		}

		/// <summary>
		/// Matches by primary category ID over the whole list first, then by secondary ID, and the
		/// first match wins. For example, with bundles [A, B] where B shares the primary ID, the
		/// result is 1 even if A shares the secondary ID. A null or empty list gives -1.
		/// </summary>
		private int GetCurrentDeviceBundlelistIndex_(List<DeviceDetectBundle> _BundleList, DeviceDetectBundle bundle) {
			if (_BundleList == null || _BundleList.Count == 0) {
				return -1;
			}

			string catID = bundle.GetCategoryID(true);
			for (int i = 0; i < _BundleList.Count; ++i) {
				string tocatID = _BundleList[i].GetCategoryID(true);
				if (catID == tocatID) {
					return i;
				}
			}
			catID = bundle.GetCategoryID(false);
			for (int i = 0; i < _BundleList.Count; ++i) {
				string tocatID = _BundleList[i].GetCategoryID(false);
				if (catID == tocatID) {
					return i;
				}
			}
			return -1;
		}

		/// <summary>
		/// Paints one row: a thumbnail cell with protocol and state badges composed on an offscreen
		/// bitmap, optional check boxes at the right, then the name. It also stores the row width
		/// in BoundsWidth, which GetDeviceItemArea needs, so click hit testing uses the width from
		/// the last paint.
		/// </summary>
		private void galleryDevices_DrawItem(object sender, Elegant.Ui.GalleryDrawItemEventArgs e) {
			Graphics g = e.Graphics;

			if (e.Item == null) return;

			DeviceLinkGalleryValue item = e.Item as DeviceLinkGalleryValue;
			if (item == null) return;

			item.BoundsWidth = e.Bounds.Width;

			IDeviceDescriptionLink dlink = item.Value;

			Color col = e.TextColor;

			CompabilityRole role = item.Role;

			// A disabled control draws every row as Disabled, with gray text and a grayscale
			// thumbnail.
			if (!Enabled) {
				role = CompabilityRole.Disabled;
			}

			bool special = false;
			// Master, Undetermined and Unknown draw in red and Disabled in gray. Other roles keep
			// the theme color, or dark red when the device is not in Sync state.
			if (role == CompabilityRole.Master) {
				col = Color.Red;
				special = true;
			} else if (role == CompabilityRole.Undetermined || role == CompabilityRole.Unknown) {
				col = Color.Red;
				special = true;
			} else if (role == CompabilityRole.Disabled) {
				col = Color.Gray;
				special = true;
			}

			if (!special) {
				if (dlink.GetState() != DeviceState.Sync) {
					col = Color.FromArgb(0x88, 0, 0);
				}
			}

			if (dlink != null) {
				DeviceDetectBundle bundle = dlink.GetDeviceDetectBundle();

				// When the first current category is the POLY, Impedance or FLASH one, a row whose
				// bundle matches no current bundle through IsNativeBundle is drawn light gray,
				// overriding the colors chosen above.
				if (CurrentBundleList != null && CurrentCategoryList != null && CurrentCategoryList.Count > 0) {
					if (CurrentCategoryList[0] == DeviceDetector.GetCategoryID(HardwareClassID.POLY) ||
								CurrentCategoryList[0] == DeviceDetector.GetCategoryID(HardwareClassID.Impedance) ||
								CurrentCategoryList[0] == DeviceDetector.GetCategoryID(HardwareClassID.FLASH)) {
						bool nativedriver = false;
						foreach (DeviceDetectBundle b in CurrentBundleList) {
							if (IsNativeBundle(b, bundle)) {
								nativedriver = true;
							}
						}
						if (!nativedriver) {
							col = Color.FromArgb(180, 180, 180);
						}
					}
				}

				// The thumbnail cell is composed on a bitmap 40 scaled pixels square, then copied
				// unscaled to the cell; the badges are placed relative to the cell size.
				Bitmap temp = new Bitmap(
					SizingAndSpacing.ScaledPixels(40),
					SizingAndSpacing.ScaledPixels(40));
				Rectangle drawarea = GetDeviceItemArea(DeviceItemAreaType.Thumbnail, item);

				Image cached = null;

				using (Graphics gc = Graphics.FromImage(temp)) {
					cached = item.Thumbnail;
					if (cached == null) {
						cached = Resources.ArtifactAutoMark_32;
					}
					// Thumbnail side length in scaled pixels, taken from the image width, and
					// centered vertically in the row height. For example, a row of 40 and an image
					// of 32 at scale 1 give a top of 4.
					int sizethumb = SizingAndSpacing.ScaledPixels(cached.Width);
					if (cached != null) {
						ImageAttributes ia = null;
						// Master is tinted through a red color matrix; Undetermined, Disabled and
						// Unknown are drawn in grayscale; all other roles are drawn untinted.
						if (role == CompabilityRole.Master) {
							ColorMatrix cm = GraphicUtility.CreateColorMatrix(128, 0, 0);
							ia = new ImageAttributes();
							ia.SetColorMatrix(cm);
						} else if (role == CompabilityRole.Undetermined ||
							role == CompabilityRole.Disabled ||
							role == CompabilityRole.Unknown) {
							ColorMatrix cm = GraphicUtility.CreateGrayscaleMaxtrix();
							ia = new ImageAttributes();
							ia.SetColorMatrix(cm);
						}

						if (ia != null) {
							int left = SizingAndSpacing.ScaledPixels(4);
							int top = CommonProc.CeilUp((e.Bounds.Height - sizethumb) / 2.0);
							gc.DrawImage(cached, new Rectangle(left, top, sizethumb, sizethumb), 0, 0, cached.Width, cached.Height, GraphicsUnit.Pixel, ia);
							ia.Dispose();
						} else {
							gc.DrawImage(cached,
								new Rectangle(
									e.Bounds.Left + SizingAndSpacing.ScaledPixels(4),
									e.Bounds.Top + CommonProc.CeilUp((e.Bounds.Height - sizethumb) / 2.0),
									sizethumb, sizethumb));
						}
					}

					if (Enabled) {
						// Badges are drawn only while the control is enabled: the protocol badge
						// goes to the top-right corner and the state badge to the bottom-right,
						// each one pixel inside the cell.
						Bitmap protoimage = DeviceDetectorCommon.GetProtocolImage(bundle.ProtocolID);
						if (protoimage != null) {
							protoimage.SetResolution(96, 96);
							int imageleft = drawarea.Width - SizingAndSpacing.ScaledPixels(protoimage.Width) - 1;
							int imagetop = 0;
							gc.DrawImage(protoimage, new Point(imageleft, imagetop));
						}

						DeviceState state = dlink.GetState();
						Bitmap stateimage = DeviceDetectorCommon.GetStateImage(state);
						if (stateimage != null) {
							int imageleft = drawarea.Width - SizingAndSpacing.ScaledPixels(stateimage.Width) - 1;
							int imagetop = drawarea.Height - SizingAndSpacing.ScaledPixels(stateimage.Height) - 1;
							stateimage.SetResolution(96, 96);
							gc.DrawImage(stateimage, new Point(imageleft, imagetop));
						}
					}
				}
				g.DrawImageUnscaled(temp, drawarea);
				temp.Dispose();

				// Check boxes are drawn only when some check box flag is set; the secondary box is
				// drawn only in test mode.
				if (item.CheckBoxFlags != 0) {
					Action<DeviceItemAreaType> drawcheckbox = itemtype => {
						Rectangle area = GetDeviceItemArea(itemtype, item);
						if (!area.IsEmpty) {
							Image img = null;
							bool checkenabled = false;
							// A box shows as on only for an enabled row in an enabled control
							// whose link is Checked, and only the box that matches its Dependent
							// flag: the lead box for a non-dependent link, the secondary box for a
							// dependent one.
							if (item.Enabled && Enabled) {
								if (dlink.Flags.HasFlag(DeviceDescriptionLinkFlags.Checked)) {
									if (itemtype == DeviceItemAreaType.LeadCheckBox && !dlink.Flags.HasFlag(DeviceDescriptionLinkFlags.Dependent)) {
										checkenabled = true;
									} else if (itemtype == DeviceItemAreaType.DependentCheckBox && dlink.Flags.HasFlag(DeviceDescriptionLinkFlags.Dependent)) {
										checkenabled = true;
									}
								}
							}
							if (itemtype == DeviceItemAreaType.LeadCheckBox) {
								if (checkenabled) {
									img = Resources.HardwareCheckOn_32;
								} else {
									img = Resources.HardwareCheckOff_32;
								}
							} else {
								if (checkenabled) {
									img = Resources.HardwareSlaveCheckOn_16;
								} else {
									img = Resources.HardwareSlaveCheckOff_16;
								}
							}
							if (img != null) {
								(img as Bitmap).SetResolution(96, 96);
							}
							int size = SizingAndSpacing.ScaledPixels(img.Width);
							// The image is centered in its area; area coordinates are relative to
							// the row, so the row's bounds offset is added.
							int leftpad = (area.Width - size) / 2, toppad = (area.Height - size) / 2;
							g.DrawImageUnscaled(img, new Point(
								e.Bounds.Left + area.Left + leftpad,
								e.Bounds.Top + area.Top + toppad));
						}
					};
					drawcheckbox(DeviceItemAreaType.LeadCheckBox);
					if (Program.TestModeEnabled) {
						drawcheckbox(DeviceItemAreaType.DependentCheckBox);
					}

				}
			}

			using (SolidBrush br = new SolidBrush(col)) {
				string text = null;
				text = item.UserValue;
				Rectangle drawarea = GetDeviceItemArea(DeviceItemAreaType.Name, item);
				// In test mode the role is appended to the name: " [Master, Main]" for a checked
				// non-dependent Master, " [Master, Dependent]" for a checked dependent one, and "
				// [Role]" otherwise.
				if (Program.TestModeEnabled) {
					if (item.Role == CompabilityRole.Master) {
						if (dlink.Flags.HasFlag(DeviceDescriptionLinkFlags.Checked)) {
							if (dlink.Flags.HasFlag(DeviceDescriptionLinkFlags.Dependent)) {
								text += string.Format(" [{0}, Dependent]", item.Role.ToString());
							} else {
								text += string.Format(" [{0}, Main]", item.Role.ToString());
							}
						} else {
							text += string.Format(" [{0}]", item.Role.ToString());
						}
					} else {
						text += string.Format(" [{0}]", item.Role.ToString());
					}
				}
				// The text is centered vertically in the name area, which lies between the
				// thumbnail and the check boxes.
				StringFormat sf = new StringFormat();
				sf.LineAlignment = StringAlignment.Center;
				g.DrawString(text, e.TextFont, br, drawarea, sf);
				sf.Dispose();
			}
		}

		/// <summary>
		/// Only the check box areas are tested, so the thumbnail and the name both give None.
		/// Hidden boxes return Rectangle.Empty, which contains no point.
		/// </summary>
		private DeviceItemAreaType GetHitArea(Point hitpoint, DeviceLinkGalleryValue item) {
			if (GetDeviceItemArea(DeviceItemAreaType.LeadCheckBox, item).Contains(hitpoint)) {
				return DeviceItemAreaType.LeadCheckBox;
			}
			if (GetDeviceItemArea(DeviceItemAreaType.DependentCheckBox, item).Contains(hitpoint)) {
				return DeviceItemAreaType.DependentCheckBox;
			}
			return DeviceItemAreaType.None;
		}

		/// <summary>
		/// A check box hit calls SwitchCheckedState with DefaultCheckAction, passing dependent for
		/// the secondary box. A hit elsewhere toggles the row only when check boxes are hidden. In
		/// every case the clicked row becomes active, and SelectedItemChanged carries the resulting
		/// change, or Unknown when nothing was switched.
		/// </summary>
		private void ClickItem(DeviceLinkGalleryValue item, Point TargetPoint, bool Forced) {
			DeviceLinkGalleryValue clickeditem = item;
			CheckedStateChange statechange = CheckedStateChange.Unknown;
			if (clickeditem != null) {
				DeviceItemAreaType Hit = GetHitArea(TargetPoint, item);

				if (Hit == DeviceItemAreaType.LeadCheckBox || Hit == DeviceItemAreaType.DependentCheckBox) { // Check Box Clicked
					if (DefaultCheckAction != DeviceSelectorCheckAction.None) {
						IDeviceDescriptionLink dlink = clickeditem.Value;
						if (SwitchCheckedState != null) {
							bool dependent = Hit == DeviceItemAreaType.DependentCheckBox;
							statechange = SwitchCheckedState(dlink, DefaultCheckAction, dependent);
						}
					}
				} else { // Label Clicked
					if (!CheckBoxesVisible) { // if no checkboxes, then double-click toggles checked
						IDeviceDescriptionLink dlink = clickeditem.Value;
						statechange = SwitchCheckedState(dlink, DeviceSelectorCheckAction.ToggleChecked, false);
					}
				}
			}

			DeviceLinkGalleryValue selecteditem = item;
			if (selecteditem != null) {
				SelectItem(selecteditem.Value, statechange, Forced);
			} else {
				SelectItem(null, statechange, Forced);
			}
		}

		/// <summary>
		/// Handles a single left click on a row; Forced reflects whether Control is held at that
		/// moment. Clicks that land outside a row item control are left to the gallery.
		/// </summary>
		private void galleryDevices_PreviewMouseClick(object sender, Elegant.Ui.PreviewMouseEventArgs e) {
			if (e.Button == MouseButtons.Left) {

				Elegant.Ui.GalleryItemControl control = e.Target as Elegant.Ui.GalleryItemControl;
				if (control == null) return;

				bool Forced = Win32.AsyncControlPressed;
				DeviceLinkGalleryValue item = control.GalleryItem as DeviceLinkGalleryValue;
				ClickItem(item, e.TargetLocation, Forced);
				e.Handled = true;
			}
		}

		/// <summary>
		/// A left double click goes through ClickItem as forced. A right click selects the row,
		/// processes pending messages, reports the selection with Unchanged, and opens the context
		/// menu if that is enabled.
		/// </summary>
		private void galleryDevices_PreviewMouseDown(object sender, Elegant.Ui.PreviewMouseEventArgs e) {
			Elegant.Ui.GalleryItemControl control = e.Target as Elegant.Ui.GalleryItemControl;
			if (control == null) return;
			DeviceLinkGalleryValue item = control.GalleryItem as DeviceLinkGalleryValue;

			if (e.Button == MouseButtons.Left) {
				// A first press, with Clicks equal to 1, is not handled here and is left to
				// PreviewMouseClick.
				bool Forced = e.Clicks == 2;
				if (Forced) {
					ClickItem(item, e.TargetLocation, Forced);
					e.Handled = true;
					return;
				}
			} else if (e.Button == MouseButtons.Right) {
				galleryDevices.SelectedItem = item;
				Application.DoEvents();
				SelectItem(item.Value, CheckedStateChange.Unchanged, Forced: false);
				if (ContextMenuEnabled) {
					ShowPopupMenu(galleryDevices, menuDevice, item);
				}
				e.Handled = true;
			}
		}

		/// <summary>
		/// Both buttons raise ExecuteCommand with the menu button as sender; the row the command
		/// applies to is in ContextItem.
		/// </summary>
		private void buttonIdentify_Click(object sender, EventArgs e) {
			if (ExecuteCommand != null) {
				ExecuteCommand(sender, new DeviceSelectorCommandEventArgs(DeviceSelectorCommand.Identify));
			}
		}

		private void buttonRemove_Click(object sender, EventArgs e) {
			if (ExecuteCommand != null) {
				ExecuteCommand(sender, new DeviceSelectorCommandEventArgs(DeviceSelectorCommand.Remove));
			}
		}

		private void galleryDevices_SizeChanged(object sender, EventArgs e) {
			GalleryExt.SetGalleryItemWidth(galleryDevices);
		}

		/// <summary>
		/// The row the context menu was last opened for; each ShowPopupMenu call sets it.
		/// </summary>
		private DeviceLinkGalleryValue ContextItem = null;

		/// <summary>
		/// Shows the device menu below and to the left of the mouse position, or at X,Y when both
		/// are given; int.MinValue marks a coordinate that was not passed. The button texts are
		/// reloaded from resources each time. The title shows the row's text, or a no-device text
		/// when item is null.
		/// </summary>
		private void ShowPopupMenu(Control MenuOwner, Elegant.Ui.ContextMenu menu, DeviceLinkGalleryValue item, int X = int.MinValue, int Y = int.MinValue) {
			ContextItem = item; // пункты контекстного меню будут применяться к этому объекту
			menu.Owner = MenuOwner;
			menu.HideByClickingOnParentControl = true;
			menu.HidingAnimationEnabled = false;
			menu.AllowShadow = false;
			menu.PlacementMode = Elegant.Ui.PopupPlacementMode.BottomLeft;

			if (X != int.MinValue && Y != int.MinValue) {
				menu.PlacementOffset = new Size(X, Y);
			} else {
				menu.PlacementOffset = new Size(Control.MousePosition);
			}

			buttonIdentify.Text = Strings.HardwareOptionsPage_buttonIdentify_Text;
			buttonRemove.Text = Strings.HardwareOptionsPage_buttonRemove_Text;

			bool enabled = ContextItem != null;
			if (enabled) {
				separatorDeviceTitle.Text = item.ToString();
			} else {
				separatorDeviceTitle.Text = Strings.HardwareOptionsPage_menuTitle_NoDevice;
			}

			buttonIdentify.Enabled = ContextMenuIdentifyEnabled;
			buttonRemove.Enabled = ContextMenuRemoveEnabled;

			menu.Show();
		}

		/// <summary>
		/// Lays out one row from right to left: margin, lead box, secondary box, then the name back
		/// to the thumbnail. For example, at width 390 with unscaled sizes and both boxes visible,
		/// the lead box starts at x 358 and the secondary at 334, and the name starts at 40 with
		/// width 294. A hidden box gives Rectangle.Empty.
		/// </summary>
		private Rectangle GetDeviceItemArea(DeviceItemAreaType ItemType, DeviceLinkGalleryValue item) {
			int W = item.BoundsWidth;
			switch (ItemType) {
				case DeviceItemAreaType.Thumbnail:
					return new Rectangle(0, 0, imageAreaWidth, imageAreaHeight);
				case DeviceItemAreaType.Name: {
						int delta = 0;
						if ((item.CheckBoxFlags & DeviceCheckBoxFlags.PrimaryVisible) > 0) {
							delta += checkerAreaWidth;
						}
						if ((item.CheckBoxFlags & DeviceCheckBoxFlags.SecondaryVisible) > 0) {
							delta += checkerAreaWidth;
						}
						return new Rectangle(imageAreaWidth, 0, W - delta - imageAreaWidth - areaMarginRight, imageAreaHeight);
					}
				case DeviceItemAreaType.LeadCheckBox:
					if ((item.CheckBoxFlags & DeviceCheckBoxFlags.PrimaryVisible) > 0) {
						return new Rectangle(W - checkerAreaWidth - areaMarginRight, 0, checkerAreaWidth, imageAreaHeight);
					}
					break;
				case DeviceItemAreaType.DependentCheckBox:
					if ((item.CheckBoxFlags & DeviceCheckBoxFlags.SecondaryVisible) > 0) {
						int delta = 0;
						delta += checkerAreaWidth;
						if ((item.CheckBoxFlags & DeviceCheckBoxFlags.PrimaryVisible) > 0) {
							delta += checkerAreaWidth;
						}
						return new Rectangle(W - delta - areaMarginRight, 0, checkerAreaWidth, imageAreaHeight);
					}
					break;
			}

			return Rectangle.Empty;
		}


		/// <summary>
		/// Устройство может улучшить основное, как зависимое. Например Дуксу может работать с RDA.
		/// </summary>
		private bool CompatibleAsLeadAndDependent(DeviceDescription desc1, DeviceDescription desc2) {
			// True only when both descriptions exist and their resource versions are equal and
			// non-zero; a zero version on either side never matches.
			if (desc1 != null && desc2 != null) {
				if (desc1.Resource.Version != 0 && desc2.Resource.Version != 0) {
					if (desc1.Resource.Version == desc2.Resource.Version) {
						return true;
					}
				}
			}
			return false;
		}


		/// <summary>
		/// Asks the role callback again for every row. It neither repaints nor rebuilds, and it
		/// does nothing when no callback is set.
		/// </summary>
		public void UpdateRoles() {
			if (GetCompabilityRole == null) {
				return;
			}

			foreach (DeviceLinkGalleryValue element in DeviceSelectorSource) {
				IDeviceDescriptionLink dlink = element.Value;
				element.Role = GetCompabilityRole(dlink);
			}
		}

		/// <summary>
		/// Takes the first checked non-dependent link as the lead. Every other row whose
		/// description has the same non-zero resource version gets the secondary box. A row without
		/// that box that was dependent is unchecked and loses Dependent. Every row gets the lead
		/// box shown and enabled, and nothing changes while check boxes are hidden.
		/// </summary>
		public void UpdateCheckBoxFlags() {
			if (CheckBoxesVisible) {
				IDeviceDescriptionLink FoundDescription = null;
				foreach (DeviceLinkGalleryValue element in DeviceSelectorSource) {
					IDeviceDescriptionLink dlink = element.Value;
					if (!dlink.Flags.HasFlag(DeviceDescriptionLinkFlags.Dependent)) {
						if (dlink.Flags.HasFlag(DeviceDescriptionLinkFlags.Checked)) {
							FoundDescription = dlink;
							break;
						}
					}
				}
				foreach (DeviceLinkGalleryValue element in DeviceSelectorSource) {

					IDeviceDescriptionLink dlink = element.Value;
					bool CompatibleFlag = false;
					// Links that are not DeviceDescription objects become null here, so they never
					// get the secondary box.
					if (FoundDescription != null && FoundDescription != dlink) {
						DeviceDescription fromdesc = FoundDescription as DeviceDescription;
						DeviceDescription todesc = dlink as DeviceDescription;
						if (CompatibleAsLeadAndDependent(fromdesc, todesc)) {
							CompatibleFlag = true;
						}
					}

					if (CompatibleFlag) {
						element.CheckBoxFlags = element.CheckBoxFlags | DeviceCheckBoxFlags.SecondaryVisible;
					} else {
						element.CheckBoxFlags = element.CheckBoxFlags & ~DeviceCheckBoxFlags.SecondaryVisible;
						if (dlink.Flags.HasFlag(DeviceDescriptionLinkFlags.Dependent)) {
							dlink.Flags &= ~DeviceDescriptionLinkFlags.Checked;
							dlink.Flags &= ~DeviceDescriptionLinkFlags.Dependent;
						}
					}

					element.CheckBoxFlags = element.CheckBoxFlags | DeviceCheckBoxFlags.PrimaryVisible;
					element.CheckBoxFlags = element.CheckBoxFlags | DeviceCheckBoxFlags.PrimaryEnabled;
				}
			}

		}

		/// <summary>
		/// Bundles from different vendors never match. Otherwise, the same protocol matches, a
		/// RDAGENERIC bundle also accepts DUXU, and a HUB bundle also accepts BLUETOOTH and
		/// LOCALUSB.
		/// </summary>
		private bool IsNativeBundle(DeviceDetectBundle CommonBundle, DeviceDetectBundle ParticularBundle) {
			if (CommonBundle.Vendor != ParticularBundle.Vendor) {
				return false;
			}
			if (CommonBundle.ProtocolID == ParticularBundle.ProtocolID) {
				return true;
			}
			if (CommonBundle.ProtocolID == ProtocolClassID.RDAGENERIC) {
				if (ParticularBundle.ProtocolID == ProtocolClassID.DUXU) {
					return true;
				}
			}
			if (CommonBundle.ProtocolID == ProtocolClassID.HUB) {
				if (ParticularBundle.ProtocolID == ProtocolClassID.BLUETOOTH
					|| ParticularBundle.ProtocolID == ProtocolClassID.LOCALUSB) {
					return true;
				}
			}
			return false;
		}
	}
}
