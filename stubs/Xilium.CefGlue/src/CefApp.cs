// Stand-in for Xilium.CefGlue: the application and process handlers. Their base methods do what
// CefGlue's do by default: no handler, nothing handled.
namespace Xilium.CefGlue
{
    public abstract class CefApp
    {
        protected virtual void OnBeforeCommandLineProcessing(string processType, CefCommandLine commandLine)
        {
        }

        protected virtual CefBrowserProcessHandler GetBrowserProcessHandler() => null;

        protected virtual CefRenderProcessHandler GetRenderProcessHandler() => null;
    }

    public abstract class CefBrowserProcessHandler
    {
        protected virtual void OnBeforeChildProcessLaunch(CefCommandLine commandLine)
        {
        }
    }

    public abstract class CefRenderProcessHandler
    {
        protected virtual void OnWebKitInitialized()
        {
        }

        protected virtual bool OnProcessMessageReceived(CefBrowser browser, CefFrame frame, CefProcessId sourceProcess, CefProcessMessage message) => false;
    }

    public enum CefProcessId
    {
        Browser,
        Renderer,
    }
}
