/*
 * Provides database-maintenance steps for an XAF application as a module. It hands the framework
 * one Updater for schema-update passes and exposes public steps for a host to call directly:
 * building database objects through Creator, a dialog that collects an organization name and an
 * employee login, recording each loaded module's name, assembly file and version into a
 * caller-chosen persistent type, and copying the database file to a versioned backup. The steps
 * that touch the database open their own object space from Application, so Application must be set
 * before they run.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.DC;
using DevExpress.ExpressApp.SystemModule;
using DevExpress.ExpressApp.Updating;
using DevExpress.ExpressApp.Xpo;
using DevExpress.Xpo.DB;


namespace TaldaNor.DBUpdater
{
	public sealed class DBUpdaterModule : ModuleBase
	{
		private IContainer components;

		public DBUpdaterModule()
		{
			InitializeComponent();
		}

		public override System.Collections.Generic.IEnumerable<ModuleUpdater> GetModuleUpdaters(IObjectSpace objectSpace, Version versionFromDB)
		{
			// XAF calls this during a database update. The single Updater receives the version
			// stored in the database and runs the migrations defined in Updater.cs.
			return new ModuleUpdater[] { new Module.DatabaseUpdate.Updater(objectSpace, versionFromDB) };
		}

		public void CreateDatabaseObjects()
		{
			// Takes the first loaded module that implements IDynamicModuleManager, or null when
			// none does, and hands it to Creator together with a fresh object space. The using
			// block disposes Creator after CreateDatabase.
			var dynamicModuleManager = Application.Modules.OfType<Nostrum.XDynamicModule.IDynamicModuleManager>().FirstOrDefault();
			using (var creator = new Module.DatabaseUpdate.Creator(Application.CreateObjectSpace(), dynamicModuleManager))
				creator.CreateDatabase();
		}

		public void SetUserValues()
		{
			// This object space backs the detail view and is also the one Save writes through in
			// the Accepting handler, so the lookups and the commit go to the same space.
			IObjectSpace objectSpace = Application.CreateObjectSpace(typeof(UserSuppliedValues));
			var parameters = new ShowViewParameters()
				{
					  CreateAllControllers = true,
					  CreatedView = Application.CreateDetailView(objectSpace, new UserSuppliedValues())
				};

			DialogController controller = Application.CreateController<DialogController>();
			controller.AcceptAction.Caption = Common.Resources.DialogController_AcceptActionCaption;
			controller.AcceptAction.ToolTip = Module.Localization.Resources.DialogController_AcceptActionCaption_OK;
			// Deactivating CancelAction under the DisableCancelButton key leaves Accept as the
			// dialog's only closing action.
			controller.CancelAction.Active.SetItemValue("DisableCancelButton", false);
			controller.Accepting += (o, e) =>
				{
					// Saving happens only when no other Accepting handler has cancelled, and only
					// if the view's current object really is a UserSuppliedValues.
					if (!e.Cancel)
					{
						var userSuppliedValues = e.AcceptActionArgs.CurrentObject as UserSuppliedValues;
						if (userSuppliedValues != null)
							userSuppliedValues.Save(objectSpace);
					}
				};

			parameters.Controllers.Add(controller);
			Application.ShowViewStrategy.ShowView(parameters, new ShowViewSource(null, null));
			// The object space is disposed as soon as ShowView returns.
			objectSpace.Dispose();
		}

		public void UpdateModuleInfo(Type moduleInfoType)
		{
			// All records below go through one updating object space, but each UpdateModuleVersion
			// call commits on its own. A failure partway therefore leaves the earlier modules
			// already saved.
			using (var objectSpace = Application.ObjectSpaceProvider.CreateUpdatingObjectSpace(true))
			{
				foreach (ModuleBase module in Application.Modules)
				{
					var assetmblyFileName = Path.GetFileName(module.GetType().Assembly.Location);
					UpdateModuleVersion(moduleInfoType, objectSpace, module.Name, assetmblyFileName, module.Version.ToString(), false);
				}
				// A final main entry uses the application name with an empty file name and
				// version. UpdateModuleVersion skips it when the name is empty.
				UpdateModuleVersion(moduleInfoType, objectSpace, Application.ApplicationName, string.Empty, string.Empty, true);
			}
		}

		private void UpdateModuleVersion(Type moduleInfoType, IObjectSpace os, string name, string fileName, string version, bool isMain)
		{
			if (isMain && string.IsNullOrEmpty(name))
				return;

			// Records are matched by Name alone. Name and IsMain are set only on creation, so an
			// existing record keeps its IsMain flag while its file name and version are
			// overwritten. SetModified marks the object even when the values are unchanged.
			var moduleInfo = (IModuleInfo)os.FindObject(moduleInfoType, new DevExpress.Data.Filtering.BinaryOperator("Name", name));
			if (moduleInfo == null)
			{
				moduleInfo = (IModuleInfo)os.CreateObject(moduleInfoType);
				moduleInfo.Name = name;
				moduleInfo.IsMain = isMain;
			}
			moduleInfo.AssemblyFileName = fileName;
			moduleInfo.Version = version;
			os.SetModified(moduleInfo);
			os.CommitChanges();
		}

		public string CreateDatabaseBackup(string databaseFullName, string version)
		{
			string destFolder = Path.GetDirectoryName(databaseFullName);
			if (!Directory.Exists(destFolder))
				Directory.CreateDirectory(destFolder);

			string databaseFileName = Path.GetFileName(databaseFullName);

			// The backup name joins the base name, the version and the current day. For example,
			// db.sqlite with version 2.1 becomes db_v2.1_<dd.MM.yyyy>.sqlite in the same folder.
			string currentDate = DateTime.Now.ToString("dd.MM.yyyy");
			string databaseFileNameWoExt = Path.GetFileNameWithoutExtension(databaseFileName);
			string dbExt = Path.GetExtension(databaseFileName);
			string backUpFileName = string.Format(@"{0}_v{1}_{2}{3}", databaseFileNameWoExt, version, currentDate, dbExt);
			string destFile = Path.Combine(destFolder, backUpFileName);
			int i = 10;
			// If that name is taken, GUID-based names are tried instead. Because i counts down
			// from 10, the tenth pass throws without checking the name it just built, so at most
			// nine GUID candidates are tested.
			while (File.Exists(destFile))
			{
				string backUpFileName1 = string.Format(@"{0}_{1}{2}", databaseFileNameWoExt, Guid.NewGuid(), dbExt);
				destFile = Path.Combine(destFolder, backUpFileName1);
				if (--i <= 0) 
					throw new InvalidOperationException();
			}

			// When the source database is missing, nothing is copied but the computed path is
			// still returned. Copy is told not to overwrite an existing file.
			if (File.Exists(databaseFullName))
				File.Copy(databaseFullName, destFile, false);
			return destFile;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
		}
	}

	/// <summary>
	/// Non-persistent domain component that serves as the dialog's editable object; its values
	/// reach the database only through Save.
	/// </summary>
	[DomainComponent]
	public class UserSuppliedValues
	{
		public string Organization { get; set; }

		public string Employee { get; set; }

		public void Save(IObjectSpace objectSpace)
		{
			string organization = Organization;
			if (!string.IsNullOrEmpty(organization))
			{
				// The organization name is written only when one was supplied, onto the object
				// GetInstance returns for this object space.
				var organizationObject = Module.DC.OrganizationLogic.GetInstance(objectSpace);
				organizationObject.OrganizationName = organization;
			}

			string employeeName = Employee;
			if (!string.IsNullOrEmpty(employeeName))
			{
				// An existing employee with that UserName is left untouched. Only a new one gets
				// an empty password, active state and the role whose BuiltInIdentifier is Doctor.
				var employee = objectSpace.FindObject<Module.BusinessObjects.Employee>(new
					DevExpress.Data.Filtering.BinaryOperator("UserName", employeeName));
				if (employee == null)
				{
					employee = objectSpace.CreateObject<Module.BusinessObjects.Employee>();
					employee.UserName = Employee;
					employee.SetPassword(string.Empty);
					employee.IsActive = true;
					var doctorRole =
						objectSpace.FindObject<Module.BusinessObjects.ExtendedSecurityRole>(
							new DevExpress.Data.Filtering.BinaryOperator("BuiltInIdentifier", "Doctor"));
					employee.Roles.Add(doctorRole);
				}
			}
			// Committing only when modified means empty input leaves the database unchanged.
			if (objectSpace.IsModified)
				objectSpace.CommitChanges();
		}
	}
}
