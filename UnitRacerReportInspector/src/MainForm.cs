/*
 * Main window that opens a report file, shows it in the report viewer and status strip, and keeps
 * a most-recent-first list of up to five opened files. The Open dialog, a file drop and the Recent
 * submenu all route into OpenReport, which clears any shown report, registers the file as recent,
 * then loads it into memory and displays it. The preference manager holds the recent list and the
 * window's location, size and state. The list is read at construction, placement is reapplied
 * whenever visibility changes, and later moves and resizes are written back. The component
 * container owns disposers for the preferences and the open reader, so disposing the form releases
 * both.
 */
namespace UnitRacer.ReportInspector
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.IO;
    using System.Linq;
    using System.Security;
    using System.Text.RegularExpressions;
    using System.Windows.Forms;
    using ReportInspector.DataAccess;
    using ReportInspector.Preferences;
    using ReportInspector.Properties;
    using Reporting.Xml;
    using Utils;
    using Utils.ComponentModel;
    public sealed partial class MainForm : Form
    {
        // FIELDS

        private const string
            FORM_CAPTION_DEFAULT_TEXT        = "Report Inspector - UnitRacer";

        /// <summary>
        /// Location and size are stored as "x;y" and "width;height" strings, the state as a
        /// FormWindowState name, and the recent list as full paths joined by ';'.
        /// </summary>
        private const string
            PREFERENCE_KEY_FORM_SCREEN_LOCATION = "ScreenLocation",
            PREFERENCE_KEY_FORM_SCREEN_SIZE     = "ScreenSize",
            PREFERENCE_KEY_FORM_SCREEN_STATE    = "ScreenState",
            PREFERENCE_KEY_RECENT_FILES         = "RecentFiles";

        /// <summary>
        /// Registering a sixth file drops the oldest entry.
        /// </summary>
        private const int
            RECENT_FILES_MAX_COUNT           = 5;

        /// <summary>
        /// Most recent first; the Recent submenu and the saved preference are both rebuilt from
        /// this list in this order.
        /// </summary>
        private readonly LinkedList<FileInfo>
            _recentFiles                     = new LinkedList<FileInfo>();

        private readonly IPreferenceManager
            _preferences;
        /// <summary>
        /// The reader of the report on screen, or null when nothing is open; Clear resets it and
        /// its disposer together.
        /// </summary>
        private IReportReader
            _openedReportReader;
        /// <summary>
        /// Held in components so that disposing the form also releases the open reader; removed
        /// again by Clear.
        /// </summary>
        private Disposer
            _openedReportReaderDisposer;
        /// <summary>
        /// Set once the saved placement has been applied; Mono places and shows the window before
        /// VisibleChanged, and that placement must not overwrite the saved one.
        /// </summary>
        private bool
            _placementRestored;

        // CONSTRUCTORS

        public MainForm (IPreferenceManager preferences)
        {
            if (preferences == null)
                throw new ArgumentNullException("preferences");

            _preferences = preferences;

            // InitializeComponent in this form never creates the container, so it is created here
            // before the preferences disposer is added.
            if (components == null)
                components = new Container();
            components.Add(Disposer.For(_preferences));

            InitializeComponent();
            // Must follow InitializeComponent, because it adds items to the Recent submenu that
            // InitializeComponent creates.
            Initialize();
        }

        // EVENTS

        private void exitToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Close();
        }
        private void OnDragEnter(object sender, DragEventArgs e)
        {
            // Only drags that carry a file list are marked as a copy.
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
                e.Effect = DragDropEffects.Copy;
        }
        private void OnDragDrop(object sender, DragEventArgs e)
        {
            var files = (IEnumerable<string>)
                e.Data.GetData(DataFormats.FileDrop);

            // Only the first dropped file is opened; any others are ignored.
            if (files.Count() > 0)
            {
                var filePath = files.First();
                OpenReport(filePath);
            }
        }
        private void OnLocationChanged(object sender, EventArgs e)
        {
            // Moves made while the form is hidden or before the saved placement is restored, such
            // as the placement during startup, are not saved.
            if (!Visible || !_placementRestored)
                return;
            // A position of (120, 80) is saved as "120;80", the form OnVisibleChanged parses back.
            var preference = String.Format("{0};{1}", Location.X, Location.Y);
            _preferences[PREFERENCE_KEY_FORM_SCREEN_LOCATION] = preference;
        }
        private void OnSizeChanged(object sender, EventArgs e)
        {
            if (!Visible || !_placementRestored)
                return;
            var preference = String.Format("{0};{1}", Size.Width, Size.Height);
            // A minimized size and state are never saved, so the next start does not open
            // minimized or tiny.
            if (WindowState != FormWindowState.Minimized)
            {
                _preferences[PREFERENCE_KEY_FORM_SCREEN_SIZE] = preference;
                // The state is saved as its enum name, such as "Maximized".
                _preferences[PREFERENCE_KEY_FORM_SCREEN_STATE] = WindowState.ToString();
            }
        }
        /// <summary>
        /// Runs on every visibility change and reapplies the saved placement each time. The pattern
        /// accepts only two positive integers of one to seven digits with no leading zero, so
        /// "0;50" or "-8;-8" is ignored and the current location is kept; seven digits also keep
        /// int.Parse from overflowing.
        /// </summary>
        private void OnVisibleChanged(object sender, EventArgs e)
        {
            var locationPreference = _preferences[PREFERENCE_KEY_FORM_SCREEN_LOCATION];
            if (locationPreference != null
                && Regex.IsMatch(locationPreference, @"^[1-9][0-9]{0,6};[1-9][0-9]{0,6}$"))
            {
                var x = int.Parse(locationPreference.Split(';')[0]);
                var y = int.Parse(locationPreference.Split(';')[1]);
                Location = new Point(x, y);
            }
            var screenStateString = _preferences[PREFERENCE_KEY_FORM_SCREEN_STATE];
            FormWindowState screenState;
            // TryParse fails on a missing or unknown value, leaving WindowState unchanged.
            if (Enum.TryParse(screenStateString, out screenState))
                WindowState = screenState;
            // Parsed like the location, so "800;600" gives an 800 by 600 window.
            var sizePreference = _preferences[PREFERENCE_KEY_FORM_SCREEN_SIZE];
            if (sizePreference != null
                && Regex.IsMatch(sizePreference, @"^[1-9][0-9]{0,6};[1-9][0-9]{0,6}$"))
            {
                var w = int.Parse(sizePreference.Split(';')[0]);
                var h = int.Parse(sizePreference.Split(';')[1]);
                Size = new Size(w, h);
            }
            // Set only after all three values are applied, so the move and resize events raised by
            // these assignments are not saved back.
            _placementRestored = true;
        }
        private void openToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Two description and pattern pairs; joined with "|" they give the alternating form
            // that OpenFileDialog.Filter expects.
            var filters = new[]
                {
                    String.Format(
                        "UnitRacer reports (*.{0})|*.{0}",
                        XmlReportGenerator.REPORT_FILE_DEFAULT_EXTENSION),
                    "All files (*.*)|*.*"
                };
            var filter = String.Join("|", filters);
            using (var dialog = new OpenFileDialog
            {
                Filter = filter
            })
            {
                var result = dialog.ShowDialog();
                if (result == DialogResult.OK)
                {
                    var filePath = dialog.FileName;
                    OpenReport(filePath);
                }
            }
        }
        private void recentFileItem_OnClick(object sender, EventArgs e)
        {
            // Each item's text is the full path set by RegisterNewRecentFile; the disabled "empty"
            // placeholder has no click handler.
            var recentFileItem = (ToolStripButton)sender;
            var filePath = recentFileItem.Text;
            OpenReport(filePath);
        }

        // METHODS

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Resets the viewer, status strip and caption; when a reader is open it is disposed and
        /// its disposer removed from components, so the container no longer holds it.
        /// </summary>
        public void Clear()
        {
            reportViewer.Clear();
            statusStrip.Clear();
            Text = FORM_CAPTION_DEFAULT_TEXT;

            if (_openedReportReader != null)
            {
                _openedReportReader.Dispose();
                _openedReportReader = null;

                components.Remove(_openedReportReaderDisposer);
                _openedReportReaderDisposer = null;
            }
        }

        /// <summary>
        /// Any failure, including a null path, a missing file or a load error, is reported through
        /// Program.PresentError and followed by Clear. The caption, status and recent list are
        /// updated before loading, so a file that exists but fails to load still enters the recent
        /// list.
        /// </summary>
        public void OpenReport(string filePath)
        {
            if (_openedReportReader != null) Clear();
            try
            {
                if (filePath == null)
                    throw new ArgumentNullException("filePath");
                var file = new FileInfo(filePath);
                if (!file.Exists)
                    throw new IOException(String.Format("No file found at location:\n{0}", filePath));
                Text = String.Format("{0} - {1}", file.Name, FORM_CAPTION_DEFAULT_TEXT);
                statusStrip.DisplayInfo(file);
                RegisterNewRecentFile(file);
                // Registered in components right after loading, so disposing the form releases the
                // reader even if Clear is never called.
                _openedReportReader = InMemoryReportReader.Load(file);
                _openedReportReaderDisposer = Disposer.For(_openedReportReader);
                components.Add(_openedReportReaderDisposer);
                reportViewer.Display(_openedReportReader);
            }
            catch (Exception)
            {
                Program.PresentError("Unable to open the specified report file.");
                Clear();
            }
        }

        private void Initialize()
        {
            Text = FORM_CAPTION_DEFAULT_TEXT;

            // Stands in until the first file is registered; RegisterNewRecentFile clears the
            // submenu, which removes it.
            var mockRecentFileItem = new ToolStripButton("empty") { Enabled = false };
            recentToolStripMenuItem.DropDownItems.Add(mockRecentFileItem);

            var recentFilesGroup = _preferences[PREFERENCE_KEY_RECENT_FILES];
            if (recentFilesGroup != null)
            {
                // The saved list is most recent first, so walking it backwards and pushing each
                // entry to the front restores it: "c;b;a" registers a, then b, then c, leaving c,
                // b, a. Paths that fail FileInfo construction or no longer exist are skipped, and
                // since each registration rewrites the preference, they drop out of it.
                foreach (var recentFilePath in recentFilesGroup.Split(';').Reverse())
                {
                    FileInfo recentFile = null;
                    try
                    {
                        recentFile = new FileInfo(recentFilePath);
                    }
                    catch (Exception) { }
                    if (recentFile != null
                        && recentFile.Exists)
                    {
                        RegisterNewRecentFile(recentFile);
                    }
                }
            }
        }

        private void RegisterNewRecentFile(FileInfo file)
        {
            // A path already present moves to the front instead of appearing twice; matching is
            // exact string equality on FullName.
            if (_recentFiles.Any(f => f.FullName == file.FullName))
            {
                var existingEntry = _recentFiles.Single(f => f.FullName == file.FullName);
                _recentFiles.Remove(existingEntry);
            }
            _recentFiles.AddFirst(file);
            if (_recentFiles.Count > RECENT_FILES_MAX_COUNT)
                _recentFiles.RemoveLast();

            // The submenu is rebuilt from the whole list on every registration, in list order.
            recentToolStripMenuItem.DropDownItems.Clear();
            foreach (var recentFile in _recentFiles)
            {
                var recentFileItem = new ToolStripButton(recentFile.FullName);
                recentFileItem.Click += recentFileItem_OnClick;
                recentToolStripMenuItem.DropDownItems.Add(recentFileItem);
            }
            recentToolStripMenuItem.DropDown.PerformLayout();

            {
                // Saved at once, so the preference always matches the submenu.
                var recentFilesGroup = String.Join(";", _recentFiles.Select(f => f.FullName));
                _preferences[PREFERENCE_KEY_RECENT_FILES] = recentFilesGroup;
            }
        }
    }
}
