/*
 * Tests a list of wave nodes against spike thresholds by checking ten metrics in a fixed order.
 * The metrics are the tick intervals from node 0 to node 1 and from node 1 to node 2 and their
 * sum, the two value differences, the two slopes and their sum, and the second difference at node
 * 1. SetDetectionParameters must run first to set the tick-to-time factor. MetricValid computes
 * one metric and caches intermediate results in private fields that later metrics read, so the
 * order of calls matters. ConformsFast stops at the first failing metric, while Conforms evaluates
 * all ten and builds a readable report.
 */
using Ralvidor.CommonData;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml.Serialization;

namespace Ralvidor.Parameters
{
    public class SpikeWaveMetric : ICloneable
    {
        const double TIME_MIN = 0;
        const double TIME_MAX = 1000;

        const double AMP_MIN = 0;
        const double AMP_MAX = 10000;

        const double SLOPE_MIN = 0;
        const double SLOPE_MAX = 10;
        const double SDER_MAX = 100;

        [XmlIgnore]
        public double SamplingFrequency;

        /// <summary>
        /// Set by SetDetectionParameters. It is zero until then, which makes every time metric
        /// zero.
        /// </summary>
        [XmlIgnore]
        public double timeFactor;

        [XmlIgnore]
        public double timeFactor_2;


        enum SpikeMetricType
        {
            APTime,
            PBTime,
            ABTime,
            APAmp,
            PBAmp,
            AQAmp,
            APSlope,
            PBSlope,
            ABSharpness,
            SDerivate
        }



        /// <summary>
        /// APTimeMin through SDerMax are the persisted thresholds. SetDefaults replaces several of
        /// the initial values here; for example, ABTimeMax 120 becomes 160 and AQAmpMin 50 becomes
        /// 30.
        /// </summary>
        [XmlAttribute(AttributeName = "APT")]
        public double APTimeMin = 20; // APt

        [XmlAttribute(AttributeName = "PBT")]
        public double PBTimeMin = 20; // PBt

        [XmlAttribute(AttributeName = "ABTMin")]
        public double ABTimeMin = 50; // (APt + PBt) Min

        [XmlAttribute(AttributeName = "ABTMax")]
        public double ABTimeMax = 120; // (APt + PBt) Max

        [XmlAttribute(AttributeName = "APAmp")]
        public double APAmpMin = 30;

        [XmlAttribute(AttributeName = "PBAmp")]
        public double PBAmpMin = 30;

        [XmlAttribute(AttributeName = "AQAmp")]
        public double AQAmpMin = 50;

        [XmlAttribute(AttributeName = "APSlope")]
        public double APSlopeMin = 1.5;

        [XmlAttribute(AttributeName = "PBSlope")]
        public double PBSlopeMin = 1.5;

        [XmlAttribute(AttributeName = "Sharpness")]
        public double ABSharpnessMin = 3; // APSlope + PBSlope

        [XmlAttribute(AttributeName = "SDerMin")]
        public double SDerMin = 0.3;

        [XmlAttribute(AttributeName = "SDerMax")]
        public double SDerMax = 10;



        /// <summary>
        /// Intermediate results that MetricValid stores for later metrics. They hold values from
        /// the most recent node list, so a later metric reads correct values only when the earlier
        /// ones ran on the same list just before it.
        /// </summary>
        double APt_;
        double PBt_;
        double APAmp_;
        double PBAmp_;
        double APSlope_;
        double PBSlope_;


        public SpikeWaveMetric()
        {

        }

        public void SetDefaults()
        {
            this.APTimeMin = 20; 
            this.PBTimeMin = 20; 
            this.ABTimeMin = 50; 
            this.ABTimeMax = 160; 
            this.APAmpMin = 32; 
            this.PBAmpMin = 32; 
            this.AQAmpMin = 30; 
            this.APSlopeMin = 1.1; 
            this.PBSlopeMin = 1.1; 
            this.ABSharpnessMin = 3.5; 
            this.SDerMin = 0.3; 
            this.SDerMax = SpikeWaveMetric.SLOPE_MAX;
        }

        public void Validate()
        {
            // Each threshold is passed to CommonProc.Ensure with its range. Times use 0 to 1000,
            // amplitudes use 0 to 10000, and the two slopes use 0 to 10. Sharpness and both
            // second-derivative bounds use 0 to 100.
            CommonProc.Ensure(ref this.APTimeMin, TIME_MIN, TIME_MAX);
            CommonProc.Ensure(ref this.PBTimeMin, TIME_MIN, TIME_MAX);
            CommonProc.Ensure(ref this.ABTimeMin, TIME_MIN, TIME_MAX);
            CommonProc.Ensure(ref this.ABTimeMax, TIME_MIN, TIME_MAX);

            CommonProc.Ensure(ref this.APAmpMin, AMP_MIN, AMP_MAX);
            CommonProc.Ensure(ref this.PBAmpMin, AMP_MIN, AMP_MAX);
            CommonProc.Ensure(ref this.AQAmpMin, AMP_MIN, AMP_MAX);

            CommonProc.Ensure(ref this.APSlopeMin, SLOPE_MIN, SLOPE_MAX);
            CommonProc.Ensure(ref this.PBSlopeMin, SLOPE_MIN, SLOPE_MAX);
            CommonProc.Ensure(ref this.ABSharpnessMin, SLOPE_MIN, SDER_MAX);

            CommonProc.Ensure(ref this.SDerMin, SLOPE_MIN, SDER_MAX);
            CommonProc.Ensure(ref this.SDerMax, SLOPE_MIN, SDER_MAX);
        }

        public void SetDetectionParameters(double SamplingFrequency)
        {
            this.SamplingFrequency = SamplingFrequency;
            // Converts ticks into the time unit of the thresholds. For example, SamplingFrequency
            // 250 gives timeFactor 4 and timeFactor_2 16, so a 10-tick interval measures 40.
            timeFactor = TIME_MAX / SamplingFrequency;
            timeFactor_2 = timeFactor * timeFactor;
        }

        private bool MetricValid(List<WaveNode> nodes, SpikeMetricType type, ref double Value)
        {
            bool valid = false;

            switch (type)
            {
                case SpikeMetricType.APTime:
                    // Besides the APTimeMin lower bound, an upper limit of 180 is hard-coded here,
                    // and PBTime below uses 120. For example, 10 ticks at factor 4 give 40, which
                    // is valid when APTimeMin is 20.
                    this.APt_ = Value = (nodes[1].Tick - nodes[0].Tick) * this.timeFactor;
                    valid = Value >= this.APTimeMin && Value < 180;
                    break;

                case SpikeMetricType.PBTime:
                    this.PBt_ = Value = (nodes[2].Tick - nodes[1].Tick) * this.timeFactor;
                    valid = Value >= this.PBTimeMin && Value < 120;
                    break;

                case SpikeMetricType.ABTime:
                    // Reads the APt_ and PBt_ values cached by the two previous cases, so it is
                    // meaningful only after them. For example, 40 plus 25 gives 65, which is valid
                    // from ABTimeMin 50 up to below ABTimeMax 160.
                    Value = this.APt_ + this.PBt_;
                    valid = Value >= this.ABTimeMin && Value < this.ABTimeMax;
                    break;

                case SpikeMetricType.APAmp:
                    // Amplitudes use absolute differences, so the sign of the change does not
                    // matter here. Conforms compares the node values separately, only for its
                    // report.
                    this.APAmp_ = Value = Math.Abs(nodes[1].Value - nodes[0].Value);
                    valid = Value > this.APAmpMin;
                    break;

                case SpikeMetricType.PBAmp:
                    this.PBAmp_ = Value = Math.Abs(nodes[2].Value - nodes[1].Value);
                    valid = Value > this.PBAmpMin;
                    break;

                case SpikeMetricType.AQAmp:
                    // Always passes. AQAmpMin appears in the report but is never compared.
                    valid = true;
                    break;

                case SpikeMetricType.APSlope:
                    // Divides the cached amplitude by the cached time. For example, an amplitude
                    // of 80 over 40 gives 2, which passes APSlopeMin 1.1.
                    this.APSlope_ = Value = this.APAmp_ / this.APt_;
                    valid = Value > this.APSlopeMin;
                    break;

                case SpikeMetricType.PBSlope:
                    this.PBSlope_ = Value = this.PBAmp_ / this.PBt_;
                    valid = Value > this.PBSlopeMin;
                    break;

                case SpikeMetricType.ABSharpness:
                    // Sum of the two cached slopes. For example, 2 plus 1.6 gives 3.6, which
                    // passes ABSharpnessMin 3.5.
                    Value = this.APSlope_ + this.PBSlope_;
                    valid = Value > this.ABSharpnessMin;
                    break;

                case SpikeMetricType.SDerivate:
                    // Second difference at node 1, scaled by the squared tick factor and made
                    // positive. With neighbours 10 and 30 around 60 and timeFactor_2 16, (30 - 120
                    // + 10) / 16 is -5, so the value is 5, which is within the default range 0.3
                    // to 10.
                    Value = (nodes[1].NextValue - 2 * nodes[1].Value + nodes[1].PrevValue) / this.timeFactor_2;
                    if (Value < 0) Value = -Value;
                    valid = Value >= this.SDerMin && Value <= this.SDerMax;
                    break;
            }

            return valid;
        }

        public bool ConformsFast(List<WaveNode> nodes)
        {
            double Value = 0;

            // Each check returns at the first failure, so every cached field that a later metric
            // reads was filled earlier in this same call.
            if (!this.MetricValid(nodes, SpikeMetricType.APTime, ref Value))
                return false;

            if (!this.MetricValid(nodes, SpikeMetricType.PBTime, ref Value))
                return false;

            if (!this.MetricValid(nodes, SpikeMetricType.ABTime, ref Value))
                return false;

            if (!this.MetricValid(nodes, SpikeMetricType.APAmp, ref Value))
                return false;

            if (!this.MetricValid(nodes, SpikeMetricType.PBAmp, ref Value))
                return false;

            if (!this.MetricValid(nodes, SpikeMetricType.AQAmp, ref Value))
                return false;

            if (!this.MetricValid(nodes, SpikeMetricType.APSlope, ref Value))
                return false;

            if (!this.MetricValid(nodes, SpikeMetricType.PBSlope, ref Value))
                return false;

            if (!this.MetricValid(nodes, SpikeMetricType.ABSharpness, ref Value))
                return false;

            if (!this.MetricValid(nodes, SpikeMetricType.SDerivate, ref Value))
                return false;

            return true;
        }

        public bool Conforms(List<WaveNode> nodes, bool FullCheck, ref String message)
        {
            StringBuilder Sb = new StringBuilder();

            // message first holds only the node list, which is empty unless FullCheck is set. It
            // is replaced with the full report at the end.
            message = null;

            if (FullCheck)
            {
                for (int i = 0; i < nodes.Count; i++)
                    Sb.Append(nodes[i].ToString() + ", ");

                Sb.AppendLine("");
            }
            
            message = Sb.ToString();

            double Value = 0;
            // All ten metrics run even after a failure, so the report shows every value. Each
            // report line gives the value, the threshold and the pass flag, in that order.
            bool Valid1 = this.MetricValid(nodes, SpikeMetricType.APTime, ref Value);
            Sb.AppendFormat("AP (ms) = {0} |{2}| - {1}\n ", Value, Valid1, this.APTimeMin);

            double Value2 = 0;
            bool Valid2 = this.MetricValid(nodes, SpikeMetricType.PBTime, ref Value2);
            Sb.AppendFormat("PB (ms) = {0} |{2}| - {1}\n", Value2, Valid2, this.PBTimeMin);

            double Value3 = 0;
            bool Valid3 = this.MetricValid(nodes, SpikeMetricType.ABTime, ref Value3);
            Sb.AppendFormat("AB (ms) = {0} |{2}| - {1}\n", Value3, Valid3, this.ABTimeMin);

            double Value4 = 0;
            bool Valid4 = this.MetricValid(nodes, SpikeMetricType.APAmp, ref Value4);
            Sb.AppendFormat("AP_Amp (V) = {0} |{2}| - {1}\n", Value4, Valid4, this.APAmpMin);

            double Value5 = 0;
            bool Valid5 = this.MetricValid(nodes, SpikeMetricType.PBAmp, ref Value5);
            Sb.AppendFormat("PB_Amp (V) = {0} |{2}| - {1}\n", Value5, Valid5, this.PBAmpMin);

            double Value6 = 0;
            bool Valid6 = this.MetricValid(nodes, SpikeMetricType.AQAmp, ref Value6);
            Sb.AppendFormat("AQ_Amp (V) = {0} |{2}| - {1}\n", Value6, Valid6, this.AQAmpMin);

            double Value7 = 0;
            bool Valid7 = this.MetricValid(nodes, SpikeMetricType.APSlope, ref Value7);
            Sb.AppendFormat("APSlope = {0} |{2}| - {1}\n", Value7, Valid7, this.APSlopeMin);

            double Value8 = 0;
            bool Valid8 = this.MetricValid(nodes, SpikeMetricType.PBSlope, ref Value8);
            Sb.AppendFormat("PBSlope = {0} |{2}| - {1}\n", Value8, Valid8, this.PBSlopeMin);

            double Value9 = 0;
            bool Valid9 = this.MetricValid(nodes, SpikeMetricType.ABSharpness, ref Value9);
            Sb.AppendFormat("ABSharpness = {0} |{2}| - {1}\n", Value9, Valid9, this.ABSharpnessMin);

            double Value10 = 0;
            bool Valid10 = this.MetricValid(nodes, SpikeMetricType.SDerivate, ref Value10);
            Sb.AppendFormat("SDER = {0} |{2}-{3}| - {1}\n", Value10, Valid10, this.SDerMin, this.SDerMax);
                
            Sb.AppendFormat("[{0} {1} {2}]\n", nodes[1].PrevValue, nodes[1].Value, nodes[1].NextValue);

            bool valid = Valid1 && Valid2 && Valid3 && Valid4 && Valid5 && Valid6 && Valid7 && Valid8 && Valid9 && Valid10;

            if (valid)
            {
                // When all checks pass, the report marks the spike POSITIVE if node 1 lies above
                // node 0. The returned result does not depend on this comparison.
                if (nodes[1].Value > nodes[0].Value)
                    Sb.AppendFormat("!!! SPIKE at {0}!!! POSITIVE\n", nodes[1]);
                else
                    Sb.AppendFormat("!!! SPIKE at {0}!!!\n", nodes[1]);
            }
            else
                Sb.AppendFormat("none");
            

            message = Sb.ToString();

            return valid;
        }

        /// <summary>
        /// The memberwise copy includes the cached intermediates and the timing factors as well as
        /// the thresholds.
        /// </summary>
        public Object Clone()
        {
            return this.MemberwiseClone();
        }


        public override string ToString()
        {
            return
            " APt:" + APTimeMin.ToString() +
            " PBt:" + PBTimeMin.ToString() +
            " ABt:" + ABTimeMin.ToString() +
            " SDMin:" + SDerMin.ToString() +
            " SDMax:" + SDerMax.ToString();
        }
    }
}
