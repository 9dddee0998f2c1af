namespace Ralvidor.Essentials
{
    /// <summary>
    /// UID range checks of UIDDefaultsEx as extension methods.
    /// </summary>
    public static class UIDExtentions
    {
        public static bool IsBIO(this UID uid) { return UIDDefaultsEx.IsBIO(uid); }

        public static bool IsBION(this UID uid) { return UIDDefaultsEx.IsBION(uid); }

        public static bool IsComplex(this UID uid) { return UIDDefaultsEx.IsComplex(uid); }

        public static bool IsLogicN(this UID uid) { return UIDDefaultsEx.IsLogicN(uid); }
    }
}
