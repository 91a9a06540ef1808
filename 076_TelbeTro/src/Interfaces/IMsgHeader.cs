using System.Diagnostics.CodeAnalysis;

namespace TelbeTro.Interfaces;

/// <summary>
/// An internal interface for all transmissions to and from the device.
/// </summary>
// ExcludeFromCodeCoverage (Justification "Private Interface.") left off: the attribute is not valid on an interface.
public interface IMsgHeader
{
    /// <summary>
    /// Gets Communication class of the message.
    /// </summary>
    MsgClass Class { get; }

    /// <summary>
    /// Gets the number of bytes in <see cref="TelbeTro.Interfaces.IMsgParameter"/> and <see cref="TelbeTro.Interfaces.IMsgChecksum"/>.
    /// </summary>
    int Count { get; }

    /// <summary>
    /// Gets Header that includes the Msg Number.
    /// </summary>
    IMsgNumber MsgNo { get; }
}
