/*
 * Represents an And/Or formula node in the XML report, holding its operator and child elements.
 * Value folds the children's truth values with TriBool & or |. PreOrder and PostOrder hand the
 * children to the unfolders. ReadXml and WriteXml map the operator to an attribute and each child
 * to a nested element, going through FormulaXmlSerializer.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;
using UnitRacer.Grammar;
using UnitRacer.Utils;

namespace UnitRacer.Reporting.Xml.Serialization.FormulaElements
{
	[Serializable]
	public class CompositeFormulaElement : FormulaElement
	{
		public FormulaCompositionOperator Operator { get; set; }
		public FormulaElement[] Children { get; set; }

		public override TriBool Value
		{
			get
			{
				// Any operator other than And or Or is rejected before any child is read.
				if (Operator != FormulaCompositionOperator.And &&
				    Operator != FormulaCompositionOperator.Or)
				{ throw new UnexpectedEnumValueException(Operator); }

				// Seeding with the first child and then folding over all children, the first
				// included again, leaves the result unchanged, since x & x and x | x both equal x.
				// With no children, First throws InvalidOperationException.
				TriBool result = Children.First().Value;
				foreach (FormulaElement child in Children)
				{
					if (Operator == FormulaCompositionOperator.And)
					{ result = result & child.Value; }
					else
					{ result = result | child.Value; }
				}
				return result;
			}
		}

		public override IEnumerable<FormulaElement> PreOrder
		{
			get
			{
				return new FormulaElementPreOrderUnfolder(this, Children);
			}
		}

		public override IEnumerable<FormulaElement> PostOrder
		{
			get
			{
				return new FormulaElementPostOrderUnfolder(this, Children);
			}
		}

		#region IXmlSerializable Members

		public override void ReadXml(XmlReader reader)
		{
			// The attribute must name a FormulaCompositionOperator member exactly as WriteXml
			// writes it with ToString, because Enum.Parse throws otherwise.
			Operator = (FormulaCompositionOperator)Enum.Parse(typeof(FormulaCompositionOperator), reader.GetAttribute("operator"));
			reader.ReadStartElement();
			var serializer = new FormulaXmlSerializer();
			ICollection<FormulaElement> children = new List<FormulaElement>();
			// Children are read one after another until the reader reaches something the
			// serializer does not recognize, normally the parent's end tag, which ReadEndElement
			// then consumes.
			while (serializer.CanDeserialize(reader))
			{
				FormulaElement child = serializer.Deserialize(reader);
				children.Add(child);
			}
			Children = children.ToArray();
			reader.ReadEndElement();
		}

		public override void WriteXml(XmlWriter writer)
		{
			// Only the attribute and the child elements are written here; the enclosing element is
			// produced by whoever calls WriteXml.
			writer.WriteAttributeString("operator", Operator.ToString());
			var serializer = new FormulaXmlSerializer();
			foreach (FormulaElement child in Children)
			{ serializer.Serialize(writer, child); }
		}
		#endregion
	}
}
