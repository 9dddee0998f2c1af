/*
 * Declares a domain component with one free-text Notes field, whose stored size is capped at 256
 * characters.
 */
using DevExpress.Xpo;
using DevExpress.Xpo.Metadata;
using DevExpress.Xpo.DB;


using DevExpress.ExpressApp;
using DevExpress.ExpressApp.DC;

using DevExpress.Persistent.Base;
using DevExpress.Persistent.Validation;
using DevExpress.ExpressApp.Model;

namespace TaldaNor.Module.DC
{	
	[DomainComponent]
    public interface IExaminationNotes
	{
		[FieldSize(256)]
		string Notes {get;set;}
	}
}
