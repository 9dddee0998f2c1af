using Ralvidor.Essentials;

namespace Ralvidor.ObsaNor
{
    /// <summary>Contacts that stand for "no reference" in event links.</summary>
    public static class UIDList
    {
        public const UID iosognone = UID.NOREF;
        public const UID transvform = UID.N_REF;
    }
}
