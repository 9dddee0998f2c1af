// Stand-in for the Guardant dongle API: handle modes.
namespace Guardant
{
	public enum GrdCHM
	{
		Thread
	}
}
