/*
 * Base for all report formula nodes, leaving XML reading and writing to subclasses; GetSchema
 * returns null, as IXmlSerializable implementations conventionally do.
 */
using System;
using System.Xml.Schema;
using System.Xml.Serialization;
using UnitRacer.Utils;

namespace UnitRacer.Reporting.Xml.Serialization.FormulaElements
{
	[Serializable]
	public abstract class FormulaNode : IXmlSerializable
	{
		#region IXmlSerializable Members

		public XmlSchema GetSchema()
		{ return null; }

		public abstract void ReadXml(System.Xml.XmlReader reader);

		public abstract void WriteXml(System.Xml.XmlWriter writer);
		#endregion
	}
}
