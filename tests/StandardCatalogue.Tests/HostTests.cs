/*
 * Drives the catalogue window against a separate host process: the send button and label follow
 * whether the host runs, and sent products land as text files in the host's project inbox or user
 * database inbox. The constructor registers the sample and empties both inboxes, so every count
 * starts at zero. Dispose kills a host that a failing test left running.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using NewDatabaseSupport;
using StandardCatalogue.CallUpFunctions;
using Xunit;

namespace StandardCatalogue.Tests
{
    public class HostTests : IDisposable
    {
        /// <summary>
        /// Set by StartHost; Dispose checks it for null and for an exit that already happened.
        /// </summary>
        private Process _host;

        public HostTests()
        {
            CatalogueWindow.RegisterSample();
            foreach (var inbox in new[] { ULDEngine.ProjectInbox, ULDEngine.UserDatabaseInbox }.Where(Directory.Exists))
                Directory.Delete(inbox, true);
        }

        private void StartHost()
        {
            // The host executable is looked up in the folder above the sample data.
            _host = Process.Start(new ProcessStartInfo(Path.Combine(CatalogueWindow.Sample, "..", "host")) { UseShellExecute = false, RedirectStandardOutput = true });
        }

        private void StopHost()
        {
            _host.Kill();
            // Waiting for the exit makes sure the process is gone before the window is polled for
            // the change.
            _host.WaitForExit();
        }

        public void Dispose()
        {
            if (_host != null && !_host.HasExited)
                StopHost();
        }

        private static string[] Inbox(string inbox)
        {
            // Contents are sorted so that assertions don't depend on the order in which the
            // directory lists files; a missing inbox counts as empty.
            return Directory.Exists(inbox) ? Directory.GetFiles(inbox).Select(File.ReadAllText).OrderBy(x => x).ToArray() : new string[0];
        }

        [Fact]
        public void SendingIsEnabledOnlyWhileTheHostRuns()
        {
            using (var window = new CatalogueWindow())
            {
                var button = window.Get<Button>("btnUseArticleInDx");
                Assert.False(button.Enabled);
                StartHost();
                // The controls change only after the window notices the host, so the check polls
                // with WaitFor instead of reading once.
                Assert.True(CatalogueWindow.WaitFor(() => button.Enabled && window.Get<Label>("lblSendToDialux").Enabled));
                StopHost();
                Assert.True(CatalogueWindow.WaitFor(() => !button.Enabled && !window.Get<Label>("lblSendToDialux").Enabled));
                // Two seconds of message pumping show that, with the default strategy, a host that
                // exits leaves the window open.
                CatalogueWindow.Pump(2000);
                Assert.False(window.Form.IsDisposed);

                // Replaces the form's private strategy by reflection, so that the next host exit
                // closes the catalogue; the field name must match the one in Catalogue.
                typeof(Catalogue).GetField("_dialuxClosedStrategy", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(window.Form, new CloseApplicationCallUp());
                StartHost();
                Assert.True(CatalogueWindow.WaitFor(() => button.Enabled));
                StopHost();
                // The check passes whether the form was disposed or only hidden.
                Assert.True(CatalogueWindow.WaitFor(() => window.Form.IsDisposed || !window.Form.Visible));
            }
        }

        [Fact]
        public void SelectedProductsGoToTheHostsProjectOrUserDatabase()
        {
            StartHost();
            using (var window = new CatalogueWindow())
            {
                var button = window.Get<Button>("btnUseArticleInDx");
                Assert.True(CatalogueWindow.WaitFor(() => button.Enabled));

                window.SelectFirst(1);
                button.PerformClick();
                var sent = Inbox(ULDEngine.ProjectInbox);
                Assert.Single(sent);
                // One product gives one file, whose text starts with number, name, manufacturer, a
                // lamp line and a Photometry header; line ends are normalised to CRLF before
                // comparing.
                Assert.StartsWith("Number: SL-1001\r\nName: Office panel 600\r\nManufacturer: SampleLight\r\nLamps: 1 x LED, 3400 lm, 4000 K\r\nPhotometry:", sent[0].Replace(Environment.NewLine, "\r\n"));

                window.SelectFirst(3);
                window.Click("lblSendToDialux_Click");
                // Three more products through the label handler make 1 + 3 = 4 files; the
                // double-click below sends all three selected rows again, giving 7.
                Assert.Equal(4, Inbox(ULDEngine.ProjectInbox).Length);

                window.DoubleClickSelectedRow();
                Assert.Equal(7, Inbox(ULDEngine.ProjectInbox).Length);

                window.SelectFirst(12);
                // Twelve rows bring up the warning first; answering No sends nothing, so the count
                // stays at 7.
                Assert.Equal(CatalogueWindow.Resource("AddToDXWarningMessage").Replace("\\n", "\n"), CatalogueWindow.Answer(DialogResult.No, button.PerformClick));
                Assert.Equal(7, Inbox(ULDEngine.ProjectInbox).Length);

                window.SelectFirst(3);
                window.Click("lblAddTODB_Click");
                // Substring(8) drops the eight characters of "Number: " from each file's first
                // line, leaving the article number.
                Assert.Equal(new[] { "SL-1001", "SL-1002", "SL-1003" }, Inbox(ULDEngine.UserDatabaseInbox).Select(x => x.Split('\r', '\n')[0].Substring(8)));
            }
        }
    }
}
