/*
 * Reports the free space available to the current user on the drive holding a file or folder path;
 * a path or drive that cannot be resolved or read gives a description marked invalid instead of
 * throwing.
 */
using System;
using System.IO;

namespace Ralvidor.CommonData
{
    public static partial class CommonProc
    {
        /// <summary>Free space on the drive of the given file or folder.</summary>
        public static DiskSpaceDescription GetFreeDiskSpace(string FileName)
        {
            DiskSpaceDescription desc = new DiskSpaceDescription();
            try
            {
                DriveInfo drive = new DriveInfo(Path.GetPathRoot(Path.GetFullPath(FileName)));
                desc.FreeBytes = drive.AvailableFreeSpace;
                desc.Valid = true;
            }
            catch (Exception)
            {
                desc.Valid = false;
            }
            return desc;
        }
    }
}
