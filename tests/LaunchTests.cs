/*
 * xUnit tests that drive the launcher's entry points through reflection, or run it as its own mono
 * process. They check which program started, and with which arguments, by reading the log that
 * each launched program appends to. They also test the argument parser, the single-instance mutex,
 * the OS check and the data folders directly.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.IO;
using System.Threading;
using Galvilix.Interop;
using Galvilix.Utility;
using Microsoft.Win32;
using Xunit;

namespace Galvilix.BMU.Tools.Tests
{
    /// <summary>The start: the log and settings, the OS check, one instance, opening or starting the app, and the folders from the settings.</summary>
    public class LaunchTests : LauncherTest
    {
        [Fact]
        public void Start_StartsTheBackupAppWithTheLaunchArguments()
        {
            Set("BuildType", "retail");
            // The (object) cast makes the string array one argument inside Call's params array,
            // rather than the params array itself.
            Call(typeof(BMULauncher), "Main", (object)new[] { "--plan", "Home", "--silent" });
            // Each launched program logs its file name and then its arguments joined by spaces, so
            // the launch arguments must arrive unchanged and in order.
            Assert.Equal("GartelixBackup.exe --plan Home --silent", WaitForLog("GartelixBackup.exe").Trim());
        }

        [Fact]
        public void Start_WithConfigWithoutUICulture_ShowsTheLaunchErrorAndStartsNothing()
        {
            // A user's start of a copy of this folder, whose config lacks CurrentUICulture.
            string install = Path.Combine(Path.GetTempPath(), "JalbeNexTest");
            Directory.CreateDirectory(install);
            foreach (string file in Directory.GetFiles(Dir))
                File.Copy(file, Path.Combine(install, Path.GetFileName(file)), true);
            string config = Path.Combine(install, "JalbeNex.exe.config");
            // Renaming the key rather than deleting the element keeps the file valid XML while
            // CurrentUICulture goes missing.
            File.WriteAllText(config, File.ReadAllText(config).Replace("key=\"CurrentUICulture\"", "key=\"Other\""));
            Process launcher = Process.Start(new ProcessStartInfo("mono", "JalbeNex.exe") { WorkingDirectory = install, UseShellExecute = false });
            try
            {
                int window = 0;
                // Polls every 100 ms for up to about 30 s, the same bound that WaitForLog uses.
                for (int i = 0; i < 300 && window == 0; i++, Thread.Sleep(100))
                    window = User32.FindWindow(null, "Gartelix Backup Error");
                Assert.NotEqual(0, window);
                Assert.Contains("Error reading .config file", File.ReadAllText(Path.Combine(install, "JalbeNex.exe.log")));
                // An empty log means that no program was launched.
                Assert.Equal("", ReadLog());
            }
            finally
            {
                launcher.Kill();
                // Waits for the killed process to end before its folder is deleted.
                launcher.WaitForExit();
                Directory.Delete(install, true);
            }
        }

        [Fact]
        public void DoMain_WithSyncProduct_StartsAutoSync()
        {
            Set("ProductType", "Sync");
            Call(typeof(BMULauncher), "DoMain", (object)new string[0]);
            Assert.Contains("GartelixAutoSync.exe", WaitForLog("GartelixAutoSync.exe"));
        }

        [Fact]
        public void DoMain_WithAutoStartInTheRegistry_StartsTheApp()
        {
            Set("NeedToCheckAutoStart", "True");
            Registry.CurrentUser.CreateSubKey(ProductKey).SetValue("AutoStart", "True");
            Call(typeof(BMULauncher), "DoMain", (object)new[] { "--plan", "Home" });
            Assert.Contains("GartelixBackup.exe --plan Home", WaitForLog("GartelixBackup.exe"));
        }

        [Fact]
        public void DoMain_WithTheAppsWindowUp_SendsItOpenAndStartsNothing()
        {
            ProcessStartInfo start = new ProcessStartInfo(Path.Combine(Dir, "GartelixBackup.exe"), "monitor") { UseShellExecute = false };
            // This variable makes the launched program open a window with this title and log each
            // client message that it receives.
            start.EnvironmentVariables["STANDIN_WINDOW"] = "Gartelix Backup Monitor";
            Process app = Process.Start(start);
            try
            {
                for (int i = 0; i < 300 && User32.FindWindow(null, "Gartelix Backup Monitor") == 0; i++)
                    Thread.Sleep(100);
                Call(typeof(BMULauncher), "DoMain", (object)new[] { "--plan", "Home" });
                string log = WaitForLog("received");
                // Exactly two lines are expected: the app's own start and the message it received.
                // A third line would mean a second copy had been started.
                Assert.Equal(new[] { "GartelixBackup.exe monitor", "GartelixBackup.exe received OpenGartelixAutoBackup" },
                    log.Trim().Split('\n'));
            }
            finally
            {
                app.Kill();
            }
        }

        [Fact]
        public void ArgumentsParser_GivesValuesAndFlagsInTheOrderGiven()
        {
            // "stray" follows a name that already took a value, so it is skipped. "--silent" gets
            // true because the next item starts with "--", and "--last" gets true because nothing
            // follows it.
            IDictionary args = ArgumentsParser.Parse(new[] { "--plan", "Home", "stray", "--silent", "--at", "9", "--last" });
            Assert.Equal(new[] { "plan", "silent", "at", "last" }, new ArrayList(args.Keys).ToArray());
            Assert.Equal(new object[] { "Home", true, "9", true }, new ArrayList(args.Values).ToArray());
        }

        [Fact]
        public void SingleInstance_IsSingleUntilTheFirstIsDisposed()
        {
            using (SingleInstance first = new SingleInstance("JalbeNexTest"))
            {
                Assert.True(first.IsSingleInstance);
                // The name is still held by the first instance, so the second gets createdNew
                // false and does not own the mutex.
                using (SingleInstance second = new SingleInstance("JalbeNexTest"))
                    Assert.False(second.IsSingleInstance);
            }
            // Disposing the first released and closed it, so the name is free and a new mutex is
            // created.
            using (SingleInstance again = new SingleInstance("JalbeNexTest"))
                Assert.True(again.IsSingleInstance);
        }

        [Fact]
        public void OSCheck_PassesHere()
        {
            Assert.True(Win32Native.IsSupportedOS());
        }

        [Fact]
        public void ConfigurationInfo_GivesFoldersUnderApplicationData()
        {
            string appData = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
            // The backslashes are literal, so under Mono each expected path is one name with
            // backslashes in it, not nested folders.
            Assert.Equal(appData + @"\Gartelix\Logs", ConfigurationInfo.GetLogDir());
            Assert.Equal(appData + @"\Gartelix\Backup", ConfigurationInfo.GetAppDataSubDir());
        }
    }
}
