// Stand-in for the Dicom library: a DICOM Part 10 file (preamble, "DICM", file meta group, dataset).
using System;
using System.IO;
using System.Text;

namespace Dicom
{
    public class DicomFile
    {
        /// <summary>This stand-in's own implementation class UID (a UUID-derived 2.25 UID).</summary>
        private const string ImplementationClassUID = "2.25.160123580512930184357124879034186412517";

        public DicomFile(DicomDataset dataset)
        {
            Dataset = dataset;
            FileMetaInfo = new DicomDataset();
        }

        public DicomDataset Dataset { get; }

        public DicomDataset FileMetaInfo { get; }

        /// <summary>Fills the file meta group from the dataset: its SOP class and instance, and the transfer syntax written.</summary>
        protected virtual void OnSave()
        {
            FileMetaInfo.Set(DicomTag.FileMetaInformationVersion, new byte[] { 0, 1 });
            FileMetaInfo.Add(DicomTag.MediaStorageSOPClassUID, Dataset.GetString(DicomTag.SOPClassUID));
            FileMetaInfo.Add(DicomTag.MediaStorageSOPInstanceUID, Dataset.GetString(DicomTag.SOPInstanceUID));
            FileMetaInfo.Add(DicomTag.TransferSyntaxUID, DicomUID.ExplicitVRLittleEndian);
            FileMetaInfo.Add(DicomTag.ImplementationClassUID, ImplementationClassUID);
        }

        public void Save(string fileName)
        {
            OnSave();
            using (BinaryWriter writer = new BinaryWriter(File.Create(fileName)))
            {
                writer.Write(new byte[128]);
                writer.Write(Encoding.ASCII.GetBytes("DICM"));
                FileMetaInfo.Set(DicomTag.FileMetaInformationGroupLength, BitConverter.GetBytes(0u));
                FileMetaInfo.Set(DicomTag.FileMetaInformationGroupLength, BitConverter.GetBytes((uint)(FileMetaInfo.WrittenLength - 12)));
                FileMetaInfo.Write(writer);
                Dataset.Write(writer);
            }
        }
    }
}
