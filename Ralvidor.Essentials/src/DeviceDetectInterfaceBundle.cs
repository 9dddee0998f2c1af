/*
 * Pairs one protocol with a list of vendors and a caption; the vendors and the protocol carry XML
 * attribute names, and the caption is ignored by XML serialization.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Ralvidor.Essentials
{
	public struct DeviceDetectInterfaceBundle
	{
		[XmlAttribute(AttributeName = "Vendors")]
		public List<VendorID> VendorList;

		[XmlAttribute(AttributeName = "Protocol")]
		public ProtocolClassID ProtocolID;

		[XmlIgnore]
		public string Caption;

		[XmlIgnore]
		public bool Valid { get { return ProtocolID != 0; } }

		public DeviceDetectInterfaceBundle(List<VendorID> VendorList, ProtocolClassID ProtocolID, string Caption)
		{
			this.VendorList = VendorList;
			this.ProtocolID = ProtocolID;
			this.Caption = Caption;
		}

		/// <summary>
		/// Wraps the single vendor in a new one-element list; Caption defaults to an empty string
		/// rather than null.
		/// </summary>
		public DeviceDetectInterfaceBundle(VendorID Vendor, ProtocolClassID ProtocolID, string Caption = "")
		{
			VendorList = new List<VendorID>();
			VendorList.Add(Vendor);
			this.ProtocolID = ProtocolID;
			this.Caption = Caption;
		}
	}
}
