/*
 * Display settings for one sub-view mode. They hold a list of per-individual parameter objects
 * found by ID and created on demand, an active individual entry, layout rectangles, normalization,
 * and a ZoomParameter written to XML as one string attribute. Zoom values are stored per depth
 * level: the Zoom, IncreaseZoom and DecreaseZoom members act only on the value at the current
 * ZoomPar.Depth. Clone deep-copies the zoom state and the individual list and points the copy's
 * active entry at the matching cloned item.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;

using Ralvidor.CommonData;

namespace Ralvidor.Parameters
{
  /// <summary>
  /// The includes let the SubView lists of slice layouts hold plot and topo subclasses.
  /// </summary>
  [XmlType("BasePars")]
  [XmlInclude(typeof(SubViewModePlotParameters))]
  [XmlInclude(typeof(SubViewModeTopoParameters))]
  public class SubViewModeBaseParameters : ICloneable
  {
    [XmlElement(ElementName ="Ind")]
    public List<IndividualParametersBase> IndividualParList;


    [XmlIgnore] private UInt32 _activeIndividualID;
    [XmlIgnore] private Int32 _activeIndividualIndex = -1;

    [XmlIgnore]
    public Boolean RegularArrangement = false;

    /// <summary>
    /// Returns the first entry with the ID. A missing ID goes to AddIndividualParameters, which
    /// subclasses can override to create their own entry type.
    /// </summary>
    public IndividualParametersBase GetIndividualParameters(UInt32 IndID)
    {
      if(IndividualParList == null)
        IndividualParList = new List<IndividualParametersBase>();
      foreach(IndividualParametersBase o in IndividualParList)
      {
        if(o.ID == IndID) return o;
      }
      return AddIndividualParameters(IndID);
    }

    /// <summary>
    /// This relies on IndividualParList being non-null, which GetIndividualParameters ensures
    /// before calling it.
    /// </summary>
    protected virtual IndividualParametersBase AddIndividualParameters(UInt32 IndID)
    {
      IndividualParametersBase o = new IndividualParametersBase(IndID);
      IndividualParList.Add(o);
      return o;
    }

    [XmlIgnore]
    public IndividualParametersBase ActiveIndPars { get; protected set; }
    protected virtual void SetActiveIndPars(IndividualParametersBase ActiveIndPars)
    {
      this.ActiveIndPars = ActiveIndPars;
    }
    public void CheckActiveIndividualParameters(Boolean ForceActivate)
    {
      if (IndividualParList != null)
      {
        // This returns early only while the cached index still points at an entry with the cached
        // ID.
        if (_activeIndividualIndex >= 0 && _activeIndividualIndex < IndividualParList.Count
          && IndividualParList[_activeIndividualIndex].ID == _activeIndividualID)
          return;
        IndividualParametersBase o = null;
        // Otherwise the first entry becomes active and its ID is recorded. A null or empty list
        // leaves the active entry as it was.
        if (IndividualParList.Count > 0)
        {
          o = IndividualParList[0];
          _activeIndividualID = o.ID;
          SetActiveIndPars(o);
        }
      }
    }

    [XmlIgnore] 
    public  SectionLayoutMode TitleMode = SectionLayoutMode.Bottom;
    [XmlIgnore] 
    public Rectangle TitleRect = Rectangle.Empty;

    [XmlAttribute(AttributeName = "Subtitle")]
    public Boolean SubtitleEnabled = true;

    [XmlAttribute(AttributeName = "Description")]
    public SectionLayoutMode DescriptionMode;
    [XmlIgnore]
    public SectionLayoutMode MarginMode;
    [XmlIgnore] 
    public Rectangle DescriptionRect = Rectangle.Empty;
    [XmlIgnore] 
    public Rectangle MarginRect = Rectangle.Empty;

    [XmlIgnore]
    public RectangleF PrivateRect = RectangleF.Empty;
    [XmlIgnore]
    public bool MagnifyEnabled = true;

    [XmlAttribute(AttributeName="Indicator")]
    public Boolean IndicatorEnabled;

    [XmlIgnore]
    public SizeF ElementSizeBase;
    [XmlIgnore]
    public SizeF ElementBodySize;

    [XmlAttribute(AttributeName = "Norm")]
    public NormalizationMode NormMode;
    [XmlIgnore]
    public Single CustomNormFrom;
    [XmlIgnore]
    public Single CustomNormTo = 100.0f;

    [XmlIgnore]
    public ZoomParameter ZoomPar = new ZoomParameter();
    //using as serialization storage field
    [XmlAttribute(AttributeName = "Zoom")]
    public String _zoom
    {
      // The whole ZoomParameter round-trips through this string. On reading XML, the setter loads
      // it into the ZoomPar created by the field initializer.
      get
      {
        return ZoomPar.SerializeAsString();
      }
      set
      {
        ZoomPar.DeserializeAsString(value);
      }
    }

    [XmlIgnore]
    public Single PrivateZoom = 1.0f;

    public SubViewModeBaseParameters()
    { }

    public virtual void Validate()
    {
      ZoomPar.Validate();
    }

    public virtual void SetMandatory(ProcessingType ProcType)
    { }

    public virtual void SetDefaults(ProcessingType ProcType)
    {
    }

    [XmlIgnore]
    public GlobalSubViewMode SubViewMode { get; private set; }

    /// <summary>
    /// SubViewMode has a private setter, so this public property carries it as the Mode attribute
    /// for XmlSerializer.
    /// </summary>
    [XmlAttribute(AttributeName = "Mode")]
    public GlobalSubViewMode __subViewMode
    {
      get { return SubViewMode; }
      set
      {
        SubViewMode = value;
      }
    }

    public void SetSubViewMode(GlobalSubViewMode SubViewMode)
    {
      this.SubViewMode = SubViewMode;
    }

    //magnify-----
    [XmlIgnore]
    public Int32 MagnifyDepth
    {
      get
      {
        return ZoomPar.Depth;
      }
      set
      {
        // Only depths 0 and 1 are accepted; any other value, such as 5 or -1, resets the depth to
        // 0.
        if (value >= 0 && value < 2)
          ZoomPar.Depth = value;
        else
          ZoomPar.Depth = 0;
      }
    }

    [XmlIgnore]
    public Double Zoom
    {
      get
      {
        return ZoomPar.ZoomValues[ZoomPar.Depth];
      }
      set
      {
        ZoomPar.ZoomValues[ZoomPar.Depth] = value;
      }
    }
    
    /// <summary>
    /// межуровневое увеличение
    /// </summary>
    public void IncreaseZoom(Double Factor)
    {
      // Only the value at the current depth changes. Increasing by 2 and then decreasing by 2
      // returns to the start, up to floating-point rounding.
      ZoomPar.ZoomValues[ZoomPar.Depth] *= Factor;
    }
    public void DecreaseZoom(Double Factor)
    {
      ZoomPar.ZoomValues[ZoomPar.Depth] /= Factor;
    }
    public int ZoomFactorToZoomValue(double ZoomFactor, int ZoomValueMax)
    {
      // Maps ZoomFactor linearly from Min_..Max_ onto 0..ZoomValueMax and rounds down. For
      // example, with Min_ 1, Max_ 5 and a maximum of 100, a factor of 3 gives 50.
      return CommonProc.FloorDown(ZoomValueMax * (ZoomFactor - ZoomPar.Min_) / (ZoomPar.Max_ - ZoomPar.Min_));
    }
    public double ZoomValueToZoomFactor(int ZoomValue, int ZoomValueMax)
    {
      // This is the inverse mapping: with the same Min_ 1, Max_ 5 and maximum of 100, a value of
      // 50 gives 4*50/100+1 = 3.
      return (ZoomPar.Max_ - ZoomPar.Min_) * ZoomValue/ZoomValueMax + ZoomPar.Min_;
    }
    public double ZoomValueToZoomPercent(int ZoomValue)
    {
      // The percent is the first ZoomParameter.DefaultDefZoomValues entry times 100, divided by
      // the Max_ − Min_ span.
      return ZoomParameter.DefaultDefZoomValues[0] * 100.0 / (ZoomPar.Max_ - ZoomPar.Min_);
    }

    public virtual object Clone()
    {
      SubViewModeBaseParameters SubViewModePars = this.MemberwiseClone() as SubViewModeBaseParameters;
      // ZoomPar is cloned so that zoom changes on the copy do not reach the original.
      SubViewModePars.ZoomPar = ZoomPar.Clone() as ZoomParameter;
      if (IndividualParList != null)
      {
        SubViewModePars.IndividualParList = new List<IndividualParametersBase>();
        foreach (IndividualParametersBase o in IndividualParList)
          SubViewModePars.IndividualParList.Add(o.Clone() as IndividualParametersBase);
        // The active entry is found by reference in the original list, and the clone at the same
        // index becomes the copy's active entry. If it is not found, the reference copied by
        // MemberwiseClone stays.
        Int32 activeIdx = IndividualParList.FindIndex(p => ReferenceEquals(p, ActiveIndPars));
        if (activeIdx >= 0)
          SubViewModePars.SetActiveIndPars(SubViewModePars.IndividualParList[activeIdx]);
      }
      else
        SubViewModePars.IndividualParList = null;
      return SubViewModePars;
    }

    public override string ToString()
    {
      // Returns only the mode's name.
      return SubViewMode.ToString();
    }
  }
}
