/*
 * Runs a console process that exposes a Guardant hardware-key service and a control service over
 * unsecured named pipes, then shuts both down on request or when a given parent process exits.
 * GuardantAccessService starts the Guardant API lazily through Up, lists keys matching product and
 * version, and decrypts data on a key it logs into exclusively. It caches that login in
 * HasCurrentlyLogged and CurrentlyLoggedKeyID. Failed Guardant calls pass through ErrorHandling,
 * which tears the API down so the next request starts it again.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.ServiceModel;
using System.ServiceModel.Description;
using System.ServiceModel.Channels;
using Guardant;
using System.Threading;
using System.Runtime.CompilerServices;

namespace GuardantAccessService
{
	[ServiceContract]
	public interface IGuardantAccess
	{
		[OperationContract]
		List<uint> GetAvailableKeys();
		
		[OperationContract]
		bool Decrypt(uint keyID, uint algorithm, byte[] in_data, byte[] iv, out byte[] out_data);
		
		[OperationContract]
		DateTime GetTime();
	}


	/// <summary>
	/// Single instance with single concurrency means one object serves every client and WCF runs
	/// one call at a time, so the handle and login fields are not used by two calls at once.
	/// </summary>
	[ServiceBehavior(ConcurrencyMode = ConcurrencyMode.Single, InstanceContextMode = InstanceContextMode.Single)]
	public sealed class GuardantAccessService : IGuardantAccess
	{
		enum AccessCodes: uint
		{
			pcode = 2579425765,
			rcode = 3979093092
		};

		private static uint CryptPU = 139880323;
		private static uint CryptRD = 399809668;

		/// <summary>
		/// The stored codes are the enum values with their offset removed; Up subtracts the offset
		/// again before passing them to the API.
		/// </summary>
		private uint PublicCode = (uint)AccessCodes.pcode - CryptPU;
		private uint ReadCode = (uint)AccessCodes.rcode - CryptRD;

		/// <summary>
		/// CurrentlyLoggedKeyID is only meaningful while HasCurrentlyLogged is true; LoginToKey
		/// uses the pair to skip a repeated login to the same key.
		/// </summary>
		private uint CurrentlyLoggedKeyID;
		private bool HasCurrentlyLogged;
		
		private Guardant.Handle GrdHandle;

		private const int ProgID = 1;
		private const int Version = 2;

		/// <summary>
		/// Set only when Up finishes with the access codes accepted and cleared by Down, so each
		/// public method checks it and restarts the API on demand.
		/// </summary>
		private bool GuardantAPIisUp;

		#region IGuardantAccess

		DateTime IGuardantAccess.GetTime()
		{
			return DateTime.Now;
		}
		
		List<uint> IGuardantAccess.GetAvailableKeys()
		{
			List<uint> result = new List<uint>();
			
			// Up runs only when the API is down, and a failed start yields an empty list rather
			// than an error.
			if (!GuardantAPIisUp && ErrorHandling(GrdHandle, Up()) != Guardant.GrdE.OK)
			{
				return result;
			}
			
			// Any login is dropped before searching, so the next Decrypt logs in again even for
			// the same key.
			if (HasCurrentlyLogged)
			{
				Guardant.GrdApi.GrdLogout(GrdHandle);
				HasCurrentlyLogged = false;
			}
			
			if (ErrorHandling(GrdHandle, Guardant.GrdApi.GrdSetFindMode(GrdHandle, Guardant.GrdFMR.ResourceLocal, Guardant.GrdFM.ProdN, 1, 0, 0, Version, 0, Guardant.GrdDT.Any, Guardant.GrdFMM.Any, Guardant.GrdFMI.AccPWUseDef)) != Guardant.GrdE.OK)
			{
				return result;
			}

			uint keyID = 0;
			FindInfo fi;
			// First and then Next enumerate the matches until the first non-OK result, which
			// bypasses ErrorHandling, so running out of keys leaves the API up.
			Guardant.GrdE ret = Guardant.GrdApi.GrdFind(GrdHandle, Guardant.GrdF.First, out keyID, out fi);
			while (ret == Guardant.GrdE.OK)
			{
				result.Add(keyID);
				ret = Guardant.GrdApi.GrdFind(GrdHandle, Guardant.GrdF.Next, out keyID, out fi);
			}
			
			return result;
		}
		
		bool IGuardantAccess.Decrypt(uint keyID, uint algorithm, byte[] in_data, byte[] iv, out byte [] out_data)
		{
			// Every failure path still assigns an empty array, so callers get a non-null buffer
			// alongside false.
			if (in_data == null || in_data.Length == 0)
			{
				out_data = new byte[0];
				return false;
			}
			if (iv == null || iv.Length == 0)
			{
				out_data = new byte[0];
				return false;
			}
			if (!LoginToKey(keyID))
			{
				out_data = new byte[0];
				return false;
			}
			// The input is copied so the transform works in place on out_data without changing the
			// caller's array; the output is as long as the input.
			out_data = new byte[in_data.Length];
			in_data.CopyTo(out_data, 0);
			// A transform error returns false but skips ErrorHandling, so the API and the login
			// stay as they are.
			return Guardant.GrdApi.GrdTransformEx(GrdHandle, algorithm, out_data.Length, out_data, 128u, iv.Length, iv) == Guardant.GrdE.OK;
		}

		#endregion

		private bool LoginToKey(uint id)
		{
			if (!GuardantAPIisUp && ErrorHandling(GrdHandle, Up()) != Guardant.GrdE.OK)
			{
				return false;
			}

			// Reusing a login to the same key avoids a logout and login on each Decrypt; a
			// different id forces a logout first.
			if (HasCurrentlyLogged && id == CurrentlyLoggedKeyID)
			{
				return true;
			}

			if (HasCurrentlyLogged)
			{
				Guardant.GrdApi.GrdLogout(GrdHandle);
				HasCurrentlyLogged = false;
			}
			
			// The search is narrowed to the requested key ID before the exclusive login; if either
			// step fails, ErrorHandling has already shut the API down and the login flag stays
			// cleared.
			if (ErrorHandling(GrdHandle, Guardant.GrdApi.GrdSetFindMode(GrdHandle, Guardant.GrdFMR.ResourceLocal, Guardant.GrdFM.ID, 0, id, 0, 0, 0, Guardant.GrdDT.Any, Guardant.GrdFMM.Any, Guardant.GrdFMI.AccPWUseDef)) != Guardant.GrdE.OK)
			{
				return false;
			}

			if (ErrorHandling(GrdHandle, Guardant.GrdApi.GrdLogin(GrdHandle, Guardant.GrdLM.Exclusive)) != Guardant.GrdE.OK)
			{
				return false;
			}
			
			HasCurrentlyLogged = true;
			CurrentlyLoggedKeyID = id;
			
			return true;
		}

		private Guardant.GrdE Up()
		{
			Guardant.GrdE ret = Guardant.GrdApi.GrdStartup(Guardant.GrdFMR.ResourceLocal);

			if (ret != Guardant.GrdE.OK)
				return ret;

			GrdHandle = Guardant.GrdApi.GrdCreateHandle(Guardant.GrdCHM.Thread);

			// A zero handle address is reported as NoMemory, and GuardantAPIisUp stays false, so
			// the next call repeats Up.
			if (GrdHandle.Address == 0)
				return GrdE.NoMemory;

			ret = Guardant.GrdApi.GrdSetAccessCodes(GrdHandle, PublicCode - CryptPU, ReadCode - CryptRD, 0, 0);
			
			GuardantAPIisUp = (ret == Guardant.GrdE.OK);

			return ret;
		}

		private void Down()
		{
			try
			{
				// Logout and close are skipped for a zero handle, but cleanup always runs;
				// exceptions are printed and the flag is cleared in finally either way.
				if (GrdHandle.Address != 0)
				{
					Guardant.GrdApi.GrdLogout(GrdHandle);
					Guardant.GrdApi.GrdCloseHandle(GrdHandle);
				}

				Guardant.GrdApi.GrdCleanup();
				GuardantAPIisUp = false;
			}
			catch (System.Exception e)
			{
				Console.WriteLine(e.Message);
			}
			finally
			{
				GuardantAPIisUp = false;
			}
		}
		
		/// <summary>
		/// The result is returned unchanged, but any non-OK value first triggers Down, which is how
		/// callers reset the API after a failure.
		/// </summary>
		private Guardant.GrdE ErrorHandling(Guardant.Handle hGrd, Guardant.GrdE nRet)
		{
			if (nRet != Guardant.GrdE.OK)
			{
				Down();
			}
			return nRet;
		}

		// Destructor
		~GuardantAccessService()
		{
			// Releases the Guardant API if the service object is finalized.
			Down();
		}

	}

	[ServiceContract]
	public interface IHostControl
	{
		[OperationContract]
		DateTime GetTime();

		[OperationContract(IsOneWay = true)]
		void Terminate();
	}

	[ServiceBehavior(ConcurrencyMode = ConcurrencyMode.Single, InstanceContextMode = InstanceContextMode.Single)]
	public sealed class HostControlService : IHostControl
	{
		public HostControlService()
		{
			// Starts unsignalled; once Terminate sets it, the manual-reset event stays signalled.
			Terminate = new ManualResetEvent(false);
		}
		
		#region IHostControl
		DateTime IHostControl.GetTime()
		{
			return DateTime.Now;
		}
		
		void IHostControl.Terminate()
		{
			((ManualResetEvent)Terminate).Set();
		}
		#endregion
		
		/// <summary>
		/// Exposed as a WaitHandle so Main can only wait on it; the contract method casts it back
		/// to set it.
		/// </summary>
		public WaitHandle Terminate { get; private set; }
	}

	public class GuardantAccessServiceHost
	{
		public static readonly string IGuardantAccessSuffix = "GuardantAccess";
		public static readonly string IHostControlSuffix = "HostControl";

		public static void Main(string[] args)
		{
			GuardantAccessService service = new GuardantAccessService();
			HostControlService hostControlService = new HostControlService();

			ServiceHost serviceHHost = null;
			ServiceHost serviceGHost = null;

			try
			{
				// Expects the base pipe address and the parent process ID; with fewer arguments
				// the process exits without opening anything.
				if (args == null || args.Length < 2)
				{
					return;
				}
				
				string hostControlAddress = args[0] + "/" + IHostControlSuffix;
				string guardantAddress = args[0] + "/" + IGuardantAccessSuffix;
				
				// A non-numeric ID or a process that no longer exists throws here and is caught
				// below, ending the process.
				int processId = Int32.Parse(args[1]);
				
				Process parent = Process.GetProcessById(processId);
				Console.WriteLine("Parent id is " + parent.Id);

				serviceHHost = new ServiceHost(hostControlService, new Uri(hostControlAddress));
				NetNamedPipeBinding nnpbH = new NetNamedPipeBinding(NetNamedPipeSecurityMode.None);
				nnpbH.MaxConnections = 1;
				nnpbH.CloseTimeout = TimeSpan.FromSeconds(1);
				nnpbH.OpenTimeout = TimeSpan.FromSeconds(10);
				nnpbH.ReceiveTimeout = TimeSpan.FromSeconds(10);
				nnpbH.SendTimeout = TimeSpan.FromSeconds(2);
				serviceHHost.AddServiceEndpoint(typeof(IHostControl), nnpbH, "");

				serviceGHost = new ServiceHost(service, new Uri(guardantAddress));
				NetNamedPipeBinding nnpbG = new NetNamedPipeBinding(NetNamedPipeSecurityMode.None);
				nnpbG.MaxConnections = 1;
				nnpbG.CloseTimeout = TimeSpan.FromSeconds(1);
				nnpbG.OpenTimeout = TimeSpan.FromSeconds(10);
				nnpbG.ReceiveTimeout = TimeSpan.FromSeconds(10);
				nnpbG.SendTimeout = TimeSpan.FromSeconds(2);
				serviceGHost.AddServiceEndpoint(typeof(IGuardantAccess), nnpbG, "");

				serviceHHost.Open();
				serviceGHost.Open();
				
				Console.WriteLine("The services is ready.");

				// Polls every 100 ms so that either a Terminate call or the parent's exit ends the
				// wait.
				do
				{
				}
				while (!hostControlService.Terminate.WaitOne(100) && !parent.HasExited);

				Console.WriteLine("Terminating.");

				ManualResetEvent h_ended = new ManualResetEvent(false);
				ManualResetEvent g_ended = new ManualResetEvent(false);

				// The hosts are closed in parallel on pool threads, and each event is set only if
				// Close returns without throwing.
				ThreadPool.QueueUserWorkItem(x =>
				{
					try
					{
						if (serviceHHost != null)
							serviceHHost.Close();
						
						h_ended.Set();
					}
					catch (Exception)
					{
					}
				});

				ThreadPool.QueueUserWorkItem(x =>
				{
					try
					{
						if (serviceHHost != null)
							serviceGHost.Close();
						
						g_ended.Set();
					}
					catch (Exception)
					{
					}
				});
				
				// Waits at most 15 seconds; if either event is still unset because Close hung or
				// threw, the process kills itself.
				WaitHandle.WaitAll(new WaitHandle[] { h_ended, g_ended }, TimeSpan.FromSeconds(15));
				
				if (!h_ended.WaitOne(0) || !g_ended.WaitOne(0))
				{
					Console.WriteLine("Kill now");
					Process.GetCurrentProcess().Kill();
				}
			}
			catch (Exception e)
			{
				Console.WriteLine(e.Message);
			}
		}
	}
}
