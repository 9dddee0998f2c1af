/*
 * Stores main layout settings for a layout type, mainly the navigation bar's visibility, mode,
 * expanded pages and timer mode, as XML attributes. The three navigation enums are marked
 * XmlIgnore. They are written and read through string properties that convert them with
 * CommonProc.DWORDToStr and StrToDWORD, passing 16 as the second argument.
 */
using System;
using System.Xml.Serialization;
using Ralvidor.CommonData;


namespace Ralvidor.Parameters
{
  public class MainLayoutParametersSet : ICloneable
  {
    // -------------------------------------------------------------------
    [XmlAttribute(AttributeName = "SetType")]
    public LayoutType SetType = LayoutType.Asquisition;
    // -------------------------------------------------------------------
    [XmlAttribute(AttributeName = "Nav")]
    public bool _NavigatorVisible = false;
    /// <summary>
    /// Serialized only through the NavMode string property below, never directly.
    /// </summary>
    [XmlIgnore]
    public NavigationBarMode _NavigatorMode = NavigationBarMode.Full;
    [XmlAttribute(AttributeName = "NavMode")]
    public string __NavigatorMode
    {
      get { return CommonData.CommonProc.DWORDToStr(unchecked((UInt32)_NavigatorMode), 16); }
      set 
      {
        // The parsed value is cut to 16 bits inside unchecked, so a parsed 0x10003 becomes 3
        // instead of throwing. The pages and timer setters cast the full 32-bit value.
        _NavigatorMode = unchecked((NavigationBarMode)(ushort)CommonData.CommonProc.StrToDWORD(value, 16));
      }
    }
    // -------------------------------------------------------------------
    [XmlIgnore]
    public NavigationBarPageType _NavigatorPagesExpanded = NavigationBarPageType.All;
    [XmlAttribute(AttributeName = "NavPages")]
    public string __PagesExpanded
    {
      get { return CommonData.CommonProc.DWORDToStr((UInt32)_NavigatorPagesExpanded, 16); }
      set
      {
        _NavigatorPagesExpanded = (NavigationBarPageType)CommonData.CommonProc.StrToDWORD(value, 16);
      }
    }
    // -------------------------------------------------------------------
    [XmlIgnore]
    public NavigationBarTimerMode _NavigatorTimerMode = NavigationBarTimerMode.Manual;
    [XmlAttribute(AttributeName = "NavTimerMode")]
    public string __NavigatorTimerMode
    {
      get { return CommonData.CommonProc.DWORDToStr((UInt32)_NavigatorTimerMode, 16); }
      set
      {
        _NavigatorTimerMode = (NavigationBarTimerMode)CommonData.CommonProc.StrToDWORD(value, 16);
      }
    }
    // -------------------------------------------------------------------
    #region ICloneable Members

    public object Clone()
    {
      // The navigation fields hold bool and enum values, so the copy does not share them with the
      // original.
      return this.MemberwiseClone();
    }

    #endregion
  }
}
