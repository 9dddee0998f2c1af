/*
 * Describes a video stream's frame size and frame rate, serialized as XML attributes. ToString
 * writes 1280, 720 and 25 as "1280x720, 25 fps".
 */
using System.Xml.Serialization;

namespace Ralvidor.CommonData
{
    /// <summary>
    /// The video stream of a muxing profile: frame size and frame rate.
    /// </summary>
    public class VideoEncoderDescription
    {
        /// <summary>
        /// XmlSerializer needs this public parameterless constructor to rebuild the object from
        /// XML.
        /// </summary>
        public VideoEncoderDescription()
        {
        }

        public VideoEncoderDescription(int ResolutionWidth, int ResolutionHeight, int FrameRate)
        {
            this.ResolutionWidth = ResolutionWidth;
            this.ResolutionHeight = ResolutionHeight;
            this.FrameRate = FrameRate;
        }

        [XmlAttribute]
        public int ResolutionWidth;

        [XmlAttribute]
        public int ResolutionHeight;

        [XmlAttribute]
        public int FrameRate;

        public override string ToString()
        {
            return string.Format("{0}x{1}, {2} fps", ResolutionWidth, ResolutionHeight, FrameRate);
        }
    }
}
