/*
 * xUnit tests for Utility.Migration, which picks its case from the AppName setting. Each test
 * writes files at the old locations, runs the migration, then checks where the files ended up and
 * which old folders are gone. SubDir points the target at a test folder, and Dispose deletes every
 * folder that a test may touch.
 */
using System;
using System.IO;
using Xunit;

namespace Galvilix.BMU.Tools.Tests
{
    /// <summary>Moving the data of earlier versions, on folders where they land under Mono.</summary>
    public class MigrationTests : LauncherTest
    {
        private static readonly string UserData = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
        private static readonly string CommonData = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
        private static readonly string ProgramFiles = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles);
        /// <summary>
        /// Under Mono the backslash is part of the name, so this is one entry beside the special
        /// folder rather than a folder inside it.
        /// </summary>
        private static readonly string Target = UserData + @"\JalbeNexTest";

        public MigrationTests()
        {
            Set("SubDir", @"\JalbeNexTest");
        }

        public override void Dispose()
        {
            // Removes every target and source root that any test writes to before the base class
            // clears its registry keys.
            foreach (string dir in new[] { Target, UserData + @"\Gartelix\AutoBackup", ProgramFiles + @"\Gartelix",
                CommonData + @"\Gartelix", CommonData + @"\Galvilix" })
            {
                if (Directory.Exists(dir))
                    Directory.Delete(dir, true);
            }
            base.Dispose();
        }

        private static void Write(string file)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            // Each file holds its own path as content, so a test can tell after a move which
            // source the file came from.
            File.WriteAllText(file, file);
        }

        [Fact]
        public void AutoBackup_MovesThePlansTheDataAndTheRules()
        {
            Set("AppName", "AutoBackup");
            Write(ProgramFiles + @"\Gartelix\AutoBackup\instances\Home.Backup.xml");
            Write(CommonData + @"\Gartelix\AutoBackup\sub\data.xml");
            Write(CommonData + @"\Galvilix\Gartelix\BackupRules.xml");
            Utility.Migration();
            // The plan file is expected in a folder under instances named from its plan name,
            // Home.
            Assert.True(File.Exists(Target + @"\instances\Home\Home.Backup.xml"));
            Assert.True(File.Exists(Target + @"\sub\data.xml"));
            Assert.True(File.Exists(Target + @"\BackupRules.xml"));
            Assert.False(File.Exists(ProgramFiles + @"\Gartelix\AutoBackup\instances\Home.Backup.xml"));
            Assert.False(Directory.Exists(CommonData + @"\Gartelix\AutoBackup"));
            Assert.False(Directory.Exists(CommonData + @"\Galvilix"));
        }

        [Fact]
        public void AutoBackup_OverwritesAPlanAlreadyThere_AndKeepsOtherDataUnderGalvilix()
        {
            Set("AppName", "AutoBackup");
            Write(ProgramFiles + @"\Gartelix\AutoBackup\instances\Home.Backup.xml");
            Write(ProgramFiles + @"\Gartelix\AutoBackup\instances\Work.Backup.xml");
            Write(Target + @"\instances\Home\Home.Backup.xml");
            Write(CommonData + @"\Galvilix\Gartelix\BackupRules.xml");
            Write(CommonData + @"\Galvilix\Other\keep.xml");
            Utility.Migration();
            // The plan in the target was replaced: its content is now the source's path.
            Assert.Equal(ProgramFiles + @"\Gartelix\AutoBackup\instances\Home.Backup.xml", File.ReadAllText(Target + @"\instances\Home\Home.Backup.xml"));
            Assert.True(File.Exists(Target + @"\instances\Work\Work.Backup.xml"));
            Assert.Empty(Directory.GetFiles(ProgramFiles + @"\Gartelix\AutoBackup\instances"));
            // Only the product folder under that common root moves, so a sibling folder stays and
            // the root is kept.
            Assert.True(File.Exists(CommonData + @"\Galvilix\Other\keep.xml"));
        }

        [Fact]
        public void Premium_MergesThePerUserDataAndTheOlderSources()
        {
            Set("AppName", "AutoBackupPremium");
            Write(UserData + @"\Gartelix\AutoBackup\user.xml");
            Write(CommonData + @"\Gartelix\AutoBackupPro\pro.xml");
            Utility.Migration();
            Assert.True(File.Exists(Target + @"\user.xml"));
            Assert.True(File.Exists(Target + @"\pro.xml"));
            Assert.False(Directory.Exists(UserData + @"\Gartelix\AutoBackup"));
            // Both sources end in Target, and the emptied common parent is removed too.
            Assert.False(Directory.Exists(CommonData + @"\Gartelix"));
        }

        [Fact]
        public void UnknownName_MovesNothing()
        {
            Set("AppName", "Other");
            Write(UserData + @"\Gartelix\AutoBackup\user.xml");
            Utility.Migration();
            // An AppName that matches no case leaves the source in place and creates no target.
            Assert.True(File.Exists(UserData + @"\Gartelix\AutoBackup\user.xml"));
            Assert.False(Directory.Exists(Target));
        }
    }
}
