using System;
using System.Xml.Serialization;

namespace Ralvidor.CommonData
{
    /// <summary>
    /// Settings of the screen fader presenter: the screen and sound device it dims, and how far.
    /// </summary>
    [Serializable]
    public class PresenterParametersScreenFader : PresenterParametersFileList1
    {
        /// <summary>The screen dimmed; empty for the presenter's own screen.</summary>
        [XmlAttribute]
        public string DisplayId = "";

        /// <summary>The sound device whose volume follows the feedback; empty for none.</summary>
        [XmlAttribute]
        public string AudioId = "";
    }
}
