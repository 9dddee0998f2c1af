/*
 * Abstract XML-serializable base for slice layout settings, with plot and topo subclasses declared
 * as includes. It holds one sub-view-mode parameter object per GlobalSubViewMode. These are
 * fetched, or created with defaults, through the generic getter, and one of them can be marked as
 * active. Of the members declared here, only SubViewModeParsList and the ViewMode attribute are
 * written to XML; the display, color and size fields are runtime state. Clone rebuilds the
 * sub-view list from clones of its entries.
 */
using System;
using System.Xml;
using System.Xml.Serialization;
using System.Drawing;
using System.Linq;

using Ralvidor.CommonData;
using System.Windows.Forms;
using System.Collections.Generic;

namespace Ralvidor.Parameters
{
  /// <summary>
  /// The included subclasses let XmlSerializer read and write the derived types under this base.
  /// </summary>
  [XmlType("BaseSlice")]
  [XmlInclude(typeof(SliceLayoutPlotParameters))]
  [XmlInclude(typeof(SliceLayoutTopoParameters))]
  public abstract class SliceLayoutBaseParameters : ICloneable
  {
    [XmlElement(ElementName = "SubView")]
    public List<SubViewModeBaseParameters> SubViewModeParsList;

    /// <summary>
    /// Finds the first entry whose SubViewMode matches. If that entry is not of type T, the cast
    /// gives null and the entry is replaced by a new T with defaults.
    /// A missing entry is created with defaults and added to the list.
    /// </summary>
    public T GetSubViewModeParameters<T>(ProcessingType ProcType, GlobalSubViewMode SubViewMode)
      where T : SubViewModeBaseParameters, new()
    {
      T tRes = default(T);
      // The list may still be null, for example after deserializing XML without SubView elements,
      // so it is created on demand.
      if(SubViewModeParsList == null)
        SubViewModeParsList = new List<SubViewModeBaseParameters>();

      foreach(SubViewModeBaseParameters p in SubViewModeParsList)
      {
        if(p.SubViewMode == SubViewMode)
        {
          // Only the first entry with the matching mode is considered, even if a later one has the
          // right type.
          tRes = p as T;
          break;
        }
      }
      if(tRes == null)
      {
        tRes = new T();
        tRes.SetSubViewMode(SubViewMode);
        tRes.SetDefaults(ProcType);
        // An entry that failed the cast is replaced at its own index, so list order is kept and no
        // second entry for the mode is added.
        int idx = SubViewModeParsList.FindIndex(q => q.SubViewMode == SubViewMode);
        if (idx >= 0)
          SubViewModeParsList[idx] = tRes;
        else
          SubViewModeParsList.Add(tRes);
      }
      return tRes;
    }

    public SubViewModeBaseParameters GetSubViewModeParameters()
    {
      // Returns the first entry whatever its mode, or null when the list is null or empty.
      return (SubViewModeParsList != null && SubViewModeParsList.Count > 0)?SubViewModeParsList[0] : null;
    }

    [XmlIgnore]
    public SubViewModeBaseParameters ActiveSubViewModePars { get; protected set; }

    protected virtual void SetActiveSubViewMode(SubViewModeBaseParameters ActiveSubViewModePars)
    {
      this.ActiveSubViewModePars = ActiveSubViewModePars;
    }

    /// <summary>
    /// Empty in the base class; only overrides select a mode-specific entry.
    /// </summary>
    public virtual void ActivateSubViewMode(ProcessingType ProcType, GlobalSubViewMode SubViewMode)
    { }

    public virtual void ActivateSubViewMode()
    {
      // Activates the first list entry, which makes the active entry null when there are no
      // entries.
      SetActiveSubViewMode(GetSubViewModeParameters());
    }

    //-----------------

    [XmlIgnore] 
    public int MagnifiedElementIndex = 1; //start from 1!

    /// <summary>
    /// Like MagnifiedElementIndex, this index is 1-based.
    /// </summary>
    [XmlIgnore] 
    public int MagnifiedElementLayerIndex = 1;  //start from 1!

    //---------------------colors----
    [XmlIgnore]   public Color ZeroColor = Color.FromArgb(0, 0, 0, 0);
    [XmlIgnore]   public int ZeroDataIndex;

    [XmlIgnore] public bool BandColoredRuler = true;

    [XmlIgnore]   public int NumberConvertFactorIndex;

    [XmlIgnore]   public int UnitsConvertFactorIndex;

    [XmlIgnore]   public int TitleSymbolHeight;
    [XmlIgnore]   public int ScaleSymbolHeight;
    [XmlIgnore]   public int ScaleSymbolWidth;
    [XmlIgnore]   public int BigFontSymbolHeight;
    [XmlIgnore]   public int PlotScaleTicLength;

    [XmlIgnore]   public Color[] BandPalette;
    [XmlIgnore]   public int BandControlMode;

    //-------------------------------

    public SliceLayoutBaseParameters()
    { }

    public virtual void Validate()
    { }

    public virtual void SetMandatory()
    { }


    public virtual void SetDefaults()
    { }

    [XmlIgnore]
    public GlobalProcessingViewMode ViewMode { get; private set; }

    /// <summary>
    /// ViewMode has a private setter, which XmlSerializer cannot use, so this public read/write
    /// property carries it as the ViewMode attribute.
    /// </summary>
    [XmlAttribute(AttributeName = "ViewMode")]
    public GlobalProcessingViewMode __viewMode
    {
      get { return ViewMode; }
      set
      {
        ViewMode = value;
      }
    }

    public void SetSliceLayoutViewMode(GlobalProcessingViewMode ViewMode)
    {
      this.ViewMode = ViewMode;
    }

    public virtual object Clone()
    {
      // MemberwiseClone copies value fields and references. The sub-view list is then rebuilt from
      // clones of each entry, so the copy's entries can change independently.
      SliceLayoutBaseParameters Parameters = (SliceLayoutBaseParameters)this.MemberwiseClone();
      if (SubViewModeParsList != null)
      {
        Parameters.SubViewModeParsList = new List<SubViewModeBaseParameters>();
        foreach (SubViewModeBaseParameters p in SubViewModeParsList)
          Parameters.SubViewModeParsList.Add(p.Clone() as SubViewModeBaseParameters);
      }
      else
        Parameters.SubViewModeParsList = null;
      return Parameters;
    }
  }
}
