using System;

namespace Ralvidor.CommonData
{
    /// <summary>
    /// Which media a presenter uses and which of their settings the settings dialog offers.
    /// </summary>
    [Flags]
    public enum PresenterSettingsFlags
    {
        None = 0,
        AudioEnabled = 0x1,
        PictureEnabled = 0x2,
        AudioSelectEnabled = 0x4,
        AudioEffectEnabled = 0x8,
        AudioSliderEnabled = 0x10,
        PictureSelectEnabled = 0x20,
        PictureEffectEnabled = 0x40,
        PictureSliderEnabled = 0x80,
        AudioCanBeOff = 0x100,
        PictureCanBeOff = 0x200,

        Audio = AudioEnabled | AudioSelectEnabled | AudioEffectEnabled | AudioSliderEnabled | AudioCanBeOff,
        Picture = PictureEnabled | PictureSelectEnabled | PictureEffectEnabled | PictureSliderEnabled | PictureCanBeOff,
    }
}
