using System;
using System.IO;
using System.Text;
using Ralvidor.Essentials.Smart;
using Xunit;

namespace Program.Tests.Essentials
{
  public class SmartEEGFileTests
  {
    const int PacketCount = 44;

    // An SD-card recording: the extended header (signature, length, patient texts) with one
    // commutation block, a stray byte, 24-channel x2 signal packets (the fourth one damaged) and
    // the footer section (stop cause, then 0xFF).
    static byte[] Recording()
    {
      var file = new MemoryStream();
      byte[] header = new byte[SmartFileHeaderEx.Size + 20];
      Encoding.ASCII.GetBytes("SMARTHDR").CopyTo(header, 0);
      BitConverter.GetBytes(header.Length).CopyTo(header, 8);
      Encoding.ASCII.GetBytes("0f8fad5b-d9cb-469f-a165-70867728950e").CopyTo(header, 20);
      Encoding.GetEncoding(1251).GetBytes("Иванов").CopyTo(header, 60);
      header[SmartFileHeaderEx.Size + 1] = 20;            // block length (big-endian)
      header[SmartFileHeaderEx.Size + 2] = 0xE1;          // commutation block
      file.Write(header, 0, header.Length);
      file.WriteByte(0);
      for (int i = 0; i < PacketCount; i++)
      {
        byte[] data = new byte[153];
        data[9] = (byte)i;                                 // first sample's top byte
        byte[] frame = SmartPacketTests.Frame(SmartConst.PacketType.PACK_SIGNALS_24x2, 0, 153, data);
        if (i == 3) frame[4]++;                            // damaged checksum
        file.Write(frame, 0, frame.Length);
      }
      byte[] footer = new byte[512];
      for (int i = 1; i < footer.Length; i++) footer[i] = 0xFF;
      footer[0] = (byte)SmartRecordStopCauses.STOP_BATTERY_LOW;
      file.Write(footer, 0, footer.Length);
      return file.ToArray();
    }

    // The job: the importer reads the header, finds the packet type, then reads packet after
    // packet, skipping a damaged one, until the footer; the footer gives the stop cause.
    [Fact]
    public void ReadsHeaderPacketsAndFooterOfARecording()
    {
      var stream = new MemoryStream(Recording());
      var file = new SmartEEGFile();
      Assert.True(file.ReadHeader(stream));
      Assert.Equal(SmartHeaderMode.Customized, file.Mode);
      Assert.Equal(93, file.DeviceVersion);
      Assert.Equal(500, file.SamplingFrequency);
      Assert.Equal(159, file.SignalPacketSize);
      Assert.Equal("Иванов", file.Name);
      Assert.Equal(new Guid("0f8fad5b-d9cb-469f-a165-70867728950e"), file.ExaminationGUID);
      Assert.Equal(1, file.ExtendedDataBlockCount);
      Assert.Equal(ExtendedBlockType.Commutation, file.GetExtendedDataBlock(0).BlockType);

      int depth = 0, read = 0;
      var firstSamples = new System.Collections.Generic.List<int>();
      Exception end = Assert.ThrowsAny<Exception>((Action)(() =>
      {
        for (;;)
        {
          PacketSignals p = file.ReadPacketSignal(ref depth);
          firstSamples.Add(p.Data[9]);
          read++;
        }
      }));
      Assert.Equal(SmartEEGFile.ExceptionMessage_SmartHeader_SignalPacket_FullFFBlock, end.Message);
      Assert.Equal(PacketCount - 1, read);
      Assert.Equal(new[] { 0, 1, 2, 4 }, firstSamples.GetRange(0, 4));
      Assert.Equal(SmartRecordStopCauses.STOP_BATTERY_LOW, file.ReadFooterSection().StopCause);
    }

    [Fact]
    public void RejectsFilesWithoutAKnownSignature()
    {
      byte[] bytes = Recording();
      bytes[0] = (byte)'X';
      Exception e = Assert.ThrowsAny<Exception>(() => new SmartEEGFile().ReadHeader(new MemoryStream(bytes)));
      Assert.Equal(SmartEEGFile.ExceptionMessage_SmartHeader_SignatureUnknown, e.Message);
    }

    // The header written for a new recording keeps the patient texts and the file time.
    [Fact]
    public void HeaderFieldsSurviveWritingAndReading()
    {
      var file = new SmartEEGFile(SmartHeaderMode.Customized);
      file.UpdateSignature();
      file.Name = "Petrov";
      file.Born = new DateTime(1950, 3, 4);
      file.Height = 181.5f;
      file.HeaderDateTime = new DateTime(2024, 5, 6, 7, 8, 10);
      byte[] header = file.GetHeaderData(4096);
      byte[] bytes = new byte[8192];
      header.CopyTo(bytes, 0);
      SmartPacketTests.Frame(SmartConst.PacketType.PACK_SIGNALS_32, 0, 106, new byte[106]).CopyTo(bytes, header.Length);
      var read = new SmartEEGFile();
      Assert.True(read.ReadHeader(new MemoryStream(bytes)));
      Assert.Equal("Petrov", read.Name);
      Assert.Equal(new DateTime(1950, 3, 4), read.Born);
      Assert.Equal(181.5f, read.Height);
      Assert.Equal(new DateTime(2024, 5, 6, 7, 8, 10), read.HeaderDateTime);
      Assert.Equal(96, read.DeviceVersion);
    }

    // A recording with the standard header (an older recorder's) reads as well.
    [Fact]
    public void ReadsARecordingWithTheStandardHeader()
    {
      var file = new SmartEEGFile(SmartHeaderMode.Standard);
      file.UpdateSignature();
      file.Name = "Sidorov";
      byte[] bytes = new byte[8192];
      byte[] header = file.GetHeaderData(4096);
      header.CopyTo(bytes, 0);
      SmartPacketTests.Frame(SmartConst.PacketType.PACK_SIGNALS_32, 0, 106, new byte[106]).CopyTo(bytes, header.Length);
      var read = new SmartEEGFile();
      Assert.True(read.ReadHeader(new MemoryStream(bytes)));
      Assert.Equal(SmartHeaderMode.Standard, read.Mode);
      Assert.Equal("Sidorov", read.Name);
    }
  }
}
