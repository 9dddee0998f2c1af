// Stand-in for the Dicom library: a unique identifier (dotted digits) with its name and kind.
using System.Linq;

namespace Dicom
{
    public sealed class DicomUID
    {
        public DicomUID(string uid, string name, DicomUidType type)
        {
            UID = uid;
            Name = name;
            Type = type;
        }

        public string UID { get; }
        public string Name { get; }
        public DicomUidType Type { get; }

        // A new instance UID under the 2.25 root: a random UUID written as one decimal integer.
        public static DicomUID Generate()
        {
            var digits = new System.Numerics.BigInteger(System.Guid.NewGuid().ToByteArray().Concat(new byte[] { 0 }).ToArray());
            return new DicomUID("2.25." + digits, "SOP Instance UID", DicomUidType.SOPInstance);
        }

        public override string ToString()
        {
            return UID;
        }

        public static readonly DicomUID SecondaryCaptureImageStorage = new DicomUID("1.2.840.10008.5.1.4.1.1.7", "Secondary Capture Image Storage", DicomUidType.SOPClass);
        public static readonly DicomUID ExplicitVRLittleEndian = new DicomUID("1.2.840.10008.1.2.1", "Explicit VR Little Endian", DicomUidType.TransferSyntax);
    }
}
