/*
 * Draws ERP epochs as translucent line series in a single chart area. One LoadData overload draws
 * many epochs, coloured in consecutive bands from a fixed five-colour palette. The other draws an
 * average curve together with a second curve. Both put Start and End axis labels on one series,
 * offset points in from each end. Each series comes from AddSeries in the "Default" area built by
 * the designer, and series pile up across LoadData calls because nothing here removes them.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;

namespace Ralvidor.EEG9.ERP.PostProcessing.View
{
    public partial class CloudGraphControl : UserControl
    {
        /// <summary>
        /// The title is the X-axis title of the first chart area, not the chart's own heading,
        /// which LoadData fills with the trial and stimulus instead.
        /// </summary>
        public string Title
        {
            get
            {
                return cloudGraphChart.ChartAreas[0].AxisX.Title;
            }

            set
            {
                cloudGraphChart.ChartAreas[0].AxisX.Title = value;
            }
        }

        public CloudGraphControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// alpha must lie in 0–255, as Color.FromArgb requires. Without a name, the series is named
        /// from the current count, so the fourth series added becomes "Series3".
        /// </summary>
        public Series AddSeries(int alpha, Color baseColor, string name = null)
        {
            Series series = new Series
            {
                BorderColor = Color.FromArgb(180, 26, 59, 105),
                Color = Color.FromArgb(alpha, baseColor),
                ChartArea = "Default",
                ChartType = SeriesChartType.FastLine,
                Legend = "Default",
                Name = name ?? "Series" + Convert.ToString(cloudGraphChart.Series.Count),
                ShadowColor = Color.Black,
            };
            cloudGraphChart.Series.Add(series);
            return series;
        }

        /// <summary>
        /// Постороить граффик и градиент.
        /// </summary>
        internal void LoadData(string _trialId,
         int _stimulNumber,
         string _graphName,
         int offset,
         IEnumerable<float[]> _data)
        {
            // The axis title lists these colour names in order, so a reader can map each colour
            // band back to its position in the data.
            Color[] palete = { Color.Red, Color.Yellow, Color.Green, Color.Blue, Color.Purple };

            Title = String.Format("{0}, {1}", _graphName, String.Join("-", palete.Select(c => c.Name)));

            var title = cloudGraphChart.Titles.FirstOrDefault();
            if (title != null)
                title.Text = String.Format("Trial: {0}, Stimul: {1}", _trialId, _stimulNumber);


            Series series = null;
            // The band size is an integer quotient. With 12 epochs it is 2: Red, Yellow, Green and
            // Blue get 2 each, and Purple takes the last 4 because the colour stops advancing at
            // the last entry. _data is enumerated twice, once here and once in the loop, so it
            // must yield the same sequence both times.
            var numValuesPerColor = _data.Count() / palete.Length;
            int i = 0;

            Color clr = palete.First();
            foreach (var x in _data)
            {
                i++;
                if (i > numValuesPerColor && clr != palete.Last())
                {
                    i = 1;
                    clr = palete[Array.IndexOf(palete, clr) + 1];
                }
                // Each epoch gets its own series, and only the last one is left in series for the
                // markers below.
                series = AddSeries(100, clr);
                foreach (var b in x)
                {
                    series.Points.AddY(b);
                }
            }

            // Only the last epoch's series gets markers. With 100 points and offset 20, End goes
            // on index 79 and Start on index 19. ElementAtOrDefault yields null for an index
            // outside the points.
            series?
                .With(x=>x.Points)
                .With(x=>x.ElementAtOrDefault(x.Count - offset - 1))
                .Do(x => x.AxisLabel = "End");

            series?
               .With(x => x.Points)
               .With(x => x.ElementAtOrDefault(offset - 1))
               .Do(x => x.AxisLabel = "Start");

            // Removes every legend from the chart, so the per-epoch series are shown without one,
            // and later loads on this control find no legend either.
            cloudGraphChart.Legends.Clear();

        }

        /// <summary>
        /// Постороить граффик и градиент.
        /// </summary>
        internal void LoadData(string _trialId,
            int _stimulNumber,
            string _graphName,
            int offset,
            float[] _data,
            float[] _middle)
        {
            // Here the axis title is just the graph name, with no palette list.
            Title = _graphName;

            var title = cloudGraphChart.Titles.FirstOrDefault();
            if (title != null)
                title.Text = String.Format("Trial: {0}, Stimul: {1}", _trialId, _stimulNumber);

            var series = AddSeries(100, Color.DarkBlue, "average");
            foreach (var x in _data)
                series.Points.AddY(x);

            var series2 = AddSeries(100, Color.Red, "middle");
            foreach (var x in _middle)
                series2.Points.AddY(x);

            // Uses the same Start and End index arithmetic as the other overload, but labels only
            // the average curve, not the middle one.
            series?
                .With(x => x.Points)
                .With(x => x.ElementAtOrDefault(offset - 1))
                .Do(x => x.AxisLabel = "Start");

            series?
               .With(x => x.Points)
               .With(x => x.ElementAtOrDefault(x.Count - offset - 1))
               .Do(x => x.AxisLabel = "End");

        }

        private void CloudGraphControl_Load(object sender, EventArgs e)
        {
            foreach (var chartArea in cloudGraphChart.ChartAreas)
            {
                // Sets X-axis labels and grid lines to every 25 units. AddY places points at
                // successive index positions, so this means every 25 points. It is applied on
                // Load, so it covers the chart areas that exist when the control loads.
                chartArea.AxisX.Interval = 25;
            }
        }
    }
}
