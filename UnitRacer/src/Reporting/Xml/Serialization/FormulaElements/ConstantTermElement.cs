/*
 * Stores a constant term's unsigned value in the XML report as a value attribute.
 */
using System;
using System.Xml;
using System.Xml.Serialization;

namespace UnitRacer.Reporting.Xml.Serialization.FormulaElements
{
	[Serializable]
	public class ConstantTermElement : TermElement
	{
		[XmlAttribute("value")]
		public ulong Value { get; set; }

		#region IXmlSerializable Members

		public override void ReadXml(XmlReader reader)
		{
			Value = UInt64.Parse(reader.GetAttribute("value"));
			// IsEmptyElement must be read before ReadStartElement. A self-closing element is
			// consumed whole and has no end tag, while an element with separate open and close
			// tags still needs ReadEndElement.
			bool isEmpty = reader.IsEmptyElement;
			reader.ReadStartElement();
			if (!isEmpty)
			{ reader.ReadEndElement(); }
		}

		public override void WriteXml(XmlWriter writer)
		{
			// Invariant formatting keeps the written digits independent of the current culture.
			writer.WriteAttributeString("value", Value.ToString(System.Globalization.NumberFormatInfo.InvariantInfo));
		}
		#endregion
	}
}
