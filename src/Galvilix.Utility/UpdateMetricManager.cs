/*
 * Reports the product's name and this assembly's version to a metrics endpoint with one GET
 * request, and logs rather than throws any failure.
 */
using System;
using System.Configuration;
using System.Net;
using System.Reflection;

namespace Galvilix.Utility
{
    public class UpdateMetricManager
    {
        /// <summary>Sends this product's name and version to the MetricsURL setting.</summary>
        public void Update()
        {
            try
            {
                string url = string.Format("{0}?product={1}&version={2}", ConfigurationManager.AppSettings["MetricsURL"],
                    Uri.EscapeDataString(Branding.Instance.GetName(Branding.NameType.PRODUCT_NAME)),
                    Assembly.GetExecutingAssembly().GetName().Version);
                using (WebClient client = new WebClient())
                {
                    client.DownloadString(url);
                }
            }
            catch (Exception e)
            {
                DBG.ERROR("UpdateMetricManager::Update() - " + e.Message);
            }
        }
    }
}
