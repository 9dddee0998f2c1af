/*
 * Holds an enabled flag and a nested TimeCorrectionSettings element for XML persistence.
 * SetDefaults, Validate and Clone each hand on to the settings object.
 */
using Ralvidor.CommonData;
using System;
using System.Xml.Serialization;

namespace Ralvidor.Parameters
{
    public class TimeCorrectionParameters : ICloneable
    {
        [XmlAttribute(AttributeName = "Enabled")]
        public bool Enabled = true;

        [XmlElement(ElementName = "Settings")]
        public TimeCorrectionSettings Settings = new TimeCorrectionSettings();

        public TimeCorrectionParameters()
        {
        }

        public void SetDefaults()
        {
            Enabled = true;
            // Unlike Validate, this does not recreate a null Settings, so it needs Settings to be
            // present.
            Settings.SetDefaults();
        }

        public void Validate()
        {
            if (Settings == null)
                Settings = new TimeCorrectionSettings();

            Settings.Validate();
        }
        public Object Clone()
        {
            // MemberwiseClone would share Settings, so the copy receives a clone of it instead.
            TimeCorrectionParameters tc = MemberwiseClone() as TimeCorrectionParameters;

            if (Settings != null)
                tc.Settings = Settings.Clone() as TimeCorrectionSettings;
            else
                tc.Settings = null;
            return tc;
        }

    }
}
