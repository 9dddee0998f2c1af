using System.Collections.Generic;
using Ralvidor.CommonData.PlayList;
using Ralvidor.Media.Player;

namespace Ralvidor.EEG9.Media
{
	/// <summary>
	/// Plays a list of files on one player, one file after another: the player holds the current
	/// file, the dispatcher selects the next one when a file ends (with AutoNext) and goes back to
	/// the first after the last (with Loop).
	/// </summary>
	public class MediaPlayerDispatcher
	{
		public PlayerEx player;

		private List<FilePlayListElement> fileList = new List<FilePlayListElement>();
		private int fileIndex = 0;
		private bool loopEnabled;
		private bool positionTrackingEnabled;
		private bool autoNextEnabled;
		private float volume = 1f;

		public MediaPlayerDispatcher(PlayerEx player)
		{
			this.player = player;
			player.PlaybackCompleteEvent += OnPlaybackComplete;
		}

		public PlayerState State
		{
			get { return player.State; }
		}

		public MediaFileErrorCode ErrorCode
		{
			get { return player.ErrorCode; }
		}

		/// <summary>The file the player holds now.</summary>
		public string FileName
		{
			get { return player.FileName; }
		}

		/// <summary>
		/// Takes the list and selects its first file; with AutoPlay it starts playing. False when
		/// the list is empty or the first file cannot be selected.
		/// </summary>
		public bool OpenFileList(List<FilePlayListElement> FileList, bool AutoPlay, bool LoopEnabled, bool PositionTrackingEnabled, bool AutoNextEnabled, float Volume)
		{
			fileList = new List<FilePlayListElement>();
			if (FileList != null)
				fileList.AddRange(FileList);
			fileIndex = 0;
			loopEnabled = LoopEnabled;
			positionTrackingEnabled = PositionTrackingEnabled;
			autoNextEnabled = AutoNextEnabled;
			volume = Volume;

			if (fileList.Count == 0)
			{
				player.Close();
				player.SetErrorCode(MediaFileErrorCode.FileListEmpty);
				return false;
			}

			if (!SelectCurrentFile())
				return false;

			if (AutoPlay)
				Play(false);
			return player.ErrorCode == MediaFileErrorCode.OK;
		}

		public int ItemCount
		{
			get { return fileList.Count; }
		}

		public int CurrentItemIndex
		{
			get { return fileIndex; }
		}

		/// <summary>A file before (after) the current one can be chosen; with Loop the list wraps.</summary>
		public bool PreviousEnabled
		{
			get { return (fileIndex > 0) || (loopEnabled && fileList.Count > 1); }
		}

		public bool NextEnabled
		{
			get { return (fileIndex + 1 < fileList.Count) || (loopEnabled && fileList.Count > 1); }
		}

		/// <summary>
		/// Moves Delta files on (-1: back), wrapping with Loop, and selects that file; it plays
		/// on when the player was playing.
		/// </summary>
		public void OnIndexChanged(int Delta)
		{
			if (fileList.Count == 0)
				return;
			int index = fileIndex + Delta;
			if (loopEnabled)
				index = ((index % fileList.Count) + fileList.Count) % fileList.Count;
			if ((index < 0) || (index >= fileList.Count) || (index == fileIndex))
				return;

			bool playing = player.State == PlayerState.Playing;
			fileIndex = index;
			if (SelectCurrentFile() && playing)
				Play(false);
		}

		/// <summary>True when the list holds the same files in the same order.</summary>
		public bool TheSameListAs(List<FilePlayListElement> FileList)
		{
			if ((FileList == null) || (FileList.Count != fileList.Count))
				return false;
			for (int i = 0; i < FileList.Count; i++)
			{
				if (FileList[i].FullFileName != fileList[i].FullFileName)
					return false;
			}
			return true;
		}

		public void ClearPlayList()
		{
			player.Close();
			fileList.Clear();
			fileIndex = 0;
		}

		/// <summary>
		/// Plays the current file; FromStart selects it anew first, so a file that ended, stopped
		/// or was closed starts over.
		/// </summary>
		public void Play(bool FromStart)
		{
			if (FromStart && (fileList.Count > 0) && (player.State != PlayerState.Selected))
			{
				if (!SelectCurrentFile())
					return;
			}
			if (player.State == PlayerState.Selected)
				player.OpenSelected();
			player.Play();
		}

		public void Pause()
		{
			player.Pause();
		}

		public void Unpause()
		{
			player.Unpause();
		}

		public void Stop()
		{
			player.Stop();
		}

		public void Close()
		{
			player.Close();
		}

		private bool SelectCurrentFile()
		{
			return player.SelectFile(fileList[fileIndex].FullFileName, -1, false, positionTrackingEnabled, volume);
		}

		private void OnPlaybackComplete()
		{
			if (!autoNextEnabled || (fileList.Count == 0))
				return;

			if (fileIndex + 1 < fileList.Count)
				fileIndex++;
			else if (loopEnabled)
				fileIndex = 0;
			else
				return;

			if (SelectCurrentFile())
				Play(false);
		}
	}
}
