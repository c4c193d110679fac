/*
 * Reads an evaluation element from an XML reader and refuses any other element.
 */
using System;
using System.Xml;
using UnitRacer.Reporting.Xml.Serialization.EvaluationElements;

namespace UnitRacer.Reporting.Xml.Serialization
{
    public class EvaluationXmlSerializer
    {
        public EvaluationElement Deserialize(XmlReader reader)
        {
            if (reader == null)
                throw new ArgumentNullException("reader");

            EvaluationElement evaluation;

            // IsStartElement first moves to content, skipping whitespace and comments, then
            // requires a start tag named evaluation; any other node throws NotSupportedException.
            if (reader.IsStartElement("evaluation"))
            {
                evaluation = new EvaluationElement();
            }
            else
            {
                // The message names the unknown element.
                throw new NotSupportedException(string.Format("Unrecognized element {0}.", reader.Name));
            }

            evaluation.ReadXml(reader);
            return evaluation;
        }
    }
}
