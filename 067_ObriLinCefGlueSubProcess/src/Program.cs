/*
 * Entry point that calls SetDpiUnawareness and then hands the command-line arguments to the
 * sub-process application.
 */
using System;
using Xilium.CefGlue;
using ObriLin.CefGlue.Core.Platform;

namespace ObriLin.CefGlue.SubProcess
{
    internal static class Program
    {
        [STAThread]
        static int Main(string[] args)
        {
            WindowsDpi.SetDpiUnawareness();

            using (var app = new CefApplicationSubProcess())
            {
                // The returned value becomes the process exit code, and the using block disposes
                // app after it is returned.
                return app.DoRunSubProcess(args);
            }
        }
    }
}
