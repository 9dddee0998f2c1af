/*
 * Exposes UIDDefaultsEx's static lookups as extension methods on UID, UTID and
 * CommutationElectrodeSystem, so a call reads as uid.IsBIO(). Nearly every method forwards its
 * arguments unchanged and returns UIDDefaultsEx's result. IsEEG and GetUIDString are the
 * exceptions.
 */
namespace Ralvidor.Essentials
{
    /// <summary>
    /// UIDDefaultsEx's checks and defaults of a UID as extension methods.
    /// </summary>
    public static class UIDExtentions
    {
        /// <summary>
        /// The UID a channel is marked with when its data is not usable.
        /// </summary>
        public const UID UID_BAD_CHANNEL = UID.INVALID;

        public static bool IsBIO(this UID uid) { return UIDDefaultsEx.IsBIO(uid); }

        public static bool IsBION(this UID uid) { return UIDDefaultsEx.IsBION(uid); }

        public static bool IsComplex(this UID uid) { return UIDDefaultsEx.IsComplex(uid); }

        public static bool IsLogicN(this UID uid) { return UIDDefaultsEx.IsLogicN(uid); }

        public static bool IsAD(this UID uid) { return UIDDefaultsEx.IsAD(uid); }

        public static bool IsVOID(this UID uid) { return UIDDefaultsEx.IsVOID(uid); }

        /// <summary>
        /// Forwards to UIDDefaultsEx.IsPureEEG, which is a different test from IsEEG below.
        /// </summary>
        public static bool IsPureEEGUID(this UID uid) { return UIDDefaultsEx.IsPureEEG(uid); }

        /// <summary>
        /// Computed here rather than forwarded: true only when UIDDefaultsEx.GetType reports
        /// UTID.EEG.
        /// </summary>
        public static bool IsEEG(this UID uid) { return UIDDefaultsEx.GetType(uid) == UTID.EEG; }

        public static bool IsInvertable(this UID uid) { return UIDDefaultsEx.IsInvertable(uid); }

        public static bool IsAverageReferent(this UID uid) { return UIDDefaultsEx.IsAverageReferent(uid); }

        /// <summary>
        /// The two UIDs are passed on in the order given, with the extended one first.
        /// </summary>
        public static bool AreRelatedReferents(this UID uid1, UID uid2) { return UIDDefaultsEx.AreRelatedReferents(uid1, uid2); }

        /// <summary>
        /// The results come back through the ref Row and Col arguments.
        /// </summary>
        public static void GetArrangeIndices(this UID uid, ref int Row, ref int Col) { UIDDefaultsEx.GetArrangeIndices(uid, ref Row, ref Col); }

        public static string GetDefaultUIDName(this UID uid, int AlternateIndex = 0) { return UIDDefaultsEx.GetDefaultUIDName(uid, AlternateIndex); }

        /// <summary>
        /// Passes only the UID, leaving the alternate index to UIDDefaultsEx.GetDefaultUIDName's
        /// own default.
        /// </summary>
        public static string GetUIDString(this UID uid) { return UIDDefaultsEx.GetDefaultUIDName(uid); }

        public static int GetIndexForN(this UID uid) { return UIDDefaultsEx.GetIndexForN(uid); }

        public static UID GetOppositeUID(this UID uid) { return UIDDefaultsEx.GetOppositeUID(uid); }

        public static UID GetTwinUID(this UID uid) { return UIDDefaultsEx.GetTwinUID(uid); }

        public static float GetPhi(this UID uid) { return UIDDefaultsEx.GetPhi(uid); }

        public static float GetTheta(this UID uid) { return UIDDefaultsEx.GetTheta(uid); }

        public static USTID GetSubType(this UID uid) { return UIDDefaultsEx.GetSubType(uid); }

        /// <summary>
        /// Extends UTID, not UID, and asks whether that channel type is filterable.
        /// </summary>
        public static bool IsFilterable(this UTID type) { return UIDDefaultsEx.IsFilterable(type); }

        /// <summary>
        /// Extends CommutationElectrodeSystem and returns the USTID that UIDDefaultsEx gives for
        /// the system.
        /// </summary>
        public static USTID GetEegSubTypes(this CommutationElectrodeSystem system) { return UIDDefaultsEx.GetEegSubTypes(system); }
    }
}
