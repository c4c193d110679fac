using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;
using UnitRacer.Grammar;
using UnitRacer.Reporting.Xml.Serialization;

namespace UnitRacer.Reporting.Xml.Serialization.FormulaElements
{
	/// <summary>
	/// Represents a child node for formula elements.
	/// </summary>
	[Serializable]
	public class NegatedFormulaElement : FormulaElement
	{
		/// <summary>
		/// Gets or sets the child node of the formula.
		/// </summary>
		public FormulaElement Child { get; set; }

		public override TriBool Value
		{
			get
			{
				// Negation is delegated to TriBool, so an unknown child value goes through that
				// type's negation operator.
				TriBool result = !Child.Value;
				return result;
			}
		}

		public override IEnumerable<FormulaElement> PreOrder
		{
			get
			{
				// this element and all of the preorder decendants of the child formula
				IEnumerable<FormulaElement> result = new FormulaElementPreOrderUnfolder(this, new[] {Child});
				return result;
			}
		}

		public override IEnumerable<FormulaElement> PostOrder
		{
			get
			{
				// all of the postorder decentdants of the child element and this element
				var result = new FormulaElementPostOrderUnfolder(this, new[] {Child});
				return result;
			}
		}

		public override void ReadXml(XmlReader reader)
		{
			reader.ReadStartElement();
			var serializer = new FormulaXmlSerializer();
			// The child is read between this element's start and end tags, and must be exactly one
			// formula element.
			Child = serializer.Deserialize(reader);
			reader.ReadEndElement();
		}

		public override void WriteXml(XmlWriter writer)
		{
			var serializer = new FormulaXmlSerializer();
			// Only the child is written; the caller is expected to have written this element's
			// start tag.
			serializer.Serialize(writer, Child);
		}
	}
}
