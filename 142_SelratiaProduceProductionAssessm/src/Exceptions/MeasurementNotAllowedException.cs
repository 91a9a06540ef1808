/*
 * Signals that a measurement is not allowed. Both constructors delegate to DomainException, and
 * the code and title come from the MeasurementNotAllowed metadata entry.
 */
namespace Selratia.Produce.ProductionAssessment.Domain.Exceptions;

public class MeasurementNotAllowedException : DomainException
{
    /// <inheritdoc />
    public MeasurementNotAllowedException() { }

    /// <inheritdoc />
    public MeasurementNotAllowedException(string message) : base(message) { }

    /// <inheritdoc />
    public override string ErrorCode => ErrorMetadata.MeasurementNotAllowed.Code;
    /// <inheritdoc />
    public override string Title => ErrorMetadata.MeasurementNotAllowed.Title;
}
