/*
 * Evaluates an experiment by turning it into a formula and running that formula through a newly
 * built algorithm that uses the engine's current set of tests. The run can optionally be wrapped
 * in a report builder. The report generator defaults to the XML one, and the tests default to a
 * one-sample t-test and a Welch's t-test. Both can be replaced, but never with null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnitRacer.Experiments;
using UnitRacer.Grammar;
using UnitRacer.Reporting;
using UnitRacer.Reporting.Xml;
using UnitRacer.Tests;

namespace UnitRacer.Evaluation
{
    public class StandardEngine : IEngine
    {
        private IReportGenerator _reportGenerator = new XmlReportGenerator();
        private ICollection<ITest> _tests = new HashSet<ITest>()
                                                {
                                                    new OneSampleTTest(),
                                                    new WelchsTTest()
                                                };

        public IReportGenerator ReportGenerator
        {
            get { return _reportGenerator; }
            set
            {
                if (value == null)
                    throw new ArgumentNullException("value");

                _reportGenerator = value;
            }
        }

        public bool ReportingActive { get; set; }

        public ICollection<ITest> Tests
        {
            get { return _tests; }
            set
            {
                if (value == null)
                    throw new ArgumentNullException("value");
                if (value.Any(t => t == null))
                    throw new ArgumentException("Collection of tests cannot have a null element.");

                _tests = value;
            }
        }

        /// <summary>
        /// Built anew on every evaluation, so a change to Tests made between calls takes effect on
        /// the next run.
        /// </summary>
        private ICsplAlgorithm BuildAlgorithm()
        {
            IHypothesisSelectionStrategy selectionStrategy = new FullHypothesisSelectionStrategy();
            ICsplAlgorithm algo = new BasicCsplAlgorithm(Tests, selectionStrategy);

            return algo;
        }

        /// <summary>
        /// Uses the ReportingActive flag, which is false unless set, to decide whether a report is
        /// produced.
        /// </summary>
        public bool Evaluate(IExperiment experiment)
        {
            bool result = Evaluate(experiment, ReportingActive);
            return result;
        }

        public bool Evaluate(IExperiment experiment, bool generateReport)
        {
            if (experiment == null)
                throw new ArgumentNullException("experiment");

            IFormula formula = experiment.BuildFormula();
            ICsplAlgorithm algo = BuildAlgorithm();

            bool result;
            if (generateReport)
            {
                // The builder is obtained before the algorithm runs, and Finish is called only
                // after the algorithm returns. If evaluation throws, Finish is skipped, but the
                // using block still disposes the builder.
                using (IReportBuilder reportBuilder = ReportGenerator.GetBuilder(formula, Tests))
                {
                    result = algo.Evaluate(formula);
                    reportBuilder.Finish();
                }
            }
            else
            {
                result = algo.Evaluate(formula);
            }

            return result;
        }
    }
}
