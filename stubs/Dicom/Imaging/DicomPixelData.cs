// Stand-in for the Dicom library: the pixel data element of a dataset, filled frame by frame.
using System;
using Dicom.IO.Buffer;

namespace Dicom.Imaging
{
    public class DicomPixelData
    {
        private readonly DicomDataset dataset;
        private byte[] frames = new byte[0];

        private DicomPixelData(DicomDataset dataset)
        {
            this.dataset = dataset;
        }

        /// <summary>The pixel data of dataset, whose image elements (BitsStored, ...) are already set, started empty.</summary>
        public static DicomPixelData Create(DicomDataset dataset, bool newPixelData)
        {
            DicomPixelData pixelData = new DicomPixelData(dataset);
            dataset.Set(DicomTag.HighBit, BitConverter.GetBytes((ushort)(dataset.GetUShort(DicomTag.BitsStored) - 1)));
            dataset.Set(DicomTag.PixelData, pixelData.frames);
            return pixelData;
        }

        /// <summary>Appends a frame's bytes to the pixel data element.</summary>
        public void AddFrame(IByteBuffer data)
        {
            byte[] joined = new byte[frames.Length + data.Data.Length];
            Buffer.BlockCopy(frames, 0, joined, 0, frames.Length);
            Buffer.BlockCopy(data.Data, 0, joined, frames.Length, data.Data.Length);
            frames = joined;
            dataset.Set(DicomTag.PixelData, DicomDataset.Pad(frames, 0));
        }
    }
}
