/*
 * Simulator option bits; TestDevice takes the top bit of the uint.
 */
namespace Ralvidor.Essentials {
	public enum SimulatorFlags : uint {
		None = 0x0
		,Longdetection = 0x1
		,BatteryCriticalStates = 0x2
		,ConnectErrors = 0x0010
		,InputErrors = 0x0020
		,TestDevice = 0x80000000
	};
}
