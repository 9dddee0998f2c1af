/*
 * Runs an external command-line tool, described by a process provider, as a child process. Its
 * stdout and stderr lines are streamed to the provider, and Started, ProgressChanged and Completed
 * are raised. Start chooses the provider, kills any previous process, and starts a new one with
 * asynchronous line reading. The provider turns each line into a progress value, and on exit turns
 * the exit code plus the accumulated log into the result. The exit handler waits for both streams
 * to end before finishing the log. The generic variant picks its provider from TResult at
 * construction.
 */
using System;
using System.ComponentModel.Composition;
using System.Diagnostics;
using System.Dynamic;
using System.Text;
using System.Threading;
using MediaLibraryContracts;
using MkvToolNix;
using NLog;

namespace MediaLibrary
{
	[Export(typeof(IMediaProcessor))]
	public class MediaProcessor : IMediaProcessor
	{
		private static Logger logger = LogManager.GetCurrentClassLogger();
		private Process process;
		private StringBuilder OutputBuffer;
		private SynchronizationContext SyncContext;
		private DateTime StartTime;
		private DateTime StopTime;
		/// <summary>
		/// Passed to the providers built in Start; Init overwrites it, with null when called
		/// without an argument.
		/// </summary>
		private string ExecPath = string.Empty;
		/// <summary>
		/// Serializes buffer appends and provider calls from the stdout and stderr callbacks, which
		/// can run on different threads.
		/// </summary>
		private readonly object OutputLock = new object();
		/// <summary>
		/// Each event is set by the final null line of its stream, so process_Exited can wait for
		/// the remaining output before closing the log.
		/// </summary>
		private AutoResetEvent OutputSync = new AutoResetEvent(false);
		private AutoResetEvent ErrorSync = new AutoResetEvent(false);

		/// <summary>
		/// Milliseconds for each of the two waits in process_Exited, so up to 20 s in total.
		/// </summary>
		private const int WaitTimeout = 10000;

		public MediaProcessor() {}

		public MediaProcessor(string ExecPath)
		{
			this.ExecPath = ExecPath;
		}

		public IMediaProcessProvider<MediaProcessResult> ProcessProvider { get; private set; }


		public event Action Started;

		public event Action<MediaProcessResult> Completed;

		public event Action<int> ProgressChanged;


		private void OnStarted()
		{
			StartTime = DateTime.Now;
			lock (OutputLock)
				OutputBuffer.AppendLine(string.Format("{0:HH:mm:ss} >> {1} {2}", StartTime, process.StartInfo.FileName, process.StartInfo.Arguments));

			if (Started != null)
				Started();
		}

		public void Init(string ExecPath = null)
		{
			this.ExecPath = ExecPath;
		}

		public void Start(MediaProcessorCommand Command, params string[] Params)
		{
			// Any other command keeps whatever provider is already set.
			if (Command == MediaProcessorCommand.Validate)
				ProcessProvider = new MkValidatorProvider(this.ExecPath);
			else if (Command == MediaProcessorCommand.MkvMerge)
				ProcessProvider = new MkvMergeProvider(this.ExecPath);

			SyncContext = SynchronizationContext.Current;

			// A previous run is killed if still going and closed before the new one replaces it.
			if (process != null)
			{
				if (!process.HasExited)
					process.Kill();

				process.Close();
				process = null;
			}

			OutputBuffer = new StringBuilder(1000);
			ProcessStartInfo startInfo = ProcessProvider.GetProcessInfo(Params);

			process = new Process
			{
				StartInfo = startInfo,
				EnableRaisingEvents = true
			};

			process.OutputDataReceived += process_OutputDataReceived;
			process.ErrorDataReceived += process_ErrorDataReceived;
			process.Exited += process_Exited;

			// Validate starts at int.MinValue rather than 0; this raise runs synchronously on the
			// caller's thread before the process starts.
			OnProgressChanged(Command == MediaProcessorCommand.Validate ? int.MinValue : 0);
			// The Begin*ReadLine calls need a started process whose start info redirects both
			// streams, which the provider's start info has to set.
			process.Start();
			process.BeginOutputReadLine();
			process.BeginErrorReadLine();

			// Because reading has already begun, early output lines may land in the log before the
			// command line.
			OnStarted();
		}

		private void process_ErrorDataReceived(object sender, DataReceivedEventArgs e)
		{
			// A null Data marks end of stream; it is still appended as an empty line and passed to
			// the provider.
			if (e.Data == null)
				ErrorSync.Set();

			lock (OutputLock)
			{
				OutputBuffer.AppendLine(e.Data);
				ProcessProvider.ProcessOutputData(e.Data);
			}

		}

		private void process_OutputDataReceived(object sender, DataReceivedEventArgs e)
		{
			if (e.Data == null)
				OutputSync.Set();

			int progress;
			lock (OutputLock)
			{
				OutputBuffer.AppendLine(e.Data);
				progress = ProcessProvider.ProcessOutputData(e.Data);
			}
			// Raised outside the lock, so a handler blocking inside Send does not hold up the
			// stderr callback.
			SendOnProgressChanged(progress);
		}

		private void process_Exited(object sender, EventArgs e)
		{
			int ExitCode = (sender as Process).ExitCode;

			// Each wait gives up after WaitTimeout, so completion proceeds even if a stream never
			// signals its end.
			OutputSync.WaitOne(WaitTimeout);
			ErrorSync.WaitOne(WaitTimeout);
			
			StopTime = DateTime.Now;
			OutputBuffer.AppendLine(string.Format("{0:HH:mm:ss} >> Process exit code: {1}", StopTime, ExitCode));
			// Example: a run from 10:00:00 to 10:00:12.5 logs 12.5 sec.
			OutputBuffer.AppendLine(string.Format("Time ellapsed: {0} sec", (StopTime - StartTime).TotalSeconds));
			OutputBuffer.AppendLine(new string('-', 30));

			// Delivered through Send, so this exit-handler thread blocks until the Completed
			// handlers return.
			SendOnCompleted(ProcessProvider.GetProcessResult(ExitCode, OutputBuffer.ToString()));
		}

		/// <summary>
		/// Killing the process still fires Exited, so Completed is raised with the killed process's
		/// exit code.
		/// </summary>
		public void Cancel()
		{
			if (process != null && !process.HasExited)
				process.Kill();
		}

		private void SendOnProgressChanged(int progress)
		{
			// Runs the handler on the context captured in Start and waits for it to finish.
			SyncContext.Send(_ => OnProgressChanged(progress), null);
		}

		private void SendOnCompleted(MediaProcessResult Result)
		{
			SyncContext.Send(_ => OnCompleted(Result), null);
		}

		private void OnProgressChanged(int Progress)
		{
			if (ProgressChanged != null)
				ProgressChanged(Progress);
		}

		private void OnCompleted(MediaProcessResult Result)
		{
			if (Completed != null)
				Completed(Result);
		}
	}

	/// <summary>
	/// Same process flow, typed by TResult, but without ExecPath or the lock. Output lines reach
	/// only the provider, never OutputBuffer, so the log given to GetProcessResult holds just the
	/// command and exit lines.
	/// </summary>
	[Export(typeof(IMediaProcessor<>))]
	public class MediaProcessor<TResult> : IMediaProcessor<TResult> where TResult : MediaProcessResult
	{
		private Process process;
		private StringBuilder OutputBuffer;
		private SynchronizationContext SyncContext;
		private DateTime StartTime;
		private DateTime StopTime;
		private AutoResetEvent OutputSync = new AutoResetEvent(false);
		private AutoResetEvent ErrorSync = new AutoResetEvent(false);

		private const int WaitTimeout = 10000;

		public MediaProcessor()
		{
			// Any other TResult leaves ProcessProvider null.
			if (typeof(TResult) == typeof(MkValidationResult))
				ProcessProvider = (IMediaProcessProvider<TResult>)(object)Activator.CreateInstance<MkValidatorProvider>();
			else if (typeof(TResult) == typeof(MkvMergeResult))
				ProcessProvider = (IMediaProcessProvider<TResult>)(object)Activator.CreateInstance<MkvMergeProvider>();
		}

		public IMediaProcessProvider<TResult> ProcessProvider { get; private set; }

		public event Action Started;

		public event Action<TResult> Completed;

		public event Action<int> ProgressChanged;


		private void OnStarted()
		{
			StartTime = DateTime.Now;
			OutputBuffer.AppendLine(string.Format("{0:HH:mm:ss} >> {1} {2}", StartTime, process.StartInfo.FileName, process.StartInfo.Arguments));

			if (Started != null)
				Started();
		}
		
		/// <summary>
		/// Unlike the non-generic Start, this raises no initial ProgressChanged before the process
		/// starts.
		/// </summary>
		public void Start(string[] Params)
		{
			SyncContext = SynchronizationContext.Current;

			if (process != null)
			{
				if (!process.HasExited)
					process.Kill();

				process.Close();
				process = null;
			}

			OutputBuffer = new StringBuilder(1000);
			ProcessStartInfo startInfo = ProcessProvider.GetProcessInfo(Params);

			process = new Process
			{
				StartInfo = startInfo,
				EnableRaisingEvents = true
			};

			process.OutputDataReceived += process_OutputDataReceived;
			process.ErrorDataReceived += process_ErrorDataReceived;
			process.Exited += process_Exited;

			process.Start();
			process.BeginOutputReadLine();
			process.BeginErrorReadLine();

			OnStarted();
		}

		private void process_ErrorDataReceived(object sender, DataReceivedEventArgs e)
		{
			if (e.Data == null)
				ErrorSync.Set();

			// Stderr lines feed the provider, but the progress they return is discarded.
			ProcessProvider.ProcessOutputData(e.Data);

		}

		private void process_OutputDataReceived(object sender, DataReceivedEventArgs e)
		{
			if (e.Data == null)
				OutputSync.Set();

			int progress = ProcessProvider.ProcessOutputData(e.Data);
			SendOnProgressChanged(progress);
		}

		private void process_Exited(object sender, EventArgs e)
		{
            int ExitCode = (sender as Process).ExitCode;

			OutputSync.WaitOne(WaitTimeout);
			ErrorSync.WaitOne(WaitTimeout);

			StopTime = DateTime.Now;
			OutputBuffer.AppendLine(string.Format("{0:HH:mm:ss} >> Process exit code: {1}", StopTime, ExitCode));
			OutputBuffer.AppendLine(string.Format("Time ellapsed: {0} sec", (StopTime - StartTime).TotalSeconds));
			OutputBuffer.AppendLine(new string('-', 30));

			SendOnCompleted(ProcessProvider.GetProcessResult(ExitCode, OutputBuffer.ToString()));
		}

		/// <summary>
		/// Virtual so a subclass can extend cancellation.
		/// </summary>
		public virtual void Cancel()
		{
			if (process != null && !process.HasExited)
				process.Kill();
		}

		private void SendOnProgressChanged(int progress)
		{
			SyncContext.Send(_ => OnProgressChanged(progress), null);
		}

		private void SendOnCompleted(TResult Result)
		{
			SyncContext.Send(_ => OnCompleted(Result), null);
		}

		private void OnProgressChanged(int Progress)
		{
			if (ProgressChanged != null)
				ProgressChanged(Progress);
		}

		private void OnCompleted(TResult Result)
		{
			if (Completed != null)
				Completed(Result);
		}
	}
}
