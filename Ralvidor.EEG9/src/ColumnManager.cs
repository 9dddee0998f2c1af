/*
 * Keeps the ordered list of processing columns and turns frequency bands into band columns whose
 * expressions are registered in the shared ExpressionArray. AddColumn gives each column its
 * position in List as Index. BandToColumn builds a column but does not add it, and ExprArray must
 * be assigned before it is called because both of its branches add to it. CountColumns recomputes
 * the three enabled counters from each column's EnabledState flags, so it has to be run again
 * after List changes.
 */
using Ralvidor.CommonData;
using Ralvidor.Essentials;
using System;
using System.Collections.Generic;



namespace Ralvidor.EEG9
{
  public class ColumnManager
  {

    public List<ProcessingColumnBase> List;

    public double OverallColumnMax = 0;
    public double OverallColumnMin = 0;
    public double OverallColumnAverage = 0;
    public double OverallMasterColumnMax = 0;
    public double OverallMasterColumnMin = 0;
    public double OverallMasterColumnAverage = 0;

    public ExpressionArray ExprArray;

    public void AddColumn(ProcessingColumnBase Col)
    {
      // Index is the count before the add, so it equals the column's position: the first column
      // gets 0, the second 1.
      Col.Index = List.Count;
      List.Add(Col);
    }


    public ProcessingColumnBand BandToColumn(Band band, int Index)
    {
      if (band == null)
        return null;

      ProcessingColumnBand l_NewColumn = new ProcessingColumnBand();
      l_NewColumn.Index = Index;
      l_NewColumn.EnabledState = band.EnabledState;
      l_NewColumn.From = band.From;
      l_NewColumn.To = band.To;
      // Reversed ranges are swapped so that From <= To; a band given as 30..8 becomes 8..30.
      if (l_NewColumn.From > l_NewColumn.To)
      {
        double t = l_NewColumn.From;
        l_NewColumn.From = l_NewColumn.To;
        l_NewColumn.To = t;
      }

      l_NewColumn.Units = MeasureUnits.Hz;
      l_NewColumn.Color = (ColorStorage)band.Color.Clone();

      string l_VariableID = band.VariableID;
      // Bands without their own variable ID get one generated from Index, zero-padded to two
      // digits: Index 3 gives X03, Index 12 gives X12.
      if (string.IsNullOrEmpty(l_VariableID))
        l_VariableID = "X" + Index.ToString("D2");

      bool HasExpression = !string.IsNullOrEmpty(band.FullExpressionStr);
      // Expression bands use the expression text as description and show "-" as title. Plain bands
      // still get a constant "0" expression, so every column owns an Expression registered under
      // its variable ID, and they use the band's name and description.
      if (HasExpression)
      {
        l_NewColumn.Expr = new Expression(band.FullExpressionStr, band.FullExpressionStr, l_VariableID, ExprArray);
        ExprArray.Add(l_NewColumn.Expr);

        l_NewColumn.ExpressionMode = true;
        l_NewColumn.Description = band.FullExpressionStr;
        l_NewColumn.Title = "-";
      }
      else
      {
        l_NewColumn.Expr = new Expression("0", "0", l_VariableID,  ExprArray);
        ExprArray.Add(l_NewColumn.Expr);
        l_NewColumn.ExpressionMode = false;
        l_NewColumn.Description = band.GetDescription(true /* ShowMinMaxIfBoth */);
        l_NewColumn.Title = band.Name;
      }


      return l_NewColumn;
    }

    public int MapsEnabledCount { get; private set; }
    public int TablesEnabledCount { get; private set; }
    public int BandsEnabledCount { get; private set; }


    public ColumnManager()
    {
      List = new List<ProcessingColumnBase>();
    }

    public Ralvidor.CommonData.Band _expressionBandLink;
    public Ralvidor.CommonData.Band ExpressionBandLink
    {
      get
      {
        return _expressionBandLink;
      }
      set
      {
        _expressionBandLink = value;
      }
    }


    /// <summary>
    /// The three flag tests are independent, so one column can count as band, map and table at
    /// once.
    /// </summary>
    public void CountColumns()
    {
      BandsEnabledCount = 0;
      MapsEnabledCount = 0;
      TablesEnabledCount = 0;
      foreach (ProcessingColumnBase l_Column in List)
      {
        if ((l_Column.EnabledState & ColumnEnabledState.Enable) != 0)
          BandsEnabledCount++;
        if ((l_Column.EnabledState & ColumnEnabledState.MAP) != 0)
          MapsEnabledCount++;
        if ((l_Column.EnabledState & ColumnEnabledState.NUMERIC) != 0)
          TablesEnabledCount++;
      }
    }

  }



}
