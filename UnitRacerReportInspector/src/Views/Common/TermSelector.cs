#region Using directives
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using UnitRacer.Utils.Collections;
using UnitRacer.Reporting.Xml.Serialization.FormulaElements;
#endregion

namespace UnitRacer.ReportInspector.Views.Common {
    
    /// <summary>
    /// Control allowing to select one of available terms.
    /// </summary>
    public partial class TermSelector : UserControl {

        #region Fields

        #region Private
        private IEnumerable<FunctorTermElement> _terms = Enumerable.Empty<FunctorTermElement> (); 
        #endregion

        #endregion

        #region Properties

        #region Public

        /// <summary>
        /// Selected term. Term can be <c>null</c>.
        /// </summary>
        /// <exception cref="InvalidOperationException">
        /// If specified term does not belong to a collection of term selector's terms.
        /// </exception>
        public FunctorTermElement SelectedTerm {
            get {
                // Index 0 is always the blank entry added by PopulateComboBox, so selecting it
                // yields null rather than a term; -1 or an empty list also yields null.
                int i = cbTerm.SelectedIndex;

                if (cbTerm.Items.Count > 0 && i >= 0) {
                    TermListItem item = (TermListItem) cbTerm.Items [i];
                    return item.Value;
                }

                return null;
            }
            set {
                // Setting SelectedItem or SelectedIndex raises cbTerm's SelectedIndexChanged, and
                // with it SelectedTermChanged, once when the selection changes.
                if (value != null) {
                    bool ok = false;
                    foreach (TermListItem item in cbTerm.Items) {
                        // Matches by reference, so an equal but distinct term object is rejected
                        // as not belonging to the list.
                        if (item.Value == value) {
                            cbTerm.SelectedItem = item;
                            ok = true;
                            break;
                        }
                    }

                    // The combo box keeps its previous selection when the term is not found.
                    if (!ok)
                        throw new InvalidOperationException (
                            string.Format (
                                "Cannot set selected term to term with ID {0} because " +
                                "it is not part of selector's available items.", value.ID));
                }
                else
                    cbTerm.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// Terms. 
        /// </summary>
        /// <exception cref="System.ArgumentNullException">
        /// If value to set is <c>null</c>.
        /// </exception>
        /// <exception cref="System.ArgumentException">
        /// If value to set contains a <c>null</c> element.
        /// </exception>
        public IEnumerable<FunctorTermElement> Terms {
            get {
                return _terms;
            }
            set {
                if (value == null) {
                    throw new ArgumentNullException ("value");
                }
                // Rejected up front because PopulateComboBox reads ID and Functor of every term
                // and would fail on a null part way through filling the list.
                if (value.Any (t => t == null)) {
                    throw new ArgumentException (
                        "Collection of terms cannot contain a null element.");
                }
                // A copy is kept so later changes to the caller's collection do not alter the list
                // shown.
                _terms = value.Duplicate ();
                // Rebuilding clears the current selection; the combo box then shows no item until
                // one is selected.
                PopulateComboBox ();
            }
        }

        #endregion

        #endregion

        #region Events

        #region Public

        /// <summary>
        /// Occurs when selected term is changed
        /// </summary>
        public event EventHandler SelectedTermChanged;

        #endregion

        #region Protected

        /// <summary>
        /// Fires off SelectedTermChanged event.
        /// </summary>
        protected void FireSelectedTermChanged () {
            if (SelectedTermChanged != null) {
                SelectedTermChanged (this, EventArgs.Empty);
            }
        }
        #endregion

        #endregion

        #region Methods

        #region Public

        /// <summary>
        /// Initializes a new instance of the <see cref="TermSelector"/> class
        /// </summary>
        public TermSelector () {
            InitializeComponent ();
            PopulateComboBox ();
        }

        #endregion

        #region Private

        /// <summary>
        /// Populates combo-box control.
        /// </summary>
        private void PopulateComboBox () {
            cbTerm.Items.Clear ();

            // A blank first entry lets the user choose no term; SelectedTerm maps it to null.
            TermListItem emptyTerm = new TermListItem {
                Text = string.Empty,
                Value = null
            };
            cbTerm.Items.Add (emptyTerm);

            // Sorted by ID, so the list order does not depend on the order of the supplied
            // collection. The format pads the ID to at least two digits, e.g. ID 7 shows as "07 -
            // f".
            foreach (FunctorTermElement term in Terms.OrderBy (t => t.ID)) {
                TermListItem item = new TermListItem {
                    Text = string.Format (
                        "{0:0#} - {1}", 
                        term.ID, 
                        term.Functor),
                    Value = term
                };
                cbTerm.Items.Add (item);
            }
        }

        private void cbTerm_OnSelectedIndexChanged (object sender, EventArgs e) {
            FireSelectedTermChanged ();
        }

        #endregion

        #endregion

        #region Constructs

        /// <summary>
        /// DisplayMember "Text" and ValueMember "Value" in the designer refer to these property
        /// names; renaming them breaks what the combo box shows.
        /// </summary>
        private class TermListItem {
            public string Text { get; set; }
            public FunctorTermElement Value { get; set; }
        }

        #endregion
    }
}
