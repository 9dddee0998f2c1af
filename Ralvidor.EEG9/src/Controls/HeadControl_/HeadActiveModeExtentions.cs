/*
 * Extension methods on HeadActiveMode that decide whether a mode needs UID items and whether it
 * needs a given layer type.
 */
namespace Ralvidor.EEG9.Controls.HeadControl_
{
    public static class HeadActiveModeExtentions
    {
        public static bool RequiresUIDItems(this HeadActiveMode mode)
        {
            // True when any bit of 0xF0 is set: 0x10 gives true, 0x0F gives false.
            return ((int)mode & 0xF0) > 0;
        }

        public static bool RequiresLayerType(this HeadActiveMode mode, HeadControlLayerType LayerType)
        {
            if (mode.RequiresUIDItems())
            {
                return true;
            }
            return LayerType == HeadControlLayerType.Background;
        }
    }

}
