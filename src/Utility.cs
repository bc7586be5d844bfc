/*
 * Moves settings and plan data left by earlier installs into the current app data folder given by
 * ConfigurationInfo.GetAppDataSubDir. Migration chooses the steps from the AppName setting; the
 * Premium and Pro names run a superset that includes the plain step. Each step copies a legacy
 * folder with copyDirectory, which overwrites same-named files, and then deletes the source. Steps
 * run in a fixed order, so a later source wins when two hold the same file. Most steps catch and
 * log their own exceptions so that the next step still runs.
 */
using System;
using System.Configuration;
using System.IO;
using System.IO.IsolatedStorage;
using System.Windows.Forms;

using Galvilix.Utility;

namespace Galvilix.BMU.Tools
{
  public class Utility
  {
    /// <summary>
    /// The names are compared exactly and case-sensitively; a null or unmatched AppName migrates
    /// nothing.
    /// </summary>
    public static void Migration()
    {
        string name = ConfigurationManager.AppSettings["AppName"];
        if (name == "AutoBackup")
        {
            SavePlans();
        }
        else if (name == "AutoBackupPremium")
        {
            SavePremiumPlans();
        }
        else if (name == "AutoBackupPro")
        {
            SaveProPlans();
        }
    }

    /// <summary>
    /// Has three sources: a common app data folder copied wholesale, plan XML files under Program
    /// Files, and a single rules file under common app data.
    /// </summary>
    private static void SavePlans()
    {
        try
        {
            string dir = "\\Gartelix\\AutoBackup";
            string commonAutoBackupDir = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
            // GetFolderPath returns no trailing separator, so the leading backslash in dir joins
            // the two into a valid path.
            commonAutoBackupDir += dir;

            string newAppDataDir = ConfigurationInfo.GetAppDataSubDir();

            string programFiles = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles);
            programFiles = programFiles + dir + "\\instances";

            string newAppDataDir2 = newAppDataDir + "\\instances";

            try
            {
                // Copy comes first, and the recursive delete runs only if the whole copy
                // succeeded; a throw partway leaves the source in place for a later run.
                if (Directory.Exists(commonAutoBackupDir))
                {
                    //copy all autobackup data to local app folder.
                    copyDirectory(commonAutoBackupDir, newAppDataDir);

                    //delete AutoBackup dir
                    DirectoryInfo di = new DirectoryInfo(commonAutoBackupDir);
                    di.Delete(true);
                    DBG.INFO("update from Gartelix Autobackup 2.5.");
                }
            }
            catch (Exception exc)
            {
                DBG.ERROR(exc.ToString());
            }

            // The rules-file block below sits inside this check, so it runs only when the Program
            // Files instances folder exists.
            if (Directory.Exists(programFiles))
            {
                try
                {
                    // Non-recursive: only XML files directly in the instances folder are moved.
                    string[] plans = Directory.GetFiles(programFiles, "*.xml");

                    foreach (string p in plans)
                    {
                        //copy all plans to local app folder.
                        string [] strs = p.Split(new char[]{'\\', '/'});
                        string name = strs[strs.Length - 1];
                        string [] ss = name.Split(new char[]{'.'});
                        // The plan folder is named by the text before the first dot, e.g.
                        // "Home.Daily.xml" goes to instances\Home\Home.Daily.xml.
                        string nameString = ss[0];
                        string AppDataDirForPlan = newAppDataDir2 + "\\" + nameString;
                        string planName = AppDataDirForPlan + "\\" + name;
                        if (!Directory.Exists(AppDataDirForPlan))
                        {
                            Directory.CreateDirectory(AppDataDirForPlan);
                        }
                        // A plan already at the target is overwritten, as copyDirectory does, so
                        // every plan moves.
                        File.Copy(p, planName, true);

                        // One try surrounds the whole loop, so a failed copy or delete stops the
                        // remaining plans from moving in this run.
                        File.Delete(p);
                    }
                }
                catch (Exception exc)
                {
                    DBG.ERROR(exc.ToString());
                }
                
                try
                {
                    //copy backuprule.xml to local app folder.
                    string programData = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
                    programData += "\\Galvilix\\Gartelix\\BackupRules.xml";

                    if (File.Exists(programData))
                    {
                        string targetFile = newAppDataDir + "\\BackupRules.xml";

                        // Throws if BackupRules.xml already exists in the new folder; the old file
                        // and the Galvilix folder then stay.
                        File.Copy(programData, targetFile);
                        File.Delete(programData);

                        string programData2 = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
                        programData2 += "\\Galvilix";
                        if (Directory.Exists(programData2))
                        {
                            // Non-recursive deletes: the rules' folder, then Galvilix, go only when
                            // empty; anything else stored there stays, and the throw is logged.
                            new DirectoryInfo(programData2 + "\\Gartelix").Delete();
                            DirectoryInfo di = new DirectoryInfo(programData2);
                            di.Delete();
                        }
                    }
                }
                catch (Exception exc)
                {
                    DBG.ERROR(exc.ToString());
                }
                // Logged whenever the Program Files folder existed, even when some moves inside
                // failed.
                DBG.INFO("update from Gartelix Autobackup 2.0.");
            }     
        }
        catch (Exception exc)
        {
            DBG.ERROR(exc.ToString());
        }
    }

    /// <summary>
    /// Migrates the same subfolder first from roaming and then from common app data, into one
    /// destination.
    /// </summary>
    private static void SaveWDPlans()
    {
        try
        {
            string newAppDataDir = ConfigurationInfo.GetAppDataSubDir();
            string subDir = "\\DALMEVIA\\DALMEVIA Anywhere Backup";
            try
            {
                string rootDir = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
                string WDDir = rootDir + "\\DALMEVIA";
                rootDir += subDir;
                if (Directory.Exists(rootDir))
                {
                    copyDirectory(rootDir, newAppDataDir);
                   
                    DirectoryInfo di = new DirectoryInfo(rootDir);
                    di.Delete(true);

                    DirectoryInfo dir = new DirectoryInfo(WDDir);
                    // Non-recursive delete: succeeds only if the DALMEVIA folder is now empty,
                    // otherwise it throws and is logged.
                    dir.Delete();

                    DBG.INFO("update from DALMEVIA Anywhere Backup 3.0");                 
                }
            }
            catch (Exception exc)
            {
                DBG.ERROR(exc.ToString());
            }
            try
            {
                string rootDir = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
                string WDDir = rootDir + "\\DALMEVIA";
                rootDir += subDir;
                if (Directory.Exists(rootDir))
                {
                    // Runs after the roaming copy, so a file present in both sources ends up as
                    // the common-data version.
                    copyDirectory(rootDir, newAppDataDir);

                    DirectoryInfo di = new DirectoryInfo(rootDir);
                    di.Delete(true);

                    DirectoryInfo dir = new DirectoryInfo(WDDir);
                    dir.Delete();

                    DBG.INFO("update from DALMEVIA Anywhere Backup 2.5");                                  
                }
            }
            catch (Exception exc)
            {
                DBG.ERROR(exc.ToString());
            }            
        }
        catch (Exception exc)
        {
            DBG.ERROR(exc.ToString());
        }   
    }

    /// <summary>
    /// Has one source, under common app data; the parent folder is removed after the move.
    /// </summary>
    private static void SaveDalvetiaPlans()
    {
        try
        {
            string newAppDataDir = ConfigurationInfo.GetAppDataSubDir();
            string subDir = "\\Dalvetia\\AutoBackup";
            try
            {
                string rootDir = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
                string subDalvetiaDir = rootDir + "\\Dalvetia";
                rootDir += subDir;
                if (Directory.Exists(rootDir))
                {
                    copyDirectory(rootDir, newAppDataDir);
                    
                    DirectoryInfo di = new DirectoryInfo(rootDir);
                    di.Delete(true);

                    DirectoryInfo dir = new DirectoryInfo(subDalvetiaDir);
                    // Removes the Dalvetia parent only when it is empty; a leftover sibling folder
                    // makes this throw, after the data has already moved.
                    dir.Delete();

                    DBG.INFO("update from Dalvetia AutoBackup 2.5");                                  
                }
            }
            catch (Exception exc)
            {
                DBG.ERROR(exc.ToString());
            } 
        }
        catch (Exception exc)
        {
            DBG.ERROR(exc.ToString());
        }  
    }

    private static void SavePremiumPlans()
    {
        // Outside any try, so an exception here reaches Migration's caller and none of the steps
        // below run.
        string newAppDataDir = ConfigurationInfo.GetAppDataSubDir();
        
        try
        {
            string subDir = "\\Gartelix\\AutoBackup";
            // Roaming per-user app data, unlike the common-data source that SavePlans handles for
            // the same subfolder.
            string rootDir = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
            rootDir += subDir;
            if (Directory.Exists(rootDir))
            {
                copyDirectory(rootDir, newAppDataDir);

                DirectoryInfo di = new DirectoryInfo(rootDir);
                di.Delete(true);

                DBG.INFO("update from Gartelix AutoBackup 3.5");                         
            }
        }
        catch (Exception exc)
        {
            DBG.ERROR(exc.ToString());
        }   
        
        // Order matters: each of these copies can overwrite same-named files written by the steps
        // before it.
        SavePlans();
        SaveWDPlans();
        SaveDalvetiaPlans();

        try
        {
            string subDir = "\\Gartelix\\AutoBackupPro";
            // The common-data folder is checked after the other steps, so its files overwrite
            // theirs.
            string rootDir = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
            string ProDir=rootDir+"\\Gartelix";
            rootDir += subDir;
            if (Directory.Exists(rootDir))
            {
                copyDirectory(rootDir,newAppDataDir);
                
                DirectoryInfo di = new DirectoryInfo(rootDir);
                di.Delete(true);

                DirectoryInfo dir=new DirectoryInfo(ProDir);
                // Non-recursive delete of the Gartelix parent: it throws if anything else remains
                // under it, after the migration already finished.
                dir.Delete();

                DBG.INFO("update from Gartelix AutoBackup Premium 2.5");      
            }
        }
        catch (Exception exc)
        {
            DBG.ERROR(exc.ToString());
        }        
    }

    private static void SaveProPlans()
    {
        // Pro installs run exactly the Premium migration.
        SavePremiumPlans();
    }

    /// <summary>
    /// Recursive copy that merges into Dst: files already there are overwritten and extra files are
    /// kept; Dst must be non-empty because its last character is read.
    /// </summary>
    private static void copyDirectory(string Src, string Dst) 
    { 
        string[] Files; 

        // A trailing separator is added so the plain concatenations below form child paths.
        if(Dst[Dst.Length - 1] != Path.DirectorySeparatorChar) 
        {
            Dst += Path.DirectorySeparatorChar; 
        }
        if(!Directory.Exists(Dst)) 
        {
            Directory.CreateDirectory(Dst); 
        }

        // Returns both files and subfolders; Directory.Exists tells them apart so subfolders
        // recurse with a matching destination name.
        Files = Directory.GetFileSystemEntries(Src); 
        foreach(string Element in Files) 
        { 
            if(Directory.Exists(Element))
            {
                copyDirectory(Element, Dst + Path.GetFileName(Element)); 
            }
            else 
            {
                File.Copy(Element, Dst + Path.GetFileName(Element), true); 
            }
        } 
    } 
  }
}
