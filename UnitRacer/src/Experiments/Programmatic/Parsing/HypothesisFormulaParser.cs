/*
 * Turns a comparison written as a LINQ expression into a formula. Each side is parsed into a term
 * by whichever single sub-parser claims it. When both sides are constants, the comparison is
 * folded at once into a constant atom. Otherwise a hypothesis holding the relation operator is
 * built, and a NotEqual comparison is wrapped as a negated Equal hypothesis. The characteristic
 * collection, method collection and sampling strategy are shared: the outer parser hands them to
 * new sub-parsers on every term parse, and FunctorTermParser uses them to resolve aliases and
 * assemble a sampler for the invoked method.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using UnitRacer.Utils.Collections;

using UnitRacer.Sampling.Functors;
using UnitRacer.Evaluation;
using UnitRacer.Generators;
using UnitRacer.Sampling.Measuring;
using UnitRacer.Sampling.Strategies;
using UnitRacer.Utils;

using UnitRacer.Grammar;

namespace UnitRacer.Experiments.Programmatic.Parsing
{
  internal class HypothesisFormulaParser : IFormulaParser, ITermParser
  {
    private CharacteristicCollection _characteristics;
    private MethodOperandCollection _methods;
    private ISamplingStrategy _samplingStrategy;
    /// <summary>
    /// Each access builds new sub-parsers from the current collections and strategy, so values set
    /// through the setters apply to the next term parsed.
    /// </summary>
    private IEnumerable<ITermParser> TermParsers
    {
      get
      {
        IEnumerable<ITermParser> parsers = new List<ITermParser>()
        {
          new FunctorTermParser(Characteristics,Methods,SamplingStrategy),
          new ConstantTermParser(Characteristics,Methods,SamplingStrategy)
        };
        return parsers;
      }
    }

    /// <summary>
    /// All three dependencies are required, and every setter below keeps them non-null.
    /// </summary>
    public HypothesisFormulaParser(CharacteristicCollection characteristics, MethodOperandCollection methods, ISamplingStrategy samplingStrategy)
    {
      if(characteristics == null) { throw new ArgumentNullException("characteristics"); }
      if(methods == null) { throw new ArgumentNullException("methods"); }
      if(samplingStrategy == null) { throw new ArgumentNullException("samplingStrategy"); }

      _characteristics = characteristics;
      _methods = methods;
      _samplingStrategy = samplingStrategy;
    }

    #region IFormulaParser implementation

    /// <summary>
    /// Maps only the five relations a hypothesis can hold; NotEqual is absent because Parse
    /// replaces it with Equal before calling here, and any other node type throws.
    /// </summary>
    private RelationOperator ResolvePredicateType(ExpressionType expressionType)
    {
      switch(expressionType)
      {
        case ExpressionType.LessThan:
          {
            return RelationOperator.Less;
          }
        case ExpressionType.LessThanOrEqual:
          {
            return RelationOperator.LessOrEqual;
          }
        case ExpressionType.Equal:
          {
            return RelationOperator.Equal;
          }
        case ExpressionType.GreaterThanOrEqual:
          {
            return RelationOperator.GreaterOrEqual;
          }
        case ExpressionType.GreaterThan:
          {
            return RelationOperator.Greater;
          }
      }
      throw new FormulaParsingException("Impossible - expression type checked, but now it has an invalid value.");
    }

    /// <summary>
    /// These explicit interface properties read and write the same fields as the public ITermParser
    /// properties further down, so a change through either is seen by both.
    /// </summary>
    CharacteristicCollection IFormulaParser.Characteristics
    {
      get
      {
        return _characteristics;
      }
      set
      {
        if(value == null) { throw new ArgumentNullException("value"); }
        _characteristics = value;
      }
    }
    MethodOperandCollection IFormulaParser.Methods
    {
      get
      {
        return _methods;
      }
      set
      {
        if(value == null) { throw new ArgumentNullException("value"); }
        _methods = value;
      }
    }
    ISamplingStrategy IFormulaParser.SamplingStrategy
    {
      get
      {
        return _samplingStrategy;
      }
      set
      {
        if(value == null) { throw new ArgumentNullException("value"); }
        _samplingStrategy = value;
      }
    }
    /// <summary>
    /// Accepts only binary expressions with one of the six comparison node types; a binary
    /// expression such as an addition returns false, and null throws.
    /// </summary>
    bool IFormulaParser.CanParse(Expression expression)
    {
      if(expression == null) { throw new ArgumentNullException("expression"); }
      if(!(expression is BinaryExpression))
      {
        return false;
      }
      switch(expression.NodeType)
      {
        case ExpressionType.Equal:
        case ExpressionType.LessThan:
        case ExpressionType.LessThanOrEqual:
        case ExpressionType.NotEqual:
        case ExpressionType.GreaterThan:
        case ExpressionType.GreaterThanOrEqual:
          {
            return true;
          }
      }
      return false;
    }
    IFormula IFormulaParser.Parse(Expression expression)
    {
      if(((IFormulaParser)this).CanParse(expression) == false) { throw new FormulaParsingException("This parser cannot parse the specified expression.", expression); }

      var binaryExpression = (BinaryExpression)expression;

      // Both operands are parsed before the operator is looked at, so an unparseable side throws
      // even for a valid comparison.
      ITerm left = ((ITermParser)this).Parse(binaryExpression.Left);
      ITerm right = ((ITermParser)this).Parse(binaryExpression.Right);

      // NotEqual is resolved as Equal so ResolvePredicateType can map it; the negation is added
      // after the formula is built.
      var resolvedNodeType = expression.NodeType == ExpressionType.NotEqual ? ExpressionType.Equal : expression.NodeType;
      RelationOperator ro = ResolvePredicateType(resolvedNodeType);
      IFormula formula;
      // Constant folding, e.g. `5 < 7` gives two constant terms with values 5 and 7 and becomes a
      // constant atom of true.
      if(left is ConstantTerm && right is ConstantTerm)
      {
        // Values are unsigned, so the folded comparison is an unsigned one.
        ulong leftValue = ((ConstantTerm)left).Value;
        ulong rightValue = ((ConstantTerm)right).Value;
        bool atomValue;

        // Switches on the original node type rather than the resolved one, so NotEqual is computed
        // directly as !(l==r) and needs no later negation.
        switch(expression.NodeType)
        {
          case ExpressionType.LessThan: atomValue = leftValue < rightValue; break;
          case ExpressionType.LessThanOrEqual: atomValue = leftValue <= rightValue; break;
          case ExpressionType.Equal: atomValue = leftValue == rightValue; break;
          case ExpressionType.NotEqual: atomValue = !(leftValue == rightValue); break;
          case ExpressionType.GreaterThanOrEqual: atomValue = leftValue >= rightValue; break;
          case ExpressionType.GreaterThan: atomValue = leftValue > rightValue; break;
          default: throw new UnexpectedEnumValueException(expression.NodeType);
        }

        formula = new ConstantAtom(atomValue);
      }
      else
      {
        // For NotEqual this hypothesis holds Equal and is negated on the following step.
        formula = new Hypothesis(ro, left, right);
      }

      // A NotEqual hypothesis is the negated Equal one; a folded NotEqual already holds !(l==r).
      formula = expression.NodeType != ExpressionType.NotEqual || formula is ConstantAtom ? formula : new NegatedFormula(formula);
      return formula;
    }
    #endregion

    #region ITermParser Members

    public CharacteristicCollection Characteristics
    {
      get
      {
        return _characteristics;
      }
      set
      {
        if(value == null) { throw new ArgumentNullException("value"); }
        _characteristics = value;
      }

    }
    public MethodOperandCollection Methods
    {
      get
      {
        return _methods;
      }
      set
      {
        if(value == null) { throw new ArgumentNullException("value"); }
        _methods = value;
      }
    }
    public ISamplingStrategy SamplingStrategy
    {
      get
      {
        return _samplingStrategy;
      }
      set
      {
        if(value == null) { throw new ArgumentNullException("value"); }
        _samplingStrategy = value;
      }
    }
    /// <summary>
    /// Claims every expression; whether a term can really be parsed is decided in Parse by the
    /// sub-parsers.
    /// </summary>
    bool ITermParser.CanParse(Expression expression)
    {
      return true;
    }

    /// <summary>
    /// Exactly one sub-parser must claim the expression: none throws, and two or more throw as an
    /// ambiguity instead of picking one.
    /// </summary>
    ITerm ITermParser.Parse(Expression expression)
    {
      if(TermParsers.Count(p => p.CanParse(expression)) == 0) { throw new FormulaParsingException("No subparser is able to parse the specified expression.", expression); }
      if(TermParsers.Count(p => p.CanParse(expression)) > 1) { throw new FormulaParsingException("Parser ambiguity - multiple parsers are able to parse the specified expression. Cannot decide which one to use.", expression); }

      var parser = TermParsers.Single(p => p.CanParse(expression));
      ITerm term = parser.Parse(expression);
      return term;
    }
    #endregion
  }

  /// <summary>
  /// Parses an invocation of a parameter into a functor term. The invoked parameter's name is
  /// looked up as a characteristic alias, and the parameter found inside the first argument is
  /// looked up as a method alias.
  /// </summary>
  internal class FunctorTermParser : ITermParser
  {
    private CharacteristicCollection _characteristics;
    private MethodOperandCollection _methods;
    private ISamplingStrategy _samplingStrategy;

    public FunctorTermParser(CharacteristicCollection characteristics, MethodOperandCollection methods, ISamplingStrategy samplingStrategy)
    {
      if(characteristics == null) { throw new ArgumentNullException("characteristics"); }
      if(methods == null) { throw new ArgumentNullException("methods"); }
      if(samplingStrategy == null) { throw new ArgumentNullException("samplingStrategy"); }

      _characteristics = characteristics;
      _methods = methods;
      _samplingStrategy = samplingStrategy;
    }

    /// <summary>
    /// The cast holds because CanParse already required the invoked expression to be a parameter;
    /// an alias not in the collection throws.
    /// </summary>
    private Type GetCharacteristic(InvocationExpression expression)
    {
      var characteristicAliasExpression = (ParameterExpression)expression.Expression;

      string characteristicAlias = characteristicAliasExpression.Name;
      if(!Characteristics.Contains(characteristicAlias))
      {
        throw new FormulaParsingException(string.Format("No characteristic defined for alias '{0}'.", characteristicAlias), expression);
      }

      var characteristic = Characteristics[characteristicAlias];
      return characteristic;
    }
    /// <summary>
    /// Only the first argument is searched for the method alias, so the invocation needs at least
    /// one argument; later arguments are not read.
    /// </summary>
    private IArgumentGenerator GetDataGenerator(InvocationExpression expression)
    {
      var methodAliasExpression = GetFunctorParameter(expression.Arguments[0]);
      if(!Methods.Contains(methodAliasExpression.Name))
      {
        throw new FormulaParsingException(string.Format("No method defined for alias '{0}'.", methodAliasExpression.Name), expression);
      }
      var dataGenerator = Methods[methodAliasExpression.Name].Generator;
      return dataGenerator;
    }
    /// <summary>
    /// Uses the same alias search as GetDataGenerator, so the functor and the generator always come
    /// from the same method entry.
    /// </summary>
    private IFunctor GetFunctor(InvocationExpression expression)
    {
      var methodAliasExpression = GetFunctorParameter(expression.Arguments[0]);
      if(!Methods.Contains(methodAliasExpression.Name))
      {
        throw new FormulaParsingException(string.Format("No method defined for alias '{0}'.", methodAliasExpression.Name), expression);
      }
      var functor = Methods[methodAliasExpression.Name].Functor;
      return functor;
    }
    /// <summary>
    /// Breadth-first search down unary and binary nodes, returning the first parameter met, left
    /// before right at each depth. For `m * 2` the binary node queues `m` and `2`, and `m` is
    /// returned. Method calls, constants and other node kinds are not descended into, and if no
    /// parameter is found it throws.
    /// </summary>
    private ParameterExpression GetFunctorParameter(Expression expression)
    {
      var subexpressions = new Queue<Expression>();
      subexpressions.Enqueue(expression);

      while(!subexpressions.IsEmpty())
      {
        var current = subexpressions.Dequeue();
        if(current is ParameterExpression)
        {
          return (ParameterExpression)current;
        }
        else if(current is UnaryExpression)
        {
          subexpressions.Enqueue(((UnaryExpression)current).Operand);
        }
        else if(current is BinaryExpression)
        {
          subexpressions.Enqueue(((BinaryExpression)current).Left);
          subexpressions.Enqueue(((BinaryExpression)current).Right);
        }
      }
      throw new FormulaParsingException(string.Format("Method alias not found in characteristic."), expression);
    }
    /// <summary>
    /// Combines the method's functor and generator with the shared sampling strategy into a
    /// sampler, then wraps it with the transformation built from the first argument.
    /// </summary>
    private ISampleSource GetSampleSource(InvocationExpression expression)
    {
      IFunctor functor = GetFunctor(expression);
      Transformation transformation = GetTransformation(expression.Arguments[0]);
      IArgumentGenerator generator = GetDataGenerator(expression);

      IPerformanceSampler performanceSampler = new StandardPerformanceSampler(functor, generator, SamplingStrategy);

      ISampleSource sampleSource = new StandardSampleSource(performanceSampler, transformation);

      return sampleSource;
    }
    /// <summary>
    /// Wraps the argument in a conversion to UInt64 and makes it a lambda over the found parameter,
    /// e.g. `m * 2` becomes `m =&gt; (ulong)(m * 2)`. Expression.Lambda requires that parameter to
    /// be of type UInt64.
    /// </summary>
    private Transformation GetTransformation(Expression expression)
    {
      var body = Expression.Convert(expression, typeof(UInt64));
      var methodAliasExpression = GetFunctorParameter(expression);

      var transformationExpression = Expression.Lambda<Func<UInt64, UInt64>>(body,methodAliasExpression);
      Transformation transformation = new Transformation(transformationExpression);

      return transformation;
    }

    #region ITermParser Members

    public CharacteristicCollection Characteristics
    {
      get
      {
        return _characteristics;
      }
      set
      {
        if(value == null) { throw new ArgumentNullException("value"); }
        _characteristics = value;
      }

    }
    public MethodOperandCollection Methods
    {
      get
      {
        return _methods;
      }
      set
      {
        if(value == null) { throw new ArgumentNullException("value"); }
        _methods = value;
      }
    }
    public ISamplingStrategy SamplingStrategy
    {
      get
      {
        return _samplingStrategy;
      }
      set
      {
        if(value == null) { throw new ArgumentNullException("value"); }
        _samplingStrategy = value;
      }
    }
    /// <summary>
    /// Claims only invocations whose target is a parameter expression, such as a call through a
    /// lambda parameter; null throws.
    /// </summary>
    public bool CanParse(Expression expression)
    {
      if(expression == null) { throw new ArgumentNullException("expression"); }
      if(!(expression is InvocationExpression))
      {
        return false;
      }
      var invocationExpression = (InvocationExpression)expression;
      if(!(invocationExpression.Expression is ParameterExpression))
      {
        return false;
      }
      return true;
    }
    public ITerm Parse(Expression expression)
    {
      if(!CanParse(expression)) { throw new FormulaParsingException("This parser cannot parse the specified expression.", expression); }

      // The characteristic is resolved before the sample source, so an unknown characteristic
      // alias is reported before an unknown method alias.
      Type characteristic = GetCharacteristic((InvocationExpression)expression);
      ISampleSource sampleSource = GetSampleSource((InvocationExpression)expression);

      ITerm term = new FunctorTerm(characteristic, sampleSource);

      return term;
    }
    #endregion
  }
}
