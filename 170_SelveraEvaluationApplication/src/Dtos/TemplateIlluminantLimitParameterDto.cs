namespace Selvera.Evaluation.Application.Dtos;

/// <summary>
/// A named parameter value of an illuminant limit.
/// </summary>
public record TemplateIlluminantLimitParameterDto
{
    /// <summary>
    /// The value of the parameter.
    /// </summary>
    public double Value { get; init; }

    /// <summary>
    /// The name of the parameter.
    /// </summary>
    public string Name { get; init; }

    /// <param name="value">The value of the parameter.</param>
    /// <param name="name">The name of the parameter.</param>
    public TemplateIlluminantLimitParameterDto(double value, string name)
    {
        // Both properties are init-only, so after construction a changed value needs a new record,
        // for example through a with expression.
        Value = value;
        // Name is not checked here, so a null or empty name is stored as given.
        Name = name;
    }
}
