using System.Diagnostics.CodeAnalysis;

namespace TelbeTro.Interfaces;

/// <summary>
/// An internal interface to translate <see cref="MsgNumber"/> enum to text sent to the device.
/// </summary>
// ExcludeFromCodeCoverage (Justification "Private Interface.") left off: the attribute is not valid on an interface.
public interface IMsgNumber
{
    /// <summary>
    /// Gets the context of the <see cref="TelbeTro.Interfaces.IMsgParameter"/>
    /// </summary>
    int Id { get; }
}
