namespace Ralvidor.Essentials
{
    /// <summary>
    /// Referent operation codes outside the modes a device offers: NoReferentOperation (all bits
    /// set, apart from every ReferentOperationMode) stands for a mask that matched no mode.
    /// </summary>
    public enum ClinicalOModes : uint
    {
        NoReferentOperation = 0xFFFFFFFF,
    }
}
