/*
 * UInt32 power state packed in fields: StaticMask bits 16 to 19 name the wired or absent supply,
 * BatteryMask's top byte a battery level, and PercentMask's low byte a percent, RealPercent 0x80
 * inside it.
 */
using System;
using System.Xml.Serialization;


namespace Ralvidor.Essentials {
	/// <summary>
	/// Режим функционирования аппаратной части
	/// </summary>
	public enum PowerSupplyMode: UInt32 {
		[XmlIgnore] None = Disabled,
		Disabled = 0x00000000,
		WiredAC = 0x00010000,
		WiredUSB = 0x20000,
		NoPower = 0x00040000,
		NotDetected = 0x00080000,
		StaticMask = 0x000f0000,
		BatteryHigh = 0x10000000,
		/// <summary>
		/// BatteryUsed is BatteryHigh's bit plus 0x08000000, so a mask test for BatteryHigh also
		/// matches it.
		/// </summary>
		BatteryUsed = 0x18000000, 
		BatteryMed = 0x20000000,
		BatteryLow = 0x40000000,
		BatteryCritical = 0x80000000,
		BatteryMask = 0xff000000,
		ExternalPower = 0x00100000,
		ConditionMask = 0xFFFF0000,
		PercentMask = 0x000000ff,		
		RealPercent = 0x00000080,
		Unknown = 0xFFFE0000,

		// names other parts use
		Ac = WiredAC,
		BatteryCondition_Critical = BatteryCritical,
		BatteryCondition_Low = BatteryLow,
		BatteryCondition_High = BatteryHigh,
		BatteryCondition_Med = BatteryMed,
		BatteryCondition_Used = BatteryUsed,
		BatteryMid = BatteryMed,
		Low = BatteryLow,
		Off = NoPower,
		UndefinedSupply = NotDetected,
		BatteryUnknown = Unknown,
		WiredSupply_AC = WiredAC,
		WiredSupply_USB = WiredUSB,
		/// <summary>
		/// Battery through Wireless use low bits 1 to 16, which lie inside PercentMask.
		/// </summary>
		Battery = 1,
		Charging = 2,
		UsbDevice = WiredUSB,
		DischargedBattery = 4,
		Fail = 8,
		Wireless = 16,
	};

}
