/*
 * Spike detection settings that hold three methods (high, med and low), an index choosing the
 * current method, a merge interval and a clear flag. Validate caps the merge interval and replaces
 * the method list with fresh presets whenever it does not hold exactly three methods, then
 * validates each method. GetMethod and GetCurrentMethod return null instead of throwing when the
 * list or the index is missing.
 */
using Ralvidor.CommonData;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace Ralvidor.Parameters
{
    public class SpikeDetectionParameters : CalcParametersBase
    {
        [XmlIgnore]
        public const int MethodCount = 3;


        [XmlAttribute(AttributeName = "MethodIndex")]
        public int MethodIndex;

        /// <summary>
        /// XmlElement on a list writes each method as a repeated Method element with no wrapping
        /// element.
        /// </summary>
        [XmlElement(ElementName = "Method")]
        public List<SpikeDetectionMethod> Methods;

        [XmlAttribute(AttributeName = "Clear")]
        public bool ClearPrevious = true;

        [XmlAttribute(AttributeName = "MergeThreshold")]
        public int MergeIntervalThresholdMilliseconds = 50;

        [XmlIgnore]
        private const int MergeIntervalMillisecondsMax = 1000;



        public SpikeDetectionParameters()
        {

        }

        public SpikeDetectionMethod GetCurrentMethod()
        {
            return this.GetMethod(this.MethodIndex);
        }

        public SpikeDetectionMethod GetMethod(int index)
        {
            if (this.Methods == null)
                return null;

            // Out-of-range indexes such as -1 or 3 return null. Validate does not clamp
            // MethodIndex.
            if (index >= 0 && index < this.Methods.Count)
                return this.Methods[index];

            return null;
        }

        public override void SetDefaults()
        {
            // A fresh instance starts with ClearPrevious set to true, while this reset sets it to
            // false.
            this.ClearPrevious = false;
            this.MergeIntervalThresholdMilliseconds = 50;

            if (this.Methods != null)
                foreach (SpikeDetectionMethod m in Methods)
                    m.SetDefaults();
        }

        public override void Validate()
        {
            base.Validate();

            if (this.MergeIntervalThresholdMilliseconds > MergeIntervalMillisecondsMax)
                this.MergeIntervalThresholdMilliseconds = MergeIntervalMillisecondsMax;

            bool Create = false;

            if (this.Methods == null)
                Create = true;
            else if (this.Methods.Count != MethodCount)
                Create = true;

            if (Create)
            {
                Methods = new List<SpikeDetectionMethod>();
                Methods.Add(new SpikeDetectionMethod(SpikeDetectionMethod.NameHigh));
                Methods.Add(new SpikeDetectionMethod(SpikeDetectionMethod.NameMed));
                Methods.Add(new SpikeDetectionMethod(SpikeDetectionMethod.NameLow));
            }

            if (this.Methods != null)
                foreach (SpikeDetectionMethod m in Methods)
                    m.Validate();
        }

        public override object Clone()
        {
            SpikeDetectionParameters T = base.Clone() as SpikeDetectionParameters;

            if (this.Methods != null)
            {
                T.Methods = new List<SpikeDetectionMethod>();
                foreach (SpikeDetectionMethod m in Methods)
                    T.Methods.Add(m.Clone() as SpikeDetectionMethod);
            }
            else
                T.Methods = null;

            return T;
        }
    }
}
