/*
 * Configuration key names for CefGlue settings; every value is RamphastosCefGlue_ followed by the
 * member name, except RemoteDebuggingPort. Being constants, the strings are copied into calling
 * assemblies at compile time, so a changed key needs those assemblies rebuilt.
 */
namespace Selratia.Domain.Constants;

public static class RamphastosCefGlueConfigFileConstants
{
    public const string EnableRemoteDebugging = "RamphastosCefGlue_EnableRemoteDebugging";

    /// <summary>
    /// Here the key suffix is CefGlueRemoteDebuggingPort, not the member name, so a config file
    /// must use that longer text.
    /// </summary>
    public const string RemoteDebuggingPort = "RamphastosCefGlue_CefGlueRemoteDebuggingPort";

    public const string CrossDomainRequestStrategy = "RamphastosCefGlue_CrossDomainRequestStrategy";

    public const string CefLogSeverity = "RamphastosCefGlue_CefLogSeverity";

    public const string CefLogFile = "RamphastosCefGlue_CefLogFile";

    public const string CefCachePath = "RamphastosCefGlue_CefCachePath";

    public const string SingleProcess = "RamphastosCefGlue_SingleProcess";

    public const string AllowCrossDomainRequest = "RamphastosCefGlue_AllowCrossDomainRequest";

    public const string AllowPopup = "RamphastosCefGlue_AllowPopup";

    public const string LogFailingJavaScriptOnException = "RamphastosCefGlue_LogFailingJavaScriptOnException";

    public const string UseFullCefMessageLoop = "RamphastosCefGlue_UseFullCefMessageLoop";

    public const string UseMultiThreadedMessageLoopOnWindows = "RamphastosCefGlue_UseMultiThreadedMessageLoopOnWindows";

    public const string NoSandbox = "RamphastosCefGlue_NoSandbox";

    public const string UseSubProcess = "RamphastosCefGlue_UseSubProcess";

    public const string SubProcessPath = "RamphastosCefGlue_SubProcessPath";

    public const string AllowManipulatePopupAuthority = "RamphastosCefGlue_AllowManipulatePopupAuthority";

    public const string AllowMailto = "RamphastosCefGlue_AllowMailto";

    public const string LogBrowserConsole = "RamphastosCefGlue_LogBrowserConsole";
}
