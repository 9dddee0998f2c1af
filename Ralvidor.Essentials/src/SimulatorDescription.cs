/*
 * Describes a simulated device by vendor, hardware class, displayed name, version, serial number
 * and flags, all written as XML attributes. The parameterless constructor leaves every field at
 * its default value.
 */
using System;
using System.Xml.Serialization;

namespace Ralvidor.Essentials
{
	public class SimulatorDescription
	{
		public SimulatorDescription()
		{
		}

		/// <summary>
		/// Sets Flags to None; otherwise it matches the six-argument form.
		/// </summary>
		public SimulatorDescription(VendorID Vendor, HardwareClassID HardwareClass, string DisplayedName, int Version, string SerialNumber)
		{
			this.Vendor = Vendor;
			this.HardwareClass = HardwareClass;
			this.DisplayedName = DisplayedName;
			this.Version = Version;
			this.SerialNumber = SerialNumber;
			this.Flags = SimulatorFlags.None;
		}

		public SimulatorDescription(VendorID Vendor, HardwareClassID HardwareClass, string DisplayedName, int Version, string SerialNumber, SimulatorFlags Flags)
		{
			this.Vendor = Vendor;
			this.HardwareClass = HardwareClass;
			this.DisplayedName = DisplayedName;
			this.Version = Version;
			this.SerialNumber = SerialNumber;
			this.Flags = Flags;
		}

		[XmlAttribute(AttributeName = "Hardware")]
		public HardwareClassID HardwareClass;

		[XmlAttribute(AttributeName = "Vendor")]
		public VendorID Vendor;

		[XmlAttribute(AttributeName = "Version")]
		public int Version;

		[XmlAttribute(AttributeName = "Name")]
		public string DisplayedName;

		[XmlAttribute(AttributeName = "SerialNumber")]
		public string SerialNumber;

		/// <summary>
		/// Excluded from XML; it is written and read through __Flags as an integer instead.
		/// </summary>
		[XmlIgnore]
		public SimulatorFlags Flags;

		/// <summary>
		/// The setter casts any int back to SimulatorFlags, including combinations that have no
		/// named flag.
		/// </summary>
		[XmlAttribute(AttributeName = "Flags")]
		public int __Flags { get { return (int)Flags; } set { Flags = (SimulatorFlags)value; } }
	}
}
