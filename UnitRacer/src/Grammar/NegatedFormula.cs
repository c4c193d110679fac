/*
 * Represents the logical negation of one child formula. It prints as !(child), evaluates to the
 * TriBool negation of the child's value, and offers pre- and post-order traversals in which the
 * child is its only subformula.
 */
using System;
using System.Collections.Generic;
using UnitRacer.Utils;
using UnitRacer.Evaluation;

namespace UnitRacer.Grammar
{
  public class NegatedFormula : IFormula
  {
    private IFormula _child;
    public IFormula Child
    {
      get { return _child; }
      set
      {
        if (value == null) throw new ArgumentNullException("value");
        _child = value;
      }
    }

    /// <summary>
    /// Goes through the Child setter, so a null child throws ArgumentNullException.
    /// </summary>
    public NegatedFormula(IFormula child)
    {
      Child = child;
    }

    public override string ToString()
    {
      string result = String.Format("!({0})", Child);
      return result;
    }

    public IEnumerable<IFormula> PreOrder
    {
      get
      {
        IEnumerable<IFormula> result = new FormulaPreOrderUnfolder(this, new[] { _child });
        return result;
      }
    }

    public IEnumerable<IFormula> PostOrder
    {
      get
      {
        IEnumerable<IFormula> result = new FormulaPostOrderUnfolder(this, new[] { _child });
        return result;
      }
    }

    public TriBool Value
    {
      get
      {
        TriBool result = !Child.Value;
        return result;
      }
    }
  }
}
