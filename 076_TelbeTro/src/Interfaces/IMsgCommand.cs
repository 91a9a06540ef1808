using System.Diagnostics.CodeAnalysis;

namespace TelbeTro.Interfaces;

/// <summary>
/// <para>
/// An internal interface for the host commands and device messages sent to the M3AP device.
/// </para>
/// <para>
/// 1 <see cref="IMsgHeader"/>
/// </para>
/// <para>
/// 2 <see cref="IMsgParameter"/> comprised of
///  2.1 1 <see cref="M3ApParameterType"/>
///  2.2 N <see cref="IMsgCommand"/>
/// </para>
/// <para>
/// 3 <see cref="IMsgChecksum"/>
/// </para>
/// </summary>
// ExcludeFromCodeCoverage (Justification "Private Interface.") left off: the attribute is not valid on an interface.
public interface IMsgCommand
{
    /// <summary>
    /// Gets message-class, msg-no(id), and count.
    /// </summary>
    IMsgHeader Header { get; }

    /// <summary>
    /// Gets the command parameter-type specific.
    /// </summary>
    IMsgParameter Parameter { get; }

    /// <summary>
    /// Gets the checksum that is generated during transmission.
    /// </summary>
    IMsgChecksum Checksum { get; }
}
