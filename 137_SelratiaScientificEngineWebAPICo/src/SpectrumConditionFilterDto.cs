/*
 * Filter for matching spectra by geometry and UV setting, both required.
 */
namespace Selratia.ScientificEngine.WebAPI.Contracts;

public record SpectrumConditionFilterDto
{
    public required Geometry Geometry { get; init; }
    public required UvSettingFilterDto UvSetting { get; init; }
}
