/*
 * A user control that charts the sample series of report terms. Setting Report collects the
 * functor terms from the formula's hypotheses and gives them to the term selector. Every selection
 * change clears the chart and redraws it. Each selected term becomes one curve of square markers
 * with no line, using sample index as X and sample value as Y. The Y-axis unit and magnitude are
 * chosen from the largest sample, read as nanoseconds.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using UnitRacer.ReportInspector.DataAccess;
using UnitRacer.ReportInspector.Views.Common;
using UnitRacer.Reporting.Xml.Serialization.FormulaElements;
using UnitRacer.Utils;
using UnitRacer.Utils.Collections;
using ZedGraph;

namespace UnitRacer.ReportInspector.Views.TimelineViewControl {
    public partial class TimelineView : UserControl {
        public IReportReader Report {
            get { return _report; }
            set {
                if (value != null) {
                    ICollection<FunctorTermElement> functorTerms = new List<FunctorTermElement>();
                    // Walks the formula in pre-order and keeps each hypothesis operand that is a
                    // functor term. A term used in several hypotheses is added once per use; no
                    // de-duplication is done.
                    foreach (HypothesisElement he in value.Formula.PreOrder.OfType<HypothesisElement>()) {
                        if (he.Left is FunctorTermElement) {
                            functorTerms.Add((FunctorTermElement) he.Left);
                        }
                        if (he.Right is FunctorTermElement) {
                            functorTerms.Add((FunctorTermElement) he.Right);
                        }
                    }
                    termSelector.Terms = functorTerms;
                } else {
                    termSelector.Terms = Enumerable.Empty<FunctorTermElement>();
                }
                // Resets any zoom left over from the previous report.
                chart.ZoomOutAll(chart.GraphPane);
                _report = value;
            }
        }

        private IReportReader _report;

        public TimelineView() {
            InitializeComponent();
            chart.GraphPane.Title.Text = " ";
            chart.GraphPane.Legend.IsVisible = false;
            chart.GraphPane.XAxis.Title.IsVisible = false;
        }

        private void ClearChart() {
            chart.GraphPane.CurveList.Clear();
            // Turns automatic magnitude back on, since RenderChart switches it off after drawing.
            chart.GraphPane.YAxis.Scale.MagAuto = true;
            chart.AxisChange();
            chart.Invalidate();
            chart.Refresh();
        }

        private void RenderChart() {
            ClearChart();
            // With nothing selected, the chart stays cleared.
            if (termSelector.Selection.IsEmpty()) { return; }

            long maxSampleCount = 0;
            ulong maxSampleValue = 0;
            foreach (TermSelection ts in termSelector.Selection.Reverse()) {
                IEnumerable<ulong> samples = ts.Transformed ? Report.GetTransformedSamples(ts.Term.ID) : Report.GetRawSamples(ts.Term.ID);
                // Samples are enumerated twice, once to count them and once to copy them, so the
                // reader must yield the same sequence both times.
                double[] x = Enumerable.Range(0, samples.Count()).Select(i => (double) i).ToArray();
                double[] y = new double[x.Length];
                int k = 0;
                foreach (ulong sample in samples) {
                    y[k] = sample;
                    maxSampleValue = (sample > maxSampleValue ? sample : maxSampleValue);
                    ++k;
                }
                PointPairList points = new PointPairList(x, y);
                LineItem curve = chart.GraphPane.AddCurve(ts.Term.ID.ToString(), points, ts.Color, SymbolType.Square);
                curve.Line.IsVisible = false;
                // Tracks the longest series, which sets the X-axis maximum.
                maxSampleCount = (x.LongLength > maxSampleCount ? x.Length : maxSampleCount);
            }
            chart.GraphPane.XAxis.Scale.Max = maxSampleCount;
            chart.GraphPane.XAxis.Scale.MagAuto = false;
            chart.GraphPane.YAxis.Scale.MagAuto = false;

            TimeOrder maxTimeOrder = TimeOrder.Nanoseconds;
            // Enum.GetValues returns values in ascending numeric order. The loop picks the first
            // order where ratio*1000 exceeds the largest sample. Example: with a largest sample of
            // 45000, an order whose ratio is 1000 gives 1,000,000 > 45000, so Mag = ceil(log10
            // 1000) = 3 and labels show 45 instead of 45000. If no order qualifies, the unit stays
            // Nanoseconds and Mag is not set here.
            foreach (TimeOrder order in Enum.GetValues(typeof(TimeOrder))) {
                double ratio = TimeOrderHelper.GetConversionRatio(order, TimeOrder.Nanoseconds);
                if (ratio * 1000 > maxSampleValue) {
                    chart.GraphPane.YAxis.Scale.Mag = (int) Math.Ceiling(Math.Log10(ratio));
                    maxTimeOrder = order;
                    break;
                }
            }
            string units;
            switch (maxTimeOrder) {
                case TimeOrder.Nanoseconds:
                    units = "nanos"; break;
                case TimeOrder.Microseconds:
                    units = "micros"; break;
                case TimeOrder.Milliseconds:
                    units = "millis"; break;
                case TimeOrder.Seconds:
                    units = "secs"; break;
                case TimeOrder.Minutes:
                    units = "mins"; break;
                case TimeOrder.Hours:
                    units = "hrs"; break;
                case TimeOrder.Days:
                    units = "days"; break;
                default:
                    throw new UnexpectedEnumValueException(maxTimeOrder);
            }
            chart.GraphPane.YAxis.Title.Text = "time [" + units + "]";
            // Hides the magnitude suffix because the unit name in the title already conveys it.
            chart.GraphPane.YAxis.Title.IsOmitMag = true;
            chart.AxisChange();
            chart.Invalidate();
            chart.Refresh();
        }

        /// <summary>
        /// Wired to the selector's SelectionChanged event in InitializeComponent.
        /// </summary>
        private void termSelector_SelectionChanged(object sender, EventArgs e) {
            RenderChart();
        }
    }
}
