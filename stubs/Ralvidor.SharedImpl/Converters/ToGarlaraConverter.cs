// Stand-in for the converter of a portable recorder's files (a device's formats, not known here): it converts none.
using System;
using System.Threading;
using System.Threading.Tasks;
using Ralvidor.SharedTypes;

namespace Ralvidor.SharedImpl.Converters
{
    public class ToGarlaraConverter : IToGarlaraConverter
    {
        public FileType GetFileType(string fileName)
        {
            throw new NotSupportedException("No recorder's file is read here: " + fileName);
        }

        public uint Convert(string source, string target)
        {
            throw new NotSupportedException("No recorder's file is converted here: " + source);
        }

        public Task<uint> ConvertAsync(string source, string target, CancellationToken cancellationToken, Action<int> progress)
        {
            return Task.Run(() => Convert(source, target));
        }
    }
}
