/*
 * Declares an organization domain component, displayed by OrganizationName and visible in reports.
 * It has an optional id and description, a logo image, a hidden ConclusionTemplate file reference
 * and a read-only list of departments, which point back through IDepartment.Organization.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.DC;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.Validation;
using System.Drawing;
using DevExpress.Xpo;
using DevExpress.Xpo.Metadata;
using TaldaNor.FileSystemData.BusinessObjects;
    
namespace TaldaNor.Module.DC
{		
	[DomainComponent]
	[XafDefaultProperty("OrganizationName")]
	[DeferredDeletion(false)]
	[VisibleInReports]
    public interface IOrganization
	{
		[RuleRequiredField("RuleRequiredField for IOrganization.OrganizationName", DefaultContexts.Save, "Organization Name must be specified!")]
		string OrganizationName { get; set; }
		string OrganizationId { get; set; }
		[FieldSize(FieldSizeAttribute.Unlimited)]
		string Description { get; set; }
		/// <summary>
		/// Delayed loading leaves the logo out of the initial object fetch. The converter maps the
		/// Image to and from its stored form, and the size attribute removes the column length
		/// limit.
		/// </summary>
		[Delayed(true), ValueConverter(typeof(ImageValueConverter)), Size(SizeAttribute.Unlimited)]
		Image Logo { get; set; }
        [Obsolete]
        [Browsable(false)]
		FileSystemStoreObject ConclusionTemplate { get; set; }
        
		IList<IDepartment> Department
		{
			get;
		}
    }
}
