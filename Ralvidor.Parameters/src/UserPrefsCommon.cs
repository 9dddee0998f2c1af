/*
 * Holds shared user preference types: an extension that turns single navigation page flags on or
 * off, and the XML-serialized print settings. PrintParameters keeps enum and list values in
 * XmlIgnore fields and exposes them to the serializer through int and int-array proxy properties.
 * Validate, reached through IParametersBase, repairs orientation, the reject percentage, margins
 * and the patient info code list. GetMargin calls ValidateMargins before reading, so a read can
 * also reset the margin table. Clone copies the margin arrays, interval preferences and code list,
 * so the copy can be edited on its own.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using Ralvidor.CommonData;
using System.Drawing;
using System.Xml;
using Ralvidor.Essentials;

namespace Ralvidor.Parameters
{
  // ================================================================================
  public static class NavigationBarPageTypeExtentions
  {
    /// <summary>
    /// Returns the changed flag set and leaves the argument alone, so callers must store the
    /// result. Example: pages 0b0111 with pageType 0b0010 and State false gives 0b0101; with State
    /// true the set stays 0b0111.
    /// </summary>
    public static NavigationBarPageType SwitchPage(this NavigationBarPageType pages,
      NavigationBarPageType pageType, bool State)
    {
      NavigationBarPageType Result = pages;
      if (!State)
        Result = (NavigationBarPageType)((uint)pages & (~(uint)pageType));
      else
        Result = pages | pageType;
      return Result;
    }
  }

  //============================================
  public class PrintParameters : IParametersBase, ICloneable
  {
    [XmlAttribute(AttributeName = "Printer")]
    public string PrinterName;
    [XmlAttribute(AttributeName = "Orientation")]
    public int OrientationMode;
    // ---------------------------------------------
    [XmlAttribute(AttributeName = "LineWidth")]
    public LineWidthPrintMode LineWidthMode = LineWidthPrintMode.Normal;
    [XmlAttribute(AttributeName = "TimeGrid")]
    public bool DrawTimeGrid = true;
    [XmlAttribute(AttributeName = "Axis")]
    public bool DrawAxises = true;
    [XmlAttribute(AttributeName = "ScaleMark")]
    public bool DrawScaleMark = true;
    [XmlAttribute(AttributeName = "Logo")]
    public bool DrawLogo = true;
    [XmlAttribute(AttributeName = "LogoText")]
    public string LogoText = "Ralvidor Co. Ltd.";

    [XmlIgnore]
    public ColorAppearancePrintMode ColorMode;
    [XmlIgnore]
    public ChannelPanelPrintMode ChannelPanelMode = ChannelPanelPrintMode.Standard;
    [XmlAttribute(AttributeName = "ChannelsOnEveryPage")]
    public bool ChannelsOnEveryPage = true;
    [XmlAttribute(AttributeName = "Ruler")]
    public bool ChannelsRulerEnabled = true;
    [XmlIgnore]
    public ChannelInfoPrintMode ChannelInfoMode = ChannelInfoPrintMode.Name;
    [XmlAttribute(AttributeName = "ChannelMode")]
    public int __ChannelPaneloMode { get { return (int)this.ChannelPanelMode; } set { ChannelPanelMode = (ChannelPanelPrintMode)value; } }
    /// <summary>
    /// The value passes through byte in both directions, so an attribute value of 260 reads back as
    /// 4.
    /// </summary>
    [XmlAttribute(AttributeName = "ChannelInfo")]
    public int __ChannelInfoMode { get { return (byte)this.ChannelInfoMode; } set { ChannelInfoMode = (ChannelInfoPrintMode)(byte)value; } }

    [XmlAttribute(AttributeName = "ColorMode")]
    public int __ColorMode { get { return (int)this.ColorMode; } set { ColorMode = (ColorAppearancePrintMode)value; } }

    /// <summary>
    /// Derived from ColorMode and never stored. Both this and ColorBackground are false for any
    /// ColorMode other than Gray or Color.
    /// </summary>
    [XmlIgnore]
    public bool GrayScale { get { return this.ColorMode == ColorAppearancePrintMode.Gray; } }
    [XmlIgnore]
    public bool ColorBackground { get { return this.ColorMode == ColorAppearancePrintMode.Color; } }

    // ---------------------------------------------
    [XmlAttribute(AttributeName = "PatientData")]
    public bool DrawPatientData = true;
    [XmlAttribute(AttributeName = "SessionData")]
    public bool DrawSessionData = true;
    [XmlAttribute(AttributeName = "PageData")]
    public bool DrawPageData = true;
    [XmlAttribute(AttributeName = "Frame")]
    public int EEGFrameMode = 1;

    [XmlIgnore]
    public InfoDataPrintMode InfoDataPosition;
    [XmlAttribute(AttributeName = "InfoData")]
    public int __InfoDataPosition { get { return (int)this.InfoDataPosition; } set { InfoDataPosition = (InfoDataPrintMode)value; } }
    [XmlAttribute(AttributeName = "PatDataCode")]
    public int[] __PatInfoIDCode
    {
      // Returns null rather than an empty array when the list is null or empty, so an empty list
      // and a missing one look the same in XML.
      get
      {
        if (this.PatInfoIDCodeList != null && this.PatInfoIDCodeList.Count > 0)
        {
          int[] Res = new int[this.PatInfoIDCodeList.Count];
          for (int i = 0; i < this.PatInfoIDCodeList.Count; i++)
            Res[i] = this.PatInfoIDCodeList[i];
          return Res;
        }
        else
          return null;
      }
      set
      {
        // Null or an empty array leaves the list null, and Validate later replaces it with the
        // default code list.
        this.PatInfoIDCodeList = null;
        if (value != null && value.Length > 0)
        {
          this.PatInfoIDCodeList = new List<int>();
          for (int i = 0; i < value.Length; i++)
            this.PatInfoIDCodeList.Add(value[i]);
        }
      }
    }
    [XmlIgnore]
    public List<int> PatInfoIDCodeList;

    // ---------------------------------
    [XmlAttribute(AttributeName = "InsitutionInsulated")]
    public bool InsitutionInsulated = false;

    [XmlAttribute(AttributeName = "StrictInterval")]
    public bool StrictInterval = true;
    [XmlAttribute(AttributeName = "RejectInterval")]
    public int RejectIntervalPercent =  10;
    [XmlElement(ElementName = "IntervalPrefs")]
    public IntervalPreferences IntervalPrefs;
    // -----------------------------------------------------
    [XmlAttribute(AttributeName = "LeadFrame")]
    public int LeadFrameMode = 0;

    // ---------------------------------
    // Page Margins
    [XmlElement(ElementName = "Margins")]
    public PrintPageMargin[] Margins;
    [XmlIgnore]
    public PrintPageMargin[] localmargins;

    /// <summary>
    /// Page size, hardware offsets, resolution and paper sizes are excluded from XML, so
    /// deserialization does not restore them.
    /// </summary>
    [XmlIgnore]
    public double PageWidthInch;
    [XmlIgnore]
    public double PageHeightInch;
    [XmlIgnore]
    public double PageHardOffsetLeftInch;
    [XmlIgnore]
    public double PageHardOffsetTopInch;
    [XmlIgnore]
    public double PageResolutionX;
    [XmlIgnore]
    public double PageResolutionY;

    [XmlIgnore]
    public double paperLongSize;
    [XmlIgnore]
    public double paperShortSize;

    [XmlIgnore]
    public const int MarginCount = 4;

    [XmlIgnore]
    public const int OrientationCount = 2;
    // ---------------------------------
    public static double MarginToPercent(double Value, double PaperSize)
    {
      // Example: a margin of 21 on a paper size of 210 gives 10 percent. A PaperSize of zero gives
      // infinity or NaN rather than an exception.
      return Value * 100.0 / PaperSize;
    }
    // ---------------------------------
    public static double PercentToMargin(double Value, double PaperSize)
    {
      // Reverses MarginToPercent: 10 percent of 210 gives 21.
      return PaperSize * Value / 100.0;
    }
    // ---------------------------------
    #region IParametersBase Members

    void IParametersBase.Validate(bool ForceReset)
    {
      // Missing IntervalPrefs gets a new instance, an orientation other than 0 or 1 falls back to
      // 0, and a reject percentage of zero or below becomes 10; larger values are not capped.
      if (this.IntervalPrefs == null)
        this.IntervalPrefs = new IntervalPreferences();
      if (this.OrientationMode != 0 && this.OrientationMode != 1)
        this.OrientationMode = 0;
      if (this.RejectIntervalPercent <= 0)
        this.RejectIntervalPercent = 10;

      this.ValidateMargins();

      // An absent or empty code list is filled with a fixed default set of eight codes. A
      // non-empty list is kept exactly as it is.
      if (this.PatInfoIDCodeList == null || this.PatInfoIDCodeList.Count == 0)
      {
        this.PatInfoIDCodeList = new List<int>();
        this.PatInfoIDCodeList.Add(0x1004);
        this.PatInfoIDCodeList.Add(1);
        this.PatInfoIDCodeList.Add(3);
        this.PatInfoIDCodeList.Add(16);
        this.PatInfoIDCodeList.Add(14);
        this.PatInfoIDCodeList.Add(15);
        this.PatInfoIDCodeList.Add(513);
        this.PatInfoIDCodeList.Add(515);
      }
    }

    #endregion
    public double GetMargin(int Index, int Orientation = -1, bool InternalRequest = false)
    {
      // Orientation -1 means the current OrientationMode. An out-of-range orientation, or an index
      // outside 0 to 3, is replaced by 0 instead of throwing, so a bad index reads the first
      // margin.
      if (Orientation == -1)
        Orientation = this.OrientationMode;
      if (Orientation < 0 || Orientation > 1)
        Orientation = 0;
      if (Index < 0 ||
        Index > 3)
        Index = 0;
      // Validating first ensures there are two orientations with four values each before indexing,
      // which may replace stored margins with defaults.
      this.ValidateMargins();
      return this.Margins[Orientation].Value[Index];
    }
    public void ValidateMargins()
    {
      bool NewDefs = false;
      if (null == this.Margins)
        NewDefs = true;
      else if (this.Margins.Length != 2)
        NewDefs = true;
      // A null or wrong-length outer array is replaced by a new two-element array. NewDefs is
      // already true in that case, so the default values below are filled in too.
      if (NewDefs)
        this.Margins = new PrintPageMargin[2];
      if (null == this.Margins[0].Value)
        NewDefs = true;
      else if (this.Margins[0].Value.Length != 4)
        NewDefs = true;
      if (null == this.Margins[1].Value)
        NewDefs = true;
      else if (this.Margins[1].Value.Length != 4)
        NewDefs = true;
      // If either orientation is missing or has the wrong length, both are reset, so a valid
      // orientation 0 is overwritten when only orientation 1 is bad.
      if (NewDefs)
      {
        this.Margins[0].Value = new double[4];
        this.Margins[0].Value[0] = 10.1;
        this.Margins[0].Value[1] = 6.734;
        this.Margins[0].Value[2] = 9.52;
        this.Margins[0].Value[3] = 9.52;
        this.Margins[1].Value = new double[4];
        this.Margins[1].Value[0] = 14.286;
        this.Margins[1].Value[1] = 9.52;
        this.Margins[1].Value[2] = 6.734;
        this.Margins[1].Value[3] = 6.734;
      }
    }

    #region ICloneable Members
    public object Clone()
    {
      // The memberwise clone shares references. Margins, IntervalPrefs and PatInfoIDCodeList are
      // copied again below, but localmargins stays shared with the original.
      PrintParameters ClonedObject = (PrintParameters)this.MemberwiseClone();
      if (this.Margins != null)
      {
        // Each margin's Value array is copied element by element. An entry whose Value is null is
        // left without values in the copy.
        ClonedObject.Margins = new PrintPageMargin[this.Margins.Length];
        for (int i = 0; i < ClonedObject.Margins.Length; i++)
          if (this.Margins[i].Value != null)
          {
            ClonedObject.Margins[i].Value = new double[this.Margins[i].Value.Length];
            for (int j = 0; j < this.Margins[i].Value.Length; j++)
              ClonedObject.Margins[i].Value[j] = this.Margins[i].Value[j];
          }
      }
      else
        ClonedObject.Margins = null;

      if (this.IntervalPrefs != null)
        ClonedObject.IntervalPrefs = this.IntervalPrefs.Clone() as IntervalPreferences;
      else
        ClonedObject.IntervalPrefs = null;

      // The integers are copied into a new list. A null list stays null, as MemberwiseClone left
      // it.
      if (this.PatInfoIDCodeList != null)
        ClonedObject.PatInfoIDCodeList = new List<int>(this.PatInfoIDCodeList);

      return ClonedObject;
    }
    #endregion
  }

}
