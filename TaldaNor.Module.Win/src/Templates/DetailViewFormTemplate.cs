using DevExpress.ExpressApp.Win.Templates;

namespace TaldaNor.Module.Win.Templates
{
    /// <summary>
    /// The window of one object's detail view.
    /// </summary>
    public class DetailViewFormTemplate : DetailViewForm
    {
    }
}
