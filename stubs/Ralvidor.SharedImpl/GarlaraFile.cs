// Part of the smart-cap components' stand-in: tells the program's own .garlara file by the header that the document writes into its package.
using System;
using System.IO;
using System.IO.Packaging;
using Ralvidor.ObsaNor;

namespace Ralvidor.SharedImpl
{
    static class GarlaraFile
    {
        /// <summary>The file's main header, signature and version checked; null for any other file.</summary>
        public static GARLARARoot ReadRoot(string fileName)
        {
            try
            {
                using (Package package = Package.Open(fileName, FileMode.Open, FileAccess.Read, FileShare.Read))
                    return (GARLARARoot)GARLARADocument.ReadHeaderObject(typeof(GARLARARoot), GARLARADocument.RootFileName, package, true, false);
            }
            catch (Exception)
            {
                // Not a package at all.
                return null;
            }
        }
    }
}
