/*
 * Converts a parsed formula tree into the element tree used for XML serialization. The
 * interface-typed entry points test the runtime type and cast, so overload resolution picks the
 * specific Transform for that node. Composite and negated nodes recurse back into the general
 * entry for their children. Hypotheses and functor terms are labeled with IDs looked up in
 * caller-supplied dictionaries, which must already contain every such node or the indexer throws
 * KeyNotFoundException.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnitRacer.Reporting.Xml.Serialization.FormulaElements;
using UnitRacer.Grammar;

namespace UnitRacer.Reporting.Xml.Serialization
{
    class FormulaTransformer
    {
        public FormulaElement Transform(IFormula formula, IDictionary<Hypothesis, int> hypothesisIDs, IDictionary<ITerm, int> termIDs)
        {
            if (formula == null) { throw new ArgumentNullException("formula"); }
            if (hypothesisIDs == null) { throw new ArgumentNullException("hypothesisIDs"); }
            if (termIDs == null) { throw new ArgumentNullException("termIDs"); }
            FormulaElement result;

            // The casts are needed, because passing formula uncast would bind to this same
            // overload and recurse without end. A formula type not listed here throws
            // NotSupportedException.
            if (formula is CompositeFormula)
            {
                result = Transform((CompositeFormula)formula, hypothesisIDs, termIDs);
            }
            else if (formula is ConstantAtom)
            {
                result = Transform((ConstantAtom)formula, hypothesisIDs, termIDs);
            }
            else if (formula is Hypothesis)
            {
                result = Transform((Hypothesis)formula, hypothesisIDs, termIDs);
            }
            else if (formula is NegatedFormula)
            {
                result = Transform((NegatedFormula)formula, hypothesisIDs, termIDs);
            }
            else
            {
                throw new NotSupportedException(String.Format("Unrecognized formula node {0}.", formula.GetType()));
            }

            return result;
        }

        public TermElement Transform(FunctorTerm term, IDictionary<ITerm, int> termIDs)
        {
            // Only functor terms carry an ID. The characteristic is written as its full type name,
            // and the sampler's functor, generator and transformation as their ToString text.
            FunctorTermElement result = new FunctorTermElement()
            {
                Functor = term.SampleSource.Sampler.Functor.ToString(),
                Generator = term.SampleSource.Sampler.Generator.ToString(),
                ID = termIDs[term],
                Transformation = term.SampleSource.Transformation.ToString(),
                Characteristic = term.Characteristic.FullName
            };

            return result;
        }

        public FormulaElement Transform(CompositeFormula formula, IDictionary<Hypothesis, int> hypothesisIDs, IDictionary<ITerm, int> termIDs)
        {
            ICollection<FormulaElement> children = new List<FormulaElement>();

            // Children keep their original order, and the recursion goes as deep as the formula
            // nests.
            foreach (IFormula child in formula.Children)
            {
                FormulaElement transformedChild = Transform(child, hypothesisIDs, termIDs);
                children.Add(transformedChild);
            }

            FormulaElement result = new CompositeFormulaElement()
            {
                Children = children.ToArray(),
                Operator = formula.Operator,
            };

            return result;
        }

        public FormulaElement Transform(ConstantAtom formula, IDictionary<Hypothesis, int> hypothesisIDs, IDictionary<ITerm, int> termIDs)
        {
            // Only TriBool.True maps to true; any other TriBool value is written as false.
            FormulaElement result = new ConstantAtomElement()
            {
                ConstantValue = formula.Value == TriBool.True
            };

            return result;
        }

        public TermElement Transform(ConstantTerm term, IDictionary<ITerm, int> termIDs)
        {
            ConstantTermElement result = new ConstantTermElement()
            {
                Value = term.Value
            };

            return result;
        }

        public FormulaElement Transform(Hypothesis formula, IDictionary<Hypothesis, int> hypothesisIDs, IDictionary<ITerm, int> termIDs)
        {
            // Both sides go through the ITerm dispatcher below, so a constant or a functor term
            // may stand on either side.
            FormulaElement result = new HypothesisElement()
            {
                ID = hypothesisIDs[formula],
                Left = Transform(formula.Left, termIDs),
                Operator = formula.Operator,
                Right = Transform(formula.Right, termIDs)
            };

            return result;
        }

        public TermElement Transform(ITerm term, IDictionary<ITerm, int> termIDs)
        {
            // Uses the same dispatch pattern as for formulas: only ConstantTerm and FunctorTerm
            // are handled, and any other term type throws NotSupportedException.
            TermElement result;

            if (term is ConstantTerm)
            {
                result = Transform((ConstantTerm)term, termIDs);
            }
            else if (term is FunctorTerm)
            {
                result = Transform((FunctorTerm)term, termIDs);
            }
            else
            {
                throw new NotSupportedException(String.Format("Unrecognized term node {0}.", term.GetType()));
            }

            return result;
        }

        public FormulaElement Transform(NegatedFormula formula, IDictionary<Hypothesis, int> hypothesisIDs, IDictionary<ITerm, int> termIDs)
        {
            // The negated child may be any formula type and is transformed through the general
            // entry point.
            FormulaElement result = new NegatedFormulaElement()
            {
                Child = Transform(formula.Child, hypothesisIDs, termIDs)
            };

            return result;
        }
    }
}
