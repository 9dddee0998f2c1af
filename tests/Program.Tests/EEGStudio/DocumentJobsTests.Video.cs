using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Program.Tests.Media;
using Ralvidor.CommandManagement;
using Ralvidor.CommonData;
using Ralvidor.EEG9;
using Ralvidor.Essentials;
using Ralvidor.Hardware;
using Ralvidor.ObsaNor;
using Ralvidor.ObsaNor.Depository;
using Xunit;

namespace Program.Tests.EEGStudio
{
  // The video jobs of the document form: its Video page's commands and video windows, over a document
  // with a video track, the camera's settings and the capture, as EEGStudio runs them from its folder.
  public partial class DocumentJobsTests
  {
    const int VideoTicks = 740;

    /// <summary>
    /// Runs the job in EEGStudio's folder, the program's working directory, where MediaCore finds the
    /// media libraries (the build's "Media\" folder) and starts mkvmerge.
    /// </summary>
    static void InStudioFolder(Action job)
    {
      string before = Environment.CurrentDirectory;
      Environment.CurrentDirectory = Path.GetFullPath(Path.Combine(Path.GetDirectoryName(typeof(DocumentJobsTests).Assembly.Location),
        "../../../../../Ralvidor.EEG9/bin/Debug/net48"));
      try
      {
        // As the program's start looks for them.
        Call(Studio.GetType("Ralvidor.EEG9.MediaCore"), "Preinit");
        job();
      }
      finally { Environment.CurrentDirectory = before; }
    }

    /// <summary>
    /// Gives the document a track 1 of a 3 s video (VideoTicks long from its start) as the capture
    /// stores a segment: its temporary file in the session's media folder, then its times and its
    /// final file, or with Temporary as a recording left unfinished; reopens it for video (EEGStudio's layout).
    /// </summary>
    MediaSegment AddVideoTrack(string video, SegmentRecordState state = SegmentRecordState.Stopped, long start = 0, long stop = VideoTicks)
    {
      Call(form, "CloseGARLARADocument");
      GARLARADocument doc = Reopen(file);
      Session session = doc.GetSession(0);
      doc.ReconcileBinaries(session, 0);
      // A recording's start, which the camera's times are taken against.
      session.Info.SetStartDateTime(new DateTime(2026, 1, 2, 10, 0, 0));
      session.Depository.MediaInfo = new MediaInformation();
      var camera = new MediaDeviceDescription { DeviceType = MediaDeviceDescriptionType.CameraOnvif, Name = "camera", DeviceUri = new Uri("http://127.0.0.1/onvif/device_service") };
      MediaSegment segment = session.Depository.CreateMediaSegment(MediaSegmentType.VideoInput, session.Depository.MediaInfo.GetMediaDeviceParametersDeviceID(camera), 1);
      MediaPath temporary = session.GetMediaPath(true, null, 1, null);
      Assert.True(temporary.BasePath.CheckPath(true));
      File.Copy(video, temporary.FullFileName);
      segment.TempMediaPath = temporary;
      segment.AbsoluteStartTime = session.Info.GlobalRecStartDateTime;
      segment.ExpandedOffsetStart = segment.ExpandedInputOffsetStart = start;
      segment.ExpandedOffsetStop = segment.ExpandedInputOffsetStop = stop;
      segment.RecState = state;
      session.Depository.AddMediaSegment(segment);
      string final = null;
      if (state == SegmentRecordState.Stopped)
        Assert.True(segment.FinalizeFile(ref final));
      var markers = new GraphicOccurrence(GlobalOccurrenceType.Markers) { Tail = new OccurrenceTail(100, 700) };
      markers.Tail.CollapsedOffsetStop = 700;
      markers.Tail.IntervalState = (int)(IntervalMode.Legal | IntervalMode.Occurrence);
      session.AddOccurrenceToDepository(markers);
      doc.SaveDocument();
      doc.CloseDocument();
      var options = new OpenDocumentOptions { MethodID = ExaminationMethodId.EEGStudio };
      Assert.True((bool)Call(form, "OpenDocument", file, options, false));
      return segment;
    }

    object MediaMan { get { return Call(form, "MediaMan"); } }
    Session VideoSession { get { return (Session)Call(MediaMan, "BoundSession"); } }

    /// <summary>The view's picture on the screen (the part of it the screen holds).</summary>
    static Bitmap Shot(Control view)
    {
      Rectangle shown = Rectangle.Intersect(view.RectangleToScreen(view.ClientRectangle), Screen.PrimaryScreen.Bounds);
      var shot = new Bitmap(shown.Width, shown.Height);
      using (Graphics g = Graphics.FromImage(shot))
        g.CopyFromScreen(shown.Location, Point.Empty, shown.Size);
      return shot;
    }

    /// <summary>Runs the command as its button does, the form's commands set anew first.</summary>
    void Run(string command)
    {
      Call(form, "UpdateCommands");
      Assert.True(Controller[command].Enabled, command);
      Controller[command].Execute();
      Application.DoEvents();
    }

    // The job: a document with a video track shows it in its first video window beside the EEG, the
    // file opened and its picture linked to the window; it plays as the EEG view scrolls, steps a frame
    // on, and plays at twice the speed.
    [Fact]
    public void TheVideoTrackPlaysInTheVideoWindowStepsAndChangesSpeed()
    {
      InStudioFolder(delegate
      {
        AddVideoTrack(MediaFiles.MakeVideo(dir, "camera.mkv", 3));
        Run("VID_WND1");
        WaitFor(() => Call(Call(MediaMan, "GetRegisteredVideoContainer", 0), "GetActiveController") != null);
        object player = Call(Call(MediaMan, "GetRegisteredVideoContainer", 0), "GetActiveController");
        Assert.True((bool)Call(player, "FileOpened") && (bool)Call(player, "Linked"), player + " " + Call(player, "ErrorState") + " " + Call(Studio.GetType("Ralvidor.EEG9.MediaCore"), "ErrorState"));
        Assert.InRange((double)Call(player, "TimeLength"), 2500, 3500);

        // A short screen, so that the view scrolls along the 3 s record as it plays.
        for (int i = 0; i < 3; i++)
          Run("SPEEDINC");
        // The form on the screen (each test's form opens further down).
        ((Form)form).Location = Point.Empty;
        Application.DoEvents();
        var view = (Control)Call(Window, "mview");
        Bitmap before = Shot(view);
        Run("VID_PLAY");
        Assert.True((bool)Call(MediaMan, "Playing"));
        // The view scrolls with the video until its screen reaches the record's end, and the playback stops there.
        WaitFor(() => !(bool)Call(MediaMan, "Playing"));
        Assert.InRange(VideoSession.Parameters.PlaybackStatus.CurrentMediaExpandedOffset, 100, Converters.EdfRoundTripTests.Ticks);
        // The screen shows the scrolled view (once drawn: under load the view's last frame comes later).
        WaitFor(delegate
        {
          Bitmap after = Shot(view);
          return Enumerable.Range(0, after.Width / 4).Any(x => Enumerable.Range(0, after.Height / 4).Any(y => before.GetPixel(x * 4, y * 4) != after.GetPixel(x * 4, y * 4)));
        });

        // The playback's pause ends (the view's scroll, which ended it, waits for this thread to switch
        // itself off before the time controller pauses), and the time controller's thread stops at its
        // next turn: the position stands.
        WaitFor(() => Call(MediaMan, "PlaybackState").ToString() == "Pause" && (bool)Call(Call(MediaMan, "TimeController"), "Paused"));
        long at = VideoSession.Parameters.PlaybackStatus.CurrentMediaExpandedOffset;
        Run("VID_STEPF");
        // A step is 40 ms (10 samples at 250 Hz), to the frame there.
        Assert.InRange(VideoSession.Parameters.PlaybackStatus.CurrentMediaExpandedOffset, at + 1, at + 12);
        Run("VID_SPEEDUP");
        Assert.Equal(2.0, Config.Data.MediaPar.SpeedFactor);
        Run("VID_SPEED");
        Assert.Equal(1.0, Config.Data.MediaPar.SpeedFactor);
        // The step's scroll ends (its playback paused) while the document is open: a test after this
        // one closes it.
        WaitFor(() => Call(MediaMan, "PlaybackState").ToString() == "Pause");
      });
    }

    // The job: a document closed as its playback reaches the track's end closes (the view's scroll,
    // ending on its own thread, pauses the playback through the EEG window, which is still there).
    [Fact]
    public void ADocumentClosedAsItsPlaybackEndsCloses()
    {
      InStudioFolder(delegate
      {
        AddVideoTrack(MediaFiles.MakeVideo(dir, "camera.mkv", 3));
        Run("VID_WND1");
        for (int i = 0; i < 3; i++)
          Run("SPEEDINC");
        Run("VID_PLAY");
        WaitFor(() => !(bool)Call(MediaMan, "Playing"));
        Call(form, "CloseGARLARADocument");
        Application.DoEvents();
        Assert.Null(Call(form, "DocumentFile"));
        Assert.Equal("Pause", Call(MediaMan, "PlaybackState").ToString());
      });
    }

    // The job: paused inside the track, StepForward and StepBackward move the frame (the media's clock)
    // and the view 40 ms (10 samples at 250 Hz) either way.
    [Fact]
    public void AStepMovesTheFrameAndTheView40MsEitherWay()
    {
      InStudioFolder(delegate
      {
        // The track from 0.4 s: no interval is found before a track's first sample.
        AddVideoTrack(MediaFiles.MakeVideo(dir, "camera.mkv", 3), SegmentRecordState.Stopped, 100);
        Run("VID_WND1");
        // A short screen, so that the view can follow the steps.
        for (int i = 0; i < 3; i++)
          Run("SPEEDINC");
        // Into the track.
        Run("VID_STEPF");
        MediaPlaybackStatus status = VideoSession.Parameters.PlaybackStatus;
        object clock = Call(MediaMan, "TimeController");
        long at = status.CurrentMediaCollapsedOffset;
        foreach (int step in new[] { 1, 1, -1 })
        {
          long ms = (long)Call(clock, "StraightMilliseconds");
          Run(step > 0 ? "VID_STEPF" : "VID_STEPB");
          at += 10 * step;
          Assert.Equal(at, status.CurrentMediaCollapsedOffset);
          Assert.Equal(ms + 40 * step, (long)Call(clock, "StraightMilliseconds"));
          Assert.Equal(at, VideoSession.Parameters.ViewTick);
        }
      });
    }

    // The job: cut to the markers, the track keeps the video between them (from the key frame before
    // the left one) in a file of its own; the document keeps the cut track.
    [Fact]
    public void CutToMarkersKeepsTheVideoBetweenTheMarkers()
    {
      InStudioFolder(delegate
      {
        AddVideoTrack(MediaFiles.MakeVideo(dir, "camera.mkv", 3));
        Run("VID_WND1");
        MainWindowJobsTests.WhileShown("MBox", box => box.DialogResult = DialogResult.Yes, () => Run("VID_CUTMARKERS"));

        MediaSegment cut = VideoSession.Depository.MediaInfo.Segments.Single();
        Assert.InRange(cut.ExpandedOffsetStart, 90, 100);
        Assert.InRange(cut.ExpandedOffsetStop, 695, 705);
        string cutFile = VideoSession.GetMediaPath(false, cut.CompactFileName).FullFileName;
        var length = new MediaLibrary.MediaSegment();
        length.Open(cutFile);
        Assert.InRange(length.GetDuration().TotalSeconds, 2.2, 2.5);
        length.Close();
        Call(form, "CloseGARLARADocument");
        Assert.Equal(cut.CompactFileName, Reopen(file).GetSession(0).Depository.MediaInfo.Segments.Single().CompactFileName);
      });
    }

    // The job: the Video page's export (the export wizard, its video format over the markers' selection)
    // renders the EEG window with the track's picture (in its corner, at the record's time) into a video file of that length.
    [Fact]
    public void TheVideoExportRendersTheSelectionWithItsVideo()
    {
      InStudioFolder(delegate
      {
        // A second of video from 1.6 s of the record; the selection runs from 0.4 s.
        AddVideoTrack(MediaFiles.MakeVideo(dir, "camera.mkv", 1), SegmentRecordState.Stopped, 400, 650);
        string exported = Path.Combine(dir, "export.mp4");
        MainWindowJobsTests.WhileShown("ExportWizardDlg", dlg =>
        {
          var formats = (List<ExportTypeParametersBase>)Call(dlg, "formats");
          ((ListBox)Call(dlg, "listTypes")).SelectedIndex = formats.FindIndex(f => f.DataType == ForeignDataFileType.Video);
          var tree = (TreeView)Call(dlg, "Tree");
          tree.Nodes.Cast<TreeNode>().SelectMany(n => n.Nodes.Cast<TreeNode>()).Single(n => Call(n.Tag, "ItemType").ToString() == "Markers").Checked = true;
          ((TextBox)Call(dlg, "textPath")).Text = exported;
          dlg.DialogResult = DialogResult.OK;
        }, () => Run("VID_EXPORT"));
        var video = new MediaLibrary.MediaSegment();
        video.Open(exported);
        Assert.InRange(video.GetDuration().TotalSeconds, 2.2, 2.6);
        video.Close();
        // 1.4 s into the export (1.8 s of the record) the camera's test pattern fills the top right corner.
        var factory = new MediaLibrary.MediaFactory();
        Assert.True(factory.Init());
        var frames = factory.Create<MediaLibraryContracts.IVideoFrameSource>();
        frames.Init(true, new Rectangle(0, 0, 640, 360), System.Drawing.Imaging.PixelFormat.Format32bppArgb);
        frames.AddSegments(new List<MediaLibraryContracts.FileSegment> { new MediaLibraryContracts.FileSegment { FileName = exported } });
        MediaLibraryContracts.VideoFrame frame = null;
        Assert.True(frames.GetVideoFrame(1.4, ref frame));
        Color c = frame.bitmap.GetPixel(522, 22);
        Assert.True(c.R < 100 && c.G > 150 && c.B > 150, c.ToString());
        frame.Dispose();
        frames.Close();
      });
    }

    // The job: a segment that a recording left as its temporary file (cut short) is merged by mkvmerge
    // into its final file as the document opens; the track plays it.
    [Fact]
    public void ARecordingsTemporarySegmentIsMergedIntoItsFileAsTheDocumentOpens()
    {
      InStudioFolder(delegate
      {
        string video = MediaFiles.MakeVideo(dir, "camera.mkv", 3);
        byte[] bytes = File.ReadAllBytes(video);
        File.WriteAllBytes(video, bytes.Take(bytes.Length * 3 / 4).ToArray());
        AddVideoTrack(video, SegmentRecordState.Temporary);

        MediaSegment merged = VideoSession.Depository.MediaInfo.Segments.Single();
        Assert.Null(merged.CompactTemporaryFileName__);
        string mergedFile = VideoSession.GetMediaPath(false, merged.CompactFileName).FullFileName;
        Assert.True(File.Exists(mergedFile), mergedFile);
        var player = new MediaLibrary.MediaSegment();
        player.Open(mergedFile);
        Assert.InRange(player.GetDuration().TotalSeconds, 1.5, 3.0);
        player.Close();
      });
    }
  
    // The job: the video options' camera added by its address (Add manually): an empty address keeps the
    // dialog open with its message; the stand-in camera's address connects (its progress window closes)
    // and the camera's settings form opens.
    [Fact]
    public void ACameraAddedByItsAddressConnectsAndItsSettingsFormOpens()
    {
      using (var camera = new MediaCapture.CameraFixture())
      {
        var description = new MediaDeviceDescription { DeviceType = MediaDeviceDescriptionType.CameraOnvif, Manual = true, DeviceUri = new Uri("http://192.168.10.1/onvif/device_service") };
        string refused = null;
        bool settingsShown = false, added = false;
        MainWindowJobsTests.WhileShown("ConnectionInfoDlg", dlg =>
        {
          var accept = (Button)Call(dlg, "AcceptOperationButton");
          ((TextBox)Call(dlg, "textBoxHost")).Text = "";
          accept.PerformClick();
          refused = dlg.Visible ? ((Label)Call(dlg, "labelError")).Text : null;
          ((TextBox)Call(dlg, "textBoxHost")).Text = camera.Camera.DeviceUri.ToString();
          ((TextBox)Call(dlg, "textBoxUser")).Text = MediaCapture.CameraFixture.User;
          ((TextBox)Call(dlg, "textBoxPassword")).Text = MediaCapture.CameraFixture.Password;
          accept.PerformClick();
        }, () => MainWindowJobsTests.WhileShown("MediaDeviceSettingsForm", settings => settingsShown = true,
          () => added = (bool)Call(Studio.GetType("Ralvidor.EEG9.VideoOptionsPage"), "TryToSetup", description, false)));
        Assert.Equal("ConnectionInfoDlg_InvalidUriFormat_Error", refused);
        Assert.True(added);
        Assert.True(settingsShown);
        Assert.Equal(camera.Camera.DeviceUri.ToString(), description.DeviceUri.ToString());
      }
    }

    // The fault: the options opened first with no document kept that opening's pages for the run, so a
    // new examination with video had no Video page and VID_OPTIONS opened nothing; each opening now
    // shows the pages of its document.
    [Fact]
    public void VideoOptionsOpenInAnExaminationAfterTheOptionsOpenedWithNoDocument()
    {
      Call(form, "CloseGARLARADocument");
      bool video = true;
      MainWindowJobsTests.WhileShown("ApplicationOptionsDlg", dlg => { video = ((Control)Call(dlg, "toggleButtonVideo")).Visible; dlg.DialogResult = DialogResult.Cancel; },
        () => Run("OPTIONS"));
      Assert.True((bool)Call(form, "CreateAndOpenGARLARADocument", new OpenDocumentOptions { MethodID = ExaminationMethodId.EEGStudio }));
      string page = null;
      MainWindowJobsTests.WhileShown("ApplicationOptionsDlg", dlg => { page = Call(dlg, "CurrentPageID").ToString(); dlg.DialogResult = DialogResult.Cancel; },
        () => Run("VID_OPTIONS"));
      Assert.False(video);
      Assert.Equal("Video", page);
    }

    // The job: with the camera as the first video's, monitoring on the device simulator shows it in the
    // first video window: its capture connects as far as the licence's VIDEO feature, which no dongle
    // unlocks, and the window tells so.
    [Fact]
    public void CaptureStopsAtTheVideoLicenceGate()
    {
      using (var camera = new MediaCapture.CameraFixture())
      {
        Config.Data.InputDefPar.MainDevDesc = new List<DeviceDescription> { Simulator(HardwareClassID.EEG) };
        Config.Data.MediaPar.DevList = new List<MediaDeviceDescription> { new MediaDeviceDescription { DeviceType = MediaDeviceDescriptionType.CameraOnvif, Role = MediaDeviceRole.Primary,
          DeviceUri = camera.Camera.DeviceUri, LoginStr = MediaCapture.CameraFixture.User, PasswordStr = MediaCapture.CameraFixture.Password } };
        Call(form, "CloseGARLARADocument");
        Assert.True((bool)Call(form, "CreateAndOpenGARLARADocument", new OpenDocumentOptions { MethodID = ExaminationMethodId.EEGStudio }));
        InStudioFolder(delegate
        {
          Run("VID_WND1");
          Run("MON");
          object container = Call(MediaMan, "GetRegisteredVideoContainer", 0);
          WaitFor(() => Call(container, "CaptureController") != null && Call(Call(container, "CaptureController"), "ErrorState").ToString() == "Capture_LicensePending");
          Assert.Equal("Capture", Call(container, "TransmissionMode").ToString());
          Run("STOP");
        });
      }
    }
  }
}
