namespace Ralvidor.ObsaNor.Depository
{
    /// <summary>Bits of an occurrence tail's IntervalState: which of its bounds are set.</summary>
    [System.Flags]
    public enum IntervalInfoMask : uint
    {
        OccMask_First = 0x1,
        OccMask_Last = 0x2,
        OccMask_Last_First = OccMask_First | OccMask_Last,
    }
}
