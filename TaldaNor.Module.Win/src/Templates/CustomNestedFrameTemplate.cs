using DevExpress.ExpressApp.Win.Templates;

namespace TaldaNor.Module.Win.Templates
{
    /// <summary>
    /// The frame of a view nested in another view.
    /// </summary>
    public class CustomNestedFrameTemplate : NestedFrameTemplate
    {
    }
}
