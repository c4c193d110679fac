/*
 * xUnit tests for the utility extensions: flag-enum formatting, enum string values, readable
 * generic names for types and constructors, schema-checked XML loading, and a text writer over an
 * XmlWriter. Each test builds its own inputs and shares no state.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml;
using UnitRacer.Grammar;
using UnitRacer.Utils;
using UnitRacer.Utils.Reflection;
using UnitRacer.Utils.Xml;
using Xunit;

namespace UnitRacer.Tests
{
	public class UtilsTests
	{
		/// <summary>
		/// Power-of-two values let members combine bitwise, so Read | Run is 5.
		/// </summary>
		[Flags]
		private enum Access
		{
			None = 0,
			Read = 1,
			Write = 2,
			Run = 4
		}

		[Fact]
		public void EnumNamesListTheSetFlagsAndUnknownValuesHaveNoStringValue()
		{
			Assert.Equal("[Read, Run]", (Access.Read | Access.Run).ToStringExplicit());
			Assert.Equal("<", RelationOperator.Less.GetStringValue());
			// 99 matches no declared member, so no string value is expected.
			Assert.Null(((RelationOperator)99).GetStringValue());
		}

		[Fact]
		public void GenericNamesCoverNestedTypesAndConstructors()
		{
			Assert.Equal("Enumerator<Int32>", typeof(List<int>.Enumerator).GetGenericName());
			Assert.Equal("Dictionary<Int32, String>(Int32)", typeof(Dictionary<int, string>).GetConstructor(new[] { typeof(int) }).GetGenericName());
		}

		[Fact]
		public void LoaderAcceptsADocumentWithoutNamespaceForASchemaWithout()
		{
			var schema = new XmlDocument();
			// The schema declares no targetNamespace, so an unqualified root element matches it.
			schema.LoadXml("<xs:schema xmlns:xs='http://www.w3.org/2001/XMLSchema'><xs:element name='root' type='xs:string'/></xs:schema>");
			var loader = new XmlLoader();
			loader.Schemas.Add(schema);

			Assert.Equal("text", loader.Load("<root>text</root>").DocumentElement.InnerText);
		}

		[Fact]
		public void TextWriterAdapterWritesNullAsNothing()
		{
			var text = new StringBuilder();
			// Fragment conformance lets bare text be written without a root element.
			using (var xml = XmlWriter.Create(text, new XmlWriterSettings { ConformanceLevel = ConformanceLevel.Fragment }))
			using (var writer = Utils.Xml.XmlTextWriter.For(xml))
			{
				// Both null overloads are expected to write nothing, leaving only "a".
				writer.Write((string)null);
				writer.Write((object)null);
				writer.Write("a");
			}

			Assert.Equal("a", text.ToString());
		}
	}
}
