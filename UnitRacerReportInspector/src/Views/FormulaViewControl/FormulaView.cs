/*
 * Shows a report's formula as a tree in the upper pane of a horizontal split and the properties of
 * one node in the lower pane. Setting Report pushes the formula into the tree and then copies the
 * tree's selection into the property view. After that, the tree's SelectedNodeChanged event keeps
 * the property view in step. Selection therefore flows one way only, from the tree to the property
 * view.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using UnitRacer.ReportInspector.DataAccess;

namespace UnitRacer.ReportInspector.Views.FormulaViewControl
{
    /// <summary>
    /// Shows the formula of a report as a tree and, below it, the properties of the selected node.
    /// </summary>
    public class FormulaView : UserControl
    {
        /// <summary>
        /// Gets or sets the displayed report; null clears the view.
        /// </summary>
        public IReportReader Report
        {
            get { return _report; }
            set
            {
                _report = value;

                formulaTreeView.Formula = value == null ? null : value.Formula;
                // The node is read back from the tree after the formula is set, so the property
                // pane matches whatever the tree now selects, including the empty state when the
                // report is null.
                formulaPropertyView.Node = formulaTreeView.SelectedNode;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FormulaView"/> class.
        /// </summary>
        public FormulaView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Releases the unmanaged resources used by the <see cref="T:System.Windows.Forms.Control"/> and its child controls and optionally releases the managed resources.
        /// </summary>
        /// <param name="disposing">true to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
        protected override void Dispose(Boolean disposing)
        {
            // InitializeComponent never assigns components, hence the null check; the child
            // controls sit in Controls and are released by base.Dispose.
            if (disposing && (components != null)) components.Dispose();

            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout. Panel1 of the split holds the tree and gets 200 of the 350 pixels;
        /// Panel2 holds the property view, and both children fill their panels. Layout is suspended
        /// while the children are added and resumed without forcing an immediate layout pass.
        /// </summary>
        private void InitializeComponent()
        {
            this.splitContainer = new System.Windows.Forms.SplitContainer();
            this.formulaTreeView = new UnitRacer.ReportInspector.Views.FormulaViewControl.FormulaTreeView();
            this.formulaPropertyView = new UnitRacer.ReportInspector.Views.FormulaViewControl.FormulaPropertyView();
            this.splitContainer.Panel1.SuspendLayout();
            this.splitContainer.Panel2.SuspendLayout();
            this.splitContainer.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitContainer
            // 
            this.splitContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer.Location = new System.Drawing.Point(0, 0);
            this.splitContainer.Name = "splitContainer";
            this.splitContainer.Orientation = System.Windows.Forms.Orientation.Horizontal;
            this.splitContainer.Panel1.Controls.Add(this.formulaTreeView);
            this.splitContainer.Panel2.Controls.Add(this.formulaPropertyView);
            this.splitContainer.Size = new System.Drawing.Size(534, 350);
            this.splitContainer.SplitterDistance = 200;
            this.splitContainer.TabIndex = 0;
            // 
            // formulaTreeView
            // 
            this.formulaTreeView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.formulaTreeView.Location = new System.Drawing.Point(0, 0);
            this.formulaTreeView.Name = "formulaTreeView";
            this.formulaTreeView.Size = new System.Drawing.Size(534, 200);
            this.formulaTreeView.TabIndex = 0;
            this.formulaTreeView.SelectedNodeChanged += new System.EventHandler(this.FormulaTreeView_OnSelectedNodeChanged);
            // 
            // formulaPropertyView
            // 
            this.formulaPropertyView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.formulaPropertyView.Location = new System.Drawing.Point(0, 0);
            this.formulaPropertyView.Name = "formulaPropertyView";
            this.formulaPropertyView.Size = new System.Drawing.Size(534, 146);
            this.formulaPropertyView.TabIndex = 0;
            // 
            // FormulaView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.splitContainer);
            this.Name = "FormulaView";
            this.Size = new System.Drawing.Size(534, 350);
            this.splitContainer.Panel1.ResumeLayout(false);
            this.splitContainer.Panel2.ResumeLayout(false);
            this.splitContainer.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Keeps the property pane on each node the user picks after the report has been set.
        /// </summary>
        private void FormulaTreeView_OnSelectedNodeChanged(Object sender, EventArgs e)
        {
            formulaPropertyView.Node = formulaTreeView.SelectedNode;
        }

        private IContainer components;
        private SplitContainer splitContainer;
        private FormulaTreeView formulaTreeView;
        private FormulaPropertyView formulaPropertyView;

        private IReportReader _report;
    }
}
