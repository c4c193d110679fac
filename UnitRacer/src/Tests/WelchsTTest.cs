/*
 * Decides two-sample hypotheses that compare the means of two sampled functor terms, using Welch's
 * t-test, which does not assume equal variances. Each decidable hypothesis goes to the one private
 * logic that fits it, one-tailed or two-tailed. That logic samples both sides, computes the t
 * statistic, degrees of freedom and p-value, and does not reject when the p-value reaches the
 * significance level. During a decision, the test's filters are attached to both samplers and then
 * detached, and HypothesisDecided subscribers receive the outcome and its p-value.
 */
using System.Collections.Generic;
using System.Linq;
using MathNet.Numerics.Distributions;
using UnitRacer.Evaluation;
using UnitRacer.Grammar;
using UnitRacer.Sampling.Filters;
using UnitRacer.Utils;
using UnitRacer.Utils.Collections;
using UnitRacer.Characteristics;
using System;
using UnitRacer.Tests.Shared;

namespace UnitRacer.Tests
{
  public class WelchsTTest : ITest
  {
    /// <summary>
    /// Attached to each functor side's sampler strategy only for the duration of NotRejects, so the
    /// samples read for this test pass through these filters.
    /// </summary>
    private readonly IList<ISampleFilter> _filters = new List<ISampleFilter>
      {
        new KnorrNgOutlierFilter()
      };

    public IList<ISampleFilter> Filters
    {
      get { return _filters; }
    }

    /// <summary>
    /// Passing true adds the filters to the strategy of each side that is a FunctorTerm, and false
    /// removes them; sides of any other term type are left alone.
    /// </summary>
    private void RegisterCustomFilters(Hypothesis hypothesis, bool register)
    {
      ICollection<FunctorTerm> functorTerms = new List<FunctorTerm>();
      if (hypothesis.Left is FunctorTerm) functorTerms.Add((FunctorTerm)hypothesis.Left);
      if (hypothesis.Right is FunctorTerm) functorTerms.Add((FunctorTerm)hypothesis.Right);
      foreach (FunctorTerm term in functorTerms)
      {
        if (register)
          term.SampleSource.Sampler.Strategy.Filters.AddRange(Filters);
        else
          term.SampleSource.Sampler.Strategy.Filters.RemoveRange(Filters);
      }
    }

    private EventHandler<ITest, HypothesisDecidedEventArgs> _hypothesisDecided = null;

    public event EventHandler<ITest, HypothesisDecidedEventArgs> HypothesisDecided
    {
      add { _hypothesisDecided += value; }
      remove { _hypothesisDecided -= value; }
    }

    /// <summary>
    /// Raises the event synchronously on the calling thread; nothing happens when there are no
    /// subscribers.
    /// </summary>
    protected void FireHypothesisDecided(Hypothesis hypothesis, bool notRejected, double pValue)
    {
      if (_hypothesisDecided != null)
      {
        var e = new HypothesisDecidedEventArgs(hypothesis, notRejected, pValue);
        _hypothesisDecided.Invoke(this, e);
      }
    }

    private readonly IEnumerable<IEvaluationLogic> _logics = new List<IEvaluationLogic>
      {
        new OneTailedEvaluationLogic(),
        new TwoTailedEvaluationLogic()
      };

    public const double SIGNIFICANCE_LEVEL_DEFAULT = 0.05;
    private double _significanceLevel = SIGNIFICANCE_LEVEL_DEFAULT;
    public double SignificanceLevel
    {
      get { return _significanceLevel; }
      set
      {
        if (value < 0 || value > 1)
        {
          throw new ArgumentOutOfRangeException("value", value, "Significance level must be between 0 and 1 (inclusively).");
        }

        _significanceLevel = value;

        // Pushes the new level into every logic, so whichever logic decides a hypothesis compares
        // against it. The range check runs first, so an invalid value changes nothing.
        foreach (IEvaluationLogic logic in _logics)
        {
          logic.SignificanceLevel = value;
        }
      }
    }

    /// <summary>
    /// The two logics differ only in whether they require the hypothesis to be one-tailed, so at
    /// most one of them fits and the exception branch is not reached with this list.
    /// </summary>
    public bool CanDecide(Hypothesis hypothesis)
    {
      var fittingLogics = _logics.Where(l => l.CanDecide(hypothesis)).ToArray();
      if (fittingLogics.Count() == 0)
        return false;

      if (fittingLogics.Count() == 1)
        return true;

      throw new TestException("Multiple fitting evaluation logics.", this);
    }

    public bool NotRejects(Hypothesis hypothesis)
    {
      if (!CanDecide(hypothesis))
      {
        throw new FormulaEvaluationException("This test cannot decide the specified hypothesis.", hypothesis);
      }

      double pValue;
      // Filters are attached before the logic enumerates the sample sources, because the sampling
      // happens inside logic.NotRejects.
      RegisterCustomFilters(hypothesis, true);
      try
      {
        var logic = _logics.Single(l => l.CanDecide(hypothesis));
        bool notRejects = logic.NotRejects(hypothesis, out pValue);
        // Subscribers are notified before the filters are removed; the filters are removed even
        // if the logic throws.
        FireHypothesisDecided(hypothesis, notRejects, pValue);
        return notRejects;
      }
      finally
      {
        RegisterCustomFilters(hypothesis, false);
      }
    }

    private interface IEvaluationLogic
    {
      double SignificanceLevel { get; set; }
      bool CanDecide(Hypothesis hypothesis);
      bool NotRejects(Hypothesis hypothesis, out double pValue);
    }

    private abstract class EvaluationLogicBase : IEvaluationLogic
    {
      private double _significanceLevel = SIGNIFICANCE_LEVEL_DEFAULT;

      public double SignificanceLevel
      {
        get { return _significanceLevel; }
        set
        {
          if (value < 0 || value > 1)
          {
            throw new ArgumentOutOfRangeException("value", value, "Significance level must be between 0 and 1 (inclusively).");
          }

          _significanceLevel = value;
        }
      }

      /// <summary>
      /// Requires a two-sample hypothesis whose two sides are both FunctorTerm and whose
      /// characteristic is Mean. Past the first check both sides are functor terms, so the
      /// characteristic is always read from Left.
      /// </summary>
      protected bool FitsWelchsTTest(Hypothesis hypothesis)
      {
        if (hypothesis == null)
        {
          throw new ArgumentNullException("hypothesis");
        }

        if (TestHelper.IsOneSample(hypothesis) || !(hypothesis.Left is FunctorTerm && hypothesis.Right is FunctorTerm))
        {
          return false;
        }

        Type characteristic = (hypothesis.Left is FunctorTerm ? ((FunctorTerm)hypothesis.Left).Characteristic : ((FunctorTerm)hypothesis.Right).Characteristic);
        return (characteristic == typeof(Mean));
      }

      protected abstract double ComputePValue(
        Hypothesis hypothesis,
        double leftSampleMean, double rightSampleMean,
        double denominator, double degreesOfFreedom);

      /// <summary>
      /// Welch–Satterthwaite approximation: (v1/n1 + v2/n2)² divided by v1²/(n1²(n1−1)) +
      /// v2²/(n2²(n2−1)). For n1 = n2 = 10 and v1 = v2 = 4, this gives 0.64 / 0.0356 = 18.
      /// </summary>
      private double ComputeDegreesOfFreedom(int sampleSize1, double sampleVariance1, int sampleSize2, double sampleVariance2)
      {
        double numerator =
          (sampleVariance1 / sampleSize1 + sampleVariance2 / sampleSize2).Sqr();

        double denominator =
          sampleVariance1.Sqr() / (((double)sampleSize1).Sqr() * (sampleSize1 - 1))
          + sampleVariance2.Sqr() / (((double)sampleSize2).Sqr() * (sampleSize2 - 1));

        double result = numerator / denominator;
        return result;
      }

      public abstract bool CanDecide(Hypothesis hypothesis);

      public bool NotRejects(Hypothesis hypothesis, out double pValue)
      {
        if (!CanDecide(hypothesis))
        {
          throw new FormulaEvaluationException("This evaluation logic cannot decide the specified hypothesis.", hypothesis);
        }

        // Each side is read in a single pass that feeds every value into both running builders.
        // Calling Reset before each side lets the same builders serve both samples.
        OnTheFlySampleMeanBuilder smBuilder =
          new OnTheFlySampleMeanBuilder();
        OnTheFlySampleVarianceBuilder svBuilder =
          new OnTheFlySampleVarianceBuilder();

        FunctorTerm left = (FunctorTerm)hypothesis.Left;
        smBuilder.Reset();
        svBuilder.Reset();
        int leftSamplesCount = 0;
        foreach (ulong sample in left.SampleSource)
        {
          leftSamplesCount++;
          smBuilder.AddSampleValue(sample);
          svBuilder.AddSampleValue(sample);
        }
        double leftSampleMean = smBuilder.GetResult();
        double leftSampleVariance = svBuilder.GetResult();

        FunctorTerm right = (FunctorTerm)hypothesis.Right;
        smBuilder.Reset();
        svBuilder.Reset();
        int rightSamplesCount = 0;
        foreach (ulong sample in right.SampleSource)
        {
          rightSamplesCount++;
          smBuilder.AddSampleValue(sample);
          svBuilder.AddSampleValue(sample);
        }
        double rightSampleMean = smBuilder.GetResult();
        double rightSampleVariance = svBuilder.GetResult();

        double denominator = Math.Sqrt(leftSampleVariance / leftSamplesCount + rightSampleVariance / rightSamplesCount);
        double df = ComputeDegreesOfFreedom(leftSamplesCount, leftSampleVariance, rightSamplesCount, rightSampleVariance);

        pValue = ComputePValue(hypothesis, leftSampleMean, rightSampleMean, denominator, df);

        // A p-value exactly equal to the significance level still counts as not rejecting.
        bool notRejects = (pValue >= SignificanceLevel);
        return notRejects;
      }
    }

    private class OneTailedEvaluationLogic : EvaluationLogicBase
    {
      protected override double ComputePValue(
        Hypothesis hypothesis,
        double leftSampleMean, double rightSampleMean,
        double denominator, double degreesOfFreedom)
      {
        /* If the relation operator is greater or greater/equal, swap the sample means, as if the
         * sides were swapped and the operator reversed; the caller's hypothesis stays as it is.
         * 
         * This ensures that the test always performs the following test:
         *    leftSampleMean <= rightSampleMean */
        if (hypothesis.Operator == RelationOperator.Greater || hypothesis.Operator == RelationOperator.GreaterOrEqual)
        {
          double mean = leftSampleMean;
          leftSampleMean = rightSampleMean;
          rightSampleMean = mean;
        }

        // After the possible swap, t is (right − left) divided by the standard error, and the
        // p-value is its lower-tail Student t probability, which is small when the left mean
        // clearly exceeds the right. Example: means 12 and 10, standard error 1 and 18 degrees of
        // freedom give t = −2 and p of about 0.03, which is rejected at 0.05.
        double t = (rightSampleMean - leftSampleMean) / denominator;
        var distribution = new StudentT(0.0, 1.0, degreesOfFreedom);
        double pValue = distribution.CumulativeDistribution(t);
        return pValue;
      }

      public override bool CanDecide(Hypothesis hypothesis)
      {
        bool canDecide =
          FitsWelchsTTest(hypothesis)
          && TestHelper.IsOneTailed(hypothesis);
        return canDecide;
      }
    }
    
    private class TwoTailedEvaluationLogic : EvaluationLogicBase
    {
      protected override double ComputePValue(
        Hypothesis hypothesis,
        double leftSampleMean, double rightSampleMean,
        double denominator, double degreesOfFreedom)
      {
        double smallerMean = Math.Min(leftSampleMean, rightSampleMean);
        double largerMean = Math.Max(leftSampleMean, rightSampleMean);

        // Using minus the absolute mean difference keeps t at or below zero, so doubling its
        // lower-tail probability gives the two-sided p-value. Equal means give t = 0 and p = 1. A
        // difference of 2 with standard error 1 and 18 degrees of freedom gives about 0.06, which
        // is not rejected at 0.05.
        double t = (smallerMean - largerMean) / denominator;
        var distribution = new StudentT(0.0, 1.0, degreesOfFreedom);
        double pValue = 2 * distribution.CumulativeDistribution(t);
        return pValue;
      }

      public override bool CanDecide(Hypothesis hypothesis)
      {
        bool canDecide =
          FitsWelchsTTest(hypothesis)
          && !TestHelper.IsOneTailed(hypothesis);
        return canDecide;
      }
    }
  }
}
