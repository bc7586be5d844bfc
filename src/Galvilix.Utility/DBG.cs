using System;
using System.Diagnostics;
using System.Threading;

namespace Galvilix.Utility
{
    /// <summary>
    /// The log. Each line goes to every listener added; with PrintHeader, the time, the thread and
    /// the level stand before it.
    /// </summary>
    public static class DBG
    {
        public static bool PrintHeader { get; set; }

        public static void AddListener(string fileName)
        {
            Trace.Listeners.Add(new TextWriterTraceListener(fileName));
            Trace.AutoFlush = true;
        }

        public static void INFO(string message) { Write("INFO", message); }
        public static void WARNING(string message) { Write("WARNING", message); }
        public static void ERROR(string message) { Write("ERROR", message); }

        private static void Write(string level, string message)
        {
            if (PrintHeader)
            {
                message = string.Format("{0:yyyy-MM-dd HH:mm:ss.fff} [{1}] {2}: {3}", DateTime.Now,
                    Thread.CurrentThread.ManagedThreadId, level, message);
            }
            Trace.WriteLine(message);
        }
    }
}
