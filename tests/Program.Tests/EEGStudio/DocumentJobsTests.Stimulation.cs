using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Ralvidor.CommonData;
using Ralvidor.CommonData.GallerySupport;
using Ralvidor.EEG9;
using Ralvidor.Essentials;
using Ralvidor.Hardware;
using Ralvidor.ObsaNor;
using Ralvidor.ObsaNor.Depository;
using Ralvidor.Parameters;
using Xunit;
using Gallery = Elegant.Ui.Gallery;
using GalleryItemControl = Elegant.Ui.GalleryItemControl;

namespace Program.Tests.EEGStudio
{
  public partial class DocumentJobsTests
  {
    // The job: with the simulated photic stimulator beside the amplifier, the manual flash program
    // picked in the ribbon's flash program gallery and FLASHSTART during a recording: the
    // stimulator's flashes reach the amplifier's event channel and the stimulation's label (its
    // frequency) is placed in the record; FLASHSTOP ends it.
    [Fact]
    public void PhoticStimulationDuringARecordingPlacesItsLabel()
    {
      // The flash program library as the program's start enables it, with its manual program.
      Call(Studio.GetType("Ralvidor.EEG9.Program"), "InitLibraries");
      object lib = Call(Studio.GetType("Ralvidor.EEG9.Program"), "FlashStimProgList");
      Call(lib, "GetServiceItem", "manual", true, false, true, AddItemFlags.None);
      Config.Data.InputDefPar.AuxDevDesc = new List<DeviceDescription> { Simulator(HardwareClassID.FLASH) };
      Session session = RecordNewDocument();
      try
      {
        ClickGalleryItem("FlashStimProgramGallerySource", item => ((GalleryValue<FlashStimProgram>)item).Value.Parameters.ServiceID == "manual");
        Controller["FLASHSTART"].Execute();
        WaitFor(() => session.Depository.Occurrences.OfType<GraphicOccurrence>().Any(o => o.Text == "10 " + CommonStrings.Herz));
        Controller["FLASHSTOP"].Execute();
        Assert.Equal(StimulationState.Off, Call(Call(Studio.GetType("Ralvidor.EEG9.Program"), "DeviceController"), "StimState"));
      }
      finally { StopInput(); }
    }

    // The job: with the simulated sound stimulator beside the amplifier, the manual sound program
    // picked in the ribbon's sound program gallery, its period in the period gallery and AUDIOSTART
    // during a recording: the stimulator's sounds reach the amplifier's event channel and the
    // stimulation's label (its tone) is placed in the record; AUDIOSTOP ends it.
    [Fact]
    public void AcousticStimulationDuringARecordingPlacesItsLabel()
    {
      Call(Studio.GetType("Ralvidor.EEG9.Program"), "InitLibraries");
      object lib = Call(Studio.GetType("Ralvidor.EEG9.Program"), "AudioStimProgList");
      Call(lib, "GetServiceItem", "manual", true, false, true, AddItemFlags.None);
      Config.Data.InputDefPar.AuxDevDesc = new List<DeviceDescription> { Simulator(HardwareClassID.AUDIO) };
      Session session = RecordNewDocument();
      try
      {
        ClickGalleryItem("AudioStimProgramGallerySource", item => ((GalleryValue<AudioStimProgram>)item).Value.Parameters.ServiceID == "manual");
        ClickGalleryItem("AudioPeriodGallerySource", item => ((GalleryValue<int>)item).Value == 1);
        Controller["AUDIOSTART"].Execute();
        WaitFor(() => session.Depository.Occurrences.OfType<GraphicOccurrence>().Any(o => o.Text == "500 " + CommonStrings.Herz));
        Controller["AUDIOSTOP"].Execute();
        Assert.Equal(StimulationState.Off, Call(Call(Studio.GetType("Ralvidor.EEG9.Program"), "DeviceController"), "StimState"));
      }
      finally { StopInput(); }
    }

    // The job: a looped flash program whose entries are all switched off, started during a recording,
    // finds none to run and stops after one pass over them (it went round them for ever, the interface hung).
    [Fact]
    public void ALoopedProgramWithNoEntryOnStopsAtItsStart()
    {
      Call(Studio.GetType("Ralvidor.EEG9.Program"), "InitLibraries");
      object lib = Call(Studio.GetType("Ralvidor.EEG9.Program"), "FlashStimProgList");
      Call(lib, "GetServiceItem", "manual", true, false, true, AddItemFlags.None);
      Config.Data.InputDefPar.AuxDevDesc = new List<DeviceDescription> { Simulator(HardwareClassID.FLASH) };
      RecordNewDocument();
      ClickGalleryItem("FlashStimProgramGallerySource", item => ((GalleryValue<FlashStimProgram>)item).Value.Parameters.ServiceID == "manual");
      var program = (FlashStimProgram)Call(lib, "ActiveItem");
      var on = program.Entries.Where(e => e.Enabled).ToList();
      bool loop = program.Loop;
      try
      {
        program.Loop = true;
        on.ForEach(e => e.Enabled = false);
        Controller["FLASHSTART"].Execute();
        Assert.Equal(StimulationState.Off, Call(Call(Studio.GetType("Ralvidor.EEG9.Program"), "DeviceController"), "StimState"));
      }
      finally
      {
        program.Loop = loop;
        on.ForEach(e => e.Enabled = true);
        StopInput();
      }
    }

    // The job: the stimulation's start commands run only for their auxiliary device, as its keys start
    // them: FLASHSTART for the photic stimulator, AUDIOSTART for the sound one.
    [Fact]
    public void EachStimulationStartsOnlyForItsAuxiliaryDevice()
    {
      foreach (HardwareClassID aux in new[] { HardwareClassID.FLASH, HardwareClassID.AUDIO })
      {
        Config.Data.InputDefPar.AuxDevDesc = new List<DeviceDescription> { Simulator(aux) };
        Call(form, "UpdateCommands");
        Assert.Equal(aux == HardwareClassID.FLASH, Controller["FLASHSTART"].Enabled);
        Assert.Equal(aux == HardwareClassID.AUDIO, Controller["AUDIOSTART"].Enabled);
      }
    }

    /// <summary>A click on the item of the ribbon's gallery (in its popup or in itself) over the form's list of that name.</summary>
    void ClickGalleryItem(string Source, System.Func<object, bool> Item)
    {
      Gallery gallery = Ribbon.TabPages.Cast<Control>().SelectMany(Descendants).OfType<Gallery>()
        .Single(g => g.DataSource == Call(form, Source));
      GalleryItemControl control = gallery.Popup.Controls.Cast<Control>().Concat(gallery.Controls.Cast<Control>())
        .OfType<GalleryItemControl>().Single(c => Item(c.GalleryItem));
      typeof(Gallery).GetMethod("ItemClicked", Any).Invoke(gallery, new object[] { control, new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0) });
    }
  }
}
