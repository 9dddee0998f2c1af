/*
 * Identifies a detected device by vendor and protocol, plus an optional caption that is excluded
 * from XML serialization, equality and hashing. GetCategoryID maps a vendor/protocol pair to a
 * category string. Simulator and void protocols get fixed IDs, and Ralvidor, MKS and Elratro
 * vendors share "<Vendor>_<suffix>" groups. Any other vendor gets "<Vendor>_<Protocol>".
 */
using System;
using System.Linq;
using System.Text;
using System.Xml.Serialization;



namespace Ralvidor.Essentials
{
	public struct DeviceDetectBundle
	{
		[XmlAttribute(AttributeName = "Vendor")]
		public VendorID Vendor;

		[XmlAttribute(AttributeName = "Protocol")]
		public ProtocolClassID ProtocolID;

		[XmlIgnore]
		public string Caption;

		/// <summary>
		/// Идентификатор категории устройств "нет устройства"
		/// </summary>
		public const string VoidCategoryID = "void";

		/// <summary>
		/// Идентификатор категории для эмуляторов (симуляторов) устройств
		/// </summary>
		public const string SimCategoryID = "sim";

		public const string SelectedCategoryID = "selected";

		[XmlIgnore]
		public bool Valid { get { return ProtocolID != 0; } }

		public DeviceDetectBundle(VendorID Vendor)
		{
			this.Vendor = Vendor;
			ProtocolID = ProtocolClassID.INVALID;
			Caption = null;
		}

		public DeviceDetectBundle(VendorID Vendor, ProtocolClassID ProtocolID)
		{
			this.Vendor = Vendor;
			this.ProtocolID = ProtocolID;
			this.Caption = null;
		}

		public DeviceDetectBundle(VendorID Vendor, ProtocolClassID ProtocolID, string Caption)
		{
			this.Vendor = Vendor;
			this.ProtocolID = ProtocolID;
			this.Caption = Caption;
		}

		public static bool operator ==(DeviceDetectBundle a, DeviceDetectBundle b)
		{
			// Caption is ignored, so two bundles that differ only in caption compare equal.
			return a.Vendor == b.Vendor && a.ProtocolID == b.ProtocolID;
		}

		public static bool operator !=(DeviceDetectBundle a, DeviceDetectBundle b)
		{
			return a.Vendor != b.Vendor || a.ProtocolID != b.ProtocolID;
		}

		public override bool Equals(object o)
		{
			try
			{
				// An object that is not a DeviceDetectBundle, including null, makes the unboxing
				// cast throw, and the catch turns that into false.
				return this == (DeviceDetectBundle)o;
			}
			catch
			{
				return false;
			}
		}

		public override int GetHashCode()
		{
			// Built from the same two fields that equality compares, so equal bundles always get
			// equal hashes.
			return Vendor.GetHashCode() * ProtocolID.GetHashCode();
		}

		public static string GetCategoryID(VendorID Vendor, ProtocolClassID ProtocolID, bool PrimaryMode)
		{
			// SIM and VOID return their fixed IDs before the vendor is examined at all.
			if (ProtocolID == ProtocolClassID.SIM) return SimCategoryID;

			if (ProtocolID == ProtocolClassID.VOID) return VoidCategoryID;

			// An Unknown vendor with an INVALID protocol has no category; any other pair that
			// matches no branch below falls through to "<Vendor>_<ProtocolID>".
			if (Vendor == VendorID.Unknown && ProtocolID == ProtocolClassID.INVALID) return null;

			if (Vendor.IsRalvidor())
			{
				// Only in primary mode do these low-level protocols get their own category; every
				// other Ralvidor protocol shares "<Vendor>_All".
				if (((ProtocolID == ProtocolClassID.SMART_LOWLEVEL_BT || ProtocolID == ProtocolClassID.SMART_LOWLEVEL_BRIDGE_SWITCH || ProtocolID == ProtocolClassID.SMART_LOWLEVEL_SILABS) || ProtocolID == ProtocolClassID.SMART_LOWLEVEL_BT122) && PrimaryMode)
				{
					// Ralvidor with SMART_LOWLEVEL_BT gives "Ralvidor_SMART_LOWLEVEL_BT" in
					// primary mode and "Ralvidor_All" otherwise.
					return String.Format("{0}_{1}", Vendor, ProtocolID);
				}
				else
					return String.Format("{0}_{1}", Vendor, "All");
			}
			else if (Vendor == VendorID.MKS)
			{
				// MKS_BLE becomes "MKS_Poly", and every other MKS protocol shares "MKS_All".
				if (ProtocolID == ProtocolClassID.MKS_BLE)
					return String.Format("{0}_{1}", Vendor, "Poly");
				else
					return String.Format("{0}_{1}", Vendor, "All");
			}
			else if (Vendor == VendorID.Elratro)
			{
				// All Elratro protocols share one category regardless of ProtocolID.
				return String.Format("{0}_{1}", Vendor, "BT");
			}
			else
				return String.Format("{0}_{1}", Vendor, ProtocolID);
		}

		public string GetCategoryID(bool PrimaryMode)
		{
			return GetCategoryID(this.Vendor, this.ProtocolID, PrimaryMode);
		}

		public override string ToString()
		{
			StringBuilder e = new StringBuilder();
			e.Append(this.Vendor);
			e.Append(" ");
			e.Append(this.ProtocolID);
			e.Append(" ");
			// A null Caption appends nothing, which leaves a trailing space after the protocol.
			e.Append(this.Caption);
			return e.ToString();
		}
	}
}
