/*
 * Builds per-user folder paths by appending an application setting to the roaming AppData folder.
 * Both methods swallow any exception and return whatever path was built so far.
 */
using System;
using System.Configuration;
using System.Windows.Forms;


namespace Galvilix.BMU.Tools
{
    /// <summary>
    /// Provides directories taken from the application settings.
    /// </summary>
    public class ConfigurationInfo
    {
        /// <summary>
        /// Returns the log directory for the OEM
        /// </summary>
        public static string GetLogDir()
        {
            string appDataDir = string.Empty;
            try
            {

                appDataDir =
                        System.Environment.GetFolderPath(
                        System.Environment.SpecialFolder.ApplicationData);
                string logDir = ConfigurationManager.AppSettings["LogDir"];
                // The setting is appended with no separator, so it must begin with a backslash:
                // Roaming plus \Logs gives a subfolder, while Logs alone would give RoamingLogs. A
                // missing key yields null, which appends nothing.
                appDataDir += logDir;
            }
            catch
            {
            }
            return appDataDir;
        }

        /// <summary>
        /// Returns the AppData subdir
        /// </summary>
        public static string GetAppDataSubDir()
        {
            string appDataDir = string.Empty;
            try
            {

                appDataDir =
                        System.Environment.GetFolderPath(
                        System.Environment.SpecialFolder.ApplicationData);
                string subDir = ConfigurationManager.AppSettings["SubDir"];
                // Same concatenation rule as GetLogDir, using the SubDir setting.
                appDataDir += subDir;
            }
            catch
            {
            }
            return appDataDir;
        }

    }
}
