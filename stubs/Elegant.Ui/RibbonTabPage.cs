// Stand-in for Elegant.Ui (ribbon-control library), built on WinForms.
namespace Elegant.Ui
{
    /// <summary>A tab of the ribbon: holds its groups where they are placed.</summary>
    public class RibbonTabPage : Panel
    {
    }
}
