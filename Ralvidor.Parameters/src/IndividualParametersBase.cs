/*
 * Holds per-item display settings that are written to and read from XML. It has a base type and
 * two derived types that XmlSerializer can tell apart inside one list. The base keeps two
 * sixteen-slot gain tables, upper and lower, that are not serialized. GainIndex picks the slot and
 * GainControlIndex picks the table, and GainFactor, ChangeGain, GainUpper and GainLower all read
 * or write through that pair. ValidateGradientScale resolves the runtime gradient scale from the
 * serialized file name, and Clone gives each copy its own button list and gain tables.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

using Ralvidor.CommonData;
using Ralvidor.Essentials;


#region INDIVIDUAL

namespace Ralvidor.Parameters
{
    [XmlType("IndBasePars")]      // This allows to use IndividualParametersBase as itself as title for subitem for List<IndividualParametersBase> 
    [XmlInclude(typeof(IndividualParametersPlot))]  // This include allow to serialize IndividualParametersPlot wuthin List<IndividualParametersBase>
    [XmlInclude(typeof(IndividualParametersTopo))]  // This include allow to serialize IndividualParametersTopo wuthin List<IndividualParametersBase>
    public class IndividualParametersBase : ICloneable
    {
        /// <summary>
        /// Serialized as the "ID" attribute; the numbered constructor sets it, while the
        /// parameterless one used by XmlSerializer leaves it 0 until the attribute is read.
        /// </summary>
        [XmlAttribute(AttributeName = "ID")]
        public UInt32 ID;

        [XmlAttribute(AttributeName = "Units")]
        public MeasureUnits VerticalUnits;

        /// <summary>
        /// Selects how ChangeGain steps the gain: multiply or divide in Factor mode, add or
        /// subtract 5 in UpperAndLower mode.
        /// </summary>
        [XmlAttribute(AttributeName = "GainControlMode")]
        public VerticalUnitsControlMode GainControlMode = VerticalUnitsControlMode.Factor;

        /// <summary>
        /// Not serialized, so after deserialization the table holds only what the constructor that
        /// ran left in it.
        /// </summary>
        [XmlIgnore]
        private double[] uppergain_ = new double [GainCount];

        [XmlIgnore]
        private double[] lowergain_ = new double [GainCount];

        /// <summary>
        /// 0 routes GainFactor to the upper table; any other value routes it to the lower table.
        /// </summary>
        [XmlIgnore]
        public int GainControlIndex = 0;

        /// <summary>
        /// Slot into both gain tables; it must stay within 0..GainCount-1 or every gain accessor
        /// throws IndexOutOfRangeException.
        /// </summary>
        [XmlIgnore]
        public int GainIndex = 0; 

        [XmlIgnore]
        public const int GainCount = 16; 

        [XmlIgnore]
        public double fVertStretch_Factor = 1;

        [XmlIgnore]
        public double fVertGridStretch_Factor = 1;

        [XmlIgnore]
        public int iVertStep_Tic = 1;

        /// <summary>
        /// Only the file name goes to XML; Active_GradientScale is filled from it at runtime by
        /// ValidateGradientScale.
        /// </summary>
        [XmlAttribute(AttributeName = "GradScale")]
        public string GradientScale_CompactFileName;
        [XmlIgnore]
        public GradientScale Active_GradientScale;

        /// <summary>
        /// XmlElement on a list writes each button as a sibling "Button" element with no wrapper;
        /// while the list is null, no element is written.
        /// </summary>
        [XmlElement(ElementName = "Button")]
        public List<AccessoryButton> AccessoryButtonList = null;


        /// <summary>
        /// Marks every gain slot NaN, meaning not yet set.
        /// </summary>
        public IndividualParametersBase(UInt32 IndID)
        {
            this.ID = IndID;
            ResetGains();
        }
        /// <summary>
        /// Puts NaN in all 16 slots of both tables; NaN stays NaN under ChangeGain's arithmetic, so
        /// a slot must be assigned before stepping changes it.
        /// </summary>
        public void ResetGains()
        {
            for (int i = 0; i < GainCount; i++)
            {
                uppergain_[i] = Double.NaN;
                lowergain_[i] = Double.NaN;
            }
        }
        /// <summary>
        /// Used by XmlSerializer; ResetGains is not called here, so every gain slot keeps the array
        /// default 0.0.
        /// </summary>
        public IndividualParametersBase()
        {
        }

        /// <summary>
        /// Reads or writes the current slot of whichever table GainControlIndex selects.
        /// </summary>
        [XmlIgnore]
        public double GainFactor
        {
            get
            {
                if (this.GainControlIndex == 0)
                    return uppergain_[this.GainIndex];
                else return lowergain_[this.GainIndex];
            }
            set
            {
                if (this.GainControlIndex == 0)
                    uppergain_[this.GainIndex] = value;
                else lowergain_[this.GainIndex] = value;
            }
        }

        /// <summary>
        /// Ignores GainControlIndex and always addresses the upper table at GainIndex; GainLower
        /// does the same for the lower table.
        /// </summary>
        [XmlIgnore]
        public double GainUpper
        {
            get { return uppergain_[this.GainIndex]; }
            set { uppergain_[this.GainIndex] = value; }
        }

        [XmlIgnore]
        public double GainLower
        {
            get { return lowergain_[this.GainIndex]; }
            set { lowergain_[this.GainIndex] = value; }
        }

        /// <summary>
        /// Only the sign of Dir matters, and 0 changes nothing. In Factor mode with a gain of 2 and
        /// a factor of 1.5, Dir 1 gives 3 and Dir -1 gives about 1.333. In UpperAndLower mode the
        /// factor is unused: a gain of 40 becomes 35 for Dir 1 and 45 for Dir -1.
        /// </summary>
        public void ChangeGain(int Dir, double factor)
        {
            if (this.GainControlMode == VerticalUnitsControlMode.Factor)
            {
                if (Dir > 0) this.GainFactor *= factor;
                if (Dir < 0) this.GainFactor /= factor;
            }
            else if (this.GainControlMode == VerticalUnitsControlMode.UpperAndLower)
            {
                if (Dir > 0) this.GainFactor -= 5;
                if (Dir < 0) this.GainFactor += 5;
            }
        }
        /// <summary>
        /// Skips the lookup when an active scale exists and its CompactFileName matches the stored
        /// name. Otherwise CheckScale receives both the scale and the name by ref and may replace
        /// either. DefaultScaleCompactFileName is not passed on.
        /// </summary>
        public void ValidateGradientScale(GradientScaleLibrary ScaleList, string DefaultScaleCompactFileName)
        {
            bool DefaultNeeded = true;
            if (this.Active_GradientScale != null && this.Active_GradientScale.Parameters.CompactFileName == this.GradientScale_CompactFileName) DefaultNeeded = false;
            if (DefaultNeeded)
            {
                ScaleList.CheckScale(ref this.Active_GradientScale, ref this.GradientScale_CompactFileName, true, Ralvidor.CommonData.GradientScaleTypeFlag.Diverging, Ralvidor.CommonData.GradientDeployMode.Default, 0);
            }
        }

        /// <summary>
        /// MemberwiseClone keeps the runtime type, so cloning a Plot or Topo instance returns that
        /// type; reference fields not rebuilt below, such as Active_GradientScale, stay shared with
        /// the original.
        /// </summary>
        public object Clone()
        {
            // Shallow copy first; the lists and arrays are duplicated below
            IndividualParametersBase NewObject = this.MemberwiseClone() as IndividualParametersBase;


            // Each button is cloned so that editing the copy's buttons leaves the original's
            // untouched.
            if (this.AccessoryButtonList != null)
            {
                NewObject.AccessoryButtonList = new List<AccessoryButton>();
                foreach (AccessoryButton ab in this.AccessoryButtonList)
                    NewObject.AccessoryButtonList.Add(ab.Clone() as AccessoryButton);
            }
            else
                NewObject.AccessoryButtonList = null;

            // Gain tables are copied element by element so the copy's gains change independently.
            if (this.uppergain_ != null)
            {
                NewObject.uppergain_ = new double[this.uppergain_.Length];
                this.uppergain_.CopyTo(NewObject.uppergain_, 0);
            }
            else
                NewObject.uppergain_ = null;

            if (this.lowergain_ != null)
            {
                NewObject.lowergain_ = new double[this.lowergain_.Length];
                this.lowergain_.CopyTo(NewObject.lowergain_, 0);
            }
            else
                NewObject.lowergain_ = null;

            return NewObject;
        }




    }

    /// <summary>
    /// Adds plot fill, contour, grid, interpolation and data-sign settings serialized as short
    /// attributes, plus runtime-only axis, layer and ruler values.
    /// </summary>
    [XmlType("IndPlot")]      // This allows to use IndividualParametersPlot as title for subitem for List<IndividualParametersBase> 
    public class IndividualParametersPlot : IndividualParametersBase
    {
        [XmlAttribute(AttributeName = "Fill")]
        public PlotFillMode FillMode = PlotFillMode.Bands;

        [XmlAttribute(AttributeName = "Contour")]
        public int ContourMode = 1;

        [XmlAttribute(AttributeName = "GridV")]
        public bool GridVertical = true;

        [XmlAttribute(AttributeName = "GridH")]
        public bool GridHorizontal = true;

        /// <summary>
        /// The preferred signs are serialized; the Result pair below is runtime-only and is not set
        /// in this class.
        /// </summary>
        [XmlAttribute(AttributeName = "VSign")]
        public PlotDataSign PrefferedVDataSign;

        [XmlAttribute(AttributeName = "HSign")]
        public PlotDataSign PrefferedHDataSign;

        [XmlAttribute(AttributeName = "Inter")]
        public int InterpolationMode = 1;

        [XmlIgnore]
        public PlotDataSign ResultVDataSign;

        [XmlIgnore]
        public PlotDataSign ResultHDataSign;

        [XmlIgnore]
        public double AxisVerticalX;

        [XmlIgnore]
        public double AxisHorizontalY;

        [XmlIgnore]
        public float LayerHeight;

        /// <summary>
        /// Not serialized; Clone's MemberwiseClone shares this bitmap between the original and the
        /// copy.
        /// </summary>
        [XmlIgnore]
        public System.Drawing.Bitmap VerticalRulerBmp;

        public IndividualParametersPlot()
            : base()
        {
        }
        public IndividualParametersPlot(UInt32 IndID)
            : base(IndID)
        {
        }
        public void  SetDefaults()
        {
        }


        /// <summary>
        /// Tests the FillMode argument, which hides the field of the same name, so the instance
        /// field is not consulted; true for the five listed modes.
        /// </summary>
        public bool IsPaletteRequired(PlotFillMode FillMode)
        {
            return (FillMode == PlotFillMode.Solid ||
                FillMode == PlotFillMode.Bands ||
                FillMode == PlotFillMode.FunctionColoring ||
                FillMode == PlotFillMode.AccumulativeMaling ||
                FillMode == PlotFillMode.SignedDamBreak
                );
        }


    }

    /// <summary>
    /// Serializes the base fields under its own XML type name and adds no members of its own.
    /// </summary>
    [XmlType("IndTopo")]      // This allows to use IndividualParametersTopo as title for subitem for List<IndividualParametersBase> 
    public class IndividualParametersTopo : IndividualParametersBase
    {
        public IndividualParametersTopo() : base()
        {
        }
        public IndividualParametersTopo(UInt32 IndID)
            : base(IndID)
        {
        }


    }
}
#endregion
