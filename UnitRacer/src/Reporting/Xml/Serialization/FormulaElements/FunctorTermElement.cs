using System;
using System.Xml;
using System.Xml.Serialization;
using UnitRacer.Grammar;
using UnitRacer.Generators;
using UnitRacer.Sampling.Functors;
using UnitRacer.Sampling.Strategies;
using UnitRacer.Utils;

namespace UnitRacer.Reporting.Xml.Serialization.FormulaElements
{
	/// <summary>
	/// Represents a child node of a XmlTerm class.
	/// </summary>
	[Serializable]
	public class FunctorTermElement : TermElement
	{
		/// <summary>
		/// Gets or sets the name of the functor in this node.
		/// </summary>
		public string Functor { get; set; }

		/// <summary>
		/// The recipe for creating the generator.
		/// </summary>
		public string Generator { get; set; }

		/// <summary>
		/// The id of the term that is being represented. Used to refer to it in evaluations.
		/// </summary>
		public int ID { get; set; }

		/// <summary>
		/// Gets or sets the name of the transformation this node uses.
		/// </summary>
		public string Transformation { get; set; }

		/// <summary>
		/// Gets or sets the name of the characteristic this node represents.
		/// </summary>
		public string Characteristic { get; set; }

		public override void ReadXml(XmlReader reader)
		{
			// ID and characteristic are read before ReadStartElement, because the reader is
			// positioned on the element only until then.
			ID = Int32.Parse(reader.GetAttribute("id"));
			Characteristic = reader.GetAttribute("characteristic");

			reader.ReadStartElement();

			// The child elements must appear in the order functor, generator, transformation, the
			// same order WriteXml produces.
			Functor = reader.ReadElementString("functor");
			Generator = reader.ReadElementString("generator");
			Transformation = reader.ReadElementString("transformation");

			reader.ReadEndElement();
		}

		public override void WriteXml(XmlWriter writer)
		{
			// The ID is the term ID assigned by the report builder, and sample entries refer to it
			// by the same number.
			writer.WriteAttributeString("id", ID.ToString());
			writer.WriteAttributeString("characteristic", Characteristic);

			writer.WriteStartElement("functor");
			writer.WriteString(Functor);
			writer.WriteEndElement();

			writer.WriteStartElement("generator");
			writer.WriteString(Generator);
			writer.WriteEndElement();

			writer.WriteStartElement("transformation");
			writer.WriteString(Transformation);
			writer.WriteEndElement();
		}
	}
}
