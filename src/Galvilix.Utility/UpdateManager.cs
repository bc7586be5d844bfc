using System;
using System.Configuration;
using System.Reflection;
using System.Xml;

namespace Galvilix.Utility
{
    /// <summary>
    /// An update that the server offers: its version, its URL, and "True" where the URL is the
    /// installer itself rather than a page.
    /// </summary>
    public class UpdateVersion
    {
        public string Version;
        public string URL;
        public string DirectDownload;
    }

    /// <summary>
    /// Reads the update manifest at the UpdateURL setting:
    /// &lt;Update&gt;&lt;Version/&gt;&lt;URL/&gt;&lt;DirectDownload/&gt;&lt;/Update&gt;.
    /// </summary>
    public class UpdateManager
    {
        public UpdateVersion UpdateVersion { get; private set; }

        /// <summary>True when the manifest offers a version newer than this program's.</summary>
        public bool HasUpdates()
        {
            string url = ConfigurationManager.AppSettings["UpdateURL"];
            try
            {
                XmlDocument manifest = new XmlDocument();
                manifest.Load(url);
                XmlElement update = manifest.DocumentElement;
                UpdateVersion = new UpdateVersion
                {
                    Version = update["Version"].InnerText,
                    URL = update["URL"].InnerText,
                    DirectDownload = update["DirectDownload"].InnerText
                };
                Version current = Assembly.GetExecutingAssembly().GetName().Version;
                bool newer = new Version(UpdateVersion.Version) > current;
                DBG.INFO(string.Format("UpdateManager::HasUpdates() - the server offers {0}, this is {1}: {2}",
                    UpdateVersion.Version, current, newer ? "an update" : "no update"));
                return newer;
            }
            catch (Exception e)
            {
                DBG.ERROR("UpdateManager::HasUpdates() - no update manifest read from " + url + " - " + e.Message);
                return false;
            }
        }
    }
}
