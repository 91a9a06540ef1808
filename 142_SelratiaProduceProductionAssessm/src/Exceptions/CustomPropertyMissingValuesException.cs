namespace Selratia.Produce.ProductionAssessment.Domain.Exceptions;

/// <summary>
/// Will be thrown if one or more of the custom properties are missing value
/// </summary>
public sealed class CustomPropertyMissingValuesException : DomainException
{
    /// <summary>
    /// Initializes a new instance of the <see cref="CustomPropertyMissingValuesException"/> class.
    /// </summary>
    /// <param name="propertyTypeIds">Invalid propertyTypeIds</param>
    public CustomPropertyMissingValuesException(IEnumerable<string> propertyTypeIds)
    {
        // All ids go into one comma-separated entry, for example "a, b, c". An empty sequence
        // gives an empty string, so the key is still present with no ids.
        Details.Add(ErrorMetadata.INVALID_CUSTOM_PROPERTY_IDS, string.Join(", ", propertyTypeIds).Trim());
    }

    /// <inheritdoc />
    public override string ErrorCode
        => ErrorMetadata.CustomPropertyMissingValues.Code;

    /// <inheritdoc />
    public override string Title
        => ErrorMetadata.CustomPropertyMissingValues.Title;
}
