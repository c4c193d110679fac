/*
 * XML form of one hypothesis decision: attributes hold the hypothesis ID, the verdict and the
 * p-value, and the test is a child element; reading and writing are done by hand.
 */
using System;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using UnitRacer.Grammar;

namespace UnitRacer.Reporting.Xml.Serialization.EvaluationElements
{
    [XmlRoot("evaluation")]
    public class EvaluationElement : IXmlSerializable
    {
        [XmlAttribute("hypothesis")]
        public int HypothesisID { get; set; }

        [XmlAttribute("notrejected")]
        public bool NotRejected { get; set; }

        [XmlAttribute("pvalue")]
        public double PValue { get; set; }

        [XmlElement("test")]
        public TestElement Test { get; set; }

        public XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(XmlReader reader)
        {
            // Attributes are read before ReadStartElement, which moves the reader past the start
            // tag; a missing or malformed attribute makes the Parse calls throw.
            HypothesisID = Int32.Parse(reader.GetAttribute("hypothesis"));
            NotRejected = Boolean.Parse(reader.GetAttribute("notrejected"));
            // Invariant culture matches the format the writer uses.
            PValue = Double.Parse(reader.GetAttribute("pvalue"), System.Globalization.NumberFormatInfo.InvariantInfo);
            reader.ReadStartElement();

            var test = new TestElement();
            test.ReadXml(reader);
            this.Test = test;

            reader.ReadEndElement();

        }

        public void WriteXml(XmlWriter writer)
        {
            writer.WriteAttributeString("hypothesis", this.HypothesisID.ToString());
            // Lower case gives "true" or "false", which Boolean.Parse accepts on reading.
            writer.WriteAttributeString("notrejected", this.NotRejected.ToString().ToLower());
            // P-values of at least 0.001 are truncated, not rounded, to three decimals, so 0.04567
            // becomes 0.045; smaller ones use exponent notation, so 0.0000123 becomes 1.230e-005.
            if (Math.Floor(this.PValue * 1000) > 0)
            {
                writer.WriteAttributeString("pvalue", (Math.Floor(this.PValue * 1000) / 1000).ToString("F3", System.Globalization.NumberFormatInfo.InvariantInfo));
            }
            else
            {
                writer.WriteAttributeString("pvalue", this.PValue.ToString("e3", System.Globalization.NumberFormatInfo.InvariantInfo));
            }

            writer.WriteStartElement("test");
            this.Test.WriteXml(writer);
            writer.WriteEndElement();
        }
    }
}
