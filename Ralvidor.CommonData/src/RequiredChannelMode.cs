namespace Ralvidor.CommonData
{
    public enum RequiredChannelMode
    {
        Primary = 0,
        Any = 1,
        None = 2,
        /// <summary>The one (primary) channel a trend takes, as the channel selector asks for it.</summary>
        OneChannel = Primary,
    }
}
