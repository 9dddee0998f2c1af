using System;
using System.IO;
using System.Text;
using Ralvidor.CommonData;
using Ralvidor.Converters.Import;
using Ralvidor.Essentials;
using Xunit;

namespace Program.Tests.Converters
{
  public class EdfImportErrorTests : IDisposable
  {
    readonly string dir = Path.Combine(Path.GetTempPath(), "edfbad-" + Guid.NewGuid().ToString("N"));

    public EdfImportErrorTests() { Directory.CreateDirectory(dir); }

    public void Dispose() { Directory.Delete(dir, true); }

    // An EDF file with a broken header is refused with the importer's own code, run as EEGStudio's
    // import manager runs it, and leaves no document: a channel table that does not parse gives
    // the header error its catch sets (EDF+'s parse error), a record duration that does not parse
    // the malformed-file error; each code has its name, which the message shows beside its number.
    [Theory]
    [InlineData(252, "x   ", EEG9ErrorCode.EDPLUS_PARSE_ERROR)]
    [InlineData(244, "1.x     ", EEG9ErrorCode.FileReadMalformed)]
    public void BrokenHeaderIsRefused(int offset, string text, EEG9ErrorCode expected)
    {
      byte[] bytes = EdfFileDefTests.EdfHeader();
      Encoding.ASCII.GetBytes(text).CopyTo(bytes, offset);
      string edf = Path.Combine(dir, "bad.edf"), target = Path.Combine(dir, "bad.garlara");
      File.WriteAllBytes(edf, bytes);

      var importer = new ImportDataProcessorEDF(edf, target, new ImportTypeParametersBase(ForeignDataFileType.EDF), EDFImportMode.ApplyMappingTable, null);
      Assert.True(importer.InitializeFileProcessing());
      importer.ProcessDataInterval();
      importer.FinalizeFileProcessing();

      Assert.Equal(expected, importer.ErrorCode);
      Assert.True(Enum.IsDefined(typeof(EEG9ErrorCode), importer.ErrorCode));
      Assert.False(File.Exists(target));
    }
  }
}
