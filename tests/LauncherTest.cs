using System;
using System.Configuration;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Xml;
using Microsoft.Win32;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Galvilix.BMU.Tools.Tests
{
    /// <summary>
    /// Each test starts from the shipped settings, with the stand-ins beside JalbeNex.exe logging
    /// to standin.log here.
    /// </summary>
    public abstract class LauncherTest : IDisposable
    {
        protected static readonly string Dir = AppDomain.CurrentDomain.BaseDirectory;
        protected static readonly string StandInLog = Path.Combine(Dir, "standin.log");
        private static readonly string ConfigFile = AppDomain.CurrentDomain.SetupInformation.ConfigurationFile;
        protected const string ProductKey = @"Software\Gartelix\Gartelix Backup";

        protected LauncherTest()
        {
            File.Copy(Path.Combine(Dir, "JalbeNex.exe.config"), ConfigFile, true);
            Reload();
            File.Delete(StandInLog);
            Environment.SetEnvironmentVariable("STANDIN_LOG", StandInLog);
        }

        public virtual void Dispose()
        {
            Registry.CurrentUser.DeleteSubKeyTree(ProductKey, false);
            Registry.ClassesRoot.DeleteSubKeyTree("http", false);
        }

        /// <summary>Registers the stand-in as the default browser, as Windows records it.</summary>
        protected static void RegisterBrowser()
        {
            using (RegistryKey command = Registry.ClassesRoot.CreateSubKey(@"http\shell\open\command"))
                command.SetValue("", "\"" + Path.Combine(Dir, "StandIn.exe") + "\" --url \"%1\"");
        }

        protected static void Set(string key, string value)
        {
            XmlDocument config = new XmlDocument();
            config.Load(ConfigFile);
            ((XmlElement)config.SelectSingleNode("//add[@key='" + key + "']")).SetAttribute("value", value);
            config.Save(ConfigFile);
            Reload();
        }

        /// <summary>
        /// Mono reads the config file once a process and RefreshSection does not read it again:
        /// dropping the configuration that it keeps makes the next setting read the file.
        /// </summary>
        private static void Reload()
        {
            object system = typeof(ConfigurationManager).GetField("configSystem", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            system.GetType().GetField("cfg", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(system, null);
        }

        /// <summary>Calls a method of the program that it does not make public.</summary>
        protected static object Call(object target, string method, params object[] args)
        {
            Type type = target as Type ?? target.GetType();
            return type.GetMethod(method, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.Instance)
                .Invoke(target is Type ? null : target, args);
        }

        protected static T Field<T>(object target, string name)
        {
            return (T)target.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(target);
        }

        /// <summary>Waits up to 30 s for the stand-ins' log to hold text, and returns the log.</summary>
        protected static string WaitForLog(string text)
        {
            for (int i = 0; i < 300 && !ReadLog().Contains(text); i++)
                Thread.Sleep(100);
            return ReadLog();
        }

        protected static string ReadLog()
        {
            return File.Exists(StandInLog) ? File.ReadAllText(StandInLog) : "";
        }
    }
}
