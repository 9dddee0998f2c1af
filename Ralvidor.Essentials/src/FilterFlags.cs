/*
 * Filter flags: the low byte (Order_Mask) holds the order as a number, the second byte
 * (ComponentMask) component bits, higher bits the context.
 */
namespace Ralvidor.Essentials {
	[System.Flags]
	public enum FilterFlags { Order_Default = 0, Order_1 = 1, Order_2 = 2, Order_4 = 4, Order_6 = 6, Order_8 = 8, Order_Mask = 255, Component2 = 256, Component3 = 512, Component4 = 0x0400, ComponentMask = 0xff00, Special = 0x1000, File = 0x2000, Session = 0x4000, Montage = 0x8000,

		// names other parts use
		None = Order_Default,
		/// <summary>
		/// Adjustable through Inverse lie inside Order_Mask, so masking out the order picks them up
		/// too.
		/// </summary>
		Adjustable = 16,
		AmplitudeStabilization = 32,
		IIR = 64,
		Inverse = 128,
		Notch50 = 2048,
		NotchOff = 0x10000,
		NotchOn50 = 0x20000,
	}

}
