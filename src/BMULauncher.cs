/*
 * Decides, at startup, whether to wake a running tray process, launch the backup or sync
 * executable, or show a small launcher window. Main sets up logging, runs data migration, resolves
 * a display name, applies the configured UI culture, checks the OS and the updater, then enforces
 * a single instance before calling DoMain. DoMain registers the window messages for the configured
 * product type, rebuilds the command line, and picks one of three paths depending on whether the
 * monitor window exists and whether auto-start is allowed. Only the third path creates a
 * BMULauncher form, whose buttons start another executable and then end the message loop.
 */
using System;
using System.IO;
using System.Text;
using System.Drawing;
using System.Threading;
using System.Diagnostics;
using System.Configuration;
using System.Globalization;
using System.Collections.Specialized;
using System.Windows.Forms;
using System.Resources;
using System.Security.Permissions;

using Galvilix.Utility;
using Galvilix.Interop;

using DevComponents.DotNetBar;

namespace Galvilix.BMU.Tools
{
  /// <summary>
  /// Link demand under code access security: any code that links to this type must hold full trust.
  /// </summary>
  [PermissionSetAttribute(SecurityAction.LinkDemand, Name="FullTrust")]
  public sealed class BMULauncher : System.Windows.Forms.Form
  {
    /// <summary>
    /// Registered window-message ids, zero until DoMain registers them by name; DoMain sends the
    /// open message's id to an existing monitor window.
    /// </summary>
    private static uint sQuitGartelixMessage = 0;
    private static uint sOpenGartelixMessage = 0;

    private ResourceManager resources = new ResourceManager("Galvilix.BMU.Tools.FormStrings", System.Reflection.Assembly.GetExecutingAssembly());
    /// <summary>
    /// Built during field initialization, before the constructor body runs, from the
    /// "CurrentCulture" setting (a different key from the "CurrentUICulture" that Main reads); a
    /// missing or unknown name makes the CultureInfo constructor throw out of the form's
    /// construction.
    /// </summary>
    private System.Globalization.CultureInfo ci = new System.Globalization.CultureInfo(ConfigurationManager.AppSettings["CurrentCulture"], false);

    // launch arguments
    private string mArgString    = String.Empty;
    /// <summary>
    /// Static and set by DoBranding, so it holds the product name of the most recently branded
    /// form.
    /// </summary>
    private static string mProductName;

    private DevComponents.DotNetBar.PanelEx panelEx1;
    private DevComponents.DotNetBar.PanelEx panelEx2;
    private System.Windows.Forms.LinkLabel mHelpLinkLabel;
    private System.Windows.Forms.Button mBackUpNowButton;
    private System.Windows.Forms.Button mRestoreNowButton;
    private System.Windows.Forms.PictureBox pictureBox1;
    private System.Windows.Forms.Label mRestoreLabel;
    private System.Windows.Forms.Label mBackupLabel;
    private System.Windows.Forms.Label mWelcomeLabel;
    private System.Windows.Forms.Panel mTopPanel;
    private System.Windows.Forms.Panel panel1;
    private System.Windows.Forms.Panel mBottomPanel;
    private PictureBox mPoweredByGartelixPic;
    private PictureBox mCompanyLogo;

    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.Container components = null;

    /// <summary>
    /// argString is the "--key value" text built by DoMain; it is stored for the backup button to
    /// forward.
    /// </summary>
    public BMULauncher(string argString)
    {
      // Must come before InitializeComponent so that ApplyResources loads culture-specific text
      // and layout.
      Thread.CurrentThread.CurrentUICulture = ci;
      //
      // Required for Windows Form Designer support
      //
      InitializeComponent();
      
      mArgString = argString;

      // Runs after InitializeComponent because it restyles controls that only exist once the
      // designer code has created them.
      DoBranding();
    }

    protected override void Dispose( bool disposing )
    {
      if( disposing )
      {
        if(components != null)
        {
          components.Dispose();
        }
      }
      
      // An exception from base disposal is logged and swallowed, so closing the form never throws
      // out of Dispose.
      try { base.Dispose( disposing ); }
      catch(Exception exc) { DBG.ERROR(exc.ToString()); }
    }

    private void DoBranding()
    {
      Branding branding = Galvilix.Utility.Branding.Instance;
      branding.SetFont(this);
      branding.SetWindowName(this, Galvilix.Utility.Branding.NameType.PRODUCT_NAME);
      branding.SetWindowIcon(this);
      branding.SetWindowBackground(this);
      branding.SetImage(mTopPanel, Branding.ImageType.BACKGROUND_LAUNCHER_TOP);
      branding.SetAppLogo(mCompanyLogo);
      branding.SetImage(mPoweredByGartelixPic, Branding.ImageType.POWERED_BY_GARTELIX);
      branding.SetPanelImage(panelEx1);
      branding.SetButton(mBackUpNowButton);
      branding.SetButton(mRestoreNowButton);

      mProductName = branding.GetName(Branding.NameType.PRODUCT_NAME);
      // The designer text is used as a format string: a "{0}" in it is replaced by the product
      // name, and text without a placeholder comes back unchanged.
      mWelcomeLabel.Text = String.Format(mWelcomeLabel.Text, mProductName);

      Color uxColor = branding.GetColor(Branding.ColorType.MAIN);
      // The help link keeps its designer colour unless branding supplies a non-empty main colour.
      if (uxColor != Color.Empty)
      {
        mHelpLinkLabel.LinkColor = uxColor;
      }
    }

    #region Main

    /// <summary>
    /// The main entry point for the application.
    /// </summary>
    [STAThread]
    static void Main(string[] args)
    {
      // Main is static and cannot reach the instance resource manager, so it builds its own for
      // the message boxes.
      ResourceManager rm = new ResourceManager("Galvilix.BMU.Tools.FormStrings", System.Reflection.Assembly.GetExecutingAssembly());

      // Logging
      string szLogFileName = Path.GetFileName(Application.ExecutablePath) + ".log";
      // The log file is named after the executable file plus ".log", e.g. "App.exe" logs to
      // "App.exe.log".
      DBG.AddListener(szLogFileName);
      DBG.PrintHeader = true;

      // Migrate data left by earlier versions.
      try
      {
         // A migration failure is only logged; startup continues with whatever data was moved.
         Utility.Migration();
      }
      catch (Exception e)
      {
        DBG.ERROR(e.ToString());
      }

      //Backup or Sync
      string szAppName = System.IO.Path.GetFileName(System.IO.Path.GetDirectoryName(Application.ExecutablePath)) + " Launcher";
      // Fallback name is the executable's folder name plus " Launcher" (e.g. folder "Tools" gives
      // "Tools Launcher"); any exception from branding keeps that fallback.
      try
      {
        szAppName = Branding.Instance.GetName(Galvilix.Utility.Branding.NameType.PRODUCT_NAME);
      }
      catch {}

      try
      {
        // set the thread UI Culture to what is specified in the config file
        Thread.CurrentThread.CurrentUICulture = new CultureInfo(ConfigurationManager.AppSettings["CurrentUICulture"]);      
      }
      catch (Exception e)
      {
        // A missing or invalid culture setting stops startup here, before the OS check, the
        // updater or the single-instance lock.
        DBG.ERROR("### BMULauncher::Main() - Error reading .config file - " + e.ToString());
        MessageBox.Show(String.Format(rm.GetString("LaunchErrorMsg.Text"), szAppName) + "  (JalbeNex.exe.config)", 
          String.Format(rm.GetString("LaunchErrorCaption.Text"), szAppName),
          MessageBoxButtons.OK, MessageBoxIcon.Error);
        return;
      }

      try
      {
        if (!Win32Native.IsSupportedOS())
        {
          MessageBox.Show(String.Format(rm.GetString("UnsupportedOperatingSystemMsg.Text"), szAppName), 
            rm.GetString("UnsupportedOperatingSystemCaption.Text"),
            MessageBoxButtons.OK, MessageBoxIcon.Error);
          return;
        }

        try
        {
          try
          {
            // Updater failures are logged and ignored so the launcher still starts.
            LaunchUpdater.CheckAndLaunchUpdater(szAppName, mGartelixUpdater);
          }
          catch (Exception e) // don't let a problem checking for an upgrade stop the show...
          {
            DBG.ERROR("BMULauncher::Main - Exception thrown when launching the updater - " + e.ToString());
          }

          string appIdentifier = ConfigurationManager.AppSettings["ApplicationIdentifier"];
          DBG.INFO("BMULauncher::Main() - Application Identifier: " + appIdentifier);
          // The using block keeps the instance object alive for the whole of DoMain, including the
          // form's message loop, and disposes it only afterwards.
          using (SingleInstance single = new SingleInstance(appIdentifier))
          {
            if (single.IsSingleInstance == true)
              DoMain(args);
            else
            {
              DBG.WARNING(String.Format("*** BMULauncher::Main() - another instance of {0} is already running.", 
                szAppName));
              // This process then exits, leaving the earlier instance in front.
              single.RaiseOtherProcess();    // Show previous instance
            }
          }
        }
        catch (ApplicationException)
        {
          // The C# compiler requires this catch to come before the general Exception catch below.
          DBG.ERROR("### BMULauncher::Main() - Unable to acquire single-instance mutex. There is another instance running in a different user session.");
          MessageBox.Show(String.Format(rm.GetString("SingleInstanceMsg.Text"), szAppName), 
            String.Format(rm.GetString("SingleInstanceCaption.Text"), szAppName));
        }
        catch (Exception e)
        {
          DBG.ERROR("### BMULauncher::Main() - Exception creating SingleInstance, launching app - " + e.ToString());
          MessageBox.Show(String.Format(rm.GetString("LaunchErrorMsg.Text"), szAppName), 
            String.Format(rm.GetString("LaunchErrorCaption.Text"), szAppName), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
        }
      }
      catch (Exception e)
      {
        DBG.ERROR("### BMULauncher::Main() - Error launching app - " + e.ToString());
        MessageBox.Show(String.Format(rm.GetString("LaunchErrorMsg.Text"), szAppName), 
          String.Format(rm.GetString("LaunchErrorCaption.Text"), szAppName), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
      }
    }

    private static void DoMain(string[] args)
    {
      ResourceManager rm = new ResourceManager("Galvilix.BMU.Tools.FormStrings", System.Reflection.Assembly.GetExecutingAssembly());

      // set the thread UI Culture to what is specified in the config file
      Thread.CurrentThread.CurrentUICulture = new CultureInfo(ConfigurationManager.AppSettings["CurrentUICulture"]);

      // setup the arguments to pass to the Gartelix AutoBackup app
      foreach (string arg in args)
        DBG.INFO("args = " + arg);

      string szGartelixApp = null;
      string szMonitorShellWindow = null;

      // Defaults to launching; the registry AutoStart value (default "True") is read only when
      // NeedToCheckAutoStart parses as true, and text other than True or False makes
      // Convert.ToBoolean throw to Main's handler.
      bool bIsAutoStart = true;
      //check the autostart only after updated.
      string NeedToCheckAutoStart = ConfigurationManager.AppSettings["NeedToCheckAutoStart"];
      if (NeedToCheckAutoStart != null && NeedToCheckAutoStart.Trim() != string.Empty && Convert.ToBoolean(NeedToCheckAutoStart))
      {
        DBG.INFO("BMULauncher::DoMain() - NeedToCheckAutoStart = " + NeedToCheckAutoStart);
        bIsAutoStart = Convert.ToBoolean(RegistryConfigInfo.Instance.GetValue("AutoStart", Boolean.TrueString));
        DBG.INFO("BMULauncher::DoMain() - AutoStart = " + bIsAutoStart);
      }
      else
      {
        DBG.INFO("BMULauncher::DoMain() - Don't need to check AutoStart");
      }

      // Get the Notification Icon process
      if (ConfigManager.Instance.ProductType == "Sync")
      {
        sQuitGartelixMessage = User32.RegisterWindowMessage("QuitGartelixAutoSync");
        sOpenGartelixMessage = User32.RegisterWindowMessage("OpenGartelixAutoSync");
        szGartelixApp = "GartelixAutoSync.exe";
      }
      else
      {
        sQuitGartelixMessage = User32.RegisterWindowMessage("QuitGartelixAutoBackup");
        sOpenGartelixMessage = User32.RegisterWindowMessage("OpenGartelixAutoBackup");
        szGartelixApp = "GartelixBackup.exe";
      }

      szMonitorShellWindow = ConfigurationManager.AppSettings["MonitorShellWindow"];

      DBG.INFO("BMULauncher::DoMain() - Monitor Shell Window: " + szMonitorShellWindow);

      // Looks up a top-level window by its title alone; a positive handle is taken as the monitor
      // already running.
      int iHwndNotifyIcon = User32.FindWindow(null, szMonitorShellWindow);

      // Pass along the args
      StringBuilder sb = new StringBuilder();
      HybridDictionary parsedArgs = ArgumentsParser.Parse(args);
      foreach (string arg in parsedArgs.Keys)
      {
        // Each parsed key becomes "--key value "; a bool value writes no value, so keys
        // verbose=true and plan="A" give "--verbose  --plan A " in dictionary enumeration order.
        sb.AppendFormat("--{0} {1} ", arg, parsedArgs[arg].GetType() == typeof(bool) ? "" : parsedArgs[arg]);
      }

      // If this window exists then the dailyRun is in progress...
      if (iHwndNotifyIcon > 0) 
      { 
        DBG.INFO("Send OpenGartelixMessage to " + szGartelixApp);
        // SendMessage blocks until the other process's window procedure handles the message; no
        // new process is started on this path.
        User32.SendMessage(iHwndNotifyIcon, sOpenGartelixMessage, 0, 0);
        // window found - return
      }
      else if (bIsAutoStart)
      {
        DBG.INFO("BMULauncher::DoMain() - Try to launch " + szGartelixApp);

        //send a update metric in the background
        Thread t = new Thread(new ThreadStart(UpdateMetric));
        // A new thread is foreground by default, so the process stays alive after DoMain returns
        // until the metric update finishes.
        t.Start();

        // launch the Gartelix AutoBackup App
        LaunchApp(sb.ToString(), szGartelixApp);
      }
      else
      {
        DBG.INFO("BMULauncher::DoMain() - Don't need to launch " + szGartelixApp);
        // Auto-start is off: the launcher window is shown instead, carrying the rebuilt arguments
        // for its backup button.
        Application.Run(new BMULauncher(sb.ToString()));
      }
    }

    private static void UpdateMetric()
    {
      UpdateMetricManager metricManager = new UpdateMetricManager();
      metricManager.Update();
      DBG.INFO("BMULauncher::UpdateMetric() - Send Update metric...");
    }

    private static void LaunchApp(string argString, string szGartelixApp)
    {
      // ErrorDialog with UseShellExecute makes the shell show its own error box if the start
      // fails; a missing file is only logged, with no message to the user.
      string szPathToExe = ConfigManager.Instance.PathToConfig(szGartelixApp);
      // Start the process
      ProcessStartInfo startInfo = new ProcessStartInfo(szPathToExe);
      startInfo.Arguments        = argString;
      startInfo.ErrorDialog      = true;
      startInfo.UseShellExecute  = true;
      startInfo.WorkingDirectory = ConfigManager.Instance.InstallDir;
      if (System.IO.File.Exists(szPathToExe)) 
      {
        Process.Start(startInfo);  
      }
      else
      {
        DBG.ERROR("### BMULauncher::LaunchApp() - Application doesn't exist: " + szPathToExe);
      }
    }

    #endregion // Main

    #region Event Handlers

    private void mBackUpNowButton_Click(object sender, System.EventArgs e)
    {
      LaunchApp(mArgString, "GartelixBackup.exe");
      // Exit ends the launcher's message loop right after starting the process, without waiting
      // for it.
      Application.Exit();
    }

    private void mRestoreNowButton_Click(object sender, System.EventArgs e)
    {
      // Restore is started with no arguments, unlike backup, which forwards the launch arguments.
      LaunchApp("", "GartelixRestoreLauncher.exe");
      Application.Exit();
    }

    private void mHelpLinkLabel_Click(object sender, System.EventArgs e)
    {
      // The help file name is looked up at click time and resolved under the docs subfolder of the
      // configured path, opening at the "Configuring" topic.
      CheapHelp.ShowHelp(ConfigManager.Instance.PathToConfig(@"docs\" + CheapHelp.GetHelpFileName()), "Configuring");
    }

    #endregion // Event Handlers

    #region Windows Form Designer generated code
    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BMULauncher));
      this.panelEx1 = new DevComponents.DotNetBar.PanelEx();
      this.panelEx2 = new DevComponents.DotNetBar.PanelEx();
      this.mWelcomeLabel = new System.Windows.Forms.Label();
      this.mRestoreLabel = new System.Windows.Forms.Label();
      this.mBackUpNowButton = new System.Windows.Forms.Button();
      this.mBackupLabel = new System.Windows.Forms.Label();
      this.mRestoreNowButton = new System.Windows.Forms.Button();
      this.mHelpLinkLabel = new System.Windows.Forms.LinkLabel();
      this.pictureBox1 = new System.Windows.Forms.PictureBox();
      this.mTopPanel = new System.Windows.Forms.Panel();
      this.mCompanyLogo = new System.Windows.Forms.PictureBox();
      this.panel1 = new System.Windows.Forms.Panel();
      this.mBottomPanel = new System.Windows.Forms.Panel();
      this.mPoweredByGartelixPic = new System.Windows.Forms.PictureBox();
      this.panelEx2.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
      this.mTopPanel.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.mCompanyLogo)).BeginInit();
      this.panel1.SuspendLayout();
      this.mBottomPanel.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.mPoweredByGartelixPic)).BeginInit();
      this.SuspendLayout();
      // 
      // panelEx1
      // 
      resources.ApplyResources(this.panelEx1, "panelEx1");
      this.panelEx1.Name = "panelEx1";
      this.panelEx1.Style.Alignment = System.Drawing.StringAlignment.Center;
      this.panelEx1.Style.BackColor1.Alpha = ((byte)(150));
      this.panelEx1.Style.BackColor1.Color = System.Drawing.Color.Transparent;
      this.panelEx1.Style.BackColor2.Alpha = ((byte)(150));
      this.panelEx1.Style.BackColor2.Color = System.Drawing.Color.Transparent;
      this.panelEx1.Style.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("panelEx1.Style.BackgroundImage")));
      this.panelEx1.Style.BackgroundImagePosition = DevComponents.DotNetBar.eBackgroundImagePosition.Left;
      this.panelEx1.Style.BorderColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
      this.panelEx1.Style.CornerType = DevComponents.DotNetBar.eCornerType.Square;
      this.panelEx1.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
      this.panelEx1.Style.GradientAngle = 90;
      // 
      // panelEx2
      // 
      this.panelEx2.CanvasColor = System.Drawing.SystemColors.Control;
      this.panelEx2.Controls.Add(this.mWelcomeLabel);
      this.panelEx2.Controls.Add(this.mRestoreLabel);
      this.panelEx2.Controls.Add(this.mBackUpNowButton);
      this.panelEx2.Controls.Add(this.mBackupLabel);
      this.panelEx2.Controls.Add(this.mRestoreNowButton);
      resources.ApplyResources(this.panelEx2, "panelEx2");
      this.panelEx2.Name = "panelEx2";
      this.panelEx2.Style.Alignment = System.Drawing.StringAlignment.Center;
      this.panelEx2.Style.BackColor1.Color = System.Drawing.Color.White;
      this.panelEx2.Style.BackColor2.Color = System.Drawing.Color.White;
      this.panelEx2.Style.BorderColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
      this.panelEx2.Style.CornerType = DevComponents.DotNetBar.eCornerType.Square;
      this.panelEx2.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
      this.panelEx2.Style.GradientAngle = 90;
      // 
      // mWelcomeLabel
      // 
      resources.ApplyResources(this.mWelcomeLabel, "mWelcomeLabel");
      this.mWelcomeLabel.Name = "mWelcomeLabel";
      // 
      // mRestoreLabel
      // 
      resources.ApplyResources(this.mRestoreLabel, "mRestoreLabel");
      this.mRestoreLabel.Name = "mRestoreLabel";
      // 
      // mBackUpNowButton
      // 
      this.mBackUpNowButton.BackColor = System.Drawing.SystemColors.Control;
      this.mBackUpNowButton.FlatAppearance.BorderSize = 0;
      resources.ApplyResources(this.mBackUpNowButton, "mBackUpNowButton");
      this.mBackUpNowButton.ForeColor = System.Drawing.Color.Black;
      this.mBackUpNowButton.Name = "mBackUpNowButton";
      this.mBackUpNowButton.UseVisualStyleBackColor = false;
      this.mBackUpNowButton.Click += new System.EventHandler(this.mBackUpNowButton_Click);
      // 
      // mBackupLabel
      // 
      resources.ApplyResources(this.mBackupLabel, "mBackupLabel");
      this.mBackupLabel.Name = "mBackupLabel";
      // 
      // mRestoreNowButton
      // 
      this.mRestoreNowButton.BackColor = System.Drawing.SystemColors.Control;
      this.mRestoreNowButton.FlatAppearance.BorderSize = 0;
      resources.ApplyResources(this.mRestoreNowButton, "mRestoreNowButton");
      this.mRestoreNowButton.ForeColor = System.Drawing.Color.Black;
      this.mRestoreNowButton.Name = "mRestoreNowButton";
      this.mRestoreNowButton.UseVisualStyleBackColor = false;
      this.mRestoreNowButton.Click += new System.EventHandler(this.mRestoreNowButton_Click);
      // 
      // mHelpLinkLabel
      // 
      resources.ApplyResources(this.mHelpLinkLabel, "mHelpLinkLabel");
      this.mHelpLinkLabel.BackColor = System.Drawing.Color.Transparent;
      this.mHelpLinkLabel.Cursor = System.Windows.Forms.Cursors.Help;
      this.mHelpLinkLabel.Name = "mHelpLinkLabel";
      this.mHelpLinkLabel.TabStop = true;
      this.mHelpLinkLabel.UseCompatibleTextRendering = true;
      this.mHelpLinkLabel.Click += new System.EventHandler(this.mHelpLinkLabel_Click);
      // 
      // pictureBox1
      // 
      this.pictureBox1.BackColor = System.Drawing.Color.Transparent;
      resources.ApplyResources(this.pictureBox1, "pictureBox1");
      this.pictureBox1.Name = "pictureBox1";
      this.pictureBox1.TabStop = false;
      // 
      // mTopPanel
      // 
      this.mTopPanel.BackColor = System.Drawing.Color.Transparent;
      resources.ApplyResources(this.mTopPanel, "mTopPanel");
      this.mTopPanel.Controls.Add(this.mCompanyLogo);
      this.mTopPanel.Name = "mTopPanel";
      // 
      // mCompanyLogo
      // 
      resources.ApplyResources(this.mCompanyLogo, "mCompanyLogo");
      this.mCompanyLogo.ErrorImage = null;
      this.mCompanyLogo.InitialImage = null;
      this.mCompanyLogo.Name = "mCompanyLogo";
      this.mCompanyLogo.TabStop = false;
      // 
      // panel1
      // 
      this.panel1.BackColor = System.Drawing.Color.Transparent;
      this.panel1.Controls.Add(this.mBottomPanel);
      resources.ApplyResources(this.panel1, "panel1");
      this.panel1.Name = "panel1";
      // 
      // mBottomPanel
      // 
      this.mBottomPanel.Controls.Add(this.mPoweredByGartelixPic);
      this.mBottomPanel.Controls.Add(this.mHelpLinkLabel);
      resources.ApplyResources(this.mBottomPanel, "mBottomPanel");
      this.mBottomPanel.Name = "mBottomPanel";
      // 
      // mPoweredByGartelixPic
      // 
      resources.ApplyResources(this.mPoweredByGartelixPic, "mPoweredByGartelixPic");
      this.mPoweredByGartelixPic.BackColor = System.Drawing.Color.Transparent;
      this.mPoweredByGartelixPic.Name = "mPoweredByGartelixPic";
      this.mPoweredByGartelixPic.TabStop = false;
      // 
      // BMULauncher
      // 
      this.AcceptButton = this.mBackUpNowButton;
      resources.ApplyResources(this, "$this");
      this.BackColor = System.Drawing.Color.WhiteSmoke;
      this.Controls.Add(this.mTopPanel);
      this.Controls.Add(this.pictureBox1);
      this.Controls.Add(this.panelEx2);
      this.Controls.Add(this.panelEx1);
      this.Controls.Add(this.panel1);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "BMULauncher";
      this.panelEx2.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
      this.mTopPanel.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.mCompanyLogo)).EndInit();
      this.panel1.ResumeLayout(false);
      this.mBottomPanel.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.mPoweredByGartelixPic)).EndInit();
      this.ResumeLayout(false);

    }
    #endregion
    /// <summary>
    /// Static initializers run before Main, so declaring this field last does not matter when Main
    /// passes it to the updater check.
    /// </summary>
    private static string mGartelixUpdater = "GartelixUpdater.exe";
  }
}
