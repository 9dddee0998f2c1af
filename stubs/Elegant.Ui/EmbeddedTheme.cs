// Stand-in for Elegant.Ui (ribbon-control library), built on WinForms.
namespace Elegant.Ui
{
    /// <summary>Stand-in enum: the values its callers name.</summary>
    public enum EmbeddedTheme
    {
        Windows7,
        Office2010Transition,
        Office2010Blue,
        Office2010Black,
        Office2010Silver,
        Office2007Blue,
        Office2007Black,
        Office2007Silver,
        System
    }
}
