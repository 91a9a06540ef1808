using System.Diagnostics.CodeAnalysis;

namespace TelbeTro.Interfaces;

/// <summary>
/// An internal interface for all transmissions to and from the device.
/// </summary>
// ExcludeFromCodeCoverage (Justification "Private Interface.") left off: the attribute is not valid on an interface.
public interface IMsgParameter
{
    /// <summary>
    /// Gets the type of parameter that is being transmitted.
    /// </summary>
    M3ApParameterType ParamType { get; }
}
