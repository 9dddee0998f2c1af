namespace Ralvidor.Essentials
{
    public static class InputDataTypeExtentions
    {
        /// <summary>
        /// Channels of impedance data are named as impedances, all others as signals.
        /// </summary>
        public static UIDNameType toUIDNameType(this InputDataType DataType)
        {
            return DataType == InputDataType.ImpedanceSignal ? UIDNameType.Impedance : UIDNameType.Signal;
        }
    }
}
