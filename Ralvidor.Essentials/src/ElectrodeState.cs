namespace Ralvidor.Essentials
{
    /// <summary>
    /// State of an electrode in a commutation. Enabled and its synonyms take part in recording;
    /// Disabled and its synonyms do not.
    /// </summary>
    public enum ElectrodeState
    {
        Disabled = 0,
        Enabled = 1,
        DisabledAutomatically = 2,
        DisabledByUser = 3,
        ENABLED = Enabled,
        Normal = Enabled,
        Present = Enabled,
        Valid = Enabled,
        Connected = Enabled,
        Missing = Disabled,
        Defective = Disabled,

        // names other parts use
        Discard = Disabled,
        Engaged = Enabled,
        NotForbidden = Enabled,
    }
}
