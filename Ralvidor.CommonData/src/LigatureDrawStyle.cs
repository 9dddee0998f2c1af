namespace Ralvidor.CommonData
{
    /// <summary>
    /// How the ends of a ligature line are drawn.
    /// </summary>
    public enum LigatureDrawStyle
    {
        Solid = 0,
        Dashed = 1,
        Arrow = 2,
    }
}
