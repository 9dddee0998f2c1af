using System;
using System.IO;
using System.Text.RegularExpressions;
using Ralvidor.CommonData.RtfExport;
using Xunit;

namespace Program.Tests.CommonData
{
  public class RtfTableTests
  {
    // A table wider than the format allows is written as sub-tables that each repeat the first
    // column; the last one is topped up from the one before to its minimum width: 1 + 8 columns
    // at most 6 a table, at least 5 in the last, give two tables of 5 columns, 4 + 4 data columns.
    [Fact]
    public void WideTableIsSplitIntoSubTablesRepeatingTheFirstColumn()
    {
      string file = Path.Combine(Path.GetTempPath(), "table-" + Guid.NewGuid().ToString("N") + ".rtf");
      var rtf = new RTFFile(true);
      Assert.True(rtf.Open(file, 1252));
      rtf.WriteStandardHeaders();
      var format = new RTFFile.TableFormat { max_cols_in_subtable = 6, min_cols_to_use_subtables = 5, min_cols_in_last_subtable = 5, BaseWidth = 5000 };
      rtf.WriteTableSmart("Lead\ta\tb\tc\td\te\tf\tg\th\t\nFp1\t1\t2\t3\t4\t5\t6\t7\t8\t\n", rtf.GetStandardTableLayout(), format);
      rtf.Close();

      string text = File.ReadAllText(file);
      File.Delete(file);
      Assert.Equal(4, Regex.Matches(text, @"\\row ").Count);
      Assert.Equal(2, Regex.Matches(text, @" Lead\\cell ").Count);
      Assert.Equal(2, Regex.Matches(text, @" Fp1\\cell ").Count);
      Assert.Equal(20, Regex.Matches(text, @"\\cellx").Count);
      Assert.Matches(@" d\\cell \\row .* e\\cell ", text);
      Assert.Matches(@"\\clshdng1500.*\\cellx1000", text);
    }
  }
}
