using System.ServiceModel;
using GuardantAccessService;

namespace GuardantAccessController.ServiceContract
{
	// Client channel of IGuardantAccess, as EEGStudio's HardwareKeysManager calls it.
	public interface IGuardantAccessChannel : IGuardantAccess, IClientChannel
	{
	}
}
