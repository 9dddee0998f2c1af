/*
 * Stands for one hardware key by its numeric ID and passes decryption requests for that ID to the
 * owning HardwareKeysManager, which does the work.
 */
namespace Ralvidor.EEG9.Protection
{
	internal sealed class HardwareKey
	{
		private HardwareKeysManager HMmanager;
		
		public HardwareKey(uint id, HardwareKeysManager hmanager)
		{
			this.ID = id;
			this.HMmanager = hmanager;
		}
		
		public uint ID
		{
			get; private set;
		}
		
		public bool Decrypt(uint algorithm, byte[] in_data, byte[] iv, out byte[] out_data)
		{
			return this.HMmanager.Decrypt(this.ID, algorithm, in_data, iv, out out_data);
		}
		
	}
}
