namespace UnitRacer.Tests.Shared
{
	// after http://en.wikipedia.org/wiki/Algorithms_for_calculating_variance
	// first reading is rather confusing due to the index abuse - here m_i is m_(n-1), m_(i-1) is m_(n-2) and so on..
	public class OnTheFlySampleVarianceBuilder : IMetricBuilder
	{
		private double _m;
		private double _q;
		private int _valueCount;
		#region IMetricBuilder Members

		public void AddSampleValue(double value)
		{
			_valueCount++;
			double mk_1 = _m;
			double qk_1 = _q;
			if (_valueCount == 1)
			{
				_m = value; // the first iteration
			}
			else
			{
				// Running mean update, e.g. a mean of 2 after one value, then a value of 4, gives
				// 2 + 2/2 = 3.
				_m = mk_1 + (value - mk_1)/_valueCount;
			}
			if (_valueCount == 1)
			{
				_q = 0.0; // the first iteration
			}
			else
			{
				// Adds to the sum of squared deviations without storing the values, e.g. values 2
				// and 4 give q = 1*2*2/2 = 2.
				_q = qk_1 + (_valueCount - 1)*(value - mk_1)*(value - mk_1)/_valueCount;
			}
		}

		public double GetResult()
		{
			// Sample variance divides by n - 1, e.g. q of 2 with two values gives 2; with one
			// value this gives 0/0 = NaN.
			double variance = _q/(_valueCount - 1);
			return variance;
		}

		public void Reset()
		{
			_m = 0.0;
			_q = 0.0;
			_valueCount = 0;
		}

		#endregion
	}
}
