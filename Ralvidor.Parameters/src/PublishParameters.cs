/*
 * Keeps a list of publish parameter items, each keyed by a PublishParametersType, and hands out
 * the first item of a requested type, optionally creating it with type-specific default flags and
 * zoom. Lookups read ParamItemList directly, so the explicit IParametersBase.Validate must have
 * produced a list first. Items returned by GetParametersSet are the list's own instances, so edits
 * to them persist, while a missing type without creation yields a detached item of type None.
 * Clone copies the list item by item, so the copy and the original can change independently.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Windows.Forms;
using System.Xml.Serialization;

using Ralvidor.CommonData;
using DI = Ralvidor.CommonData.PublishParametersType;

namespace Ralvidor.Parameters
{
  public class PublishParameters: IParametersBase, ICloneable
  {
    [XmlElement]
    public List<PublishParametersItem> ParamItemList;

    public PublishParameters()
    {

    }

    private PublishParametersItem CreateParametersSet(PublishParametersType SetType)
    {
      // Every type starts with user interaction, warnings and image display. The checks below then
      // add or remove flags for particular types.
      PublishParametersItem Pp = new PublishParametersItem(SetType);
      Pp.Flags = PublishParametersFlags.UserInteraction | 
        PublishParametersFlags.WarningMessage | 
        PublishParametersFlags.ImageDisplay;

      // This is a bit test, not an equality test, so every type sharing the SLICE_LAYOUT bit gets
      // tile merging and runs without interaction or warnings.
      if ((SetType & PublishParametersType.SLICE_LAYOUT) > 0)
      {
        Pp.Flags |= PublishParametersFlags.SliceTileMerger;
        //interaction
        Pp.Flags &= ~PublishParametersFlags.UserInteraction;
        //warn msg
        Pp.Flags &= ~PublishParametersFlags.WarningMessage;          
      }
      // For example, the slide view ends up with UserInteraction, ImageDisplay, SliceTileMerger,
      // AutoAdvance and LoopPlayback.
      if (SetType == DI.PUBLISH_SLIDE_VIEW)
      {
        //warn msg
        Pp.Flags &= ~PublishParametersFlags.WarningMessage;
        Pp.Flags |= PublishParametersFlags.SliceTileMerger;
        Pp.Flags |= PublishParametersFlags.AutoAdvance;
        Pp.Flags |= PublishParametersFlags.LoopPlayback;
      }
      switch (SetType)
      {
        // Image outputs only lose ImageDisplay. They break before the default case, so their
        // ZoomFactor is left unchanged.
        case DI.PUBLISH_IMAGE_BMP:
        case DI.PUBLISH_IMAGE_JPG:
        case DI.PUBLISH_IMAGE_METAFILE:
        //image display
        Pp.Flags &= ~PublishParametersFlags.ImageDisplay;
        break;

        case DI.PUBLISH_SLIDE_VIEW:       
        Pp.TrendSubTitleEnabled = false;
        Pp.ZoomFactor = 80f;
        break;

        // This removes the merger flag that the SLICE_LAYOUT bit test above may have added.
        case DI.PUBLISH_SLICE_LAYOUT_SINGLE:
        Pp.Flags &= ~PublishParametersFlags.SliceTileMerger;
        break;

        // Every type not listed above, including the other slice layouts, gets a zoom of 60.
        default:
        Pp.ZoomFactor = 60f;
        break;
      }

      return Pp;
    }

    /// <summary>
    /// Если существуют несколько PublishParameters одного типа, возвращается индекс первого
    /// </summary>
    public int GetParametersItemIndex(PublishParametersType SetType, bool CreateIfAbsent)
    {
      // This is a linear search, so if a type occurs more than once, later duplicates are never
      // returned.
      for(int n = 0; n< ParamItemList.Count; n++)
      {
        if (ParamItemList[n].SetType == SetType)
          return n;
      }
      if(CreateIfAbsent)
      {
        // The new default item is appended, so its index is the last one.
        PublishParametersItem PS = CreateParametersSet(SetType);
        ParamItemList.Add(PS);
        return ParamItemList.Count - 1;
      }
      return -1;
    }

    public PublishParametersItem GetParametersSet(PublishParametersType SetType, bool CreateIfAbsent)
    {
      int n = GetParametersItemIndex(SetType, CreateIfAbsent);
      // This range check also rejects the -1 that comes back when the type is absent and creation
      // was not asked for.
      if (n >= 0 && n < ParamItemList.Count)
      {
        PublishParametersItem PS = ParamItemList[n];
        // Only items found in the list are validated. The fallback below is never added to the
        // list.
        PS.Validate();
        return PS;
      }
      else return new PublishParametersItem(PublishParametersType.None);
    }

    public PublishParametersItem GetParametersItemByIndex(int index)
    {
      if (index >= 0 && index < ParamItemList.Count)
        return ParamItemList[index];
      else
        return new PublishParametersItem(PublishParametersType.None);
    }

    /// <summary>
    /// An out-of-range index is silently ignored.
    /// </summary>
    public void SetParametersItemByIndex(int index, PublishParametersItem paramSet)
    {
      if (index >= 0 && index < ParamItemList.Count)
        ParamItemList[index] = paramSet;
    }

    public void UpdateParametersItem(PublishParametersItem item)
    {
      if (item != null)
      {
        // A default slot is created first if needed, so after this call the list always holds the
        // given item for its type.
        int idx = GetParametersItemIndex(item.SetType, true);
        if (idx >= 0 && idx < ParamItemList.Count)
          ParamItemList[idx] = item;
      }
    }

    void IParametersBase.Validate(bool ForceReset)
    {
      // ForceReset discards every stored item, not only a null list.
      if (ParamItemList == null || ForceReset)
        ParamItemList = new List<PublishParametersItem>();
    }

    virtual public object Clone()
    {
      // MemberwiseClone shares the list reference, so the list is replaced here with clones of
      // each item.
      PublishParameters Pp = this.MemberwiseClone() as PublishParameters;
      if (ParamItemList != null)
      {
        Pp.ParamItemList = new List<PublishParametersItem>();
        foreach (PublishParametersItem Item in ParamItemList)
          Pp.ParamItemList.Add(Item.Clone() as PublishParametersItem);
      }
      else
        Pp.ParamItemList = null;
      return Pp;
    }
  }
}
