/*
 * Tabbed container that shows one report in three views: formula, histogram and timeline. Display
 * hands the same report reader to each view's Report property, and Clear sets all three to null.
 */
using System;
using System.Windows.Forms;
using UnitRacer.ReportInspector.DataAccess;
using UnitRacer.ReportInspector.Views.FormulaViewControl;
using UnitRacer.ReportInspector.Views.HistogramViewControl;
using UnitRacer.ReportInspector.Views.TimelineViewControl;

namespace UnitRacer.ReportInspector
{
    public class ReportViewer : UserControl
    {
        public ReportViewer()
        {
            InitializeComponent();
        }

        public void Clear()
        {
            formulaView.Report = null;
            histogramView.Report = null;
            timelineView.Report = null;
        }

        public void Display(IReportReader report)
        {
            // Null is rejected here, so Clear is the way to empty the views.
            if (report == null) throw new ArgumentNullException("report");

            // The same reader instance goes to every view, so the three tabs show the same report.
            formulaView.Report = report;
            histogramView.Report = report;
            timelineView.Report = report;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null)) components.Dispose();

            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.tabControl = new System.Windows.Forms.TabControl();
            this.formulaTabPage = new System.Windows.Forms.TabPage();
            this.formulaView = new FormulaView();
            this.histogramTabPage = new System.Windows.Forms.TabPage();
            this.histogramView = new HistogramView();
            this.timelineTabPage = new System.Windows.Forms.TabPage();
            this.timelineView = new TimelineView();
            this.tabControl.SuspendLayout();
            this.formulaTabPage.SuspendLayout();
            this.histogramTabPage.SuspendLayout();
            this.timelineTabPage.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabControl
            // 
            this.tabControl.Controls.Add(this.formulaTabPage);
            this.tabControl.Controls.Add(this.histogramTabPage);
            this.tabControl.Controls.Add(this.timelineTabPage);
            this.tabControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControl.Location = new System.Drawing.Point(0, 0);
            this.tabControl.Name = "tabControl";
            this.tabControl.SelectedIndex = 0;
            this.tabControl.Size = new System.Drawing.Size(548, 382);
            this.tabControl.TabIndex = 0;
            // 
            // formulaTabPage
            // 
            this.formulaTabPage.Controls.Add(this.formulaView);
            this.formulaTabPage.Location = new System.Drawing.Point(4, 22);
            this.formulaTabPage.Name = "formulaTabPage";
            this.formulaTabPage.Padding = new System.Windows.Forms.Padding(3);
            this.formulaTabPage.Size = new System.Drawing.Size(540, 356);
            this.formulaTabPage.TabIndex = 0;
            this.formulaTabPage.Text = "Formula";
            this.formulaTabPage.UseVisualStyleBackColor = true;
            // 
            // formulaView
            // 
            this.formulaView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.formulaView.Location = new System.Drawing.Point(3, 3);
            this.formulaView.Name = "formulaView";
            this.formulaView.Report = null;
            this.formulaView.Size = new System.Drawing.Size(534, 350);
            this.formulaView.TabIndex = 0;
            // 
            // histogramTabPage
            // 
            this.histogramTabPage.Controls.Add(this.histogramView);
            this.histogramTabPage.Location = new System.Drawing.Point(4, 22);
            this.histogramTabPage.Name = "histogramTabPage";
            this.histogramTabPage.Size = new System.Drawing.Size(540, 356);
            this.histogramTabPage.TabIndex = 1;
            this.histogramTabPage.Text = "Histogram";
            this.histogramTabPage.UseVisualStyleBackColor = true;
            // 
            // histogramView
            // 
            this.histogramView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.histogramView.Location = new System.Drawing.Point(0, 0);
            this.histogramView.Name = "histogramView";
            this.histogramView.Report = null;
            this.histogramView.Size = new System.Drawing.Size(540, 356);
            this.histogramView.TabIndex = 0;
            // 
            // timelineTabPage
            // 
            this.timelineTabPage.Controls.Add(this.timelineView);
            this.timelineTabPage.Location = new System.Drawing.Point(4, 22);
            this.timelineTabPage.Name = "timelineTabPage";
            this.timelineTabPage.Size = new System.Drawing.Size(540, 356);
            this.timelineTabPage.TabIndex = 2;
            this.timelineTabPage.Text = "Timeline";
            this.timelineTabPage.UseVisualStyleBackColor = true;
            // 
            // timelineView
            // 
            this.timelineView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.timelineView.Location = new System.Drawing.Point(0, 0);
            this.timelineView.Name = "timelineView";
            this.timelineView.Report = null;
            this.timelineView.Size = new System.Drawing.Size(540, 356);
            this.timelineView.TabIndex = 0;
            // 
            // ReportViewer
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(this.tabControl);
            this.Name = "ReportViewer";
            this.Size = new System.Drawing.Size(548, 382);
            this.tabControl.ResumeLayout(false);
            this.formulaTabPage.ResumeLayout(false);
            this.histogramTabPage.ResumeLayout(false);
            this.timelineTabPage.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private System.ComponentModel.IContainer components;
        private TabControl tabControl;
        private TabPage formulaTabPage;
        private TabPage histogramTabPage;
        private TabPage timelineTabPage;
        private FormulaView formulaView;
        private HistogramView histogramView;
        private TimelineView timelineView;
    }
}
