// Stand-in for Elegant.Ui (ribbon-control library), built on WinForms.
namespace Elegant.Ui
{
    /// <summary>Stand-in enum: the values its callers name.</summary>
    public enum PanelBorderStyle
    {
        None,
        Single,
        FixedSingle,
        Bordered,
        Flat,
        FrontColor,
        ThreeD
    }
}
