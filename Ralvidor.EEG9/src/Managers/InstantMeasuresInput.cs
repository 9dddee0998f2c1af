/*
 * Declares the event handler type for instant-measure input and a three-way switch mode.
 */
using System.Timers;

using Ralvidor.CommonData;
using System.Xml.Serialization;

namespace Ralvidor.EEG9.Managers {
    public delegate void InstantMeasuresInputEventHandler(object sender, InstantMeasuresInputEventArgsEx e);

    public enum StateSwitchMode {
        /// <summary>
        /// Start is another name for On; both equal 0.
        /// </summary>
        [XmlIgnore] Start = On,
        On = 0,
        Off,
        Unchanged,
    }
}
