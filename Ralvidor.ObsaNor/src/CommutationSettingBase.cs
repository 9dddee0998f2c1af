/*
 * Defines XML-serializable commutation profile settings: display option flags, an electrode system
 * and a numeric display mode. The electrode system and the numeric mode are stored as enums and
 * reach XML through int or string wrapper properties. The numeric mode's forced bits and its base
 * state are serialized separately, as Locked and Numbers.
 */
namespace Ralvidor.ObsaNor
{
    using System;
    using System.Xml.Serialization;
    using Essentials;

    public static class NumericShowModeExtentions
    {
        public static bool IsOn(this NumericShowMode mode)
        {
            return (mode == NumericShowMode.Enabled) || (mode == NumericShowMode.ForcedEnabled);
        }
    }

    public class CommutationProfileSettings : ICloneable
    {
        [XmlAttribute("System")]
        public int _CommSystem
        {
            get
            {
                return (int)CommSystem;
            }

            set
            {
                CommSystem = (CommutationElectrodeSystem)value;
            }
        }

        /// <summary>
        /// Опция режима отображения ПОЛИГРАФ - ЭЭГ
        /// </summary>
        [XmlAttribute("POLYToEEG")]
        public bool PolyToEEGModeEnabled = false;

        [XmlAttribute("Impedance")]
        public bool ImpedanceEnabled = true;

        [XmlAttribute("Accel")]
        public bool AccelerometerEnabled = true;

        [XmlAttribute("Coords")]
        public bool CoordinatesEnabled = false;

        [XmlAttribute("Numbers")]
        public string _NumericMode
        {
            get
            {
                if (NumericMode.IsOn())
                    return "true";

                return "false";
            }

            set
            {
                // Keeps the bits masked by 0xF0 and replaces the rest. For "true" and "false" the
                // lower state is ORed in, while "forced_true" and "forced_false" overwrite the
                // whole value. Any other string leaves only the preserved high bits.
                NumericMode = (NumericShowMode)((int)NumericMode & 0xF0);
                if (value == "false")
                    NumericMode |= NumericShowMode.Disabled;
                else if (value == "true")
                    NumericMode |= NumericShowMode.Enabled;
                else if (value == "forced_true")
                {
                    NumericMode = NumericShowMode.ForcedEnabled;
                }
                else if (value == "forced_false")
                    NumericMode = NumericShowMode.ForcedDisabled;
            }
        }

        [XmlAttribute("Locked")]
        public bool NumericModeLocked
        {
            get
            {
                // True when any ForcedMask bit is set. Setting it adds or clears all of those bits
                // and leaves the other bits alone.
                return ((NumericMode & NumericShowMode.ForcedMask) > 0);
            }

            set
            {
                if (value)
                    NumericMode |= NumericShowMode.ForcedMask;
                else
                    NumericMode &= ~(NumericShowMode.ForcedMask);
            }
        }

        public object Clone()
        {
            return this.MemberwiseClone();
        }

        [XmlIgnore]
        public CommutationElectrodeSystem CommSystem = CommutationElectrodeSystem.Comm_21;

        [XmlIgnore]
        public NumericShowMode NumericMode = NumericShowMode.Disabled;

        public override string ToString()
        {
            // The electrode system's integer value in hex, padded to eight digits, so 255 gives
            // 000000FF.
            return ((int)CommSystem).ToString("X8");
        }
    }
}
