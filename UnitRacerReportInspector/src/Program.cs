/*
 * Application entry point: it installs an error dialog for UI-thread exceptions, fixes the thread
 * cultures to en-US, builds the XML preference manager and runs MainForm with it. If the
 * preferences cannot be set up, it shows an error and exits with code 1.
 */
using System;
using System.Globalization;
using System.Threading;
using System.Windows.Forms;
using UnitRacer.ReportInspector.Preferences;

namespace UnitRacer.ReportInspector
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            // Set up system wide exception handling
            Application.ThreadException += Application_OnThreadException;
            // Fixing both cultures makes number formatting and resource lookup independent of the
            // user's regional settings, so values such as "0.045" always use a dot.
            Thread.CurrentThread.CurrentCulture = CultureInfo.GetCultureInfo("en-US");
            Thread.CurrentThread.CurrentUICulture = CultureInfo.GetCultureInfo("en-US");

            // Set up preference manager
            IPreferenceManager preferenceManager = null;

            try
            {
                preferenceManager = new XmlPreferenceManager(null);
            }
            catch (Exception)
            {
                PresentError("Unable to set up application's preference component.");
                // Environment.Exit does not return, so MainForm is never constructed with a null
                // preference manager.
                Environment.Exit(1);
            }

            // Run application
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new MainForm(preferenceManager));
        }

        internal static void PresentError(String message)
        {
            MessageBox.Show(message, "ReportInspector - Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        private static void Application_OnThreadException(Object sender, ThreadExceptionEventArgs e)
        {
            // Shows the full exception text, stack trace included, in place of the default Windows
            // Forms error dialog.
            PresentError(e.Exception.ToString());
        }
    }
}
