// Stand-in for the converter of a portable recorder's files (a device's formats, not known here): it tells a .garlara file, which needs no converting, takes every other file for unknown and converts none of them.
using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Ralvidor.SharedTypes;

namespace Ralvidor.SharedImpl.Converters
{
    public class ToGarlaraConverter : IToGarlaraConverter
    {
        public FileType GetFileType(string fileName)
        {
            return GarlaraFile.ReadRoot(fileName) != null ? FileType.garlara : FileType.unknown;
        }

        /// <summary>A .garlara file is copied as it is; 0 is what the callers take for done.</summary>
        public uint Convert(string source, string target)
        {
            // Only a .garlara file passes; the recorder's own formats are refused.
            if (GetFileType(source) != FileType.garlara)
                throw new NotSupportedException("No recorder's file is converted here: " + source);
            Directory.CreateDirectory(Path.GetDirectoryName(target));
            File.Copy(source, target, true);
            return 0;
        }

        /// <summary>The callers start the task themselves.</summary>
        public Task<uint> ConvertAsync(string source, string target, CancellationToken cancellationToken, Action<int> progress)
        {
            return new Task<uint>(() => Convert(source, target), cancellationToken);
        }
    }
}
