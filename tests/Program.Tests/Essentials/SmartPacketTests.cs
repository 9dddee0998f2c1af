using System;
using System.Reflection;
using Ralvidor.Essentials;
using Ralvidor.Essentials.Smart;
using Xunit;

namespace Program.Tests.Essentials
{
  public class SmartPacketTests
  {
    // A Smart frame: 0xA5, type, data type, length, checksum of the three, data, 0x5A.
    internal static byte[] Frame(SmartConst.PacketType type, byte dataType, byte length, byte[] data)
    {
      byte[] f = new byte[data.Length + 6];
      f[0] = 0xA5; f[1] = (byte)type; f[2] = dataType; f[3] = length;
      f[4] = (byte)(f[1] + f[2] + f[3]);
      data.CopyTo(f, 5);
      f[f.Length - 1] = 0x5A;
      return f;
    }

    static SignalDataPackBase Pack(string name)
    {
      Type t = typeof(SignalDataPackBase).Assembly.GetType("Ralvidor.Essentials.Smart." + name);
      return (SignalDataPackBase)Activator.CreateInstance(t);
    }

    // The job: a 32-channel, two-sample packet is split into its service fields and 64 samples
    // of 3 bytes each, read big-endian into the top 24 bits.
    [Fact]
    public void DecodesTheSamplesAndServiceFieldsOfA32x2Packet()
    {
      byte[] data = new byte[SignalDataPack32x2.PACKETDATASIZE];
      data[0] = 0x78; data[1] = 0x56; data[2] = 0x34; data[3] = 0x12;   // service field 1 at byte 5
      data[10] = 0x01; data[11] = 0x02; data[12] = 0x03;                 // first sample at byte 15
      data[10 + 63 * 3] = 0xFF; data[11 + 63 * 3] = 0xFF; data[12 + 63 * 3] = 0xFE;
      byte[] frame = Frame(SmartConst.PacketType.PACK_SIGNALS_32x2, 7, (byte)data.Length, data);
      var pack = new SignalDataPack32x2();
      pack.SetData(frame);
      Assert.Equal(64, pack.Signal.Length);
      Assert.Equal(0x01020300, pack.Signal[0]);
      Assert.Equal(-2 << 8, pack.Signal[63]);
      Assert.Equal(7, pack.ServiceData[0]);
      Assert.Equal((int)ByteProcess.GetUInt4(frame, 5), pack.ServiceData[1]);
    }

    // Packs two 12-bit deltas into three bytes, as the compressed 64-channel packets carry them.
    static void PutDeltas(byte[] data, int offset, int d1, int d2)
    {
      data[offset] = (byte)d1;
      data[offset + 1] = (byte)(((d1 >> 8) & 0x0F) | ((d2 & 0x0F) << 4));
      data[offset + 2] = (byte)(d2 >> 4);
    }

    // The job: compressed 64-channel packets carry deltas to the previous frame; small deltas are
    // raw, large ones a table scale plus 7 raw bits, and one channel a packet comes uncompressed.
    [Fact]
    public void DecompressesDeltaPacketsAgainstThePreviousFrame()
    {
      MethodInfo getInstance = typeof(SignalDataPackBase).Assembly.GetType("Ralvidor.Essentials.Smart.Pack64Decoder").GetMethod("GetInstance");
      getInstance.Invoke(null, new object[] { Pack64DecoderMode.C500 });   // a new C250 decoder starts from a zero frame
      byte[] data = new byte[113];                            // SignalDataPack64C.PACKETDATASIZE
      PutDeltas(data, 10, 10, 0x185);          // channel 0: +10; channel 1: table index 3 -> 4 << 7 | 5 = 517
      PutDeltas(data, 13, -3 & 0xFFF, 0);      // channel 2: -3
      data[106] = 0x11; data[107] = 0x22; data[108] = 0x33;   // the uncompressed sample
      data[109] = 5;                                          // counter: channel 5 is the uncompressed one
      byte[] frame = Frame(SmartConst.PacketType.PACK_SIGNALS_64PACKED, 0, (byte)data.Length, data);
      SignalDataPackBase pack = Pack("SignalDataPack64C");
      pack.SetData(frame);
      // deltas are scaled by 8 on reconstruction
      Assert.Equal(80 << 8, pack.Signal[0]);
      Assert.Equal(517 * 8 << 8, pack.Signal[1]);
      Assert.Equal(-24 << 8, pack.Signal[2]);
      Assert.Equal(0x11223300, pack.Signal[5]);
      Assert.Equal(5, pack.ServiceData[4]);
      pack.SetData(frame);
      Assert.Equal(160 << 8, pack.Signal[0]);
    }

    // At 500 Hz a packet carries two compressed sample sets of 99 bytes each; the second set
    // continues from the first, and the counter's channel comes uncompressed in both.
    [Fact]
    public void DecompressesBothSampleSetsOfA500HzPacket()
    {
      byte[] data = new byte[208];                            // SignalDataPack642xC.PACKETDATASIZE
      data[6] = 7;                                            // counter at byte 11: channel 7 uncompressed
      PutDeltas(data, 10, 10, 0);                             // first set: channel 0 +10
      data[106] = 0x01; data[107] = 0x02; data[108] = 0x03;   // first set, channel 7
      PutDeltas(data, 109, 10, 0);                            // second set: channel 0 +10 more
      data[205] = 0x04; data[206] = 0x05; data[207] = 0x06;   // second set, channel 7
      SignalDataPackBase pack = Pack("SignalDataPack642xC");
      pack.SetData(Frame(SmartConst.PacketType.PACK_SIGNALS_64x2PACKED, 0, 208, data));
      Assert.Equal(128, pack.Signal.Length);
      Assert.Equal(new[] { 80 << 8, 160 << 8 }, new[] { pack.Signal[0], pack.Signal[64] });
      Assert.Equal(new[] { 0x01020300, 0x04050600 }, new[] { pack.Signal[7], pack.Signal[64 + 7] });
    }

    // The job: the amplifier's event word becomes event-channel bits; a short button press or
    // marker is held for 5 % of a second so that it shows on screen.
    [Fact]
    public void SpreadsShortEventsOverFollowingSamples()
    {
      var spreader = new Ralvidor.Essentials.Format.Smart.DataEventSpreader(200);
      var got = new System.Collections.Generic.List<int> { spreader.GetData(0x08000000) };
      for (int i = 0; i < 10; i++) got.Add(spreader.GetData(0));
      Assert.Equal(new[] { 2, 2, 2, 2, 2, 2, 2, 2, 2, 2, 0 }, got);
      Assert.Equal(3 << 10, spreader.GetData((int)DataEvent.MK1));
      Assert.Equal(0, spreader.GetData(0));
      Assert.Equal(1 << 14, spreader.GetData((int)DataEvent.MK2));
      Assert.Equal(1 << 14, spreader.GetData(0));
      Assert.Equal(1 << 20 | 1 << 14, spreader.GetData(0x00080000));
    }

    // The job: an info packet is decoded by its data type; the state packet carries recording
    // length and limit, the battery percent, free clusters and the stand-by time-out.
    [Fact]
    public void DecodesTheStateInfoPacket()
    {
      byte[] data = new byte[15];
      data[0] = 0b10011010;                          // battery health 2, SD state 3, impedance on
      BitConverter.GetBytes(3600).CopyTo(data, 1);
      BitConverter.GetBytes(7200).CopyTo(data, 5);
      data[9] = 77;
      BitConverter.GetBytes(12345).CopyTo(data, 10);
      data[14] = 15;
      var info = new PacketInfoEx(Frame(SmartConst.PacketType.PACK_INFO, (byte)SmartConst.InfoType.INFO_TYPE_STATE, 15, data));
      Assert.Equal((int)SmartConst.InfoType.INFO_TYPE_STATE, info.GetPacketSubTypeCode());
      Assert.Equal(3600, info.RecordLengthSeconds);
      Assert.Equal(7200, info.RecordLengthLimitSeconds);
      Assert.Equal(77, info.BatteryPercents);
      Assert.Equal(SDCardState.SD_CLOSE, info.SDState);
      Assert.Equal(15, info.StandByTimeOutMinutes);
      Assert.Equal(0, info.DeviceID);
    }

    [Fact]
    public void DecodesTheDeviceInfoPacketAndDefaultsForUnknownTypes()
    {
      byte[] data = new byte[32];
      data[0] = 0b00000111;                          // battery health 7
      BitConverter.GetBytes((short)98).CopyTo(data, 1);
      BitConverter.GetBytes((short)1234).CopyTo(data, 3);
      BitConverter.GetBytes((short)5).CopyTo(data, 5);
      data[9] = 0x01; data[10] = 0x02; data[11] = 0x03; data[28] = 0x04;
      data[31] = 2;
      var info = new PacketInfoEx(Frame(SmartConst.PacketType.PACK_INFO, (byte)SmartConst.InfoType.INFO_TYPE_DEVICE, 32, data));
      Assert.Equal(98, info.DeviceID);
      Assert.Equal(1234u, info.DeviceSerialNumber);
      Assert.Equal(5, info.ProgramVersion);
      Assert.Equal(100, info.BatteryPercents);
      Assert.Equal(new byte[] { 1, 2, 3, 4 }, info.RefBytes);
      Assert.Equal(ElectrodeHardwareFlags.DrySupportedAndOn, info.ElectrodeFlags);

      var unknown = new PacketInfoEx(Frame(SmartConst.PacketType.PACK_INFO, 0x77, 1, new byte[1]));
      Assert.Single(unknown.RefBytes);
      Assert.Equal(SDCardState.SD_CLOSED, unknown.SDState);
      Assert.Null(unknown.ADSGains);
    }
  }
}
