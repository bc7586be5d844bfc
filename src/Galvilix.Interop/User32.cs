/*
 * Declares P/Invoke entry points into user32.dll for registering a window message, finding a
 * window by class or title, sending it a message and bringing it to the front, and adds a check of
 * the running OS version.
 */
using System;
using System.Runtime.InteropServices;

namespace Galvilix.Interop
{
    /// <summary>
    /// The functions of user32.dll that the launcher uses.
    /// </summary>
    public class User32
    {
        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        public static extern uint RegisterWindowMessage(string lpString);

        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        public static extern int FindWindow(string lpClassName, string lpWindowName);

        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        public static extern int SendMessage(int hWnd, uint Msg, int wParam, int lParam);

        [DllImport("user32.dll")]
        public static extern bool SetForegroundWindow(IntPtr hWnd);
    }

    public class Win32Native
    {
        /// <summary>True on Windows XP (5.1) or later.</summary>
        public static bool IsSupportedOS()
        {
            // Versions compare major first, then minor: 5.1 and any 6.x or 10.x pass, while 5.0
            // and 4.x fail.
            return Environment.OSVersion.Version >= new Version(5, 1);
        }
    }
}
