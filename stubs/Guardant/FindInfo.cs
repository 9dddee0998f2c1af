// Stand-in for the Guardant dongle API's find result: no key is ever found, so it holds nothing.
namespace Guardant
{
	public struct FindInfo
	{
	}
}
