/*
 * Domain logic for IPatient. It supplies the display name, a flag for whether any name part is
 * filled, a last-visit date, an examination query, and a busy-examination flag. Name and busy
 * flags are computed in OnLoaded and kept in instance fields, so the getters report what was true
 * when the patient was last loaded. Busy state comes from a static map shared by every instance:
 * UpdateState records which examinations of which patient are busy, and OnLoaded reads it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.DC;
using DevExpress.Data.Filtering;
using DevExpress.ExpressApp.Editors;
using DevExpress.Persistent.Validation;
using DevExpress.ExpressApp.Security;
using DevExpress.ExpressApp.Xpo;
using Nostrum.Objects;
using TaldaNor.Module.DC;

namespace TaldaNor.Module.DC
{
    [DomainLogic(typeof(IPatient))]
    public class PatientLogic
    {
        /// <summary>
        /// Caption shown instead of a name when no name part is filled; Get_FullName appends the
        /// patient's ObjectCode in parentheses.
        /// </summary>
        private readonly string NoPatInfoText = DevExpress.ExpressApp.Utils.CaptionHelper.GetLocalizedText("PatientInfo", "NoInfo");
        private bool hasIsBusyExams = false;
        private bool nameAreFilled = false;
        private string fullName = string.Empty;
        
        /// <summary>
        /// список активных пациентов
        /// </summary>
        static Dictionary<Guid, Dictionary<Guid, bool>> busyPatientsDict = new Dictionary<Guid, Dictionary<Guid, bool>>();

        public string Get_FullName(IPatient patient)
        {
            // Gives the name built in OnLoaded, or the "no info" caption plus the code, e.g.
            // "<caption> (P-17)".
            return nameAreFilled ? fullName : NoPatInfoText + " (" + patient.ObjectCode + ")";
        }

        public bool Get_NameAreFilled()
        {
            return nameAreFilled;
        }

        public bool Get_HasIsBusyExaminations(IPatient patient)
        {
            return hasIsBusyExams;
        }

        public static bool Get_RuleRequiredFieldAreFilled(IPatient patient)
        {
            return true;
        }

        /// <summary>
        /// With isBusy true the examination id is added once for a known patient. With isBusy false
        /// it is removed, and the patient key goes when its map becomes empty. A patient seen for
        /// the first time gets a new inner map holding this examination id with the given flag. For
        /// example, busy E1 then released E1 leaves no entry, so the next OnLoaded reports no busy
        /// examinations.
        /// </summary>
        public void UpdateState(IPatient patient, Guid examinationId, bool isBusy)
        {
            Guid patientOID = (patient as DCBaseObject).Oid;
            if (busyPatientsDict.ContainsKey(patientOID))
            {
                if (isBusy)
                {
                    Dictionary<Guid, bool> patientDict = busyPatientsDict[patientOID];
                    if (patientDict == null)
                        patientDict = new Dictionary<Guid, bool>();

                    if (!patientDict.ContainsKey(examinationId))
                    {
                        patientDict.Add(examinationId, isBusy);
                        return;
                    }
                }
                else
                {
                    Dictionary<Guid, bool> patientDict = busyPatientsDict[patientOID];
                    if (patientDict != null)
                    {
                        if (patientDict.ContainsKey(examinationId))
                        {
                            patientDict.Remove(examinationId);
                            if (patientDict.Count == 0)
                            {
                                busyPatientsDict.Remove(patientOID);
                                return;
                            }
                        }
                    }
                }
            }
            else
            {
                Dictionary<Guid, bool> patientDict = new Dictionary<Guid, bool>();
                patientDict.Add(examinationId, isBusy);
                busyPatientsDict.Add(patientOID, patientDict);
            }
        }

        public void AfterConstruction(IPatient patient, IObjectSpace os)
        {
        }

        public void OnLoaded(IPatient patient, IObjectSpace os)
        {
            // The name counts as filled when any of the three parts holds non-whitespace text.
            nameAreFilled = !string.IsNullOrWhiteSpace(patient.LastName) || !string.IsNullOrWhiteSpace(patient.FirstName) || !string.IsNullOrWhiteSpace(patient.MiddleName);
            if (nameAreFilled)
                fullName = (patient.LastName + " " + patient.FirstName + " " + patient.MiddleName).Trim(new char[] { ' ' });

            // Reset before the lookup so a patient released since the last load no longer shows as
            // busy.
            hasIsBusyExams = false;
            if (busyPatientsDict.Count > 0)
            {
                Guid patientOID = (patient as DCBaseObject).Oid;
                if (busyPatientsDict.ContainsKey(patientOID))
                {
                    Dictionary<Guid, bool> patientDict = busyPatientsDict[patientOID];
                    if (patientDict != null)
                    {
                        hasIsBusyExams = patientDict.Count > 0;
                    }
                }
            }
        }

        public static void OnSaving(IPatient patient, IObjectSpace os)
        {
        }

        public void OnDeleting(IPatient patient, IObjectSpace objectSpace)
        {
        }
        
        public void OnDeleted(IPatient patient, IObjectSpace objectSpace)
        {
        }

        /// <summary>
        /// Returns default(DateTime), i.e. DateTime.MinValue, for a patient with no examinations;
        /// otherwise it returns the date part of the latest TimeStop.
        /// </summary>
        public static DateTime Get_LastVisit(IPatient patient)
        {
            DateTime retVal = new DateTime();

            if (patient.Examinations.Count > 0)
            {
                retVal = patient.Examinations.Max(p => p.TimeStop).Date;
            }
            return retVal;
        }

        private bool hasExamination;

        public bool __Get_HasExamination()
        {
            return hasExamination;
        }

        /// <summary>
        /// Loads every examination whose Patient reference equals this patient through the given
        /// object space.
        /// </summary>
        public static IList<IExamination> ___Get_Examinations(IPatient patient, IObjectSpace objectSpace)
        {
            DevExpress.Data.Filtering.CriteriaOperator criteria = DevExpress.Data.Filtering.CriteriaOperator.Parse("[Patient] = ?", patient);
            return objectSpace.GetObjects<IExamination>(criteria);
        }
    }
}
