// Stand-in for the programs that the launcher starts (GartelixBackup.exe, GartelixAutoSync.exe,
// GartelixRestoreLauncher.exe, GartelixUpdater.exe, the downloaded installer) and for the web
// browser: it appends its own file name and its arguments to the log that STANDIN_LOG names
// (standin.log beside it by default). Where STANDIN_WINDOW gives a title, it keeps an X window of
// that name open and logs the name of each message sent to it.
using System;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;

static class StandIn
{
    const string X11 = "libX11.so.6";
    const int ClientMessage = 33;

    [DllImport(X11)] static extern IntPtr XOpenDisplay(IntPtr name);
    [DllImport(X11)] static extern IntPtr XDefaultRootWindow(IntPtr display);
    [DllImport(X11)] static extern IntPtr XCreateSimpleWindow(IntPtr display, IntPtr parent, int x, int y,
        uint width, uint height, uint borderWidth, UIntPtr border, UIntPtr background);
    [DllImport(X11)] static extern int XStoreName(IntPtr display, IntPtr window, string name);
    [DllImport(X11)] static extern int XMapWindow(IntPtr display, IntPtr window);
    [DllImport(X11)] static extern int XNextEvent(IntPtr display, byte[] xevent);
    [DllImport(X11)] static extern IntPtr XGetAtomName(IntPtr display, IntPtr atom);

    static void Main(string[] args)
    {
        string name = Path.GetFileName(Assembly.GetEntryAssembly().Location);
        Log(name + " " + string.Join(" ", args));
        string title = Environment.GetEnvironmentVariable("STANDIN_WINDOW");
        if (string.IsNullOrEmpty(title))
            return;
        IntPtr display = XOpenDisplay(IntPtr.Zero);
        IntPtr window = XCreateSimpleWindow(display, XDefaultRootWindow(display), 0, 0, 200, 100, 0,
            UIntPtr.Zero, UIntPtr.Zero);
        XStoreName(display, window, title);
        XMapWindow(display, window);
        byte[] xevent = new byte[192];
        while (XNextEvent(display, xevent) == 0)
        {
            // XClientMessageEvent on 64 bits: the type at 0, the message type (an atom) at 40.
            if (BitConverter.ToInt32(xevent, 0) == ClientMessage)
                Log(name + " received " + Marshal.PtrToStringAnsi(XGetAtomName(display, (IntPtr)BitConverter.ToInt64(xevent, 40))));
        }
    }

    static void Log(string line)
    {
        string log = Environment.GetEnvironmentVariable("STANDIN_LOG")
            ?? Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "standin.log");
        File.AppendAllText(log, line + Environment.NewLine);
    }
}
