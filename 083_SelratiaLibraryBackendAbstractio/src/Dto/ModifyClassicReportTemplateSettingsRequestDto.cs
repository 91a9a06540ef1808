namespace Selratia.Library.Backend.Abstractions.Dto;

/// <summary>
/// New settings of a classic report template.
/// </summary>
public class ModifyClassicReportTemplateSettingsRequestDto
{
}
