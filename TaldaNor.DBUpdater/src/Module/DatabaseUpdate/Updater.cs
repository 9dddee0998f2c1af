/*
 * Runs the application's data migrations after XAF updates the schema, using the object space and
 * stored database version passed to the constructor. The after-schema pass first initializes and
 * registers sequences. It then ensures file storage settings, a numerator, notes for each
 * examination, an organization record and one methodic per enum value. After that it applies
 * data-dependent steps: template files for databases older than 1.5.1, the Technician role flag,
 * and repair or removal of examination sessions for one methodic code. Most helpers look up before
 * creating, so reruns keep existing records, and each helper commits its own changes.
 */
using System;
using System.IO;
using System.Linq;
using DevExpress.Data.Filtering;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Xpo;
using DevExpress.Xpo;
using DevExpress.Xpo.DB;
using TaldaNor.Configuration;
using System.Collections.Generic;

using TaldaNor.Common.Tools;
using TaldaNor.FileSystemData.BusinessObjects;
using TaldaNor.Module.BusinessObjects;
using Nostrum.XDynamicModule;
using DevExpress.ExpressApp.DC;

namespace TaldaNor.Module.DatabaseUpdate
{
    /// <summary>
    /// Updater
    /// </summary>
    public class Updater : DevExpress.ExpressApp.Updating.ModuleUpdater
    {
        /// <summary>
        /// create the Updater
        /// </summary>
        /// <param name="objectSpace"></param>
        /// <param name="currentDBVersion"></param>
        public Updater(IObjectSpace objectSpace, Version currentDBVersion) :
            base(objectSpace, currentDBVersion)
        {

        }
        /// <summary>
        /// Updater Updates the Database Before Update Schema
        /// </summary>
        public override void UpdateDatabaseBeforeUpdateSchema()
        {
            base.UpdateDatabaseBeforeUpdateSchema();
        }
        /// <summary>
        /// Updates the Database After Update Schema
        /// </summary>
        public override void UpdateDatabaseAfterUpdateSchema()
        {
            base.UpdateDatabaseAfterUpdateSchema();

            // Sequences are registered only after the generator is initialized, for every
            // persistent type known to XafTypesInfo.
            SequenceGeneratorInitializer.Initialize();
            SequenceGenerator.RegisterSequences(DevExpress.ExpressApp.XafTypesInfo.Instance.PersistentTypes);
            UpdateFileStorage();
            UpdateDBNumeratorObject();
            UpdateExaminationNotes();
            UpdateOrganizationObject();
            UpdateExaminationMethods();

            // migration of file storage: templates for conclusion and patient's dairy
            var mgnDairyAndConclusion = new Version("1.5.1");
            // CurrentDBVersion is the version read from the database before this update, so
            // templates are added only when upgrading from below 1.5.1. CreateTemplateFile also
            // skips presets that already exist.
            if (CurrentDBVersion < mgnDairyAndConclusion)
            {
                var templatesHolder = TemplatesHolder.GetInstance(((XPObjectSpace)ObjectSpace).Session);

                string sourceFile = Path.Combine(Config.TemplatesPath, @"TitleTemplate.rtf");
                TemplateType templateType = TemplateType.Conclusion;
                string templateName = Creator.GetEnumCaption(templateType, typeof(TemplateType));
                string templateFileName = "conclusion-template.rtf";
                CreateTemplateFile(templatesHolder, sourceFile, templateType, templateName, templateFileName, TemplateFile.ConclusionPresetId);

                string sourceFile1 = Path.Combine(Config.TemplatesPath, @"DiaryTemplate.rtf");
                TemplateType templateType1 = TemplateType.PatientsDairy;
                string templateName1 = Creator.GetEnumCaption(templateType1, typeof(TemplateType));
                string templateFileName1 = "DiaryTemplate.rtf";
                CreateTemplateFile(templatesHolder, sourceFile1, templateType1, templateName1, templateFileName1, TemplateFile.PatientsDiaryPresetId);
            }

            //migration secreate user restrictions 
            var technicianRole = ObjectSpace.FindObject<ExtendedSecurityRole>(
                new DevExpress.Data.Filtering.BinaryOperator("BuiltInIdentifier", "Technician"));
            // Only an existing Technician role is changed, and it is committed here only when the
            // flag actually changed.
            if (technicianRole != null)
            {
                technicianRole.IsAdministrative = true; //set new role as administrative;
                if (ObjectSpace.IsModified)
                    ObjectSpace.CommitChanges();
            }

            const string defaultCriteria2 =
                    @"[ExaminationMethodic.Code] = ?";
            // Fetches examinations whose methodic has the given code and walks their sessions.
            var badExaminations = ObjectSpace.GetObjects<DC.IExamination>(CriteriaOperator.Parse(defaultCriteria2,
                    262145u));

            if (badExaminations != null && badExaminations.Count > 0)
            {
                var examSessionsForDelete = new List<ExaminationSession>();
                foreach (var badExamination in badExaminations)
                {
                    var badSessions = badExamination.Sessions;
                    if (badSessions.Count > 0)
                    {
                        foreach (ExaminationSession badSession in badSessions)
                        {
                            var sessionIndex = badSession.SessionIndex; var sessionId = badSession.Id;
                            // A session with a non-negative index and no Id gets one built from
                            // the index as four hex digits, e.g. index 26 gives S001A. Sessions
                            // that already have an Id keep it.
                            if (sessionIndex >= 0)
                            {
                                if (string.IsNullOrEmpty(sessionId))
                                    badSession.Id = "S" + sessionIndex.ToString("X4");
                            }
                            else if (string.IsNullOrEmpty(sessionId))
                            {
                                examSessionsForDelete.Add(badSession);
                            }
                        }
                    }
                }
                if (ObjectSpace.IsModified)
                    ObjectSpace.CommitChanges();
            }


            const string defaultCriteria =
                    @"[ExaminationMethodic.Code] = ?";
            // The examinations are fetched again after the commit above, and all of them with no
            // sessions left are deleted in one call.
            var examinations = ObjectSpace.GetObjects<DC.IExamination>(CriteriaOperator.Parse(defaultCriteria,
                    262145u));
            {
                var examinationsWithoutSessions = examinations.Where(e => e.Sessions.Count == 0).ToList();
                if (examinationsWithoutSessions.Count > 0)
                    ObjectSpace.Delete(examinationsWithoutSessions);
                if (ObjectSpace.IsModified)
                    ObjectSpace.CommitChanges();
            }
        }



        private void CreateTemplateFile(TemplatesHolder owner, string sourceFile, TemplateType templateType,
            string templateName, string templateFileName, Guid presetId)
        {
            // Nothing happens when the source file is missing or a TemplateFile already carries
            // the preset id, so reruns add no duplicate.
            if (File.Exists(sourceFile))
            {
                TemplateFile templateFile = ObjectSpace.FindObject<TemplateFile>
                    (CriteriaOperator.Parse("PresetId = ?", presetId));
                if (templateFile == null)
                {
                    templateFile = ObjectSpace.CreateObject<TemplateFile>();
                    templateFile.Owner = owner;
                    templateFile.TemplateType = templateType;
                    templateFile.Name = templateName;
                    templateFile.SourceFile = sourceFile;

                    templateFile.allowToDel = false;
                    templateFile.PresetId = presetId;
                    // The storage key is the template type name plus a new GUID, e.g.
                    // Conclusion_<guid>, so each created template gets a distinct key.
                    string templateStorageGuid = templateType + "_" + Guid.NewGuid();

                    // Opening read-only with FileShare.ReadWrite lets the file be read even while
                    // another process has it open for writing. The stream is closed before the
                    // commit.
                    using (Stream stream = File.Open(sourceFile, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                    {
                        templateFile.LoadFromStream(templateStorageGuid, templateFileName, stream);
                    }

                    ObjectSpace.CommitChanges();
                }
            }
        }

        private void UpdateFileStorage()
        {
            // Applies the file store settings from the application's configuration to this object
            // space.
            FileSystemStoreConfig.Setup(ObjectSpace, Config.Data.AppSettings);
        }

        private void UpdateDBNumeratorObject()
        {
            // A single numerator named BaseSequence is kept. TargetType is set only at creation,
            // while both expressions are rewritten on every run, so edits to them in the database
            // are reset. With the 000000 pattern, number 42 reads 000042.
            DBNumerator numerator = ObjectSpace.FindObject<DBNumerator>
                (new DevExpress.Data.Filtering.BinaryOperator("Name", "BaseSequence"));
            if (numerator == null)
            {
                numerator = ObjectSpace.CreateObject<DBNumerator>();
                numerator.Name = "BaseSequence";
                numerator.TargetType = typeof(DC.ISerialDataObject);
                numerator.ExpressionNumberRequest = "{ClassFullName}.{Department.Oid}.{RegDate:yyyy}";
                numerator.ExpressionCodeGeneration = "{Number:000000}";
            }
            else
            {
                numerator.ExpressionNumberRequest = "{ClassFullName}.{Department.Oid}.{RegDate:yyyy}";
                numerator.ExpressionCodeGeneration = "{Number:000000}";
            }

            if (ObjectSpace.IsModified)
                ObjectSpace.CommitChanges();
        }

        private void UpdateExaminationNotes()
        {
            // Loads every examination and attaches a new notes object to each one that has none.
            // The single commit below covers all of them.
            IList<DC.IExamination> examinations = ObjectSpace.GetObjects<DC.IExamination>();
            if (examinations != null)
            {
                foreach (DC.IExamination examination in examinations)
                {
                    DC.IExaminationNotes notes = examination.ExaminationNotes;
                    if (notes == null)
                    {
                        notes = ObjectSpace.CreateObject<DC.IExaminationNotes>();
                        examination.ExaminationNotes = notes;
                    }
                }
            }
            if (ObjectSpace.IsModified)
                ObjectSpace.CommitChanges();
        }

        private void UpdateExaminationMethods()
        {
            IEnumerable<ExaminationMethodId> enumList = Enum.GetValues(typeof(ExaminationMethodId)).Cast<ExaminationMethodId>();
            // Methodics with code 40001 are deleted and committed before the loop. The loop then
            // creates a methodic for each enum value that lacks a record.
            IList<ExaminationMethodic> test = ObjectSpace.GetObjects<ExaminationMethodic>(CriteriaOperator.Parse("[Code] = ?", 40001));


            if (test != null && test.Count > 0)
            {
                ObjectSpace.Delete(test);
                ObjectSpace.CommitChanges();
            }

            foreach (ExaminationMethodId examinationMethodId in enumList)
            {
                // Undefined gets no methodic. For other values, an existing record keeps its name,
                // and only new records take the numeric enum value as Code and its caption as
                // Name.
                if (examinationMethodId != ExaminationMethodId.Undefined)
                {
                    ExaminationMethodic examinationMethod = ObjectSpace.FindObject<ExaminationMethodic>(
                        CriteriaOperator.Parse("[Code] = ?", examinationMethodId));
                    if (examinationMethod == null)
                    {
                        examinationMethod = ObjectSpace.CreateObject<ExaminationMethodic>();
                        examinationMethod.Code = (uint)examinationMethodId;
                        examinationMethod.Name = ExpressAppProc.GetEnumCaption(examinationMethodId, typeof(ExaminationMethodId));
                    }
                }
            }
            if (ObjectSpace.IsModified)
                ObjectSpace.CommitChanges();
        }
        private void UpdateExaminationTypes()
        {
            // Each type without a soft type is given the one named EEG Studio, looked up again for
            // each such type. If no such record exists, the property stays null.
            IList<ExaminationType> types = ObjectSpace.GetObjects<ExaminationType>();
            foreach (ExaminationType type in types)
            {
                if (type.SoftType == null)
                    type.SoftType = ObjectSpace.FindObject<ExaminationSoftType>(CriteriaOperator.Parse("Name = ?", "EEG Studio"));
            }
            if (ObjectSpace.IsModified)
                ObjectSpace.CommitChanges();

        }


        private void UpdateOrganizationObject()
        {
            // Only GetInstance is called here; the commit saves whatever that call changed in the
            // object space.
            Module.DC.OrganizationLogic.GetInstance(ObjectSpace);
            if (ObjectSpace.IsModified)
                ObjectSpace.CommitChanges();
        }
        /// <summary>
        /// Updates the Soft Types
        /// </summary>
        private void UpdateSoftTypes()
        {
            // Keeps one soft type whose ModuleId is UnknownId, either creating it or restoring its
            // name to UndefinedExaminationSoft.
            ExaminationSoftType instance = ObjectSpace.FindObject<ExaminationSoftType>(new
                DevExpress.Data.Filtering.BinaryOperator("ModuleId", ExaminationSoftType.UnknownId));
            if (instance == null)
            {
                instance = ObjectSpace.CreateObject<ExaminationSoftType>();
                instance.Name = "UndefinedExaminationSoft";
                instance.ModuleId = ExaminationSoftType.UnknownId;
            }
            else if (instance.Name != "UndefinedExaminationSoft")
            {
                instance.Name = "UndefinedExaminationSoft";
            }
            if (ObjectSpace.IsModified)
                ObjectSpace.CommitChanges();
        }
    }
}
