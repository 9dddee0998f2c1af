using Ralvidor.CommonData;

namespace Ralvidor.ObsaNor
{
    public static class SessionExaminationModeExtentions
    {
        /// <summary>
        /// Equipment is equipped/configured for ambulatory recordings
        /// </summary>
        public static bool IsAmbulant(this SessionExaminationMode mode)
        {
            return (mode & SessionExaminationMode.AmbulantMask) != 0;
        }

        /// <summary>
        /// Equipment is equipped/configured for biofeedback training procedures
        /// </summary>
        public static bool IsBiofeedback(this SessionExaminationMode mode)
        {
            return (mode & SessionExaminationMode.BFBMask) != 0;
        }

        /// <summary>
        /// Equipment is equipped/configured for polysomnographic recordings and examinations
        /// </summary>
        public static bool IsPSG(this SessionExaminationMode mode)
        {
            return (mode & SessionExaminationMode.PSGMask) != 0;
        }

        /// <summary>
        /// Equipment has no specific configuration. No ambulant, no PSG, no talk
        /// </summary>
        public static bool IsStandard(this SessionExaminationMode mode)
        {
            // Standard means that no bits in the 0xFFF00 range are set. Lower bits are ignored.
            return (mode & (SessionExaminationMode)0xFFF00) == 0;
        }
    }

}
