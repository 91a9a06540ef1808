using System.Threading;
using System.Threading.Tasks;

namespace GarleVia;

/// <summary>
/// Implemented by drivers that can report a network address over their USB link.
/// </summary>
public interface ISupportsIpAddressViaUsb
{
    /// <summary>
    /// Asks the instrument via Usb for its ip address.
    /// </summary>
    Task<string> GetIpAddressViaUsbAsync(CancellationToken ct = default);
}
