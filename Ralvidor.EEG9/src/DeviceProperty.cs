/*
 * Builds one title/value row of a device feature list, with layout and styling chosen from the
 * property type. The constructor picks a starting alignment from KeepLine and creates the title
 * and value items. It then adjusts font, tabbing, brackets or alignment for each type, and shows
 * non-OK states in red.
 */
using System;
using System.Drawing;
using Ralvidor.Essentials;
using Ralvidor.EEG9;
using System.Xml.Serialization;

using Ralvidor.CommonData;

namespace Ralvidor.EEG9
{
	/// <summary>
	/// Device property
	/// </summary>
	public class DeviceProperty : FeatureListElementBase
	{
		/// <summary>
		/// Type of the device property.
		/// Required for determination of [Tabbed] state
		/// </summary>
		public DevicePropertyType PropType;
		public DevicePropertyState State;

		/// <summary>
		/// C-tor
		/// </summary>
		/// <param name="KeepLine">
		/// If true, the device description (title and value) is placed in a single line
		/// </param>
		public DeviceProperty(DevicePropertyType PropType, string Title, string Value, bool KeepLine = false,
			Image SignImage = null, DevicePropertyState State = DevicePropertyState.OK)
		{
			this.PropType = PropType;
			this.KeepLine = KeepLine;

			FeatureListItem title = null;
			FeatureListItem value = null;
			// Both branches create the title and value the same way; KeepLine only decides whether
			// alignment starts as LeftTabbed or Left.
			if (!KeepLine)
			{
				Align = FeatureListAlign.LeftTabbed;
				title = SetTitle(Title);
				value = SetValue(Value);
			}
			else
			{
				Align = FeatureListAlign.Left;
				title = SetTitle(Title);
				value = SetValue(Value);
			}

			this.State = State;

			// When SetValue yields no item, the sign image, fonts, type-specific layout and red
			// colouring are all skipped, so Align stays as chosen above.
			if (value != null)
			{
				value.SignImage = SignImage;

				// Runs after the KeepLine choice, so the cases that set Align replace it. For
				// example, a Status property with KeepLine false starts as LeftTabbed and ends as
				// Left.
				switch (PropType)
				{
					case DevicePropertyType.Name:
						value.FontStyle = System.Drawing.FontStyle.Bold;
						break;
					case DevicePropertyType.Interface:
					case DevicePropertyType.AdapterSerial:
						value.FontStyle = System.Drawing.FontStyle.Regular;
						break;
					case DevicePropertyType.Address:
						Tabbed = true;
						break;
					case DevicePropertyType.Serial:
						value.FontStyle = System.Drawing.FontStyle.Bold;
						break;
					case DevicePropertyType.Version:
						value.FontStyle = System.Drawing.FontStyle.Bold;
						break;
					case DevicePropertyType.FirmwareVersion:
					case DevicePropertyType.FirmwareVersionBase:
						Tabbed = true;
						break;
					case DevicePropertyType.FirmwareUpdateMode:
						value.FontStyle = System.Drawing.FontStyle.Bold;
						Bracketed = true;
						break;
					case DevicePropertyType.Status:
						Align = FeatureListAlign.Left;
						break;
					case DevicePropertyType.InternalBatteryState:
						Align = FeatureListAlign.Right;
						break;
					case DevicePropertyType.InternalStatusCardState:
						Align = FeatureListAlign.Right;
						break;
					case DevicePropertyType.InternalStatusRecordState:
						Align = FeatureListAlign.Right;
						break;
					case DevicePropertyType.StandByTimeOut:
						Align = FeatureListAlign.Right;
						break;
				}
				// Any state other than OK turns the value red, whatever font style the type set
				// above.
				if (State != DevicePropertyState.OK)
					value.Color = Color.Red;
			}
		}

	}
}
