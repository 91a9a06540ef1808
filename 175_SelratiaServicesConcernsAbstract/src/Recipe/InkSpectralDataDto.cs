/*
 * Spectral data for a recipe ink: the constructor rejects null data and checks the start
 * wavelength and step, while the instrument and filter fields stay optional and are set only
 * through initializers.
 */
using System;

namespace Selratia.Services.Concerns.Abstractions.DTOs.Recipe;
public record InkSpectralDataDto
{
    public InkSpectralDataDto(double[] Data, int StartWavelength, int StepSize, string Geometry)
    {
        if (Data is null)
            throw new ArgumentNullException(nameof(Data));

        // Accepts 0 to 400 inclusive; with the multiple-of-10 check below, 380 passes but 405
        // fails.
        if (StartWavelength < 0 || StartWavelength > 400)
            throw new Exception("StartWavelength must be between 0 and 400.");

        if (StartWavelength % 10 != 0)
            throw new Exception("StartWavelength must be a multiple of 10.");

        // Only a step of 10 is accepted, so with start 400, Data index 3 is the value at 430.
        if (StepSize != 10)
            throw new Exception("StepSize must be 10.");

        this.Data = Data;
        this.StartWavelength = StartWavelength;
        this.StepSize = StepSize;
        this.Geometry = Geometry;
    }

    public double[] Data { get; init; }

    public int StartWavelength { get; init; }

    public int StepSize { get; init; }

    public string Geometry { get; init; }

    public string? InstrumentSerialNumber { get; init; }

    public string? InstrumentType { get; init; }

    public string? PhysicalFilter { get; init; }
}
