using System;
using System.Configuration;
using System.IO;

namespace Galvilix.Utility
{
    /// <summary>
    /// The product's settings and the program's own folder.
    /// </summary>
    public class ConfigManager
    {
        public static readonly ConfigManager Instance = new ConfigManager();

        /// <summary>"Sync" for the sync product; any other value is the backup product.</summary>
        public string ProductType
        {
            get { return ConfigurationManager.AppSettings["ProductType"]; }
        }

        public string InstallDir
        {
            get { return AppDomain.CurrentDomain.BaseDirectory; }
        }

        /// <summary>Returns the path of name inside InstallDir.</summary>
        public string PathToConfig(string name)
        {
            return Path.Combine(InstallDir, name);
        }
    }
}
