/*
 * Decides a formula by asking the hypothesis selection strategy which hypotheses to settle,
 * finding for each one the single test able to decide it, and storing that test's verdict on the
 * hypothesis. Only after all of them are set does it read the formula's three-valued result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnitRacer.Grammar;
using UnitRacer.Tests;

namespace UnitRacer.Evaluation
{
    public class BasicCsplAlgorithm : ICsplAlgorithm
    {
        public IEnumerable<ITest> Tests
        {
            get { return _tests; }
        }

        public BasicCsplAlgorithm(IEnumerable<ITest> tests, IHypothesisSelectionStrategy hypothesisSelection)
        {
            if (tests == null)
                throw new ArgumentNullException("tests");

            if (hypothesisSelection == null)
                throw new ArgumentNullException("hypothesisSelection");

            _hypothesisSelection = hypothesisSelection;
            // The test sequence is kept by reference and enumerated again for every hypothesis, so
            // later changes to the passed collection are seen.
            _tests = tests;
        }

        public bool Evaluate(IFormula formula)
        {
            if (formula == null)
                throw new ArgumentNullException("formula");

            // Each verdict is stored inside the loop, so a strategy that yields lazily sees the
            // values already assigned.
            foreach (var predicate in _hypothesisSelection.ApplyOn(formula))
            {
                var availableTests = (from t in Tests
                                      where t.CanDecide(predicate)
                                      select t).ToArray();

                // Exactly one test must claim the hypothesis; none or several raise an exception
                // that names it.
                if (availableTests.Count() == 0)
                    throw new FormulaEvaluationException("No test is able to decide the predicate.", predicate);

                if (availableTests.Count() > 1)
                    throw new FormulaEvaluationException("Test ambiguity - multiple tests are able to decide the predicate. Cannot decide which one to use.", predicate);

                var test = availableTests.Single();
                var result = test.NotRejects(predicate);

                predicate.Value = result;
            }

            // A formula still Indeterminate after every selected hypothesis is decided is an
            // error, not a false result.
            if (formula.Value == TriBool.Indeterminate)
                throw new FormulaEvaluationException(string.Format("All predicates marked by {0} predicate selection strategy evaluated, but value of the formula is still indeterminate.", _hypothesisSelection.GetType()));
            
            return formula.Value == TriBool.True;
        }

        private readonly IHypothesisSelectionStrategy _hypothesisSelection;
        private readonly IEnumerable<ITest> _tests;
    }
}
