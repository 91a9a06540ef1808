using System;
using Selratia.Domain.DbEntities.ColorQualityAggregate;

namespace Selratia.Domain.Interfaces.Services;

/// <summary>
/// Defines a service to add fake measurements to a color quality.
/// 
/// This special function is needed, because we want to display Passfail groups in the stripchart.
/// Note: There must be at least 2 measurements per group + 1 for tolerance calculation => 3.
///
/// Per default one fake measurement per condition is added. This means, that if a color quality has a different amount
/// of actual measurements per condition an insufficient amount of fake measurements would be added.
///
/// Example: 1 condition with 3 actual measurements, 1 condition with 2 actual measurements + number of fake measurements = 1
/// => Condition 1: 3, Condition 2: 3.
/// </summary>
public interface IFakeColorQualityService
{
    /// <summary>
    /// Checks if supplementation is needed.
    /// </summary>
    /// <returns>True if supplementation is needed, false otherwise.</returns>
    bool NeedsSupplementation(ColorQuality cq);

    /// <summary>
    /// Supplements a given color quality with fake measurements.
    /// </summary>
    /// <param name="cq">Color quality to supplement with fake measurements.</param>
    /// <param name="numberOfFakeMeasurements">Number of fake measurements needed to display the color quality.</param>
    /// <param name="spectrumDeviation">Deviation of the content of the fake measurement from the real measurement.</param>
    /// <param name="randomizeFakeMeasurements">True if fake measurements should be randomized, false otherwise.</param>
    /// <returns>A clone of the color quality containing the given amount of fake measurements.</returns>
    ColorQuality CreateSupplementedClone(ColorQuality cq, int numberOfFakeMeasurements = 2,
        double spectrumDeviation = 0.01, bool randomizeFakeMeasurements = true);

    /// <summary>
    /// Checks if a color quality contains fake measurements.
    /// </summary>
    /// <param name="cq">Color quality to check.</param>
    /// <returns>True if the color quality contains fake measurements, false otherwise.</returns>
    bool ContainsFakeData(ColorQuality cq);

    /// <summary>
    /// Remove the fake measurements from a color quality.
    /// </summary>
    /// <param name="cq">Color quality to remove fake measurements from.</param>
    void CleanOutFakeDataFrom(ColorQuality cq);

    /// <summary>
    /// Apply spectrum deviation and randomization. Called from the service itself and from ColorQualityUpdater.
    /// </summary>
    void RandomizeMeasurementValues(JobMeasurement measurement, double spectrumDeviation, bool randomizeFakeMeasurements);

    /// <summary>
    /// True when the oid belongs to a fake measurement. Use it to keep fake data apart from real
    /// data.
    /// </summary>
    bool IsFakeOid(Guid oid);
}
