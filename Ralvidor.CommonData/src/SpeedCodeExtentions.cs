using System.Collections.Generic;

namespace Ralvidor.CommonData
{
    /// <summary>
    /// Kinds of speed codes.
    /// </summary>
    public static class SpeedCodeExtentions
    {
        public static bool IsSweep(this SpeedCode Code)
        {
            return (Code & SpeedCode.Sweep) != 0;
        }

        public static bool IsFactor(this SpeedCode Code)
        {
            return Code != SpeedCode.None && !IsSweep(Code);
        }

        /// <summary>Seconds on the view width: x10 puts ten seconds on it, x0_5_s sweeps half a second a screen.</summary>
        public static double SpeedCodeToSpeedFactor(this SpeedCode Code)
        {
            switch (Code)
            {
                case SpeedCode.x0_125: return 0.125;
                case SpeedCode.x0_25: return 0.25;
                case SpeedCode.x0_5: case SpeedCode.x0_5_s: return 0.5;
                case SpeedCode.x1: return 1;
                case SpeedCode.x2: return 2;
                case SpeedCode.x4: return 4;
                case SpeedCode.x8: return 8;
                case SpeedCode.x16: return 16;
                case SpeedCode.xWTD: return 30;
                default: return 10;
            }
        }

        /// <summary>How many screens of data a data source keeps; sweeps keep two.</summary>
        public static double GetDataSourceWindowSizeExtentCoefficient(this SpeedCode Code)
        {
            return Code.IsSweep() ? 2.0 : 1.5;
        }

        /// <summary>
        /// The speeds the speed control offers: only the default one without AllowSpeedChange,
        /// else every factor, shortest screen first, and the sweep.
        /// </summary>
        public static List<SpeedCode> GetValuesList(SpeedModeInterfaceSelectionMode Mode, SpeedModePermissions Permissions)
        {
            List<SpeedCode> list = new List<SpeedCode>();
            if ((Permissions & SpeedModePermissions.AllowSpeedChange) == 0)
            {
                list.Add(SpeedCode.SPD);
                return list;
            }
            for (SpeedCode code = SpeedCode.x0_125; code <= SpeedCode.xWTD; code++)
                list.Add(code);
            list.Add(SpeedCode.x0_5_s);
            return list;
        }

        /// <summary>The code itself when it is on offer, else the default speed.</summary>
        public static SpeedCode Validate(SpeedCode Code, SpeedModeInterfaceSelectionMode Mode, SpeedModePermissions Permissions)
        {
            return GetValuesList(Mode, Permissions).Contains(Code) ? Code : SpeedCode.SPD;
        }

        /// <summary>Pixels a sample of a factor code takes on a view of ViewAreaWidth pixels.</summary>
        public static double GetTimeStretch(double DpiX, SpeedCode Code, double SamplingFrequency, double ViewAreaWidth)
        {
            double samples = Code.SpeedCodeToSpeedFactor() * SamplingFrequency;
            return samples > 0 ? ViewAreaWidth / samples : 1;
        }
    }
}
