// Stand-in for Elegant.Ui (ribbon-control library), built on WinForms.
namespace Elegant.Ui
{
    /// <summary>The "More colors" button of a color gallery's popup; its owner handles Click.</summary>
    public class MoreColorsButton : Button
    {
    }
}
