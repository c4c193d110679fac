/*
 * Maps formula elements to and from XML by element name. Reading looks up the reader's current
 * start tag in a name-to-factory table, creates the matching empty element and lets that element
 * fill itself from the reader. Writing picks the tag from the element's runtime type, opens it,
 * lets the element write its content, and then closes the tag. Reading and writing use the same
 * four element names, so output from Serialize is recognized by CanDeserialize and Deserialize.
 */
using System;
using System.Collections.Generic;
using UnitRacer.Reporting.Xml.Serialization.FormulaElements;
using System.Xml;

namespace UnitRacer.Reporting.Xml.Serialization
{
    public class FormulaXmlSerializer
    {
        /// <summary>
        /// Each factory returns a new, empty element, so every Deserialize call gets its own
        /// instance to fill.
        /// </summary>
        private static readonly IDictionary<string, Func<FormulaElement>> ElementMapping =
            new Dictionary<string, Func<FormulaElement>>
                {
                    {"compositeFormula", () => new CompositeFormulaElement()},
                    {"constantAtom", () => new ConstantAtomElement()},
                    {"hypothesis", () => new HypothesisElement()},
                    {"negatedFormula", () => new NegatedFormulaElement()}
                };

        public bool CanDeserialize(XmlReader reader)
        {
            if (reader == null)
            {
                throw new ArgumentNullException("reader");
            }

            // XmlReader.IsStartElement first moves to the next content node, so this check can
            // move the reader past whitespace or comments before the name is tested.
            foreach (var key in ElementMapping.Keys)
            {
                if (reader.IsStartElement(key))
                {
                    return true;
                }
            }
            return false;
        }

        public FormulaElement Deserialize(XmlReader reader)
        {
            if (reader == null)
            {
                throw new ArgumentNullException("reader");
            }

            FormulaElement fe = null;
            foreach (var kvp in ElementMapping)
            {
                if (reader.IsStartElement(kvp.Key))
                {
                    fe = kvp.Value();
                    break;
                }
            }
            if (fe == null)
            {
                // The message names the unknown element; the reader stays on it.
                throw new NotSupportedException(String.Format("Unrecognized element {0}.", reader.Name));
            }
            fe.ReadXml(reader);
            return fe;
        }

        public void Serialize(XmlWriter writer, FormulaElement formula)
        {
            if (writer == null)
            {
                throw new ArgumentNullException("writer");
            }
            if (formula == null)
            {
                throw new ArgumentNullException("formula");
            }

            // The type tests run in order, so a class derived from one of these types gets the
            // first matching tag. WriteXml is called between the start and end tags written here,
            // so its output becomes this element's content.
            if (formula is CompositeFormulaElement)
            {
                writer.WriteStartElement("compositeFormula");
            }
            else if (formula is ConstantAtomElement)
            {
                writer.WriteStartElement("constantAtom");
            }
            else if (formula is HypothesisElement)
            {
                writer.WriteStartElement("hypothesis");
            }
            else if (formula is NegatedFormulaElement)
            {
                writer.WriteStartElement("negatedFormula");
            }
            else
            {
                throw new NotSupportedException(String.Format("Unrecognized formula {0}.", formula.GetType()));
            } 
            
            formula.WriteXml(writer);
            
            writer.WriteEndElement();
        }
    }
}
