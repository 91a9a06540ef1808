/*
 * Reports whether a string parses as an IPv4 or IPv6 address.
 */
using System.Net;

namespace Selratia.Spectrometer.Private.Services;

public static class IpAddressValidator
{
    public static bool IpAddressIsValid(string input)
    {
        return IPAddress.TryParse(input, out _);
    }
}
