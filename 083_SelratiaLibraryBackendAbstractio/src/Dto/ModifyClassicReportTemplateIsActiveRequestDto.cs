namespace Selratia.Library.Backend.Abstractions.Dto;

/// <summary>
/// Switches a classic report template on or off.
/// </summary>
public class ModifyClassicReportTemplateIsActiveRequestDto
{
}
