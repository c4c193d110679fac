/*
 * Lets code that writes to a TextWriter emit its text into an XmlWriter instead. Every overload
 * turns its value into text, using the FormatProvider, the value's own ToString or string.Format,
 * and hands that text to the wrapped writer. The WriteLine variants then add NewLine as a separate
 * raw write. The only state is the wrapped XmlWriter, which also receives every Flush and Close,
 * so closing the adapter closes that writer as well.
 */
using System;
using System.IO;
using System.Text;
using System.Xml;

namespace UnitRacer.Utils.Xml {
	/// <summary>
	/// TextWriter adapter that sends text into an XmlWriter, mostly unescaped via WriteRaw, so the
	/// caller must supply well-formed markup.
	/// </summary>
	public class XmlTextWriter : TextWriter {
		/// <summary>
		/// Every write, Flush and Close goes to this writer, which the constructor guarantees is
		/// non-null.
		/// </summary>
		private readonly XmlWriter _writer;

		/// <summary>
		/// Same as calling the constructor, so a null writer throws ArgumentNullException here too,
		/// but it reads more easily inside an expression.
		/// </summary>
		public static XmlTextWriter For(XmlWriter writer) {
			XmlTextWriter textWriter = new XmlTextWriter(writer);
			return textWriter;
		}

		public XmlTextWriter(XmlWriter writer) {
			if (writer == null) {
				throw new ArgumentNullException("writer");
			}

			_writer = writer;
		}

		public override Encoding Encoding {
			get {
				// Falls back to UTF-8 when the XmlWriter exposes no settings.
				Encoding result = _writer.Settings != null ? _writer.Settings.Encoding : Encoding.UTF8;
				return result;
			}
		}

		#region TextWriter Members

		/// <summary>
		/// Closing goes straight to the wrapped XmlWriter, so the caller can no longer use it to
		/// finish the XML afterwards.
		/// </summary>
		public override void Close() {
			_writer.Close();
		}

		public override void Flush() {
			_writer.Flush();
		}

		public override void Write(bool value) {
			// bool ignores the provider and always gives "True" or "False".
			_writer.WriteRaw(value.ToString(FormatProvider));
		}

		public override void Write(decimal value) {
			// FormatProvider comes from TextWriter and follows the current culture here, so 1.5m
			// is written as "1,5" under a culture that uses a comma as its decimal separator.
			_writer.WriteRaw(value.ToString(FormatProvider));
		}

		/// <summary>
		/// WriteString escapes markup characters, unlike the WriteRaw calls used by the other
		/// overloads.
		/// </summary>
		public override void Write(double value) {
			_writer.WriteString(value.ToString(FormatProvider));
		}

		public override void Write(float value) {
			_writer.WriteRaw(value.ToString(FormatProvider));
		}

		public override void Write(char value) {
			_writer.WriteRaw(value.ToString(FormatProvider));
		}

		/// <summary>
		/// A null array throws when its Length is read, before anything is written.
		/// </summary>
		public override void Write(char[] buffer) {
			_writer.WriteRaw(buffer, 0, buffer.Length);
		}

		public override void Write(char[] buffer, int index, int count) {
			_writer.WriteRaw(buffer, index, count);
		}

		public override void Write(int value) {
			_writer.WriteRaw(value.ToString(FormatProvider));
		}

		public override void Write(long value) {
			_writer.WriteRaw(value.ToString(FormatProvider));
		}

		public override void Write(object value) {
			// A null value writes nothing, as TextWriter does.
			if (value != null) {
				// Object values use their own parameterless ToString, with no format provider.
				_writer.WriteRaw(value.ToString());
			}
		}

		/// <summary>
		/// The formatted result is written raw, so braces and markup in the arguments are not
		/// escaped.
		/// </summary>
		public override void Write(string format, object arg0) {
			string value = string.Format(format, arg0);
			_writer.WriteRaw(value);
		}

		public override void Write(string format, object arg0, object arg1) {
			string value = string.Format(format, arg0, arg1);
			_writer.WriteRaw(value);
		}

		public override void Write(string format, object arg0, object arg1, object arg2) {
			string value = string.Format(format, arg0, arg1, arg2);
			_writer.WriteRaw(value);
		}

		public override void Write(string format, params object[] arg) {
			string value = string.Format(format, arg);
			_writer.WriteRaw(value);
		}

		public override void Write(string value) {
			if (value != null) {
				// string.ToString(IFormatProvider) returns the same string, so "<b>" goes out as a
				// real tag and is not escaped to "&lt;b&gt;".
				_writer.WriteRaw(value.ToString(FormatProvider));
			}
		}

		public override void Write(uint value) {
			_writer.WriteRaw(value.ToString(FormatProvider));
		}

		public override void Write(ulong value) {
			_writer.WriteRaw(value.ToString(FormatProvider));
		}

		public override void WriteLine() {
			// NewLine is TextWriter's own setting, written raw so the line break lands unchanged
			// in the XML output.
			_writer.WriteRaw(NewLine);
		}

		public override void WriteLine(bool value) {
			_writer.WriteRaw(value.ToString(FormatProvider));
			_writer.WriteRaw(NewLine);
		}

		public override void WriteLine(decimal value) {
			_writer.WriteRaw(value.ToString(FormatProvider));
			_writer.WriteRaw(NewLine);
		}

		public override void WriteLine(double value) {
			// This overload writes the number raw, while Write(double) passes it through
			// WriteString. Both produce the same characters, because a formatted number holds no
			// markup characters.
			_writer.WriteRaw(value.ToString(FormatProvider));
			_writer.WriteRaw(NewLine);
		}

		public override void WriteLine(float value) {
			_writer.WriteRaw(value.ToString(FormatProvider));
			_writer.WriteRaw(NewLine);
		}

		public override void WriteLine(char value) {
			_writer.WriteRaw(value.ToString(FormatProvider));
			_writer.WriteRaw(NewLine);
		}

		public override void WriteLine(char[] buffer) {
			_writer.WriteRaw(buffer, 0, buffer.Length);
			_writer.WriteRaw(NewLine);
		}

		public override void WriteLine(char[] buffer, int index, int count) {
			_writer.WriteRaw(buffer, index, count);
			_writer.WriteRaw(NewLine);
		}

		public override void WriteLine(int value) {
			_writer.WriteRaw(value.ToString(FormatProvider));
			_writer.WriteRaw(NewLine);
		}

		public override void WriteLine(long value) {
			_writer.WriteRaw(value.ToString(FormatProvider));
			_writer.WriteRaw(NewLine);
		}

		public override void WriteLine(object value) {
			// A null value still ends the line, so only NewLine is written.
			if (value != null) {
				_writer.WriteRaw(value.ToString());
			}
			_writer.WriteRaw(NewLine);
		}

		public override void WriteLine(string format, object arg0) {
			string value = string.Format(format, arg0);
			_writer.WriteRaw(value);
			_writer.WriteRaw(NewLine);
		}

		public override void WriteLine(string format, object arg0, object arg1) {
			string value = string.Format(format, arg0, arg1);
			_writer.WriteRaw(value);
			_writer.WriteRaw(NewLine);
		}

		public override void WriteLine(string format, object arg0, object arg1, object arg2) {
			string value = string.Format(format, arg0, arg1, arg2);
			_writer.WriteRaw(value);
			_writer.WriteRaw(NewLine);
		}

		public override void WriteLine(string format, params object[] arg) {
			// A null format makes string.Format throw ArgumentNullException before any text or
			// NewLine reaches the writer.
			string value = string.Format(format, arg);
			_writer.WriteRaw(value);
			_writer.WriteRaw(NewLine);
		}

		public override void WriteLine(string value) {
			// As with Write(string), a null string writes nothing, but the line is still
			// terminated.
			if (value != null) {
				_writer.WriteRaw(value.ToString(FormatProvider));
			}
			_writer.WriteRaw(NewLine);
		}

		public override void WriteLine(uint value) {
			_writer.WriteRaw(value.ToString(FormatProvider));
			_writer.WriteRaw(NewLine);
		}

		public override void WriteLine(ulong value) {
			_writer.WriteRaw(value.ToString(FormatProvider));
			_writer.WriteRaw(NewLine);
		}

		#endregion
	}
}
