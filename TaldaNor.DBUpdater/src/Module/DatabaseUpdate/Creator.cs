/*
 * Seeds the database with its built-in data: roles and the administrator user, examination soft
 * types from the loaded plug-in modules, identify card types, terms of payment, document templates
 * and sample patients. CreateDatabase runs these steps in a fixed order and reads names from an
 * XML resource file; CreateDummyObjects reads the same file a second time. Every creator looks for
 * an existing record first and returns if it finds one, so a rerun adds nothing. The one exception
 * is the sample patients, which are created on every call. All steps share a single object space,
 * and most of them commit their own changes.
 */
using DomainComponents.Common;
using TaldaNor.Common;
using TaldaNor.Common.Tools;
using TaldaNor.Configuration;
using TaldaNor.FileSystemData.BusinessObjects;
using TaldaNor.Module.BusinessObjects;
using TaldaNor.Module.DC;
using TaldaNor.Module.Reports;
using Nostrum.XDynamicModule;
using System;
using System.IO;
using System.Linq;
using DevExpress.Data.Filtering;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Reports;
using DevExpress.ExpressApp.Security;
using DevExpress.ExpressApp.Security.Strategy;
using DevExpress.ExpressApp.Utils;
using DevExpress.ExpressApp.Xpo;
using DevExpress.Persistent.Base;
using DevExpress.XtraReports.UI;

namespace TaldaNor.Module.DatabaseUpdate
{
    /// <summary>
    /// Takes over the object space passed to the constructor: Dispose disposes it, so callers must
    /// not use it after disposing the Creator.
    /// </summary>
    class Creator : IDisposable
    {
        /// <summary>
        /// Evaluated once per instance at construction, from Config.ResourcesPath. Because the
        /// field is public, it can be pointed at another file before CreateDatabase or
        /// CreateDummyObjects is called.
        /// </summary>
        public string BuiltInObjectsFileFullName = Path.Combine(Config.ResourcesPath, BuiltInObjectsFileName);

        private IObjectSpace objectSpace;
        /// <summary>
        /// May be null. In that case no examination soft types are created and the module lookups
        /// return null.
        /// </summary>
        private IDynamicModuleManager pluginManager;

        public const string BuiltInObjectsFileName = "BuiltInObjects.xml";


        public Creator(IObjectSpace os, IDynamicModuleManager plugman)
        {
            // Every method persists through this object space, so each find-or-create step sees
            // the records that earlier steps committed.
            objectSpace = os;
            pluginManager = plugman;
        }

        public void CreateDatabase()
        {
            // The XML supplies role names, identify card types, terms of payment and the dummy
            // patients. A null result stops seeding before anything is written.
            BuiltInObjects bio = BuiltInObjects.FromXmlFile(BuiltInObjectsFileFullName);
            if (bio == null)
                throw new NullReferenceException("BuiltInObjsTest");

            #region create role and priviliges

            // ADMIN ROLE
            CreateAdministratorObject(bio.Adminstrator.UserName, bio.Adminstrator.RoleName);

            // DOCTOR ROLE
            CreateDoctorRoleObject(bio.Doctor.RoleName);

            // TECHNICIAN ROLE
            CreateTechnicianRoleObject(bio.Technician.RoleName);

            #endregion

            // Runs before CreateDummyObjects, because the sample examinations look up an
            // ExaminationSoftType by file extension and are skipped if none exists.
            CreateExaminationSoftTypes();

            
            //
            // build in identify card type
            //
            bio.Objects.Where(o => o.Id == BuilInType.IdentifyCardType).ToList().
                ForEach(card => CreateBuilInIdentifyCardType(card.Name, true));

            //
            // build in terms of payment
            //
            bio.Objects.Where(o => o.Id == BuilInType.TermsOfPayment).ToList().
                ForEach(payment => CreateBuiltInTermsOfPayment(payment.Name));


            // The cast requires an XPO-backed object space; any other implementation throws
            // InvalidCastException at this point. The holder becomes the Owner of every template
            // created below.
            TemplatesHolder holder = TemplatesHolder.GetInstance(((XPObjectSpace)objectSpace).Session);

            //
            // built in conclusion template
            //
            CreateTemplateFile(holder,
                    Path.Combine(Config.TemplatesPath, "TitleTemplate.rtf"),
                    TemplateType.ConclusionPreset,
                    GetEnumCaption(TemplateType.ConclusionPreset, typeof(TemplateType)),
                    "conclusion-template.rtf", TemplateFile.ConclusionPresetId);

            //
            // built in diary template
            //
            CreateTemplateFile(holder,
                    Path.Combine(Config.TemplatesPath, "DiaryTemplate.rtf"),
                    TemplateType.DiaryPreset,
                    GetEnumCaption(TemplateType.DiaryPreset, typeof(TemplateType)),
                    "DiaryTemplate.rtf", TemplateFile.PatientsDiaryPresetId);

            //
            // built in bfb template
            //
            CreateTemplateFile(holder,
                    Path.Combine(Config.TemplatesPath, "BfbTemplate.rtf"),
                    TemplateType.BfbTemplate,
                    GetEnumCaption(TemplateType.BfbTemplate, typeof(TemplateType)),
                    "BfbTemplate.rtf", TemplateFile.BFBTemplatePresetId);

            // Comes last because each sample conclusion takes its file extension from the
            // ConclusionPreset template created just above.
            CreateDummyObjects();
        }

        /// <summary>
        /// Returns the display caption that XAF's EnumDescriptor gives for the value. Here it
        /// supplies the Name of each built-in template.
        /// </summary>
        public static string GetEnumCaption(Enum value, Type type)
        {
            // The initial empty string is always overwritten by GetCaption.
            string enumCaption = string.Empty;

            EnumDescriptor enumDescriptor = new EnumDescriptor(type);
            enumCaption = enumDescriptor.GetCaption(value);
            return enumCaption;
        }

        #region CreateRole Functions

        #region CreateSecuritySystemObject

        /// <summary>
        /// Finds the role by Name and the user by UserName, and creates each one only if it is
        /// missing. Both get the BuiltInIdentifier "Administrator" and AllowToDelete false.
        /// </summary>
        private void CreateAdministratorObject(string AdministratorName, string RoleName)
        {
            // select admin role, or create, if there is not
            ExtendedSecurityRole administratorRole =
                    objectSpace.FindObject<ExtendedSecurityRole>(
                            new BinaryOperator("Name", RoleName));

            // An existing role is used as it is; none of its flags are reset here.
            if (administratorRole == null)
            {
                administratorRole = objectSpace.CreateObject<ExtendedSecurityRole>();
                administratorRole.AllowToDelete = false;
                administratorRole.CanEditModel = true;
                administratorRole.BuiltInIdentifier = "Administrator";
                administratorRole.Name = RoleName;
                administratorRole.IsAdministrative = true;
                administratorRole.CanEditModel = true;
            }

            // select admin user, or create, if there is not
            Employee AdministratorUser =
                objectSpace.FindObject<Employee>(
                    new BinaryOperator("UserName", AdministratorName));

            // The role is attached only when the user is newly created. An existing user keeps its
            // current roles, even if the role was created in this same call.
            if (AdministratorUser == null)
            {
                AdministratorUser = objectSpace.CreateObject<Employee>();
                AdministratorUser.UserName = AdministratorName;
                AdministratorUser.BuiltInIdentifier = "Administrator";
                AdministratorUser.IsActive = true;
                AdministratorUser.SetPassword("");
                AdministratorUser.Roles.Add(administratorRole);
                AdministratorUser.AllowToDelete = false;
            }

            // A single commit saves the new role and the new user together. If both already
            // existed, nothing is written.
            if (objectSpace.IsModified)
                objectSpace.CommitChanges();
        }

        /// <summary>
        /// Find-or-create by Name with the BuiltInIdentifier "Doctor". No type permissions are
        /// added here.
        /// </summary>
        private void CreateDoctorRoleObject(string RoleName)
        {
            // select doctor role, or create, if there is not
            ExtendedSecurityRole DoctorRole =
                    objectSpace.FindObject<ExtendedSecurityRole>(
                            new BinaryOperator("Name", RoleName));
            // Commits only inside this branch, so an existing role costs only one query.
            if (DoctorRole == null)
            {
                DoctorRole = objectSpace.CreateObject<ExtendedSecurityRole>();
                DoctorRole.BuiltInIdentifier = "Doctor";
                DoctorRole.Name = RoleName;
                DoctorRole.IsAdministrative = true;

                objectSpace.CommitChanges();
            }
        }

        /// <summary>
        /// Same pattern as the doctor role, with BuiltInIdentifier "Technician" and no type
        /// permissions.
        /// </summary>
        private void CreateTechnicianRoleObject(string RoleName)
        {
            // select technician role, or create, if there is not
            ExtendedSecurityRole TecnicianRole =
                    objectSpace.FindObject<ExtendedSecurityRole>(
                            new BinaryOperator("Name", RoleName));
            if (TecnicianRole == null)
            {
                TecnicianRole = objectSpace.CreateObject<ExtendedSecurityRole>();
                TecnicianRole.BuiltInIdentifier = "Technician";
                TecnicianRole.Name = RoleName;
                TecnicianRole.IsAdministrative = true;
                objectSpace.CommitChanges();
            }
        }

        /// <summary>
        /// Builds the technician role together with a full set of type permission rules, all
        /// committed at once at the end.
        /// </summary>
        private void __CreateTechnicianRoleObject(string RoleName)
        {
            // select technician role, or create, if there is not
            ExtendedSecurityRole TecnicianRole =
                    objectSpace.FindObject<ExtendedSecurityRole>(
                            new BinaryOperator("Name", RoleName));
            if (TecnicianRole == null)
            {
                TecnicianRole = objectSpace.CreateObject<ExtendedSecurityRole>();
                TecnicianRole.Name = RoleName;
                TecnicianRole.BuiltInIdentifier = "Technician";

                // The rules below grant full access on examination, patient and related data
                // types. Organization and department are read-only. Employee is read-only and
                // hidden from navigation. ExaminationSoftType can be read and written but not
                // created or deleted.
                CreatePermissionRule(TecnicianRole, typeof(IExamination),
                        create: true, delete: true, read: true, write: true, navigate: true);

                CreatePermissionRule(TecnicianRole, typeof(IPatient),
                        create: true, delete: true, read: true, write: true, navigate: true);

                CreatePermissionRule(TecnicianRole, typeof(IIdentifyCardType),
                        create: true, delete: true, read: true, write: true, navigate: true);

                CreatePermissionRule(TecnicianRole, typeof(IInsurance),
                        create: true, delete: true, read: true, write: true, navigate: true);

                CreatePermissionRule(TecnicianRole, typeof(MethodsAndPrograms),
                        create: true, delete: true, read: true, write: true, navigate: true);

                CreatePermissionRule(TecnicianRole, typeof(IExaminationNotes),
                        create: true, delete: true, read: true, write: true, navigate: true);

                CreatePermissionRule(TecnicianRole, typeof(IPersonIdentityCard),
                        create: true, delete: true, read: true, write: true, navigate: true);

                CreatePermissionRule(TecnicianRole, typeof(HealthCondition),
                        create: true, delete: true, read: true, write: true, navigate: true);

                CreatePermissionRule(TecnicianRole, typeof(IGenericAddress),
                        create: true, delete: true, read: true, write: true, navigate: true);

                CreatePermissionRule(TecnicianRole, typeof(IIdentifyCardType),
                        create: true, delete: true, read: true, write: true, navigate: true);

                CreatePermissionRule(TecnicianRole, typeof(ISendByOrganization),
                        create: true, delete: true, read: true, write: true, navigate: true);

                CreatePermissionRule(TecnicianRole, typeof(ITermsOfPayment),
                        create: true, delete: true, read: true, write: true, navigate: true);

                CreatePermissionRule(TecnicianRole, typeof(CustomReportData),
                        create: true, delete: true, read: true, write: true, navigate: true);

                CreatePermissionRule(TecnicianRole, typeof(IOrganization),
                        create: false, delete: false, read: true, write: false, navigate: true);

                CreatePermissionRule(TecnicianRole, typeof(IDepartment),
                        create: false, delete: false, read: true, write: false, navigate: true);

                CreatePermissionRule(TecnicianRole, typeof(Employee),
                        create: false, delete: false, read: true, write: false, navigate: false);

                CreatePermissionRule(TecnicianRole, typeof(ExaminationSoftType),
                        create: false, delete: false, read: true, write: true, navigate: false);



                #region Conclusion

                CreatePermissionRule(TecnicianRole, typeof(ConclusionFile),
                        create: true, delete: true, read: true, write: true, navigate: true);

                #endregion Conclusion


                #region Examination file

                CreatePermissionRule(TecnicianRole, typeof(ExaminationFile),
                        create: true, delete: true, read: true, write: true, navigate: true);

                #endregion Examination file


                #region FileSystemStoreObject

                CreatePermissionRule(TecnicianRole, typeof(FileSystemStoreObject),
                        create: true, delete: true, read: true, write: true, navigate: true);

                #endregion FileSystemStoreObject

              
                // One commit stores the role and all of its permission objects together, so a
                // failure leaves neither in the database.
                objectSpace.CommitChanges();
            }
        }

        /// <summary>
        /// Adds a new type permission to the role without checking whether the role already has one
        /// for this type, and does not commit. The caller's commit persists the rule.
        /// </summary>
        private void CreatePermissionRule(ExtendedSecurityRole userRole, Type type,
                        bool create = true, bool delete = true,
                        bool read = true, bool write = true, bool navigate = true)
        {
            // The rule is created in the same object space as the role, so the caller's single
            // commit covers both.
            SecuritySystemTypePermissionObject memberPermissions =
                objectSpace.CreateObject<SecuritySystemTypePermissionObject>();
            memberPermissions.TargetType = type;
            memberPermissions.AllowCreate = create;
            memberPermissions.AllowDelete = delete;
            memberPermissions.AllowRead = read;
            memberPermissions.AllowWrite = write;
            memberPermissions.AllowNavigate = navigate;
            userRole.TypePermissions.Add(memberPermissions);
        }

        #endregion CreateSecuritySystemObject

        #endregion
              
        #region build in dataitems

        /// <summary>
        /// Looks up by Name. A new record gets the ExaminationSoftType named "EEG Studio" as its
        /// SoftType, which is null if no such soft type exists.
        /// </summary>
        private void CreateBuiltInExaminationType(string typeName, bool AllowToDelete = false)
        {
            var ExaminationType = objectSpace.FindObject<ExaminationType>(new BinaryOperator("Name", typeName));
            if (ExaminationType == null)
            {
                ExaminationType = objectSpace.CreateObject<ExaminationType>();
                ExaminationType.allowTodel = AllowToDelete;
                ExaminationType.SoftType = objectSpace.FindObject<ExaminationSoftType>(CriteriaOperator.Parse("Name = ?", "EEG Studio"));
                objectSpace.CommitChanges();
            }
        }

        /// <summary>
        /// Matches on DocumentName. CreateDatabase calls this with AllowToDelete true, so these
        /// card types can be removed by users, unlike the other built-ins.
        /// </summary>
        private void CreateBuilInIdentifyCardType(string IdentifyCardTypeName, bool AllowToDelete = false)
        {
            var identifyCardType = objectSpace.FindObject<IIdentifyCardType>(new BinaryOperator("DocumentName", IdentifyCardTypeName));
            if (identifyCardType == null)
            {
                identifyCardType = objectSpace.CreateObject<IIdentifyCardType>();
                identifyCardType.DocumentName = IdentifyCardTypeName;
                identifyCardType.allowTodel = AllowToDelete;
                objectSpace.CommitChanges();
            }
        }

        /// <summary>
        /// Find-or-create by Name. Each new record is committed on its own.
        /// </summary>
        private void CreateBuiltInTermsOfPayment(string typeName)
        {
            var TermsOfPayment = objectSpace.FindObject<ITermsOfPayment>(new BinaryOperator("Name", typeName));
            if (TermsOfPayment == null)
            {
                TermsOfPayment = objectSpace.CreateObject<ITermsOfPayment>();
                TermsOfPayment.Name = typeName;
                objectSpace.CommitChanges();
            }
        }

        /// <summary>
        /// Stores at most one template per TemplateType. If a template of that type already exists,
        /// nothing is replaced, including its source file, name and preset id.
        /// </summary>
        private void CreateTemplateFile(
                TemplatesHolder owner,
                string sourceFile,
                TemplateType templateType,
                string templateName,
                string templateFileName,
                Guid presetId)
        {
            // A missing source file is logged and skipped instead of thrown, so seeding goes on
            // without that template.
            if (!File.Exists(sourceFile))
            {
                Tracing.Tracer.LogError("File '" + sourceFile + "' is not exist!");
                return;
            }

            // Matching is on TemplateType only. A template with a different name but the same type
            // counts as existing.
            TemplateFile templateFile = objectSpace.FindObject<TemplateFile>(
                CriteriaOperator.Parse("TemplateType = ?", templateType));
            if (templateFile == null)
            {
                templateFile = objectSpace.CreateObject<TemplateFile>();
                templateFile.Owner = owner;
                templateFile.TemplateType = templateType;
                templateFile.Name = templateName;
                templateFile.SourceFile = sourceFile;
                templateFile.allowToDel = false;
                templateFile.PresetId = presetId;

                // Each template gets its own storage folder, named after the type plus a new Guid,
                // for example "DiaryPreset_" followed by 32 hex digits and hyphens. This keeps
                // repeated loads from colliding.
                string templateFileStoreFolder = templateType.ToString() + '_' + Guid.NewGuid().ToString();

                // FileShare.ReadWrite lets the read succeed while another process has the file
                // open for writing.
                using (var fstream = File.Open(sourceFile, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                {
                    // The stream is consumed while still open. The using block closes it before
                    // the commit.
                    templateFile.LoadFromStream(templateFileStoreFolder, templateFileName, fstream);
                }

                objectSpace.CommitChanges();
            }
        }

        /// <summary>
        /// Imports a report layout file named after BuiltInIdentifier from Config.ReportsPath into
        /// a CustomReportData. A report with that identifier is never imported twice.
        /// </summary>
        private void CreateBuiltInReport(string BuiltInIdentifier, string ReportName,
                        bool LockedInUserDisigner = true, bool IsInplaceReport = true,
                        bool AllowToEdit = false, bool ShowInView = true)
        {
            // select report, or create, if there is not
            CustomReportData ReportObject = objectSpace.FindObject<CustomReportData>(
                    new BinaryOperator("BuiltInIdentifier", BuiltInIdentifier));

            if (ReportObject == null)
            {
                string ReportFileName = Path.Combine(Config.ReportsPath, BuiltInIdentifier);
                // Returns silently when the layout file is missing; no error is logged, unlike
                // templates.
                if (!File.Exists(ReportFileName))
                    return;

                Stream ReportStream = null;
                try
                {
                    ReportStream = File.OpenRead(ReportFileName);

                    ReportObject = objectSpace.CreateObject<CustomReportData>();
                    ReportObject.AllowToEdit = AllowToEdit;
                    ReportObject.ShowInView = ShowInView;
                    ReportObject.IsInplaceReport = IsInplaceReport;
                    ReportObject.BuiltInIdentifier = BuiltInIdentifier;
                    ReportObject.ReportName = ReportName;
                    // The report is bound to this object space. LockedInUserDesigner is taken from
                    // the caller's flag.
                    XafReport Report = new XafReport() { ObjectSpace = objectSpace, LockedInUserDesigner = LockedInUserDisigner };
                    Report.LoadLayout(ReportStream);
                    // Set after LoadLayout, so the name passed in takes precedence over any name
                    // stored in the layout.
                    Report.ReportName = ReportName;
                    ReportObject.SaveReport(Report);
                }
                catch (Exception ex)
                {
                    // Load or save errors are logged and swallowed, so the caller carries on.
                    Tracing.Tracer.LogError(ex);
                }
                finally
                {
                    if (ReportStream != null)
                    {
                        ReportStream.Close(); ReportStream = null;
                    }
                }

                // A commit happens only when something was changed.
                if (objectSpace.IsModified)
                    objectSpace.CommitChanges();
            }
        }

        #endregion build in dataitems

        #region Examination Soft Types for Modules

        /// <summary>
        /// Creates one ExaminationSoftType for each ModuleAssociationAttribute on the assembly of
        /// each enumerated module. Existing records are matched on ExaminationSoftTypeId.
        /// </summary>
        private void CreateExaminationSoftTypes()
        {
            if (pluginManager == null)
                return;

            //
            // plugins
            //

            foreach (IDynamicModule module in pluginManager.EnumModules())
            {
                // The assembly-level DynamicModuleAttribute supplies the ModuleId. When an
                // assembly lacks it, that module's associations are skipped entirely.
                DynamicModuleAttribute moduleAttribute =
                    module.GetType().Assembly.GetCustomAttributes(typeof(DynamicModuleAttribute), true).
                        OfType<DynamicModuleAttribute>().FirstOrDefault();

                var attributes =
                    module.GetType().Assembly.GetCustomAttributes(typeof(Nostrum.XDynamicModule.ModuleAssociationAttribute), true).
                        OfType<Nostrum.XDynamicModule.ModuleAssociationAttribute>();

                // Both attribute queries above are lazy, so the association attributes are read
                // only for modules that pass this check.
                if (moduleAttribute != null)
                {
                    foreach (Nostrum.XDynamicModule.ModuleAssociationAttribute attribute in attributes)
                    {
                        // Records are keyed by the attribute's OID, not by name. A renamed
                        // association therefore keeps its existing record.
                        ExaminationSoftType dataItem =
                           objectSpace.FindObject<ExaminationSoftType>(
                                   CriteriaOperator.Parse("[ExaminationSoftTypeId] = ?", attribute.OID));
                        if (dataItem == null)
                        {
                            dataItem = objectSpace.CreateObject<ExaminationSoftType>();
                            dataItem.ModuleId = moduleAttribute.OID;
                            dataItem.ExaminationSoftTypeId = attribute.OID;
                            dataItem.Name = attribute.Association;
                            dataItem.ExaminationFileExtension = attribute.FileExtension;
                            // A null or empty FriendlyName falls back to the Association name, so
                            // FullName is never left empty by this step.
                            string fn = attribute.FriendlyName;
                            if (string.IsNullOrEmpty(fn))
                                fn = attribute.Association;
                            dataItem.FullName = fn;
                            // Soft types created here are marked as not deletable.
                            dataItem.allowTodel = false;
                        }

                        // Commits after each association. Records from one module are saved before
                        // the next module is read.
                        if (objectSpace.IsModified)
                            objectSpace.CommitChanges();
                    }
                }
            }
        }

        #endregion Examination Soft Types for Modules

        #region Build in dummy objects

        /// <summary>
        /// Re-reads the built-in objects file and adds one sample patient, with an optional
        /// examination, for each dummy entry. Any error, including a missing file, is logged
        /// instead of thrown.
        /// </summary>
        public void CreateDummyObjects()
        {
            try
            {
                BuiltInObjects bio = BuiltInObjects.FromXmlFile(BuiltInObjectsFileFullName);

                // No lookup comes first, so every call adds new patients even if the same names
                // already exist.
                bio.Dummies
                    .ForEach(dummy => CreatePatientWithDummyExamination(dummy.LastName, dummy.FirstName, dummy.FileName));
            }
            catch (Exception ex)
            {
                Tracing.Tracer.LogError(ex);
            }
        }

        /// <summary>
        /// The patient is committed before any file check, so it stays even when the examination
        /// part returns early or fails.
        /// </summary>
        private void CreatePatientWithDummyExamination(string LastName, string FirstName, string ExaminationFile = "EEGFile.garlara")
        {
            IPatient patient = objectSpace.CreateObject<IPatient>();
            patient.LastName = LastName; patient.FirstName = FirstName;
            objectSpace.CommitChanges();

            // A null or empty file name leaves a patient without an examination.
            if (string.IsNullOrEmpty(ExaminationFile))
                return;

            // The file name is resolved against Config.FilesPath; a missing file also means no
            // examination.
            string dummyFile = Path.Combine(Config.FilesPath, ExaminationFile);
            if (!File.Exists(dummyFile))
                return;

            Stream examStream = null;
            try
            {
                examStream = File.OpenRead(dummyFile);
                // GetExtension keeps the leading dot; for "EEGFile.garlara" it gives ".garlara".
                // That value must equal the soft type's ExaminationFileExtension as stored.
                string ext = Path.GetExtension(dummyFile);
                if (!string.IsNullOrEmpty(ext))
                {
                    ExaminationSoftType examSoftType = objectSpace.FindObject<ExaminationSoftType>(
                            CriteriaOperator.Parse("ExaminationFileExtension = ?", ext));
                    // With no matching soft type the stream is opened but unused, and only the
                    // patient remains.
                    if (examSoftType != null)
                    {
                        IExamination exam = objectSpace.CreateObject<IExamination>();
                        exam.Patient = patient;
                        exam.TimeStart = DateTime.Now;
                        exam.ExaminationSoftType = examSoftType;
                        // The examination is committed before FileMoniker and CodePath are read,
                        // and before the conclusion and examination files are written.
                        objectSpace.CommitChanges();

                        // FileMoniker is the base name for both the conclusion file and the stored
                        // examination file.
                        string fileMoniker = exam.FileMoniker;

                        //
                        // create empty conclusion
                        //
                        string newNameConclusion = exam.CodePath;
                        ConclusionFile conclFile = exam.ConclusionFile;
                        IOrganization orgLogic = OrganizationLogic.GetInstance(objectSpace);

                        // conclusion file name with rtf extension by default
                        string fn = CommonProc.GetFileNameWithoutInvalidChars(fileMoniker, ".rtf");

                        // select conclusion template
                        TemplateFile builtInTemplate = objectSpace.FindObject<TemplateFile>(
                            CriteriaOperator.Parse("TemplateType = ?", TemplateType.ConclusionPreset));

                        if (builtInTemplate != null)
                        {
                            // real template file name
                            string realTemplateFileName = ((FileSystemStoreObject)builtInTemplate).RealFileName;
                            if (File.Exists(realTemplateFileName))
                            {
                                string themplateExt = Path.GetExtension(realTemplateFileName);
                                fn = CommonProc.GetFileNameWithoutInvalidChars(fileMoniker, themplateExt);
                            }
                        }

                        // The conclusion goes into the examination's CodePath folder, the same
                        // folder that receives the examination file below.
                        conclFile.InitEmptyFile(newNameConclusion, fn);

                        //
                        // Set exmination file
                        string exFileExtension = exam.ExaminationSoftType.ExaminationFileExtension;
                        // The stored examination file takes the soft type's extension. With the
                        // example above it becomes the moniker plus ".garlara".
                        string fileNameWithExt = CommonProc.GetFileNameWithoutInvalidChars(fileMoniker, exFileExtension);
                        // Copies the opened sample file into the examination's storage from the
                        // stream's current position; nothing has read from the stream before this
                        // call.
                        exam.ExaminationFile.LoadFromStream(newNameConclusion, fileNameWithExt, examStream);
                        objectSpace.CommitChanges();
                    }
                }
            }
            catch (Exception ex)
            {
                // Discards only the changes not yet committed. The patient and the examination
                // committed earlier stay in the database.
                objectSpace.Rollback();
                Tracing.Tracer.LogError(ex);
            }
            finally
            {
                // Closes the sample file on every path, including the early case with no soft type
                // and the error path.
                if (examStream != null)
                {
                    examStream.Close();
                    examStream = null;
                }
            }
        }

        #endregion

        /// <summary>
        /// Disposes the shared object space, so the Creator cannot be used after this call.
        /// </summary>
        public void Dispose()
        {
            if (objectSpace != null)
                objectSpace.Dispose();
        }

        /// <summary>
        /// Finds the first module that handles the file's extension and returns the OID of its
        /// matching association. Returns Guid.Empty when no module or attribute matches.
        /// </summary>
        private Guid GetModuleAssociationIdByExaminationFileName(string FileName)
        {
            Guid ret = Guid.Empty;
            IDynamicModule module = GetModuleByExaminationFileName(FileName);
            // Lower-cased here, while the attribute match in
            // GetAssociationAttributeIdFromModuleByFileExtension compares exactly. An attribute
            // stored as ".EEG" selects the module but yields Guid.Empty.
            string fileExtension = Path.GetExtension(FileName).ToLower();
            if (module != null)
            {
                ret = GetAssociationAttributeIdFromModuleByFileExtension(module, fileExtension);
            }
            return ret;
        }

        private IDynamicModule GetModuleByExaminationFileName(string FileName)
        {
            string fileExtension = Path.GetExtension(FileName);
            return GetModuleByAssociationAttributeFileExtension(fileExtension);
        }

        /// <summary>
        /// Returns the first enumerated module whose assembly declares an association for the
        /// extension, ignoring case by the current culture. Returns null if none does or if there
        /// is no plug-in manager.
        /// </summary>
        private IDynamicModule GetModuleByAssociationAttributeFileExtension(string extension)
        {
            IDynamicModule ret = null;
            if (pluginManager != null)
            {
                var list = from module in pluginManager.EnumModules().Cast<IDynamicModule>()
                           where (from attribute in module.GetType().Assembly.GetCustomAttributes(typeof(ModuleAssociationAttribute), true).
                               Cast<ModuleAssociationAttribute>()
                                  where attribute.FileExtension.Equals(extension, StringComparison.CurrentCultureIgnoreCase)
                                  select attribute).Any()
                           select module;
                ret = list.FirstOrDefault();
            }
            return ret;
        }

        /// <summary>
        /// Exact, case-sensitive match on FileExtension. When no attribute matches, FirstOrDefault
        /// gives Guid.Empty.
        /// </summary>
        private Guid GetAssociationAttributeIdFromModuleByFileExtension(IDynamicModule module, string extension)
        {
            return (from atrib in module.GetType().Assembly.GetCustomAttributes(typeof(ModuleAssociationAttribute), true).
                        Cast<ModuleAssociationAttribute>()
                    where atrib.FileExtension == extension
                    select atrib.OID).FirstOrDefault();
        }
    }
}
