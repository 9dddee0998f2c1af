/*
 * Assigns each known amplifier model a distinct integer resource version, numbered in one run from
 * 1 to 23, with the test bench set apart at 99.
 */
namespace Ralvidor.Hardware
{
    /// <summary>
    /// Resource versions (Resource_Base.Version) of the EEG amplifier models whose firmware the
    /// program knows; TEST is the test bench.
    /// </summary>
    public static class DeviceHardwareVersion
    {
        /// <summary>
        /// At 99 the test bench lies outside the 1 to 23 run of the models, so its version never
        /// equals any model's.
        /// </summary>
        public const int TEST = 99;
        public const int EEG6i = 1;
        public const int EEG8i = 2;
        /// <summary>
        /// Revision models carry their own values, so EEG8i (2) and EEG8iV11 (3) stay apart.
        /// </summary>
        public const int EEG8iV11 = 3;
        public const int EEG8Elements = 4;
        public const int EEG12LTM32 = 5;
        public const int EEG16i = 6;
        public const int EEG16iV11 = 7;
        public const int EEG19iV11 = 8;
        public const int EEG20i = 9;
        public const int EEG21i = 10;
        public const int EEG30iV11 = 11;
        public const int EEG32iV11 = 12;
        public const int EEG32iV12 = 13;
        public const int EEG32iV13 = 14;
        public const int EEG48iV11 = 15;
        public const int EEG63iV11 = 16;
        public const int EEG64i = 17;
        public const int EEG64iV11 = 18;
        public const int EEG128iV11 = 19;
        public const int EEG144i = 20;
        public const int EEG200i = 21;
        public const int USB16 = 22;
        public const int AMPConstructor = 23;
    }
}
