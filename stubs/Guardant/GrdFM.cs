// Stand-in for the Guardant dongle API: which fields the find mode matches.
namespace Guardant
{
	public enum GrdFM
	{
		ProdN,
		ID
	}
}
