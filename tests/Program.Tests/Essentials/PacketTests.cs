using System;
using System.Runtime.InteropServices;
using Ralvidor.Essentials;
using Ralvidor.Essentials.Elratro;
using Ralvidor.Essentials.Flow;
using Xunit;

namespace Program.Tests.Essentials
{
  public class PacketTests
  {
    // The job: commands to the oximeter are framed STX, op, count, data, checksum, ETX; only the
    // set-data-format command sums the op and count bytes into its checksum.
    [Fact]
    public void FramesOximeterCommands()
    {
      Assert.Equal(new byte[] { 0x02, 0x70, 0x02, 0x07, 0x79, 0x03 },
        new PacketOperation(ElratroConst.OperationCode.OPCODE_SETDATAFORMAT, new byte[] { 0x07 }).Contents);
      Assert.Equal(new byte[] { 0x02, 0x74, 0x02, 0x05, 0x05, 0x03 },
        new PacketOperation(ElratroConst.OperationCode.OPCODE_GETINFO, new byte[] { 0x05 }).Contents);
      Assert.Equal(new byte[] { 0x02, 0x73, 0x00, 0x03 },
        new PacketOperation(ElratroConst.OperationCode.OPCODE_GETREVISION).Contents);
    }

    // The job: the oximeter's answers and its 5-byte signal packets are decoded; a wrong
    // checksum marks the service data.
    [Fact]
    public void DecodesOximeterAnswersAndSignals()
    {
      byte oxy = 0, bt = 0, usb = 0;
      Assert.True(new PacketOperationAnswer(new byte[] { 0x02, 0xF3, 0x03, 11, 12, 13, 0, 0x03 }).GetRevisionInfo(ref oxy, ref bt, ref usb));
      Assert.Equal(new byte[] { 11, 12, 13 }, new[] { oxy, bt, usb });
      Assert.False(new PacketOperationAnswer(new byte[] { 0x02, 0xF4, 0x03, 11, 12, 13, 0, 0x03 }).GetRevisionInfo(ref oxy, ref bt, ref usb));
      Assert.Equal("SN42", new PacketOperationAnswer(new byte[] { 0x02, 0xF4, 0x06, 0x02, (byte)'S', (byte)'N', (byte)'4', (byte)'2', 0, 0, 0x03 }).GetSerialNumber());

      var good = new PacketSignals(new byte[] { 0x81, 0x80, 0x10, 0x05, 0x16 }, ElratroConst.SignalPacketPrecision.High);
      Assert.Equal(0x10, good.PlethData);
      Assert.Equal(0x81 | 0x05 << 8 | 0x16 << 16, good.ServiceData);
      var bad = new PacketSignals(new byte[] { 0x81, 0x00, 0x00, 0x05, 0x17 }, ElratroConst.SignalPacketPrecision.High);
      Assert.Equal(-32768, bad.PlethData);
      Assert.Equal(127, bad.ServiceData >> 24);
    }

    // The job: saturation and heart rate come on one channel in bunches: a marker sample, then
    // the entries in turn; until a bunch arrives the defaults stand.
    [Fact]
    public void DecodesOximeterValueBunches()
    {
      var oxy = new PulseOxyData();
      oxy.ResetShort(5, 5, 2);
      var sat = oxy.GetSatBunchValueShort();
      Assert.Equal(PulseOxyData.SatDefault, sat.DecodeValue(0, oxy.BunchValueIndex));
      short marker = new BunchOperations_short().GetMarker();
      foreach (short s in new short[] { marker, 97, 97, 95, 95, 96 })
        sat.DecodeValue(s, oxy.BunchValueIndex);
      Assert.Equal(97, sat.DecodeValue(96, oxy.BunchValueIndex));
      Assert.Equal(95, sat.DecodeValue(0, oxy.BunchEValueIndex));
      Assert.Equal(96, sat.DecodeValue(0, oxy.BunchDValueIndex));
    }

    // The job: BLE packets carry their samples by reference: a clone of an MKS EMG packet keeps
    // its type, time and counter and shares the values; an oximeter status byte gives the alarms.
    [Fact]
    public void CarriesBlePackets()
    {
      var at = new DateTimeOffset(2026, 1, 2, 3, 4, 5, TimeSpan.Zero);
      var emg = new Ralvidor.Essentials.MKS.PacketEMG(at, new[] { 1, -2, 3 }, 7);
      var copy = (Ralvidor.Essentials.MKS.PacketEMG)emg.Clone();
      Assert.Equal(Ralvidor.Essentials.Format.BLEPacketType.MKS_EMG, copy.PacketType);
      Assert.Equal(at, copy.TimeOffset);
      Assert.Equal(7, copy.Counter);
      Assert.Same(emg.Values, copy.Values);
      var status = new Ralvidor.Essentials.Format.Elratro.PacketBleContinuous(at, 1) { Status = 0x2A };
      Assert.True(status.LowBatteries && status.Searching && status.WeakSignal && status.SensorAlarm);
      status.Status = 0x10;
      Assert.False(status.LowBatteries || status.Searching || status.WeakSignal || status.SensorAlarm);
    }

    // The job: a Flow acknowledgement is read by laying its 19 bytes over the packet structure:
    // header, command counter at 17, result at 18.
    [Fact]
    public void ReadsFlowAcknowledgement()
    {
      byte[] raw = new byte[19];
      raw[0] = 0x55; raw[17] = 9; raw[18] = 1;
      var ack = new PacketAck();
      Assert.Equal(raw.Length, ack.GetStructureSize());
      GCHandle h = GCHandle.Alloc(raw, GCHandleType.Pinned);
      try { ack.packetdata = Marshal.PtrToStructure<PacketAck.PacketAsk_>(h.AddrOfPinnedObject()); }
      finally { h.Free(); }
      ack.UpdateHeaderData();
      Assert.Equal(AckResult.FAIL, ack.Result);
      Assert.Equal(9, ack.packetdata.CmdCtr);
      byte[] header = new byte[PacketHeader_.Size];
      h = GCHandle.Alloc(header, GCHandleType.Pinned);
      try { Marshal.StructureToPtr(((Ralvidor.Essentials.Flow.PacketBase)ack).packetdata.header, h.AddrOfPinnedObject(), false); }
      finally { h.Free(); }
      Assert.Equal(0x55, header[0]);
    }
  }
}
