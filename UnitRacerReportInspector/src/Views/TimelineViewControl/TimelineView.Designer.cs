namespace UnitRacer.ReportInspector.Views.TimelineViewControl {
    partial class TimelineView {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TimelineView));
            this.table = new System.Windows.Forms.TableLayoutPanel();
            this.termSelector = new UnitRacer.ReportInspector.Views.Common.MultiTermSelector();
            this.chart = new ZedGraph.ZedGraphControl();
            this.table.SuspendLayout();
            this.SuspendLayout();
            // 
            // table
            // 
            this.table.ColumnCount = 1;
            this.table.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.table.Controls.Add(this.termSelector, 0, 0);
            this.table.Controls.Add(this.chart, 0, 1);
            this.table.Dock = System.Windows.Forms.DockStyle.Fill;
            this.table.Location = new System.Drawing.Point(0, 0);
            this.table.Name = "table";
            this.table.RowCount = 2;
            this.table.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.table.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.table.Size = new System.Drawing.Size(498, 306);
            this.table.TabIndex = 0;
            // 
            // termSelector
            // 
            this.termSelector.Dock = System.Windows.Forms.DockStyle.Fill;
            this.termSelector.Location = new System.Drawing.Point(0, 0);
            this.termSelector.Margin = new System.Windows.Forms.Padding(0);
            this.termSelector.Name = "termSelector";
            this.termSelector.Palette = new UnitRacer.ReportInspector.Views.Common.Palletes.BasicPalette();
            this.termSelector.Size = new System.Drawing.Size(498, 29);
            this.termSelector.TabIndex = 2;
            this.termSelector.Terms = new UnitRacer.Reporting.Xml.Serialization.FormulaElements.FunctorTermElement[0];
            this.termSelector.SelectionChanged += new System.EventHandler(this.termSelector_SelectionChanged);
            // 
            // chart
            // 
            this.chart.Dock = System.Windows.Forms.DockStyle.Fill;
            this.chart.Location = new System.Drawing.Point(3, 32);
            this.chart.Name = "chart";
            this.chart.ScrollGrace = 0;
            this.chart.ScrollMaxX = 0;
            this.chart.ScrollMaxY = 0;
            this.chart.ScrollMaxY2 = 0;
            this.chart.ScrollMinX = 0;
            this.chart.ScrollMinY = 0;
            this.chart.ScrollMinY2 = 0;
            this.chart.Size = new System.Drawing.Size(492, 271);
            this.chart.TabIndex = 3;
            // 
            // TimelineView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.table);
            this.Name = "TimelineView";
            this.Size = new System.Drawing.Size(498, 306);
            this.table.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.TableLayoutPanel table;
        private UnitRacer.ReportInspector.Views.Common.MultiTermSelector termSelector;
        private ZedGraph.ZedGraphControl chart;




    }
}
