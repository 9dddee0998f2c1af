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
        Gallery programs = Ribbon.TabPages.Cast<Control>().SelectMany(Descendants).OfType<Gallery>()
          .Single(g => g.DataSource == Call(form, "FlashStimProgramGallerySource"));
        GalleryItemControl manual = programs.Popup.Controls.OfType<GalleryItemControl>()
          .Single(c => ((GalleryValue<FlashStimProgram>)c.GalleryItem).Value.Parameters.ServiceID == "manual");
        typeof(Gallery).GetMethod("ItemClicked", Any).Invoke(programs, new object[] { manual, new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0) });
        Controller["FLASHSTART"].Execute();
        WaitFor(() => session.Depository.Occurrences.OfType<GraphicOccurrence>().Any(o => o.Text == "10 " + CommonStrings.Herz));
        Controller["FLASHSTOP"].Execute();
        Assert.Equal(StimulationState.Off, Call(Call(Studio.GetType("Ralvidor.EEG9.Program"), "DeviceController"), "StimState"));
      }
      finally { StopInput(); }
    }
  }
}
