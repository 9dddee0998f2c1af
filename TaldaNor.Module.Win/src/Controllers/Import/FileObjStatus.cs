/*
 * Names the states an imported file can take, including queued, in progress, succeeded, cancelled,
 * and several specific failures.
 */
namespace TaldaNor.Module.Win.Controllers.Import
{
    public enum FileObjStatus
    {
        None,
        Register,
        InQueue,
        InProgress,
        Success,
        Cancelled,
        Faulted,
        NotValidPatData,
        HeaderCorrupted,
        NotSupportedFormat,
        ConversionFailed
    }
}
