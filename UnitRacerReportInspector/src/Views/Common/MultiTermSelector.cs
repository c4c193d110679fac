#region Using directives
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using UnitRacer.ReportInspector.Views.Common.Palletes;
using UnitRacer.Utils.Collections;
using UnitRacer.Reporting.Xml.Serialization.FormulaElements;
#endregion

namespace UnitRacer.ReportInspector.Views.Common {

    /// <summary>
    /// Control allowing to select one or more terms.
    /// </summary>
    public partial class MultiTermSelector : UserControl {

        #region Fields

        #region Private

        private readonly ICollection<MultiTermSelectorItem> _selectors = 
            new List<MultiTermSelectorItem> ();

        /// <summary>
        /// Colours are handed out by row position, cycling through this palette.
        /// </summary>
        private IEnumerable<Color> _palette = new BasicPalette ();

        private IEnumerable<FunctorTermElement> _terms = Enumerable.Empty<FunctorTermElement> ();

        #endregion

        #endregion


        #region Properties

        #region Public

        /// <summary>
        /// Palette of colors used to render the bound data.
        /// </summary>
        /// <exception cref="System.ArgumentNullException">
        /// If value to set is <c>null</c>.
        /// </exception>
        /// <exception cref="System.ArgumentException">
        /// If value to set is an empty collection.
        /// </exception>
        public IEnumerable<Color> Palette {
            get {
                return _palette;
            }
            set {
                if (value == null) {
                    throw new ArgumentNullException ("value");
                }
                // An empty palette would make the modulo in AddSelector divide by zero.
                if (value.IsEmpty ()) {
                    throw new ArgumentException ("Palette cannot be empty.");
                }
                _palette = value;
            }
        }

        /// <summary>
        /// Selection of terms and their corresponding colors.
        /// </summary>
        public IEnumerable<TermSelection> Selection {
            get {
                // Rows with no chosen term are left out; ToArray takes a snapshot so later row
                // changes do not alter the returned sequence.
                IEnumerable<TermSelection> selection = 
                    _selectors.
                        Where (s => s.Selection.Term != null).
                        Select (s => s.Selection).
                        ToArray ();
                return selection;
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
                if (value.Any (t => t == null)) {
                    throw new ArgumentException (
                        "Collection of terms cannot contain a null element.");
                }

                // Collapses to one row first so the remaining rows never hold terms from the old
                // collection. The first row always exists because the constructor adds it.
                ClearSelectors ();
                // The first row receives the new terms here because _terms is updated only
                // afterwards; rows added later copy _terms.
                _selectors.First ().Terms = value;

                _terms = value.Duplicate ();

                Refresh ();
            }
        }

        #endregion

        #endregion

        
        #region Events

        #region Public
        /// <summary>
        /// Occurs when selection is changed
        /// </summary>
        public event EventHandler SelectionChanged;
        #endregion
        
        #region Protected
        /// <summary>
        /// Fires off SelectionChanged event.
        /// </summary>
        protected void FireSelectionChanged () {
            if (SelectionChanged != null) {
                SelectionChanged (this, EventArgs.Empty);
            }
        }
        #endregion

        #endregion


        #region Methods

        #region Public

        /// <summary>
        /// Initializes a new instance of the <see cref="MultiTermSelector"/> class.
        /// </summary>
        /// <remarks>
        /// By default <see cref="Palette"/> = <see cref="BasicPalette"/>.
        /// </remarks>
        public MultiTermSelector () {
            InitializeComponent ();

            Initialize ();
        }

        #endregion

        #region Private

        /// <summary>
        /// Adds a new selector to the control's tale.
        /// </summary>
        private void AddSelector () {
            // Add row to table
            table.RowCount = table.RowCount + 1;
            table.RowStyles.Add (new RowStyle (SizeType.Absolute, 29f));

            // Add selector to table
            MultiTermSelectorItem selector = new MultiTermSelectorItem {
                ButtonAction = ActionType.None,
                Dock = DockStyle.Fill,
                Margin = Padding.Empty,
                Padding = Padding.Empty,
                Terms = Terms
            };
            selector.ActionButtonClicked += Selector_OnActionButtonClicked;
            selector.SelectionChanged += Selector_OnSelectionChanged;
            table.Controls.Add (selector, 0, table.RowCount - 1);

            // Remember selector
            _selectors.Add (selector);

            // Update selector with a default selection, it's deterministic; given 
            // the selector's index and the size of the palette, color choice will 
            // be the same for each selector in every application run.
            int colorIndex = (_selectors.Count - 1) % Palette.Count ();
            // The palette is enumerated on every add; a palette whose order changes between
            // enumerations would break the repeatable colour choice.
            selector.Selection = new TermSelection (
                null, false, Palette.ElementAt (colorIndex));

            // Resize control to fit a new selector. UserControls don't handle 
            // layouting very well, causing a lot of problems including a xibile 
            // purpose Dock property requiring manual resize call. Therefore, the 
            // control resize helps to avoid a pixelated mess. The designer size already holds
            // the first row.
            if (_selectors.Count > 1)
                Size = new Size (Size.Width, Size.Height + selector.Height);

            // Update actions available for selectors
            UpdateActionButtons ();
        }

        /// <summary>
        /// Clears the control from all selectors, except the first one, which is 
        /// used to manipulate the terms selection by the user.
        /// </summary>
        private void ClearSelectors () {
            // Removes from the end so each removal shifts no other rows.
            while (_selectors.Count > 1) {
                RemoveSelector (_selectors.Last ());
            }
            // The first row keeps its place but is reset to no term and the first palette colour,
            // matching what AddSelector gives row 0.
            _selectors.First ().Selection = new TermSelection (null, false, Palette.First ());
        }

        /// <summary>
        /// Initializes this selector.
        /// </summary>
        private void Initialize () {
            // UserControls don't support designer support of RowStyle, so that's 
            // the best I can do to have it (hopefully) handled by a serializer
            table.RowCount = 0;
            // Starts from zero rows so the first AddSelector creates row 0 with the fixed 29-pixel
            // height instead of the designer's percent row.
            table.RowStyles.Clear ();

            AddSelector ();
        }

        /// <summary>
        /// Removes the specified selector from a tale.
        /// </summary>
        /// <param name="selector">
        /// Selector to remove.
        /// </param>
        private void RemoveSelector (MultiTermSelectorItem selector) {
            // Taken before removal; rows after this index move up one cell below.
            int index = _selectors.ToList ().IndexOf (selector);
            
            // Clear selector's colors, so they can be reused
            selector.Selection = new TermSelection (null, false, Color.Empty);

            // Removed from the list before rows are re-placed, so index i in the loop already
            // refers to the following row.
            _selectors.Remove (selector);
            table.Controls.Remove (selector);

            // Move up consequtive selectors
            for (int i = index; i < _selectors.Count; ++i) {
                MultiTermSelectorItem selectorCutIn = _selectors.ToList () [i];
                
                table.Controls.Remove (selectorCutIn);
                table.Controls.Add (selectorCutIn, 0, i);
            }

            int rowCount = table.RowCount;
            // The last row style is dropped; rows are uniform 29-pixel rows, so which one goes
            // does not matter.
            table.RowCount = rowCount - 1;
            table.RowStyles.RemoveAt (rowCount - 1);

            // See notes in AddSelector regarding the reason for resize call
            Size = new Size (Size.Width, Size.Height - selector.Height);

            UpdateActionButtons ();

            selector.ActionButtonClicked -= Selector_OnActionButtonClicked;
            selector.SelectionChanged -= Selector_OnSelectionChanged;
            selector.Dispose ();
        }

        /// <summary>
        /// Updates selectors' action buttons
        /// </summary>
        private void UpdateActionButtons () {
            foreach (MultiTermSelectorItem selector in _selectors) {
                // Only the last row can add, and only once it holds a term, so a new blank row is
                // never added after another blank one.
                if (selector == _selectors.Last () && selector.Selection.Term != null) {
                    selector.ButtonAction = ActionType.Add;
                }
                else if (selector == _selectors.Last () && 
                         selector == _selectors.First () && 
                         selector.Selection.Term == null)
                {
                    selector.ButtonAction = ActionType.None;
                }
                else {
                    // Every other row, including an empty last row when there are several, can be
                    // removed.
                    selector.ButtonAction = ActionType.Remove;
                }
            }
        }

        private void Selector_OnActionButtonClicked (object sender, ActionEventArgs e) {
            MultiTermSelectorItem selector = (MultiTermSelectorItem) sender;
            // The row's current ButtonAction decides the action; the action carried in the event
            // arguments is not read.
            if (selector.ButtonAction == ActionType.Add) {
                AddSelector ();
            }
            else if (selector.ButtonAction == ActionType.Remove) {
                RemoveSelector (selector);
            }
        }

        private void Selector_OnSelectionChanged (object sender, EventArgs e) {
            // Buttons are updated before listeners run so they see a consistent set of rows.
            UpdateActionButtons ();
            FireSelectionChanged ();
        }

        #endregion

        #endregion
    }


    /// <summary>
    /// Action taken by <see cref="MultiTermSelector"/>.
    /// </summary>
    public class ActionEventArgs : EventArgs {
        private readonly ActionType _action;

        /// <summary>
        /// Action to take
        /// </summary>
        public ActionType Action {
            get {
                return _action;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ActionEventArgs"/> class.
        /// </summary>
        /// <param name="action">
        /// Action to take
        /// </param>
        public ActionEventArgs (ActionType action) {
            _action = action;
        }
    }
}
