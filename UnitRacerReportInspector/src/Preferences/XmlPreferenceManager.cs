/*
 * Keeps string preferences in an in-memory dictionary that is filled from an XML file once, at
 * construction, and written back to that file only when Dispose runs. Get, Set, the indexer and
 * Clear touch only the dictionary, so a change reaches disk only through Dispose. Set and Get
 * reject any key that is not purely ASCII letters and digits.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Security;
using System.Text.RegularExpressions;
using System.Xml;

namespace UnitRacer.ReportInspector.Preferences {
    internal class XmlPreferenceManager : IPreferenceManager {
        private const string FILE_PATH_CONFIG_KEY = "XmlPreferenceManager.FilePath";
        private const string FILE_PATH_DEFAULT = "UnitRacer.ReportInspector.Preferences.xml";

        private readonly FileInfo _file;

        /// <summary>
        /// Requires at least one character, all of them ASCII letters or digits. "fontSize2"
        /// passes, while "font.size" and the empty string fail. A null key throws rather than
        /// returning false.
        /// </summary>
        public static bool IsKeyValid(string key) {
            if (key == null) { throw new ArgumentNullException("key"); }
            return Regex.IsMatch(key, "^[a-zA-Z0-9]+$");
        }

        private readonly IDictionary<string, string> _records = new Dictionary<string, string>();

        /// <summary>
        /// The path comes from the argument if one is given. Otherwise it comes from the app
        /// setting, with environment variables expanded. Failing both, it is the default file name,
        /// which is relative to the working directory.
        /// </summary>
        public XmlPreferenceManager(string filePath = null) {
            if (filePath == null) {
                string filePathSetting = ConfigurationManager.AppSettings[FILE_PATH_CONFIG_KEY];
                filePath = (filePathSetting != null ? Environment.ExpandEnvironmentVariables(filePathSetting) : FILE_PATH_DEFAULT);
            }
            _file = new FileInfo(filePath);
            Load();
        }

        private void Load() {
            // A missing file is not an error; the store simply starts empty.
            if (!_file.Exists) { return; }
            XmlDocument doc;
            using (FileStream fs = _file.Open(FileMode.Open, FileAccess.Read, FileShare.Read)) {
                doc = new XmlDocument();
                // Clearing the resolver stops the document from fetching external DTDs or entities
                // while loading.
                doc.XmlResolver = null;
                doc.Load(fs);
            }
            // Each record under the root becomes one entry. A later record with the same key
            // overwrites an earlier one. Keys read here bypass the IsKeyValid check.
            foreach (XmlElement e in doc.SelectNodes("./preferences/record").Cast<XmlElement>()) {
                string k = e.Attributes["key"].Value;
                string v = e.InnerText;
                _records[k] = v;
            }
        }

        private void Store() {
            using (FileStream fs = _file.Open(FileMode.OpenOrCreate, FileAccess.Write, FileShare.None)) {
                // OpenOrCreate keeps the existing bytes, so without truncation a shorter new
                // document would leave old trailing content after it.
                fs.SetLength(0);
                XmlDocument doc = new XmlDocument();
                XmlDeclaration dec = doc.CreateXmlDeclaration("1.0", "UTF-8", null);
                doc.AppendChild(dec);
                XmlElement preferences = doc.CreateElement("preferences");
                doc.AppendChild(preferences);
                foreach (KeyValuePair<string, string> record in _records) {
                    XmlElement e = doc.CreateElement("record");
                    preferences.AppendChild(e);
                    XmlAttribute attKey = doc.CreateAttribute("key");
                    e.Attributes.Append(attKey);
                    attKey.Value = record.Key;
                    e.InnerText = record.Value;
                }
                doc.Save(fs);
            }
        }

        public void Dispose() {
            try {
                Store();
            } catch (Exception) {
            }
        }

        public string this[string key] {
            get {
                var ret = Get(key);
                return ret;
            }
            set { Set(key, value); }
        }

        /// <summary>
        /// Empties only the dictionary; the file is rewritten empty at Dispose.
        /// </summary>
        public void Clear() {
            _records.Clear();
        }

        public string Get(string key, string defaultValue = null) {
            if (key == null) { throw new ArgumentNullException("key"); }
            if (!IsKeyValid(key)) { throw new ArgumentException(String.Format("The specified string ('{0}') is not a valid preference key.", key)); }
            // An absent key yields defaultValue, which is null unless supplied.
            var ret = (_records.ContainsKey(key) ? _records[key] : defaultValue);
            return ret;
        }

        public void Set(string key, string value) {
            if (key == null) { throw new ArgumentNullException("key"); }
            if (!IsKeyValid(key)) { throw new ArgumentException(String.Format("The specified string ('{0}') is not a valid preference key.", key)); }
            // A null value deletes the key, so a later Get returns its default.
            if (value != null) {
                _records[key] = value;
            } else {
                _records.Remove(key);
            }
        }

    }
}
