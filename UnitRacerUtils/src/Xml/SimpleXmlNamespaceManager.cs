/*
 * Namespace manager that takes no arguments, backed by its own new NameTable.
 */
using System.Xml;

namespace UnitRacer.Utils.Xml {
	public class SimpleXmlNamespaceManager : XmlNamespaceManager {
		public SimpleXmlNamespaceManager() : base(new NameTable()) { }
	}
}
