/*
 * Keeps three kinds of media-related state: a most-recent-first list of opened ".garlara"
 * documents saved as XML, per-track view rectangles remembered by track and frame size, and the
 * media plumbing itself. MediaController is a base class that starts and stops video and audio
 * sinks against a target window handle. It restores a saved view rectangle when a video sink
 * starts and saves it back when that sink stops. It routes UI commands to those sinks and queues
 * delayed run-state changes. MediaCore is static: it finds the media library DLL in a few
 * candidate folders, registers its plugin types once, and caches the resulting error state,
 * factory and discovery service.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using System.Drawing;
using System.Drawing.Drawing2D;

using Ralvidor.CommonData;
using CommonProc = Ralvidor.CommonData.CommonProc;

using Ralvidor.CommonData.XmlSerialization;

using Ralvidor.Parameters;

using System.IO;
using System.Threading;
using System.Windows.Forms;

using System.Xml;
using System.Xml.Serialization;

using Ralvidor.Media;
using System.Drawing.Imaging;

using NLog;

using Dicom;

using Ralvidor.ObsaNor;
using MediaLibraryContracts;


using MEFPlugin = Ralvidor.CommonData.MEFPlugin;
using MediaLibraryContracts.Data;
using Ralvidor.Converters;



using Ralvidor.SharedTypes;
using System.Drawing.Text;

using System.Media;

namespace Ralvidor.EEG9
{
	#region Recent Files
	/// <summary>
	/// One recent-list entry; both fields carry XmlAttribute, so each entry serializes as
	/// attributes of its element, and Clone returns a shallow copy.
	/// </summary>
	[Serializable]
    public class RecentDocument : ICloneable
    {
        [XmlAttribute]
        public string PatName = "";
        [XmlAttribute]
        public string FileName = "";

        public RecentDocument(string FileName, string PatName)
        {
            this.FileName = FileName;
            this.PatName = PatName;
        }

        public RecentDocument()
        {
        }

        public object Clone()
        {
            return this.MemberwiseClone();
        }

        public override string ToString()
        {
            // For example, PatName "A12" and FileName "C:\x.garlara" give "A12 [C:\x.garlara]".
            return PatName + " [" + FileName + "]";
        }
    }

    /// <summary>
    /// Holds recent documents with the most recent at index 0; the list is read by Rescan and
    /// written by the static Write methods.
    /// </summary>
    [Serializable]
    public class RecentLibrary
    {
        /// <summary>
        /// Each entry is written as a "RecentFile" element, so the XML root holds a flat sequence
        /// of those elements.
        /// </summary>
        [XmlElement(ElementName = "RecentFile")]
        public List<RecentDocument> recents = new List<RecentDocument>();

        /// <summary>
        /// The cap is applied only in IncorporateRecentDocument; a file loaded by Rescan with more
        /// entries is kept as is.
        /// </summary>
        [XmlIgnore]
        int RecentFilesMax = 15;

        public RecentLibrary()
        {
        }

        /// <summary>
        /// Reloads the list from the recents config file, or clears it and writes a new file when
        /// none exists. Nothing happens if the configuration path check fails. Write always saves
        /// Program.RecentList, so the new file is empty only when this instance is that list.
        /// </summary>
        public void Rescan()
        {
			if (CommonProc.CheckPath(PathParameters.ActiveConfigurationParametersPath, true) == false)
			{
				return;
			}

            string FileName = PathParameters.RecentsConfigFileName;

            if (File.Exists(FileName))	//	Load configuration data from ini file
            {
                // Read swaps the reference it is given, so a temporary object receives the result
                // and only its list is taken, keeping this object's identity for its callers.
                var tmp = new RecentLibrary();
                RecentLibrary.Read(ref tmp, FileName);
                this.recents = tmp.recents;
                // Entries whose file is gone are dropped from memory; the return value is ignored
                // here, so the file on disk keeps them until the next write.
                Validate_();
            }
            else
            {
                recents.Clear();
                Write();
            }
        }

        /// <summary>
        /// Removes entries whose file no longer exists and returns true if any were removed; an
        /// empty list returns false. Doomed entries are collected first because removing from a
        /// List inside its own foreach throws InvalidOperationException.
        /// </summary>
        public bool Validate_()
        {
            List<RecentDocument> RecentsToDel = new List<RecentDocument>();

            foreach (RecentDocument rd in recents)
            {
                if (!File.Exists(rd.FileName))
                {
                    RecentsToDel.Add(rd);
                }
            }

            bool fChanged = false;

            foreach (RecentDocument rd in RecentsToDel)
            {
                recents.Remove(rd);
                fChanged = true;
            }
            return fChanged;
        }

        /// <summary>
        /// Deserializes a RecentLibrary from FileName into the ref argument. If deserialization
        /// throws, the argument keeps the object it held before the call.
        /// </summary>
        static bool Read(ref RecentLibrary library, string FileName)
        {
			if (CommonProc.CheckPath(PathParameters.ActiveConfigurationParametersPath, true) == false)
			{
				return false;
			}

            try
            {
                // Opened read-only with FileShare.Read, so other readers of the same file are not
                // blocked while it is being loaded.
                using (Stream stream = File.Open(FileName, FileMode.Open, FileAccess.Read, FileShare.Read))
                {
                    XmlSerializer serializer = XmlSerializerService.GetXmlSerializer<RecentLibrary>();
                    library = (RecentLibrary)serializer.Deserialize(stream);
                }
            }
            catch (Exception exc)
            {
            }
            return true;
        }

        /// <summary>
        /// Saves the application-wide Program.RecentList to the configured recents file, not the
        /// instance this is called from.
        /// </summary>
        public static bool Write()
        {
            return Write_(Program.RecentList, PathParameters.RecentsConfigFileName);
        }

       static bool Write_(RecentLibrary library, string FileName)
        {
			if (CommonProc.CheckPath(PathParameters.ActiveConfigurationParametersPath, true) == false)
			{
				return false;
			}

            try
            {
                // FileMode.Create truncates any existing file, so the whole list is rewritten on
                // each save.
                using (SafeFileStream sfs = new SafeFileStream(FileName, FileMode.Create, FileAccess.ReadWrite, true))
                {
                    XmlSerializer serializer = XmlSerializerService.GetXmlSerializer<RecentLibrary>();
                    serializer.Serialize(sfs.Stream, library);
                }
            }
            catch (Exception exc)
            {

            }
            return false;
        }

        /// <summary>
        /// Linear search with an exact, case-sensitive path comparison; returns the first match or
        /// null.
        /// </summary>
        internal RecentDocument GetRecentDocument(string FileName)
        {
            RecentDocument rf = null;

            foreach (RecentDocument r in recents)
            {
                if (r.FileName == FileName)
                {
                    rf = r;
                    break;
                }
            }
            return rf;
        }

        /// <summary>
        /// Moves the document to the top of the list, or adds it there. Only files with the exact
        /// lower-case ".garlara" extension are kept. When CheckData is set, an empty document is not
        /// added as a new entry. The list is cut to RecentFilesMax entries: with 15 entries, adding
        /// one drops the oldest. Returns true when the order or contents changed.
        /// </summary>
        internal bool IncorporateRecentDocument(GARLARADocument doc_file, bool CheckData)
        {
            bool fChanged = false;

            if (doc_file != null)
            {
                string FileName = doc_file.DocumentFileName;
                
                string docExt = Path.GetExtension(FileName);

                if (docExt!=".garlara")
                    return false;

                RecentDocument recf = GetRecentDocument(FileName);


                if (recf == null)
                {
                    if ((CheckData) && (doc_file.IsEmpty()))
                    {
                        return false;
                    }

                    // The patient ID field is stored as the entry's display name and shown by
                    // ToString.
                    string PatName = doc_file.GetPatInfoFieldValue(PatInfoID.ID);

                    recf = new RecentDocument(FileName, PatName);
                    recents.Insert(0, recf);

                    if (recents.Count > RecentFilesMax)
                    {
                        recents.RemoveRange(RecentFilesMax, recents.Count - RecentFilesMax);
                    }
                    fChanged = true;
                }
                else if (recents[0] != recf)
                {
                    recents.Remove(recf);
                    recents.Insert(0, recf);
                    fChanged = true;
                }
            }
            return fChanged;
        }
    }
	#endregion

	#region Frame Region
	/// <summary>
	/// Remembers the view rectangle for one track at one frame size; the three key values are fixed
	/// at construction, while Rect is freely assigned.
	/// </summary>
	public class FrameRegion
	{
		public Rectangle Rect;
		
		public int TrackID { get; private set; }

		public int Width { get; private set; }
		
		public int Height { get; private set; }
		
		public FrameRegion(int TrackID, int Width, int Height)
		{
			this.TrackID = TrackID;
			this.Width = Width;
			this.Height = Height;
		}

		public override string ToString()
		{
			return TrackID + " " + Width + " " + Height + " " + Rect;
		}
	}

	/// <summary>
	/// Stores FrameRegion entries for all tracks. The list stays null until the first non-empty
	/// rectangle is set, and the constructor and Destroy do no work.
	/// </summary>
	public class FrameRegionManager
	{
		List<FrameRegion> RegionList;

		public FrameRegionManager()
		{

		}

		public void Destroy()
		{

		}

		/// <summary>
		/// Matches on track ID, width and height together. Track 2 at 640x480 and track 2 at
		/// 1280x720 therefore keep separate rectangles.
		/// </summary>
		FrameRegion GetFrameRegion(int TrackID, int Width, int Height)
		{
			if (RegionList != null)
			{
				foreach (var frameRegion in RegionList)
				{
					if ((frameRegion.TrackID == TrackID) && (frameRegion.Width == Width) && (frameRegion.Height == Height))
					{
						return frameRegion;
					}
				}
			}
			return null;
		}

		/// <summary>
		/// Rectangle.Empty means "nothing saved"; ReadFrameRegionRect relies on that to leave the
		/// sink's default view alone.
		/// </summary>
		public Rectangle GetFrameRegionRect(int TrackID, int Width, int Height)
		{
			FrameRegion region = GetFrameRegion(TrackID, Width, Height);
			if (region != null)
			{
				return region.Rect;
			}
			return Rectangle.Empty;
		}

		/// <summary>
		/// An empty Rect deletes the matching entry, and any other Rect adds or updates one.
		/// Returns true only when an entry is added or removed; changing an existing entry's
		/// rectangle returns false.
		/// </summary>
		public bool SetFrameRegionRect(int TrackID, int Width, int Height, Rectangle Rect)
		{
			bool ChangesPresent = false;
			
			if (Rect == Rectangle.Empty)
			{
				if (RegionList != null)
				{
					FrameRegion region = GetFrameRegion(TrackID, Width, Height);
					if (region != null)
					{
						RegionList.Remove(region);
						ChangesPresent = true;
					}
				}
			}
			else
			{
				FrameRegion region = null;
				if (RegionList == null)
				{
					// A freshly created list cannot contain a match, so the lookup is skipped and
					// a new entry is added below.
					RegionList = new List<FrameRegion>();
				}
				else
				{
					region = GetFrameRegion(TrackID, Width, Height);
				}

				if (region == null)
				{
					region = new FrameRegion(TrackID, Width, Height);
					RegionList.Add(region);
					ChangesPresent = true;
				}
				// Assigned for both new and existing entries, so an update changes the stored
				// rectangle without changing the return value.
				region.Rect = Rect;
			}
			return ChangesPresent;


		}

		/// <summary>
		/// Lists each stored region on its own line as "track width height rect"; with no regions
		/// the result is an empty string.
		/// </summary>
		public string ShowFrameRegions()
		{
			StringBuilder sb = new StringBuilder();
			
			if (RegionList != null)
			{
				foreach (var frameRegion in RegionList)
				{
					sb.AppendLine(frameRegion.ToString());
				}
			}

			return sb.ToString();
		}

	}
	#endregion

	#region Video Info Control
	/// <summary>
	/// Display state for a video frame's info or error overlay; Clone is a shallow MemberwiseClone.
	/// </summary>
	public class VideoFrameShowParameters : ICloneable
    {
        public FrameState FrameState;

        public string FrameText;

        public string ErrorTipText;

        public string ErrorDescription;
        public ErrorControlButtonMode ButtonMode;
        public bool ButtonEnabled = true;

        public object Clone()
        {
            return this.MemberwiseClone();
        }
    }
	#endregion

	#region Media Error State

	/// <summary>
	/// True whenever the MessageBox bit is set, whatever other flags the state also carries.
	/// </summary>
	public static class MediaErrorExtentions
	{
		public static bool ShowsMessageBox(this MediaErrorState state)
		{
			return ((state & MediaErrorState.MessageBox) != 0);
		}
	}
	#endregion

	#region Media Controller Command
	/// <summary>
	/// These mask a command down to its horizontal or vertical direction bits, so one command value
	/// can carry both directions.
	/// </summary>
	public static class MediaControllerCommandTagExtentions
	{
		public static MediaControllerCommand HDirection(this MediaControllerCommand value)
		{
			return value & MediaControllerCommand.DirectionHMask;
		}

		public static MediaControllerCommand VDirection(this MediaControllerCommand value)
		{
			return value & MediaControllerCommand.DirectionVMask;
		}
	}
	#endregion

	#region Media Controller Queue State
	/// <summary>
	/// An item in a controller's StateQueue. CallBack is null unless EnqueueMediaState asked for a
	/// delayed update.
	/// </summary>
	public struct MediaControllerQueueState
	{
		public MediaControllerRunState RunState;

		public RecordCommand RecCmd;

		public StateChangedCallBack CallBack;

		/// <summary>
		/// Задержка включения в миллисекундах
		/// </summary>
		public int Delay;

		public MediaControllerQueueState(MediaControllerRunState RunState, RecordCommand RecCmd, int Delay, StateChangedCallBack CallBack)
		{
			this.RunState = RunState;
			this.RecCmd = RecCmd;
			this.Delay = Delay;
			this.CallBack = CallBack;
		}

		public override string ToString()
		{
			StringBuilder sb = new StringBuilder();
			sb.Append(" RunState:" + this.RunState.ToString());
			sb.Append(" Rec:" + this.RecCmd.ToString());
			sb.Append(" delay: " + this.Delay.ToString());
			sb.Append(" hash: " + this.GetHashCode());

			return sb.ToString();
		}
	}
	#endregion

	#region Media Offset Cut
	/// <summary>
	/// Pairs an offset on the collapsed timeline with its matching offset on the expanded one. The
	/// two-argument constructor sets Mode to None and Within to false.
	/// </summary>
	class OffsetCut
	{
		public long CollapsedOffset;

		public long ExpandedOffset;

		public OffsetCut.NearestMode Mode;

		public bool Within;

		public enum NearestMode
		{
			None = 0,
			Start = 1,
			Stop = 2
		}

		public OffsetCut(long CollapsedOffset, long ExpandedOffset, OffsetCut.NearestMode Mode, bool Within)
		{
			this.CollapsedOffset = CollapsedOffset;
			this.ExpandedOffset = ExpandedOffset;
			this.Mode = Mode;
			this.Within = Within;
		}

		public OffsetCut(long CollapsedOffset, long ExpandedOffset)
		{
			this.CollapsedOffset = CollapsedOffset;
			this.ExpandedOffset = ExpandedOffset;

			this.Mode = NearestMode.None;
			this.Within = false;
		}

		public override string ToString()
		{
			return "C: " + CollapsedOffset.ToString() + " E: " + ExpandedOffset.ToString() + " Mode: " + Mode.ToString() + " Whithin: " + Within.ToString();
		}
	}
	#endregion

	#region Media Controller
	/// <summary>
	/// Base for media controllers. It holds the sinks, the target window handle, the frame size and
	/// the error state. Its virtual transmission, command and queue methods return false or do
	/// nothing until a subclass overrides them.
	/// </summary>
	class MediaController
	{
		protected bool DebugMode;

		public MediaErrorState ErrorState
		{
			get { return _ErrorState; }
			set { this._ErrorState = value; }
		}

		public void ClearError()
		{
			this._ErrorState = MediaErrorState.OK;
		}

		public string ErrorMessage;


		/// <summary>
		/// Formats the state name with the message in parentheses. LibraryFail with "x" gives
		/// "LibraryFail (x)"; a null or empty message gives just "LibraryFail".
		/// </summary>
		public string GetErrorDescription()
		{
			return GetErrorDescription(this._ErrorState, ErrorMessage);
		}

		string ErrorStateToString(MediaErrorState state)
		{
			string StateString = state.ToString();

			return StateString;
		}


		public static string GetErrorDescription(MediaErrorState state, string message)
		{
			StringBuilder sb = new StringBuilder();

			sb.Append(state.ToString());

			if (string.IsNullOrEmpty(message) == false)
			{
				sb.Append(" (" + message + ")");
			}

			return sb.ToString();
		}

		protected MediaWindowTransmissionMode _transmissionmode;

		/// <summary>
		/// Starts as Undetermined until Initialize passes any value other than Unchanged, or the
		/// property is set.
		/// </summary>
		private MediaErrorState _ErrorState = MediaErrorState.Undetermined;

		protected MediaManager MediaMan;

		protected int Width;
		protected int Height;

		protected IVideoSink VideoSink;
		protected IAudioSink AudioSink;

		protected IntPtr TargetHandle;
		protected IntPtr ResultHandle;

		protected SynchronizationContext SyncContext;

		public MediaWindowTransmissionMode TransmissionMode
		{
			get { return _transmissionmode; }
		}

		public bool AudioEnabled
		{
			get { return (AudioSink != null); }
		}	

		protected bool SilentMode;
		
        protected bool Deinitializing;

		protected enum SinkMode
		{
			Unknonw,
			Video,
			Audio
		}

		/// <summary>
		/// Creates and starts a sink of the requested kind from source and returns it, or null. A
		/// null source, a failed cast for the requested mode, or an exception (which is logged) all
		/// give null. The volume is read first, so both sink kinds start at the registered
		/// container's volume.
		/// </summary>
		protected IMediaSink<MediaContext> StartSink(SinkMode mode, IMediaSourceEx<MediaContext> source)
		{
			if (source == null) return null;
			
			try
			{
				float CurrentVolume = GetCurrentVolume();

				//-------------------------------------------------------------------------------------------------------
				
				if (mode == SinkMode.Video)
				{
					var vidsource = source as IMediaSourceEx<VideoContext>;

					IVideoSink videoSink = new Ralvidor.Media.SlimDXSink(vidsource, this.TargetHandle);
					videoSink.StatusChanged += new Action<MediaEventCode, object[]>((code, args) =>
					{
						if (code.HasFlag(MediaEventCode.ErrorOccured))
						{
							if ((args != null) && args.Length > 0)
							{
								var argerr = args[0];
								var argexc = argerr as Exception;
							}
						}
					});

					if ((vidsource != null) && (videoSink != null))
					{
						// The frame size must be set before ReadFrameRegionRect, because the saved
						// rectangle is looked up by track ID, width and height.
						Width = vidsource.Context.Width;
						Height = vidsource.Context.Height;

						this.ReadFrameRegionRect(videoSink);

						if (Config.Data.MediaPar.ShowPerformanceLabel)
						{
							videoSink.Execute("ShowPerformanceLabel");
						}

						// The mute icon is shown whenever the starting volume is zero or negative.
						videoSink.Execute("ShowMuteIcon", CurrentVolume <= 0f);

						videoSink.Start();
						return videoSink;
					}
				}

				//-------------------------------------------------------------------------------------------------------
				
				if (mode == SinkMode.Audio)
				{
					var audsource = source as IMediaSourceEx<AudioContext>;

					if (audsource != null)
					{
						DirectSoundSink dss = new DirectSoundSink(audsource);
						dss.StatusChanged += new Action<MediaEventCode, object[]>((code, args) =>
						{
							if (code.HasFlag(MediaEventCode.ErrorOccured))
							{
								if ((args != null) && args.Length > 0)
								{
									var argerr = args[0];
									var argexc = argerr as Exception;
								}
							}
						});

						if (dss != null)
						{
							// A negative volume is clamped to 0 before it is given to the audio
							// sink.
							if (CurrentVolume < 0f)
							{
								CurrentVolume = 0;
							}
							dss.Volume = CurrentVolume;
							dss.Start();
							return dss;
						}
					}
				}
			}
			catch (Exception exc)
			{
				string sss = "StartSink (" + mode.ToString() + ") exception " + exc.ToString();
				logger.Error(sss);
			}
					
			return null;
		}

		/// <summary>
		/// returns media volume to set for starting sound
		/// </summary>
		/// <returns></returns>
		float GetCurrentVolume()
		{
			// Stays 0 when there is no manager, or no container is registered for this MediaIndex,
			// so a sink then starts muted.
			float volume = 0;

			if (MediaMan != null)
			{
				VideoContainer container = MediaMan.GetRegisteredVideoContainer(this.MediaIndex);

				if (container != null)
				{
					volume = container.Volume;
				}
			}

			return volume;
		}



		/// <summary>
		/// returns true, if the video sink has been stopped or the audio sink has been closed
		/// </summary>
		/// <param name="mode"></param>
		/// <param name="sink"></param>
		/// <returns></returns>
		protected bool StopSink(SinkMode mode, IMediaSink<MediaContext> sink)
		{
			string sss = "StopSink (" + mode.ToString() + ")";

			if (sink == null) return false;

			try
			{
				if (mode == SinkMode.Video)
				{
					// Saving here lets the next StartSink with the same track and frame size
					// restore this view.
					this.WriteFrameRegionRect(sink as IVideoSink);
					sink.Stop();
					return true;
				}


				if (mode == SinkMode.Audio)
				{
					sink.Close();
					return true;
				}

				return false;
			}
			catch (Exception exc)
			{
				string sss2 = "StopSink (" + mode.ToString() + ") exception " + exc.ToString();
				logger.Error(sss2);
			}
			return false;
		}


		private static NLog.Logger logger = LogManager.GetCurrentClassLogger();


		public MediaController(MediaManager MediaMan)
		{
			this.MediaMan = MediaMan;
			this.VideoSink = null;
			this.AudioSink = null;
		}

		public bool AudioPlaybackEnabled = true;

		public virtual bool Broadcasting 
		{ 
			get { return false; } 
		}

		/// <summary>
		/// If the handle maps to a control, it is valid only when that control is not disposed or
		/// disposing and has its handle created. Otherwise the message loop is pumped for about one
		/// second and the lookup is tried again. This blocks the calling thread for that time.
		/// </summary>
		public static bool IsHandleValid(IntPtr handle)
		{
			var cttmp = System.Windows.Forms.Control.FromHandle(handle);

			if (cttmp != null)
			{
				if ((cttmp.IsDisposed == false) && (cttmp.Disposing == false) && (cttmp.IsHandleCreated == true))
				{
					return true;
				}
			}
			else
			{
				var cttmp0 = Control.FromHandle(handle);

				int ticktmp0 = Environment.TickCount; //ожидание пока нормально не переродится окно
				// Subtracting tick counts keeps the elapsed time correct even when
				// Environment.TickCount wraps around.
				while (Environment.TickCount - ticktmp0 < 1000)
				{
					Application.DoEvents();
					Thread.Sleep(1);
				}

				var cttmp1 = Control.FromHandle(handle);

				if (cttmp1 != null)
				{
					return true;
				}
			}

			return false;
		}

		private Rectangle GetFrameRegionRect()
		{
			if ((MediaMan != null) && (MediaMan.FrameRegionMan != null))
			{
				var rect = MediaMan.FrameRegionMan.GetFrameRegionRect(this.TargetTrackID, Width, Height);
                return rect;
			}
			return Rectangle.Empty;
		}

		private void SetFrameRegionRect(Rectangle Rect)
		{
			if ((MediaMan != null) && (MediaMan.FrameRegionMan != null))
			{
				MediaMan.FrameRegionMan.SetFrameRegionRect(this.TargetTrackID, Width, Height, Rect);
			}

		}

		/// <summary>
		/// Applies any saved rectangle for this track and frame size to the sink; with
		/// Rectangle.Empty the sink keeps its own view.
		/// </summary>
		protected void ReadFrameRegionRect(IVideoSink videoSink_)
		{
			if (videoSink_ != null)
			{
				var rect = (RectangleF)this.GetFrameRegionRect();
				if (rect != RectangleF.Empty)
				{
					videoSink_.Execute("SetViewRectangle", rect);
				}
			}
		}

		/// <summary>
		/// Reads the sink's view and stores it. A null result becomes Empty, which
		/// SetFrameRegionRect treats as deleting the entry. Rounding turns (10.4, 20.7, 100.2,
		/// 50.8) into (10, 21, 100, 51).
		/// </summary>
		protected void WriteFrameRegionRect(IVideoSink videoSink_)
		{
			if (videoSink_ != null)
			{
				var result = videoSink_.Execute("GetViewRectangle");
				Rectangle rect = Rectangle.Round((RectangleF)(result ?? RectangleF.Empty));
				this.SetFrameRegionRect(rect);
			}
		}


		/// <summary>
		/// Passing MediaErrorState.Unchanged keeps the current error state; the Deinitializing and
		/// SilentMode flags are cleared either way. Deinitialize sets both flags back to true.
		/// </summary>
		public void Initialize(int MediaIndex, SynchronizationContext SyncContext, IntPtr TargetHandle, MediaErrorState ErrorState)
		{
			this.MediaIndex = MediaIndex;
			this.SyncContext = SyncContext;
			this.TargetHandle = TargetHandle;
			if (ErrorState != MediaErrorState.Unchanged)
			{
				this.ErrorState = ErrorState;
			}

			this.Deinitializing = false;
			this.SilentMode = false;
		}

		public void Deinitialize()
        {
            this.Deinitializing = true;
            this.SilentMode = true;
        }

		public virtual bool StartMediaTransmission() { return false; }

        public virtual bool StopMediaTransmission(bool TerminateConnection) { return false; }

		public int MediaIndex { get; private set; }

		protected volatile int RequestedState = -1;

		/// <summary>
		/// Part of the frame-region key, together with Width and Height; it is -1 until assigned.
		/// </summary>
		public int TargetTrackID = -1;

        /// <summary>
        /// Creates and starts the state queue with the given callback. This must run before
        /// EnqueueMediaState, which otherwise finds StateQueue null.
        /// </summary>
        protected void CreateMediaStateQueue(DelayedQueue<MediaControllerQueueState>.DelayedQueueCallBackFunction CallBackFunc)
        {
            this.StateQueue = new DelayedQueue<MediaControllerQueueState>(CallBackFunc, 10, 0);
            this.StateQueue.Start();
        }

		protected virtual void CreateMediaStateQueue()
		{

		}

		protected DelayedQueue<MediaControllerQueueState> StateQueue;

        /// <summary>
        /// Добавляет заявку в очередь состояний.
        /// </summary>
        /// <param name="RunState">Требуемое состояние</param>
        /// <param name="Delay">Время в мс через которое необходимо выполнить переход в требуемое состояние</param>
        public virtual void EnqueueMediaState(MediaControllerRunState RunState, RecordCommand RecCmd, int Delay, bool DelayedUpdateEnabled)
        {
			StateChangedCallBack CallBack = null;
			if (DelayedUpdateEnabled)
			{
				CallBack = new StateChangedCallBack(this.MediaMan.ComplexUpdateAsync);
			}

			MediaControllerQueueState namedState = new MediaControllerQueueState(RunState, RecCmd, Delay, CallBack);

            this.StateQueue.Add(namedState);
        }

		public void EnqueueMediaState(MediaControllerRunState RunState, int Delay, bool DelayedUpdateEnabled)
		{
			// Convenience overload for callers that do not care about recording; it queues
			// RecordCommand.DoesNotMatter.
			this.EnqueueMediaState(RunState, RecordCommand.DoesNotMatter, Delay, DelayedUpdateEnabled);
		}

		public virtual void ExecuteCommand(MediaControllerCommand cmd, bool Async = true)
		{

		}

		/// <summary>
		/// The audio and video sinks are checked separately. Audio handles only Volume, which needs
		/// obj to be a boxed float. Video commands cast obj and obj2 to the type each one needs, so
		/// a wrong type throws InvalidCastException. Commands with no matching case are ignored,
		/// and the result is always null.
		/// </summary>
		public virtual object ExecuteSinkCommand(MediaControllerCommand Command, object obj = null,object obj2=null)
		{

			if (this.AudioSink != null)
			{
				if (Command == MediaControllerCommand.Volume)
				{
					float Volume = (float)obj;
					bool IsMute = SetVolume(AudioSink, Volume);
				}

			}
			if (this.VideoSink != null)
			{
				switch (Command)
				{
					case MediaControllerCommand.RegionHighlight:
						{
							Rectangle? rect = (Rectangle)obj;
							this.VideoSink.Execute("Select", rect);
						}
						break;
					case MediaControllerCommand.SetPictureCrop:
						{
							Rectangle? rect = (Rectangle)obj;
							this.VideoSink.Execute("Zoom", rect);
						}
						break;
					case MediaControllerCommand.PicturePan:
						{
							Point? ptBox = (Point)obj;
							Point? ptMouse = (Point)obj2;
							this.VideoSink.Execute("Pan", ptBox, ptMouse);
						}
						break;
					case MediaControllerCommand.PictureZoom:
						{
							Point? ptBox = (Point)obj;
							Point? ptMouse = (Point)obj2;
							this.VideoSink.Execute("Zoom", ptBox, ptMouse);
						}
						break;
					case MediaControllerCommand.RecordIcon:
						{
							bool visible = (bool)obj;
							this.VideoSink.Execute("ShowRecordIcon", visible);
						}
						break;
					case MediaControllerCommand.UpdateSize:
						{
							this.VideoSink.Execute("Resize", obj);
						}
						break;
					case MediaControllerCommand.Mute:
						{
							bool ShowIcon = (bool)obj;
							this.VideoSink.Execute("ShowMuteIcon", ShowIcon);
						}
						break;
					case MediaControllerCommand.Speed:
						{
							this.VideoSink.Execute("ShowSpeedIcon", obj);
						}
						break;
				}
			}
			return null;
		}

		/// <summary>
		/// Clamps non-positive volumes to 0 and returns true only when the mute boundary is
		/// crossed. Going from 0.5 to 0 gives true, 0.5 to 0.3 gives false, and 0 to 0.2 gives
		/// true.
		/// </summary>
		private bool SetVolume(IAudioSink sink, float vol)
		{
			float old = sink.Volume;
			bool MuteChanged = false;
			bool IsMute = false;

			if (vol <= 0f)
			{
				if (old > 0f)
				{
					MuteChanged = true;
					IsMute = true;
				}
				vol = 0f;
			}
			else
			{
				if (old <= 0f)
				{
					MuteChanged = true;
					IsMute = false;
				}
			}

			sink.Volume = vol;

			return MuteChanged;
		}

		public virtual string GetCaption()
		{
			return "";
		}

        public override string ToString()
        {
            return "state = " + this.ErrorState.ToString();
        }

       
    }
	#endregion

	#region MediaCore
	/// <summary>
	/// Static access point to the media library plugin. The first use runs Check, and its outcome
	/// is cached in ErrorState.
	/// </summary>
	class MediaCore
	{
		private static NLog.Logger logger = LogManager.GetCurrentClassLogger();

		private static IMediaFactory _Factory;

		private static IDiscoveryService _DiscoveryService;

		private static MediaErrorState _ErrorState = MediaErrorState.Undetermined;

		/// <summary>
		/// Stays null until a candidate folder containing MediaLibrary.dll is found; after that it
		/// is reused without searching again.
		/// </summary>
		private static string _mediaLibraryTargetPath = null;

		private static readonly string MediaLibraryDll = "MediaLibrary.dll";

		private static readonly string MediaLibraryFFMpegDll = "ffmpegwrapper.dll";

		public enum InitStage
		{
			Unknown 				= 0,
			InitMediaContractsPath	= 1,
			InitPath 				= 2,
			InitMediaFactory 		= 3,
			InitMediaSegment 		= 4,
			InitMediaEditor			= 5,
			InitMediaProcessor		= 6,
			InitMediaTrimmer		= 7,
		}

		public static MediaErrorState ErrorState
		{
			get { return _ErrorState; }
			private set { _ErrorState = value; }
		}

		/// <summary>
		/// Records MediaContactsPathFail when Program reports the contracts unavailable; a
		/// successful check leaves ErrorState unchanged.
		/// </summary>
		public static bool CheckContracts()
		{
			if (Program.MediaLibraryContactsAvailable == false)
			{
				_ErrorState = MediaErrorState.MediaContactsPathFail;
				return false;
			}
			return true;
		}

		public static string MediaLibraryPath
		{
			get { return _mediaLibraryTargetPath; }
		}

		/// <summary>
		/// Runs its work only while ErrorState is Undetermined, and sets InProgress first. Any call
		/// made during or after that returns the cached result without retrying. Only Preinit
		/// resets the state so the whole check can run again.
		/// </summary>
		static bool Check()
		{
			if (ErrorState == MediaErrorState.Undetermined)
			{
				ErrorState = MediaErrorState.InProgress;

				InitStage stage = InitStage.Unknown;
				string LibraryFileName = "";
				string TrimmerFileName = "";

				try
				{
					stage = InitStage.InitPath;

					if (_mediaLibraryTargetPath == null)
					{
						List<string> Candidates = new List<string>();
						// These relative paths resolve against the current working directory, and
						// the first folder containing MediaLibrary.dll wins.
						Candidates.Add("Media\\");
						Candidates.Add("..\\Media\\");
						Candidates.Add("..\\..\\Media\\");

						// This sets a process-wide ServicePointManager option, so it affects every
						// later HTTP request made through that API.
						System.Net.ServicePointManager.Expect100Continue = false;

						foreach (string candidate in Candidates)
						{
							string candidateFileName = Path.Combine(candidate, MediaLibraryDll);
							if (File.Exists(candidateFileName))
							{
								_mediaLibraryTargetPath = candidate;
								break;
							}
						}
					}

					if (_mediaLibraryTargetPath == null)
					{
						ErrorState = MediaErrorState.LibraryPathFail;
						return false;
					}

					LibraryFileName = Path.Combine(_mediaLibraryTargetPath, MediaLibraryDll);
					TrimmerFileName = Path.Combine(_mediaLibraryTargetPath, MediaLibraryFFMpegDll);

					Version ContractsVersion = typeof(AssemblyConsts).Assembly.GetName().Version;
					string FullFileName = Path.GetFullPath(LibraryFileName);

					logger.Info("MEDIA: Initialize. FileName " + FullFileName + " MediaContracts version " + ((ContractsVersion != null) ? ContractsVersion.ToString() : null));

					stage = InitStage.InitMediaFactory;
					// Registration goes in a fixed order: factory, segment and processor from
					// MediaLibrary.dll, then the trimmer from ffmpegwrapper.dll. Any false result
					// or exception ends in LibraryFail.
					if (MEFPlugin.InstanceFactory.RegisterType<IMediaFactory>(LibraryFileName, ContractsVersion, true, false))
					{
						stage = InitStage.InitMediaSegment;
						if (MEFPlugin.InstanceFactory.RegisterType<IMediaSegment>(LibraryFileName, ContractsVersion, true, false))
						{
							stage = InitStage.InitMediaProcessor;
							if (MEFPlugin.InstanceFactory.RegisterType<IMediaProcessor>(LibraryFileName, ContractsVersion, true, false))
							{
								stage = InitStage.InitMediaTrimmer;
								if (MEFPlugin.InstanceFactory.RegisterType<IMediaTrimer>(TrimmerFileName, ContractsVersion, true, false))
								{
									ErrorState = MediaErrorState.OK;
									return true;
								}
							}
						}
					}
				}
				catch (Exception exc)
				{
					string sss = "MEDIA: Library initialization " + exc.ToString();
					logger.Error(sss);
				}

				ErrorState = MediaErrorState.LibraryFail;
			}

			return (ErrorState == MediaErrorState.OK);
		}

		/// <summary>
		/// Creates and initializes the factory once, on first access after a successful Check, and
		/// returns null while Check fails.
		/// </summary>
		public static IMediaFactory Factory
		{
			get
			{
				if ((_Factory == null) && Check())
				{
					_Factory = MEFPlugin.InstanceFactory.CreateInstance<IMediaFactory>(null);
					if (_Factory != null)
					{
						_Factory.Init();
					}
				}
				return _Factory;
			}
		}

		/// <summary>
		/// Builds the discovery service from the factory on first use. If it already exists while
		/// the state is Undetermined, the state is set straight to OK.
		/// </summary>
		public static IDiscoveryService DiscoveryService
		{
			get
			{
				if (_DiscoveryService == null)
				{
					IMediaFactory factory = Factory;
					if (factory != null)
					{
						_DiscoveryService = factory.Create<IDiscoveryService>(new object[] { DiscoveryInfo.Type.Factory });
					}
				}
				else if (ErrorState == MediaErrorState.Undetermined)
				{
					ErrorState = MediaErrorState.OK;
				}
				return _DiscoveryService;
			}
		}

		/// <summary>
		/// Each of these creators returns null when Check fails and otherwise asks the plugin
		/// instance factory for the interface.
		/// </summary>
		public static IMediaSegment CreatePlayer()
		{
			IMediaSegment player = null;
			if (Check())
			{
				player = MEFPlugin.InstanceFactory.CreateInstance<IMediaSegment>(null);
			}
			return player;
		}

		public static IMediaEditor GetMediaEditor()
		{
			IMediaEditor editor = null;
			if (Check())
			{
				editor = MEFPlugin.InstanceFactory.CreateInstance<IMediaEditor>(null);
			}
			return editor;
		}

		public static IMediaProcessor GetMediaProcessor()
		{
			IMediaProcessor processor = null;
			if (Check())
			{
				processor = MEFPlugin.InstanceFactory.CreateInstance<IMediaProcessor>(null);
			}
			return processor;
		}

		public static IMediaTrimer GetMediaTrimmer()
		{
			IMediaTrimer trimmer = null;
			if (Check())
			{
				trimmer = MEFPlugin.InstanceFactory.CreateInstance<IMediaTrimer>(null);
			}
			return trimmer;
		}

		static void TryCreateService()
		{
			IDiscoveryService service = DiscoveryService;
		}

		/// <summary>
		/// Resets the state to Undetermined and touches DiscoveryService to run initialization
		/// again. Any path that leaves the state Undetermined, such as an exception thrown before
		/// Check runs, ends as ContractsFail.
		/// </summary>
		public static void Preinit()
		{
			ErrorState = MediaErrorState.Undetermined;
			try
			{
				TryCreateService();
			}
			catch (Exception exc)
			{
				logger.Error("MEDIA: Create Service fail " + exc.ToString());
			}
			finally
			{
				if (ErrorState == MediaErrorState.Undetermined)
				{
					ErrorState = MediaErrorState.ContractsFail;
				}
			}
		}
	}
	#endregion
}
