namespace Selratia.Library.Backend.Abstractions.Dto;

/// <summary>
/// A color quality report template as the viewer shows it.
/// </summary>
public class ColorQualityReportTemplateViewerDetailDto
{
}
