using System.Collections.Generic;
using System.IO;
using System.Threading;

namespace Ralvidor.SharedTypes
{
    /// <summary>
    /// Finds the drives of a recorder model and reads the headers of its recordings.
    /// </summary>
    public interface ISmartBciSearcher
    {
        IEnumerable<DriveInfo> GetDriveInfos(SmartBciDeviceDescription description, CancellationToken cancellationToken);

        SmartBciFileInfo GetFileInfo(string fileName);
    }
}
