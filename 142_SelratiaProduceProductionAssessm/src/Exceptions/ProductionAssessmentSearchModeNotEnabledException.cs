namespace Selratia.Produce.ProductionAssessment.Domain.Exceptions;

/// <summary>
/// Represents an error for when a searching is tried without activated search mode.
/// </summary>
public class ProductionAssessmentSearchModeNotEnabledException : DomainException
{
    public ProductionAssessmentSearchModeNotEnabledException() { }

    /// <summary>
    /// Raised when searching is attempted while IAssessmentSettings.UseSearchMode is off.
    /// </summary>
    public ProductionAssessmentSearchModeNotEnabledException(string message) : base(message) { }

    public override string ErrorCode => ErrorMetadata.ProductionAssessmentSearchModeNotEnabled.Code;
    
    public override string Title => ErrorMetadata.ProductionAssessmentSearchModeNotEnabled.Title;
}
