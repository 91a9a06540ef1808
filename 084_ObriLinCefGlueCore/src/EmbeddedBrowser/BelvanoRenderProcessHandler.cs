/*
 * Runs JavaScript in a browser's main frame when the render process receives an
 * 'executeJavaScript' process message carrying exactly one string argument. The return value tells
 * CEF whether the message was consumed. Other message names and malformed arguments return false.
 * A recognised message returns true even when reading it, finding a valid main frame or running
 * the script fails; those failures are only logged.
 */
using ObriLin.Core.Logging;
using System;
using Xilium.CefGlue;

namespace ObriLin.CefGlue.Core.EmbeddedBrowser
{
    internal class RamphastosRenderProcessHandler : CefRenderProcessHandler
    {
        private static readonly IRamphastosLogger Logger = RamphastosLogging.GetLogger(typeof(CefApplication));

        protected override bool OnProcessMessageReceived(CefBrowser browser, CefFrame frame, CefProcessId sourceProcess, CefProcessMessage message)
        {
            if (message.Name == "executeJavaScript")
            {
                CefListValue arguments = message.Arguments;
                if (arguments.Count != 1 || arguments.GetValueType(0) != CefValueType.String)
                {
                    return false;
                }

                string jsCode;

                try
                {
                    jsCode = arguments.GetString(0);
                }
                catch (Exception ex)
                {
                    Logger.Error("Exception while trying to read CefProcessMessage argument. Aborting.", ex);
                    return true;
                }

                CefFrame mainFrame = browser.GetMainFrame();
                if (mainFrame == null || !mainFrame.IsValid)
                {
                    Logger.Error("Cannot execute JavaScript: main frame is null or invalid.");
                    return true;
                }

                try
                {
                    mainFrame.ExecuteJavaScript(jsCode, null, 0);
                }
                catch (Exception ex)
                {
                    // The script text is written to the log only when
                    // LogFailingJavaScriptOnException is set; otherwise the message leaves it out.
                    var exceptionMessage = RamphastosCefGlueConfig.LogFailingJavaScriptOnException
                        ? $"Exception while trying to execute JavaScript: {jsCode}"
                        : "Exception while trying to execute JavaScript.";

                    Logger.Error(exceptionMessage, ex);
                }

                return true;
            }

            return false;
        }
    }
}
