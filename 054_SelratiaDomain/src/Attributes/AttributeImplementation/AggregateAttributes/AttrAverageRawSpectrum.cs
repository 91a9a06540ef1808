/*
 * Averages the raw spectra of every AttrRawSpectrum in the collection context, element by element.
 * It recalculates when a watched AttrSpectrum changes. The first spectrum fixes the array length,
 * and any later spectrum of a different length throws.
 */
using System;
using Selratia.Domain.Attributes.Levels;

namespace Selratia.Domain.Attributes.AttributeImplementation.AggregateAttributes;

/// <summary>
/// Calculates a raw spectrum by averaging all raw spectra in the current context, including children.
/// </summary>
public class AttrAverageRawSpectrum : AggregateAttribute<double[]>, IJobMeasEvalStatisticsAttr
{
    protected override void InitDependencies()
    {
        AttributeCollectionContext.RegisterWatch<AttrSpectrum>(this);
    }

    protected override double[]? CalculateValue()
    {
        double[]? averageSpectrum = null;
        var attributes = AttributeCollectionContext.GetAttributes<AttrRawSpectrum>();
        foreach (var attribute in attributes)
        {
            if (averageSpectrum == null)
            {
                averageSpectrum = new double[attribute.Value.Length];
            }
            else if (attribute.Value.Length != averageSpectrum.Length)
            {
                throw new InvalidOperationException(
                    "Averaging a spectrum requires all spectra to have the same wavelengths");
            }

            int i = 0;
            foreach (var value in attribute.Value)
            {
                // Each value is added into the running total at the same index; the total is
                // divided by the count only after all spectra are summed.
                averageSpectrum[i++] += value;
            }
        }
        // If there are no attributes at all, the result is null rather than an empty array.
        if (averageSpectrum == null)
        {
            return null;
        }
        for (int i = 0; i < averageSpectrum.Length; i++)
        {
            // Example: values 2 and 4 at one index sum to 6, and dividing by a count of 2 gives 3.
            averageSpectrum[i] /= attributes.Count;
        }
        return averageSpectrum;
    }
}
