/*
 * Plain holder for one user's connection and login state, read and written through
 * UserDbConnectionBase. Every property is internal to this assembly.
 */
using System.Security.Claims;
using Selratia.Domain.Constants;

namespace Selratia.Biz.AppState.Connection
{
    public class UserDbConnectionKeeper
    {
        public UserDbConnectionKeeper()
        {
            // The login kind starts as ActiveDirectory until a SAML or claims login is recorded.
            ColibriLoginEnum = ColibriLoginEnum.ActiveDirectory;
        }
        internal ColibriLoginEnum ColibriLoginEnum { get; set; }
        internal string SamlResponse { get; set; }
        internal bool WebApiDbAccessSet { get; set; }
        internal string ColibriUserId { get; set; }
        internal string ColibriEncryptedPassword { get; set; }
        internal string WebApiDbAccessAbsolutePath { get; set; }
        internal int WebApiDbAccessPort { get; set; }
        internal ClaimsPrincipal AadClaimsPrincipal { get; set; }
        internal bool RestoreInProgress { get; set; }
    }
}
