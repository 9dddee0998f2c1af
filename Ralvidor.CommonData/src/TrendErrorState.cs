/*
 * Lists the states a trend's calculation or display can end in. Every member has its own value
 * except Undefined, which shares 0 with None, so the two compare equal.
 */
namespace Ralvidor.CommonData
{
    public enum TrendErrorState
    {
        None = 0,
        /// <summary>Not calculated yet.</summary>
        Undefined = None,
        DataBankImpedanceInputCompositionNotAvailable = 1,
        WrongPrerequisite = 2,
        /// <summary>
        /// OK, NoError and NO_ERROR are separate values (3, 6 and 12), so a test against one does
        /// not match the others.
        /// </summary>
        OK = 3,
        CriticalMissingElement = 4,
        Stopped = 5,
        NoError = 6,
        DC_edge = 7,
        Impedance_edge = 8,
        UNABLE_TO_CHANGE_SCALING_MODE = 9,
        NoLayout = 10,
        IGNORE_CHANGE_COMPRESS_FACTOR = 11,
        NO_ERROR = 12,
        RestictedInTrial = 13,
        UnSecured = 14,
        RestrictedOnline = 15,
        Valid = 16,
        MontageLack = 17,
        NonIDesk = 18,
        Runtime = 19,
        InterpretationDisable = 20,
        NoData = 21,
        Outdated = 22,
        DataProcessor_BreakedByUser = 23,
        DataProcessor_Discarded = 24,
        DataProcessor_Incompleted = 25,
        DataProcessor_Suppressed = 26,
    }
}
