using System;

using UnitRacer.Grammar;

namespace UnitRacer.Evaluation
{
  /// <summary>
  /// A generic exception to be thrown when an error occurs during formula evaluation.
  /// </summary>
  [Serializable]
  public class FormulaEvaluationException : Exception
  {
    /// <summary>
    /// This can be null when the message-only constructor is used.
    /// </summary>
    private readonly IFormula _formula;

    /// <summary>
    /// Gets the evaluated formula.
    /// </summary>
    public IFormula Formula
    {
      get { return _formula; }
    }

    /// <summary>
    /// Constructs a new instance of this exception.
    /// </summary>
    /// <param name="message">The exception message describing the error.</param>
    public FormulaEvaluationException(string message) : base(message)
    {
    }

    /// <summary>
    /// Constructs a new instance of this exception.
    /// </summary>
    /// <param name="message">The exception message describing the error.</param>
    /// <param name="formula">The formula whose evaluation failed.</param>
    public FormulaEvaluationException(string message, IFormula formula) : base(message)
    {
      this._formula = formula;
    }
  }
}
