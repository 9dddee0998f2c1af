/*
 * Holds the settings of one publication parameter set, marked as XML attributes so XmlSerializer
 * writes and reads them as a flat element. SetType drives the *Visible properties: table types
 * drop zoom and vertical layout but offer units in column heads, and only BIOFEEDBACK and
 * BioReport offer hiding private data. MeasureUnitsInColumnTargets packs one bit per
 * PublishTarget, read and written through the two accessor methods. Validate brings the zoom back
 * into its bounds, and Clone returns a shallow copy.
 */
using System;
using System.Xml.Serialization;

namespace Ralvidor.CommonData
{
    /// <summary>
    /// Publication settings of one publication type.
    /// </summary>
    [Serializable]
    public class PublishParametersItem : ICloneable
    {
        /// <summary>
        /// Bounds, in percent, that Validate holds ZoomFactor to (10% to 400%).
        /// </summary>
        public const float ZoomFactorMin = 10f;
        public const float ZoomFactorMax = 400f;

        [XmlAttribute]
        public PublishParametersType SetType;

        [XmlAttribute]
        public PublishParametersFlags Flags;

        [XmlAttribute]
        public float ZoomFactor = 100f;

        [XmlAttribute]
        public bool TrendSubTitleEnabled = true;

        [XmlAttribute]
        public bool TitleEnabled = true;

        [XmlAttribute]
        public bool IntervalEnabled = true;

        [XmlAttribute]
        public bool DescriptionEnabled = true;

        /// <summary>Pictures are published turned to the vertical.</summary>
        [XmlAttribute]
        public bool VerticalEnabled;

        [XmlAttribute]
        public bool HidePrivateDataEnabled;

        /// <summary>Band set (compact file name) a report is built with.</summary>
        [XmlAttribute]
        public string BandsCompactFilename;

        /// <summary>One bit a PublishTarget: tables sent there show their units in the column heads.</summary>
        [XmlAttribute]
        public uint MeasureUnitsInColumnTargets;

        /// <summary>
        /// XmlSerializer needs this parameterless constructor to rebuild the item; SetType then
        /// stays None (0).
        /// </summary>
        public PublishParametersItem()
        {
        }

        public PublishParametersItem(PublishParametersType SetType)
        {
            this.SetType = SetType;
        }

        public bool GetMeasureUnitsInColumn(PublishTarget Target)
        {
            // Tests the target's bit: File (1) uses mask 0x2 and ExternalSingle (11) uses mask
            // 0x800; Undefined (0) has its own bit 0x1.
            return (MeasureUnitsInColumnTargets & (1u << (int)Target)) != 0;
        }

        public void SetMeasureUnitsInColumn(PublishTarget Target, bool Value)
        {
            // Sets or clears only that target's bit, leaving the other targets' settings as they
            // are.
            if (Value)
                MeasureUnitsInColumnTargets |= 1u << (int)Target;
            else
                MeasureUnitsInColumnTargets &= ~(1u << (int)Target);
        }

        /// <summary>The set publishes tables (numbers), not pictures.</summary>
        private bool IsTable
        {
            get
            {
                // Exactly these seven types count as table sets; every other type, including None
                // and the slice layout types, counts as a picture set.
                switch (SetType)
                {
                    case PublishParametersType.Processing_Spectral_Table_Parameters:
                    case PublishParametersType.Processing_Correlation_Table_Parameters:
                    case PublishParametersType.Processing_Coherence_Table_Parameters:
                    case PublishParametersType.Processing_Impedance_Table_Parameters:
                    case PublishParametersType.Processing_Rsr_Table_Parameters:
                    case PublishParametersType.Processing_Synchronization_Tables:
                    case PublishParametersType.BioReport:
                        return true;
                }
                return false;
            }
        }

        public bool TitleVisible { get { return true; } }

        public bool ZoomVisible { get { return !IsTable; } }

        public bool VerticalLayoutVisible { get { return !IsTable; } }

        public bool MeasureUnitsInColumnVisible { get { return IsTable; } }

        /// <summary>Reports carry the patient's data, which they may leave out.</summary>
        public bool HidePrivateDataVisible
        {
            get { return SetType == PublishParametersType.BIOFEEDBACK || SetType == PublishParametersType.BioReport; }
        }

        public bool BandsVisible { get { return SetType == PublishParametersType.BIOFEEDBACK; } }

        public void Validate()
        {
            // Ensure receives the field by reference together with both bounds, so any correction
            // it makes lands directly in ZoomFactor.
            CommonProc.Ensure(ref ZoomFactor, ZoomFactorMin, ZoomFactorMax);
        }

        public object Clone()
        {
            // MemberwiseClone copies fields shallowly; every field here is a value type or an
            // immutable string, so the copy shares no state that can change under the original.
            return MemberwiseClone();
        }
    }
}
