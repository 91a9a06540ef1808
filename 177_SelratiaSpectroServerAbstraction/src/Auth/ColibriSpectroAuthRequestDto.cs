/*
 * Carries the session id, user id and client secret sent to authenticate.
 */
namespace Selratia.SpectroServer.Abstraction.Auth;

public class ColibriSpectroAuthRequestDto
{
    public string RamphastosSessionId { get; set; }
    public string ColibriUserId { get; set; }
    public string ColibriClientSecret { get; set; }
}
