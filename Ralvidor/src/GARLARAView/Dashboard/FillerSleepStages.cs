/*
 * Draws sleep stages as a stepped curve across the slot. Each stage cluster gets a faint fill and
 * a horizontal line at a height taken from the stage's level as a percentage, joined by a vertical
 * line to the previous cluster. LastX and LastY carry the previous cluster's end and height from
 * one DrawSingleCluster call to the next. PrepareScaling builds the matching ruler, with one
 * labelled level per stage entry at the same percentage of the target height.
 */
using System.Collections.Generic;
using System.Drawing;

using Ralvidor.ObsaNor.Depository;
using Ralvidor.CommonData;

namespace Ralvidor.GARLARAView.Dashboard
{
  class FillerSleepStages : FillerIntervalClustered
  {
    /// <summary>
    /// The render scope is Whole | Browse, 0x22.
    /// </summary>
    public FillerSleepStages(DashScaling Scaling, FillerGroupingParameters Grouping = null)
      : base(Scaling, Grouping, FillerRenderScope.Whole | FillerRenderScope.Browse)
        {
        }

    protected override void DrawSingleCluster(Graphics g, int X1, int X2, int Y1, int Y2, uint col, TailCluster cluster, SectionDrawMode DrawMode)
      {
      SleepStageEntry E = Slot.Board.MasterPlot.GetSleepStageEntry(cluster.ID);
      // Stages the master plot has no entry for are skipped.
      if(E == null)
        return;
      uint transparent = 0x1B000000;
      // Level is a percentage of the cluster's height: with Y1 10, Y2 109 and level 50, Y is 50 +
      // 10 - 1 = 59.
      int Y = CommonProc.FloorDown(((double)E.Level * (Y2 - Y1 + 1)) / 100) + Y1 - 1;
      // Keeps the stage colour's RGB and replaces its alpha with 0x1B, giving a faint fill.
      uint col2 = E.Color.ToUint() & 0x00FFFFFF | transparent;
      FillSection(g, X1, X2, Y1, Y2, col2, SectionDrawMode.Solid);
      // A connector is drawn only when this cluster starts exactly where the last one ended and
      // the levels differ; when it goes down, it starts one pixel below LastY.
      if((X1 - LastX) == 0)
        if(LastY > Y)
          g.DrawLine(ContourPen, LastX, LastY, X1, Y);
        else if(LastY < Y)
          g.DrawLine(ContourPen, LastX, LastY + 1, X1, Y);
      // Clusters wider than one pixel get a level line two pixels thick, at Y and at Y - 1.
      if(X2 - X1 > 1)
      {
          g.DrawLine(ContourPen, X1, Y, X2, Y);
          g.DrawLine(ContourPen, X1, Y - 1, X2, Y - 1);
      }
      LastX = X2;
      LastY = Y;
      }

    /// <summary>
    /// Replaces any earlier scale parameters with a single set, and returns at once when the filler
    /// has no scaling.
    /// </summary>
    public override void PrepareScaling(TrendSlotLayout Layout)
      {
      
      if(this.Scaling == null)
        return;
      this.Scaling.Params = new List<ScaleParameters>();
      ScaleParameters P = GetStandardScaling(Layout, 1.0f);
      
      P.ScaleMode = VerticalScaleMode.VSM_NON_DECIMAL;

      P.Levels = new List<RulerLevel>();
      if(Slot.Board.BoundSession.Parameters.SleepStages != null)
        foreach(SleepStageEntry E in Slot.Board.BoundSession.Parameters.SleepStages.Entries)
          {
          // Uses the same percentage mapping as the drawing: level 25 with TargetHeight 200 gives
          // 50.
          int v = CommonProc.FloorDown((E.Level * P.TargetHeight) / 100.0);
          P.Levels.Add(new RulerLevel(E.IdentificationNameShort, v));
          }
      // The ruler starts below the highlight margin and the border, measured from the top of the
      // virtual rectangle.
      P.TargetY = Slot.MarginHighlightWideness + Slot.BorderThickness + VirtualRect.Top;
      P.RulerAttributes = ScaleDrawAttributes.DirectionDown | ScaleDrawAttributes.GridAlignRight | ScaleDrawAttributes.ValueAlignRight;
      P.GridAttributes = ScaleDrawAttributes.DirectionDown | ScaleDrawAttributes.GridAlignFill;
      Scaling.Params.Add(P);
      }   
  }
}
