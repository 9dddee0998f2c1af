/*
 * A ProtocolMode counts as smart when bit 0x200 is set, whatever its other bits are.
 */
namespace Ralvidor.Essentials
{
	public static class ProtocolModeExtentions
	{
		public static bool IsSmart(this ProtocolMode mode)
		{
			return ((int)mode & 0x200) != 0;
		}
	}
}
