/*
 * Removes outlying values from a sample of unsigned integers. The sample standard deviation,
 * scaled by Distance, gives a window radius and Fraction gives a count threshold; KnorrNgWindow
 * walks the sorted data and flags outlier values. Flagged values are dropped as whole groups,
 * smallest value first, while enough data remains.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnitRacer.Tests.Shared;
using UnitRacer.Utils.Collections;

namespace UnitRacer.Sampling.Filters
{
	public class KnorrNgOutlierFilter : ISampleFilter
	{
		private double _distance = 0.13;
		private double _fraction = 0.9988;

		public double Distance
		{
			get { return _distance; }
			set
			{
				if (value < 0.0 || value > 1.0)
				{
					throw new ArgumentOutOfRangeException("value", value, "Distance must be at leat 0 and at most 1.");
				}
				_distance = value;
			}
		}

		public double Fraction
		{
			get { return _fraction; }
			set
			{
				if (value < 0.0 || value > 1.0)
				{
					throw new ArgumentOutOfRangeException("value", value, "Fraction must be at leat 0 and at most 1.");
				}
				_fraction = value;
			}
		}

		#region ISampleFilter Members

		public IEnumerable<ulong> Process(IEnumerable<ulong> data)
		{
			if (data == null)
			{
				throw new ArgumentNullException("data");
			}
			IEnumerable<ulong> orderedData = data.OrderBy(v => v);
			IMetricBuilder varianceBuilder = new OnTheFlySampleVarianceBuilder();
			foreach (var v in data)
			{
				varianceBuilder.AddSampleValue(v);
			}
			double variance = varianceBuilder.GetResult();
			double stdDeviation = Math.Sqrt(variance);
			// A standard deviation of 50 with Distance 0.13 gives 6.5, rounded up to radius 7;
			// 1000 values with Fraction 0.9988 give threshold floor(1.2) = 1.
			ulong radius = (ulong) Math.Ceiling(Distance*stdDeviation);
			uint windowCountThreshold = (uint) Math.Floor((1 - Fraction)*data.Count());
			var window = new KnorrNgWindow(orderedData.AsIndexable(), radius, windowCountThreshold);
			// Sorted by value so removal below is tried from the smallest flagged value upward.
			IDictionary<ulong, int> outlierReoccurences = new SortedDictionary<ulong, int>();
			do
			{
				if (window.IsCurrentValueOutlier)
				{
					if (!outlierReoccurences.ContainsKey(window.Current))
					{
						outlierReoccurences.Add(window.Current, 0);
					}
					outlierReoccurences[window.Current] = outlierReoccurences[window.Current] + 1;
				}
			} while (window.MoveNext());
			int outlierDataPointsCount = 0;
			ICollection<ulong> outliersToRemove = new HashSet<ulong>();
			foreach (var outlierReoccurence in outlierReoccurences)
			{
				// A group is removed only if at least SAMPLED_VALUES_MINIMAL_COUNT values remain;
				// a group that fails is skipped, and later, smaller groups may still be removed.
				int noOutlierDataPointsCount = data.Count() - outlierDataPointsCount - outlierReoccurence.Value;
				if (noOutlierDataPointsCount >= SamplingConstants.SAMPLED_VALUES_MINIMAL_COUNT)
				{
					outlierDataPointsCount += outlierReoccurence.Value;
					outliersToRemove.Add(outlierReoccurence.Key);
				}
			}
			IEnumerable<ulong> result = data.Where(v => !outliersToRemove.Contains(v));
			return result;
		}

		#endregion
	}
}
