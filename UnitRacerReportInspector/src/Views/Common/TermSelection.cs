/*
 * Immutable record of one chosen formula term. It holds whether the term's transformed or raw
 * samples are wanted and which colour to draw it in. TimelineView uses it to fetch samples and
 * colour curves.
 */
using System.Drawing;
using UnitRacer.Reporting.Xml.Serialization.FormulaElements;

namespace UnitRacer.ReportInspector.Views.Common {
    public class TermSelection {
        private readonly Color _color;
        private readonly FunctorTermElement _term;
        private readonly bool _transformed;

        public Color Color {
            get { return _color; }
        }

        public FunctorTermElement Term {
            get { return _term; }
        }

        public bool Transformed {
            get { return _transformed; }
        }

        public TermSelection(FunctorTermElement term, bool transformed, Color color) {
            _term = term;
            _transformed = transformed;
            _color = color;
        }
    }
}
