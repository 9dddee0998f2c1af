/*
 * Shows a single-selection, owner-drawn list of emitter hardware entries and reports which one the
 * user picks. Setup fills the list, keeping only non-EEG entries whose created resource is
 * multi-channel and whose hardware class is an emitter, and preselects a master entry if one is
 * present. While Setup runs, the shared updatingControls flag keeps selection changes from raising
 * HardwareInformationChanged, so only user-driven changes reach subscribers. ResizeControls
 * switches to fixed-height owner drawing, and OnDrawItem renders each entry as its localized
 * device description.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Windows.Forms;

using Elegant.Ui;
using Ralvidor.EEG9.Managers;
using Ralvidor.Essentials;
using Ralvidor.Hardware;
using Ralvidor.ObsaNor;
using Ralvidor.Win32API;

namespace Ralvidor.EEG9.Dialogs.Wizard
{
	public class HardwareInformationChangedEventArgs : System.EventArgs
	{
		public HardwareInformation hardwareInfo;

		public HardwareInformationChangedEventArgs(HardwareInformation hardwareInfo)
		{
			this.hardwareInfo = hardwareInfo;
		}
	}
	public class HardwareListBox : Elegant.Ui.ListBox
	{
		/// <summary>
		/// True only while Setup is running; it suppresses HardwareInformationChanged.
		/// </summary>
		bool updatingControls = false;
		public HardwareListBox()
		{
			this.MultipleSelection = false;
			DrawItem += OnDrawItem;
			base.Leave += OnLeave;
			SelectionChanged += HardwareListBox_SelectionChanged;
		}

		private void HardwareListBox_SelectionChanged(object sender, EventArgs e)
		{
			// Selection changes made while Setup repopulates the list are swallowed here.
			if (updatingControls) return;
			// hi is null when nothing is selected; subscribers receive that null unchanged.
			HardwareInformation hi = SelectedItem as HardwareInformation;
			if (HardwareInformationChanged != null)
				HardwareInformationChanged(sender, new HardwareInformationChangedEventArgs(hi));
		}

		public event HardwareInformationChangedEventHandler HardwareInformationChanged;

		public void ResizeControls()
		{
			this.ItemDrawMode = ListBoxItemDrawMode.OwnerDrawFixed;
			// Scales the base 18-pixel row height, e.g. a factor of 1.5 gives 27, with any
			// fraction dropped by the cast.
			UserDefinedFixedHeight = (int)(18 * SizingAndSpacing.systemScaleFactor);
		}

		public HardwareInformation GetSelectedHardwareInfo()
		{
			HardwareInformation res = SelectedItem as HardwareInformation;
			return res;
		}

		public int Setup(List<HardwareInformation> HardwareInfo)
		{
			int res;
			try
			{
				updatingControls = true;

				base.Items.Clear();
				// Stays -1 unless an emitter that is also a master is added.
				int masterIndex = -1;
				if (HardwareInfo != null)
				{
					foreach (HardwareInformation hi in HardwareInfo)
					{
						if (hi == null) continue;
						if (hi.ProtocolClass == ProtocolClassID._eegProtocol) continue;
						Resource_MultiChannel resource = ResourceCommon.CreateResource(hi) as Resource_MultiChannel;
						if (resource == null) continue;
						bool isMaster = HardwareClassIDExtentions.IsMaster(hi.HardwareClass);
						bool isEmitter = HardwareClassIDExtentions.IsEmitter(hi.HardwareClass);
						if (isEmitter)
						{
							if (isMaster)
								masterIndex = Items.Count;
							Items.Add(hi);
						}
					}
				}
				// Without a master, no selection is set here.
				if (Items.Count > 0 && masterIndex != -1)
				{
					SelectedItemIndex = masterIndex;
				}
			}
			finally
			{
				// Resets the flag even if resource creation throws, so later user selections are
				// still reported.
				updatingControls = false;
			}
			// Returns the number of entries kept, which is 0 for null or empty input.
			res = Items.Count;
			return res;
		}

		private void OnLeave(object sender, EventArgs e)
		{

		}

		private void OnDrawItem(object sender, ListBoxDrawItemEventArgs e)
		{
			if (DesignMode)
			{
				e.Graphics.FillRectangle(new SolidBrush(System.Drawing.Color.AliceBlue), e.DrawingBounds);
			}
			else
			{

				using (var sf = new System.Drawing.StringFormat
				{
					Alignment = System.Drawing.StringAlignment.Near,
					LineAlignment = System.Drawing.StringAlignment.Center,
					Trimming = System.Drawing.StringTrimming.EllipsisCharacter,
					FormatFlags = System.Drawing.StringFormatFlags.MeasureTrailingSpaces | System.Drawing.StringFormatFlags.NoWrap
				})

				using (var font = new System.Drawing.Font("Segoe UI", 9))
				{
					const int padding = 2;
					const int space = 0;

					e.DrawItemStandardBackground();

					using (var textColor = new SolidBrush(this.ForeColor))
					{
						HardwareInformation hi = e.Item as HardwareInformation;
						// "???" is drawn for items that are not HardwareInformation.
						string s = "???";
						if (hi != null)
						{
							DeviceDescription di = ResourceCommon.ToDeviceDescription(hi);
							s = hi.ToString();
							// A non-empty ToString result is replaced by the trimmed localized
							// description; an empty one falls back to the placeholder.
							if (!string.IsNullOrEmpty(s))
								s = ConfigExtentions.GetLocalizedDeviceDescription(di).Trim();
							else
								s = "_device";

							if (Program.TestModeEnabled && hi.Fresh)
								s += " FRESH";
						}
						SizeF sz = e.Graphics.MeasureString(s, font, 100, sf);
						// Indents the text 2 pixels from the item's left edge.
						int left = e.DrawingBounds.Left + padding + space;
						// The string format's line alignment centers the text vertically within the item bounds.
						int top = e.DrawingBounds.Top;
						Rectangle drawingBoundsText = new Rectangle(
							left,
							top,
							e.DrawingBounds.Width - padding - space,
							e.DrawingBounds.Height);
						e.Graphics.DrawString(s,
							font,
							textColor,
							drawingBoundsText,
							sf);
					}
				}
			}
		}
	}
}
