/*
 * Status bar with a single label that shows the full path of the loaded report file, or the
 * placeholder text "empty" after construction and after Clear.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;

namespace UnitRacer.ReportInspector
{
    public class MainStatusStrip : StatusStrip
    {
        public MainStatusStrip()
        {
            InitializeComponent();

            reportPathToolStripStatusLabel.Text = REPORT_PATH_DEFAULT_TEXT;
        }

        public void Clear()
        {
            reportPathToolStripStatusLabel.Text = REPORT_PATH_DEFAULT_TEXT;
        }

        public void DisplayInfo(FileInfo reportFile)
        {
            // A null file is rejected here, so use Clear to return the label to its placeholder.
            if (reportFile == null) throw new ArgumentNullException("reportFile");

            // FullName gives the absolute path, so the label shows where the report was loaded
            // from whatever the working directory is.
            reportPathToolStripStatusLabel.Text = reportFile.FullName;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null)) components.Dispose();

            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.reportPathToolStripStatusLabel = new System.Windows.Forms.ToolStripStatusLabel();
            this.SuspendLayout();
            // 
            // reportPathToolStripStatusLabel
            // 
            this.reportPathToolStripStatusLabel.Name = "reportPathToolStripStatusLabel";
            this.reportPathToolStripStatusLabel.Size = new System.Drawing.Size(37, 17);
            this.reportPathToolStripStatusLabel.Text = REPORT_PATH_DEFAULT_TEXT;
            this.Items.AddRange(new ToolStripItem[] {this.reportPathToolStripStatusLabel});
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        IContainer components;
        ToolStripStatusLabel reportPathToolStripStatusLabel;

        private const String REPORT_PATH_DEFAULT_TEXT = "empty";
    }
}
