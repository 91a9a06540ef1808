namespace Selratia.Domain.Constants;

/// <summary>
/// Indicates that the underlying type possesses an expert system factor.
/// </summary>
public interface IHasExpertSystemFactor
{
    /// <summary>
    /// Gets the expert system factor associated with the object instance.
    /// </summary>
    /// <value>
    /// A signed double-precision floating-point number.
    /// </value>
    double ExpertSystemFactor { get; }
}
