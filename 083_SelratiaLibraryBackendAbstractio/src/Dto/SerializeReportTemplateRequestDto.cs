namespace Selratia.Library.Backend.Abstractions.Dto;

/// <summary>
/// A classic report template to serialize.
/// </summary>
public class SerializeReportTemplateRequestDto
{
}
