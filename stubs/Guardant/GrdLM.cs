// Stand-in for the Guardant dongle API: login modes.
namespace Guardant
{
	public enum GrdLM
	{
		Exclusive
	}
}
