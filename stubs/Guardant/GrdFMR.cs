// Stand-in for the Guardant dongle API: where keys are looked for.
namespace Guardant
{
	public enum GrdFMR
	{
		ResourceLocal
	}
}
