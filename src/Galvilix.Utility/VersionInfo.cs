using System.Configuration;

namespace Galvilix.Utility
{
    public class VersionInfo
    {
        /// <summary>The BuildType setting: "wd" and "wdm" builds check for updates themselves.</summary>
        public static string GetBuildType()
        {
            return ConfigurationManager.AppSettings["BuildType"];
        }
    }
}
