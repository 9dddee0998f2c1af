/*
 * Holds two image adjustment values and clamps every assignment: brightness to the range -1 to 1,
 * starting at 0, and contrast to the range 0 to 2, starting at 1. For example, setting Contrast to
 * 3.5 stores 2.
 */
namespace MediaLibrary.Renderers
{
    public class EffectParameters
    {
        float brightness;
        public float Brightness
        {
            get
            {
                return brightness;
            }
            set
            {
                if (value < -1)
                    value = -1;
                if (value > 1)
                    value = 1;
                brightness = value;
            }
        }

        float contrast = 1;
        public float Contrast
        {
            get
            {
                return contrast;
            }
            set
            {
                if (value < 0)
                    value = 0;
                if (value > 2)
                    value = 2;
                contrast = value;
            }
        }
    }
}
