using System;
using System.IO;

namespace Ralvidor.SharedTypes
{
    /// <summary>
    /// Header of a recording found on a portable recorder.
    /// </summary>
    public class SmartBciFileInfo
    {
        /// <summary>0 when the header was read without error.</summary>
        public int ErrorCode;

        public FileInfo fileInfo;

        public DateTime fileDateTime;

        public string ID;

        public string PatName;

        /// <summary>Date of birth as written in the header, e.g. "5.03.1990".</summary>
        public string PatDOB;

        public string PatGender;

        public string PatAddress;
    }
}
