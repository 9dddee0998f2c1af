// Stand-in for the Dicom library: a data element's tag (group, element) and its value representation.
namespace Dicom
{
    /// <summary>A data element's tag: group and element numbers, and the VR it is written with.</summary>
    public sealed class DicomTag
    {
        /// <summary>
        /// The third argument here is the VR the element is written with and is stored on the tag.
        /// In the Dicom library a string third argument names a private creator, and the VR comes
        /// from the tag's dictionary entry.
        /// </summary>
        public DicomTag(ushort group, ushort element, string vr)
        {
            Group = group;
            Element = element;
            VR = vr;
        }

        public ushort Group { get; }
        public ushort Element { get; }
        public string VR { get; }

        /// <summary>The order of elements in a dataset: by group, then by element.</summary>
        internal uint Key
        {
            get { return ((uint)Group << 16) | Element; }
        }

        public override string ToString()
        {
            return string.Format("({0:X4},{1:X4})", Group, Element);
        }

        public static readonly DicomTag FileMetaInformationGroupLength = new DicomTag(0x0002, 0x0000, "UL");
        public static readonly DicomTag FileMetaInformationVersion = new DicomTag(0x0002, 0x0001, "OB");
        public static readonly DicomTag MediaStorageSOPClassUID = new DicomTag(0x0002, 0x0002, "UI");
        public static readonly DicomTag MediaStorageSOPInstanceUID = new DicomTag(0x0002, 0x0003, "UI");
        public static readonly DicomTag TransferSyntaxUID = new DicomTag(0x0002, 0x0010, "UI");
        public static readonly DicomTag ImplementationClassUID = new DicomTag(0x0002, 0x0012, "UI");
        public static readonly DicomTag ImplementationVersionName = new DicomTag(0x0002, 0x0013, "SH");
        public static readonly DicomTag SOPClassUID = new DicomTag(0x0008, 0x0016, "UI");
        public static readonly DicomTag SOPInstanceUID = new DicomTag(0x0008, 0x0018, "UI");
        public static readonly DicomTag StudyDate = new DicomTag(0x0008, 0x0020, "DA");
        public static readonly DicomTag StudyTime = new DicomTag(0x0008, 0x0030, "TM");
        public static readonly DicomTag PatientName = new DicomTag(0x0010, 0x0010, "PN");
        public static readonly DicomTag PatientID = new DicomTag(0x0010, 0x0020, "LO");
        public static readonly DicomTag PatientBirthDate = new DicomTag(0x0010, 0x0030, "DA");
        public static readonly DicomTag PatientSex = new DicomTag(0x0010, 0x0040, "CS");
        public static readonly DicomTag SamplesPerPixel = new DicomTag(0x0028, 0x0002, "US");
        public static readonly DicomTag PhotometricInterpretation = new DicomTag(0x0028, 0x0004, "CS");
        public static readonly DicomTag PlanarConfiguration = new DicomTag(0x0028, 0x0006, "US");
        public static readonly DicomTag Rows = new DicomTag(0x0028, 0x0010, "US");
        public static readonly DicomTag Columns = new DicomTag(0x0028, 0x0011, "US");
        public static readonly DicomTag BitsAllocated = new DicomTag(0x0028, 0x0100, "US");
        public static readonly DicomTag BitsStored = new DicomTag(0x0028, 0x0101, "US");
        public static readonly DicomTag HighBit = new DicomTag(0x0028, 0x0102, "US");
        public static readonly DicomTag PixelRepresentation = new DicomTag(0x0028, 0x0103, "US");
        public static readonly DicomTag TextValue = new DicomTag(0x0040, 0xA160, "UT");
        public static readonly DicomTag DeviceDescription = new DicomTag(0x0050, 0x0020, "LO");
        public static readonly DicomTag PixelData = new DicomTag(0x7FE0, 0x0010, "OB");
    }
}
