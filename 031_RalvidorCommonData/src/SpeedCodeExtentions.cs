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
    }
}
