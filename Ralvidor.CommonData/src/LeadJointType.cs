namespace Ralvidor.CommonData
{
    /// <summary>
    /// What a lead joins and whether it can be computed. The low byte holds the electrodes' roles
    /// (MobMask1 the first, MobMask2 the second); bits 8-31 are errors, one a bit, that error lists
    /// take as (uint)JointType &amp; 0xFFFFFF00 (common errors in bits 8-15, the primary's in 16-23,
    /// the secondary's and referent's in 24-31); kind bits from 32, warnings from 48, body-lead
    /// bits from 56.
    /// </summary>
    [System.Flags]
    public enum LeadJointType : long
    {
        VALID_EMPTY = 0,
        Unknown = VALID_EMPTY,

        MobTypeNone = 0,
        MobTypeActive = 0x1,
        MobTypeKardiozond = 0x2,
        MobTypeReference = 0x3,
        MobTypeService = 0x4,
        MobMask1 = 0xF,
        MobTypePair5 = MobMask1,
        MobTypeActive3 = 0x10,
        MobTypeActive4 = 0x20,
        MobTypeActive5 = 0x30,
        MobTypeActive6 = 0x40,
        MobTypeActive7 = 0x50,
        MobTypeActiveOrKardiozond = 0x60,
        MobTypeReference2 = 0x70,
        MobMask2 = 0xF0,

        ErrorCoincident = 1L << 8,
        MeasureMode = ErrorCoincident,
        ErrorRecursion = 1L << 9,
        PureCommon = ErrorRecursion,
        ErrorInsufficientChannel = 1L << 10,
        UserDefinedCommon = ErrorInsufficientChannel,
        CommonReferentUndefined = 1L << 11,
        ErrorSlaveElectrode = 1L << 12,
        ComputedCommon = ErrorSlaveElectrode,
        ErrorBusyElectrode = 1L << 13,
        ErrorSlaveDevice = 1L << 14,
        /// <summary>The bits GetJointType gives a channel that is its device's instrumental referent.</summary>
        LEAGUE_MASTER = ErrorSlaveElectrode | ErrorBusyElectrode | ErrorSlaveDevice,

        ErrorUnknown = 1L << 16,
        PrimaryInvalid = ErrorUnknown,
        ErrorImproperType = 1L << 17,
        PrimaryReferent = ErrorImproperType,
        ErrorMissingEmitter = 1L << 18,
        PrimaryAbsent = ErrorMissingEmitter,
        ErrorSegregatedUndefined = 1L << 19,
        PrimaryUndefined = ErrorSegregatedUndefined,
        ErrorNonregEmitter = 1L << 20,
        PrimaryNotRegistered = ErrorNonregEmitter,
        MercedesUndefined = 1L << 21,
        DrllUndefined = 1L << 22,
        NoChannelAppointment = 1L << 23,

        SecondaryInvalid = 1L << 24,
        SecondaryUndefined = 1L << 25,
        SecondaryAbsent = 1L << 26,
        SecondaryNotRegistered = 1L << 27,
        ErrorMissingReferent = 1L << 28,
        ReferentChannelAbsent = ErrorMissingReferent,
        ErrorNonregReferent = 1L << 29,
        ReferentChannelNotRegistered = ErrorNonregReferent,
        ErrorNonregREFElectrode = 1L << 30,
        ReferentInvalid = ErrorNonregREFElectrode,
        /// <summary>The referent side's errors, which a placeholder referent raises.</summary>
        PlaceholderMask = 0xFF000000L,
        ErrorMask = 0xFFFFFF00L,

        Standard = 1L << 32,
        /// <summary>Referential to the reference kit, as GetJointType marks it.</summary>
        Referential = Standard,
        StandardEEG = Standard,
        ReferentialType = 1L << 34,
        Split = 1L << 35,
        Unstandard_Bipolar = 1L << 36,
        DX = Unstandard_Bipolar,
        Unstandard_Emitter = 1L << 37,
        NonrefEEG = Unstandard_Emitter,
        Unstandard_Patient = 1L << 38,
        Service = Unstandard_Patient,
        ByPointFromSource = 1L << 39,
        fromLeadDefinition = 1L << 40,
        /// <summary>The kind bits.</summary>
        BasicMask = 0x1FFL << 32,
        /// <summary>Two input channels, primary minus referent.</summary>
        ala = Unstandard_Bipolar,
        /// <summary>A single emitter channel with no referent.</summary>
        _eeg_emg = Unstandard_Emitter,

        WarningAAElectrodeDisabled = 1L << 48,
        WarningAmplifierMismatch = 1L << 49,
        WarningInsubstantialREF = 1L << 50,
        WarningStateMismatch = 1L << 51,
        WarningUnsuitableChannel = 1L << 52,

        MobBipolarEKG = 1L << 56,
        MobBipolarEMG = 1L << 57,
        MobBipolarEOGVert = 1L << 58,
        MobBipolarEOGHor = 1L << 59,
        MobBipolarVolume = 1L << 60,
        MobIsPulseRespirationRate = 1L << 61,
        MobMaskBipolarization = 0x3FL << 56,
        MobIsExotic = 1L << 62,

        /// <summary>Everything but the error bits.</summary>
        VALID_MASK = ~ErrorMask,
    }
}
