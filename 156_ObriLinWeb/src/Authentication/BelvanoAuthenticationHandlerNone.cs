/*
 * Supplies the authentication handler variant whose only client resource is one embedded
 * JavaScript file, loaded from the ObriLin.Web assembly.
 */
using System.Collections.Generic;
using ObriLin.Core.Files;

namespace ObriLin.Web.Authentication
{
    public class BelvanoAuthenticationHandlerNone : IBelvanoAuthenticationHandler
    {
        public IList<FileBase> AuthenticationResources { get; private set; } = new List<FileBase>()
        {
            new JsFile("ObriLin.Web", "WebResources.angular.belvanoApp.services.authentication.belvanoNoneAuthenticationService.js")
        };
    }
}
