namespace Ralvidor.EEG9.Interface
{
    /// <summary>A ribbon tab page the document form can bring forward.</summary>
    public enum RibbonTabPageMode
    {
        Trends,
    }
}
