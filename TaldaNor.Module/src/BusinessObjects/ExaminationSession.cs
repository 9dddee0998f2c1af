/*
 * Represents one session of an examination with a start time, a name, a description, a zero-based
 * index and an id. It links to the ExaminationFile that owns it and, optionally, to a
 * ConclusionFile. New sessions start at the current local time. Deleting a session first clears
 * both file references, and SessionNumber turns the zero-based index into a one-based label.
 */
using System;
using DevExpress.Xpo;
using DevExpress.ExpressApp;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.BaseImpl;
using DevExpress.Persistent.Validation;
using DevExpress.ExpressApp.DC;
using TaldaNor.Module.DC;

namespace TaldaNor.Module.BusinessObjects
{
    public class ExaminationSession : BaseObject
    {
        private System.DateTime startDate;
        private string hName;
        private string hDescription;
        private ExaminationFile examinationFile;
        private ConclusionFile conclusionFile;
        /// <summary>
        /// -1 means no index has been assigned, and SessionNumber is then empty.
        /// </summary>
        private int sessionIndex = -1;
        private string id = "";
        public ExaminationSession(Session session) : base(session) { }

        public override void AfterConstruction()
        {
            // The start time is set before the base AfterConstruction runs and uses local time,
            // not UTC.
            StartDate = System.DateTime.Now;
            base.AfterConstruction();
        }
        protected override void OnDeleting()
        {
            // Both file links are cleared before base deletion, so the session no longer points at
            // either file when the base logic runs.
            ConclusionFile = null;
            ExaminationFile = null;
            base.OnDeleting();
        }
        /// <summary>
        /// Index 2 gives "3", while the default -1 gives an empty string, so callers can show the
        /// label without checking the index.
        /// </summary>
        public string SessionNumber
        {
            get
            {
                string result = "";
                if (sessionIndex > -1)
                {
                    result = (sessionIndex + 1).ToString();
                }
                return result;
            }
        }
        public int SessionIndex
        {
            get { return sessionIndex; }
            set { SetPropertyValue("SessionIndex", ref sessionIndex, value); }
        }

        public string Id
        {
            get { return id; }
            set { SetPropertyValue<string>("Id", ref id, value); }
        }
        public System.DateTime StartDate
        {
            get { return startDate; }
            set { SetPropertyValue("StartDate", ref startDate, value); }
        }
        public string Name
        {
            get { return hName; }
            set { SetPropertyValue<string>("Name", ref hName, value); }
        }

        /// <summary>
        /// Size -1 maps the description to an unlimited-length column.
        /// </summary>
        [Size(-1)]
        public string Description
        {
            get { return hDescription; }
            set { SetPropertyValue<string>("Description", ref hDescription, value); }
        }


        /// <summary>
        /// Other end of ExaminationFile.Sessions; marked Aggregated, so XPO treats the file as part
        /// of this session.
        /// </summary>
        [Association, DevExpress.Xpo.Aggregated]
        public ExaminationFile ExaminationFile
        {
            get { return examinationFile; }
            set { SetPropertyValue<ExaminationFile>("ExaminationFile", ref examinationFile, value);  }
        }


        /// <summary>
        /// Plain reference with no association; ConclusionFile.OnDeleting clears it when the
        /// conclusion file is removed.
        /// </summary>
        public ConclusionFile ConclusionFile
        {
            get { return conclusionFile; }
            set { SetPropertyValue<ConclusionFile>("ConclusionFile", ref conclusionFile, value); }
        }        
    }    

}
