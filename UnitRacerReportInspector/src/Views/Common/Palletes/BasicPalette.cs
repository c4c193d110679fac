/*
 * Supplies a fixed, ordered series of colours. Both the generic and the non-generic enumerators
 * walk the same array, so every enumeration restarts at the first colour. The series ends after
 * the eighth colour; it never wraps around.
 */
using System.Collections.Generic;
using System.Drawing;

namespace UnitRacer.ReportInspector.Views.Common.Palletes {
    /// <summary>
    /// Encapsulates ordered series of colors.
    /// </summary>
    internal class BasicPalette : IEnumerable<Color> {
        /// <summary>
        /// Eight colours, always enumerated in this order.
        /// </summary>
        readonly IEnumerable<Color> _colors = new[] {
                                                        Color.FromArgb(0x39, 0x14, 0xAF),
                                                        Color.FromArgb(0xFF, 0x00, 0x00),
                                                        Color.FromArgb(0x00, 0xCC, 0x00),
                                                        Color.FromArgb(0xFF, 0xD3, 0x00),
                                                        Color.FromArgb(0x87, 0x6E, 0xD7),
                                                        Color.FromArgb(0xFF, 0x73, 0x73),
                                                        Color.FromArgb(0x67, 0xE6, 0x67),
                                                        Color.FromArgb(0xFF, 0xE7, 0x73),
                                                    };

        /// <summary>
        /// Return the series' colors, in order..
        /// </summary>
        /// <returns>Ordered colors in the series.</returns>
        public IEnumerator<Color> GetEnumerator() {
            return _colors.GetEnumerator();
        }

        /// <summary>
        /// Uses the same array as the generic enumerator, so non-generic callers see the same
        /// order.
        /// </summary>
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() {
            return _colors.GetEnumerator();
        }
    }
}
