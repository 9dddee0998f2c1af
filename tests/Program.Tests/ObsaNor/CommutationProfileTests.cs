using Ralvidor.Essentials;
using Ralvidor.ObsaNor;
using Xunit;

namespace Program.Tests.ObsaNor
{
  public class CommutationProfileTests
  {
    static EmitterDescriptionFactory Emitters(params UID[] uids)
    {
      var factory = new EmitterDescriptionFactory();
      foreach (var uid in uids) factory.Add(new EmitterDescription(uid));
      return factory;
    }

    // The job: a commutation profile is written in the device's binary form, one slot for each
    // emitter, and read back with its name, settings and electrodes.
    [Fact]
    public void WritesAndReadsBinaryForm()
    {
      var profile = new CommutationProfile();
      profile.ValidateParameters();
      profile.Parameters.Name = "Mine";
      profile.Settings.ImpedanceEnabled = true;
      // Input Fp1 is wired to the electrode O1; input Fp2 is left disabled.
      profile.AddElectrode(new Electrode(UID.O1, UID.Fp1, 0, "Occ", ElectrodeState.Enabled));
      profile.AddElectrode(new Electrode(UID.Fp2, UID.Fp2, 0, null, ElectrodeState.Disabled));

      byte[] binary = profile.ToBinary(Emitters(UID.Fp1, UID.Fp2), 0);
      Assert.Equal(32 + 2 * 15, binary.Length);

      var back = CommutationProfile.FromBinary(binary);
      Assert.Equal("Mine", back.Parameters.Name);
      Assert.True(back.Settings.ImpedanceEnabled);
      var o1 = back.GetElectrodeInstanceForPhysical(UID.Fp1, 0, false);
      Assert.Equal(UID.O1, o1.LogicalUID);
      Assert.Equal("Occ", o1.Name);
      Assert.Equal(ElectrodeState.Enabled, o1.State);
      Assert.Equal(ElectrodeState.Disabled, back.GetElectrodeInstanceForPhysical(UID.Fp2, 0, false).State);
    }

    // A wrong marker byte or a size that does not fit the channel count is no profile.
    [Fact]
    public void RejectsDamagedBinary()
    {
      var profile = new CommutationProfile();
      profile.ValidateParameters();
      byte[] binary = profile.ToBinary(Emitters(UID.Fp1), 0);

      var badMarker = (byte[])binary.Clone();
      badMarker[2] = 0;
      Assert.Null(CommutationProfile.FromBinary(badMarker));

      var badCount = (byte[])binary.Clone();
      badCount[4] = 2;
      Assert.Null(CommutationProfile.FromBinary(badCount));
      Assert.NotNull(CommutationProfile.FromBinary(binary));
    }
  }
}
