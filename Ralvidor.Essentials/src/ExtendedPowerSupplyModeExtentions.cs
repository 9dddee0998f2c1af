/*
 * Packs and unpacks a PowerSupplyMode value that carries condition bits alongside a battery
 * percentage and a real-percent flag. A percentage maps to a battery level through four edges (5,
 * 15, 35 and 70), and each level maps back to a representative percentage. Only battery sources
 * keep a percentage when a mode is built.
 */
namespace Ralvidor.Essentials
{
	public static class ExtendedPowerSupplyModeExtentions
	{
		public static PowerSupplyMode Condition(this PowerSupplyMode mode)
		{
			return mode & PowerSupplyMode.ConditionMask;
		}

		public static int Percent(this PowerSupplyMode mode)
		{
			PowerSupplyMode value = mode & PowerSupplyMode.PercentMask;
			// After masking, bit 0x80 is cleared and the remainder is capped at 100.
			int percent = ((int)value & ~0x80);
			if (percent > 100) percent = 100;
			return percent;
		}

		public static PowerSupplyMode GetPowerSupplyMode(PowerSupplyMode mode, int Percent, bool RealPercent)
		{
			// Only battery sources carry a percent; any other source keeps only its condition
			// bits, which drops any percent already present.
			if (IsBatteryPowerSource(mode))
			{
				if (Percent < 0) Percent = 0;
				if (Percent > 100) Percent = 100;
				// Percent is clamped to 0–100 and ORed in without clearing mode first, so a
				// percent already inside mode is combined bitwise with the new one rather than
				// replaced.
				PowerSupplyMode new_mode = mode | (PowerSupplyMode)Percent;
				if (RealPercent) new_mode |= PowerSupplyMode.RealPercent;
				return new_mode;
			}
			else
			{
				return mode & PowerSupplyMode.ConditionMask;
			}
		}

		public static PowerSupplyMode BatteryPercentToPowerSupplyMode(int Percent)
		{
			// Comparisons are strict: 71 gives BatteryHigh, 70 gives BatteryUsed, and 5 or below
			// gives BatteryCritical.
			if (Percent > BatteryEdgeUsed) return PowerSupplyMode.BatteryHigh;
			else if (Percent > BatteryEdgeMed) return PowerSupplyMode.BatteryUsed;
			else if (Percent > BatteryEdgeLow) return PowerSupplyMode.BatteryMed;
			else if (Percent > BatteryEdgeCritical) return PowerSupplyMode.BatteryLow;
			else return PowerSupplyMode.BatteryCritical;
		}

		private const int BatteryEdgeCritical = 5;
		private const int BatteryEdgeLow = 15;
		private const int BatteryEdgeMed = 35;
		private const int BatteryEdgeUsed = 70;

		public static int BatteryStateToBatteryPercent(int State)
		{
			// States 2 and 3 both give 35, and any state outside 0–5 gives 70.
			switch (State)
			{
				case 0: return BatteryEdgeCritical;
				case 1: return BatteryEdgeLow;
				case 2:
				case 3: return BatteryEdgeMed;
				case 4: return BatteryEdgeUsed;
				case 5: return 100;
			}
			return BatteryEdgeUsed;
		}

		public static int PowerModeToBatteryPercent(PowerSupplyMode mode)
		{
			// Matches only when mode equals a level exactly; a level combined with percent or
			// other bits falls to the default of 0.
			switch (mode)
			{
				case PowerSupplyMode.BatteryHigh: return 100;
				case PowerSupplyMode.BatteryUsed: return BatteryEdgeUsed;
				case PowerSupplyMode.BatteryMed: return BatteryEdgeMed;
				case PowerSupplyMode.BatteryLow: return BatteryEdgeLow;
				case PowerSupplyMode.BatteryCritical: return BatteryEdgeCritical;
				default: return 0;
			}
		}

		public static bool IsBatteryPowerSource(this PowerSupplyMode mode)
		{
			return (mode & PowerSupplyMode.BatteryMask) != 0;
		}

		public static bool IsStaticPowerSource(this PowerSupplyMode mode)
		{
			return (mode & PowerSupplyMode.StaticMask) != 0;
		}

		public static string ToDetailedString(this PowerSupplyMode mode)
		{
			// Shows the condition bits, the decoded percent and whether the RealPercent bit is
			// set.
			return string.Format("{0} p:{1} [{2}]", Condition(mode), Percent(mode), (mode & PowerSupplyMode.RealPercent) != 0);
		}
	}
}
