using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;

namespace Nostrum.XDynamicModule
{
    /// <summary>
    /// A plug-in that finds portable recorders, reads their files and converts them to .garlara.
    /// </summary>
    public interface ISmartBciModule
    {
        bool IsActive { get; }

        bool Setup(object[] args);

        IEnumerable<SmartBciStorageInfo> Scan(CancellationToken cancellationToken, params object[] args);

        IEnumerable<DriveInfo> GetDriveInfos(string modelName, CancellationToken cancellationToken);

        PatData GetFileInfo(string fileName);

        EEGFileType GetFileType(string fileName);

        Task<uint> ConvertToGarlara(string source, string target, CancellationToken cancellationToken, Action<int> progress);
    }
}
