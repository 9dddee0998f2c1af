/*
 * Builds a Smart BCI recording in memory, imports it with the SmartEEG importer and checks the
 * resulting document channel by channel and sample by sample. Recording writes the extended
 * header, the amplifier's commutation block and the signal packets. The test writes those bytes to
 * a temporary file, runs the importer's initialize, process and finalize steps in that order, then
 * opens the document and reads its binary data back.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Program.Tests.Essentials;
using Ralvidor.CommonData;
using Ralvidor.Converters.Import;
using Ralvidor.Essentials;
using Ralvidor.Essentials.Smart;
using Ralvidor.Hardware;
using Ralvidor.ObsaNor;
using Xunit;

namespace Program.Tests.Converters
{
  public class SmartEegImportTests : IDisposable
  {
    /// <summary>
    /// Each test instance has its own temporary directory, created in the constructor and deleted
    /// with its contents in Dispose.
    /// </summary>
    readonly string dir = Path.Combine(Path.GetTempPath(), "smart-" + Guid.NewGuid().ToString("N"));

    public SmartEegImportTests() { Directory.CreateDirectory(dir); }

    public void Dispose() { Directory.Delete(dir, true); }

    /// <summary>
    /// 2500 packets of two samples give 5000 ticks, exactly 10 s at 500 Hz.
    /// </summary>
    const int Packets = 2500;

    /// <summary>
    /// Distinct per channel and tick: channel 0 at tick 0 is 1000, channel 23 at tick 4999 is
    /// 19001.
    /// </summary>
    static int Sample(int t, int channel) { return (channel + 1) * 1000 - t; }

    // A Smart BCI recording of 24 inputs at 500 Hz: the extended header with the commutation
    // block the amplifier keeps (its first input wired as FT7), then packets of two samples.
    static byte[] Recording()
    {
      var amplifier = new Resource_EEG(VendorID.Ralvidor, 93, "-");
      amplifier.PopulateEmitterFactory(true, InputDataType.Eeg);
      var profile = new CommutationProfile();
      profile.IncorporateElectrode(new Electrode(UID.FT7, UID.FP1, 0, null, ElectrodeState.Enabled), null);
      // The emitter factory is populated before the block is serialized against it.
      byte[] block = profile.ToBinary(amplifier.EmitterFactory, 0);

      var file = new MemoryStream();
      byte[] header = new byte[SmartFileHeaderEx.Size];
      Encoding.ASCII.GetBytes("SMARTHDR").CopyTo(header, 0);
      // Bytes 8 to 11 hold the header and block length together, the offset where the first packet
      // starts.
      BitConverter.GetBytes(header.Length + block.Length).CopyTo(header, 8);
      file.Write(header, 0, header.Length);
      file.Write(block, 0, block.Length);
      for (int i = 0; i < Packets; i++)
      {
        byte[] data = new byte[153];
        for (int s = 0; s < 2; s++)
          for (int c = 0; c < 24; c++)
          {
            // 24-bit big-endian values from offset 9: tick 1 of channel 0 lands at 9 + 24 * 3 =
            // 81, and the last value ends at byte 153.
            int v = Sample(i * 2 + s, c), at = 9 + (s * 24 + c) * 3;
            data[at] = (byte)(v >> 16); data[at + 1] = (byte)(v >> 8); data[at + 2] = (byte)v;
          }
        byte[] frame = SmartPacketTests.Frame(SmartConst.PacketType.PACK_SIGNALS_24x2, 4, 153, data);   // service field: battery
        file.Write(frame, 0, frame.Length);
      }
      return file.ToArray();
    }

    // The job: the importer reads the recording into a document as EEGStudio's import manager
    // runs it: one channel an input, wired by the file's commutation, at 500 Hz, with every
    // sample (the importer writes whole 10 s blocks).
    [Fact]
    public void RecordingIsReadIntoADocument()
    {
      string src = Path.Combine(dir, "rec.eeg");
      File.WriteAllBytes(src, Recording());
      string back = Path.Combine(dir, "back.garlara");
      // The profile list is empty, so the wiring comes from the file's own block.
      var importer = new ImportDataProcessorSmartEEG(src, back, new ImportTypeParametersBase(ForeignDataFileType.SmartEEG), new List<CommutationProfile>());
      Assert.True(importer.InitializeFileProcessing());
      importer.ProcessDataInterval();
      importer.FinalizeFileProcessing();
      Assert.Equal(EEG9ErrorCode.OK, importer.ErrorCode);

      var doc = new GARLARADocument();
      Assert.True(doc.OpenDocument(back, false));
      var read = doc.GetSession(0);
      Assert.Equal(24, read.Input.Channels.Count);
      // FT7 comes first by the file's commutation, and FP2 follows it at index 1.
      Assert.Equal(0, read.Input.GetChannel(UID.FT7).DataIndex);
      Assert.Equal(1, read.Input.GetChannel(UID.FP2).DataIndex);
      var source = read.Input.GetDataSource(read.Input.GetChannel(UID.FT7).DataSourceID);
      doc.ReconcileBinaries(read, 0);
      Assert.Equal(500, source.SamplingFrequency);
      Assert.Equal(Packets * 2, source.TotalExpandedSampleCount);
      // Samples are read as 4-byte integers: 5000 ticks × 24 lines × 4 = 480000 bytes.
      var bytes = new byte[Packets * 2 * 24 * 4];
      long done = 0;
      source.BinaryLink.Open();
      source.BinaryLink.Read(bytes, bytes.Length, 0, bytes.Length, ref done);
      source.BinaryLink.Close();
      doc.CloseDocument();
      for (int t = 0; t < Packets * 2; t++)
        for (int c = 0; c < 24; c++)
          Assert.Equal(Sample(t, c), BitConverter.ToInt32(bytes, (t * 24 + c) * 4));
    }
  }
}
