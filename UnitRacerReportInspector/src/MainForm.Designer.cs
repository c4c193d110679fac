namespace UnitRacer.ReportInspector
{
    using System.ComponentModel;

    partial class MainForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private IContainer
            components;

        private System.Windows.Forms.MenuStrip menuStrip;
        private System.Windows.Forms.ToolStripMenuItem fileToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem openToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator separator1ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem exitToolStripMenuItem;
        private MainStatusStrip statusStrip;
        private ReportViewer reportViewer;
        private System.Windows.Forms.ToolStripMenuItem recentToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator separator2ToolStripMenuItem;

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            menuStrip = new System.Windows.Forms.MenuStrip();
            fileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            openToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            separator1ToolStripMenuItem = new System.Windows.Forms.ToolStripSeparator();
            exitToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            reportViewer = new ReportViewer();
            statusStrip = new MainStatusStrip();
            separator2ToolStripMenuItem = new System.Windows.Forms.ToolStripSeparator();
            recentToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            menuStrip.SuspendLayout();
            SuspendLayout();
            // 
            // menuStrip
            // 
            menuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
                fileToolStripMenuItem});
            menuStrip.Location = new System.Drawing.Point(0, 0);
            menuStrip.Name = "menuStrip";
            menuStrip.Size = new System.Drawing.Size(632, 24);
            menuStrip.TabIndex = 0;
            menuStrip.Text = "menuStrip1";
            // 
            // fileToolStripMenuItem
            // 
            fileToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
                openToolStripMenuItem,
                separator1ToolStripMenuItem,
                recentToolStripMenuItem,
                separator2ToolStripMenuItem,
                exitToolStripMenuItem});
            fileToolStripMenuItem.Name = "fileToolStripMenuItem";
            fileToolStripMenuItem.Size = new System.Drawing.Size(35, 20);
            fileToolStripMenuItem.Text = "File";
            // 
            // openToolStripMenuItem
            // 
            openToolStripMenuItem.Name = "openToolStripMenuItem";
            openToolStripMenuItem.Size = new System.Drawing.Size(152, 22);
            openToolStripMenuItem.Text = "Open...";
            openToolStripMenuItem.Click += new System.EventHandler(openToolStripMenuItem_Click);
            // 
            // separator1ToolStripMenuItem
            // 
            separator1ToolStripMenuItem.Name = "separator1ToolStripMenuItem";
            separator1ToolStripMenuItem.Size = new System.Drawing.Size(149, 6);
            // 
            // exitToolStripMenuItem
            // 
            exitToolStripMenuItem.Name = "exitToolStripMenuItem";
            exitToolStripMenuItem.Size = new System.Drawing.Size(152, 22);
            exitToolStripMenuItem.Text = "Exit";
            exitToolStripMenuItem.Click += new System.EventHandler(exitToolStripMenuItem_Click);
            // 
            // reportViewer
            // 
            reportViewer.BackColor = System.Drawing.SystemColors.ActiveCaption;
            reportViewer.Dock = System.Windows.Forms.DockStyle.Fill;
            reportViewer.Location = new System.Drawing.Point(0, 24);
            reportViewer.Name = "reportViewer";
            reportViewer.Size = new System.Drawing.Size(632, 407);
            reportViewer.TabIndex = 2;
            // 
            // statusStrip
            // 
            statusStrip.Location = new System.Drawing.Point(0, 431);
            statusStrip.Name = "statusStrip";
            statusStrip.Size = new System.Drawing.Size(632, 22);
            statusStrip.TabIndex = 1;
            statusStrip.Text = "mainStatusStrip1";
            // 
            // separator2ToolStripMenuItem
            // 
            separator2ToolStripMenuItem.Name = "separator2ToolStripMenuItem";
            separator2ToolStripMenuItem.Size = new System.Drawing.Size(149, 6);
            // 
            // recentToolStripMenuItem
            // 
            recentToolStripMenuItem.Name = "recentToolStripMenuItem";
            recentToolStripMenuItem.Size = new System.Drawing.Size(152, 22);
            recentToolStripMenuItem.Text = "Recent";
            // 
            // MainForm
            // 
            AllowDrop = true;
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(632, 453);
            Controls.Add(reportViewer);
            Controls.Add(statusStrip);
            Controls.Add(menuStrip);
            MainMenuStrip = menuStrip;
            MinimumSize = new System.Drawing.Size(640, 480);
            Name = "MainForm";
            Text = "Report Inspector";
            LocationChanged += new System.EventHandler(OnLocationChanged);
            SizeChanged += new System.EventHandler(OnSizeChanged);
            VisibleChanged += new System.EventHandler(OnVisibleChanged);
            DragDrop += new System.Windows.Forms.DragEventHandler(OnDragDrop);
            DragEnter += new System.Windows.Forms.DragEventHandler(OnDragEnter);
            menuStrip.ResumeLayout(false);
            menuStrip.PerformLayout();
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion
    }
}
