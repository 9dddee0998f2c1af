/*
 * Outcomes that one step of restoring documents from backups can report. Each member has an
 * explicit number, so reordering the members keeps their values, and a new member needs an unused
 * number.
 */
namespace Ralvidor.Essentials
{
    /// <summary>
    /// Result of a step of restoring documents from their backups.
    /// </summary>
    public enum BackupProcessResult
    {
        /// <summary>
        /// None is 0, the value an unassigned field of this type holds.
        /// </summary>
        None = 0,
        BackupFolderInvalid = 1,
        BackupInvalid = 2,
        DocumentAlreadyOpened = 3,
        EnumerationFailed = 4,
        EnumerationSucceeded = 5,
        GARLARAInvalid = 6,
        LicenseExpired = 7,
        NoBackupFolders = 8,
        NotSupportedInViewModule = 9,
        NothingRecovered = 10,
        OpenFailed = 11,
        OriginalFileValid = 12,
        Postponed = 13,
        RemovalCompleted = 14,
        StateFileAbsent = 15,
        TransferCancelled = 16,
        TransferCompleted = 17,
        TransferFailed = 18,
        UnclosedApplication = 19,
        UserBackupDeleted = 20,
        UserPostponed = 21,
    }
}
