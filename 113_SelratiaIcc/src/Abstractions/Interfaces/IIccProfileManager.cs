using Selratia.Icc.Abstractions.Enums;

namespace Selratia.Icc.Abstractions.Interfaces;

/// <summary>
/// Hands out the ICC profiles that ship with the program.
/// </summary>
public interface IIccProfileManager
{
    /// <summary>
    /// The caller owns and disposes the stream.
    /// </summary>
    Stream GetIccProfileAsStream(IccBuiltInProfile builtInProfile);
}
