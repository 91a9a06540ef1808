using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Domain;

namespace Selratia.Domain.Interfaces.Computation;

/// <summary>
///     Stores all output values of a Formulation process.
///     Class was declared abstract in order to manage different output results for different problems.
/// </summary>
public interface ICommonIntermediateResult
{
    /// <summary>
    ///     Contrast obtained from Opacity Measurements is stored here
    /// </summary>
    double GetContrast();

    /// <summary>
    ///     __DeltaE_P_vs_T IF_033
    /// </summary>
    double GetDeltaEWithOffset();

    /// <summary>
    ///     delta E for std.Metameric Light 1
    /// </summary>
    double GetMetamericIndex1();

    /// <summary>
    ///     delta E for std.Metameric Light 2
    /// </summary>
    double GetMetamericIndex2();

    /// <summary>
    ///     Cost per unit amount of measured color
    /// </summary>
    decimal GetCostPerUnit();

    /// <summary>
    ///     Format EXPERTSYSTEM_RATING as string list
    /// </summary>
    EXPERTSYSTEM_RATING GetExpertRating();

    /// <summary>
    ///     returns a string with all colorants used to get better match.
    /// </summary>
    string GetColorantsList();
}
