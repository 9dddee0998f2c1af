// Stand-in for the Guardant dongle API: find steps.
namespace Guardant
{
	public enum GrdF
	{
		First,
		Next
	}
}
