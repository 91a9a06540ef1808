using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.ColorantSetAggregate;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.DomainMethods.ColorantSetAggregate;
using Selratia.Domain.DomainMethods.SampleAggregate;
using Selratia.Spectrometer.Abstractions.Interfaces;

namespace Selratia.Computation.Matching.Calculation;

/// <summary>
/// Compares spectrum conditions by warning level against one threshold, so "compatible" means the
/// pair's warning does not exceed SpectrumCompatibilityWarning.
/// </summary>
public class OpticalDataSpectrumConditionCompatibilityHelper
{
    readonly IInstrumentTypeService instrumentTypeService;

    /// <summary>
    /// Fixed to None in the constructor and readonly, so only pairs whose warning level is at or
    /// below None count as compatible.
    /// </summary>
    public readonly SPECTRUM_COMPATIBILITY_WARNING SpectrumCompatibilityWarning;


    public OpticalDataSpectrumConditionCompatibilityHelper(IInstrumentTypeService instrumentTypeService)
    {
        this.instrumentTypeService = instrumentTypeService;
        SpectrumCompatibilityWarning = SPECTRUM_COMPATIBILITY_WARNING.LEVEL_0;
    }

    /// <summary>
    /// Checks for spectrum condition compatibility of two different spectra conditions
    /// </summary>
    /// <param name="a">The first considered spectrum condition (could be the spectrum condition of the last loaded sample)</param>
    /// <param name="b">The second considered spectrum condition (could be the spectrum condition of the current main sample)</param>
    public bool IsSpectrumConditionCompatible(IReadonlyCommonSpectrumConditionWithOid a,
        IReadonlyCommonSpectrumConditionWithOid b)
    {
        // The warning is computed from b's side with a as the argument; keep this order if the
        // level is not symmetric.
        return b.GetSpectrumConditionsWarningLevel(a, instrumentTypeService) <= SpectrumCompatibilityWarning;
    }

    /// <summary>
    /// Checks if the sample has a spectrum condition that is compatible with the new spectrum condition
    /// </summary>
    /// <param name="calibrationSample">The sample, which has the spectra of interest</param>
    /// <param name="spectrumCondition">The editing spectrum condition that has been updated</param>
    public bool HasCompatibleSpectrumCondition(Sample calibrationSample, SpectrumCondition spectrumCondition)
    {
        // Only over-white spectra are checked; returns false when the sample has no measurements
        // or no over-white spectra.
        return calibrationSample.Measurements
            .SelectMany(m => m.SpectraOverWhite.Select(s => s.SpectrumCondition))
            .Any(s => IsSpectrumConditionCompatible(s, spectrumCondition));
    }

    /// <summary>
    /// Get a unique list of spectrum conditions that consider the different SpectrumCompatibilityWarnings of the members.
    /// </summary>
    /// <param name="colorantSet">The colorant set that collects the compatibility check on its pigments.</param>
    public IList<SpectrumCondition> GetDistinctSpectrumConditionsBasedOnSpectrumCompatibilityWarning(
        ColorantSet colorantSet)
    {
        // Create a new list to store compatible spectrum conditions
        IList<SpectrumCondition> distinctSpectrumConditions = new List<SpectrumCondition>();

        // Iterate through the distinct spectrum conditions
        foreach (var spectrumCondition in colorantSet.CollectDistinctSpectrumConditions())
        {
            // Skip the current spectrum condition if a compatible one is already in the list
            if (distinctSpectrumConditions.Any(s =>
                    s.GetSpectrumConditionsWarningLevel(spectrumCondition, instrumentTypeService) <= SpectrumCompatibilityWarning))
            {
                // The first condition met becomes the representative, so the result depends on the
                // order returned by CollectDistinctSpectrumConditions.
                continue;
            }

            // Only reached when no kept condition is within the threshold, so no two kept entries
            // are compatible when compared from the earlier entry's side.
            distinctSpectrumConditions.Add(spectrumCondition);
        }

        // Empty when the colorant set yields no spectrum conditions.
        return distinctSpectrumConditions;
    }
}
