namespace Ralvidor.Essentials
{
    /// <summary>
    /// Whether a recording's referent channels (A1, A2, AA) suit the referent mode an export
    /// writes; a failure names what is missing or too much (its byte value goes into the message).
    /// </summary>
    public enum ReferentValidationResult : byte
    {
        Unknown = 0,
        OK,
        Joined_A1orA2Present,
        Separated_AAAbsent,
        Separated_A1orA2Present,
        Advanced_A1OrA2Absent,
        Advanced_A1AndA2Absent,
        Advanced_AAPresent,
        Build_A1OrA2Absent,
        Build_A1AndA2Absent,
        Build_AAPresent,
        NonRegisteredA1orA2,
        UnknownReferentOperationMode,
        InvalidReferentChannelProcessingMode,
        UnknownReferentChannelProcessingMode,
    }
}
