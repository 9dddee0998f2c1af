using System.Collections.Generic;
using Ralvidor.CommonData;
using Xunit;

namespace Program.Tests.CommonData
{
  public class PlugInCommandLineTests
  {
    // The job: a plug-in's command line is split into tokens whose %-placeholders are filled in;
    // a quoted part with blanks stays one token, quotes included.
    [Fact]
    public void CommandLineSplitsAtBlanksOutsideQuotes()
    {
      var list = new List<string>();
      new PlugInDescription().GetParameterList(list, "-o  \"C:\\My Data\\x.edf\" %EDF");
      Assert.Equal(new[] { "-o", "\"C:\\My Data\\x.edf\"", "%EDF" }, list);
    }
  }
}
