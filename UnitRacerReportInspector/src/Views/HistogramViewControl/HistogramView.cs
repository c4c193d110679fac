/*
 * Draws percentage histograms of the samples of a report's terms. Assigning Report collects the
 * functor terms on either side of every hypothesis and offers them in the term selector. It also
 * sets the interval control's data range from the smallest and largest raw or transformed sample.
 * A change of selection or interval size clears and redraws the chart. Each selected term's
 * samples are binned by IntervalSize, drawn as bars, and the axes are scaled and labelled in a
 * time unit.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using UnitRacer.ReportInspector.DataAccess;
using UnitRacer.Reporting.Xml.Serialization.FormulaElements;
using UnitRacer.ReportInspector.Views.Common;
using UnitRacer.Utils.Collections;
using UnitRacer.Utils;
using ZedGraph;

namespace UnitRacer.ReportInspector.Views.HistogramViewControl
{
	public partial class HistogramView : UserControl
	{
		private IReportReader _report;
		public IReportReader Report
		{
			get { return _report; }
			set
			{
				if (value != null)
				{
					#region find data range
					// The minimum starts at ulong.MaxValue and the maximum at 0, so the first
					// sample seen replaces both.
					ulong minValue = ulong.MaxValue;
					ulong maxValue = 0;
					ICollection<FunctorTermElement> relevantTerms = new List<FunctorTermElement>();
					// Formula builds a new tree on each access; it is read once here, at the start
					// of the loop.
					foreach (HypothesisElement he in value.Formula.PreOrder.OfType<HypothesisElement>())
					{
						if (he.Left is FunctorTermElement)
						{
							relevantTerms.Add((FunctorTermElement)he.Left);
							UpdateRange(value, (FunctorTermElement)he.Left, ref minValue, ref maxValue);
						}
						if (he.Right is FunctorTermElement)
						{
							relevantTerms.Add((FunctorTermElement)he.Right);
							UpdateRange(value, (FunctorTermElement)he.Right, ref minValue, ref maxValue);
						}
					}
					#endregion
					#region relevant terms
					termSelector.Terms = relevantTerms;
					#endregion
					#region interval size
					// At least 1 because DataRange rejects zero. For example, if every sample is
					// 500, the difference is 0 and the range becomes 1.
					this._histogramIntervalControl.DataRange = Math.Max(maxValue - minValue, 1);
					#endregion
				}
				else
				{
					termSelector.Terms = Enumerable.Empty<FunctorTermElement>();
					this._histogramIntervalControl.DataRange = HistogramIntervalControl.DATA_RANGE_DEFAULT;
				}
				// The field is stored only after the selector and the interval control have been
				// updated.
				_report = value;
			}
		}

		public HistogramView()
		{
			InitializeComponent();
			#region init the chart
			chart.GraphPane.Title.Text = " ";
			chart.GraphPane.Legend.IsVisible = false;
			chart.GraphPane.YAxis.Scale.MagAuto = false;
			chart.GraphPane.YAxis.Title.Text = "%";
			#endregion
		}

		void ClearChart()
		{
			this.chart.GraphPane.CurveList.Clear();
			this.chart.GraphPane.XAxis.Scale.MagAuto = true;
			this.chart.AxisChange();
			this.chart.Invalidate();
			this.chart.Refresh();
		}
		/// <summary>
		/// A sample goes into the bin that starts at floor(v/I)·I; with I = 1000, v = 2345 falls in
		/// the bin starting at 2000. Empty input gives an empty result, so the percentage step
		/// never divides by zero.
		/// </summary>
		IDictionary<ulong, double> GetHistogram(IEnumerable<ulong> values)
		{
			IDictionary<ulong, int> bins = new Dictionary<ulong, int>();
			foreach (ulong v in values)
			{
				ulong bin = v / this._histogramIntervalControl.IntervalSize;
				ulong binBegin = bin * this._histogramIntervalControl.IntervalSize;
				if (!bins.ContainsKey(binBegin)) bins.Add(binBegin, 0);
				bins[binBegin]++;
			}
			IDictionary<ulong, double> histogram = new Dictionary<ulong, double>();
			foreach (ulong bin in bins.Keys)
			{
				// Each bin holds its share of all samples in percent, so the frequencies of one
				// term add up to 100.
				histogram[bin] = 100.0 * bins[bin] / values.Count();
			}
			return histogram;
		}

		void RenderChart()
		{
			ClearChart();
			if (termSelector.Selection.IsEmpty())
			{
				// nothing more to do here
				return;
			}

			ulong maximalBinBegin = 0;
			double maximalFrequency = 0;

			// Reversed, so the first selected term's bars are added to the pane last.
			foreach (TermSelection selection in termSelector.Selection.Reverse())
			{
				int termID = selection.Term.ID;
				// Each selection chooses for itself whether its raw or transformed samples are
				// shown.
				IEnumerable<ulong> dataToDisplay = selection.Transformed
					? this.Report.GetTransformedSamples(termID)
					: this.Report.GetRawSamples(termID);
				IDictionary<ulong, double> histogram = this.GetHistogram(dataToDisplay);
				double[] binBegins = new double[histogram.Keys.Count];
				double[] frequencies = new double[histogram.Keys.Count];
				int i = 0;
				foreach (ulong binBegin in histogram.Keys)
				{
					double frequency = histogram[binBegin];
					binBegins[i] = binBegin;
					maximalBinBegin = binBegin > maximalBinBegin ? binBegin : maximalBinBegin;
					frequencies[i] = frequency;
					maximalFrequency = frequency > maximalFrequency ? frequency : maximalFrequency;
					i++;
				}
				PointPairList points = new PointPairList(binBegins, frequencies);
				BarItem bar = this.chart.GraphPane.AddBar(selection.Term.ID.ToString(), points, selection.Color);
				bar.Bar.Fill = new Fill(selection.Color);
				bar.Bar.Border = new Border(selection.Color, 0.0f);
			}

			// Leaves 10% headroom above the tallest bar; frequencies are in percent.
			this.chart.GraphPane.YAxis.Scale.Max = maximalFrequency * 1.1;
			// Both magnitudes are set by hand: the Y axis shows plain percentages, and the X
			// magnitude is chosen below.
			this.chart.GraphPane.YAxis.Scale.MagAuto = false;
			this.chart.GraphPane.XAxis.Scale.MagAuto = false;

			TimeOrder timeOrder = TimeOrder.Nanoseconds;
			// Takes the first TimeOrder, in enum order, in which 1000 units exceed the largest bin
			// start. Mag is set so that the labels appear in that unit. If no unit qualifies, the
			// title stays in nanoseconds and Mag keeps its previous value.
			foreach (TimeOrder order in Enum.GetValues(typeof(TimeOrder)))
			{
				double conversionRatio = TimeOrderHelper.GetConversionRatio(order, TimeOrder.Nanoseconds);
				if (conversionRatio * 1000 > maximalBinBegin)
				{
					this.chart.GraphPane.XAxis.Scale.Mag = (int)Math.Ceiling(Math.Log10(conversionRatio));
					timeOrder = order;
					break;
				}
			}
			switch (timeOrder)
			{
				case TimeOrder.Nanoseconds:
					this.chart.GraphPane.XAxis.Title.Text = "time [nanos]";
					break;
				case TimeOrder.Microseconds:
					this.chart.GraphPane.XAxis.Title.Text = "time [micros]";
					break;
				case TimeOrder.Milliseconds:
					this.chart.GraphPane.XAxis.Title.Text = "time [millis]";
					break;
				case TimeOrder.Seconds:
					this.chart.GraphPane.XAxis.Title.Text = "time [secs]";
					break;
				case TimeOrder.Minutes:
					this.chart.GraphPane.XAxis.Title.Text = "time [mins]";
					break;
				case TimeOrder.Hours:
					this.chart.GraphPane.XAxis.Title.Text = "time [hrs]";
					break;
				case TimeOrder.Days:
					this.chart.GraphPane.XAxis.Title.Text = "time [days]";
					break;
				default:
					throw new UnexpectedEnumValueException(timeOrder);
			}
			// The magnitude factor is left out of the title because the unit name already carries
			// it.
			this.chart.GraphPane.XAxis.Title.IsOmitMag = true;

			this.chart.AxisChange();
			this.chart.Invalidate();
			this.chart.Refresh();
		}

		/// <summary>
		/// Widens the caller's min and max over the union of the term's raw and transformed
		/// samples. Removing duplicates in the union does not change the extremes.
		/// </summary>
		void UpdateRange(IReportReader report, FunctorTermElement functorTermElement ,ref ulong minValue, ref ulong maxValue)
		{
			int termID = functorTermElement.ID;
			IEnumerable<ulong> inputs = report.GetRawSamples(termID);
			IEnumerable<ulong> outputs = report.GetTransformedSamples(termID);
			IEnumerable<ulong> values = inputs.Union(outputs);
			foreach (ulong value in values)
			{
				if (value < minValue) minValue = value;
				if (value > maxValue) maxValue = value;
			}
		}


		private void chart_OnClick(object sender, EventArgs e)
		{
		}

		/// <summary>
		/// A new interval width changes every bin, so the whole chart is redrawn.
		/// </summary>
		private void histogramProperties_OnIntervalSizeChanged(object sender, EventArgs e)
		{
			this.RenderChart();
		}

		/// <summary>
		/// Any change in which terms are selected, or how they are shown, triggers a full redraw.
		/// </summary>
		private void termSelector_OnSelectionChanged(object sender, EventArgs e)
		{
			this.RenderChart();
		}
	}
}
