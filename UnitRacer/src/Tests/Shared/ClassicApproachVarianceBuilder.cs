/*
 * Stores every value and computes the population variance, dividing by n: first the mean, then the
 * averaged squared deviations.
 */
using System.Collections.Generic;
using System.Linq;

namespace UnitRacer.Tests.Shared
{
	public class ClassicApproachVarianceBuilder : IMetricBuilder
	{
		private readonly ICollection<double> _data = new List<double>();
		#region IMetricBuilder Members

		public void AddSampleValue(double value)
		{
			_data.Add(value);
		}

		public double GetResult()
		{
			// With no values the mean is NaN, but the loop never runs, so 0.0 is returned.
			double mean = _data.Sum() / _data.Count;
			double variance = 0.0;
			foreach (var d in _data)
			{
				variance += (d - mean) * (d - mean) / _data.Count;
			}
			return variance;
		}

		public void Reset()
		{
			_data.Clear();
		}

		#endregion
	}
}
