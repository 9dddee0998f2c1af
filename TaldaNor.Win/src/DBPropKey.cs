/*
 * Keys naming database properties: file and connection details, version, organization, record
 * counts, timestamps, sizes, and an error entry.
 */
namespace TaldaNor.Win
{
    internal enum DBPropKey
    {
        DatabaseFile,
        ConnectionType,
        ConnectionSting,
        Version,
        Organization,
        ExaminationsCount,
        PatientsCount,
        FilesCount,
        CreationTime,
        LastAccessTime,
        DatabaseLength,
        FilesLength,
        TotalLength,
        Error
    }
}
