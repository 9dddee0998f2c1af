/*
 * Declares the shape of a department as a domain component: a required organization and facility
 * text, an optional facility id, an unlimited description, a hidden allowTodel flag and a
 * read-only list of employees. FacilityData is the display value, and deletion is physical rather
 * than deferred.
 */
using System.ComponentModel;
using System.Collections.Generic;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.DC;
using DevExpress.Persistent.Validation;
using DevExpress.Xpo;
using TaldaNor.Module.BusinessObjects;

namespace  TaldaNor.Module.DC
{
	[DomainComponent]
	[XafDefaultProperty("FacilityData")]
	[DeferredDeletion(false)]
    public interface IDepartment
    {
		/// <summary>
		/// Both required-field rules run only in the Save context, so an incomplete department can
		/// be edited but not saved.
		/// </summary>
		[RuleRequiredField("RuleRequiredField for IDepartment.Organization", DefaultContexts.Save, "Organization data must be specified!")]
		IOrganization Organization { get; set; }
		[RuleRequiredField("RuleRequiredField for IDepartment.FacilityData", DefaultContexts.Save, "Facility data must be specified!")]
		string FacilityData { get; set; }
		string FacilityId { get; set; }
		[FieldSize(FieldSizeAttribute.Unlimited)]
		string Description { get; set; }
		[Browsable(false)]
		bool allowTodel { get; set; }
		
		IList<Employee> Employees
		{
			get;
		}

    }
}
