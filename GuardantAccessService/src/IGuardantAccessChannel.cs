namespace GuardantAccessService
{
	// ServiceHostController lets through only actions on this channel; HardwareKeysManager hands it
	// actions on the ServiceContract channel, which this one derives from.
	public interface IGuardantAccessChannel : GuardantAccessController.ServiceContract.IGuardantAccessChannel
	{
	}
}
