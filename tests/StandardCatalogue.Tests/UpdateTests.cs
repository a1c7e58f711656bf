/*
 * Exercises the update tab, whose check runs in the background over the sample's update index and
 * release file. Rows appear per database, together with the new-update badge and the catalogue
 * update line. The download links start an external updater, and each start is read back from a
 * log file in the temp folder. The constructor registers the sample, empties the log, turns on
 * cross-thread checks and, if needed, copies the updater beside the test host. Dispose, which
 * xUnit calls after every test, undoes the last two steps.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace StandardCatalogue.Tests
{
    public class UpdateTests : IDisposable
    {
        /// <summary>
        /// Each start of the updater adds one line to this log, so the tests count starts by its
        /// lines.
        /// </summary>
        private static readonly string Log = Path.Combine(Path.GetTempPath(), "CatalogueUpdater.log");
        // the catalogue starts its updater beside the running program, which in a test run is the test host
        private readonly string _updaterBesideTestHost = Path.Combine(Application.StartupPath, "Updater");
        /// <summary>
        /// Set only when this instance created the folder, so Dispose removes only what it made.
        /// </summary>
        private readonly bool _copiedUpdater;

        public UpdateTests()
        {
            CatalogueWindow.RegisterSample();
            // File.Delete does not throw when the file is missing. Starting with an empty log is
            // what makes the counts of one, two and three lines hold.
            File.Delete(Log);
            // the update check runs in the background and must change the window on its own thread
            Control.CheckForIllegalCrossThreadCalls = true;
            if (!Directory.Exists(_updaterBesideTestHost))
            {
                Directory.CreateDirectory(_updaterBesideTestHost);
                File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Updater", "CatalogueUpdater.exe"), Path.Combine(_updaterBesideTestHost, "CatalogueUpdater.exe"));
                _copiedUpdater = true;
            }
        }

        public void Dispose()
        {
            // The flag is static and process-wide, so it is switched back off for the tests that
            // follow.
            Control.CheckForIllegalCrossThreadCalls = false;
            if (_copiedUpdater)
                Directory.Delete(_updaterBesideTestHost, true);
        }

        /// <summary>
        /// Waits until the check has finished, shown either by a link cell in the first row's fifth
        /// column or by the catalogue line showing the error text. The window is returned
        /// undisposed, so callers own it in a using block.
        /// </summary>
        private static CatalogueWindow StartAndCheck()
        {
            var window = new CatalogueWindow();
            // the update list is shown before the check reaches it
            window.Call("tabUpdate_Click", window.Form, EventArgs.Empty);
            Assert.True(CatalogueWindow.WaitFor(() => window.Get<DataGridView>("dgvUpdate").Rows[0].Cells[4] is DataGridViewLinkCell || window.Get<LinkLabel>("lblCatalogueUpdateLink").Text == CatalogueWindow.Resource("CatalogueUpdateError")));
            return window;
        }

        [Fact]
        public void TheUpdateTabListsTheDatabasesWithTheirUpdatesAndTheBadgeShowsThem()
        {
            using (var window = StartAndCheck())
            {
                var rows = window.Get<DataGridView>("dgvUpdate").Rows.Cast<DataGridViewRow>().Select(x => x.Cells.Cast<DataGridViewCell>().Take(5).Select(y => y.Value).ToArray()).ToArray();
                // The first database has an update: a true flag, a long size and a Download link.
                // The second has none and shows "-" in both places. Expected dates are built in
                // UTC and compared in local time.
                Assert.Equal(new object[] { "SampleLight", new DateTime(2026, 3, 1, 0, 0, 0, DateTimeKind.Utc).ToLocalTime(), true, 13L, "Download" }, rows[0]);
                Assert.Equal(new object[] { "Outdoor luminaires", new DateTime(2026, 9, 1, 0, 0, 0, DateTimeKind.Utc).ToLocalTime(), false, "-", "-" }, rows[1]);
                Assert.True(window.Get<LinkLabel>("lblDatabaseUpdateLink").Enabled);
                // A further click on the tab must bring up the pbNewUpdate badge and the
                // update-all link.
                window.Click("tabUpdate_Click");
                Assert.True(CatalogueWindow.WaitFor(() => window.Get<PictureBox>("pbNewUpdate").Visible && window.Get<LinkLabel>("lblUpdateAll").Visible));
            }
        }

        [Fact]
        public void TheCatalogueLineTellsANewerReleaseNoneOrAnUnreadableOne()
        {
            var release = Path.Combine(Path.GetTempPath(), "CatalogueRelease.xml");
            // Each pair gives the version written to the release file and the text expected. 1.1.0
            // gives CatalogueDownload, 1.0.0 gives NoUpdateAvailable, and "1.0.0</Version>" makes
            // the XML malformed, which gives CatalogueUpdateError.
            foreach (var test in new[] { new[] { "1.1.0", "CatalogueDownload" }, new[] { "1.0.0", "NoUpdateAvailable" }, new[] { "1.0.0</Version>", "CatalogueUpdateError" } })
            {
                File.WriteAllText(release, "<CatalogueUpdateReleaseInformation><Version>" + test[0] + "</Version></CatalogueUpdateReleaseInformation>");
                CatalogueWindow.RegisterSample(releaseFile: release);
                using (var window = StartAndCheck())
                    Assert.Equal(CatalogueWindow.Resource(test[1]), window.Get<LinkLabel>("lblCatalogueUpdateLink").Text);
            }
        }

        [Fact]
        public void TheDownloadLinksAndUpdateAllStartTheUpdater()
        {
            using (var window = StartAndCheck())
            {
                // Every updater command line holds these quoted pieces: the common leading
                // arguments with the default database path, then the release file URL, then either
                // the update index URL or about:blank.
                var common = string.Format("\"2057 2057\" \"{0}\" \"", Path.Combine(CatalogueWindow.Sample, "Default", "Catalogue.dxb"));
                var release = string.Format("\" \"file://{0}\" \"", Path.Combine(CatalogueWindow.Sample, "CatalogueRelease.xml"));
                var index = "file://" + Path.Combine(CatalogueWindow.Sample, "DatabaseUpdateIndex.xml") + "\" \"\" \"3\"";
                // a click on the column's header text starts nothing
                window.Call("dgvUpdate_CellContentClick", window.Form, new DataGridViewCellEventArgs(4, -1));
                // Only this click on row 0 adds a log line, so a count of exactly one shows the
                // header click at row -1 started nothing.
                window.Call("dgvUpdate_CellContentClick", window.Form, new DataGridViewCellEventArgs(4, 0));
                Assert.True(CatalogueWindow.WaitFor(() => File.Exists(Log) && File.ReadAllLines(Log).Length == 1));
                window.Call("lblDatabaseUpdateLink_LinkClicked", window.Form, null);
                Assert.True(CatalogueWindow.WaitFor(() => File.Exists(Log) && File.ReadAllLines(Log).Length == 2));
                window.Call("lblCatalogueUpdateLink_LinkClicked", window.Form, null);
                Assert.True(CatalogueWindow.WaitFor(() => File.Exists(Log) && File.ReadAllLines(Log).Length == 3));
                var lines = File.ReadAllLines(Log);
                Assert.All(lines, x => Assert.Contains(common, x));
                // The two database links pass the update index, while the catalogue link passes
                // about:blank in that place.
                Assert.Equal(2, lines.Count(x => x.Contains(release + index)));
                Assert.Single(lines, x => x.Contains(release + "about:blank\" \"\" \"3\""));

                // The log is emptied so that update-all's arguments are read on their own.
                File.Delete(Log);
                window.Call("lblUpdateAll_LinkClicked", window.Form, null);
                var log = File.ReadAllText(Log);
                // Update-all passes "-xml" with an XML listing of the update label and database
                // path for each database.
                Assert.Contains("\"-xml\"", log);
                Assert.Contains("<UpdateLabel>Outdoor luminaires</UpdateLabel>", log);
                Assert.Contains("<DatabasePath>" + Path.Combine(CatalogueWindow.Sample, "Default", "Catalogue.dxb") + "</DatabasePath>", log);
                // No SampleLight_UpdateInfo.xml remains in the temp folder after update-all.
                Assert.False(File.Exists(Path.Combine(Path.GetTempPath(), "SampleLight_UpdateInfo.xml")));
            }
        }
    }
}
