/*
 * Checks three things: the packed-string form of a device description, the depository that merges,
 * stores and extracts descriptions, and the validator that cleans typed IPv4 text. Every
 * description comes from one helper that varies only the serial number and the address. Any
 * difference between two of them therefore lies in those two values.
 */
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using Ralvidor.Essentials;
using Ralvidor.Hardware;
using Xunit;

namespace Program.Tests.Hardware
{
  public class DeviceDescriptionTests
  {
    /// <summary>
    /// Builds an IP-protocol EEG description with a fixed driver name. The address stays null
    /// unless one is given.
    /// </summary>
    static DeviceDescription Eeg(string serial, string address = null)
    {
      return new DeviceDescription(HardwareClassID.EEG, ProtocolClassID.IP, ProtocolMode.Standard)
      {
        DriverName = "drv",
        Address = address,
        Resource = new Resource_EEG(VendorID.Ralvidor, 34, serial),
      };
    }

    // The job: the device of an ambulatory exam is kept in the exam options as a packed string
    // and read back to name the folder of its files.
    [Fact]
    public void PackedStringNamesTheSameDeviceAndFolder()
    {
      DeviceDescription d = Eeg("A/123");
      DeviceDescription back = new DeviceDescription(d.GetPackedString());
      Assert.True(back.IsEquivalent(d, true));
      Assert.Equal(d.GetPackedFolder(), back.GetPackedFolder());
      // The serial holds a slash, yet the folder name built from it has none, so it can serve as a
      // single path segment.
      Assert.DoesNotContain("/", back.GetPackedFolder());
      Assert.False(back.IsEquivalent(Eeg("B/456"), false));
      // A description made from a null string has a null folder name, not an empty one.
      Assert.Null(new DeviceDescription((string)null).GetPackedFolder());
    }

    // The job: devices found by a search and added by address are kept with the system settings
    // and offered again for their protocol.
    [Fact]
    public void DepositoryMergesKeepsAndStoresDevices()
    {
      DeviceDescriptionDepository dep = new DeviceDescriptionDepository();
      dep.AddDevices(new List<DeviceDescription> { Eeg("1"), Eeg("2") });
      // Adding serial 1 again adds no second entry: the extract below finds three devices, for
      // serials 1, 2 and 3.
      dep.AddDevices(new List<DeviceDescription> { Eeg("1") });
      DeviceDescription target;
      // Returns false for a serial already held, and target then gives back the held description.
      Assert.False(dep.AddNewDeviceDescription(Eeg("2"), out target));
      Assert.Equal("2", target.Resource.SerialNumber);
      // A new serial with an address is added and returns true. It is the third and last entry of
      // the extract.
      Assert.True(dep.AddNewDeviceDescription(Eeg("3", "10.0.0.5"), out target));

      XmlSerializer xs = new XmlSerializer(typeof(DeviceDescriptionDepository));
      StringWriter sw = new StringWriter();
      xs.Serialize(sw, dep);
      DeviceDescriptionDepository read = (DeviceDescriptionDepository)xs.Deserialize(new StringReader(sw.ToString()));
      List<DeviceDescription> found;
      read.ExtractDevices(ProtocolClassID.IP, out found);
      Assert.Equal(3, found.Count);
      // The XML round trip keeps both the concrete resource type and the address.
      Assert.IsType<Resource_EEG>(found[2].Resource);
      Assert.Equal("10.0.0.5", found[2].Address);
      read.ExtractDevices(ProtocolClassID.SIM, out found);
      Assert.Empty(found);

      Assert.True(read.RemoveDeviceDescription(Eeg("1")));
      Assert.False(read.RemoveDeviceDescription(Eeg("1")));
    }

    [Fact]
    public void TypedAddressesAreCheckedAndCleaned()
    {
      IPAddressParseError e = IPAddressParseError.OK;
      // Spaces inside the parts are dropped from the returned text.
      Assert.Equal("192.168.1.10", DeviceDescriptionDepository.ValidateIPAddress("192.168.  1. 10", true, ref e));
      Assert.Equal(IPAddressParseError.OK, e);
      DeviceDescriptionDepository.ValidateIPAddress("192.300.1.1", false, ref e);
      Assert.Equal(IPAddressParseError.PartOutOfRange, e);
      DeviceDescriptionDepository.ValidateIPAddress("192.16a.1.1", false, ref e);
      Assert.Equal(IPAddressParseError.PartInvalidCharacter, e);
      // Blank parts pass as OK when the flag is false; with the flag true the same text fails as
      // PartNotDefined.
      DeviceDescriptionDepository.ValidateIPAddress("192.168.   .  ", false, ref e);
      Assert.Equal(IPAddressParseError.OK, e);
      DeviceDescriptionDepository.ValidateIPAddress("192.168.   .  ", true, ref e);
      Assert.Equal(IPAddressParseError.PartNotDefined, e);
    }
  }
}
