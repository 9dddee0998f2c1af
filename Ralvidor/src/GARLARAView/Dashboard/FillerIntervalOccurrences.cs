/*
 * Draws the bound session's interval occurrences as highlighted sections in a dashboard trend
 * slot. Render returns at once if the session has no emitter channels, the slot has no samples, or
 * the board cannot draw occurrences. Otherwise it walks the filler's occurrence type descriptions
 * and picks a drawing path per type. Plain lists go through GetOccurrenceList and
 * DrawBackgroundHighlights, external events and media through DrawClusteredIntervalOccurrence, and
 * markers through DrawBackgroundMarkersHighlights. Slot.Board is cast to DashboardTrendsCompound
 * to reach its plot style and drawing permission.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Ralvidor.CommonData;
using Ralvidor.ObsaNor;
using Ralvidor.ObsaNor.Depository;

namespace Ralvidor.GARLARAView.Dashboard
  {
  /// <summary>
  /// Both constructors set OccurrenceRelated, so every instance is marked that way whichever base
  /// setup is used.
  /// </summary>
  public class FillerIntervalOccurrences : FillerOccurrences
    {
    public FillerIntervalOccurrences(DashScaling Scaling, FillerGroupingParameters Grouping, FillerRenderScope RenderScope)
      : base(Scaling, Grouping, RenderScope)
      {
      OccurrenceRelated = true;
      }

    /// <summary>
    /// Built from a list of occurrence types alone; the base receives null for its two other
    /// arguments.
    /// </summary>
    public FillerIntervalOccurrences(List<GlobalOccurrenceType> OccurrenceTypeList, FillerRenderScope RenderScope)
      : base(OccurrenceTypeList, null, null, RenderScope)
      {
      OccurrenceRelated = true;
      }
  
    /// <summary>
    /// Shades the markers' span only when the markers occurrence exists, the marker plot element's
    /// Mode is 1, and the occurrence is up to date. It draws one section from the tail's collapsed
    /// start to its collapsed stop.
    /// </summary>
    private void DrawBackgroundMarkersHighlights(Graphics g) //special case for markers
      {      
      // The section is inset by one pixel from the top and bottom of the virtual rectangle.
      int y1 = VirtualRect.Top    + 1;
      int y2 = VirtualRect.Bottom - 1;
      Int64 totalSamplesMax = Slot.TotalSamplesMax;
      DashboardTrendsCompound db = Slot.Board as DashboardTrendsCompound;
      if(db.BoundSession.Depository.MarkersOccurrence != null)
        if(db.PlotPar.Style.Element[(int)Ralvidor.Parameters.DataPlotElementType.Marker].Mode == 1)  
          if(((Occurrence)(Slot.Board.BoundSession.Depository.MarkersOccurrence)).Status == OccurrenceStatus.OS_UpToDate)
            {
            OccurrenceTail tail = ((Occurrence)(Slot.Board.BoundSession.Depository.MarkersOccurrence)).Tail;
            uint col = db.PlotPar.Style.Element[(int)Ralvidor.Parameters.DataPlotElementType.Marker].Col.ToUint();
            // Both bits of OccMask_Last_First must be set; with only one of them nothing is drawn.
            if((tail.IntervalState & (uint)IntervalInfoMask.OccMask_Last_First) == (uint)IntervalInfoMask.OccMask_Last_First)
              {
              SectionDrawMode DrawMode;
              DrawMode = SectionDrawModeExtentions.Factor(SectionDrawMode.Transparent, 85); 
              Int64 FirstOffset = tail.CollapsedOffsetStart;
              Int64 LastOffset  = tail.CollapsedOffsetStop;
              // A span that starts past the last sample is skipped, and one that ends past it is
              // clipped. With start 900, stop 1200 and TotalSamplesMax 1000, the section is drawn
              // from 900 to 1000.
              if(FirstOffset > totalSamplesMax)
                return;
              if(LastOffset > totalSamplesMax)
                LastOffset = totalSamplesMax;
              int x1 = CollapsedOffsetToX(FirstOffset);
              int x2 = CollapsedOffsetToX(LastOffset);
              FillSection(g, x1, x2, y1, y2, col, DrawMode);
              }
            }
      }

    /// <summary>
    /// The combined zone-and-epoch type gives the zones followed by the epochs. Returns null for
    /// types that have no plain list here, and the caller then draws nothing for them.
    /// </summary>
    protected virtual List<Occurrence> GetOccurrenceList(GlobalOccurrenceType OccType)
    {
        // Virtual, so a subclass can map further types. The combined case builds a new list with
        // ToList on each call, so adding or removing entries in it leaves the depository lists
        // untouched.
        switch(OccType)
        {
            case GlobalOccurrenceType.GOT_ARTIFACT_ROUGH:
                return Slot.Board.BoundSession.Depository.ArtifactList;
            case GlobalOccurrenceType.GOT_INTERVAL_PROBE:
                return Slot.Board.BoundSession.Depository.ProbeList;
            case GlobalOccurrenceType.GOT_INTERVAL_EPOCH:
                return Slot.Board.BoundSession.Depository.EpochList;
            case GlobalOccurrenceType.GOT_INTERVAL_ZONE:
                return Slot.Board.BoundSession.Depository.ZoneList;
            case GlobalOccurrenceType.GOT_INTERVAL_ZONE_AND_EPOCH:
                return Slot.Board.BoundSession.Depository.ZoneList.Concat(Slot.Board.BoundSession.Depository.EpochList).ToList();
            default:
                return null;
        }
    }
    
    public override void Render(Graphics g, bool Partial)
      {
      // Nothing is drawn for a session without emitter channels or for a slot with no samples.
      if(Slot.Board.BoundSession.Parameters.EmitterChannelCount == 0)
        return;
      if(Slot.TotalSamplesMax == 0)
        return;
      DashboardTrendsCompound db = Slot.Board as DashboardTrendsCompound;
      // Occurrences are drawn only when the trends board allows it.
      if(!db.CanDrawOccurrences)
        return;
      // With no type descriptions, the filler draws nothing.
      if(fillerOccTypeDescList != null)
        {
        foreach(FillerOccurrenceTypeDescription fillerOccTypeDesc in fillerOccTypeDescList)
          {
          // Only a whole render resets the description; a partial render keeps whatever state the
          // description holds between calls.
          if(!Partial)
            {
            fillerOccTypeDesc.Reset();
            }

         // The combined zone-and-epoch type is drawn without asking the session's possibilities;
         // every other type must be reported visible.
         if(fillerOccTypeDesc.OccType == GlobalOccurrenceType.GOT_INTERVAL_ZONE_AND_EPOCH ||
           Slot.Board.BoundSession.Possibilities.IsOccurenceTypeVisible(fillerOccTypeDesc.OccType))
            {
            switch(fillerOccTypeDesc.OccType)
              {
              // Epochs, zones and every type without its own case share this path; a null or empty
              // list from GetOccurrenceList draws nothing.
              case GlobalOccurrenceType.GOT_INTERVAL_EPOCH:
              case GlobalOccurrenceType.GOT_INTERVAL_ZONE:
              default:
                {
                List<Occurrence> list = GetOccurrenceList(fillerOccTypeDesc.OccType);
                if(list != null && list.Count > 0)
                  {
                  DrawBackgroundHighlights(g, fillerOccTypeDesc, list, Partial);
                  }
                }
                break;
              case GlobalOccurrenceType.GOT_INTERVAL_EXTERN:
                {
                // External events are drawn as one clustered occurrence with a bottom line, and
                // are skipped when the depository has none.
                if(Slot.Board.BoundSession.Depository.ExternalEventsOccurrence != null)
                  {
                  DrawClusteredIntervalOccurrence(g, Slot.Board.BoundSession.Depository.ExternalEventsOccurrence, 0, SectionDrawMode.BottomLine, Partial);
                  }
                }
                break;
              case GlobalOccurrenceType.GOT_MARKERS:
                {
                DrawBackgroundMarkersHighlights(g);
                }
                break; 
              case GlobalOccurrenceType.GOT_MEDIA:
                {
                if(Slot.Board.BoundSession.Depository.MediaOccurrenceList != null && Slot.Board.BoundSession.Depository.MediaOccurrenceList.Count > 0)
                  {
                  // Media occurrences are drawn in ascending order of their default cluster ID;
                  // occurrences without clusters are left out.
                  List<int> Vs = new List<int>();

                  foreach (GraphicOccurrence occ in Slot.Board.BoundSession.Depository.MediaOccurrenceList)
                    if (occ.Tail.Clusters != null)
                      Vs.Add(occ.Tail.Clusters.DefaultClusterID);

                  Vs.Sort();

                  // Maps a sorted cluster ID back to the position of the media occurrence that
                  // carries it as its default cluster ID.
                  int index(int P)
                    {
                      return Slot.Board.BoundSession.Depository.MediaOccurrenceList.FindIndex
                                             (
                                               (occ) =>
                                               occ.Tail.Clusters != null &&
                                               occ.Tail.Clusters.DefaultClusterID == P
                                             );

                    }

                  int Order = 0;
                  foreach (int I in Vs)
                    {
                      GraphicOccurrence gr = Slot.Board.BoundSession.Depository.MediaOccurrenceList[index(I)] as GraphicOccurrence;

                      // Media drawn later get a larger factor: rank 0 uses 85, ranks 1 to 3 use
                      // 127, 185 and 225, and rank 4 onward falls back to 85. For example, IDs 7,
                      // 2 and 5 are drawn as 2, 5, 7 with factors 85, 127 and 185.
                      SectionDrawMode DrawMode = SectionDrawModeExtentions.Factor(SectionDrawMode.MediumLine, 85);

                      switch (Order)
                        {
                          case 1:
                            DrawMode = SectionDrawModeExtentions.Factor(SectionDrawMode.MediumLine, 127);
                            break;
                          case 2:
                            DrawMode = SectionDrawModeExtentions.Factor(SectionDrawMode.MediumLine, 185);
                            break;
                          case 3:
                            DrawMode = SectionDrawModeExtentions.Factor(SectionDrawMode.MediumLine, 225);
                            break;
                        }

                      DrawClusteredIntervalOccurrence(g, gr, 0, DrawMode, Partial);
                      Order++;
                    }

                  }
                }
                break;
              }
            }
          }
        }
      }
    }
  }
