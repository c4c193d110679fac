/*
 * Wraps another XmlWriter so that it can be handed on with its own XmlWriterSettings while every
 * write call passes straight through. Only Settings is answered from this object. WriteState,
 * LookupPrefix and all content calls delegate, so the wrapped writer holds the real state and
 * output. Close only flushes, which lets a caller close the wrapper, for example at the end of a
 * using block, and still write to or close the inner writer later.
 */
using System;
using System.Xml;

namespace UnitRacer.Utils.Xml {
	/// <summary>
	/// XmlWriter that forwards every call to a wrapped writer but reports its own settings. Closing
	/// or disposing it only flushes, so the wrapped writer stays open.
	/// </summary>
	public class ConfigurableXmlWriter : XmlWriter {
		private readonly XmlWriter _writer;
		/// <summary>
		/// May be null: it is stored as given and returned by Settings without any check, unlike
		/// the writer.
		/// </summary>
		private readonly XmlWriterSettings _settings;

		/// <summary>
		/// A null writer throws ArgumentNullException here, so every forwarding member can use
		/// _writer without checking it.
		/// </summary>
		public ConfigurableXmlWriter(XmlWriter writer, XmlWriterSettings settings) {
			if (writer == null) {
				throw new ArgumentNullException("writer");
			}

			_writer = writer;
			_settings = settings;
		}

		/// <summary>
		/// Returns the settings passed to the constructor rather than those of the wrapped writer;
		/// apart from Close, this is the only behaviour the wrapper changes.
		/// </summary>
		public override XmlWriterSettings Settings {
			get { return _settings; }
		}

		/// <summary>
		/// Because Close does not close the inner writer, this reports the inner writer's state
		/// after Close, not Closed.
		/// </summary>
		public override WriteState WriteState {
			get { return _writer.WriteState; }
		}

		/// <summary>
		/// Flushes instead of closing, so the wrapped writer stays usable; whoever owns it must
		/// still close it.
		/// </summary>
		public override void Close() {
			_writer.Flush();
		}

		public override void Flush() {
			_writer.Flush();
		}

		public override string LookupPrefix(string ns) {
			return _writer.LookupPrefix(ns);
		}

		/// <summary>
		/// The arguments pass unchanged; range checks and errors come from the wrapped writer, as
		/// with every other Write method below.
		/// </summary>
		public override void WriteBase64(byte[] buffer, int index, int count) {
			_writer.WriteBase64(buffer, index, count);
		}

		public override void WriteCData(string text) {
			_writer.WriteCData(text);
		}

		public override void WriteCharEntity(char ch) {
			_writer.WriteCharEntity(ch);
		}

		public override void WriteChars(char[] buffer, int index, int count) {
			_writer.WriteChars(buffer, index, count);
		}

		public override void WriteComment(string text) {
			_writer.WriteComment(text);
		}

		public override void WriteDocType(string name, string pubid, string sysid, string subset) {
			_writer.WriteDocType(name, pubid, sysid, subset);
		}

		public override void WriteEndAttribute() {
			_writer.WriteEndAttribute();
		}

		public override void WriteEndDocument() {
			_writer.WriteEndDocument();
		}

		public override void WriteEndElement() {
			_writer.WriteEndElement();
		}

		public override void WriteEntityRef(string name) {
			_writer.WriteEntityRef(name);
		}

		public override void WriteFullEndElement() {
			_writer.WriteFullEndElement();
		}

		public override void WriteProcessingInstruction(string name, string text) {
			_writer.WriteProcessingInstruction(name, text);
		}

		public override void WriteRaw(char[] buffer, int index, int count) {
			_writer.WriteRaw(buffer, index, count);
		}

		public override void WriteRaw(string data) {
			_writer.WriteRaw(data);
		}

		public override void WriteStartAttribute(string prefix, string localName, string ns) {
			_writer.WriteStartAttribute(prefix, localName, ns);
		}

		public override void WriteStartDocument() {
			_writer.WriteStartDocument();
		}

		public override void WriteStartDocument(bool standalone) {
			_writer.WriteStartDocument(standalone);
		}

		public override void WriteStartElement(string prefix, string localName, string ns) {
			_writer.WriteStartElement(prefix, localName, ns);
		}

		public override void WriteString(string text) {
			_writer.WriteString(text);
		}

		public override void WriteSurrogateCharEntity(char lowChar, char highChar) {
			_writer.WriteSurrogateCharEntity(lowChar, highChar);
		}

		public override void WriteWhitespace(string ws) {
			_writer.WriteWhitespace(ws);
		}
	}
}
