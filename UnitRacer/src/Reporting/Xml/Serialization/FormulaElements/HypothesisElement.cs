/*
 * Holds a hypothesis in XML form: id and operator attributes, followed by left and right term
 * child elements whose names pick the term type. The attached evaluation result is not serialized;
 * it only supplies Value. A hypothesis has no child formulas, so it is a leaf in traversals.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;
using UnitRacer.Evaluation;
using UnitRacer.Grammar;
using UnitRacer.Reporting.Xml.Serialization.EvaluationElements;

namespace UnitRacer.Reporting.Xml.Serialization.FormulaElements
{
  [Serializable]
  [XmlRoot("hypothesis")]
  public class HypothesisElement : FormulaElement
  {
    public int ID
    {
      get;
      set;
    }
    public TermElement Left
    {
      get;
      set;
    }
    /// <summary>
    /// Set after reading, not from XML; while it is null, Value reports Indeterminate.
    /// </summary>
    [XmlIgnore]
    public EvaluationElement Evaluation
    {
      get;
      set;
    }
    public RelationOperator Operator
    {
      get;
      set;
    }
    public TermElement Right
    {
      get;
      set;
    }

    /// <summary>
    /// The reader must sit on a functorTerm or constantTerm start element. Any other element is
    /// named in the error message.
    /// </summary>
    private TermElement ReadOperand(XmlReader reader)
    {
      TermElement operand = null;
      if(reader.IsStartElement("functorTerm"))
      {
        operand = new FunctorTermElement();
      }
      else if(reader.IsStartElement("constantTerm"))
      {
        operand = new ConstantTermElement();
      }
      else
      {
        throw new NotSupportedException(string.Format("Unrecognized element {0}.", reader.Name));
      }
      operand.ReadXml(reader);
      return operand;
    }
    /// <summary>
    /// The element name comes from the operand's runtime type. The operand writes its own content
    /// inside that element, and this method closes it.
    /// </summary>
    private void WriteOperand(XmlWriter writer, TermElement operand)
    {
      if(operand == null) { throw new InvalidOperationException("Hypothesis element cannot have null operands."); }

      if(operand is FunctorTermElement)
      {
        writer.WriteStartElement("functorTerm");
      }
      else if(operand is ConstantTermElement)
      {
        writer.WriteStartElement("constantTerm");
      }
      else
      {
        throw new NotSupportedException(string.Format("Unrecognized operand {0}.", operand.GetType()));
      }

      operand.WriteXml(writer);
      writer.WriteEndElement();
    }

    public override TriBool Value
    {
      get
      {
        if(Evaluation != null)
        {
          return Evaluation.NotRejected;
        }
        return TriBool.Indeterminate;
      }
    }
    /// <summary>
    /// With no child formulas, pre-order and post-order both yield only this element.
    /// </summary>
    public override IEnumerable<FormulaElement> PreOrder
    {
      get
      {
        IEnumerable<FormulaElement> order = (new FormulaElement[] { this });
        return order;
      }
    }
    public override IEnumerable<FormulaElement> PostOrder
    {
      get
      {
        IEnumerable<FormulaElement> order = (new FormulaElement[] { this });
        return order;
      }
    }

    /// <summary>
    /// Attributes are read before ReadStartElement moves past the start tag. Left is read before
    /// Right, matching the order WriteXml uses, and a missing id makes int.Parse throw.
    /// </summary>
    public override void ReadXml(XmlReader reader)
    {
      ID = int.Parse(reader.GetAttribute("id"));
      Operator = (RelationOperator)(Enum.Parse(typeof(RelationOperator), reader.GetAttribute("operator")));
      reader.ReadStartElement();
      Left = ReadOperand(reader);
      Right = ReadOperand(reader);
      reader.ReadEndElement();
    }
    /// <summary>
    /// No start element is written for the hypothesis itself; the operator is stored by name, e.g.
    /// "LessOrEqual", which Enum.Parse reads back.
    /// </summary>
    public override void WriteXml(XmlWriter writer)
    {
      writer.WriteAttributeString("id", ID.ToString());
      writer.WriteAttributeString("operator", Operator.ToString());
      WriteOperand(writer, Left);
      WriteOperand(writer, Right);
    }
  }
}
