/*
 * Defines the player state, position-change and error-code enums, a looping wrapper around an
 * NAudio WaveStream, and a base Player class for subclasses to extend. Player holds the current
 * state and the last error code. Setting State raises StateChangedEvent, and SetErrorCode raises
 * ErrorOccurredEvent, synchronously on the calling thread. The base playback methods do nothing
 * and Valid reports false, so real behaviour comes from overrides.
 */
using NAudio.Wave;
using System;
using System.Diagnostics;
using System.Threading;
using System.Xml.Serialization;

namespace Ralvidor.Media.Player
{

	/// <summary>
	/// Several names share one numeric value, so Enum.GetName on a value such as 1 may return any
	/// of Opened, Ready, Loaded or FileLoaded.
	/// </summary>
	public enum PlayerState
	{
		Selected = 0,

		// The names the EEGStudio player controls use for the same states.
		[XmlIgnore] Ready = Opened,
		[XmlIgnore] Loaded = Opened,

		Opened = 1,
		FileLoaded = Opened,

		Playing = 2,

		Paused = 3,

		Stopped = 4,
		[XmlIgnore] FileClosed = Closed,

		Closed = 5,
		Unloaded = Closed,
		Empty = Closed,

		Ended = 6,

		Error = 7,
		FilePlaying = Playing,
		FileStopped = Stopped,
		PlayedResult = Ended,
	}


	/// <summary>
	/// Members without explicit values count up from Update = 0, giving Exact = 1, ToZero = 2,
	/// ToEnd = 3 and MediaOpened = 4; Stopped and FileEnded reuse 2 and 3.
	/// </summary>
	public enum PositionChangedMode
	{

		// The names the EEGStudio player controls use.
		[XmlIgnore] Percent = Update,

		Update = 0,

		Exact,

		ToZero,

		ToEnd,

		MediaOpened,
		Stopped = ToZero,
		FileEnded = ToEnd,
	}


	class LoopStream : WaveStream
	{
		protected WaveStream sourceStream;

		public LoopStream(WaveStream sourceStream)
		{
			this.sourceStream = sourceStream;
			this.EnableLooping = true;
		}

		public bool EnableLooping { get; set; }

		public override WaveFormat WaveFormat
		{
			get { return sourceStream.WaveFormat; }
		}

		public override long Length
		{
			get { return sourceStream.Length; }
		}

		public override long Position
		{
			get { return sourceStream.Position; }
			set { sourceStream.Position = value; }
		}

		/// <summary>
		/// Fills the buffer by reading repeatedly and rewinding the source whenever it runs dry.
		/// For example, with count 4000 and 1000 bytes left, it reads 1000, gets 0, seeks to 0,
		/// then reads the remaining 3000 from the start and returns 4000.
		/// </summary>
		public override int Read(byte[] buffer, int offset, int count)
		{
			if (count == 0) return 0;

			int totalBytesRead = 0;

			while (totalBytesRead < count)
			{
				int bytesRead = this.sourceStream.Read(buffer, offset + totalBytesRead, count - totalBytesRead);
				if (bytesRead == 0)
				{
					// A zero read at position 0 means the source yields nothing even from its
					// start, and breaking here keeps the loop from spinning forever. With looping
					// off, the read returns short at the end of the source.
					if (this.sourceStream.Position == 0 || !EnableLooping)
					{
						// something wrong with the source stream
						break;
					}
					// loop
					this.sourceStream.Position = 0;
				}
				totalBytesRead += bytesRead;
			}
			return totalBytesRead;
		}
	}


	/// <summary>
	/// Many names share a value, so a code compared by number matches all of its aliases; values 12
	/// to 14 report playback state rather than failures.
	/// </summary>
	public enum MediaFileErrorCode
	{

		// The names the EEGStudio media code uses for the same codes.
		[XmlIgnore] ErrorNone = OK,
		[XmlIgnore] File_OK = OK,
		[XmlIgnore] Ok = OK,
		OK = 0,
		[XmlIgnore] Uninitialized = NoPlayer,
		NoPlayer = 1,		// player not initialized
		[XmlIgnore] File_Not_Open = Unknown_,
		[XmlIgnore] NotCheckedYet = Unknown_,
		Unknown_ = 2,
		Unexpected = Unknown_,
		Selecting = 3,		// transient error: FileSelect in progress
		Opening = 4,		// transient error: Open in progress
		FileDoesNotExist = 5,
		FileDoesNotExists = FileDoesNotExist,
		MediaListDoesNotExists = FileDoesNotExist,
		FileNotFound = FileDoesNotExist,
		ErrorFileNotFound = FileDoesNotExist,
		FileListEmpty = 6,   // FileList is empty
		MediaListEmpty = FileListEmpty,
		ErrorEmptyFilePlayList = FileListEmpty,
		[XmlIgnore] MediaListLoadError = FileLoadError,
		FileLoadError = 7,   // could not load a file
		MediaPlayerError = FileLoadError,
		UnknownFormat = FileLoadError,
		[XmlIgnore] FileNotSelected = NotSelected,
		[XmlIgnore] MediaListNotSelected = NotSelected,
		NotSelected = 8,     // Source file was not selected
		FileNameIsNull = NotSelected,
		NothingSelected = 9, // Cannot select a file because FileSource was not specified
		ErrorMissingFilePlayList = NothingSelected,
		FileListIdEmpty = 10, // the play list named is not in the library
		FileEmpty = 11,       // the file has no content
		Paused = 12,          // state notices, not errors
		Stopped = 13,
		Ended = 14,
		ErrorKindOfMediaNotSupported = 15,
	}


	public class Player
	{
		protected bool DebugMessages = false;

		protected SynchronizationContext syncContext;
		MediaFileErrorCode errorCode = MediaFileErrorCode.Unknown_;

		public Player()
		{
			// Captures the constructing thread's context, which is null when that thread has none.
			this.syncContext = SynchronizationContext.Current;
		}

		public MediaFileErrorCode ErrorCode { get { return this.errorCode; } }

		public void ClearErrorCode() { SetErrorCode(MediaFileErrorCode.OK); }

		/// <summary>
		/// Stores the code, notifies listeners, and always returns false, so a failing bool method
		/// can end with return SetErrorCode(...).
		/// </summary>
		public bool SetErrorCode(MediaFileErrorCode errorCode, string errorMessage = null)
		{
			this.errorCode = errorCode;
			FireErrorCode(errorCode, errorMessage);
			return false;
		}

		public virtual bool Valid { get { return false; } }


		public string FileName { get; protected set; }


		/// <summary>
		/// Marked volatile so that a read on another thread sees the latest state written.
		/// </summary>
		protected volatile PlayerState _playerState = PlayerState.Closed;     // volatile http://msdn.microsoft.com/en-us/library/x13ttww7.aspx
		
		public PlayerState State
		{
			get { return this._playerState; }
			// Fires on every assignment, even when the new value equals the old one.
			protected set { this._playerState = value;  FireStateChanged(); }
		}


		protected float volume = 0.0f;

		public virtual float Volume
		{
			get { return this.volume; }
			set { this.volume = value; }
		}


		public virtual void Close()
		{
			if (DebugMessages) Debug.WriteLine(String.Format("Player::Close({0})", this.State));

			// FileName is cleared before the state change, so StateChangedEvent handlers see no
			// file name once the state is Closed.
			FileName = null;
			this.State = PlayerState.Closed;
		}


		protected virtual void Destroy()
		{
			if (DebugMessages) Debug.WriteLine(String.Format("Player::Destroy({0})", this.State));
		}


		public virtual void Play()
		{ }


		public virtual void Pause() { }


		public virtual void Unpause() { }


		public virtual void Stop() { }

		public event Action<PlayerState> StateChangedEvent;
		public void FireStateChanged()
		{
			if (DebugMessages) Debug.WriteLine(String.Format("Player::FireStateChanged {0}", Enum.GetName(typeof(PlayerState), this.State)));
			// Copying the delegate first means that a handler removed by another thread between
			// the null check and the call cannot cause a null reference.
			var fn = this.StateChangedEvent;
			if (fn != null)
				fn(this.State);
		}


		public event Action<MediaFileErrorCode, string> ErrorOccurredEvent;
		public void FireErrorCode(MediaFileErrorCode errorCode, string errorMessage)
		{
			if (DebugMessages) Debug.WriteLine(String.Format("Player::FireErrorCode {0} {1}", Enum.GetName(typeof(MediaFileErrorCode), errorCode), errorMessage));
			var fn = this.ErrorOccurredEvent;
			if (fn != null)
				fn(errorCode, errorMessage);
		}
	}
}
