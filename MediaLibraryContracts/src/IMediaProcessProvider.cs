/*
 * Wraps an external process: it builds the ProcessStartInfo, turns output text into ints, and maps
 * exit code plus output to a typed result.
 */
using System.Diagnostics;

namespace MediaLibraryContracts
{
  public interface IMediaProcessProvider<out TMediaResult> where TMediaResult : MediaProcessResult
  {
    ProcessStartInfo GetProcessInfo(string[] Args);
    int ProcessOutputData(string Data);
    TMediaResult ProcessResult { get; }
    TMediaResult GetProcessResult(int ExitCode, string Output);
  }
}
