/*
 * Shows the update prompt and carries out the update the user accepts. The constructors set the UI
 * culture, build the controls and apply branding. The Download button then either reuses a copy
 * already cached under AppData or downloads the update URL into a temp file on the UI thread,
 * copies it into that cache folder and calls InstallUpdate. InstallUpdate either opens the browser
 * or starts the cached file, then closes the form. The download streams, the temp file path and
 * the needToCloseStreams flag are shared with the Cancel handler, which can stop a running
 * download through Application.DoEvents.
 */
using System;
using System.Configuration;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Net;
using System.Reflection;
using System.Resources;
using System.Text;
using System.Threading;
using System.Windows.Forms;


using DevComponents.DotNetBar;
using Galvilix.Utility;


namespace Galvilix.BMU.Tools
{
    public partial class InstallUpdateForm : Form
    {

        private Button mYesButton;
        private Button mLaterButton;
        private Label mUpdateDescLabel;
        private ProgressBar progressBar1;
        private Button mCancelButton;
        private UpdateManager updateMgr;
        private string mProductName = string.Empty;
        /// <summary>
        /// String table for runtime messages such as the download text; InitializeComponent
        /// declares a local of the same name, which shadows this field there.
        /// </summary>
        private ResourceManager resources = new ResourceManager("Galvilix.BMU.Tools.FormStrings", Assembly.GetExecutingAssembly() );
        /// <summary>
        /// Field initializers run before the constructor body, so this culture is built from the
        /// CurrentCulture setting before the constructor assigns it to the thread.
        /// </summary>
        private System.Globalization.CultureInfo ci = new System.Globalization.CultureInfo(ConfigurationManager.AppSettings["CurrentCulture"], false);
        /// <summary>
        /// True unless the three-argument constructor passes false; InstallUpdate uses it to choose
        /// between starting the cached file and opening mUrl in a browser.
        /// </summary>
        private bool mDirectDownload = true;
        private string mUrl = string.Empty;
        /// <summary>
        /// Path from GetTempFileName; the download error path and the Cancel handler both read it
        /// to delete a partial download.
        /// </summary>
        private string tempFile = string.Empty;
        /// <summary>
        /// Open only while DownloadUpdate runs; kept as fields so mCancelButton_Click can close
        /// them mid-download.
        /// </summary>
        private FileStream FileStreamer;
        private Stream sDownloadStream;
        /// <summary>
        /// True from just before the read loop until the streams are closed. The Cancel handler
        /// clears it, which ends the loop and leaves the download marked as failed.
        /// </summary>
        private bool needToCloseStreams = false;

        
        /// <summary>
        /// Constructor for Update Form (with proper URL)
        /// </summary>
        public InstallUpdateForm(UpdateManager UpdateManager)
        {
            // Set before InitializeComponent so that ApplyResources there picks the resources
            // localized for this culture.
            Thread.CurrentThread.CurrentUICulture = ci;

            // Required for Windows Form Designer support
            //
            InitializeComponent();
            updateMgr = UpdateManager;
            // DoBranding uses the controls created by InitializeComponent, so it must run after
            // it.
            DoBranding();

        }
        /// <summary>
        /// Constructor for Update Form (url provided)
        /// </summary>
        public InstallUpdateForm(UpdateManager UpdateManager, bool directDownload, string url) :
            this(UpdateManager)
        {
            // The chained constructor has already built and branded the form, so only the mode and
            // URL change here.
            mDirectDownload = directDownload;
            mUrl = url;
        }

        /// <summary>
        /// Brands all the controls on the form
        /// </summary>
        public void DoBranding()
        {
            Branding oBranding = Branding.Instance;
            oBranding.SetFont(this);
            oBranding.SetWindowIcon(this);
            bool colorchanged = oBranding.SetWindowBackground(this);
            if (colorchanged == true)
            {
                oBranding.SetRegularTextColor(mUpdateDescLabel);
            }

            oBranding.SetButton(mYesButton);
            oBranding.SetButton(mLaterButton);
            oBranding.SetButton(mCancelButton);

            mProductName = oBranding.GetName(Branding.NameType.PRODUCT_NAME);
            // The label text is used as a format string with the product name as {0}. For example,
            // "A new version of {0}" with name X becomes "A new version of X".
            mUpdateDescLabel.Text = string.Format(mUpdateDescLabel.Text, mProductName);
        }

        /// <summary>
        /// What happens when the "Download Update" button gets clicked
        /// </summary>
        private void mYesButton_Click(object sender, EventArgs e)
        {
            string appDataDir = string.Empty;

            try
            {
                string appData =
                        System.Environment.GetFolderPath(
                        System.Environment.SpecialFolder.ApplicationData);

                string company = ConfigurationManager.AppSettings["CompanyName"];
                string product = ConfigurationManager.AppSettings["ProductName"];

                // Gives AppData\company\product\temp. If anything here throws, the error is logged
                // and the method continues without this folder path.
                appDataDir = string.Format("{0}\\{1}\\{2}\\{3}", appData,
                    company, product, "temp");


            }
            catch (Exception ex)
            {
                DBG.ERROR("### BMULauncher::InstallUpdateForm()- " + ex.ToString());
            }
            try
            {
                // A failed creation is only logged; the later copy into this folder would then
                // throw and be caught by the handler below.
                if (!(Directory.Exists(appDataDir)))
                {
                    DBG.INFO("BMULauncher::InstallUpdateForm() - Creating directory " + appDataDir);
                    Directory.CreateDirectory(appDataDir);
                }
            }
            catch (Exception ex)
            {
                DBG.ERROR("### BMULauncher::InstallUpdateForm()- " + ex.ToString());
            }

            int delimiter = updateMgr.UpdateVersion.URL.LastIndexOf("/");
            // Takes the text after the last slash as the file name, so a URL ending in
            // /files/setup.exe yields setup.exe. With no slash, LastIndexOf gives -1 and the whole
            // URL is used.
            string fileName = updateMgr.UpdateVersion.URL.Substring(delimiter + 1, updateMgr.UpdateVersion.URL.Length - delimiter - 1);
            string appDataFile = System.IO.Path.Combine(appDataDir, fileName);

            DBG.INFO("BMULauncher::InstallUpdateForm() - Checking if " + appDataFile + " exists");

            //If the file already exists, we don't download the file agin
            if (File.Exists(appDataFile))
            {

                // A file with this name already in the cache folder is taken as the update, so the
                // download is skipped.
                UpdatePath = appDataFile;
                DBG.INFO("BMULauncher::InstallUpdateForm() - " + appDataFile + " exists, start installing");
                InstallUpdate();

            }
            else
            {

                // Get a temporary path name to download stuff to, the name will be stored in the tempFile variable for later use
                try
                {

                    // GetTempFileName creates an empty file and returns its path; DownloadUpdate
                    // reopens it with FileMode.Create, which truncates it.
                    tempFile = System.IO.Path.GetTempFileName();
                    DBG.INFO("InstallUpdateForme::DownloadUpdate() - download path :  " + updateMgr.UpdateVersion.URL + " to : " + tempFile);



                    // Download that file!
                    bool bDownloaded = DownloadUpdate(updateMgr.UpdateVersion.URL, this.progressBar1, tempFile);

                    //Copy it to the appData dir
                    if (File.Exists(tempFile))
                    {
                        // Overwrite is true, so any existing file of that name in the cache folder
                        // is replaced.
                        File.Copy(tempFile, appDataFile, true);
                    }

                    //Delete the tmp file.
                    if (File.Exists(tempFile))
                    {
                        File.Delete(tempFile);
                    }
                    DBG.INFO("InstallUpdateForme::DownloadUpdate() - The major update was successfully downloaded, about to launch installation.");

                    // Install the .exe that we have downloaded

                    UpdatePath = appDataFile ;

                    // Only a completed download leads to InstallUpdate; a failed or cancelled one
                    // returns false, so nothing is started.
                    if (bDownloaded)
                    {
                        InstallUpdate();

                    }
                }

                // If an exception occurs anywhere in the above process,
                // log the error.
                catch (Exception ex)
                {
                    DBG.ERROR("### InstallUpdateForme::DownloadUpdate() - " + ex.ToString());
                }

            }
        }

        /// <summary>
        /// What happens when the user clicks the Remind me next time buttons.
        /// </summary>
        private void mLaterButton_Click(object sender, EventArgs e)
        {
             DBG.INFO("InstallUpdateForm::mLaterButton_Click() - The latest update couldn't be installed, because user click \"Remind me later\" button.");
            Close();
        }

        /// <summary>
        /// Downloads an update via the standard HTTP/HTTPS protocol considering proxy information in the Internet Options of the control panel.
        /// </summary>
        /// <param name="sURL">Where do we get the upfate from?</param>
        /// <param name="pProgress">The progress bar so we may use it</param>
        private bool DownloadUpdate(string sURL, ProgressBar pProgress, string Filename)
        {

            // Switches the dialog to its download state, leaving only Cancel and the progress bar
            // in use while the loop runs.
            mUpdateDescLabel.Text = resources.GetString("DownloadMessage.Text");

            mLaterButton.Visible = false;
            mYesButton.Visible = false;
            mCancelButton.Visible = true;
            progressBar1.Visible = true;

            bool bDownloaded = false;

            // Try to get the reponse from the http request
            try
            {
                FileStreamer = new FileStream(Filename, FileMode.Create);
               
                //Initialize Download using the WebRequest and WebResponse objects
                HttpWebRequest biteRequest = (HttpWebRequest)WebRequest.Create(sURL);
                HttpWebResponse biteResponse = (HttpWebResponse)biteRequest.GetResponse();
                sDownloadStream = biteRequest.GetResponse().GetResponseStream();

                //The TOTAL number of bytes we are to download; -1 when the server does not say.
                pProgress.Maximum = biteResponse.ContentLength < 0 ? int.MaxValue : Convert.ToInt32(biteResponse.ContentLength);

                byte[] buffer = new byte[1024];
                int buffersize = 0;
                // Set before the loop so that a Cancel click handled inside DoEvents can close
                // these streams and stop the loop.
                needToCloseStreams = true;

                // Copies in 1024-byte chunks on the UI thread. At end of stream Read returns 0,
                // the zero-length Write does nothing and the loop ends.
                do
                {
                    //read AND WRITE!
                    buffersize = sDownloadStream.Read(buffer, 0, buffer.Length);
                    FileStreamer.Write(buffer, 0, buffersize);
                    // ProgressBar.Value above Maximum throws, so it is clamped: with Maximum 2500
                    // and Value 2048, a 1024-byte read would give 3072, so Value becomes 2500.
                    // DoEvents runs only in this branch.
                    if ( pProgress.Value + buffersize <= pProgress.Maximum)
                    {
                        pProgress.Value = pProgress.Value + buffersize;
                        Application.DoEvents();
                    }
                    else
                    {
                        pProgress.Value = pProgress.Maximum;
                    }
                } while (buffersize > 0 && needToCloseStreams);
                pProgress.Value = pProgress.Maximum;

                // False here means the Cancel handler already closed the streams, so bDownloaded
                // stays false.
                if (needToCloseStreams)
                {
                        sDownloadStream.Close();
                        FileStreamer.Close();
                        needToCloseStreams = false;
                        bDownloaded = true;
                }
               
            }
            catch (Exception ex)
            {
                DBG.ERROR("### InstallUpdateForme::DownloadUpdate() - " + ex.ToString ());

                // Closes whatever was opened before the failure so the temp file can be deleted.
                // The caller passes tempFile as Filename, so both name the same path.
                if (sDownloadStream != null)
                {
                    sDownloadStream.Close();
                }

                if (FileStreamer != null)
                {
                    FileStreamer.Close();
                }

                if (File.Exists(tempFile))
                {
                    File.Delete(tempFile);
                }

                return false;
            }
            return bDownloaded;

        }


        /// <summary>
        /// Static, so every instance of the form shares this path; mYesButton_Click sets it before
        /// InstallUpdate reads it.
        /// </summary>
        private static string UpdatePath = string.Empty;

        /// <summary>
        /// Install the new version by launching the specified file.
        /// Then quit this BMU
        /// </summary>
        private void InstallUpdate()
        {
            // In browser mode the downloaded file is not run, and the user is sent to mUrl
            // instead.
            if (!mDirectDownload)
            {
                InternetBrowser.LaunchBrowser(mUrl);
                //now quit this BMU 
                Close();
            }
            else
            {
                try
                {                
                    //Allow some time for memeodoctor to shutdown the bmu
                    Thread.Sleep(3000);

                    // Process.Start opens the file with its associated program. If it throws, the
                    // error is logged and the form stays open.
                    Process.Start(UpdatePath);

                    // Now we launch the installshield that we downloaded and close this program.
                    Close();
                }
                catch (Exception ex)
                {
                    DBG.ERROR( "### InstallUpdateForm::InstallUpdate() - " + ex.ToString());
                }

            }
        }



        private void mCancelButton_Click(object sender, EventArgs e)
        {

            // When this click arrives through DoEvents during a download, control returns to the
            // read loop after this handler, and the loop sees the cleared flag and exits.
            this.Close();

            if (needToCloseStreams)
            {
                sDownloadStream.Close();
                FileStreamer.Close();
                needToCloseStreams = false;
            }
            // The streams are closed above first, so the open FileStream does not block deleting
            // the partial file.
            if (File.Exists(tempFile))
            {
                File.Delete(tempFile);
            }

        }


        #region Disposing

        protected override void Dispose(bool disposing)
        {
            // Disposes the designer's component container along with the form when disposing
            // explicitly.
            if (disposing && containerComponent != null)
            {
                containerComponent.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        #region Windows Form Designer generated code
        private IContainer containerComponent = null;

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {

            System.ComponentModel.ComponentResourceManager resources =
                new System.ComponentModel.ComponentResourceManager(typeof(InstallUpdateForm));
            this.mYesButton = new System.Windows.Forms.Button();
            this.mLaterButton = new System.Windows.Forms.Button();
            this.mUpdateDescLabel = new System.Windows.Forms.Label();
            this.progressBar1 = new System.Windows.Forms.ProgressBar();
            this.mCancelButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // mYesButton
            // 
            resources.ApplyResources(this.mYesButton, "mYesButton");
            this.mYesButton.Name = "mYesButton";
            this.mYesButton.UseVisualStyleBackColor = true;
            this.mYesButton.Click += new System.EventHandler(this.mYesButton_Click);
            // 
            // mLaterButton
            // 
            resources.ApplyResources(this.mLaterButton, "mLaterButton");
            this.mLaterButton.Name = "mLaterButton";
            this.mLaterButton.UseVisualStyleBackColor = true;
            this.mLaterButton.Click += new System.EventHandler(this.mLaterButton_Click);
            // 
            // mUpdateDescLabel
            // 
            resources.ApplyResources(this.mUpdateDescLabel, "mUpdateDescLabel");
            this.mUpdateDescLabel.Name = "mUpdateDescLabel";
            // 
            // progressBar1
            // 
            resources.ApplyResources(this.progressBar1, "progressBar1");
            this.progressBar1.Name = "progressBar1";
            // 
            // mCancelButton
            // 
            resources.ApplyResources(this.mCancelButton, "mCancelButton");
            this.mCancelButton.Name = "mCancelButton";
            this.mCancelButton.UseVisualStyleBackColor = true;
            this.mCancelButton.Click += new System.EventHandler(this.mCancelButton_Click);
            // 
            // InstallUpdateForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.mCancelButton);
            this.Controls.Add(this.mUpdateDescLabel);
            this.Controls.Add(this.mLaterButton);
            this.Controls.Add(this.mYesButton);
            this.Controls.Add(this.progressBar1);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "InstallUpdateForm";
            this.ResumeLayout(false);

        }
        #endregion

    }

}
