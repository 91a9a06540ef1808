namespace Selratia.Library.Backend.Abstractions.Dto;

/// <summary>
/// A color quality job in a configuration's job or timing list.
/// </summary>
public class ColorQualityJobDto
{
}
