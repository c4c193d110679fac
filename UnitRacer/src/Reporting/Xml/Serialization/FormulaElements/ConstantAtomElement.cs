/*
 * Serializes a formula leaf that holds a fixed boolean, storing it as a lowercase value attribute.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using UnitRacer.Grammar;

namespace UnitRacer.Reporting.Xml.Serialization.FormulaElements
{
    [Serializable]
    public class ConstantAtomElement : FormulaElement
    {
        #region FormulaElement 

        /// <summary>
        /// Converts a bool to TriBool, so a constant atom never produces the third state.
        /// </summary>
        public override TriBool Value
        {
            get { return ConstantValue; }
        }

        /// <summary>
        /// A leaf has no children, so both traversals yield just this element.
        /// </summary>
        public override IEnumerable<FormulaElement> PreOrder
        {
            get { return new FormulaElement[] {this}; }
        }

        public override IEnumerable<FormulaElement> PostOrder
        {
            get { return new FormulaElement[] {this}; }
        }

        /// <summary>
        /// The attribute is read while the reader sits on the start element, before
        /// ReadStartElement moves past it. IsEmptyElement is captured first for the same reason, so
        /// both a self-closing element and one with a separate end tag are fully consumed. A
        /// missing attribute makes bool.Parse throw.
        /// </summary>
        public override void ReadXml(XmlReader reader)
        {
            ConstantValue = bool.Parse(reader.GetAttribute("value"));

            bool isEmptyElement = reader.IsEmptyElement;
            reader.ReadStartElement();

            if (!isEmptyElement)
            {
                reader.ReadEndElement();
            }
        }

        public override void WriteXml(XmlWriter writer)
        {
            writer.WriteAttributeString("value", ConstantValue.ToString().ToLower());
        }

        #endregion

        #region Public Properties

        #region ConstantValue

        private bool _value;

        public bool ConstantValue
        {
            get { return _value; }
            set { _value = value; }
        }

        #endregion

        #endregion
    }
}
