using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnitRacer.Utils;

namespace UnitRacer.Sampling.Measuring
{
	/// <summary>Implements the standard sample source that applies a transformation to the values of a performance sampler.</summary>
	public class StandardSampleSource : ISampleSource
	{
		private readonly IPerformanceSampler _sampler;
		private readonly Transformation _transformation;

		/// <summary>
		///   Initializes an instance of <see cref="StandardSampleSource" /> for the specified performance sampler and
		///   the transformation function to be applied on the given outcome.
		/// </summary>
		/// <param name="sampler">The performance sampler to be used by this source.</param>
		/// <param name="transformation">The function to be applied on the outcome given by the sampler.</param>
		/// <exception cref="ArgumentNullException">
		///   sampler
		///   or
		///   transformation
		/// </exception>
		public StandardSampleSource(IPerformanceSampler sampler, Transformation transformation)
		{
			if (sampler == null) { throw new ArgumentNullException("sampler"); }
			if (transformation == null) { throw new ArgumentNullException("transformation"); }
			_sampler = sampler;
			_transformation = transformation;
		}

		#region IEnumerable Members

		IEnumerator IEnumerable.GetEnumerator()
		{
			IEnumerator enumerator =GetEnumerator();
			return enumerator; 
		}

		#endregion

		#region IEnumerable<ulong> Members

		public IEnumerator<ulong> GetEnumerator()
		{
			// A fresh pass over the sampler happens on each enumeration, and only one: the
			// handlers and the caller all see the same samples.
			IEnumerable<ulong> raw = Sampler.ToList();
			// Lazy: the transformation runs only while a reader enumerates.
			IEnumerable<ulong> transformed = raw.Select(v => Transformation.Transform(v));
			FireSamplingFinished(raw, transformed);
			IEnumerator<ulong> enumerator = transformed.GetEnumerator();
			return enumerator;
		}

		#endregion

		public IPerformanceSampler Sampler
		{ get { return _sampler; } }

		public Transformation Transformation
		{ get { return _transformation; } }

		#region ISampleSource Members

		/// <summary>Occurs after the enumeration sampling phase, i.e. iterating through the sample values, has finished.</summary>
		public event EventHandler<ISampleSource, SampleSourceEventArgs> SamplingFinished;

		#endregion

		protected void FireSamplingFinished(IEnumerable<ulong> raw, IEnumerable<ulong> transformed)
		{
			if (SamplingFinished != null)
			{
				var e = new SampleSourceEventArgs(raw, transformed);
				SamplingFinished(this, e);
			}
		}
	}
}
