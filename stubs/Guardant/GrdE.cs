// Stand-in for the Guardant dongle API: error codes.
namespace Guardant
{
	public enum GrdE
	{
		OK,
		NoMemory,
		NotFound
	}
}
