using System;
using System.Runtime.InteropServices;
using System.Threading;

namespace Tests.CognexDesignWorkerTests
{
    /// <summary>
    /// Closes another process's top-level window by its title the way a user's close button does
    /// (WM_DELETE_WINDOW; Xvfb has no window manager): the worker's editor forms are modal and wait for it.
    /// </summary>
    internal static class X11Windows
    {
        [DllImport("libX11")] private static extern IntPtr XOpenDisplay(IntPtr name);
        [DllImport("libX11")] private static extern int XCloseDisplay(IntPtr display);
        [DllImport("libX11")] private static extern IntPtr XDefaultRootWindow(IntPtr display);
        [DllImport("libX11")] private static extern IntPtr XInternAtom(IntPtr display, string name, bool onlyIfExists);
        [DllImport("libX11")] private static extern int XQueryTree(IntPtr display, IntPtr window, out IntPtr root, out IntPtr parent, out IntPtr children, out int count);
        [DllImport("libX11")] private static extern int XFetchName(IntPtr display, IntPtr window, out IntPtr name);
        [DllImport("libX11")] private static extern int XFree(IntPtr data);
        [DllImport("libX11")] private static extern int XSendEvent(IntPtr display, IntPtr window, bool propagate, IntPtr mask, long[] xevent);

        /// <summary>Waits up to <paramref name="timeoutMs"/> for a window titled <paramref name="title"/> and asks it to close.</summary>
        public static bool Close(string title, int timeoutMs = 20000)
        {
            for (var waited = 0; waited < timeoutMs; waited += 200, Thread.Sleep(200))
            {
                IntPtr display = XOpenDisplay(IntPtr.Zero);
                bool found = false;
                XQueryTree(display, XDefaultRootWindow(display), out _, out _, out IntPtr children, out int count);
                for (int i = 0; i < count; i++)
                {
                    IntPtr window = Marshal.ReadIntPtr(children, i * IntPtr.Size);
                    if (XFetchName(display, window, out IntPtr name) == 0)
                        continue;
                    if (Marshal.PtrToStringAnsi(name) == title)
                    {
                        // XClientMessageEvent: type ClientMessage(33), send_event, display, window, WM_PROTOCOLS, format 32, WM_DELETE_WINDOW
                        var message = new long[24];
                        message[0] = 33; message[2] = 1; message[3] = (long)display; message[4] = (long)window;
                        message[5] = (long)XInternAtom(display, "WM_PROTOCOLS", false); message[6] = 32;
                        message[7] = (long)XInternAtom(display, "WM_DELETE_WINDOW", false);
                        found = XSendEvent(display, window, false, IntPtr.Zero, message) != 0;
                    }
                    XFree(name);
                }
                if (count > 0)
                    XFree(children);
                XCloseDisplay(display);
                if (found)
                    return true;
            }
            return false;
        }
    }
}
