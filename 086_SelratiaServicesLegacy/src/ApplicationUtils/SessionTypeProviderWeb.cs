using Selratia.Licensing.Abstractions;

namespace Selratia.Services.Legacy.ApplicationUtils;

/// <summary>
///  LEGACY VERSION !!! 
/// WILL NOT DETECT CITRIX OR OTHER SESSION TYPES FOR WEBSERVERS
/// </summary>
public class SessionTypeProviderWeb : ISessionTypeProvider
{
    /// <summary>
    /// All of these are constants: a web host always reports a web session and never a terminal,
    /// Citrix or RDP session.
    /// </summary>
    public bool IsTerminalServerSession => false;

    public bool IsCitrixSession => false;

    public bool IsRdpServerSession => false;

    public bool IsWebSession => true;
}
