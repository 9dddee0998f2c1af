using System.ServiceModel;

namespace GuardantAccessService
{
	// Client channel of IHostControl, as EEGStudio's ServiceHostController opens it.
	public interface IHostControlChannel : IHostControl, IClientChannel
	{
	}
}
