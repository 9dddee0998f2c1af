/*
 * Starts, queries and stops a separate host process that serves the key access services over named
 * pipes. HostUp picks a GUID module name that no running host answers on. It then launches the
 * host executable with that endpoint and this process's ID, and polls the control channel until it
 * answers or ten seconds pass. ActionOnService opens a short-lived channel for each call,
 * addressed by the module name and the action's channel type. HostDown asks the host to terminate.
 * ModuleName is shared state, so HostUp has to run before other calls reach the intended host.
 */
using System;
using System.Reflection;

namespace Ralvidor.EEG9.Protection
{
	internal class ServiceHostController
	{
		readonly TimeSpan SoftTerminationSingleShotTimeout = TimeSpan.FromMilliseconds(100.0);
		readonly TimeSpan ServiceOpenTimeout = TimeSpan.FromSeconds(10.0);
		readonly TimeSpan ServiceRestartDelay = TimeSpan.FromMilliseconds(200.0);
		
		public bool HostUp()
		{
			if(this.HostIsUp)
				return true;
			
			this.CreateUniqModuleName();
			
			this.InitServiceHost();
			
			System.Diagnostics.Stopwatch wait_timer = System.Diagnostics.Stopwatch.StartNew();
			
			do
			{
				try
				{
					Action<GuardantAccessService.IHostControlChannel> code = delegate(GuardantAccessService.IHostControlChannel channel)
					{
						channel.GetTime();
					};
				
					this.ActionOnService<GuardantAccessService.IHostControlChannel>(code);
					
					// Reached only when GetTime returns without throwing; each failure sleeps 200
					// ms and retries until ServiceOpenTimeout (10 s) has elapsed.
					this.HostIsUp = true;
				}
				catch(Exception)
				{
					System.Threading.Thread.Sleep(this.ServiceRestartDelay);
				}
			}
			while(!this.HostIsUp && wait_timer.Elapsed < this.ServiceOpenTimeout);
			
			return this.HostIsUp;
		}

		private void CreateUniqModuleName()
		{
			bool connectionEmpty = false;

			// Loops until a fresh GUID gets no answer on its control address, that is, until the
			// call throws, so the new host does not share a name with one already serving.
			do
			{
				this.ModuleName = System.Guid.NewGuid().ToString();
				
				try
				{
					Action<GuardantAccessService.IHostControlChannel> code = delegate(GuardantAccessService.IHostControlChannel channel)
					{
						channel.GetTime();
					};
					
					this.ActionOnService<GuardantAccessService.IHostControlChannel>(code);
				}
				catch(Exception)
				{
					connectionEmpty = true;
				}
			}
			while(!connectionEmpty);
		}

		public bool HostIsUp
		{
			get; private set;
		}

		public void HostDown()
		{
			if(!this.HostIsUp) 
				return;
			
			try
			{
				Action<GuardantAccessService.IHostControlChannel> code = delegate(GuardantAccessService.IHostControlChannel channel)
				{
					channel.Terminate();
				};
				
				this.ActionOnService<GuardantAccessService.IHostControlChannel>(code);
			}
			catch(Exception)
			{
			}
			finally
			{
				// The flag is cleared even if Terminate fails or the host is already gone.
				this.HostIsUp = false;
			} 
		}

		public void ActionOnService<T>(Action<T> todo) where T : System.ServiceModel.Channels.IChannel
		{
			// Actions for any other channel type return silently without opening anything.
			if(!(todo is Action<GuardantAccessService.IHostControlChannel>) && !(todo is Action<GuardantAccessService.IGuardantAccessChannel>))
				return;
			
			System.ServiceModel.ChannelFactory<T> Factory = null;
			T channel = default(T);
			
			try
			{
				string address = "";

				if(todo is Action<GuardantAccessService.IHostControlChannel>)
				{
					address = ServiceHostController.CreateHostControlAddress(this.ModuleName);
				}
				else if(todo is Action<GuardantAccessService.IGuardantAccessChannel>)
				{
					address = ServiceHostController.CreateGuardantAccessAddress(this.ModuleName);
				}

				Factory = new System.ServiceModel.ChannelFactory<T>(ServiceHostController.CreateBinding(), address);
				channel = Factory.CreateChannel();
				
				todo(channel);
			}
			finally
			{
				try{ if(channel != null){ channel.Close(); } }catch(Exception){}
				try{ if(Factory != null){ Factory.Close(); } }catch(Exception){}
			}
		}
		
		private string ModuleName
		{
			get;
			set;
		}

		private void InitServiceHost()
		{
			System.Diagnostics.Process host = new System.Diagnostics.Process();
			// Arguments are the base endpoint address and this process's ID separated by a space,
			// e.g. the pipe address ending in the GUID, then 1234.
			host.StartInfo.Arguments =  ServiceHostController.CreateServiceEndPointAddress(this.ModuleName) + 
				" " + System.Diagnostics.Process.GetCurrentProcess().Id.ToString();
			
			host.StartInfo.CreateNoWindow = true;
			host.StartInfo.ErrorDialog = false;
			host.StartInfo.WindowStyle = System.Diagnostics.ProcessWindowStyle.Hidden;
			host.StartInfo.UseShellExecute = false;
			host.StartInfo.FileName = ServiceHostController.GetServiceHostFileName();

			// A failed start throws, and the exception leaves HostUp before polling begins.
			if(!host.Start())
			{
				throw new Exception("Can't start " + host.StartInfo.FileName);
			}
		}

		private static System.ServiceModel.NetNamedPipeBinding CreateBinding()
		{
			// No transport security; each of the four timeouts is 10 seconds.
			System.ServiceModel.NetNamedPipeBinding current = new System.ServiceModel.NetNamedPipeBinding(System.ServiceModel.NetNamedPipeSecurityMode.None);
			current.CloseTimeout = TimeSpan.FromSeconds(10.0);
			current.OpenTimeout  = TimeSpan.FromSeconds(10.0);
			current.ReceiveTimeout = TimeSpan.FromSeconds(10.0);
			current.SendTimeout = TimeSpan.FromSeconds(10.0);
			
			return current;
		}

		private static string GetServiceHostFileName()
		{
			// The host executable is the file of the assembly that defines the host type.
			return Assembly.GetAssembly(typeof(GuardantAccessService.GuardantAccessServiceHost)).Location;
		}

		private static string CreateServiceEndPointAddress(string module_name)
		{
			string str = "net.pipe://localhost/EEG9Studio/GuardantAccessService";
			
			// An empty module name falls back to G; the control and access addresses append their
			// own suffixes to this base.
			if(string.IsNullOrEmpty(module_name))
				module_name = "G";
			
			return str + "/" + module_name;
		}

		private static string CreateGuardantAccessAddress(string module_name)
		{
			string str = ServiceHostController.CreateServiceEndPointAddress(module_name);
			return str + "/" + GuardantAccessService.GuardantAccessServiceHost.IGuardantAccessSuffix;
		}
		
		private static string CreateHostControlAddress(string module_name)
		{
			string str = ServiceHostController.CreateServiceEndPointAddress(module_name);
			return str + "/" + GuardantAccessService.GuardantAccessServiceHost.IHostControlSuffix;
		}
	}
}
