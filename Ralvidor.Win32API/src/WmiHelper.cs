using System;
using System.Collections.Generic;
using System.IO;
using System.Management;
using System.Threading;
using System.Threading.Tasks;

namespace Ralvidor.Win32API
{
    /// <summary>
    /// Queries of the Windows Management Instrumentation (WMI).
    /// </summary>
    public static class WmiHelper
    {
        /// <summary>
        /// The drives on the disk drives whose model is Model (disk drive → partitions → logical
        /// disks). Null when WMI gives no answer within TimeoutSeconds, fails, or the wait is cancelled.
        /// </summary>
        public static List<DriveInfo> GetDriveInfosByDiskDriveModel(string Model, CancellationToken Token, double TimeoutSeconds)
        {
            Task<List<DriveInfo>> query = Task.Run(() => QueryDrives(Model), Token);
            try
            {
                return query.Wait((int)(TimeoutSeconds * 1000), Token) ? query.Result : null;
            }
            catch (AggregateException)
            {
                return null;
            }
            catch (OperationCanceledException)
            {
                return null;
            }
        }

        private static List<DriveInfo> QueryDrives(string Model)
        {
            List<DriveInfo> result = new List<DriveInfo>();
            using (ManagementObjectSearcher disks = new ManagementObjectSearcher("SELECT DeviceID, Model FROM Win32_DiskDrive"))
            {
                foreach (ManagementObject disk in disks.Get())
                {
                    if (!string.Equals(disk["Model"] as string, Model, StringComparison.OrdinalIgnoreCase))
                        continue;
                    foreach (ManagementObject partition in disk.GetRelated("Win32_DiskPartition"))
                        foreach (ManagementObject logical in partition.GetRelated("Win32_LogicalDisk"))
                            result.Add(new DriveInfo((string)logical["DeviceID"]));
                }
            }
            return result;
        }
    }
}
