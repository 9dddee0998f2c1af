/*
 * Answers whether a presenter's settings flags turn on a medium or one of that medium's dialog
 * controls, with one extension method per question. Each control's answer needs both its own bit
 * and its medium's enabled bit, so clearing AudioEnabled or PictureEnabled turns off every control
 * of that medium.
 */
namespace Ralvidor.CommonData
{
    /// <summary>
    /// The questions the presenters and their settings dialogs ask of a PresenterSettingsFlags.
    /// </summary>
    public static class PresenterSettingsFlagsExtensions
    {
        /// <summary>
        /// Tests only its own bit, so it holds even when no audio control bit is set.
        /// </summary>
        public static bool AudioEnabled(this PresenterSettingsFlags Flags) { return (Flags & PresenterSettingsFlags.AudioEnabled) != 0; }
        public static bool PictureEnabled(this PresenterSettingsFlags Flags) { return (Flags & PresenterSettingsFlags.PictureEnabled) != 0; }
        /// <summary>
        /// Flags holding only AudioSelectEnabled (0x4) gives false, because AudioEnabled (0x1) is
        /// clear; the Audio combination gives true.
        /// </summary>
        public static bool AudioSelectEnabled(this PresenterSettingsFlags Flags) { return AudioEnabled(Flags) && (Flags & PresenterSettingsFlags.AudioSelectEnabled) != 0; }
        public static bool AudioEffectEnabled(this PresenterSettingsFlags Flags) { return AudioEnabled(Flags) && (Flags & PresenterSettingsFlags.AudioEffectEnabled) != 0; }
        public static bool AudioSliderEnabled(this PresenterSettingsFlags Flags) { return AudioEnabled(Flags) && (Flags & PresenterSettingsFlags.AudioSliderEnabled) != 0; }
        public static bool PictureSelectEnabled(this PresenterSettingsFlags Flags) { return PictureEnabled(Flags) && (Flags & PresenterSettingsFlags.PictureSelectEnabled) != 0; }
        public static bool PictureEffectEnabled(this PresenterSettingsFlags Flags) { return PictureEnabled(Flags) && (Flags & PresenterSettingsFlags.PictureEffectEnabled) != 0; }
        public static bool PictureSliderEnabled(this PresenterSettingsFlags Flags) { return PictureEnabled(Flags) && (Flags & PresenterSettingsFlags.PictureSliderEnabled) != 0; }
    }
}
