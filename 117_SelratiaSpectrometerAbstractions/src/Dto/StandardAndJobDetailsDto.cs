using System;
using System.Collections.Generic;
using JetBrains.Annotations;
using Selratia.Spectrometer.Abstractions.Constants;

namespace Selratia.Spectrometer.Abstractions.OnTheWayOut.Dto;

/// <summary>
/// Gets the spectrum details of a job data object
///</summary>
[PublicAPI]
public class StandardAndJobDetailsDto
{
    /// <summary>
    /// Gets the name of the spectrum.
    /// </summary>
    public string Name { get; set; }

    /// <summary>
    /// Get the unique identifier.
    /// </summary>
    public Guid Guid { get; set; }

    /// <summary>
    /// Get the creation time of the spectrum.
    /// </summary>
    public DateTime? CreationTime { get; set; }

    /// <summary>
    /// Get the modification time of the spectrum.
    /// </summary>
    public DateTime? ModifiedTime { get; set; }

    /// <summary>
    /// Get the measured spectrum.
    /// </summary>
    public double[] Spectrum { get; set; }

    /// <summary>
    /// Gets the gloss value of the measured spectrum.
    /// </summary>
    public double? Gloss { get; set; }

    /// <summary>
    /// Gets the gloss angle of the measured spectrum.
    /// </summary>
    public double? GlossAngle { get; set; }

    /// <summary>
    /// Gets the instrument configuration during measurement.
    /// </summary>
    public MeasurementParametersDto MeasurementParameters { get; set; }

    /// <summary>
    /// if there was no error, false, otherwise true.
    /// </summary>
    public bool ErrorDetected { get; set; }

    /// <summary>
    /// Gets the origin of the spectrum.
    /// </summary>
    public SpectrumOriginType SpectrumOriginType => SpectrumOriginType.Measured;

    /// <summary>
    /// Determines whether the <see cref="StandardAndJobDetailsDto"/> is valid.
    /// </summary>
    /// <returns><c>true</c> if [is valid]; otherwise, <c>false</c>.</returns>
    public bool IsValid()
    {
        // Only the name and spectrum are checked. Guid, times, parameters and ErrorDetected do not
        // affect validity, so an empty Guid still counts as valid.
        return !string.IsNullOrEmpty(Name) && Spectrum != null && Spectrum.Length != 0;
    }

    /// <summary>
    /// Nested entries reuse this same type, so they carry their own Batches lists. The list starts
    /// empty, never null.
    /// </summary>
    public List<StandardAndJobDetailsDto> Batches { get; set; } = new();
}
