/*
 * Returns one color-difference value for a given attribute id between a target and a sample
 * coordinate pair. TryCalculate first filters the id against a fixed set, then requires both
 * coordinates to share an illuminant/observer, converts each to a LabCh DTO and picks one of three
 * injected calculators by id. The plain ΔE calculator is called once, and its result object
 * supplies the ΔL, Δa, Δb, ΔC, ΔH and ΔE*ab cases. No state is kept between calls beyond the
 * injected calculators and the constants.
 */
using Selratia.Compute.Abstractions.Common.Colorimetry;
using Selratia.Compute.Abstractions.Common.Colorimetry.Interfaces;
using Selratia.Compute.Abstractions.Enums;
using Selratia.Compute.Attributes.Abstractions.Enums;
using Selvera.Evaluation.Application.Computation.Interfaces;
using Selvera.Evaluation.Domain.Models.JobAggregate;

namespace Selvera.Evaluation.Application.Computation;

/// <summary>
/// Computes ΔL / ΔA / ΔB / ΔC / ΔH (plus ΔE*ab / ΔE00 / ΔECMC) between two already-computed
/// <see cref="ColorCoordinates"/> through Colibri's colorimetry calculators, without
/// requiring a batch / measurement / spectrum context.
/// </summary>
/// <remarks>
/// Both coordinates are converted to a <see cref="LabChDto"/> and passed to the matching Colibri
/// calculator. ΔE00 uses weights 1:1:1 and ΔECMC uses l:c = 2:1.
/// </remarks>
public class LabChDifferenceCalculator : ILabChDifferenceCalculator
{
    /// <summary>
    /// One call to this calculator yields the fields for all six unweighted attributes.
    /// </summary>
    private readonly IDeltaECalculator _deltaECalculator;
    private readonly IDeltaE2000Calculator _deltaE2000Calculator;
    private readonly IDeltaECmcCalculator _deltaECmcCalculator;

    /// <summary>
    /// Passed as the l and c factors of the CMC formula, in that order.
    /// </summary>
    private const double CmcLightness = 2.0;
    private const double CmcChroma = 1.0;
    private const double E2000Weight = 1.0;

    /// <summary>
    /// Membership here gates TryCalculate, so an id missing from the set yields null. An id added
    /// here without its own branch below falls through and returns the ΔE*ab value.
    /// </summary>
    private static readonly HashSet<Guid> SupportedAttributes =
    [
        AttributeTypeCore.DeltaL.AttributeOid,
        AttributeTypeCore.DeltaA.AttributeOid,
        AttributeTypeCore.DeltaB.AttributeOid,
        AttributeTypeCore.DeltaC.AttributeOid,
        AttributeTypeCore.DeltaH.AttributeOid,
        AttributeTypeCore.DeltaE.AttributeOid,
        AttributeTypeCore.DeltaE2000DeltaE.AttributeOid,
        AttributeTypeCore.DeltaECmc.AttributeOid,
    ];

    public LabChDifferenceCalculator(
        IDeltaECalculator deltaECalculator,
        IDeltaE2000Calculator deltaE2000Calculator,
        IDeltaECmcCalculator deltaECmcCalculator)
    {
        _deltaECalculator = deltaECalculator;
        _deltaE2000Calculator = deltaE2000Calculator;
        _deltaECmcCalculator = deltaECmcCalculator;
    }

    public bool IsSupported(Guid attributeOid) => SupportedAttributes.Contains(attributeOid);

    public double? TryCalculate(Guid attributeOid, ColorCoordinates target, ColorCoordinates sample)
    {
        // Unsupported ids return null before any validation runs, even when the two
        // illuminant/observers differ.
        if (!IsSupported(attributeOid))
        {
            return null;
        }

        // A mismatch throws ArgumentException with the sample parameter name, rather than
        // comparing values computed under different conditions.
        if (target.IlluminantObserver != sample.IlluminantObserver)
        {
            throw new ArgumentException(
                "Target and sample must have the same illuminant/observer.",
                nameof(sample));
        }

        var targetLabCh = ToLabCh(target);
        var sampleLabCh = ToLabCh(sample);

        if (attributeOid == AttributeTypeCore.DeltaE2000DeltaE.AttributeOid)
        {
            return _deltaE2000Calculator.Calculate(
                targetLabCh,
                sampleLabCh,
                E2000Weight,
                E2000Weight,
                E2000Weight).DeltaE2000;
        }

        if (attributeOid == AttributeTypeCore.DeltaECmc.AttributeOid)
        {
            return _deltaECmcCalculator.Calculate(
                targetLabCh,
                sampleLabCh,
                CmcLightness,
                CmcChroma).DeltaE;
        }

        // Only ΔL, ΔA, ΔB, ΔC, ΔH and ΔE reach this point, because both weighted metrics have
        // already returned above.
        var result = _deltaECalculator.Calculate(targetLabCh, sampleLabCh);

        if (attributeOid == AttributeTypeCore.DeltaL.AttributeOid)
        {
            return result.DeltaL;
        }

        if (attributeOid == AttributeTypeCore.DeltaA.AttributeOid)
        {
            return result.DeltaA;
        }

        if (attributeOid == AttributeTypeCore.DeltaB.AttributeOid)
        {
            return result.DeltaB;
        }

        if (attributeOid == AttributeTypeCore.DeltaC.AttributeOid)
        {
            return result.DeltaC;
        }

        if (attributeOid == AttributeTypeCore.DeltaH.AttributeOid)
        {
            return result.DeltaH;
        }

        // Only DeltaE can reach this line, since the set check and the branches above exclude
        // every other id.
        return result.DeltaE;
    }

    /// <summary>
    /// Copies L, a, b, C and h unchanged and casts the application enum to Colibri's
    /// IlluminantObserver type.
    /// </summary>
    private static LabChDto ToLabCh(ColorCoordinates coordinates) =>
        new(
            coordinates.L,
            coordinates.A,
            coordinates.B,
            coordinates.C,
            coordinates.H,
            (IlluminantObserver)coordinates.IlluminantObserver);
}
