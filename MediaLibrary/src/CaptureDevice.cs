/*
 * Abstract base for capture devices. Concrete devices supply connection, streaming, recording and
 * command handling through the abstract members. This class adds the display name, ToString, a
 * dispose flag, and protected helpers that raise StatusChanged, ErrorOccurred and EventOccurred
 * with the device as sender. OnStatusChangedAsync queues the StatusChanged raise as a task and
 * returns it, so the caller need not wait for handlers.
 */
using System;
using System.Threading.Tasks;
using MediaLibraryContracts;
using NLog;

namespace MediaLibrary
{
	public abstract class CaptureDevice : ICaptureDevice
	{
		private Logger logger = LogManager.GetCurrentClassLogger();

		public string DisplayName { get; protected set; }
		public abstract bool IsConnected { get; }
		public abstract bool IsStreaming { get; }
		public abstract bool IsCapture { get; }
		public abstract bool IsReadyToPlay { get; }
		public abstract object[] GetMediaProfiles();
		public abstract bool Connect(params object[] parameters);
		public abstract bool Disconnect();
		public abstract bool Play(params object[] Parameters);
		public abstract bool Setup(params object[] Parameters);
		public abstract bool Pause();
		public abstract bool Stop();
		public abstract bool Record(string fileName = null, int DelayMilliseconds = 0);
		public abstract object ExecuteCommand(string command, object[] parameters = null);
		public abstract IMediaSourceEx<MediaContext>[] MediaSources { get; }
		public abstract DeviceCapabilities Capabilities { get; }
		public abstract int ErrorCode { get; }

		#region [Object Overrides]

		public override string ToString()
		{
			// Falls back to the type name when DisplayName has not been set.
			return DisplayName ?? base.ToString();
		}

		#endregion

		#region [IDisposable]

		private bool disposed = false;

		/// <summary>
		/// Public implementation of Dispose pattern callable by consumers.
		/// </summary>
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Protected implementation of Dispose pattern.
		/// </summary>
		/// <param name="disposing"></param>
		protected virtual void Dispose(bool disposing)
		{
			if (disposed)
			{
				return;
			}

			else
			{
				disposed = true;
			}
		}
		#endregion

		#region [Events and Invocations]

		public event Action<ICaptureDevice, object[]> StatusChanged;
        
        protected void OnStatusChanged(params object[] args)
        {
            logger.Trace("OnStatusChanged(...)");
            // Copying the delegate to a local means a handler that unsubscribes between the check
            // and the call cannot make it null.
            var handler = StatusChanged;
            if (handler != null)
            {
                handler(this, args);
            }
        }

		protected Task OnStatusChangedAsync(params object[] args)
		{
			// Handlers run on the started task rather than on the caller's thread; the returned
			// Task lets a derived class await them or ignore them.
			return Task.Factory.StartNew(() => OnStatusChanged(args));
		}

		public event Action<ICaptureDevice, object[]> ErrorOccurred;

		protected void OnErrorOccurred(params object[] Params)
		{
			if (ErrorOccurred != null)
			{
				ErrorOccurred(this, Params);
			}
		}

		public event Action<object, CaptureDeviceEvent> EventOccurred;

		protected void OnEventOccurred(CaptureDeviceEvent e)
		{
			if (EventOccurred != null)
			{
				EventOccurred(this, e);
			}
		}

		#endregion

	}
}
