/*
 * Reads a manifest resource from an assembly and returns its contents; only string is supported as
 * the result type, read as text to the end.
 */
using System;
using System.IO;
using System.Reflection;

namespace UnitRacer.Utils.Resources {
	public class EmbeddedResourceProvider {
		/// <summary>
		/// Joins namespace and name with a dot into the manifest key, e.g. "App.Data" and
		/// "list.txt" give "App.Data.list.txt".
		/// </summary>
		public static T Get<T>(string resourceNamespace, string resourceName, Assembly assembly) where T : class {
			// The "self-proclaimed" namespace of all embedded resources
			string prefix = resourceNamespace + "." + resourceName;

			// Pass the resource to the Get<T> method
			T result = Get<T>(prefix, assembly);
			return result;
		}

		public static T Get<T>(string key, Assembly assembly) where T : class {
			Stream stream = assembly.GetManifestResourceStream(key);
			// A missing key gives a null stream, reported here with the key and the assembly.
			if (stream == null) {
				throw new InvalidOperationException(
					$"Resource with key '{key}' has not been found in assembly '{assembly}'.");
			}

			T result = ParseStream<T>(stream);
			return result;
		}

		private static T ParseStream<T>(Stream stream) where T : class {
			if (typeof(T) == typeof(string)) {
				// Disposing the reader closes the resource stream too.
				using (StreamReader reader = new StreamReader(stream)) {
					string contents = reader.ReadToEnd();
					return contents as T;
				}
			}

			throw new NotSupportedException(
				$"Parsing embedded resource into type '{typeof(T)}' is not supported.");
		}
	}
}
