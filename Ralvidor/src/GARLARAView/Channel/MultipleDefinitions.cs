using Ralvidor.Essentials;

namespace Ralvidor.GARLARAView.Channel
{
    /// <summary>The link that asks for an occurrence of any source channel.</summary>
    public static class MultipleDefinitions
    {
        public const UID ANY_SOURCE = UID.Undefined;
    }
}
