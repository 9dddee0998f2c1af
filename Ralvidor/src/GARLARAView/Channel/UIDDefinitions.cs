using Ralvidor.Essentials;

namespace Ralvidor.GARLARAView.Channel
{
    /// <summary>The contact an occurrence link holds where it names no channel.</summary>
    public static class UIDDefinitions
    {
        public const UID UID_DUMMY = UID.Undefined;
    }
}
