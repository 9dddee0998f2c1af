namespace Ralvidor.CommonData
{
    /// <summary>
    /// Drawing back-end of the plots.
    /// </summary>
    public enum RendererType
    {
        Undefined = 0,
        Auto_NonAccelerated = 1,
        Auto_AcceleratedGDI = 2,
        GDI = 3,
        GDIPlus = 4,
        Print = 5,
        Null = 6,
    }
}
