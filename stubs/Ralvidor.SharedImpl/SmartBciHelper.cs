// Stand-in for the smart-cap search (a portable recorder, a device): no recorder's drive is ever found here; of the files only a .garlara is read.
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using Ralvidor.CommonData;
using Ralvidor.ObsaNor;
using Ralvidor.SharedTypes;

namespace Ralvidor.SharedImpl
{
    public class SmartBciHelper : ISmartBciSearcher
    {
        public IEnumerable<DriveInfo> GetDriveInfos(SmartBciDeviceDescription description, CancellationToken cancellationToken)
        {
            return new DriveInfo[0];
        }

        /// <summary>The patient and the examination's time from a .garlara file's header; the recorder's own formats are not known here.</summary>
        public SmartBciFileInfo GetFileInfo(string fileName)
        {
            GARLARARoot root = GarlaraFile.ReadRoot(fileName);
            if (root == null)
                throw new NotSupportedException("No recorder's file is read here: " + fileName);
            PatientInformation patient = root.PatientInfo;
            FileInfo file = new FileInfo(fileName);
            DateTime start = patient.GetExamDateTime();
            return new SmartBciFileInfo
            {
                fileInfo = file,
                fileDateTime = start != DateTime.MinValue ? start : file.LastWriteTime,
                PatName = patient.GetValue(PatInfoID.Name),
                PatDOB = patient.GetBirthDate_DateTimeString(),
                PatGender = patient.GetValue(PatInfoID.Sex),
                PatAddress = patient.GetValue(PatInfoID.Address),
            };
        }
    }
}
