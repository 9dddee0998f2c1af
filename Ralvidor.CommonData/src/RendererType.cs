namespace Ralvidor.CommonData
{
    /// <summary>
    /// Drawing back-end of the plots. ACCELERATED is a flag bit that every GPU back-end carries.
    /// </summary>
    public enum RendererType
    {
        Undefined = 0,
        GDI = 3,
        GDIPlus = 4,
        Print = 5,
        Null = 6,
        Frame = 7,
        Debug = 8,
        QT4 = 9,
        HighBit = 10,
        Mobile = 11,
        GDI32 = GDI,
        GDI_FRAME = Frame,
        // The print renderer: the plot view draws on the page's Graphics under this name.
        WindowsGDIplus = Print,
        Win32GDIPlus = GDIPlus,
        // The settings' default, EEGWindow's own first non-accelerated choice.
        Auto_NonAccelerated = GDIPlus,
        // The settings' default accelerated choice: GDI's device contexts (RendererDC), which the
        // display driver accelerates, beside GDI+'s software bitmap.
        Auto_AcceleratedGDI = GDI,
        ACCELERATED = 0x100,
        SlimDX9 = ACCELERATED | 1,
        SlimDX9Ex = ACCELERATED | 2,
        XNA = ACCELERATED | 3,
        SharpDX11 = ACCELERATED | 4,
        SharpDX11C = ACCELERATED | 5,
        SharpDX9C = ACCELERATED | 6,
        Microsoft5C = ACCELERATED | 7,
        DIRECT3D_9 = SlimDX9,
        DIRECTX11XNA = SharpDX11,
        // The back buffer with no screen behind it, which the plot view never presents.
        CompatibilityKit = Null,
    }
}
