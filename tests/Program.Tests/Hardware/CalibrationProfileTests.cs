/*
 * Builds a two-channel EEG resource and lets a calibration profile take one entry per channel. It
 * then feeds the first channel's measured statistics into offset and gain adjustment, writes the
 * profile to a temporary file and reads it back. The read profile is matched against a device
 * description holding the same resource, and a changed serial number breaks that match. The
 * reader's result codes are also checked for a file of foreign text and for a file that is gone.
 */
using System.IO;
using Ralvidor.Essentials;
using Ralvidor.Hardware;
using Xunit;

namespace Program.Tests.Hardware
{
  public class CalibrationProfileTests
  {
    // The job: the calibration dialog gathers each channel's statistics, corrects the offsets
    // and gains from them, and saves the profile to a calibration file that is read back.
    [Fact]
    public void AdjustedProfileIsSavedAndReadBack()
    {
      Resource_EEG res = new Resource_EEG(VendorID.Ralvidor, 34, "77");
      res.EmitterFactory.Add(new EmitterDescription(UID.FP1, 0));
      res.EmitterFactory.Add(new EmitterDescription(UID.FP2, 1));
      CalibrationProfile profile = new CalibrationProfile();
      profile.Organize(res, false, true);
      Assert.Equal(2, profile.slices[0].entries.Count);

      EmitterDescription ch1 = res.EmitterFactory.GetEmitterDescription(0);
      // These four values average 5, the offset the assert expects for FP1. FP2 was given no
      // values and keeps 0.
      foreach (float v in new float[] { 4, 6, 5, 5 }) ch1.StatMsrValues.AddValue(v);
      profile.AdjustOffset(res);
      Assert.Equal(5f, profile.GetCalEntry(UID.FP1).Offset);
      Assert.Equal(0f, profile.GetCalEntry(UID.FP2).Offset);

      // The statistics are cleared first, so only the ±2 swings below count toward the gain.
      ch1.StatMsrValues.Clear();
      foreach (float v in new float[] { 2, -2, 2, -2 }) ch1.StatMsrValues.AddValue(v);
      profile.AdjustGain(res, 1f);
      Assert.Equal(0.25f, profile.GetCalEntry(UID.FP1).Gain);

      string file = Path.GetTempFileName();
      try
      {
        profile.Parameters.FullSerialNumber = "77";
        Assert.Equal(CalibrationProfileIOResult.Success, CalibrationProfile.WriteToFile(profile, file));
        CalibrationProfile read = new CalibrationProfile();
        Assert.Equal(CalibrationProfileIOResult.Success, CalibrationProfile.ReadFromFile(ref read, file));
        Assert.Equal(5f, read.GetCalEntry(UID.FP1).Offset);
        DeviceDescription desc = new DeviceDescription(HardwareClassID.EEG) { Resource = res };
        Assert.True(desc.CalibrationMatch(read));
        read.Parameters.FullSerialNumber = "78";
        Assert.False(desc.CalibrationMatch(read));

        File.WriteAllText(file, "not a profile");
        Assert.Equal(CalibrationProfileIOResult.FileFormatFail, CalibrationProfile.ReadFromFile(ref read, file));
      }
      finally
      {
        File.Delete(file);
      }
      // The file was deleted in finally, so this read finds no file at all and reports Error, not
      // FileFormatFail.
      CalibrationProfile none = new CalibrationProfile();
      Assert.Equal(CalibrationProfileIOResult.Error, CalibrationProfile.ReadFromFile(ref none, file));
    }
  }
}
