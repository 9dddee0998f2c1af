/*
 * Checks the dashboard trend board: building slots from a layout, linking them to a session's
 * value banks, drawing the board into a bitmap, drawing epochs through an occurrence filler, and
 * publishing the picture into an RTF report. Each test builds the board the same way: config
 * parameters with an advanced-mode layout, a DashboardTrendsCompound over a session, a size, then
 * DashboardBuilder.Rebuild. LinkDataToTrends and Render follow Rebuild, and GetPicturePresentation
 * reads what Render drew.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using Ralvidor.CommonData;
using Ralvidor.CommonData.RtfExport;
using Ralvidor.GARLARAView.Dashboard;
using Ralvidor.ObsaNor;
using Ralvidor.ObsaNor.Depository;
using Ralvidor.Parameters;
using Xunit;

namespace Program.Tests.Dashboard
{
  public class TrendBoardTests
  {
    /// <summary>
    /// The GUID in "N" form gives each document its own temp file name, so repeated runs do not
    /// share a file.
    /// </summary>
    static GARLARADocument NewDocument()
    {
      var doc = new GARLARADocument();
      doc.CreateDocument(Path.Combine(Path.GetTempPath(), "trends-" + Guid.NewGuid().ToString("N") + ".garlara"));
      return doc;
    }

    /// <summary>
    /// Wideness sets the slot's share of the board's height. In the first test, 60 and 40 give slot
    /// heights that differ by 20 pixels. NoChannels keeps the slot free of any channel selection.
    /// </summary>
    static TrendSlotLayout Slot(TrendBaseDataType Type, int InstanceID, int Wideness)
    {
      return new TrendSlotLayout(new TrendKind(Type)) { InstanceID = InstanceID, Wideness = Wideness, ChannelConfigMode = TrendChannelConfigurationMode.NoChannels };
    }

    // A trend board shown (its layout in advanced mode) built from its layout stacks, under the
    // view's scroll bar, the time line, the board's scroller and one slot a trend, in the layout's order and at the layout's heights. Linked to a session, the slot whose kind has a
    // value bank in the session takes it; the other shows the no-data banner, drawn through GDI+
    // into the board's picture.
    [Fact]
    public void TrendBoardBuildsItsSlotsFromTheLayoutAndFillsThemFromTheSessionBanks()
    {
      var doc = NewDocument();
      Session session = doc.GetSession(doc.AddDefaultSession());
      session.Input.State = ProcessingSecureState.Fixed;
      session.ValidateDataBanks();
      // Only a bank of the RND kind is added, so the RND slot finds data and the CTA slot is left
      // with NoData.
      var bank = new DataBankGeneric(new TrendKind(TrendBaseDataType.RND));
      session.Banks.AddValueBank(bank);

      var pars = new DashboardConfigParameters(DashboardMode.TrendSimple);
      pars.Layout = new DashboardLayout { AdvancedModeEnabled = true };
      pars.Layout.InfoAreaEnabled = false;
      pars.Layout.TrendSlotList = new List<TrendSlotLayout> { Slot(TrendBaseDataType.RND, 1, 60), Slot(TrendBaseDataType.CTA, 2, 40) };
      var board = new DashboardTrendsCompound(session, new DataPlotParameters(), new InputDefaultParameters(), pars);
      // With an identity resource lookup, GetErrorString returns the resource key itself, which
      // the NoData check compares against.
      board.GetResourceString_ = s => s;
      board.Size = new Size(400, 180);

      DashboardBuilder.Rebuild(board);
      board.LinkDataToTrends(false);
      board.Render(DashboardUpdateMode.All);

      Assert.Equal(2, board.TrendSlotList.Count);
      Rectangle timeLine = ((DashScroller)board.GetSlot(DashboardBuilder.TimeLineSlotName)).GetInternalArea().Rect;
      Rectangle first = board.TrendSlotList[0].GetInternalArea().Rect;
      Rectangle second = board.TrendSlotList[1].GetInternalArea().Rect;
      // The message lists all three rectangles, so a failure shows the whole vertical stack: the
      // time line, then the first slot, then the second.
      Assert.True(timeLine.Bottom <= first.Top, timeLine + " " + first + " " + second);
      Assert.True(first.Bottom <= second.Top);
      Assert.Equal(20, first.Height - second.Height);

      // On failure, the message shows the slot's error state, which tells why no bank was
      // assigned.
      Assert.True(board.TrendSlotList[0].DataBankAssigned, board.TrendSlotList[0].Layout.ErrorState.ToString());
      Assert.Equal(TrendErrorState.OK, board.TrendSlotList[0].Layout.ErrorState);
      Assert.False(board.TrendSlotList[1].DataBankAssigned);
      Assert.Equal(TrendErrorState.NoData, board.TrendSlotList[1].Layout.ErrorState);
      Assert.Equal("Trends_Banner_ValuesNone", board.GetErrorString(board.TrendSlotList[1].Layout));

      Bitmap picture = null;
      // picture starts as null and comes back through the ref argument holding the board's
      // drawing.
      board.GetPicturePresentation(null, TrendRequestMode.All, ref picture, false);
      Rectangle banner = board.TrendSlotList[1].GetInternalArea().Rect;
      // The pixel 3 px inside the bottom-left corner of the NoData slot must be the banner colour;
      // the same spot in the filled slot must not be.
      Color c = picture.GetPixel(banner.Left + 3, banner.Bottom - 3);
      Assert.Equal(DashScrollerTrend.ErrorBannerColor.ToArgb(), c.ToArgb());
      Rectangle filled = board.TrendSlotList[0].GetInternalArea().Rect;
      Assert.NotEqual(DashScrollerTrend.ErrorBannerColor.ToArgb(), picture.GetPixel(filled.Left + 3, filled.Bottom - 3).ToArgb());

      // The board is disposed before its document is closed.
      board.Dispose();
      doc.CloseDocument();
    }

    // A trend's occurrence filler of the combined zone-and-epoch type draws the record's epochs
    // (shown): the board's picture with it differs from the one without it by the epoch's mark.
    [Fact]
    public void TheZoneAndEpochFillerDrawsTheEpochs()
    {
      string file = Path.Combine(Path.GetTempPath(), "trends-" + Guid.NewGuid().ToString("N") + ".garlara");
      GARLARADocument doc;
      // Borrows the EDF round-trip test's builder for a document with recorded samples, saved at
      // file.
      Session session = Program.Tests.Converters.EdfRoundTripTests.MakeDocument(file, out doc);
      // Adds an epoch spanning 100 to 600 with its indent and points shown, then recalculates
      // offsets and banks so the epoch is part of what the board draws.
      session.AddOccurrenceToDepository(new GraphicOccurrence(GlobalOccurrenceType.Epoch, 100, 600, IntervalVisibilityState.ShowIndend | IntervalVisibilityState.ShowPoints));
      session.Depository.EpochState = 1;
      session.RecalculateOffsets();
      session.ValidateDataBanks();
      session.Banks.AddValueBank(new DataBankGeneric(new TrendKind(TrendBaseDataType.RND)));
      var pictures = new List<Bitmap>();
      // Renders the same board twice, once without the filler and once with it, so any difference
      // between the two pictures comes from the filler.
      foreach (bool filler in new[] { false, true })
      {
        var pars = new DashboardConfigParameters(DashboardMode.TrendSimple);
        pars.Layout = new DashboardLayout { AdvancedModeEnabled = true };
        pars.Layout.InfoAreaEnabled = false;
        pars.Layout.TrendSlotList = new List<TrendSlotLayout> { Slot(TrendBaseDataType.RND, 1, 100) };
        var board = new DashboardTrendsCompound(session, new DataPlotParameters(), new InputDefaultParameters(), pars);
        board.GetResourceString_ = s => s;
        board.Size = new Size(400, 240);
        DashboardBuilder.Rebuild(board);
        // The filler is attached after Rebuild has created the slot and before linking and
        // rendering.
        if (filler)
          board.TrendSlotList[0].AddFiller(new FillerIntervalOccurrences(new List<GlobalOccurrenceType> { GlobalOccurrenceType.GOT_INTERVAL_ZONE_AND_EPOCH }, FillerRenderScope.PartialAndWhole));
        board.LinkDataToTrends(false);
        board.Render(DashboardUpdateMode.All);
        Bitmap picture = null;
        board.GetPicturePresentation(null, TrendRequestMode.All, ref picture, false);
        pictures.Add(picture);
        board.Dispose();
      }
      // Walks every pixel index of the 400 x 240 picture, with x = i % 400 and y = i / 400, and
      // passes if any pixel differs between the two pictures.
      Assert.Contains(Enumerable.Range(0, 400 * 240), i => pictures[0].GetPixel(i % 400, i / 400) != pictures[1].GetPixel(i % 400, i / 400));
      doc.CloseDocument();
      // The file is deleted only after the document is closed.
      File.Delete(file);
    }

    // Published to a report file, the board asked for its own (default) form writes its picture
    // into the open RTF file as a PNG picture after the standard headers, and answers that it
    // gave a bitmap.
    [Fact]
    public void TrendBoardPublishesItsPictureIntoTheReport()
    {
      var pars = new DashboardConfigParameters(DashboardMode.TrendSimple);
      pars.Layout = new DashboardLayout { AdvancedModeEnabled = true };
      pars.Layout.TrendSlotList = new List<TrendSlotLayout> { Slot(TrendBaseDataType.CTA, 1, 50) };
      var doc = NewDocument();
      var board = new DashboardTrendsCompound(doc.GetSession(doc.AddDefaultSession()), new DataPlotParameters(), new InputDefaultParameters(), pars);
      board.Size = new Size(300, 100);
      DashboardBuilder.Rebuild(board);
      // This board is rendered without LinkDataToTrends, so publishing does not wait on any bank.
      board.Render(DashboardUpdateMode.All);

      string file = Path.Combine(Path.GetTempPath(), "report-" + Guid.NewGuid().ToString("N") + ".rtf");
      var dump = new PublishDump(PublishTarget.File, PublishDataFormat.Default, PublishFlags.Visual, 1);
      dump.rtf = new RTFFile(true);
      // The file is opened with code page 1252, which the header check below finds as ansicpg1252.
      Assert.True(dump.rtf.Open(file, 1252));
      dump.rtf.WriteStandardHeaders(dump.CustomColorList);
      // Publishing must answer CF_BITMAP, meaning the board gave its picture rather than some
      // other format.
      Assert.Equal(PublishDataFormat.CF_BITMAP, ((IPublishable)board).PublishTo(dump));
      // The file is read only after Close, so the text checked below is the finished output.
      dump.rtf.Close();

      string rtf = File.ReadAllText(file);
      Assert.StartsWith("{\\rtf1\\ansi\\ansicpg1252", rtf);
      // picw300 and pich100 match the board's 300 x 100 size, so the picture is written at the
      // board's own size.
      Assert.Contains("{\\pict\\pngblip\\picw300\\pich100", rtf);
      Assert.Equal(RTFFileError.OK, dump.rtf.Error);
      Assert.EndsWith("}", rtf);
      board.Dispose();
      doc.CloseDocument();
      File.Delete(file);
    }
  }
}
