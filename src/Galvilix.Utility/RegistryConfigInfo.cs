using System.Configuration;
using Microsoft.Win32;

namespace Galvilix.Utility
{
    /// <summary>
    /// Values that the product keeps under HKEY_CURRENT_USER\Software\CompanyName\ProductName.
    /// </summary>
    public class RegistryConfigInfo
    {
        public static readonly RegistryConfigInfo Instance = new RegistryConfigInfo();

        /// <summary>Returns the value of name, or defaultValue where the key or the value is missing.</summary>
        public object GetValue(string name, object defaultValue)
        {
            string keyName = string.Format("Software\\{0}\\{1}", ConfigurationManager.AppSettings["CompanyName"],
                ConfigurationManager.AppSettings["ProductName"]);
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(keyName))
            {
                return key == null ? defaultValue : key.GetValue(name, defaultValue);
            }
        }
    }
}
