using System;
using System.Diagnostics;
using System.Threading;
using Galvilix.Interop;

namespace Galvilix.Utility
{
    /// <summary>
    /// Holds a named mutex for as long as it lives, so that one instance of the program runs.
    /// </summary>
    public class SingleInstance : IDisposable
    {
        private Mutex mMutex;
        private bool mIsSingleInstance;

        /// <exception cref="ApplicationException">The mutex is held in another user session.</exception>
        public SingleInstance(string identifier)
        {
            try
            {
                mMutex = new Mutex(true, identifier, out mIsSingleInstance);
            }
            catch (UnauthorizedAccessException e)
            {
                throw new ApplicationException("Unable to acquire the mutex " + identifier, e);
            }
        }

        public bool IsSingleInstance
        {
            get { return mIsSingleInstance; }
        }

        /// <summary>Brings the window of the instance that runs already to the front.</summary>
        public void RaiseOtherProcess()
        {
            Process current = Process.GetCurrentProcess();
            foreach (Process other in Process.GetProcessesByName(current.ProcessName))
            {
                if (other.Id != current.Id && other.MainWindowHandle != IntPtr.Zero)
                    User32.SetForegroundWindow(other.MainWindowHandle);
            }
        }

        public void Dispose()
        {
            if (mIsSingleInstance)
                mMutex.ReleaseMutex();
            mMutex.Close();
        }
    }
}
