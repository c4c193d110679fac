using System;
using System.Collections.Generic;
using UnitRacer.Sampling.Filters;

namespace UnitRacer.Sampling.Strategies
{
	/// <summary>
	///   Represents an implementation of explicit sampling strategy that samples exatly
	///   <see cref="Take" /> number of measured values, using <see cref="Skip" /> samples
	///   for processing phase (i.e. dekicking the CPU).
	/// </summary>
	public class ExplicitSamplingStrategy : ISamplingStrategy
	{
		private readonly int _skip;
		private readonly int _take;
		/// <summary>
		/// Counts every value put, skipped ones included, since the last Reset.
		/// </summary>
		private int _putCount;

		/// <summary>
		///   Gets the number of initial values to be skipped, i.e. the number 
		///   of values made for CPU dekicking.
		/// </summary>
		/// <value>The number of initial values to be skipped.</value>
		public int Skip
		{ get { return _skip; } }

		/// <summary>
		///   Gets the number of values to be processed with the underlying <see cref="ISamplingStrategy" />.
		/// </summary>
		/// <value>The number of values to be processed with the <see cref="ISamplingStrategy" />.</value>
		public int Take
		{ get { return _take; }}

		private readonly IList<ISampleFilter> _filters = new List<ISampleFilter>();

		private ICollection<ulong> _samples = new List<ulong>();

		/// <summary>Initializes an instance of <see cref="ExplicitSamplingStrategy" />.</summary>
		/// <param name="skip">The number of values to be skipped, i.e. the number made for CPU dekicking.</param>
		/// <param name="take">The number of values to be processed with the underlying <see cref="ISamplingStrategy" />.</param>
		/// <exception cref="ArgumentOutOfRangeException">
		///   skip
		///   or
		///   take
		/// </exception>
		public ExplicitSamplingStrategy(int skip, int take)
		{
			if (skip < 0) { throw new ArgumentOutOfRangeException("skip", skip, "Number of skipped sample values cannot be negative."); }
			// At least 20 measured values are required for each collection.
			if (take < SamplingConstants.SAMPLED_VALUES_MINIMAL_COUNT) { throw new ArgumentOutOfRangeException("take", take, string.Format("Number of accounted sample values must at leat {0}.", SamplingConstants.SAMPLED_VALUES_MINIMAL_COUNT)); }

			_skip = skip;
			_take = take;
		}

		public IList<ISampleFilter> Filters
		{ get { return _filters; } }

		#region ISamplingStrategy Members
		/// <summary>Collects the processed sample values.</summary>
		/// <returns>Alls the samples that has been processed by this strategy.</returns>
		/// <exception cref="InvalidOperationException">Samples collected too soon.</exception>
		public IEnumerable<ulong> Collect()
		{
			// Collect is allowed only after exactly Skip + Take puts; e.g. skip 5, take 20 needs
			// 25 puts.
			if (_putCount < Skip + Take) { throw new InvalidOperationException("Samples collected too soon."); }

			IEnumerable<ulong> filteredSamples = _samples;
			foreach (ISampleFilter filter in Filters)
			{ filteredSamples = filter.Process(filteredSamples); }

			// Resets for the next round; filters are applied before, and the returned sequence
			// keeps the old sample list.
			Reset();
			return filteredSamples;
		}

		/// <summary>Puts the specified sample to the underlying collection of sample values.</summary>
		/// <param name="value">The sample value.</param>
		/// <returns>
		///   <see langword="true" /> if more sample values are expected; <see langword="false" /> once the count of the puted values
		///   reaches the sum of skipped values and values to take.
		/// </returns>
		/// <exception cref="InvalidOperationException">Cannot put sample value to this sampling strategy once the processing phase has finished.</exception>
		public bool Put(ulong value)
		{
			_putCount++;
			// The first Skip values are warm-up and discarded; Put still returns true to ask for
			// more.
			if (_putCount <= Skip)
			{ return true; }

			if (_putCount < Skip + Take)
			{
				_samples.Add(value);
				return true;
			}

			// The final value is stored and false signals that collection can start; e.g. skip 5,
			// take 20 stores puts 6 to 25.
			if (_putCount == Skip + Take)
			{
				_samples.Add(value);
				return false;
			}
			// Putting beyond Skip + Take without Reset or Collect throws.
			throw new InvalidOperationException("Cannot put sample value to this sampling strategy once the processing phase has finished.");
		}

		/// <summary>Resets this instance into the initial state.</summary>
		public void Reset()
		{
			_samples = new List<ulong>();
			_putCount = 0;
		}
		#endregion
	}
}
