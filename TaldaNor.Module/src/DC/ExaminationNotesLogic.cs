/*
 * Domain logic for IExaminationNotes. It adds no behaviour of its own, so the notes interface gets
 * only the framework's default handling.
 */
using DevExpress.Xpo;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.DC;
using DevExpress.Data.Filtering;
using DevExpress.ExpressApp.Editors;
using DevExpress.Persistent.Validation;
using DevExpress.ExpressApp.Security;
using TaldaNor.Configuration;
using TaldaNor.Module.BusinessObjects;
using TaldaNor.Module.DC;
using DevExpress.ExpressApp.Xpo;
using Nostrum.XDynamicModule;

namespace TaldaNor.Module.DC
{
    [DomainLogic(typeof(IExaminationNotes))]
    public class ExaminationNotesLogic
    {
    }
}
