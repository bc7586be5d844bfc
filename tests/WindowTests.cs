/*
 * Tests the launcher window by calling its private handlers and checking through WaitForLog which
 * program each one starts. DoMain does not return until its window closes, so the first test reads
 * and clicks the window from a Windows Forms timer that ticks inside that message loop.
 */
using System;
using System.IO;
using System.Windows.Forms;
using Microsoft.Win32;
using Xunit;

namespace Galvilix.BMU.Tools.Tests
{
    /// <summary>The launcher window.</summary>
    public class WindowTests : LauncherTest
    {
        [Fact]
        public void DoMain_WithAutoStartOff_ShowsTheBrandedWindow_AndBackUpNowStartsTheApp()
        {
            Set("NeedToCheckAutoStart", "True");
            // With the auto-start check on and AutoStart stored as False, DoMain is expected to
            // show the launcher window.
            Registry.CurrentUser.CreateSubKey(ProductKey).SetValue("AutoStart", "False");
            string title = null, welcome = null;
            // This timer ticks on the UI thread once DoMain's message loop runs, and 500 ms gives
            // the window time to open.
            Timer timer = new Timer { Interval = 500 };
            timer.Tick += delegate
            {
                // Stopping first makes the handler run only once.
                timer.Stop();
                Form window = Application.OpenForms[0];
                title = window.Text;
                welcome = Field<Label>(window, "mWelcomeLabel").Text;
                Field<Button>(window, "mBackUpNowButton").PerformClick();
            };
            timer.Start();
            // The cast makes the array a single argument to DoMain rather than the argument list
            // itself.
            Call(typeof(BMULauncher), "DoMain", (object)new[] { "--plan", "Home", "--silent" });
            Assert.Equal("Gartelix Backup", title);
            Assert.Equal("Welcome to Gartelix Backup. What would you like to do?", welcome);
            Assert.Equal("GartelixBackup.exe --plan Home --silent", WaitForLog("GartelixBackup.exe").Trim());
        }

        [Fact]
        public void RestoreNow_StartsTheRestoreWithoutArguments()
        {
            // The launcher is given arguments, yet the restore program must start with none.
            using (BMULauncher window = new BMULauncher("--plan Home "))
                Call(window, "mRestoreNowButton_Click", window, EventArgs.Empty);
            Assert.Equal("GartelixRestoreLauncher.exe", WaitForLog("GartelixRestoreLauncher.exe").Trim());
        }

        [Fact]
        public void HelpLink_OpensTheHelpFileAtConfiguring()
        {
            RegisterBrowser();
            using (BMULauncher window = new BMULauncher(""))
                Call(window, "mHelpLinkLabel_Click", window, EventArgs.Empty);
            Assert.Equal("StandIn.exe --url " + Path.Combine(Dir, "docs\\Help.htm#Configuring"), WaitForLog("StandIn.exe").Trim());
        }
    }
}
