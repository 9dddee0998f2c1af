namespace Ralvidor.CommonData
{
    /// <summary>
    /// Speeds offered under given permissions.
    /// </summary>
    public static class SpeedModeInterfaceSelectionModeExtentions
    {
        /// <summary>Without AllowSpeedChange only the standard 25 mm/s stays on offer.</summary>
        public static SpeedModeInterfaceSelectionMode ValidateSpeedModeInterfaceSelectionMode(this SpeedModeInterfaceSelectionMode Mode, SpeedModePermissions Permissions)
        {
            if ((Permissions & SpeedModePermissions.AllowSpeedChange) == 0)
                return SpeedModeInterfaceSelectionMode.Speed25;
            return Mode;
        }
    }
}
