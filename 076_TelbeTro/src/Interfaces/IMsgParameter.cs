using System.Diagnostics.CodeAnalysis;

namespace TelbeTro.Interfaces;

/// <summary>
/// An internal interface for all transmissions to and from the device.
/// </summary>
[ExcludeFromCodeCoverage(Justification = "Private Interface.")]
public interface IMsgParameter
{
    /// <summary>
    /// Gets the type of parameter that is being transmitted.
    /// </summary>
    M3ApParameterType ParamType { get; }
}
