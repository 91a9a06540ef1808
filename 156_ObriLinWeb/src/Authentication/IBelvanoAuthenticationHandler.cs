/*
 * Contract for an authentication variant, listing the client resources it needs.
 */
using System.Collections.Generic;
using ObriLin.Core.Files;

namespace ObriLin.Web.Authentication
{
    public interface IBelvanoAuthenticationHandler
    {
        IList<FileBase> AuthenticationResources { get; }
    }
}
