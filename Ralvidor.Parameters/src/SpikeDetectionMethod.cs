/*
 * Describes one named spike detection preset: a wave metric with its thresholds, a FIR filter
 * specification with an on/off flag, and a sensitivity stored as an integer. SetDefaults rebuilds
 * the metric and the filter, then tunes three metric thresholds according to the name, so the
 * named constructor yields a ready preset. Validate recreates missing parts and then validates
 * both. Clone copies the metric and the filter deeply.
 */
using Ralvidor.CommonData;
using System;
using System.Text;
using System.Xml.Serialization;

namespace Ralvidor.Parameters
{
    public class SpikeDetectionMethod : ICloneable
    {
        public const String NameHigh = "high";
        public const String NameMed = "med";
        public const String NameLow = "low";


        [XmlAttribute(AttributeName = "Name")]
        public string Name;

        [XmlElement(ElementName = "WaveMetric")]
        public SpikeWaveMetric WaveMetric;

        [XmlElement(ElementName = "Fir")]
        public FirSpecification Fir_Spec;

        [XmlAttribute(AttributeName = "FirEnabled")]
        public bool FirEnabled = true;

        /// <summary>
        /// Stored in hundredths. Sensivity divides by 100, so the default 500 reads as 5.0.
        /// </summary>
        [XmlAttribute(AttributeName = "Sensivity")]
        public int __Sensivity = 500;


        public float Sensivity
        {
            get { return this.__Sensivity/100.0f; }
        }

        /// <summary>
        /// Used by the XML serializer. WaveMetric and Fir_Spec stay null until they are read from a
        /// file or filled in by Validate.
        /// </summary>
        public SpikeDetectionMethod()
        {

        }

        public SpikeDetectionMethod(String Name)
        {
            this.Name = Name;
            this.SetDefaults();
        }

        public void SetDefaults()
        {
            if (this.WaveMetric == null)
                this.WaveMetric = new SpikeWaveMetric();

            // Metric defaults are applied before the switch so that the preset values below
            // overwrite them. A name matching none of the three cases, including null, keeps the
            // plain metric defaults, for example ABTimeMax 160. SetDefaults leaves __Sensivity
            // unchanged.
            this.WaveMetric.SetDefaults();
            this.CreateDefaultFir();
            FirEnabled = true;

            switch (this.Name)
            {
                // From low to high, the presets raise ABTimeMax and lower SDerMin and
                // ABSharpnessMin. Each of these changes lets more node lists pass the checks in
                // SpikeWaveMetric.
                case NameLow:
                    this.WaveMetric.ABTimeMax = 160;
                    this.WaveMetric.SDerMin = 0.6;
                    this.WaveMetric.ABSharpnessMin = 3.2;
                    break;

                case NameMed:
                    this.WaveMetric.ABTimeMax = 180;
                    this.WaveMetric.SDerMin = 0.3;
                    this.WaveMetric.ABSharpnessMin = 3;
                    break;

                case NameHigh:
                    this.WaveMetric.ABTimeMax = 200;
                    this.WaveMetric.SDerMin = 0.2;
                    this.WaveMetric.ABSharpnessMin = 2.8;
                    break;
            }
        }

        private void CreateDefaultFir()
        {
            Fir_Spec = new FirSpecification(1, 40, 512);         
        }

        public void Validate()
        {
            if (WaveMetric == null)
            {
                this.WaveMetric = new SpikeWaveMetric();
                this.WaveMetric.SetDefaults();
            }

            WaveMetric.Validate();

            if (this.Fir_Spec == null)
            {
                this.CreateDefaultFir();
            }

            Fir_Spec.ValidateParameters();
        }

        public object Clone()
        {
            SpikeDetectionMethod R = (SpikeDetectionMethod) this.MemberwiseClone();

            if (this.WaveMetric != null)
                R.WaveMetric = (SpikeWaveMetric) this.WaveMetric.Clone();
            else
                R.WaveMetric = null;

            if (this.Fir_Spec != null)
                R.Fir_Spec = (FirSpecification) this.Fir_Spec.Clone();
            else
                R.Fir_Spec = null;

            return R;
        }

        public override string ToString()
        {
            StringBuilder Sb = new StringBuilder();
            Sb.AppendLine("Name " + this.Name);
            Sb.AppendLine("Metric " + this.WaveMetric.ToString());
            Sb.AppendLine("Fir " + this.Fir_Spec);

            return Sb.ToString();
        }
    }
}
