using System.Collections.Generic;
using Ralvidor.Essentials;
using Xunit;

namespace Program.Tests.Essentials
{
  public class ReferentTests
  {
    // The job: a kit collects the referent mode of each recording device; Validate orders the
    // entries by device, resolves unset modes and marks which ones describe a wiring.
    [Fact]
    public void KitValidatesAndAnswersForItsScopes()
    {
      var kit = new ReferentKit();
      kit.Add(ReferentOperationMode.A1Electrode, 1);
      kit.Add(ReferentOperationMode.Separated, 0);
      kit.GetReferentScope("D02", 2, true);
      kit.Validate();
      Assert.Equal(ReferentOperationMode.Separated, kit.GetMainMode());
      Assert.True(kit.GetReferentScope(0).Valid);
      Assert.Equal(ReferentOperationMode.Undetermined, kit.GetMode(2));
      Assert.False(kit.GetReferentScope(2).Valid);
      Assert.True(kit.VariousPresent);
      Assert.Equal(ReferentOperationMode.A1Electrode, kit.GetAppropriate(UID.A1));
      Assert.Equal(ReferentOperationMode.Separated, kit.GetAnyAcceptable(UID.A2));
      Assert.True(kit.IsHighlighted(UID.A1_ACT, false));
      // listed for the settings as the modes' UIDs, one after another
      Assert.Equal(new[] { UID.AADIFF, UID.A1, UID.NOP },
        System.Array.ConvertAll(kit.ToString().Trim().Split(' '), n => (UID)System.Enum.Parse(typeof(UID), n)));

      var empty = new ReferentKit();
      empty.Validate();
      Assert.Equal(ReferentOperationMode.Unused, empty.GetMainMode());
      Assert.False(empty.GetReferentScope("D00", 0, false).Valid);
    }

    static List<Electrode> Montage(ElectrodeState earState)
    {
      return new List<Electrode>
      {
        new Electrode(UID.FP1, UID.F7, 0, null, ElectrodeState.Enabled),
        new Electrode(UID.A1_ACT, UID.T5, 0, null, earState),
        new Electrode(UID.A2_ACT, UID.T6, 0, null, ElectrodeState.Enabled),
      };
    }

    // The job: the device reports the inputs wired as referents; through the montage they give
    // the referent mode, and a mode gives back the inputs to wire.
    [Fact]
    public void ForgeMapsReferentInputsAndModesThroughTheMontage()
    {
      var modes = new List<ReferentOperationMode> { ReferentOperationMode.LinkedElectrodesEx, ReferentOperationMode.Joined };
      List<Electrode> montage = Montage(ElectrodeState.Enabled);
      Assert.Equal(new List<UID> { UID.T5, UID.T6 },
        ReferentForge.GetPhysicalUIDListForReferentOperationMode(ReferentOperationMode.LinkedElectrodes, montage, 0));
      Assert.Equal(ReferentOperationMode.LinkedElectrodesEx,
        ReferentForge.GetReferentOperationModeForUIDList(new List<UID> { UID.T6, UID.T5 }, modes, 0, montage));
      Assert.Equal(ReferentOperationMode.A1Electrode,
        ReferentForge.GetReferentOperationModeForUIDList(new List<UID> { UID.T5 }, modes, 0, montage));
      Assert.Equal(ReferentOperationMode.Unregular,
        ReferentForge.GetReferentOperationModeForUIDList(new List<UID> { UID.F7, UID.T5 }, modes, 0, montage));
      Assert.Equal(UID.FP1, ReferentForge.GetReferentOperationModeForUIDList(new List<UID> { UID.F7 }, modes, 0, montage).GetUID());

      List<Electrode> oneEarOff = Montage(ElectrodeState.Disabled);
      Assert.Null(ReferentForge.GetPhysicalUIDListForReferentOperationMode(ReferentOperationMode.LinkedElectrodes, oneEarOff, 0));
      Assert.Equal(ReferentOperationMode.Undetermined,
        ReferentForge.GetReferentOperationModeForUIDList(new List<UID> { UID.T5 }, modes, 0, oneEarOff));
    }

    // The job: re-referencing a channel to an ear, or to the linked ears, adds the ear signals
    // with factors that depend on the hardware referent and the channel's side.
    [Fact]
    public void ReferencingFactorsFollowTheHardwareReferent()
    {
      var f = UIDDefaultsEx.GetInvolveFactors(UID.C4, UID.A1, GenericAlign.Right, ReferentOperationMode.Separated);
      Assert.Equal(-1f, f.AAInvolveFactor);
      f = UIDDefaultsEx.GetInvolveFactors(UID.C3, UID.AARF, GenericAlign.Left, ReferentOperationMode.Separated);
      Assert.Equal(0.5f, f.AAInvolveFactor);
      f = UIDDefaultsEx.GetInvolveFactors(UID.C3, UID.A2, GenericAlign.Left, ReferentOperationMode.LinkedElectrodes);
      Assert.Equal(new[] { 0.5f, -0.5f }, new[] { f.A1InvolveFactor, f.A2InvolveFactor });
      f = UIDDefaultsEx.GetInvolveFactors(UID.A1_ACT, UID.A2, GenericAlign.Left, ReferentOperationMode.A1Electrode);
      Assert.Equal(new[] { -1f, -1f }, new[] { f.A1InvolveFactor, f.A2InvolveFactor });
      f = UIDDefaultsEx.GetInvolveFactors(UID.C3, UID.CZ, GenericAlign.Left, ReferentOperationMode.A1Electrode);
      Assert.Equal(new[] { 0f, 0f, 0f }, new[] { f.AAInvolveFactor, f.A1InvolveFactor, f.A2InvolveFactor });
    }

    // The job: montages name electrodes; names and UIDs map both ways, ranges number their
    // members, and the head grid gives the opposite electrode.
    [Fact]
    public void UIDNamesAndOppositesFollowTheDefaults()
    {
      Assert.Equal(UID.FP1, UIDDefaultsEx.GetUIDByName("fp1"));
      Assert.Equal(UID.A1, UIDDefaultsEx.GetUIDByName("M1"));
      Assert.Equal(UID.BIO1, UIDDefaultsEx.GetUIDByName("ECG"));
      Assert.Equal(UID.NOP, UIDDefaultsEx.GetUIDByName("nothing"));
      Assert.Equal("Poly5", UIDDefaultsEx.GetDefaultUIDName(UID.BIO5));
      Assert.Equal("Bio5", UIDDefaultsEx.GetDefaultUIDName(UID.BIO5, 2));
      Assert.Equal(UID.F4, UIDDefaultsEx.GetOppositeUID(UID.F3));
      Assert.Equal(UID.NOP, UIDDefaultsEx.GetOppositeUID(UID.CZ));
      Assert.Equal(UID.BIO3N, UIDDefaultsEx.GetTwinUID(UID.BIO3));
      Assert.True(UIDDefaultsEx.Compare(UID.FP1, UID.O1, UIDDefaultsEx.UIDOrderType.HeadOrder) < 0);
    }
  }
}
