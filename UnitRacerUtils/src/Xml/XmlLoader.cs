using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Schema;

namespace UnitRacer.Utils.Xml {
	public class XmlLoader {
		/// <summary>
		/// Schemas are held by reference in a HashSet, so two different documents with equal XML
		/// are both kept.
		/// </summary>
		private readonly ICollection<XmlDocument> _schemas = new HashSet<XmlDocument>();

		public ICollection<XmlDocument> Schemas {
			get { return _schemas; }
		}

		public XmlDocument Load(string xml) {
			// Every loaded schema is added to the reader settings, so the document is validated
			// against all of them.
			XmlReaderSettings settings = new XmlReaderSettings {ValidationType = ValidationType.Schema};
			foreach (var schema in Schemas) {
				StringReader schemaStream = new StringReader(schema.OuterXml);
				// Any schema error throws at once through the handler.
				XmlSchema xsd = XmlSchema.Read(schemaStream, OnSchemaValidationEvent);
				settings.Schemas.Add(xsd);
			}

			StringReader stream = new StringReader(xml);
			// With no handler on the reader settings, validation errors throw
			// XmlSchemaValidationException while the document loads.
			XmlReader reader = XmlReader.Create(stream, settings);
			XmlDocument document = new XmlDocument();
			document.Load(reader);

			// The document must be schema-valid now, therefore it is safe to perform
			// the following test:
			var namespaces = document.Schemas.Schemas().Cast<XmlSchema>();
			// Checks that the root's namespace matches one of the schemas' target namespaces; a
			// schema with no target namespace stands for the empty one.
			if (!namespaces.Any(s => (s.TargetNamespace ?? string.Empty) == document.DocumentElement.NamespaceURI)) {
				throw new XmlSchemaValidationException("Root element is not in any of the prescribed namespaces.");
			}

			return document;
		}

		private void OnSchemaValidationEvent(object sender, ValidationEventArgs e) {
			throw e.Exception;
		}
	}
}
