using System;
using System.Runtime.InteropServices;

namespace Lidgren.Network
{
	/// <summary>
	/// Helper struct to cast float to uint and vice versa
	/// </summary>
	[StructLayout(LayoutKind.Explicit)]
	public struct SingleUIntUnion
	{
		/// <summary>
		/// Uint value
		/// </summary>
		[FieldOffset(0)]
		[CLSCompliant(false)]
		public uint UIntValue;

		/// <summary>
		/// Single value
		/// </summary>
		[FieldOffset(0)]
		public float SingleValue;
	}
}
