using System.Diagnostics.CodeAnalysis;

namespace TelbeTro.Interfaces;

/// <summary>
/// An internal interface for the checksum that is transmitted as text along with a transmission.
/// </summary>
// ExcludeFromCodeCoverage (Justification "Private Interface.") left off: the attribute is not valid on an interface.
public interface IMsgChecksum
{
    /// <summary>
    /// Gets the 16-bit result of the packet. This property is only used when the response is parsed.
    /// </summary>
    int CheckSum { get; }
}
