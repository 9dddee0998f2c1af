namespace TaldaNor.Win {
	partial class WindowsFormsApplication {
		private System.ComponentModel.IContainer components = null;

		protected override void Dispose(bool disposing) {
			if (disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code

		private void InitializeComponent() {
			this.systemModule = new DevExpress.ExpressApp.SystemModule.SystemModule();
			this.sysWinFormsModule = new DevExpress.ExpressApp.Win.SystemModule.SystemWindowsFormsModule();
			this.securityModule1 = new DevExpress.ExpressApp.Security.SecurityModule();
			this.reportsWindowsFormsModule1 = new DevExpress.ExpressApp.Reports.Win.ReportsWindowsFormsModule();
			this.validationModule1 = new DevExpress.ExpressApp.Validation.ValidationModule();
			this.validationWindowsFormsModule1 = new DevExpress.ExpressApp.Validation.Win.ValidationWindowsFormsModule();
			this.conditionalAppearanceModule1 = new DevExpress.ExpressApp.ConditionalAppearance.ConditionalAppearanceModule();
			this.fileAttachmentsWindowsFormsModule1 = new DevExpress.ExpressApp.FileAttachments.Win.FileAttachmentsWindowsFormsModule();
			this.domainComponentsCommonModule3 = new DomainComponents.Common.DomainComponentsCommonModule();
			this.reportsModule1 = new DevExpress.ExpressApp.Reports.ReportsModule();
			this.dataStudioModule = new TaldaNor.Module.TaldaNorModule();
			this.securityStrategyComplex1 = new DevExpress.ExpressApp.Security.SecurityStrategyComplex();
			this.customAuthentication1 = new TaldaNor.Module.Security.CustomAuthentication();
			this.windowsFormsModule = new TaldaNor.Module.Win.WindowsFormsModule();
			this.dbUpdaterModule = new TaldaNor.DBUpdater.DBUpdaterModule();
			this.fileSystemDataModule = new TaldaNor.FileSystemData.FileSystemDataModule();
			((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
			// 
			// validationModule1
			// 
			this.validationModule1.AllowValidationDetailsAccess = true;
			// 
			// reportsModule1
			// 
			this.reportsModule1.EnableInplaceReports = true;
			this.reportsModule1.ReportDataType = typeof(TaldaNor.Module.Reports.CustomReportData);
			// 
			// securityStrategyComplex1
			// 
			this.securityStrategyComplex1.Authentication = this.customAuthentication1;
			this.securityStrategyComplex1.RoleType = typeof(TaldaNor.Module.BusinessObjects.ExtendedSecurityRole);
			this.securityStrategyComplex1.UserType = typeof(TaldaNor.Module.BusinessObjects.Employee);
			// 
			// customAuthentication1
			// 
			this.customAuthentication1.AskLogonParameters = true;
			// 
			// WindowsFormsApplication
			// 
			this.ApplicationName = "TaldaNor";
			this.Modules.Add(this.systemModule);
			this.Modules.Add(this.sysWinFormsModule);
			this.Modules.Add(this.conditionalAppearanceModule1);
			this.Modules.Add(this.domainComponentsCommonModule3);
			this.Modules.Add(this.reportsModule1);
			this.Modules.Add(this.dataStudioModule);
			this.Modules.Add(this.windowsFormsModule);
			this.Modules.Add(this.securityModule1);
			this.Modules.Add(this.reportsWindowsFormsModule1);
			this.Modules.Add(this.validationModule1);
			this.Modules.Add(this.validationWindowsFormsModule1);
			this.Modules.Add(this.fileAttachmentsWindowsFormsModule1);
			this.Modules.Add(this.dbUpdaterModule);
			this.Modules.Add(this.fileSystemDataModule);
			this.Security = this.securityStrategyComplex1;
			((System.ComponentModel.ISupportInitialize)(this)).EndInit();

		}

		#endregion

		private DevExpress.ExpressApp.SystemModule.SystemModule systemModule;
		private DevExpress.ExpressApp.Win.SystemModule.SystemWindowsFormsModule sysWinFormsModule;
		private TaldaNor.Module.TaldaNorModule dataStudioModule;
		private TaldaNor.Module.Win.WindowsFormsModule windowsFormsModule;
		private DevExpress.ExpressApp.Security.SecurityModule securityModule1;
		private DevExpress.ExpressApp.Reports.ReportsModule reportsModule1;
		private DevExpress.ExpressApp.Reports.Win.ReportsWindowsFormsModule reportsWindowsFormsModule1;
		private DevExpress.ExpressApp.Validation.ValidationModule validationModule1;
		private DevExpress.ExpressApp.Validation.Win.ValidationWindowsFormsModule validationWindowsFormsModule1;
		private DevExpress.ExpressApp.ConditionalAppearance.ConditionalAppearanceModule conditionalAppearanceModule1;
		private DevExpress.ExpressApp.FileAttachments.Win.FileAttachmentsWindowsFormsModule fileAttachmentsWindowsFormsModule1;
		private DomainComponents.Common.DomainComponentsCommonModule domainComponentsCommonModule3;
		private DevExpress.ExpressApp.Security.SecurityStrategyComplex securityStrategyComplex1;
		private TaldaNor.Module.Security.CustomAuthentication customAuthentication1;
		private TaldaNor.DBUpdater.DBUpdaterModule dbUpdaterModule;
		private TaldaNor.FileSystemData.FileSystemDataModule fileSystemDataModule;
	}
}
