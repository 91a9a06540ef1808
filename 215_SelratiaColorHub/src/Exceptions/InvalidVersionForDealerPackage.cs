namespace Selratia.ColorHub.Exceptions;

/// <summary>
/// We don't ever want to pass data from a higher version to the dealer system
/// </summary>
public class InvalidVersionForDealerPackage : BadRequestException
{
    /// <summary>
    /// The message is passed through unchanged, so callers must name the offending version.
    /// </summary>
    public InvalidVersionForDealerPackage(string message) : base(message)
    {
    }
}
