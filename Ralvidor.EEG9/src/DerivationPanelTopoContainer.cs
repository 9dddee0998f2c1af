/*
 * Prepares and draws a set of scalp topographic maps, one per component column, from spatial
 * filter weights. Initialize builds the interpolation calculator from the session's electrode
 * positions. Resize then sizes the list, fills each map with its component's electrode weights,
 * and reprojects electrodes to pixel positions when the map size changes. Draw renders one cached
 * map by index into a given rectangle, using the shared calculator, mask and map size. Initialize
 * has to run before Resize, because building the list and charging the maps both read the
 * calculator.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Ralvidor.CommonData;
using Ralvidor.Essentials;
using MapErrorCode = Ralvidor.Essentials.MapErrorCode;
using Ralvidor.ObsaNor;
using Ralvidor.Parameters;
using Ralvidor.Processing;

namespace Ralvidor.EEG9
{
  /// <summary>
  /// Контейнер с подготовленными к рисованию топограммами
  /// </summary>
  class DerivationPanelTopoContainer
  {
    Session session;

    /// <summary>
    /// Appearance handed to every map before charging; it is created only together with the
    /// calculator, so it stays null when no spatial filter is available.
    /// </summary>
    AppearanceParametersTopos AppearPar;

    /// <summary>
    /// Калькулятор интерполяции
    /// </summary>
    MapCalculator mapcalc;

    private const int MapResolution = 50;

    List<TopoInterpolation> TopoList;

    MapMask mask;

    int MapSize;

    public DerivationPanelTopoContainer(Session session)
    {
      this.session = session;
    }

    public void Initialize()
    {
      this.CreateMapCalculator();
    }

    // Создать массив топограмм, которые будем прорисовывать
    public void Resize(int Count, Rectangle GSize)
    {
      // The list is rebuilt only when the count changes, but charging runs on each call so that
      // the weights are refreshed.
      CreateTopoArray(Count);
      ChargeTopoArray();
      // The map side is 80% of the smaller rectangle side, floored and then made odd: a 200x150
      // rectangle gives min(160, 120) = 120, which becomes 121.
      float Size = (float)GSize.Width * 0.8f;
      if ((float)GSize.Height * 0.8f < Size)
      {
        Size = (float)GSize.Height * 0.8f;
      }
      int Map_Size = CommonProc.FloorDown(Size);
      if ((Map_Size % 2) == 0)
      {
        Map_Size++;
      }
      UpdateMapSize(Map_Size);
    }

    /// <summary>
    /// Получить список координат активных электродов
    /// </summary>
    /// <param name="session"></param>
    /// <returns></returns>
    List<Coordinate> GetCoordinateList(Session session)
    {
      var lst = new List<Coordinate>();

      if (session.Depository.Spacial == null)
        return lst;

      // Counts every channel that takes part in the spatial filter (MatrixIndex >= 0), electrode
      // or not, so Index is a channel's position among those channels and matches the weight index
      // read in ChargeTopoArray.
      int ch_index = 0;
      for (int i = 0; i < session.Input.Channels.Count; i++)
      {
        if (session.Depository.Spacial.MatrixIndex[i] >= 0)
        {
          var ab = session.Input.Channels[i] as InputCompositeChannel;
          // A channel is used only when its subtype has the electrode bit set and its type is
          // exactly the electrode type.
          bool ok = true;
          USTID sutid = ab.UID.GetSubType();
          if ((sutid & USTID.IT_ELECTRODE) == 0)
          {
            ok = false;
          }
          UTID utid = UIDDefaultsEx.GetType(ab.UID);
          if (utid != UTID.IT_ELECTRODE)
          {
            ok = false;
          }
          if (ok)
          {
            var el = session.Input.Commutation.GetElectrodeInstance(ab.UID, true);
            double phi = el.Coords.Phi;
            double theta = el.Coords.Theta;
            var c = new Coordinate(phi, theta);
            c.uid = ab.UID;
            c.Index = ch_index;
            lst.Add(c);
          }
          ch_index++;
        }
      }
      return lst;
    }

    /// <summary>
    /// Создать калькулятор интерполяции
    /// </summary>
    void CreateMapCalculator()
    {
      // Without a spatial filter, neither a calculator nor appearance parameters are created, and
      // later steps that test mapcalc for null skip their work.
      if (!session.Depository.SpacialFilterAvailable)
      {
        mapcalc = null;
        return;
      }
      this.mapcalc = new Ralvidor.Processing.MapCalculator();
      var coords = GetCoordinateList(session);
      int iPolynomMaxPower = Config.Data.ProcCalcPar.MapCalc.Precision;

      double ActiveElectrodeSizeFactor = 0.75;
      var resolution = DerivationPanelTopoContainer.MapResolution;
      // If assignment fails, the calculator is kept but not recalculated; a failed recalculation
      // is only reported to the console, and Draw checks ErrorCode before drawing electrode
      // points.
      if (mapcalc.AssignParameters(coords, ActiveElectrodeSizeFactor, resolution, iPolynomMaxPower))
      {
        this.mapcalc.Recalculate();
        if (this.mapcalc.ErrorCode != MapErrorCode.None)
        {
          System.Console.WriteLine("Map calculator FAILED " + this.mapcalc.ErrorCode.ToString());
        }
      }
      AppearPar = new AppearanceParametersTopos();
      AppearPar.BackColor.Set(0xFF00FF00u);
      AppearPar.FrameColor.Set(0xFF0FF000u);
    }

    // This only creates (if yet not exsist) a list of proper size, with a list of electrodes.
    void CreateTopoArray(int Count)
    {
      if (TopoList != null && TopoList.Count == Count)
        return;

      TopoList = new List<TopoInterpolation>();
      for (int a = 0; a < Count; a++)
      {
        var aro = new TopoInterpolation();
        if (this.mapcalc != null)
        {
          aro.CheckResolution(mapcalc.ActiveResolution);
          aro.ColumnIndex = a;

          // Each map gets one zeroed slot per active coordinate of the calculator, in the order
          // ChargeTopoArray fills them; with no active coordinates the array is set to null.
          int n = mapcalc.ActiveCoordList_.Count;
          if (n > 0)
            aro.Electrode = new TopoElectrode[n];
          else
            aro.Electrode = null;
        }

        if (aro.Electrode != null)
          for (int i = 0; i < aro.Electrode.Length; i++)
          {
            aro.Electrode[i].Value = 0;
            aro.Electrode[i].State = 0;
          }
        TopoList.Add(aro);
      }
    }

    void ChargeTopoArray()
    {
      if (TopoList == null)
        return;

      if (!session.Depository.SpacialFilterAvailable)
        return;

      bool absPower = Config.Data.ProcCalcPar.IcaCalc.AbsPower;

      foreach (var t in TopoList)
      {
        // ColumnIndex, set from the list position in CreateTopoArray, selects which component's
        // weights feed this map.
        int compIndex = t.ColumnIndex;
        float[] weights = session.Depository.Spacial.GetComponentWeights(compIndex);

        if (weights != null)
        {
          float min = float.MaxValue;
          float max = float.MinValue;
          // Weight j is read through the coordinate's Index rather than the loop position i,
          // because a coordinate's place in the active list and its channel index can differ; the
          // minimum and maximum found become the normalization range.
          for (int i = 0; i < mapcalc.ActiveCoordList_.Count; i++)
          {
            var ic = mapcalc.ActiveCoordList_[i];
            int j = ic.Index;
            var w = weights[j];
            // With AbsPower set, a weight of -0.3 is stored as 0.3, so the normalization range
            // becomes non-negative.
            float wa = absPower ? Math.Abs(w) : w;

            t.Electrode[i].Value = wa;
            t.Electrode[i].State = 1;

            if (wa < min)
              min = wa;
            if (wa > max)
              max = wa;
          }
          t.NormalizationValueMin = min;
          t.NormalizationValueMax = max;
        }

        t.SetAppearanceParams(AppearPar);
        double[] topo = t.GetTopoElectrodeValues();
        t.Charged = this.mapcalc.Charge(t.fOriginalData, topo);
        if (t.Charged)
          t.Convert(1.0);
      }
    }

    // Recalculate if Size of the topogram (2D-Skalp) has changed...
    void UpdateMapSize(int MapSize)
    {
      bool recalc = true;
      // The mask is rebuilt and the electrode pixel positions recomputed only on the first call or
      // when the size changes.
      if (mask != null && mask.Size == MapSize)
        recalc = false;

      if (recalc)
      {
        this.MapSize = MapSize;
        this.mask = null;
        this.mask = new MapMask(MapSize);
        float MapSize_2 = MapSize;
        if (mapcalc != null && mapcalc.ActiveCoordList_ != null)
        {
          double size = (double)MapSize_2;
          // The projection radius is half the map size, scaled by the calculator's shrink factor
          // and by 1.15; electrodes are offset by floor(size/2)+1, for example 61 for a 121-pixel
          // map.
          double Size2 = (double)(size * mapcalc.ActiveElectrodeShrinkFactor * 1.15) / 2;
          int Map_Size2 = CommonProc.FloorDown((double)size / 2) + 1;
          foreach (var ap in mapcalc.ActiveCoordList_)
          {
            double x1 = 0;
            double y1 = 0;
            CoordinateTransformation.SphereToLambertProjection(Size2, ap.Phi, ap.Theta, ref x1, ref y1);
            ap.X = (float)(x1 + Map_Size2);
            ap.Y = (float)(y1 + Map_Size2);
          }
        }
      }
    }


    /// <summary>
    /// Прорисовать согласно установленным кешированным подготовленным параметрам
    /// </summary>
    /// <param name="g"></param>
    /// <param name="Index"></param>
    /// <param name="Rect"></param>
    /// <param name="gradientScale"></param>
    public void Draw(Graphics g, int Index, Rectangle Rect, GradientScale gradientScale, bool ElectrodesEnabled, bool Oversized)
    {
      if (TopoList == null)
        return;

      if (Index >= 0 && Index < TopoList.Count)
      {
        // Maps of 5 pixels or less are not drawn; MapSize is 0 until the first Resize.
        if (MapSize <= 5)
          return;

        int Size1 = MapSize;

        // В Oversized карты в две колонки выпирают за рамки отрисовки по горизонтали и вертикали
        int _y = Rect.Top + (Rect.Height - Size1) / 2;
        int _x = 0;
        // In oversized mode, even indices end at the rectangle's horizontal centre and odd ones
        // start there: with Left 0, Width 200 and size 121, x is -21 or 100, against 39 when
        // centred.
        if (Oversized)
        {
          // Шахматная раскладка
          if (Index % 2 == 0)
            _x = Rect.Left + Rect.Width / 2 - Size1;
          else
            _x = Rect.Left + Rect.Width / 2;
        }
        else
        {
          _x = Rect.Left + (Rect.Width - Size1) / 2;
        }
        var aa = TopoList[Index];
        aa.BodyRect = new Rectangle(_x, _y, Size1, Size1);
        aa.PrivateRect = new Rectangle(_x, _y, Size1, Size1);

        Bitmap m_TmpMap = null;
        if (gradientScale != null)
        {
          aa.DrawInterpolationMap(aa.BodyRect, m_TmpMap, g, true, gradientScale, this.mask, this.mapcalc);
        }
        var sm = g.SmoothingMode;
        g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
        // The outline ellipse starts 1.7 px outside the map and is 2.4 px larger so that it frames
        // the interpolated disc; the previous smoothing mode is restored afterwards.
        RectangleF fillRect1 = new RectangleF(aa.BodyRect.Left - 1.7f, aa.BodyRect.Top - 1.7f,
          aa.BodyRect.Width + 2 + 0.4f, aa.BodyRect.Height + 2 + 0.4f);
        g.DrawEllipse(Pens.Black, fillRect1);
        g.SmoothingMode = sm;

        if (mapcalc != null && mapcalc.ErrorCode == MapErrorCode.None)
          if (ElectrodesEnabled)
            aa.DrawPointElectrodes(g, mapcalc);
      }
    }
  }
}
