// Stand-in for the controls of XAF's Windows date-time and look-up property editors: the XtraEditors controls they are made of.
namespace DevExpress.ExpressApp.Win.Editors
{
    public class DateTimeEdit : DevExpress.XtraEditors.DateEdit { }

    public class LookupEdit : DevExpress.XtraEditors.LookUpEdit { }
}
