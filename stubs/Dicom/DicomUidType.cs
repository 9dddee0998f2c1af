// Stand-in for the Dicom library: what a UID names.
namespace Dicom
{
    public enum DicomUidType
    {
        Unknown,
        TransferSyntax,
        SOPClass,
        SOPInstance
    }
}
