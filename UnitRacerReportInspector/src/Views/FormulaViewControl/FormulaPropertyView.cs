/*
 * Read-only two-column grid that lists the properties of one formula node. Setting Node, or
 * calling Refresh, runs RenderNode. RenderNode picks a per-type property list through
 * GetPropertyTable, turns it into a DataTable with Property and Value columns via
 * CreateDataSourceTable, and binds that table to the grid. A null node binds an empty table.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using UnitRacer.Reporting.Xml.Serialization.FormulaElements;

namespace UnitRacer.ReportInspector.Views.FormulaViewControl
{
    /// <summary>
    /// Represents a control for presenting formula node properties in a grid view.
    /// </summary>
    public class FormulaPropertyView : UserControl
    {
        /// <summary>
        /// Gets or sets the displayed formula node.
        /// </summary>
        public FormulaNode Node
        {
            get { return _node; }
            set
            {
                // Rendering happens on every assignment, even when the same node is set again, so
                // reassigning also picks up changes inside the node.
                _node = value;

                RenderNode();
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FormulaPropertyView"/> class.
        /// </summary>
        public FormulaPropertyView()
        {
            InitializeComponent();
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
            System.Windows.Forms.DataGridViewCellStyle propertyCellStyle = new System.Windows.Forms.DataGridViewCellStyle();
            this.gvPropertyGrid = new System.Windows.Forms.DataGridView();
            this.Property = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Value = new System.Windows.Forms.DataGridViewTextBoxColumn();
            ((System.ComponentModel.ISupportInitialize)(this.gvPropertyGrid)).BeginInit();
            this.SuspendLayout();
            // 
            // gvPropertyGrid
            // 
            this.gvPropertyGrid.AllowUserToAddRows = false;
            this.gvPropertyGrid.AllowUserToDeleteRows = false;
            this.gvPropertyGrid.AllowUserToResizeRows = false;
            this.gvPropertyGrid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.gvPropertyGrid.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.Property,
            this.Value});
            this.gvPropertyGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gvPropertyGrid.Location = new System.Drawing.Point(0, 0);
            this.gvPropertyGrid.Name = "gvPropertyGrid";
            this.gvPropertyGrid.ReadOnly = true;
            this.gvPropertyGrid.RowHeadersVisible = false;
            this.gvPropertyGrid.Size = new System.Drawing.Size(442, 208);
            this.gvPropertyGrid.TabIndex = 0;
            // 
            // Property
            // 
            this.Property.DataPropertyName = "Property";
            propertyCellStyle.BackColor = System.Drawing.Color.FromArgb(224, 224, 224);
            this.Property.DefaultCellStyle = propertyCellStyle;
            this.Property.HeaderText = "Property";
            this.Property.Name = "Property";
            this.Property.ReadOnly = true;
            this.Property.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // Value
            // 
            this.Value.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.Value.DataPropertyName = "Value";
            this.Value.HeaderText = "Value";
            this.Value.Name = "Value";
            this.Value.ReadOnly = true;
            this.Value.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // FormulaPropertyView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.gvPropertyGrid);
            this.Name = "FormulaPropertyView";
            this.Size = new System.Drawing.Size(442, 208);
            ((System.ComponentModel.ISupportInitialize)(this.gvPropertyGrid)).EndInit();
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Builds a fresh table and adds one row per pair, in the order the sequence yields them;
        /// an empty sequence gives a table with columns but no rows.
        /// </summary>
        private DataTable CreateDataSourceTable(IEnumerable<KeyValuePair<String, String>> properties)
        {
            DataTable table = CreateNewDataSourceTable();

            DataRow row;
            foreach (var property in properties)
            {
                row   = table.NewRow();
                row["Property"] = property.Key;
                row["Value"] = property.Value;
                table.Rows.Add(row);
            }

            return table;
        }

        private DataTable CreateNewDataSourceTable()
        {
            // These column names must match the DataPropertyName values of the grid's Property and
            // Value columns, because the grid columns bind to the table by those names.
            return new DataTable { Columns = { "Property", "Value" }};
        }

        private DataTable GetPropertyTable(FunctorTermElement node)
        {
            IDictionary<String, String> properties
            = new Dictionary<String, String>
            {
            { "ID", node.ID.ToString() },
            { "Functor", node.Functor },
            { "Generator", node.Generator },
            { "Transformation", node.Transformation }
            };

            DataTable table = CreateDataSourceTable(properties);
            return table;
        }

        private DataTable GetPropertyTable(CompositeFormulaElement node)
        {
            IDictionary<String, String> properties
            = new Dictionary<String, String>
            {
            { "Operator", node.Operator.ToString() },
            { "Value", node.Value.ToString() }
            };

            DataTable table = CreateDataSourceTable(properties);
            return table;
        }

        private DataTable GetPropertyTable(ConstantAtomElement node)
        {
            IDictionary<String, String> properties
            = new Dictionary<String, String>
            {
            { "Value", node.Value.ToString() }
            };

            DataTable table = CreateDataSourceTable(properties);
            return table;

        }

        private DataTable GetPropertyTable(ConstantTermElement node)
        {
            IDictionary<String, String> properties
            = new Dictionary<String, String>
            {
            { "Value", Nanos.Format(node.Value) }
            };

            DataTable table = CreateDataSourceTable(properties);
            return table;
        }

        private DataTable GetPropertyTable(FormulaNode node)
        {
            DataTable table;

            // Each cast makes the compiler pick the concrete overload; without the cast the call
            // would resolve back to this method and recurse without end. Node types not listed
            // raise NotSupportedException naming the type.
            if (node is FunctorTermElement) table = GetPropertyTable((FunctorTermElement)node);
            else if (node is CompositeFormulaElement) table = GetPropertyTable((CompositeFormulaElement)node);
            else if (node is ConstantAtomElement) table = GetPropertyTable((ConstantAtomElement)node);
            else if (node is ConstantTermElement) table = GetPropertyTable((ConstantTermElement)node);
            else if (node is HypothesisElement) table = GetPropertyTable((HypothesisElement)node);
            else if (node is NegatedFormulaElement) table = GetPropertyTable((NegatedFormulaElement)node);
            else throw new NotSupportedException(String.Format("Unrecognized formula node {0}.", node.GetType()));

            return table;
        }

        private DataTable GetPropertyTable(HypothesisElement node)
        {
            // P-values of 0.001 or more are truncated, not rounded, to three decimals. For
            // example, 0.04567 gives floor(45.67) = 45, then 0.045 and "0.045". Smaller values,
            // such as 0.0004 where floor(0.4) = 0, are shown in exponent notation with three
            // decimals so they do not collapse to 0.000.
            var p_value = (Math.Floor(node.Evaluation.PValue * 1000) > 0 ? ((Math.Floor(node.Evaluation.PValue * 1000)) / 1000).ToString("F3") : node.Evaluation.PValue.ToString("e3"));
            // The significance level follows the same truncate-or-exponent rule as the p-value.
            var significance_level = Math.Floor(node.Evaluation.Test.SignificanceLevel * 1000) > 0 ?
                ((Math.Floor(node.Evaluation.Test.SignificanceLevel * 1000)) / 1000).ToString("F3") : node.Evaluation.Test.SignificanceLevel.ToString("e3");

            IDictionary<String, String> properties
                = new Dictionary<String, String>
                      {
                          {"ID", node.ID.ToString()},
                          {"NotRejected", node.Evaluation.NotRejected.ToString()},
                          {"Operator", node.Operator.ToString()},
                          {"P-value", p_value},
                          {"Significance", significance_level},
                          {"Test", node.Evaluation.Test.Type}
                      };

            DataTable table = CreateDataSourceTable(properties);
            return table;
        }

        private DataTable GetPropertyTable(NegatedFormulaElement node)
        {
            IDictionary<String, String> properties
            = new Dictionary<String, String>
            {
            { "Value", node.Value.ToString() }
            };

            DataTable table = CreateDataSourceTable(properties);
            return table;
        }

        private void RenderNode()
        {
            // A null node gets an empty table built the same way as a filled one, so the grid
            // shows no rows.
            DataTable dataSource = (Node != null ? GetPropertyTable(Node) : CreateNewDataSourceTable());

            gvPropertyGrid.DataSource = dataSource;
        }

        /// <summary>
        /// Redraws the control and all its child controls. Only affects the inheriting control - MUST explicitly redraw child controls.
        /// </summary>
        public override void Refresh()
        {
            // Rebuilding the table first lets the grid pick up changes made inside the current
            // node since it was assigned.
            RenderNode();

            base.Refresh();
        }

        IContainer components;
        DataGridView gvPropertyGrid;
        DataGridViewTextBoxColumn Property;
        DataGridViewTextBoxColumn Value;

        /// <summary>
        /// Backing field for Node; only the setter writes it, and every write triggers RenderNode.
        /// </summary>
        FormulaNode _node;
    }
}
