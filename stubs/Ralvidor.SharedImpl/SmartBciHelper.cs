// Stand-in for the smart-cap search (a portable recorder, a device): no recorder's drive is ever found here.
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using Ralvidor.SharedTypes;

namespace Ralvidor.SharedImpl
{
    public class SmartBciHelper : ISmartBciSearcher
    {
        public IEnumerable<DriveInfo> GetDriveInfos(SmartBciDeviceDescription description, CancellationToken cancellationToken)
        {
            return new DriveInfo[0];
        }

        /// <summary>The recorder's file format is not known here.</summary>
        public SmartBciFileInfo GetFileInfo(string fileName)
        {
            throw new NotSupportedException("No recorder's file is read here: " + fileName);
        }
    }
}
