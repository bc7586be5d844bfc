using System;
using System.Diagnostics;
using Microsoft.Win32;

namespace Galvilix.Utility
{
    public class InternetBrowser
    {
        /// <summary>
        /// Opens url in the user's default browser: the command under
        /// HKEY_CLASSES_ROOT\http\shell\open\command, where %1 stands for the URL.
        /// </summary>
        public static void LaunchBrowser(string url)
        {
            try
            {
                string command;
                using (RegistryKey key = Registry.ClassesRoot.OpenSubKey(@"http\shell\open\command"))
                {
                    command = ((string)key.GetValue("")).Trim();
                }
                // The program is the quoted first part, else the part before the first space.
                int end = command.StartsWith("\"") ? command.IndexOf('"', 1) + 1 : command.IndexOf(' ');
                if (end <= 0)
                    end = command.Length;
                string program = command.Substring(0, end);
                string arguments = command.Substring(end).Trim();
                arguments = arguments.Contains("%1") ? arguments.Replace("%1", url) : (arguments + " " + url).Trim();
                DBG.INFO("InternetBrowser::LaunchBrowser() - " + program + " " + arguments);
                Process.Start(program.Trim('"'), arguments);
            }
            catch (Exception e)
            {
                DBG.ERROR("InternetBrowser::LaunchBrowser() - cannot open " + url + " - " + e.ToString());
            }
        }
    }
}
