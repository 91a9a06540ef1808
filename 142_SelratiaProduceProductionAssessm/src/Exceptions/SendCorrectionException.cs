using System;
namespace Selratia.Produce.ProductionAssessment.Domain.Exceptions;

/// <summary>
/// Represents an error that occurs when send correction fails.
/// </summary>
public class SendCorrectionException : DomainException
{
    /// <inheritdoc />
    public SendCorrectionException() { }

    /// <inheritdoc />
    public SendCorrectionException(string message) : base(message) { }

    /// <inheritdoc />
    public SendCorrectionException(string message, Exception innerException) : base(message, innerException) { }

    /// <inheritdoc />
    public override string ErrorCode => ErrorMetadata.ApproveWithCorrection.Code;

    /// <inheritdoc />
    public override string Title => ErrorMetadata.ApproveWithCorrection.Title;
}
