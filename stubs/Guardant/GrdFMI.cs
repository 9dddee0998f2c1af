// Stand-in for the Guardant dongle API: dongle interfaces.
namespace Guardant
{
	public enum GrdFMI
	{
		AccPWUseDef
	}
}
