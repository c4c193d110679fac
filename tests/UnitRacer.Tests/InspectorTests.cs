/*
 * Opens the report inspector's real windows. A MainForm is built over an XmlPreferenceManager
 * backed by a temporary file, shown, and pumped once with Application.DoEvents; the tests then
 * locate controls by walking the control tree by type. They check that opening a report fills the
 * status strip, the formula tree, the property grid and the recent-files menu. They also check
 * that placement and recent files survive into a second form, that the term selector grows and
 * shrinks with its rows, and that the histogram and timeline plot the chosen term.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using UnitRacer.ReportInspector;
using UnitRacer.ReportInspector.DataAccess;
using UnitRacer.ReportInspector.Preferences;
using UnitRacer.ReportInspector.Views.Common;
using UnitRacer.ReportInspector.Views.HistogramViewControl;
using UnitRacer.ReportInspector.Views.TimelineViewControl;
using UnitRacer.Reporting.Xml.Serialization.FormulaElements;
using Xunit;
using ZedGraph;

namespace UnitRacer.Tests
{
	/// <summary>
	/// Runs the inspector's windows; needs a display (Xvfb in CI).
	/// </summary>
	public class InspectorTests
	{
		internal static MainForm ShowMainForm(string preferencesPath = null)
		{
			// Without a path, each form gets a fresh preferences file, so tests never see each
			// other's recent files or placement; DoEvents lets the form finish showing before its
			// controls are read.
			var form = new MainForm(new XmlPreferenceManager(preferencesPath ?? Path.GetTempFileName() + ".xml"));
			form.Show();
			Application.DoEvents();
			return form;
		}

		internal static IEnumerable<T> Find<T>(Control control) where T : Control
		{
			// Depth-first walk: each child is yielded if it is a T, and then its own descendants
			// are searched. Results come in pre-order and include T controls nested inside a
			// match.
			return control.Controls.Cast<Control>().SelectMany(c => (c is T ? new[] { (T)c } : new T[0]).Concat(Find<T>(c)));
		}

		private static IEnumerable<string> RecentFiles(MainForm form)
		{
			// Expects the File menu to be the first top-level item and to hold a submenu named
			// recentToolStripMenuItem; the texts come back in menu order.
			var file = (ToolStripMenuItem)form.MainMenuStrip.Items[0];
			var recent = (ToolStripMenuItem)file.DropDownItems["recentToolStripMenuItem"];
			return recent.DropDownItems.Cast<ToolStripItem>().Select(i => i.Text);
		}

		[Fact]
		public void OpenReportShowsTheFormulaAndTheSelectedHypothesis()
		{
			string path = ReportTests.WriteReport();
			using (var form = ShowMainForm())
			{
				form.OpenReport(path);

				Assert.Equal(path, Find<MainStatusStrip>(form).Single().Items[0].Text);
				var tree = Find<TreeView>(form).Single();
				// The root is the && of the report's two hypotheses, and both hypotheses are shown
				// as <.
				Assert.Equal("&&", tree.Nodes[0].Text);
				Assert.Equal(new[] { "<", "<" }, tree.Nodes[0].Nodes.Cast<TreeNode>().Select(n => n.Text));

				// Selecting a hypothesis fills the grid, whose first cells are the property names
				// in the order listed.
				tree.SelectedNode = tree.Nodes[0].Nodes[0];
				var grid = Find<DataGridView>(form).Single();
				Assert.Equal(new[] { "ID", "NotRejected", "Operator", "P-value", "Significance", "Test" },
					grid.Rows.Cast<DataGridViewRow>().Select(r => (string)r.Cells[0].Value));
				Assert.Equal(path, RecentFiles(form).Single());
			}
		}

		[Fact]
		public void PlacementAndRecentFilesSurviveARestart()
		{
			string preferences = Path.GetTempFileName() + ".xml";
			string path = ReportTests.WriteReport();
			var form = ShowMainForm(preferences);
			form.OpenReport(path);
			// The form is moved and events are pumped before Close; the test expects Close to
			// store this placement in the preferences file that the second form reads.
			form.Location = new Point(120, 80);
			Application.DoEvents();
			form.Close();

			using (var restarted = ShowMainForm(preferences))
			{
				Assert.Equal(new Point(120, 80), restarted.Location);
				Assert.Equal(path, RecentFiles(restarted).Single());
			}
		}

		[Fact]
		public void RecentFilesHoldTheLastFiveMostRecentFirst()
		{
			string report = ReportTests.WriteReport();
			// Six copies, one more than the recent list keeps.
			string[] paths = Enumerable.Range(0, 6).Select(i => report + i).ToArray();
			foreach (string path in paths)
			{
				File.Copy(report, path);
			}
			using (var form = ShowMainForm())
			{
				foreach (string path in paths)
				{
					form.OpenReport(path);
				}
				// After six opens, the list is paths 5, 4, 3, 2 and 1, with the oldest dropped.
				// Reopening paths[2] moves it to the front instead of adding a duplicate.
				form.OpenReport(paths[2]);

				Assert.Equal(new[] { paths[2], paths[5], paths[4], paths[3], paths[1] }, RecentFiles(form));
			}
		}

		[Fact]
		public void AddingAndRemovingATermRowGrowsAndShrinksTheSelectorAlike()
		{
			var term = new FunctorTermElement { ID = 1, Functor = "f" };
			using (var form = new Form())
			{
				var selector = new MultiTermSelector { Terms = new[] { term } };
				form.Controls.Add(selector);
				form.Show();
				int height = selector.Height;
				var first = Find<MultiTermSelectorItem>(selector).Single();
				Find<TermSelector>(first).Single().SelectedTerm = term;

				// The first row's last button adds a row, so the selector must grow; pressing the
				// last button of the new last row must remove that row again.
				Find<Button>(first).Last().PerformClick();
				Assert.True(selector.Height > height);
				Find<Button>(Find<MultiTermSelectorItem>(selector).Last()).Last().PerformClick();
				// Mono scales a row by a few pixels after it is placed, so the height comes back only about.
				Assert.InRange(selector.Height, first.Height, height);
			}
		}

		[Fact]
		public void HistogramAndTimelineDrawTheChosenTerm()
		{
			string path = ReportTests.WriteReport();
			using (var form = ShowMainForm())
			{
				form.OpenReport(path);

				var histogram = Find<HistogramView>(form).Single();
				var histogramTerms = Find<TermSelector>(histogram).Single();
				// Choosing a term redraws the histogram as a single curve.
				histogramTerms.SelectedTerm = histogramTerms.Terms.ElementAt(1);
				var bars = Find<ZedGraphControl>(histogram).Single().GraphPane.CurveList.Single();
				// Each bar is the share of the samples in its interval, in percent.
				Assert.Equal(100.0, Enumerable.Range(0, bars.Points.Count).Sum(i => bars.Points[i].Y), 6);

				var timeline = Find<TimelineView>(form).Single();
				var timelineTerms = Find<TermSelector>(timeline).Single();
				var term = timelineTerms.Terms.ElementAt(1);
				timelineTerms.SelectedTerm = term;
				var points = Find<ZedGraphControl>(timeline).Single().GraphPane.CurveList.Single().Points;
				// The timeline draws one point per raw sample of the chosen term, in stored order,
				// matching the same report loaded by InMemoryReportReader.
				Assert.Equal(InMemoryReportReader.Load(path).GetRawSamples(term.ID).Select(v => (double)v),
					Enumerable.Range(0, points.Count).Select(i => points[i].Y));
			}
		}
	}
}
