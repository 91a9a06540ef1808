/*
 * Holds a claim-type string constant naming a session identifier claim.
 */
namespace ObriLin.Core;

public class BelvanoClaimTypes
{
    public const string SessionId = "http://obrilin.com/claims/sessionid";
}
