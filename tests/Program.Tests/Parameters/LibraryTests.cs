using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Ralvidor.CommonData;
using Ralvidor.CommonData.XmlSerialization;
using Ralvidor.Parameters;
using Xunit;

namespace Program.Tests.Parameters
{
  public class LibraryTests : IDisposable
  {
    readonly string dir = Path.Combine(Path.GetTempPath(), "library-" + Guid.NewGuid().ToString("N"));

    public void Dispose()
    {
      if (Directory.Exists(dir)) Directory.Delete(dir, true);
    }

    static List<string> Files(string path)
    {
      return Directory.Exists(path) ? Directory.GetFiles(path).ToList() : null;
    }

    // A library as the program sets one up: enabled, pointed at its folder, listing its files.
    static T Open<T>(T library, string path) where T : LibraryBase
    {
      library.Enabled = true;
      library.BaseLibraryPath = path;
      library.GetFilesMethod = Files;
      library.GetOrderFileMethod = p => Path.Combine(p, LibraryBase.OrderFileName);
      return library;
    }

    void WriteFir(string name, string title, int rating, int version = 100)
    {
      File.WriteAllText(Path.Combine(dir, name + ".xml"),
        "<?xml version=\"1.0\"?><FirSpecification Version=\"" + version + "\" Order=\"256\" LowPass=\"1\" HighPass=\"4\">" +
        "<Parameters Name=\"" + title + "\" Rating=\"" + rating + "\" /></FirSpecification>");
    }

    // The job: rescan a folder of item files, sort by rating, sync (writes the items and the
    // order file, drops files that hold no item), and a new library keeps the order.
    [Fact]
    public void RescansSortsAndSyncsAFolderOfItems()
    {
      Directory.CreateDirectory(dir);
      WriteFir("b", "Second", 7);
      WriteFir("a", "First", 3);
      WriteFir("c", "Third", 9);
      File.WriteAllText(Path.Combine(dir, "broken.xml"), "<FirSpecification Version=\"100\"><Para");

      var library = Open(new FirSpecificationLibrary(), dir);
      Assert.True(library.Rescan());
      Assert.True(library.PostRescan(LibrarySortMode.ByRating));
      Assert.Equal(new[] { "First", "Second", "Third" }, library.Select(f => f.Parameters.Name));
      Assert.Equal("a", library.GetItem(0).Parameters.CompactFileName);
      Assert.Equal(256, library.GetItem(0).Order);

      library.Sync();
      Assert.False(File.Exists(Path.Combine(dir, "broken.xml")));
      Assert.True(File.Exists(Path.Combine(dir, LibraryBase.OrderFileName)));

      // The user moves "Third" to the top; the order survives a fresh start.
      library.GetItem(2).Parameters.Rating = -1;
      library.UpdateItemListOrder();
      library.Sync();

      var reopened = Open(new FirSpecificationLibrary(), dir);
      reopened.Rescan();
      reopened.PostRescan(LibrarySortMode.UserDefined);
      Assert.Equal(new[] { "Third", "First", "Second" }, reopened.Select(f => f.Parameters.Name));
    }

    // The job: built-in service items are there after a rescan, written by Sync, and a Verify
    // clears their files so that the next start builds them afresh.
    [Fact]
    public void ServiceItemsArePresentAfterARescan()
    {
      var library = Open(new SleepStageSetLibrary(), dir);
      library.Rescan();
      library.PostRescan(LibrarySortMode.ByRating);
      var ids = library.Select(s => s.Parameters.ServiceID).ToList();
      Assert.Equal(new[] { "adult", "baby", "child" }, ids.OrderBy(i => i));
      Assert.Equal(13, library.GetServiceItem("adult", false, false, true).AgeFrom);
      Assert.Equal("child", library.GetSleepStageSet(365 * 5).Parameters.ServiceID);

      library.Sync();
      Assert.Equal(3, Directory.GetFiles(dir, "*.xml").Length);
      var reread = Open(new SleepStageSetLibrary(), dir);
      reread.Rescan();
      Assert.Equal(7, reread.GetServiceItem("adult", false, false, true).Entries.Count);

      reread.Verify();
      Assert.Empty(Directory.GetFiles(dir, "*.xml"));
    }

    // A library whose order file names none of its items (an empty folder, as a start finds
    // one) reads the file and writes it anew on the next sync: the read leaves it closed.
    [Fact]
    public void AnOrderFileReadByAnEmptyLibraryIsWrittenAgainBySync()
    {
      Directory.CreateDirectory(dir);
      string order = Path.Combine(dir, LibraryBase.OrderFileName);
      File.WriteAllText(order, "gone\r\n");
      var library = Open(new FirSpecificationLibrary(), dir);
      library.Rescan();
      library.PostRescan(LibrarySortMode.ByOrderFile);
      library.Sync();
      Assert.Equal("", File.ReadAllText(order));
    }

    // A broken or outdated item file is skipped by a rescan and reported in ElementReadError.
    [Fact]
    public void ABrokenItemFileIsSkippedAndReported()
    {
      Directory.CreateDirectory(dir);
      File.WriteAllText(Path.Combine(dir, "broken.xml"), "<FirSpecification Version=\"100\"><Para");
      WriteFir("old", "Old", 1, version: 5);
      var library = Open(new FirSpecificationLibrary(), dir);
      var xml = XmlSerializerService.GetXmlSerializer<FirSpecification>();

      string error = null;
      Assert.Null(library.ReadLibraryItem(xml, Path.Combine(dir, "broken.xml"), ref error));
      Assert.StartsWith("Parse error: ", error);
      Assert.Null(library.ReadLibraryItem(xml, Path.Combine(dir, "old.xml"), ref error));
      Assert.Equal("Version fail. Extracted: 5 Required: 100", error);

      library.Rescan();
      Assert.Empty(library);

      // An item file whose extension is in capitals is passed over by Verify, not read as null.
      WriteFir("upper", "Upper", 2);
      File.Move(Path.Combine(dir, "upper.xml"), Path.Combine(dir, "upper.XML"));
      Assert.True(library.Verify());
    }
  }
}
