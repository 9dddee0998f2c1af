using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Ralvidor.CommonData;
using Ralvidor.EEG9;
using Ralvidor.Essentials;
using Ralvidor.ObsaNor;
using Ralvidor.ObsaNor.Depository;
using Xunit;

namespace Program.Tests.EEGStudio
{
  public partial class DocumentJobsTests
  {
    // The job: the opened document exported to DICOM, as the export wizard hands the whole record
    // to the export manager: the EEG window's frame from the record's start, taken through the
    // frame renderer, is written as a DICOM Part 10 file whose pixel data is the frame (the
    // traces dark on the light page); the view, back on its screen renderer, draws its labels again
    // (their sprites went with the frame renderer). A markers' selection's frame starts at its start
    // (one past half the record was read as a time within the selection: no file was written).
    [Theory]
    [InlineData(0)]
    [InlineData(450)]
    public void ExportsTheOpenedDocumentToDicom(int start)
    {
      var doc = (GARLARADocument)Call(form, "DocumentFile");
      var session = (Session)Call(Window, "GetBoundSession");
      var par = (ExportTypeParametersDICOM)Config.Data.ExportPar.GetParameters(ForeignDataFileType.DICOM, true);
      par.ImageWidth = 320;
      par.ImageHeight = 200;
      par.FullFileName = Path.Combine(dir, "out", "rec.dcm");
      var wholeRecord = new GraphicOccurrence(GlobalOccurrenceType.WholeRecord, 0, session.Parameters.TotalExpandedSampleCountMax,
        IntervalVisibilityState.Active | IntervalVisibilityState.Visible);
      if (start > 0)
      {
        wholeRecord = new GraphicOccurrence(GlobalOccurrenceType.Markers) { Tail = new OccurrenceTail(start, 700) };
        wholeRecord.Tail.CollapsedOffsetStop = 700;
        wholeRecord.Tail.IntervalState = (int)(IntervalMode.Legal | IntervalMode.Occurrence);
        session.AddOccurrenceToDepository(wholeRecord);
      }
      string messages = "";
      MainWindowJobsTests.WhileShown("MBox", box => messages += ((System.Windows.Forms.Control)Call(box, "labelDetailsText")).Text,
        () => Assert.True(ExportManager.StartExport(doc, session, par, new List<Occurrence> { wholeRecord }, ExternalApplicationMode.None), "export"));
      Assert.Equal("", messages);

      byte[] file = File.ReadAllBytes(par.FullFileName);
      Assert.Equal("DICM", System.Text.Encoding.ASCII.GetString(file, 128, 4));
      int at = Enumerable.Range(132, file.Length - 144).Last(i => file[i] == 0xE0 && file[i + 1] == 0x7F && file[i + 2] == 0x10 && file[i + 3] == 0x00);
      int length = BitConverter.ToInt32(file, at + 8);
      Assert.Equal(320 * 200 * 3, length);
      byte[] pixels = file.Skip(at + 12).Take(length).ToArray();
      Assert.Contains(Enumerable.Range(0, length / 3), p => pixels[p * 3] < 80 && pixels[p * 3 + 1] < 80 && pixels[p * 3 + 2] < 80);
      Assert.Contains(Enumerable.Range(0, length / 3), p => pixels[p * 3] > 200 && pixels[p * 3 + 1] > 200 && pixels[p * 3 + 2] > 200);
      // The record from the interval's start: the trace runs from the derivation panel's edge (on the bottom row, the
      // first column past the panel's colour) for the rest of the record at the frame's scale (the screen's page over its width).
      var view = (Ralvidor.GARLARAView.PlotView)Call(Window, "mview");
      double span = view.TicToViewX(Converters.EdfRoundTripTests.Ticks - start) * 320.0 / view.Renderer.ViewArea.Width;
      int edge = Enumerable.Range(0, 320).First(x => pixels[(199 * 320 + x) * 3] != pixels[199 * 320 * 3]);
      int end = Enumerable.Range(0, 320).Last(x => Enumerable.Range(0, 200).Any(y => pixels[(y * 320 + x) * 3] < 80));
      Assert.InRange(end - edge, span - 3, span + 3);
      var sprites = view.Renderer.SpriteList;
      Assert.Contains(sprites, s => s.Occurrence_Link != null && s.Occurrence_Link.Text == "flash");
      // Each exported image is an instance of its own: a second file has another SOP Instance UID (0008,0018).
      Func<byte[], int> uidAt = f => Enumerable.Range(132, f.Length - 140).First(i => f[i] == 8 && f[i + 1] == 0 && f[i + 2] == 0x18 && f[i + 3] == 0);
      Func<byte[], string> instanceUid = f => System.Text.Encoding.ASCII.GetString(f, uidAt(f) + 8, BitConverter.ToUInt16(f, uidAt(f) + 6));
      par.FullFileName = Path.Combine(dir, "out", "rec2.dcm");
      Assert.True(ExportManager.StartExport(doc, session, par, new List<Occurrence> { wholeRecord }, ExternalApplicationMode.None), "export");
      Assert.NotEqual(instanceUid(file), instanceUid(File.ReadAllBytes(par.FullFileName)));
    }

    // The job: Export on a new document, not yet kept in a file, opens the wizard with no file named.
    [Fact]
    public void TheExportWizardOpensOnANewDocument()
    {
      Call(form, "CloseGARLARADocument");
      Assert.True((bool)Call(form, "CreateAndOpenGARLARADocument", new object[] { null }));
      string path = null;
      MainWindowJobsTests.WhileShown("ExportWizardDlg", dlg => path = ((System.Windows.Forms.TextBox)Call(dlg, "textPath")).Text,
        () => Call(form, "ExportDialog"));
      Assert.Equal("", path);
    }
  }
}
