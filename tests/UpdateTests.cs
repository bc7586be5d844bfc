/*
 * Tests the update check, the installer download and the updater launch against a manifest file in
 * the test directory, which each test's constructor makes the UpdateURL setting. Offer rewrites
 * that manifest between checks, and Serve answers HTTP requests on a fixed loopback port with the
 * bytes of StandIn.exe, so downloads need no outside network. Programs started by the code under
 * test are checked through WaitForLog.
 */
using System;
using System.IO;
using System.Net;
using System.Threading;
using System.Windows.Forms;
using Galvilix.Utility;
using Xunit;

namespace Galvilix.BMU.Tools.Tests
{
    /// <summary>The update check and install.</summary>
    public class UpdateTests : LauncherTest
    {
        /// <summary>
        /// UpdateURL is set to this local file path rather than an http address, so HasUpdates
        /// reads whatever Offer last wrote.
        /// </summary>
        private static readonly string Manifest = Path.Combine(Dir, "update.xml");
        private static readonly string TempDir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Gartelix", "Gartelix Backup", "temp");
        private readonly HttpListener mServer = new HttpListener();

        public UpdateTests()
        {
            // Removing the folder first means the File.Exists check in the download test can only
            // pass for a file saved by that test.
            if (Directory.Exists(TempDir))
                Directory.Delete(TempDir, true);
            Set("UpdateURL", Manifest);
        }

        public override void Dispose()
        {
            // Closing the listener makes the blocked GetContext call in Serve fail with
            // HttpListenerException, which ends its request loop.
            mServer.Close();
            base.Dispose();
        }

        private static void Offer(string version, string url, bool directDownload)
        {
            // A bool formats as "True" or "False", so Offer("2.0", "x", true) writes
            // <DirectDownload>True</DirectDownload>, which is why the test compares DirectDownload
            // with the string "True".
            File.WriteAllText(Manifest, string.Format("<Update><Version>{0}</Version><URL>{1}</URL><DirectDownload>{2}</DirectDownload></Update>",
                version, url, directDownload));
        }

        /// <summary>Serves the stand-in installer at http://127.0.0.1:8123/ until the test ends.</summary>
        private void Serve()
        {
            // Every path under this prefix, such as /GartelixSetup.exe or /update.html, gets the
            // same response body.
            mServer.Prefixes.Add("http://127.0.0.1:8123/");
            mServer.Start();
            // The file is read once, before the thread starts, and the same bytes are sent for
            // each request.
            byte[] installer = File.ReadAllBytes(Path.Combine(Dir, "StandIn.exe"));
            new Thread(() =>
            {
                try
                {
                    // Requests are served one at a time; the loop has no exit other than the
                    // exception caught below.
                    while (true)
                    {
                        HttpListenerResponse response = mServer.GetContext().Response;
                        response.ContentLength64 = installer.Length;
                        response.OutputStream.Write(installer, 0, installer.Length);
                        response.Close();
                    }
                }
                catch (HttpListenerException)
                {
                }
            }) { IsBackground = true }.Start();
        }

        [Fact]
        public void HasUpdates_OnlyForANewerVersionThatCanBeRead()
        {
            // One manager is reused across several Offer calls, so the assertions rely on each
            // HasUpdates call reading the manifest again.
            UpdateManager manager = new UpdateManager();
            Offer("2.0", "http://127.0.0.1:8123/GartelixSetup.exe", true);
            Assert.True(manager.HasUpdates());
            Assert.Equal("http://127.0.0.1:8123/GartelixSetup.exe", manager.UpdateVersion.URL);
            Assert.Equal("True", manager.UpdateVersion.DirectDownload);
            // Both of these offers must be rejected, checked with a four-part and a three-part
            // version string.
            Offer("1.0.0.0", "x", true);
            Assert.False(manager.HasUpdates());
            Offer("0.9.5", "x", true);
            Assert.False(manager.HasUpdates());
            // Nothing listens on port 1 of the loopback address, so an unreadable manifest must
            // give false rather than throw.
            Set("UpdateURL", "http://127.0.0.1:1/update.xml");
            Assert.False(manager.HasUpdates());
        }

        [Fact]
        public void Download_SavesTheInstallerAndStartsIt()
        {
            Serve();
            Offer("2.0", "http://127.0.0.1:8123/GartelixSetup.exe", true);
            UpdateManager manager = new UpdateManager();
            Assert.True(manager.HasUpdates());
            using (InstallUpdateForm form = new InstallUpdateForm(manager))
            {
                Assert.Contains("Gartelix Backup", Field<Label>(form, "mUpdateDescLabel").Text);
                // The private click handler is invoked by name, so the form is never shown.
                Call(form, "mYesButton_Click", form, EventArgs.Empty);
            }
            // The installer is saved under TempDir with the file name taken from the end of the
            // offered URL.
            Assert.True(File.Exists(Path.Combine(TempDir, "GartelixSetup.exe")));
            Assert.Equal("GartelixSetup.exe", WaitForLog("GartelixSetup.exe").Trim());
        }

        [Fact]
        public void Download_OfAPage_OpensItInTheBrowser()
        {
            Serve();
            RegisterBrowser();
            // With DirectDownload false, the Yes button is expected to open the URL in the browser
            // registered above rather than download it.
            Offer("2.0", "http://127.0.0.1:8123/update.html", false);
            UpdateManager manager = new UpdateManager();
            Assert.True(manager.HasUpdates());
            using (InstallUpdateForm form = new InstallUpdateForm(manager, false, manager.UpdateVersion.URL))
                Call(form, "mYesButton_Click", form, EventArgs.Empty);
            Assert.Equal("StandIn.exe --url http://127.0.0.1:8123/update.html", WaitForLog("StandIn.exe").Trim());
        }

        [Fact]
        public void OtherBuild_StartsTheUpdaterWhereItIsInstalled()
        {
            // The retail build type takes the path where the updater is found under Program Files,
            // so a copy of StandIn.exe is placed there under the updater's file name.
            Set("BuildType", "retail");
            string updaterDir = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles) + @"\Gartelix\Gartelix Backup";
            Directory.CreateDirectory(updaterDir);
            File.Copy(Path.Combine(Dir, "StandIn.exe"), updaterDir + @"\GartelixUpdater.exe", true);
            try
            {
                LaunchUpdater.CheckAndLaunchUpdater("Gartelix Backup", "GartelixUpdater.exe");
                Assert.Equal("GartelixUpdater.exe", WaitForLog("GartelixUpdater.exe").Trim());
            }
            finally
            {
                // Runs even when the assertion fails, removing the whole folder tree created under
                // Program Files.
                Directory.Delete(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles) + @"\Gartelix", true);
            }
        }
    }
}
