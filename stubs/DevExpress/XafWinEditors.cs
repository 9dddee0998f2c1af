// Stand-in for XAF's WinForms editor controls of date-time and reference properties: the plain date and look-up editors of the XtraEditors stand-in.
namespace DevExpress.ExpressApp.Win.Editors
{
    public class DateTimeEdit : DevExpress.XtraEditors.DateEdit { }

    public class LookupEdit : DevExpress.XtraEditors.LookUpEdit { }
}
