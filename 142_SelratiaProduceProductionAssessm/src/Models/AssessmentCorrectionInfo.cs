/*
 * Read-only IAssessmentCorrectionInfo carrying one warning string, set once at construction.
 */
using Selratia.Produce.ProductionAssessment.Domain.Interfaces;

namespace Selratia.Produce.ProductionAssessment.Domain.Models;

public class AssessmentCorrectionInfo(string seWarning) : IAssessmentCorrectionInfo
{
    public string SeWarning { get; } = seWarning;
}
