/*
 * Trims a media file between two bounds with an AvEditor on a background task. Progress and
 * completion are reported through the SynchronizationContext captured when Start is called.
 * OnCancel forwards to the editor from the latest Start.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using FFmpegWrapper;
using MediaLibraryContracts;

namespace MediaLibrary
{
	public class MediaEditor : IMediaEditor
	{
		#region [Private Members]

		private AvEditor editor;
		private SynchronizationContext SyncContext;

		#endregion

		#region [IMediaEditor]

		public event Action<int> ProgressChanged;

		private void OnProgressChanged(int Progress)
		{
			if (ProgressChanged != null)
			{
				// Send blocks the trimming worker until the handler on the captured context
				// returns.
				SyncContext.Send(state =>
				{
					ProgressChanged(Progress);
				}, null);
			}
		}

		public event Action<string, string, double, double> OperationCompleted;

		private void OnCompleted(TrimResult Result)
		{
			if (OperationCompleted != null)
			{
				SyncContext.Send(state =>
				{
					OperationCompleted(Result.SourceFileName, Result.DestinationFileName, Result.Left, Result.Right);
				}, null);
			}
		}

		public void OnCancel()
		{
			if (editor != null)
				editor.OnCancel();
		}

		/// <summary>
		/// Each call replaces the editor, so OnCancel reaches only the trim started last.
		/// </summary>
		public void Start(string InputFile, string OutputFile, double LeftBound, double RightBound)
		{
			SyncContext = SynchronizationContext.Current;
			editor = new AvEditor();
			editor.ProgressChanged += pos => OnProgressChanged(pos);

			Task<TrimResult> task = Task<TrimResult>.Factory.StartNew(state =>
			{
				return editor.Trim(InputFile, OutputFile, LeftBound, RightBound);
			}, CancellationToken.None);

			// Runs whether the trim succeeded or faulted. A trim that threw completes as one that
			// returned an error does, with the bounds it was given.
			task.ContinueWith(_ =>
			{
				TrimResult result = task.IsFaulted
					? new TrimResult { Status = ProcStatus.Error, SourceFileName = InputFile, DestinationFileName = OutputFile, Left = LeftBound, Right = RightBound }
					: task.Result;
				OnCompleted(result);
			}, CancellationToken.None);
		}

		#endregion
	}

}
