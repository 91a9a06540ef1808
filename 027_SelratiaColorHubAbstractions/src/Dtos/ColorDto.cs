/*
 * Describes one measured color: a spectral array, several spectra, the measurement geometry and
 * cutoff, optional gloss and contrast values, and the instrument and aperture used.
 */
using Selratia.ColorHub.Abstractions.Enums;

namespace Selratia.ColorHub.Abstractions.Dtos;

public class ColorDto
{
    public Guid Id { get; set; }

    /// <summary>
    /// Arrays and strings start empty rather than null, so a new instance can be iterated or
    /// compared without null checks.
    /// </summary>
    public double[] SpectralData { get; set; } = [];

    public double[][] Spectras { get; set; } = [];

    public MeasurementGeometryDtoEnum MeasurementGeometry { get; set; }

    public CutoffDtoEnum Cutoff { get; set; }

    public double? Gloss60 { get; set; }
    public double? Contrast { get; set; }
    public string InstrumentType { get; set; } = string.Empty;
    public string InstrumentSerialNumber { get; set; } = string.Empty;
    public string Aperture { get; set; } = string.Empty;
    public HubBandpassCorrectedDtoState? BandpassCorrected { get; set; }
}
