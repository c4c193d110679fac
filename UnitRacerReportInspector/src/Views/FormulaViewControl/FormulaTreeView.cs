/*
 * Tree control that turns a formula into a hierarchy of items, one per formula or term element,
 * with an icon for the truth value of each formula element. Setting Formula or calling Refresh
 * clears the tree, rebuilds it recursively through the CreateTreeNode overloads, and expands every
 * item. Each item is a FormulaTreeNode carrying its source element, which SelectedNode hands back.
 * Selection changes and each Refresh raise SelectedNodeChanged, so a listener can re-read
 * SelectedNode.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using UnitRacer.Grammar;
using UnitRacer.Reporting.Xml.Serialization.FormulaElements;
using UnitRacer.Utils;

namespace UnitRacer.ReportInspector.Views.FormulaViewControl
{
    /// <summary>
    /// Represents a TreeView for presenting formulas in a simple hierarchical manner.
    /// </summary>
    public class FormulaTreeView : UserControl
    {
        /// <summary>
        /// Occurs when the selected node changes.
        /// </summary>
        public event EventHandler SelectedNodeChanged;

        /// <summary>
        /// Gets or sets the rendered formula.
        /// </summary>
        public FormulaElement Formula
        {
            get { return _formula; }
            set
            {
                // The tree is rebuilt from scratch on each assignment, and a null formula leaves
                // it empty.
                _formula = value;

                RenderFormula();
                treeView.ExpandAll();
            }
        }

        /// <summary>
        /// Gets the selected node.
        /// </summary>
        public FormulaNode SelectedNode
        {
            get
            {
                // Returns null when nothing is selected or when the selected item is not a
                // FormulaTreeNode.
                var node = treeView.SelectedNode as FormulaTreeNode;

                return node == null ? null : node.Value;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FormulaTreeView"/> class.
        /// </summary>
        public FormulaTreeView()
        {
            InitializeComponent();

            // GetImageKey only returns the failed, unknown and passed keys registered here; the
            // none key is added first, so it sits at index 0 of the list.
            treeView.ImageList = new ImageList();
            treeView.ImageList.Images.Add(ICON_NONE_KEY, Properties.Resources.Empty);
            treeView.ImageList.Images.Add(ICON_FAILED_KEY, Properties.Resources.Failed);
            treeView.ImageList.Images.Add(ICON_PASSED_KEY, Properties.Resources.Passed);
            treeView.ImageList.Images.Add(ICON_PERFORMANCE_KEY, Properties.Resources.Performance);
            treeView.ImageList.Images.Add(ICON_UNKNOWN_KEY, Properties.Resources.QuestionMark);
        }

        /// <summary>
        /// Fires the event notifying subscribers that the selected node has changed.
        /// </summary>
        protected void FireSelectedNodeChanged()
        {
            // The null check avoids a NullReferenceException when nobody has subscribed.
            if (SelectedNodeChanged != null) SelectedNodeChanged(this, EventArgs.Empty);
        }

        /// <summary>
        /// Releases the unmanaged resources used by the <see cref="T:System.Windows.Forms.Control"/> and its child controls and optionally releases the managed resources.
        /// </summary>
        /// <param name="disposing">true to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
        protected override void Dispose(Boolean disposing)
        {
            if (disposing && (components != null)) components.Dispose();

            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.treeView = new System.Windows.Forms.TreeView();
            this.SuspendLayout();
            // 
            // treeView
            // 
            this.treeView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.treeView.Font = new System.Drawing.Font("Consolas", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.treeView.Location = new System.Drawing.Point(0, 0);
            this.treeView.Name = "treeView";
            this.treeView.Size = new System.Drawing.Size(344, 276);
            this.treeView.TabIndex = 0;
            this.treeView.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.TreeView_OnAfterSelect);
            // 
            // FormulaTreeView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.treeView);
            this.Name = "FormulaTreeView";
            this.Size = new System.Drawing.Size(344, 276);
            this.ResumeLayout(false);
        }

        private TreeNode CreateTreeNode(FunctorTermElement term)
        {
            TreeNode node
            = new FormulaTreeNode
            {
            // Rendering functor node.
            // Functors have no truth-value.
            Text = term.Functor, 
            Value = term
            };

            return node;
        }

        private TreeNode CreateTreeNode(CompositeFormulaElement formula)
        {
            ICollection<TreeNode> childNodes
            = new List<TreeNode>();

            TreeNode childNode;
            // Children are built first through the dispatching overload, which recurses to any
            // depth, and are attached after the parent item is created, keeping the order of
            // formula.Children.
            foreach (var child in formula.Children)
            {
                childNode = CreateTreeNode(child);
                childNodes.Add(childNode);
            }

            TreeNode node
            = new FormulaTreeNode
            {
                // Rendering composite formula node.
                ImageKey = GetImageKey(formula.Value),
                SelectedImageKey = GetImageKey(formula.Value),
                Text = formula.Operator.GetStringValue(),
                Value = formula
            };
            node.Nodes.AddRange(childNodes.ToArray());

            return node;
        }

        private TreeNode CreateTreeNode(ConstantAtomElement formula)
        {
            TreeNode node 
            = new FormulaTreeNode
            {
                // Rendering constant formula node.
                ImageKey = GetImageKey(formula.Value),
                SelectedImageKey = GetImageKey(formula.Value),
                Text = formula.Value.ToString(),
                Value = formula
            };

            return node;
        }

        /// <summary>
        /// The raw value is shown here, not the Nanos.Format text that the property grid uses.
        /// </summary>
        private TreeNode CreateTreeNode(ConstantTermElement term)
        {
            TreeNode node
            = new FormulaTreeNode
            {
            // Rendering constant term node.
            // Constant terms have no truth-value.
            Text = term.Value.ToString(),
            Value = term
            };

            return node;
        }

        private TreeNode CreateTreeNode(HypothesisElement formula)
        {
            // The left and right operands become the first and second child, in that order.
            TreeNode leftNode = CreateTreeNode(formula.Left);
            TreeNode rightNode = CreateTreeNode(formula.Right);

            TreeNode node
            = new FormulaTreeNode
            {
            // Rendering hypothesis formula node.
            ImageKey = GetImageKey(formula.Value),
            SelectedImageKey = GetImageKey(formula.Value),
            Text = formula.Operator.GetStringValue(),
            Value = formula
            };
            node.Nodes.Add(leftNode);
            node.Nodes.Add(rightNode);

            return node;
        }

        private TreeNode CreateTreeNode(NegatedFormulaElement formula)
        {
            TreeNode childNode 
            = CreateTreeNode(formula.Child);

            TreeNode node
            = new FormulaTreeNode
            {
            // Rendering negated formula node.
            ImageKey = GetImageKey(formula.Value),
            SelectedImageKey = GetImageKey(formula.Value),
            Text = "!",
            Value = formula
            };
            // The negated formula's single operand becomes its only child.
            node.Nodes.Add(childNode);

            return node;
        }

        /// <summary>
        /// The casts select the concrete overloads by static type; passing the element uncast would
        /// call this method again and recurse without end. Any other formula type raises
        /// NotSupportedException naming the type.
        /// </summary>
        private TreeNode CreateTreeNode(FormulaElement formula)
        {
            if (formula is CompositeFormulaElement) return CreateTreeNode((CompositeFormulaElement)formula);
            if (formula is ConstantAtomElement) return CreateTreeNode((ConstantAtomElement)formula);
            if (formula is HypothesisElement) return CreateTreeNode((HypothesisElement)formula);
            if (formula is NegatedFormulaElement) return CreateTreeNode((NegatedFormulaElement)formula);

            throw new NotSupportedException(String.Format("Formula element of type {0} not supported.", formula.GetType()));
        }
        
        /// <summary>
        /// This uses the same cast dispatch for terms; only functor and constant terms are
        /// supported.
        /// </summary>
        private TreeNode CreateTreeNode(TermElement term)
        {
            if (term is FunctorTermElement) return CreateTreeNode((FunctorTermElement)term);
            if (term is ConstantTermElement) return CreateTreeNode((ConstantTermElement)term);

            throw new NotSupportedException(String.Format("Term element of type {0} not supported.", term.GetType()));
        }

        /// <summary>
        /// False maps to the failed icon and Indeterminate to the unknown icon; any other value,
        /// such as True, falls through to passed.
        /// </summary>
        private String GetImageKey(TriBool value)
        {
            if (value == TriBool.False) return ICON_FAILED_KEY;
            if (value == TriBool.Indeterminate) return ICON_UNKNOWN_KEY;

            return ICON_PASSED_KEY;
        }

        private void RenderFormula()
        {
            // Clearing first means that a null formula, or an exception while building, leaves an
            // empty tree instead of the previous one.
            treeView.Nodes.Clear();

            if (Formula == null) return;

            TreeNode baseNode = CreateTreeNode(Formula);
            treeView.Nodes.Add(baseNode);
        }

        /// <summary>
        /// Redraws the control and all its child controls. Only affects the inheriting control - MUST explicitly redraw child controls.
        /// </summary>
        public override void Refresh()
        {
            // This rebuilds even when Formula is unchanged, then raises SelectedNodeChanged
            // because the old items, including any selected one, are gone.
            RenderFormula();
            treeView.ExpandAll();
            FireSelectedNodeChanged();

            base.Refresh();
        }

        /// <summary>
        /// AfterSelect fires for mouse and keyboard selection and for code that sets
        /// treeView.SelectedNode.
        /// </summary>
        private void TreeView_OnAfterSelect(Object sender, TreeViewEventArgs e)
        {
            // Simply fire the event about change.
            FireSelectedNodeChanged();
        }

        private IContainer components;
        private TreeView treeView;

        /// <summary>
        /// Backing field for Formula; only the setter writes it, and every write rebuilds the tree.
        /// </summary>
        private FormulaElement _formula;

        /// <summary>
        /// Image list keys: the Failed, Passed and QuestionMark resources are chosen through
        /// GetImageKey.
        /// </summary>
        private const String ICON_FAILED_KEY = "failed";
        private const String ICON_NONE_KEY = "none";
        private const String ICON_PASSED_KEY = "passed";
        private const String ICON_PERFORMANCE_KEY = "performance";
        private const String ICON_UNKNOWN_KEY = "unknown";
    }
    /// <summary>
    /// Tree item that keeps a reference to the formula node it was built from, so a selection can
    /// be mapped back to its element.
    /// </summary>
    class FormulaTreeNode : TreeNode
    {
        public FormulaNode Value { get; set; }
    }
}
