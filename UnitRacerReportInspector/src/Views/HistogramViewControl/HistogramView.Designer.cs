namespace UnitRacer.ReportInspector.Views.HistogramViewControl
{
	partial class HistogramView
	{
		private System.ComponentModel.IContainer components = null;

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code

		private void InitializeComponent()
		{
			UnitRacer.ReportInspector.Views.Common.Palletes.BasicPalette basicPalette1 = new UnitRacer.ReportInspector.Views.Common.Palletes.BasicPalette();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(HistogramView));
			this.table = new System.Windows.Forms.TableLayoutPanel();
			this.termSelector = new UnitRacer.ReportInspector.Views.Common.MultiTermSelector();
			this._histogramIntervalControl = new UnitRacer.ReportInspector.Views.HistogramViewControl.HistogramIntervalControl();
			this.chart = new ZedGraph.ZedGraphControl();
			this.table.SuspendLayout();
			this.SuspendLayout();
			// 
			// table
			// 
			this.table.ColumnCount = 1;
			this.table.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.table.Controls.Add(this.termSelector, 0, 0);
			this.table.Controls.Add(this._histogramIntervalControl, 0, 1);
			this.table.Controls.Add(this.chart, 0, 2);
			this.table.Dock = System.Windows.Forms.DockStyle.Fill;
			this.table.Location = new System.Drawing.Point(0, 0);
			this.table.Name = "table";
			this.table.RowCount = 3;
			this.table.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.table.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 29F));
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
			this.termSelector.Palette = basicPalette1;
			this.termSelector.Size = new System.Drawing.Size(498, 29);
			this.termSelector.TabIndex = 2;
			this.termSelector.Terms = ((System.Collections.Generic.IEnumerable<UnitRacer.Reporting.Xml.Serialization.FormulaElements.FunctorTermElement>)(resources.GetObject("termSelector.Terms")));
			this.termSelector.SelectionChanged += new System.EventHandler(this.termSelector_OnSelectionChanged);
			// 
			// _histogramIntervalControl
			// 
			this._histogramIntervalControl.DataRange = ((ulong)(60000000000ul));
			this._histogramIntervalControl.Dock = System.Windows.Forms.DockStyle.Fill;
			this._histogramIntervalControl.Location = new System.Drawing.Point(0, 29);
			this._histogramIntervalControl.Margin = new System.Windows.Forms.Padding(0);
			this._histogramIntervalControl.Name = "_histogramIntervalControl";
			this._histogramIntervalControl.Size = new System.Drawing.Size(498, 29);
			this._histogramIntervalControl.TabIndex = 3;
			this._histogramIntervalControl.IntervalSizeChanged += new System.EventHandler(this.histogramProperties_OnIntervalSizeChanged);
			// 
			// chart
			// 
			this.chart.Dock = System.Windows.Forms.DockStyle.Fill;
			this.chart.Location = new System.Drawing.Point(3, 61);
			this.chart.Name = "chart";
			this.chart.ScrollGrace = 0D;
			this.chart.ScrollMaxX = 0D;
			this.chart.ScrollMaxY = 0D;
			this.chart.ScrollMaxY2 = 0D;
			this.chart.ScrollMinX = 0D;
			this.chart.ScrollMinY = 0D;
			this.chart.ScrollMinY2 = 0D;
			this.chart.Size = new System.Drawing.Size(492, 242);
			this.chart.TabIndex = 4;
			// 
			// HistogramView
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.table);
			this.Name = "HistogramView";
			this.Size = new System.Drawing.Size(498, 306);
			this.table.ResumeLayout(false);
			this.ResumeLayout(false);

		}

		#endregion

		private System.Windows.Forms.TableLayoutPanel table;
		private UnitRacer.ReportInspector.Views.Common.MultiTermSelector termSelector;
		private HistogramIntervalControl _histogramIntervalControl;
		private ZedGraph.ZedGraphControl chart;
	}
}
