namespace Selratia.Library.Backend.Abstractions.Dto;

/// <summary>
/// New additional settings of a classic report template.
/// </summary>
public class ModifyClassicReportTemplateAdditionalSettingsRequestDto
{
}
