// Stand-in for the Guardant dongle API: dongle models.
namespace Guardant
{
	public enum GrdFMM
	{
		Any
	}
}
