/*
 * Batch of colors to import, each paired with a bool flag, plus an optional specular geometry code
 * that stays null when omitted.
 */
namespace Selratia.ColorHub.Abstractions.Dtos.FromColibriDtos;

public class FromColibriColorImportDto(
    IList<Tuple<FromColibriColorDto, bool>> colors,
    string? specularGeometryTypeCode = null)
{
    public IList<Tuple<FromColibriColorDto, bool>> Colors { get; set; } = colors;
    public string? SpecularGeometryTypeCode { get; set; } = specularGeometryTypeCode!;
}
