// Stand-in for the Guardant dongle API: dongle types.
namespace Guardant
{
	public enum GrdDT
	{
		Any
	}
}
