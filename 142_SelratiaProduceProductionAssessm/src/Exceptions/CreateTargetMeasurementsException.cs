namespace Selratia.Produce.ProductionAssessment.Domain.Exceptions;

/// <summary>
/// Will be thrown if there is a problem while creating target measurements.
/// </summary>
public class CreateTargetMeasurementsException : DomainException
{
    /// <summary>
    /// Initializes a new instance of the <see cref="CreateTargetMeasurementsException"/> class.
    /// </summary>
    public CreateTargetMeasurementsException()
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="CreateTargetMeasurementsException"/> class.
    /// </summary>
    /// <param name="message">The message.</param>
    public CreateTargetMeasurementsException(string? message) : base(message)
    {
    }

    /// <inheritdoc />
    public override string ErrorCode => ErrorMetadata.CreateTargetMeasurements.Code;

    /// <inheritdoc />
    public override string Title => ErrorMetadata.CreateTargetMeasurements.Title;
}
