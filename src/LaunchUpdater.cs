/*
 * Runs the update check that fits the build. For build types "wd" and "wdm" it uses the in-app
 * check in CheckAvailableUpdate. Any other build starts an external updater program if one is
 * installed under Program Files. Missing company or product settings fall back to a fixed company
 * name and the productName argument.
 */
using System;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.Resources;
using System.Windows.Forms;
using Galvilix.Utility;

namespace Galvilix.BMU.Tools
{
    class LaunchUpdater
    {

        public static void CheckAndLaunchUpdater(string productName, string mGartelixUpdater)
        {


            // Launch Gartelix Updater to check if there is a major update
            if (VersionInfo.GetBuildType().Equals("wd") || VersionInfo.GetBuildType().Equals("wdm"))
            {

                CheckAvailableUpdate.CheckAndDownloadUpdate();
            }
            else
            {
                try
                {
                    //Launches the update manager
                    string updaterPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.ProgramFiles);

                    string company = ConfigurationManager.AppSettings["CompanyName"];
                    string product = ConfigurationManager.AppSettings["ProductName"];
                    if ((company == null) || (company.Equals("")))
                    {
                        company = "Gartelix";
                    }
                    if ((product == null) || (product.Equals("")))
                    {
                        product = productName;
                    }


                    // For example, company C, product P and updater name U.exe give
                    // ProgramFiles\C\P\U.exe. If that file does not exist, nothing is started and
                    // nothing is logged.
                    updaterPath = string.Format("{0}\\{1}\\{2}\\{3}", updaterPath, company, product, mGartelixUpdater);
                    if (File.Exists(updaterPath))
                    {
                        System.Diagnostics.Process.Start(updaterPath);
                        DBG.INFO("LaunchUpdater::CheckAndLaunchUpdater() - Launched GartelixUpdater.");
                    }
                }
                catch (Exception ex)
                {
                    DBG.ERROR("LaunchUpdater::CheckAndLaunchUpdater() - Exception thrown when launching GartelixUpdater.exe - " + ex.ToString());
                }
            }

        }


    }
}
