namespace Selratia.Library.Backend.Abstractions.Dto;

/// <summary>
/// The serialized form of a classic report template.
/// </summary>
public class SerializeReportTemplateResultDto
{
}
