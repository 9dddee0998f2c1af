/*
 * A gallery entry holding an IDeviceDescriptionLink, with public fields for check-box flags, a
 * compatibility role and a bounds width that callers assign directly.
 */
using System.Drawing;
using System.Windows.Forms;
using Ralvidor.CommonData.GallerySupport;
using Ralvidor.Essentials;
using Ralvidor.Parameters;

namespace Ralvidor.EEG9
{
	internal class DeviceLinkGalleryValue : GalleryValue<IDeviceDescriptionLink>
	{
		public DeviceCheckBoxFlags CheckBoxFlags;
		public CompabilityRole Role;
		public int BoundsWidth;

		/// <summary>
		/// Both constructors only forward to the base GalleryValue, so the three extra fields keep
		/// their defaults until assigned.
		/// </summary>
		public DeviceLinkGalleryValue() : base()
		{
		}

		public DeviceLinkGalleryValue(IDeviceDescriptionLink value, string user_value, Image image,
			string category, string ToolTip = null, GalleryValueFlags flags = GalleryValueFlags.Default)
			: base(value, user_value, image, category, ToolTip, flags)
		{
		}

	}
}
