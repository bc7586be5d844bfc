using System.Configuration;

namespace Galvilix.Utility
{
    /// <summary>
    /// The help: an HTML file under docs\ that the browser opens at a topic's anchor.
    /// </summary>
    public class CheapHelp
    {
        /// <summary>The HelpFile setting.</summary>
        public static string GetHelpFileName()
        {
            return ConfigurationManager.AppSettings["HelpFile"];
        }

        public static void ShowHelp(string path, string topic)
        {
            InternetBrowser.LaunchBrowser(path + "#" + topic);
        }
    }
}
