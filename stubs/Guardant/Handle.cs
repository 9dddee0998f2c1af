// Stand-in for the Guardant dongle API's handle.
namespace Guardant
{
	public struct Handle
	{
		public Handle(long address)
		{
			Address = address;
		}

		public long Address;
	}
}
