// Stand-in for Elegant.Ui (ribbon-control library), built on WinForms.
using System.Collections.ObjectModel;

namespace Elegant.Ui
{
    /// <summary>The library's item list (a gallery's items and categories).</summary>
    public class ListWithEvents<T> : Collection<T>
    {
    }
}
