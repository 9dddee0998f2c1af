// Stand-in for the Dicom library: how pixel samples are to be read, by its DICOM name.
namespace Dicom.Imaging
{
    public sealed class PhotometricInterpretation
    {
        private PhotometricInterpretation(string value)
        {
            Value = value;
        }

        public string Value { get; }

        public static readonly PhotometricInterpretation Rgb = new PhotometricInterpretation("RGB");
    }
}
