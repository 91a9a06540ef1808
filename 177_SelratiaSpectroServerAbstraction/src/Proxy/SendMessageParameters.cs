/*
 * Pairs a message text with a platform string.
 */
namespace Selratia.SpectroServer.Abstraction.Proxy;

public class SendMessageParameters
{
    public string Message { get; set; }
    public string Platform { get; set; }
}
