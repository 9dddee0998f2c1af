using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace Ralvidor.CommonData
{
    /// <summary>
    /// Export settings of compressed MKV video.
    /// </summary>
    [Serializable]
    public class ExportTypeParametersVideo : ExportTypeParametersBase
    {
        /// <summary>Text drawn above and below the EEG in each frame; empty draws none.</summary>
        [XmlAttribute]
        public string HeaderText = "";

        [XmlAttribute]
        public string FooterText = "";

        /// <summary>Each frame shows its time.</summary>
        [XmlAttribute]
        public bool DrawTimeInfo;

        /// <summary>The size of the patient video over the EEG, a part of the frame's width and height.</summary>
        [XmlAttribute]
        public double OverlayScaleCoef = 0.25;

        [XmlAttribute]
        public bool ShowVideo1 = true;

        [XmlAttribute]
        public bool ShowVideo2 = true;

        [XmlAttribute]
        public bool ShowLogo = true;

        /// <summary>The Id of the muxing profile chosen.</summary>
        [XmlAttribute]
        public string ProfileId = "default_high";

        public List<MuxingProfile> MuxingProfiles = new List<MuxingProfile>();

        public ExportTypeParametersVideo()
            : base(ForeignDataFileType.VideoCompressedMkv, null)
        {
        }

        public ExportTypeParametersVideo(string Extention)
            : base(ForeignDataFileType.VideoCompressedMkv, Extention)
        {
        }

        /// <summary>The profile chosen, else the first there is.</summary>
        public MuxingProfile GetCurrentOrFirstProfile()
        {
            return MuxingProfiles.FirstOrDefault(p => p.Id == ProfileId) ?? MuxingProfiles.FirstOrDefault();
        }

        /// <summary>The two profiles the dialog offers: high (1920x1080) and low (1280x720) quality, 25 frames a second.</summary>
        public override void SetDefaults()
        {
            MuxingProfiles = new List<MuxingProfile>
            {
                new MuxingProfile("default_high", new VideoEncoderDescription(1920, 1080, 25)),
                new MuxingProfile("default_low", new VideoEncoderDescription(1280, 720, 25))
            };
        }
    }
}
