/*
 * Checks the main form from start-up: the two grids and their source lists, Options settings that
 * persist across a restart and steer a sync, the unregistered reminder, the registration dialog
 * and the upgrade check. The upgrade check runs against a local fake web server. Tests that change
 * machine state, a registry value or the default web proxy, set it before the form starts and
 * restore it in finally.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;
using telbeRex.Properties;
using Xunit;

namespace telbeRex.Tests
{
    public class StartTests
    {
        [Fact]
        public void StartShowsTwoGridsOnTheLibraryAndTheIPod()
        {
            using (telbeRexMainForm form = TestApp.Show(TestApp.Start()))
            {
                telbeRexGridControl upper = TestApp.Grid(form, true);
                telbeRexGridControl lower = TestApp.Grid(form, false);
                // The upper grid opens on the library and the lower one on the iPod.
                Assert.Equal("Library", upper.Source.Name);
                Assert.Equal("Pod", lower.Source.Name);
                foreach (telbeRexGridControl grid in new[] { upper, lower })
                {
                    Assert.Equal(new object[] { "Library", "Shared", "Pod" }, TestApp.Field<ComboBox>(grid, "sourcesComboBox").Items.Cast<object>());
                }
            }
        }

        [Fact]
        public void OptionsMenuKeepsEachSettingForWhatReadsIt()
        {
            using (telbeRexMainForm form = TestApp.Show(TestApp.Start()))
            {
                TestApp.PlaceIPod("Pod", "a.mp3", "c.mp3", "d.mp3");
                // Each change is read back after Settings.Default.Reload, which sees only what was
                // saved, so these menu handlers have to save at once.
                TestApp.Field<ToolStripMenuItem>(form, "fastStartUpToolStripMenuItem").PerformClick();
                TestApp.Field<ToolStripMenuItem>(form, "syncRatingsToolStripMenuItem").PerformClick();
                form.includeTrackNumberInFilenameToolStripMenuItem.PerformClick();
                TestApp.Field<ToolStripComboBox>(form, "syncRatingOptionToolStripComboBox").SelectedIndex = 0;
                Settings.Default.Reload();
                // After the clicks, the sync options hold only play counts and play dates, and the
                // rating option is IPodWins.
                Assert.Equal(new object[] { false, false, (uint)(SyncOption.PlayCounts | SyncOption.PlayDates), (uint)SyncRatingsOption.IPodWins },
                    new object[] { Settings.Default.fastStartUp, Settings.Default.copyIncludeTrackNumber, Settings.Default.SyncOptions, Settings.Default.SyncRatingOption });

                // The sync from the iPod grid writes ratings and play counts into the library
                // tracks, with values taken from the fake iPod's database.
                TestApp.Click(TestApp.Grid(form, false), "syncButton");
                Assert.Equal(new[] { 40, 0, 0, 60 }, TestApp.Tracks(form, "Library").Select(track => track.Rating));
                Assert.Equal(6, TestApp.Tracks(form, "Library")[0].PlayedCount);
            }
            // A second form reads the settings saved above, and both of its grids still load their
            // tracks.
            using (telbeRexMainForm restarted = new telbeRexMainForm())
            {
                Assert.False(restarted.includeTrackNumberInFilenameToolStripMenuItem.Checked);
                Assert.Equal(new[] { "A", "B", "A", "C" }, TestApp.Names(TestApp.View(TestApp.Grid(restarted, true))));
                Assert.Equal(new[] { "A", "C", "D" }, TestApp.Names(TestApp.View(TestApp.Grid(restarted, false))));
            }
        }

        [Fact]
        public void RegistrationRefusesAnUnknownKeyAndTheReminderCountsTheDays()
        {
            // Writes the value the reminder reads: a date ten days back, encrypted by
            // WebsiteHelper. Writing under LocalMachine needs rights to that hive.
            RegistryKey key = Registry.LocalMachine.CreateSubKey("Software\\rerolpi");
            key.SetValue("v1", Convert.FromBase64String(new WebsiteHelper().EncryptString(DateTime.Today.AddDays(-10).ToString())));
            try
            {
                telbeRexMainForm form = TestApp.Start();
                // Showing the form raises the reminder, which is answered No.
                List<string> texts = Answers.Run(form.Show, "No");
                Assert.Contains("unregistered. It was installed 10 days ago.", texts.Single());

                Action<Form> fill = dialog =>
                {
                    TestApp.Field<TextBox>(dialog, "emailTextBox").Text = "someone@example.org";
                    TestApp.Field<TextBox>(dialog, "keyTextBox").Text = "1-2-3-4";
                };
                // The answers run in order: Register with empty fields, OK the error, fill both
                // boxes, Register again, OK the refusal, then Cancel the dialog.
                texts = Answers.Run(TestApp.Field<ToolStripMenuItem>(form, "registerToolStripMenuItem").PerformClick, "Register", "OK", fill, "Register", "OK", "Cancel");

                Assert.Equal(new[] { "Please enter both the email and the registration key.", "The registration key is not valid." }, texts);
                // A refused key never reaches the settings.
                Assert.Equal("", Settings.Default.key);
                form.Dispose();
            }
            finally
            {
                key.DeleteValue("v1");
            }
        }

        [Theory]
        [InlineData("1.1.0.0", "A newer version of telbeRex is available.\r\nSee the version history?", "")]
        [InlineData("1.0.0.0", null, "")]
        [InlineData(null, null, "Could not connect to check for upgrades")]
        public void UpgradeCheckAtStartOffersANewerVersion(string served, string offer, string status)
        {
            // Port 0 lets the system pick a free port, and the proxy below sends the form's web
            // requests to it.
            TcpListener site = new TcpListener(IPAddress.Loopback, 0);
            site.Start();
            int port = ((IPEndPoint)site.LocalEndpoint).Port;
            string requestLine = null;
            Thread server = new Thread(() => requestLine = Serve(site, served));
            // With nothing to serve, the listener is stopped before the form starts. The upgrade
            // check then finds no server, and the status label reports that.
            if (served == null)
            {
                site.Stop();
            }
            else
            {
                server.Start();
            }
            IWebProxy proxy = WebRequest.DefaultWebProxy;
            // Any WebRequest without its own proxy now goes to the local listener, whatever host
            // it names. Through a proxy, the request line carries the full address, which the
            // check below searches.
            WebRequest.DefaultWebProxy = new WebProxy("http://127.0.0.1:" + port);
            try
            {
                telbeRexMainForm form = TestApp.Start();
                Settings.Default.CheckUpgrade = true;
                // The first message box is answered No and skipped in the assert. When an upgrade
                // is offered, a second No declines the version history.
                List<string> texts = Answers.Run(form.Show, offer == null ? new object[] { "No" } : new object[] { "No", "No" });

                Assert.Equal(offer, texts.Skip(1).SingleOrDefault());
                Assert.Equal(status, TestApp.Field<ToolStripStatusLabel>(form, "statusToolStripStatusLabel").Text);
                // Join waits up to ten seconds for the fake server. When nothing was served, the
                // check stops at served == null, so the unstarted thread is never joined.
                Assert.True(served == null || server.Join(10000) && requestLine.Contains("/v1/latestVersion.inf "));
                form.Dispose();
            }
            finally
            {
                WebRequest.DefaultWebProxy = proxy;
                site.Stop();
            }
        }

        /// <summary>
        /// Answers one HTTP request on the listener and returns its request line. It reads header
        /// lines up to the blank one before replying, so the client has finished sending first.
        /// </summary>
        private static string Serve(TcpListener site, string version)
        {
            using (TcpClient client = site.AcceptTcpClient())
            using (NetworkStream stream = client.GetStream())
            {
                StreamReader reader = new StreamReader(stream);
                string requestLine = reader.ReadLine();
                while (!string.IsNullOrEmpty(reader.ReadLine()))
                {
                }
                byte[] response = System.Text.Encoding.ASCII.GetBytes("HTTP/1.0 200 OK\r\nContent-Length: " + (version.Length + 2) + "\r\n\r\n" + version + "\r\n");
                stream.Write(response, 0, response.Length);
                return requestLine;
            }
        }
    }
}
