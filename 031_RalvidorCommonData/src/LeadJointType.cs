namespace Ralvidor.CommonData
{
    /// <summary>
    /// What a lead joins and whether it can be computed: error bits (0-15), warning bits (16-23)
    /// and kind bits (from 32).
    /// </summary>
    [System.Flags]
    public enum LeadJointType : long
    {
        VALID_EMPTY = 0,
        ErrorCoincident = 1L << 0,
        ErrorMissingEmitter = 1L << 1,
        ErrorSlaveElectrode = 1L << 2,
        ErrorBusyElectrode = 1L << 3,
        ErrorSlaveDevice = 1L << 4,
        ErrorNonregEmitter = 1L << 5,
        ErrorUnknown = 1L << 6,
        ErrorImproperType = 1L << 7,
        ErrorSegregatedUndefined = 1L << 8,
        ErrorNonregReferent = 1L << 9,
        ErrorMissingReferent = 1L << 10,
        ErrorInsufficientChannel = 1L << 11,
        ErrorNonregREFElectrode = 1L << 12,
        ErrorRecursion = 1L << 13,
        ErrorMask = 0xffffL,
        /// <summary>The bits GetJointType gives a channel that is its device's instrumental referent.</summary>
        LEAGUE_MASTER = ErrorSlaveElectrode | ErrorBusyElectrode | ErrorSlaveDevice,
        WarningAAElectrodeDisabled = 1L << 16,
        WarningAmplifierMismatch = 1L << 17,
        WarningInsubstantialREF = 1L << 18,
        WarningStateMismatch = 1L << 19,
        WarningUnsuitableChannel = 1L << 20,
        Standard = 1L << 32,
        /// <summary>Referential to the reference kit, as GetJointType marks it.</summary>
        Referential = Standard,
        ReferentialType = 1L << 34,
        Split = 1L << 35,
        Unstandard_Bipolar = 1L << 36,
        Unstandard_Emitter = 1L << 37,
        Unstandard_Patient = 1L << 38,
        ByPointFromSource = 1L << 39,
        fromLeadDefinition = 1L << 40,
        /// <summary>Two input channels, primary minus referent.</summary>
        ala = Unstandard_Bipolar,
        /// <summary>A single emitter channel with no referent.</summary>
        _eeg_emg = Unstandard_Emitter,
        /// <summary>Everything but the error bits.</summary>
        VALID_MASK = ~ErrorMask,
    }
}
