using System;
using System.Collections.Generic;
using System.Linq;
using UnitRacer.Characteristics;
using UnitRacer.Characteristics.Shared;
using UnitRacer.Evaluation;
using UnitRacer.Grammar;
using UnitRacer.Sampling.Filters;
using UnitRacer.Tests.Shared;
using UnitRacer.Utils;
using UnitRacer.Utils.Collections;
using System.Collections;
using MathNet.Numerics.Distributions;
using UnitRacer.Sampling.Measuring;

namespace UnitRacer.Tests
{
    /// <summary>
    /// "Student's" one-sample Hypothesis T-Test<br />
    /// http://ocw.umb.edu/psychology/psych-270/online-statistics-handbook/t-test-one-sample.html <br />
    /// http://www.socialresearchmethods.net/kb/stat_t.php <br />
    /// http://stattrek.com/hypothesis-test/one-sample.aspx?Tutorial=AP <br />
    /// http://www.mathsisfun.com/data/chi-square-test.html <br />
    /// 
    /// <para>
    /// 
    /// http://de.wikipedia.org/wiki/Grenzwertsatz <br />
    /// http://de.wikipedia.org/wiki/Gesetz_der_gro%C3%9Fen_Zahlen <br />
    /// http://de.wikipedia.org/wiki/Zentraler_Grenzwertsatz <br />
    /// http://de.wikipedia.org/wiki/Mittelwert <br />
    /// http://de.wikipedia.org/wiki/Standardabweichung <br />
    /// http://de.wikipedia.org/wiki/Freiheitsgrad_%28Statistik%29<br />
    /// <br />
    /// http://en.wikipedia.org/wiki/Accuracy_and_precision <br />
    /// <br />
    /// http://en.wikipedia.org/wiki/Student%27s_t-test <br />
    /// http://en.wikipedia.org/wiki/Bessel%27s_correction <br />
    /// http://en.wikipedia.org/wiki/Student%27s_t_distribution <br />
    /// http://en.wikipedia.org/wiki/Student%27s_t-distribution#Probability_density_function <br />
    /// http://en.wikipedia.org/wiki/Incomplete_beta_function <br />
    /// <br />
    /// http://www.financeformulas.net/t-Distribution.html <br />
    /// http://www.finance-experts.com/statistics.htm <br />
    /// <br />
    /// http://www.probabilitytheory.info/the-law-of-large-numbers.html (general understanding of the Central Limit Theorem)<br />
    /// <br />
    /// http://stattrek.com/AP-Statistics-4/Student-T-Distribution.aspx?Tutorial=AP <br />
    /// http://stattrek.com/AP-Statistics-4/T-Score.aspx?Tutorial=AP <br />
    /// <br />
    /// http://mathworld.wolfram.com/T-Distribution.html <br />
    /// http://mathworld.wolfram.com/One-SampletTest.html <br />
    /// http://mathworld.wolfram.com/StudentstDistribution.html <br />
    /// http://mathworld.wolfram.com/VarianceSampling.html <br />
    /// </para>
    /// 
    /// NOTES ON THE T DISTRIBUTION
    /// NOTE1 [The scale factor sqrt(v/(v-2))] is multiplied by the 
    /// standardized distribution [Division by Sample Standard Error 
    /// and Subtraction of the expected Population Mean] to yield a
    /// distribution with standard deviation equal to one [see 
    /// Wikipedia entry for "Student's t-distribution"]. Hogg and 
    /// Tanis (see References) show that the mean is zero for v>1 
    /// and that the variance is v/(v-2) for v>2. 
    /// 
    /// NOTE2 Abramowitz and Stegun 26.7.1 gives the cumulative 
    /// Studen t-distribution as 1-0.5*I[x(t)](v/2,1/2) where 
    /// x(t)=v/(v+t^2). Hald (see References) gives the same 
    /// formula on page 277.
    /// </summary>
    public class OneSampleTTest : ITest
    {

        /// <summary>"Default alpha value"</summary>
        public const double SIGNIFICANCE_LEVEL_DEFAULT = 0.05;

        /* Added by composition (not by namedness, cf. *Evaluator.Filters in order to prevent yet another compiler error in the framework itself). */
        private readonly IList<ISampleFilter> _filters = new List<ISampleFilter>()
        {
            new KnorrNgOutlierFilter(),
        };
        public IList<ISampleFilter> Filters
        {
            get { return _filters; }
        }

        /// <summary>
        /// Adds this test's filters to the sampling strategy of each functor side of the
        /// hypothesis, or removes them again; constant sides have no sampler and are skipped.
        /// </summary>
        private void RegisterCustomFilters(Hypothesis hypothesis, bool register)
        {
            ICollection<FunctorTerm> functorTerms = new List<FunctorTerm>();
            if (hypothesis.Left is FunctorTerm) { functorTerms.Add((FunctorTerm)hypothesis.Left); }
            if (hypothesis.Right is FunctorTerm) { functorTerms.Add((FunctorTerm)hypothesis.Right); }

            foreach (FunctorTerm term in functorTerms)
            {
                if (register)
                {
                    // Filters must be in place before the sample source is enumerated, so outliers
                    // are dropped from the values the p-value is computed on.
                    term.SampleSource.Sampler.Strategy.Filters.AddRange(Filters);
                }
                else
                {
                    term.SampleSource.Sampler.Strategy.Filters.RemoveRange(Filters);
                }
            }
        }

        /// <summary>The set of implementing evaluation logic, respectively sought after.</summary>
        private readonly IEnumerable<IEvaluationLogic> _logics = new List<IEvaluationLogic>()
        {
            new OneTailedEvaluationLogic(),
            new TwoTailedEvaluationLogic()
        };

        public event EventHandler<ITest, HypothesisDecidedEventArgs> HypothesisDecided;
        protected void FireHypothesisDecided(Hypothesis hypothesis, bool notRejected, double pValue)
        {
            var @event = HypothesisDecided;
            if (@event != null)
            {
                var args = new HypothesisDecidedEventArgs(hypothesis, notRejected, pValue);
                @event(this, args);
            }
        }

        /// <summary>The minimium p-Value required for the test result to be interpreted as significant.</summary>
        private double _significanceLevel = SIGNIFICANCE_LEVEL_DEFAULT;
        /// <summary>The minimium p-Value required for the test result to be interpreted as significant.</summary>
        public double SignificanceLevel
        {
            get
            {
                return _significanceLevel;
            }
            set
            {
                // Checked here as well as in each logic so that an invalid value leaves every
                // stored level unchanged.
                if (value < 0 || value > 1)
                {
                    throw new ArgumentOutOfRangeException("value", value, "Significance level must be between 0 and 1 (inclusively).");
                }
                _significanceLevel = value;

                /* Apply adoption to the internal evaluation logics. */
                foreach (IEvaluationLogic logic in _logics)
                {
                    logic.SignificanceLevel = value;
                }
            }
        }

        /// <summary>
        /// Exactly one logic must accept the hypothesis; the one- and two-tailed logics are meant
        /// to be mutually exclusive, and an overlap is reported as an error instead of picking one.
        /// </summary>
        public bool CanDecide(Hypothesis hypothesis)
        {
            var matchingLogics = _logics.Where(l => l.CanDecide(hypothesis)).ToArray();

            /* No logic found -> can't process hypothesis. */
            if (matchingLogics.Count() == 0) { return false; }
            
            /* Default case. */
            else if (matchingLogics.Count() == 1) { return true; }

            /* More than one logic fit to the hypothesis. Evaluation is ambigous, if their results *differ*. */
            else { throw new TestException("Multiple fitting evaluation logics.", this); }
        }

        /// <summary>
        /// Returns true when the data do not reject the hypothesis at the current significance
        /// level; the decision is also published through HypothesisDecided.
        /// </summary>
        public bool NotRejects(Hypothesis hypothesis)
        {
            if (!CanDecide(hypothesis)) { throw new FormulaEvaluationException("This test cannot decide the specified hypothesis.", hypothesis); }
            
            /* Apply registered hypothesis filters. */
            RegisterCustomFilters(hypothesis, true);
            try
            {
                IEvaluationLogic logicToUse = _logics.Single(l => l.CanDecide(hypothesis));
                double pValue;
                bool result = logicToUse.NotRejects(hypothesis, out pValue);
                FireHypothesisDecided(hypothesis, result, pValue);
                return result;
            }
            finally
            {
                /* Eliminate registered hypothesis filters. */
                RegisterCustomFilters(hypothesis, false);
            }
        }

        /// <summary>
        /// Shared sampling and statistics; subclasses supply only the p-value formula and which
        /// hypotheses they accept.
        /// </summary>
        private abstract class EvaluationLogicBase : IEvaluationLogic
        {
            private double _significanceLevel = SIGNIFICANCE_LEVEL_DEFAULT;

            protected abstract double ComputePValue(Hypothesis hypothesis, double sampleMean, double sampleStandardError, int degreesOfFreedom);

            public abstract bool CanDecide(Hypothesis hypothesis);

            protected bool FitsOneSampleTTest(Hypothesis hypothesis)
            {
                if (hypothesis == null) { throw new ArgumentNullException("hypothesis"); }
                if (!TestHelper.IsOneSample(hypothesis)) { return false; }

                /* The test can prove mean-hypotheses (e.g. "x == 15", "x > 10"). */
                Type characteristic = hypothesis.Left is FunctorTerm ? ((FunctorTerm)hypothesis.Left).Characteristic : ((FunctorTerm)hypothesis.Right).Characteristic;
                if (characteristic != typeof(Mean)) { return false; }

                return true;
            }

            public double SignificanceLevel
            {
                get
                {
                    return _significanceLevel;
                }
                set
                {
                    if (value < 0 || value > 1)
                    {
                        throw new ArgumentOutOfRangeException("value", value, "Significance level must be between 0 and 1 (inclusively).");
                    }
                    _significanceLevel = value;
                }
            }


            public bool NotRejects(Hypothesis hypothesis, out double pValue)
            {
                if (!CanDecide(hypothesis)) { throw new FormulaEvaluationException("This evaluation logic cannot decide the specified hypothesis.", hypothesis); }

                FunctorTerm functorTerm = hypothesis.Left is FunctorTerm ? (FunctorTerm)hypothesis.Left : (FunctorTerm)hypothesis.Right;

                /* Ad-hoc estimation to save memory. */
                OnTheFlySampleMeanBuilder sampleMeanBuilder = new OnTheFlySampleMeanBuilder();
                OnTheFlySampleVarianceBuilder sampleVarianceBuilder = new OnTheFlySampleVarianceBuilder();
                int sampleSize = 0;
                // Each enumeration draws a fresh sample through the sampler, with the registered
                // filters applied to it.
                foreach (ulong sampleValue in functorTerm.SampleSource)
                {
                    sampleSize++;
                    sampleMeanBuilder.AddSampleValue(sampleValue);
                    sampleVarianceBuilder.AddSampleValue(sampleValue);
                }
                double sampleMean = sampleMeanBuilder.GetResult();
                double sampleVariance = sampleVarianceBuilder.GetResult();
                double sampleStandardDeviation = Math.Sqrt(sampleVariance);
                // Standard error is s divided by the square root of n; for example s = 10 and n =
                // 25 give 2. With one value, degrees of freedom are 0 and the statistic is not
                // meaningful.
                double sampleStandardError = sampleStandardDeviation / Math.Sqrt(sampleSize);
                int degreesOfFreedom = sampleSize - 1;

                pValue = ComputePValue(hypothesis, sampleMean, sampleStandardError, degreesOfFreedom);
                
                // The hypothesis is kept when p reaches the level; with alpha 0.05, p = 0.05 is
                // not rejected.
                bool result = (pValue >= this.SignificanceLevel);
                return result;
            }
        }

        private class OneTailedEvaluationLogic : EvaluationLogicBase
        {
            protected override double ComputePValue(Hypothesis hypothesis, double sampleMean, double sampleStandardError, int degreesOfFreedom)
            {
                ITerm right = hypothesis.Right;
                RelationOperator @operator = hypothesis.Operator;

                /* 5 > x is identical to x < 5; the caller's hypothesis stays as it is. */
                if (hypothesis.Left is ConstantTerm)
                {
                    right = hypothesis.Left;
                    @operator = RelationOperatorHelper.Reverse(@operator);
                }
                ulong value = ((ConstantTerm)right).Value;

                bool isLow = (@operator == RelationOperator.Less || @operator == RelationOperator.LessOrEqual);
                // The deviation is signed so that a sample mean on the claimed side gives a
                // positive t and a p-value above 0.5.
                double deviationToMean = isLow ? value - sampleMean : sampleMean - value;

                // For example, claim x < 100 with mean 90 and standard error 2 gives t = 5, so p
                // is close to 1 and the claim is kept.
                double t_emp = deviationToMean / sampleStandardError;
                
                var studentT = new StudentT(0.0, 1.0, degreesOfFreedom);
                // The lower-tail probability of t under Student's t distribution with n - 1
                // degrees of freedom.
                double pAssert = studentT.CumulativeDistribution(t_emp);
                return pAssert;
            }

            public override bool CanDecide(Hypothesis hypothesis)
            {
                bool result = FitsOneSampleTTest(hypothesis) && TestHelper.IsOneTailed(hypothesis);
                return result;
            }
        }

        private class TwoTailedEvaluationLogic : EvaluationLogicBase
        {
            protected override double ComputePValue(Hypothesis hypothesis, double sampleMean, double sampleStandardError, int degreesOfFreedom)
            {
                ulong value = hypothesis.Left is ConstantTerm ?
                                    ((ConstantTerm)hypothesis.Left).Value : ((ConstantTerm)hypothesis.Right).Value;

                /* Derived from NOTE2. */
                double t_emp = (sampleMean - value) / sampleStandardError;
                var studentT = new StudentT(0.0, 1.0, degreesOfFreedom);
                // Two-sided p-value: twice the tail beyond |t|. For example, t = ±2.0 with 24
                // degrees of freedom gives about 0.057.
                double pAssert = 2 * studentT.CumulativeDistribution(-Math.Abs(t_emp));
                return pAssert;
            }

            public override bool CanDecide(Hypothesis hypothesis)
            {
                bool result = FitsOneSampleTTest(hypothesis) && !TestHelper.IsOneTailed(hypothesis);
                return result;
            }
        }

        private interface IEvaluationLogic
        {
            double SignificanceLevel { get; set; }

            bool CanDecide(Hypothesis hypothesis);

            bool NotRejects(Hypothesis hypothesis, out double pValue);
        }
    }
}
