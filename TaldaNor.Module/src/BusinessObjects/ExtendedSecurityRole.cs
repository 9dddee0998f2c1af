/*
 * Security role extended with a hidden built-in identifier and an AllowToDelete flag. When the
 * flag is false, the Appearance rules lock the role's name, administrative and model-edit fields,
 * its type permissions list and the Delete action. Users, ParentRoles and ChildRoles are always
 * read-only here. Saving an administrative role first deletes its type permission objects.
 * Deleting is refused with localized messages for a protected role and for any role still assigned
 * to an Employee.
 */
using System;
using System.ComponentModel;
using DevExpress.Xpo;
using DevExpress.Data.Filtering;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.Validation;
using DevExpress.ExpressApp.DC;
using DevExpress.Xpo.Metadata;
using DevExpress.ExpressApp.Security;
using DevExpress.ExpressApp.Security.Strategy;
using DevExpress.ExpressApp.Utils;
using DevExpress.Persistent.BaseImpl;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Editors;
using DevExpress.ExpressApp.ConditionalAppearance;
using TaldaNor.Module.DC;

using TaldaNor.Module.BusinessObjects;

namespace TaldaNor.Module.BusinessObjects { 
	[ImageName("BO_Role")]
	[DefaultClassOptions]
	[CreatableItem(false)]

	[Appearance("DisableExtendedSecurityRoleFields", TargetItems = "CanEditModel, IsAdministrative, Name", Criteria = "AllowToDelete=false", Enabled = false)]
	[Appearance("AlwaysDisableExtendedSecurityRoleCollections", TargetItems = "Users, ParentRoles, ChildRoles", Enabled = false)]
	[Appearance("DisableExtendedSecurityRoleCollections", TargetItems = "TypePermissions", Criteria = "AllowToDelete=false", Enabled = false)]
	[Appearance("DisableExtendedSecurityRoleFieldsActions", TargetItems = "Delete", AppearanceItemType = "Action", Criteria = "AllowToDelete = false", Enabled = false)]

	public class ExtendedSecurityRole : SecuritySystemRole
	{
		private string builtInIdentifier = string.Empty;
		/// <summary>
		/// Defaults to true, so a new role is editable and deletable unless code clears the flag.
		/// </summary>
		private bool allowToDelete = true;

		public ExtendedSecurityRole(Session session)
			: base(session)
		{
		}
		[Browsable(false)]
		public string BuiltInIdentifier
		{
			get { return builtInIdentifier; }
			set { SetPropertyValue("BuiltInIdentifier", ref builtInIdentifier, value); }
		}
		[Browsable(false)]
		public bool AllowToDelete
		{
			get { return allowToDelete; }
			set { SetPropertyValue("AllowToDelete", ref allowToDelete, value); }
		}

		public override void AfterConstruction()
		{
			base.AfterConstruction();
		}

		/// <summary>
		/// Creates the permission in this role's session, grants every operation unless an argument
		/// turns it off, and adds it to the given role's TypePermissions. For example, passing
		/// delete: false gives create, read, write and navigate but no delete.
		/// </summary>
		private void CreatePermissionRule(ExtendedSecurityRole role, Type type, bool create = true, bool delete = true, bool read = true, bool write = true, bool navigate = true)
		{
			SecuritySystemTypePermissionObject typePermission = new SecuritySystemTypePermissionObject(this.Session);
			typePermission.TargetType = type;
			typePermission.AllowCreate = create;
			typePermission.AllowDelete = delete;
			typePermission.AllowRead = read;
			typePermission.AllowWrite = write;
			typePermission.AllowNavigate = navigate;

			role.TypePermissions.Add(typePermission);

		}
		protected override void OnSaving()
		{
			// The deletion is queued in the session before the base save, so an administrative
			// role is saved without type permission objects.
			if (IsAdministrative)
			{
				var permissions = this.TypePermissions;
				Session.Delete(permissions);
			}
			base.OnSaving();
		}

		protected override void OnDeleting()
		{
			base.OnDeleting();

			// The protection flag is checked first; the usage query below runs only for roles that
			// may be deleted.
			if (!AllowToDelete)
				throw new UserFriendlyException(CaptionHelper.GetLocalizedText(@"Exceptions", @"SecuredObjectDelAttempt"));

			// Selects employees whose Roles collection contains this role. A single match blocks
			// the deletion.
			var imds = new XPCollection<Employee>(Session, new ContainsOperator("Roles", new BinaryOperator("This", this)));
			if (imds != null && imds.Count > 0)
			{
				throw new UserFriendlyException(CaptionHelper.GetLocalizedText(@"Messages", @"RelatedObjectsDelWarning"));
			}
		}


	}
}
