namespace Ralvidor.Essentials
{
    /// <summary>The referent an imported recording was made against, as ReferentOperationMode's electrode bits.</summary>
    public enum ReferentMode : uint
    {
        N1REF = ReferentOperationMode.RefElectrode,
        A1REF = ReferentOperationMode.A1Electrode,
        A2REF = ReferentOperationMode.A2Electrode,
        AAREF = ReferentOperationMode.LinkedElectrodes,
    }
}
