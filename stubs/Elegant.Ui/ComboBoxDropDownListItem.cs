// Stand-in for Elegant.Ui (ribbon-control library), built on WinForms.
namespace Elegant.Ui
{
    /// <summary>An item control of a combo box's drop-down list.</summary>
    public class ComboBoxDropDownListItem : Control
    {
    }
}
