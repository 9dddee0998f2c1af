namespace Ralvidor.CommonData
{
    public enum RequiredChannelMode
    {
        Primary = 0,
        Any = 1,
        None = 2,
        OneChannel = 3,
    }
}
