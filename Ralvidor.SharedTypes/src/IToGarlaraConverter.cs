using System;
using System.Threading;
using System.Threading.Tasks;

namespace Ralvidor.SharedTypes
{
    /// <summary>
    /// Converts recordings to .garlara; the results are the memory used, in bytes.
    /// </summary>
    public interface IToGarlaraConverter
    {
        FileType GetFileType(string fileName);

        uint Convert(string source, string target);

        Task<uint> ConvertAsync(string source, string target, CancellationToken cancellationToken, Action<int> progress);
    }
}
