/*
 * Row data for UID editors: a pair of electrode UIDs with their display names, a joint type, and
 * separate fore colors for the two UID columns. The IsUsing and IsValid answers decide which color
 * set UpdateHighlights applies. SwapIfRequired is a hook for derived rows.
 */
using System.Drawing;
using System.ComponentModel;
using Ralvidor.CommonData;

namespace Ralvidor.EEG9.GridEditor
{
  /// <summary>
  /// Базовый класс хранения данных для UID-редакторов
  /// </summary>
  internal class UIDGridEditorObject: GridEditorObject
  {

    /// <summary>
    /// Только необходимость использования строки. Если false, то цвета другие.
    /// </summary>
    public bool Using { get; set; }

    [Browsable(false)]
    public Ralvidor.Essentials.UID PrimaryUID { get; set; }
    public string PrimaryUIDName { get; set; }
    [Browsable(false)]
    public Ralvidor.Essentials.UID SecondaryUID { get; set; }
    public string SecondaryUIDName { get; set; }
    [Browsable(false)]
    public LeadJointType JointType;

    [Browsable(false)]
    public Color PrimaryForeColor;
    [Browsable(false)]
    public Color SecondaryForeColor;

    /// <summary>
    /// The base version keeps the order and reports false.
    /// </summary>
    public virtual bool SwapIfRequired()
    {
      return false;
    }
    
    /// <summary>
    /// When Using is false, UpdateHighlights gives the row the non-active colors.
    /// </summary>
    public override bool IsUsing()
    {
      return Using;
    }

    public override bool IsValid()
    {
      return JointType.IsValid();
    }

    public UIDGridEditorObject() : base()
    {
    }
    
  }
}
