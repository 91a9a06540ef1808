/*
 * Before CEF launches any child process, adds the process-id switch to that process's command line
 * through the command-line parser.
 */
#region

using Xilium.CefGlue;

#endregion

namespace ObriLin.CefGlue.Core.EmbeddedBrowser;

/// <summary>
///     Implementation of <see cref="CefBrowserProcessHandler" />
/// </summary>
internal class RamphastosBrowserProcessHandler : CefBrowserProcessHandler
{
	protected override void OnBeforeChildProcessLaunch(CefCommandLine commandLine)
	{
		RamphastosCefCommandLineParser.AddProcessIdSwitch(commandLine);
	}
}
