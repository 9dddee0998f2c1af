/*
 * Hosts this object as a WCF service over named pipes so that another process can send it
 * commands. Open builds the binding and the ServiceHost, and Close aborts the host. SendMessage
 * depends on SyncContext, which must be assigned first, because any UI work is posted onto it.
 * "OpenFile" queues the opening of a document on that context and replies true at once, while
 * "TestCommand" echoes its arguments back.
 */
using Nostrum;
using Nostrum.XDynamicModule;
using NLog;

using System;
using System.Threading;
using System.ServiceModel;
using System.ServiceModel.Channels;
using DialogResult = System.Windows.Forms.DialogResult;
using CommonData = Ralvidor.CommonData;

namespace Ralvidor.EEG9
{
	/// <summary>
	/// With a single instance and Multiple concurrency, every client call reaches this one object
	/// and calls may run in parallel on WCF threads rather than on the UI thread.
	/// </summary>
	[ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Multiple, UseSynchronizationContext = false)]
	public class EEG9CommunicationManager : ICommunicationServiceEx
	{
		private static Logger logger = LogManager.GetCurrentClassLogger();
		// Синхронизационный контекст главной формы
		public SynchronizationContext SyncContext;

		private ServiceHost serviceHost;

		/// <summary>
		/// Open returns without doing anything once this flag is set.
		/// </summary>
		private volatile bool closing = false;

		public EEG9CommunicationManager()
		{
		}

		public static readonly string MainAddr = @"net.pipe://localhost/EEG9CommunicationService/";

		public void Open(string address)
		{
			logger.Debug("Open(...) " + address);

			if (closing) return;

			// Only the net.pipe scheme gets a binding, and any other scheme throws, so the null
			// check below is never reached with a null binding.
			Binding binding = null;
			var uri = new Uri(address);
			if (uri.Scheme == "net.pipe")
			{
				// An unlimited receive timeout keeps an idle client channel from being dropped,
				// and sends give up after 10 seconds.
				binding = new NetNamedPipeBinding()
				{
					ReceiveTimeout = TimeSpan.MaxValue,
					SendTimeout = TimeSpan.FromSeconds(10)
				};
			}
			else
			{
				throw new Exception("Unsupported scheme: " + uri.Scheme);
			}

			if (binding == null) return;

			// Passing an instance rather than a type makes WCF serve this exact object, which
			// requires the Single instance mode declared on the class.
			serviceHost = new ServiceHost(this, uri);
			serviceHost.AddServiceEndpoint(typeof(ICommunicationServiceEx), binding, uri);
			// The handlers are attached before Open so that the Opened transition is logged.
			serviceHost.Opened += new EventHandler(service_Opened);
			serviceHost.Faulted += new EventHandler(service_Faulted);
			serviceHost.Closed += new EventHandler(service_Closed);
			serviceHost.Open();
		}

		private void service_Opened(object sender, EventArgs e)
		{
			logger.Debug("service_Opened(...)");
		}

		private void service_Closed(object sender, EventArgs e)
		{
			logger.Debug("service_Closed(...)");
		}

		private void service_Faulted(object sender, EventArgs e)
		{
			logger.Debug("service_Faulted(...)");
		}

		object ICommunicationServiceEx.Connect(string id, params object[] args)
		{
			logger.Debug("ICommunicationService.Connect(...) " + id);
			var retVal = false;  // Отказываем всегда.
			return retVal;
		}

		void ICommunicationServiceEx.Disconnect()
		{
			logger.Debug("ICommunicationService.Disconnect()");
		}

		void ICommunicationServiceEx.PostMessage(string command, params object[] args)
		{
			logger.Debug("ICommunicationServiceEx.PostMessage(...) " + command);

			if (string.IsNullOrEmpty(command)) return;
		}

		object ICommunicationServiceEx.SendMessage(string command, params object[] args)
		{
			logger.Debug("ICommunicationServiceEx.SendMessage(...) " + command);

			// Without a UI context no command is handled and the caller receives null.
			if (SyncContext == null)
			{
				logger.Debug("SyncContext == null");
				return null;
			}

			object retVal = null;

			// Any command not listed below returns null.
			switch (command)
			{
				case "OpenFile":
					{
						// args[0] must be a boxed Guid, or the cast throws, and args[1] is turned
						// into the file name. With fewer than two args, null is returned.
						if (args != null && args.Length > 1)
						{
							var ExternalGUID = (Guid)args[0];
							var fileName = args[1].ToString();

							OpenDocumentOptions options = Program.GetEmptyDefaultOptions(Ralvidor.ObsaNor.SessionExaminationMode.New);
							options.ExternalGUID = ExternalGUID;
							options.ExternalAppMode = CommonData.ExternalApplicationMode.Caller;
							retVal = true;

							// Post is asynchronous, so the caller receives true before the form is
							// created. A failure inside the callback is not reported back to the
							// caller.
							SyncContext.Post(
								(_) =>
								{
									DocumentForm document = EEG9.Program.FormManager.GetDocumentForm(DocumentFormReturnType.Empty, DocumentFormReturnType.New, null, options, false);
									if (document != null)
									{
										document.OpenDocument(fileName, options, true);
									}
								},
								null
							);
						}
					}
					break;
				// With two non-null args such as a GUID string and "hi", the reply is "OK
				// [TestCommand] <guid> hi" after a one-second pause. Text that is not a GUID makes
				// Guid.Parse throw.
				case "TestCommand":
					{
						retVal = "";
						object a = null;
						object b = null;
						if (args != null && args.Length > 1)
						{
							a = args[0];
							b = args[1];
							if ((a != null) && (b != null))
							{
								var guid = Guid.Parse(a.ToString());
								var text = b.ToString();
								Thread.Sleep(1000);
								retVal = "OK [" + command + "] " + guid.ToString() + " " + text;
							}
						}
						logger.Debug(retVal);
						break;
					}
			}

			return retVal;
		}

		/// <summary>
		/// The host is aborted rather than closed gracefully, and an exception during the state
		/// check leads to a second Abort.
		/// </summary>
		public void Close()
		{
			logger.Debug("Close()");

			if (serviceHost != null)
			{
				try
				{
					if (serviceHost.State != CommunicationState.Closed)
					{
						serviceHost.Abort();
					}
				}
				catch (Exception ex)
				{
					logger.Error(ex);
					serviceHost.Abort();
				}
				finally
				{
					// Removing a new delegate works because delegates compare equal by target and
					// method. Setting the host to null lets Close be called again harmlessly.
					serviceHost.Opened -= new EventHandler(service_Opened);
					serviceHost.Faulted -= new EventHandler(service_Faulted);
					serviceHost.Closed -= new EventHandler(service_Closed);
					serviceHost = null;
				}
			}
		}
	}
}
