/*
 * Supplies the behaviour and computed properties of the IExamination domain component and tracks
 * which examinations are open, or busy. New examinations get the current user as examiner, empty
 * text fields and fresh conclusion and examination files whose OwnerId is the examination's Oid,
 * which is how Files and Attachments later find them. Busy state lives in a static dictionary
 * shared by the whole process and mirrored by one marker file per examination under
 * OpenedExaminationsDirectory. Set_IsBusy writes or removes markers, UpdateState imports markers
 * on disk that are not yet tracked, and both pass the change to the patient. File names and paths
 * are derived from the patient, ObjectCode and dates.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.DC;
using DevExpress.Persistent.Base;
using DevExpress.Xpo;
using DevExpress.Data.Filtering;
using DevExpress.ExpressApp.Xpo;
using System.ComponentModel;

using System.Collections;

using System.IO;

using DomainComponents.Common;
using TaldaNor.Module.BusinessObjects;
using TaldaNor.FileSystemData.BusinessObjects;
using TaldaNor.Common.Tools;

namespace TaldaNor.Module.DC
{
    [DomainLogic(typeof(IExamination))]
    public class ExaminationLogic
    {
        // Implements the logic for the IExamination domain component.

        private string dirToDel = String.Empty;

        /// <summary>
        /// OwnerId is taken from the examination's Oid here, and Get_Files and Get_Attachments
        /// match files by that key, so this must run on the new object before its files are looked
        /// up.
        /// </summary>
        public static void AfterConstruction(IExamination examination, IObjectSpace os)
        {
            // The logged-in user's id is used as an Employee key, so the examiner is the current
            // employee.
            examination.Examiner = os.GetObjectByKey<Employee>(SecuritySystem.CurrentUserId);
            examination.Anamnesis = String.Empty;
            examination.Description = String.Empty;
            examination.Drugs = String.Empty;
            examination.Device = String.Empty;
            examination.Status = ExaminationStatus.Registered;
            // Both file objects are created in the examination's own object space, so they are
            // committed together with it.
            examination.ConclusionFile = os.CreateObject<ConclusionFile>();
            examination.ConclusionFile.OwnerId = ((DCBaseObject)examination).Oid;
            examination.ExaminationFile = os.CreateObject<TaldaNor.Module.BusinessObjects.ExaminationFile>();
            examination.ExaminationFile.OwnerId = ((DCBaseObject)examination).Oid;
            examination.ExaminationNotes = os.CreateObject<IExaminationNotes>();
        }
        
        /// <summary>
        /// Caches per-instance values read by Get_IsEmptyOrCorrupted and Get_PatientAge. The flag
        /// is reset first, so a reload with no examination file reports false instead of an earlier
        /// value.
        /// </summary>
        public void OnLoaded(IExamination examination, IObjectSpace objectSpace)
        {
            isEmptyOrCorrupted = false;
            TaldaNor.Module.BusinessObjects.ExaminationFile examinationFile = examination.ExaminationFile;
            if (examinationFile != null)
            {
                string filepath = examinationFile.RealFileName;
                isEmptyOrCorrupted = examinationFile.IsEmpty;
            }
            IPatient patient = examination.Patient;
            if (patient != null)
            {
                // The age is computed only here, so later changes to the patient are not reflected
                // until OnLoaded runs again.
                ageStr = PersonLogic.CalcAge(patient);
            }
        }

        /// <summary>
        /// False is also what Get_IsEmptyOrCorrupted returns for an examination that never went
        /// through OnLoaded.
        /// </summary>
        bool isEmptyOrCorrupted = false;
        // Implements logic for the Saving event.
        public void OnSaving(IExamination examination, IObjectSpace objectSpace) {
        }
        
        
        // Implements logic for the Saved event.
        public void OnSaved(IExamination examination, IObjectSpace objectSpace) {
        }
        
        // Implements logic for the Deleting event.
        public void OnDeleting(IExamination examination, IObjectSpace objectSpace) {
            // Setting IsBusy to false goes through Set_IsBusy, which removes the marker file and
            // the shared dictionary entry so neither outlives the deleted examination.
            if (examination.IsBusy) examination.IsBusy = false;
            objectSpace.Delete(examination.Files);
            objectSpace.Delete(examination.Sessions);
        }

        // Implements logic for the Deleted event.
        public void OnDeleted(IExamination examination, IObjectSpace objectSpace) {
        }

        public bool Get_IsEmptyOrCorrupted(IExamination examination)
        {
            return isEmptyOrCorrupted;
        }

        /// <summary>
        /// Stays empty until OnLoaded finds a patient; Get_PatientAge returns it as is.
        /// </summary>
        string ageStr = "";
        public string Get_PatientAge(IExamination examination)
        {
            return ageStr;
        }


       /// <summary>
       /// Evaluated once when the type is first used, so a later change to
       /// FileSystemStoreConfig.StoreLocation does not move the marker directory.
       /// </summary>
       public static readonly String OpenedExaminationsDirectory = Path.Combine(FileSystemStoreConfig.StoreLocation, "OpenedExaminations");

        /// <summary>
        /// Rebuilds busy state from the marker files on disk; a missing directory leaves the state
        /// unchanged. A file counts only if its whole name parses as a Guid, so names with an
        /// extension or other text are skipped.
        /// </summary>
        public static void UpdateState(IObjectSpace objectSpace)
        {
            DirectoryInfo d = new DirectoryInfo(OpenedExaminationsDirectory);
            if (d.Exists)
            {
                FileInfo[] files = d.GetFiles();
                Guid examinationId;
                IExamination examination;
                foreach (FileInfo f in files)
                {
                    examinationId = Guid.Empty;
                    if(Guid.TryParse(f.Name, out examinationId))
                    {
                        examination = objectSpace.GetObjectByKey<IExamination>(examinationId);
                        if (examination != null)
                        {
                            // A key already in stateDict means the examination is already tracked,
                            // so it is not added again. The other process's marker file is kept as is.
                            if (!stateDict.ContainsKey(examinationId))
                            {
                                stateDict.Add(examinationId, f.FullName);
                                if (examination.Patient != null) examination.Patient.UpdateState(examinationId, true);
                            }
                        }
                        else
                        {
                            // A parseable marker with no matching examination in this object space
                            // is stale and is deleted; a failure is only logged, so the scan goes
                            // on with the next file.
                            try
                            {
                                f.Delete();
                            }
                            catch (Exception e)
                            {
                                Tracing.Tracer.LogError(e);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Process-wide set of busy examination Oids. The value is null for ids opened by this
        /// process and the marker file path for ids found busy through another process's marker.
        /// </summary>
        static Dictionary<Guid, object> stateDict = new Dictionary<Guid, object>();

        /// <summary>
        /// Answers from the in-memory dictionary only; markers left by other processes count only
        /// after UpdateState has imported them.
        /// </summary>
        public static Boolean CheckIsBusyState(Guid id)
        {
            return stateDict.ContainsKey(id);
        }

        /// <summary>
        /// Looks up one examination per tracked id, in dictionary enumeration order, and returns an
        /// empty list when nothing is tracked; the marker directory is not read.
        /// </summary>
        public static IList<IExamination> GetBusyExaminations(IObjectSpace objectSpace)
        {
            IList<IExamination> res = new List<IExamination>();
            if (stateDict != null && stateDict.Count > 0)
            {
                foreach (Guid id in stateDict.Keys)
                {
                    res.Add(objectSpace.GetObjectByKey<IExamination>(id));
                }
            }

            return res;
        }
        
        public bool Get_IsBusy(IExamination examination)
        {
            // Busy means the Oid is a key in the shared dictionary, whether Set_IsBusy added it or
            // UpdateState imported it.
            Guid id = ((DCBaseObject)examination).Oid;
            return stateDict.ContainsKey(id);
        }

        /// <summary>
        /// Setting true when already tracked, or false when not tracked, changes nothing on disk or
        /// in the dictionary, but the patient is still notified at the end.
        /// </summary>
        public void Set_IsBusy(IExamination examination, Boolean isBusy)
        {
            Guid id = ((DCBaseObject)examination).Oid;
            string filename = Path.Combine(OpenedExaminationsDirectory,id.ToString());
            if (isBusy)
            {
                if (!stateDict.ContainsKey(id))
                {
                    if (!Directory.Exists(OpenedExaminationsDirectory))
                    {
                        Directory.CreateDirectory(OpenedExaminationsDirectory);
                    }

                    // The marker holds three lines: the examination file's real name, the soft
                    // type id (Guid.Empty when no soft type is set) and the current user name.
                    // ExaminationFile must be set at this point.
                    string fn = examination.ExaminationFile.RealFileName;
                    Guid softTypeId = Guid.Empty;
                    if (examination.ExaminationSoftType != null) softTypeId = examination.ExaminationSoftType.ExaminationSoftTypeId;
                    try
                    {
                        string[] str = { fn, softTypeId.ToString(), SecuritySystem.CurrentUserName };
                        File.WriteAllLines(filename, str);
                    }
                    catch (Exception e)
                    {
                        Tracing.Tracer.LogError(e);
                    }

                    // The id is tracked even when writing the marker failed, so this process
                    // treats the examination as busy while other processes cannot see it.
                    stateDict.Add(id, null);
                }
            }
            else 
            {
                if (stateDict.ContainsKey(id))
                {
                    // The path is rebuilt from the Oid, so clearing also removes a marker that
                    // UpdateState imported, which has the same path.
                    if (File.Exists(filename))
                    {
                        try
                        {
                            File.Delete(filename);
                        }
                        catch (Exception e)
                        {
                            Tracing.Tracer.LogError(e);
                        }
                    }
                    stateDict.Remove(id);
                }                
            }
            
            if (examination.Patient != null)
            {
                // Runs after the dictionary update because IsBusy is read back through Get_IsBusy,
                // so the patient receives the new state.
                examination.Patient.UpdateState(id, examination.IsBusy);
            }
        }

        public IList<FileSystemStoreObject> Get_Files(IExamination examination, IObjectSpace objectSpace)
        {        
            // Files are linked by OwnerId, not by a reference; AfterConstruction sets OwnerId on
            // the conclusion and examination files so they appear here.
            return objectSpace.GetObjects<FileSystemStoreObject>(CriteriaOperator.Parse("OwnerId = ?", objectSpace.GetKeyValue(examination)));
        }

        public IList<ExaminationSession> Get_Sessions(IExamination examination, IObjectSpace objectSpace)
        {
            // Returns null, not an empty list, when there is no examination or no examination
            // file.
            IList<ExaminationSession> res = null;
            if (examination != null && examination.ExaminationFile != null)
            {
                res = examination.ExaminationFile.Sessions;
            }
            return res;
        }


        public IList<ExaminationParameter> __Get_ExaminationParameters(IExamination examination, IObjectSpace objectSpace)
        {
            Guid examinationId = ((DCBaseObject)examination).Oid;
            // Matches parameters by the Examination_Oid column against the examination's Oid.
            return objectSpace.GetObjects<ExaminationParameter>(CriteriaOperator.Parse("Examination_Oid = ?", examinationId));
        }


        public IList<FileSystemStoreObject> Get_Attachments(IExamination examination, IObjectSpace objectSpace)
        {
            IList<FileSystemStoreObject> res = null;
          
            CriteriaOperator criteria = CriteriaOperator.Parse("OwnerId = ?", objectSpace.GetKeyValue(examination));
            // Users with PermitToConclusion see every owned file; others get the same set without
            // the conclusion file, excluded by its key.
            if ((SecuritySystem.CurrentUser as Employee).PermitToConclusion)
            {
                res = objectSpace.GetObjects<FileSystemStoreObject>(criteria);
            }
            else
            {
                CriteriaOperator criteria1 = CriteriaOperator.Parse("Oid != ?", objectSpace.GetKeyValue(examination.ConclusionFile));
                res = objectSpace.GetObjects<FileSystemStoreObject>(CriteriaOperator.And(criteria, criteria1));

            }
            return res;          
        }

        /// <summary>
        /// Up to three letters of the last name, transliterated and upper-cased, then ObjectCode,
        /// cut to 64 characters, then an underscore and the start date as ddMMyy. For the last name
        /// "De la Cruz" the letters give "DelaCruz" and then "Del" before transliteration. The
        /// 64-character cap comes before the suffix, so a result can reach 71 characters.
        /// </summary>
        public string Get_Moniker(IExamination examination)
        {
            string res = string.Empty;
            string fam = string.Empty;

            IPatient patient = examination.Patient;
            if (patient != null)
            {
                fam = patient.LastName;

                if (!string.IsNullOrEmpty(fam))
                {
                    // Spaces, hyphens and other non-letters are dropped before the first three
                    // characters are taken.
                    fam = new string(fam.Where(c => Char.IsLetter(c)).ToArray());
                    if(fam.Length >3) fam = fam.Substring(0,3);
                    fam = CommonProc.Translit(fam).ToUpper();
                }
            }

            res = fam + examination.ObjectCode;
            if (res.Length > 64) res = res.Substring(0,64);

            string datestr = String.Format("{0:ddMMyy}", examination.TimeStart);
            return res + "_" + datestr; 
        }

        /// <summary>
        /// Alternative form: last name, an underscore, the upper-cased first letters of the first
        /// and middle names, then the date as dd_MM_yyyy and an empty elapsed part, so the result
        /// ends in an underscore. Last name "Xy", first "ab" and middle "cd" give "Xy_AC", then
        /// "_", the date and a trailing "_"; with no patient the name part is empty.
        /// </summary>
        public string ___Get_Moniker(IExamination examination)
        {
            IPatient patient = examination.Patient;
            string namestr = string.Empty;
            if (patient != null)
            {
                string fam = patient.LastName;

                String fnfriendly = string.Empty;
                string fn = patient.FirstName;
                if (!string.IsNullOrEmpty(fn))
                {
                    Char ch = fn.First();
                    fnfriendly = ch.ToString().ToUpper();
                }

                String mnfriendly = string.Empty;
                string mn = patient.MiddleName;
                if (!string.IsNullOrEmpty(mn))
                {
                    mnfriendly = mn.First().ToString().ToUpper();
                }

                namestr = string.Format("{0}_{1}{2}", fam, fnfriendly, mnfriendly);
            }
            if (namestr.Length > 64) namestr = namestr.Substring(0, 64);

            string datestr = String.Format("{0:dd_MM_yyyy}", examination.TimeStart);
            string elapsedstr = string.Empty;
            return string.Format("{0}_{1}_{2}", namestr, datestr, elapsedstr);
        }

        /// <summary>
        /// The registration date as yyMMdd, then ObjectCode and the fixed tag EEG; ObjectCode "123"
        /// gives the six date digits followed by "_123_EEG".
        /// </summary>
        public string Get_FileMoniker(IExamination examination)
        {
            
            string strCode = examination.ObjectCode;
            string rd = examination.RegDate.ToString("yyMMdd");
            return String.Format("{0}_{1}_{2}", rd, strCode, "EEG");
        }

        /// <summary>
        /// Adding the Oid after ObjectCode keeps the path distinct even when two examinations share
        /// a code.
        /// </summary>
        public string Get_CodePath(IExamination examination)
        {

            string strCode = examination.ObjectCode;
            return strCode+"_"+((DCBaseObject)examination).Oid.ToString();
        }

        /// <summary>
        /// Returns an empty string, not null, when there is no examination file or its FilePath is
        /// empty; otherwise the "attachments" subfolder of that path.
        /// </summary>
        public string Get_AttacmentsPath(IExamination examination)
        {
            string fp =  "";
            if(examination.ExaminationFile != null)
            {
                string totalpath = examination.ExaminationFile.FilePath;
                if (!String.IsNullOrEmpty(totalpath))
                {
                    fp = Path.Combine(totalpath, "attachments");
                }
            }

            return fp;
        }

        /// <summary>
        /// Lets data binding see the columns of a given item type for any IList. ITypedList reports
        /// itemType's properties, so bound controls get columns even when the list is empty or
        /// holds untyped objects, and each IList, ICollection and IEnumerable member forwards to
        /// the wrapped list.
        /// </summary>
        public class TypedListWrapper : IList, ITypedList
        {
            Type itemType;
            IList list;

            public TypedListWrapper(Type itemType, IList list)
            {
                this.itemType = itemType;
                this.list = list;
            }

            #region ITypedList Members

            public PropertyDescriptorCollection GetItemProperties(PropertyDescriptor[] listAccessors)
            {
                return TypeDescriptor.GetProperties(itemType);
            }

            public string GetListName(PropertyDescriptor[] listAccessors)
            {
                return string.Empty;
            }

            #endregion

            #region IList Members

            public int Add(object value)
            {
                return list.Add(value);
            }

            public void Clear()
            {
                list.Clear();
            }

            public bool Contains(object value)
            {
                return list.Contains(value);
            }

            public int IndexOf(object value)
            {
                return list.IndexOf(value);
            }

            public void Insert(int index, object value)
            {
                list.Insert(index, value);
            }

            public bool IsFixedSize
            {
                get { return list.IsFixedSize; }
            }

            public bool IsReadOnly
            {
                get { return list.IsReadOnly; }
            }

            public void Remove(object value)
            {
                list.Remove(value);
            }

            public void RemoveAt(int index)
            {
                list.RemoveAt(index);
            }

            public object this[int index]
            {
                get
                {
                    return list[index];
                }
                set
                {
                    list[index] = value;
                }
            }

            #endregion

            #region ICollection Members

            public void CopyTo(Array array, int index)
            {
                list.CopyTo(array, index);
            }

            public int Count
            {
                get { return list.Count; }
            }

            public bool IsSynchronized
            {
                get { return list.IsSynchronized; }
            }

            public object SyncRoot
            {
                get { return list.SyncRoot; }
            }

            #endregion

            #region IEnumerable Members

            public IEnumerator GetEnumerator()
            {
                return list.GetEnumerator();
            }

            #endregion
        }
    }
}
