/*
 * Asks UpdateManager whether an update exists and, only if it does, shows InstallUpdateForm as a
 * modal dialog. The update's DirectDownload setting chooses between the form's download-and-run
 * mode and its browser mode.
 */
using System;
using System.Resources;
using System.Windows.Forms;
using Galvilix.Utility;

namespace Galvilix.BMU.Tools
{
    class CheckAvailableUpdate
    {
        public static void CheckAndDownloadUpdate()
        {
            DBG.INFO("CheckAvailableUpdate::CheckAndDownloadUpdate - checking for updates");

            UpdateManager updatemgr = new UpdateManager();

            if (updatemgr.HasUpdates())
            {
                // DirectDownload is a string compared with true.ToString(), which is "True"; the
                // match is exact, so "true" or any other value takes the browser branch.
                if (updatemgr.UpdateVersion.DirectDownload == true.ToString())
                {
                    try
                    {
                        InstallUpdateForm f = new InstallUpdateForm(updatemgr);

                        //Create the forum. Dowload the file from it from within the form.
                        f.ShowDialog();
                        // ShowDialog does not dispose the form when it closes, so it is released
                        // here.
                        f.Dispose();

                    }
                    catch (Exception ex)
                    {
                        DBG.ERROR(ex.ToString());
                    }
                }
                else
                {
                    InstallUpdateForm f = new InstallUpdateForm(updatemgr, false, updatemgr.UpdateVersion.URL);

                    f.ShowDialog();
                    f.Dispose();

                }
            }

           
        }

    }
}
