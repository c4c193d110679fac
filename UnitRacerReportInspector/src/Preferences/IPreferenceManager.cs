/*
 * Stores string preferences under string keys; Get takes a fallback value for missing keys.
 */
using System;

namespace UnitRacer.ReportInspector.Preferences {
    public interface IPreferenceManager : IDisposable {
        string this[string key] { get; set; }
        void Clear();
        string Get(string key, string defaultValue = null);
        void Set(string key, string value);
    }
}
