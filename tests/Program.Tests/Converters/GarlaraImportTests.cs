/*
 * Opens a document through the GARLARA import processor, counts its sessions, removes the only
 * one, and checks after finalizing that the saved file has no sessions and no .bin parts left.
 */
using System;
using System.IO;
using System.IO.Packaging;
using System.Linq;
using Ralvidor.Converters.Import;
using Ralvidor.ObsaNor;
using Xunit;

namespace Program.Tests.Converters
{
  public class GarlaraImportTests : IDisposable
  {
    readonly string dir = Path.Combine(Path.GetTempPath(), "gi-" + Guid.NewGuid().ToString("N"));

    public GarlaraImportTests() { Directory.CreateDirectory(dir); }

    public void Dispose() { Directory.Delete(dir, true); }

    // The job: the GARLARA processor opens a document, counts its sessions and removes one with
    // its binary parts; closing saves the change.
    [Fact]
    public void CountsAndRemovesSessions()
    {
      GARLARADocument doc;
      string file = Path.Combine(dir, "rec.garlara");
      EdfRoundTripTests.MakeDocument(file, out doc);
      doc.CloseDocument();

      var import = new ImportDataProcessorGARLARA(file, null, null);
      Assert.True(import.InitializeFileProcessing());
      Assert.Equal(1, import.PerformOperation(GARLARAProcessOperationCode.SessionCount));
      import.PerformOperation(GARLARAProcessOperationCode.SessionRemove, 0);
      // The change must be flagged here, because finalizing relies on it to write the document
      // back.
      Assert.True(import.SourceChanged);
      import.FinalizeFileProcessing();

      var again = new GARLARADocument();
      Assert.True(again.OpenDocument(file, false));
      Assert.Empty(again.root.Sessions);
      // Each session's samples sit in a .bin part of the package, so none may survive the removal.
      Assert.DoesNotContain(again.Filepackage.GetParts(), p => p.Uri.OriginalString.EndsWith(".bin"));
      again.CloseDocument();
    }
  }
}
