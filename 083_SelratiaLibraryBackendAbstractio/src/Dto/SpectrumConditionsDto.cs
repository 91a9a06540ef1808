/*
 * Measurement conditions as strings plus a nullable integer state; every field may be null.
 */
namespace Selratia.Library.Backend.Abstractions.Dto;

public class SpectrumConditionsDto
{
    public string? GeometryType { get; set; }

    public string? SpecularType { get; set; }

    public string? FilterType { get; set; }

    public int? BandpassCorrectedState { get; set; }
}
