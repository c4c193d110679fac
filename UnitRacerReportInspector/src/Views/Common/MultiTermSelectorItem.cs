/*
 * One row of a term selector, with a color button, a transform toggle, a term drop-down and an
 * action button. Selection packs the chosen term, transform flag and color into a TermSelection,
 * or spreads one back over the controls. Changing any of the three in the UI raises
 * SelectionChanged. ButtonAction sets the action button's icon and whether it is enabled, and a
 * click raises ActionButtonClicked with that action, so the owner decides whether to add or remove
 * rows.
 */
namespace UnitRacer.ReportInspector.Views.Common
{
    using System;
    using System.ComponentModel;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Linq;
    using System.Windows.Forms;
    using Reporting.Xml.Serialization.FormulaElements;
    using Utils.Collections;
    using Utils;
    public partial class MultiTermSelectorItem : UserControl
    {
        // FIELDS
        private IEnumerable<FunctorTermElement>
            _terms                      = Enumerable.Empty<FunctorTermElement>();
        /// <summary>
        /// Starts as None, so the action button stays grayed and disabled until an owner sets Add
        /// or Remove.
        /// </summary>
        private ActionType
            _buttonAction               = ActionType.None;

        // CONSTRUCTORS
        public MultiTermSelectorItem()
        {
            InitializeComponent();
            toolTip.SetToolTip(btnColor, "Color");
            toolTip.SetToolTip(cbTransform, "Transformation");
            // Called after InitializeComponent, because btnAction exists only from then on.
            UpdateActionButton();
        }

        // PROPERTIES
        [Browsable(false)]
        public ActionType ButtonAction
        {
            get { return _buttonAction; }
            set
            {
                _buttonAction = value;
                UpdateActionButton();
            }
        }
        [Browsable(false)]
        public TermSelection Selection
        {
            get
            {
                var selection = new TermSelection(
                    termSelector.SelectedTerm,
                    cbTransform.Checked,
                    btnColor.BackColor);
                return selection;
            }
            // A change to the check box here raises SelectionChanged through its handler; the
            // color assignment raises nothing, since only the color dialog path fires for color.
            set
            {
                if (value == null)
                    throw new ArgumentNullException("value");
                cbTransform.Checked = value.Transformed;
                btnColor.BackColor = value.Color;
                termSelector.SelectedTerm = value.Term;
            }
        }
        [Browsable(false)]
        public IEnumerable<FunctorTermElement> Terms
        {
            get { return _terms; }
            set
            {
                if (value == null)
                    throw new ArgumentNullException("value");
                // Null terms are rejected before anything is stored, so the old terms stay in
                // place when the check fails.
                if (value.Any(t => t == null))
                    throw new ArgumentException("Collection of terms cannot contain a null element.");
                _terms = value.Duplicate();
                termSelector.Terms = _terms;
                // Goes through the override below, which reapplies the action button state before
                // repainting.
                Refresh();
            }
        }

        // EVENTS
        public event EventHandler<ActionEventArgs> ActionButtonClicked;
        /// <summary>
        /// Passes the current ButtonAction, so the handler learns whether the row asked to add or
        /// to remove.
        /// </summary>
        protected void FireActionButtonClicked()
        {
            if (ActionButtonClicked != null)
                ActionButtonClicked(this, new ActionEventArgs(ButtonAction));
        }
        public event EventHandler SelectionChanged;
        protected void FireSelectionChanged()
        {
            if (SelectionChanged != null)
                SelectionChanged(this, EventArgs.Empty);
        }
        private void cbTransform_OnCheckedChanged(object sender, EventArgs e)
        {
            FireSelectionChanged();
        }
        private void btnAction_OnClick(object sender, EventArgs e)
        {
            FireActionButtonClicked();
        }
        private void btnColor_OnClick(object sender, EventArgs e)
        {
            using (var dialog = new ColorDialog())
            {
                // Color and event change only on OK; cancelling leaves the color as it was and
                // raises nothing.
                var result = dialog.ShowDialog();
                if (result == DialogResult.OK)
                {
                    btnColor.BackColor = dialog.Color;
                    FireSelectionChanged();
                }
            }
        }
        private void termSelector_OnSelectedTermChanged(object sender, EventArgs e)
        {
            FireSelectionChanged();
        }

        // METHODS
        public override void Refresh()
        {
            UpdateActionButton();
            base.Refresh();
        }

        /// <summary>
        /// Add gives the Plus icon, enabled; None gives the grayed icon, disabled; Remove gives the
        /// Minus icon, enabled; any other value throws.
        /// </summary>
        private void UpdateActionButton()
        {
            switch (ButtonAction)
            {
                case ActionType.Add:
                    btnAction.BackgroundImage = Properties.Resources.Plus;
                    btnAction.Enabled = true;
                    break;
                case ActionType.None:
                    btnAction.BackgroundImage = Properties.Resources.PlusGrayed;
                    btnAction.Enabled = false;
                    break;
                case ActionType.Remove:
                    btnAction.BackgroundImage = Properties.Resources.Minus;
                    btnAction.Enabled = true;
                    break;
                default:
                    throw new UnexpectedEnumValueException(ButtonAction);
            }
        }
    }
}
