/*
 * Reads and writes a test's type as the type attribute and its significance level as a
 * significance child element, parsing and formatting the number with the invariant culture.
 */
using System;
using System.Globalization;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace UnitRacer.Reporting.Xml.Serialization.EvaluationElements
{
	public class TestElement : IXmlSerializable
	{
		public double SignificanceLevel { get; set; }
		public string Type { get; set; }

		public XmlSchema GetSchema()
		{
			return null;
		}

		public void ReadXml(XmlReader reader)
		{
			Type = reader.GetAttribute("type");
			reader.ReadStartElement();
			SignificanceLevel = Double.Parse(reader.ReadElementString("significance"), NumberFormatInfo.InvariantInfo);
			reader.ReadEndElement();
		}

		public void WriteXml(XmlWriter writer)
		{
			writer.WriteAttributeString("type", Type);
			writer.WriteStartElement("significance");
			// Levels of at least 0.001 are truncated, not rounded, to three decimals, so 0.0567 is
			// written as 0.056; smaller levels such as 0.0004 use exponential notation with three
			// decimals, so they do not print as 0.000.
			if (Math.Floor(SignificanceLevel*1000) > 0)
			{
				writer.WriteString((Math.Floor(SignificanceLevel*1000)/1000).ToString("F3", NumberFormatInfo.InvariantInfo));
			}
			else
			{
				writer.WriteString(SignificanceLevel.ToString("e3", NumberFormatInfo.InvariantInfo));
			}
			writer.WriteEndElement();
		}
	}
}
