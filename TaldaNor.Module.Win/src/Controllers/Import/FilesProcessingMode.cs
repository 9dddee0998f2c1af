/*
 * Chooses whether files are processed automatically, manually, or in the default way.
 */
namespace TaldaNor.Module.Win.Controllers.Import
{
    public enum FilesProcessingMode
    {
        Auto,
        Manual,
        Default
    }
}
