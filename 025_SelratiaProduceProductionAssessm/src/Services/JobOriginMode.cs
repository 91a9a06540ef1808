namespace Selratia.Produce.ProductionAssessment.Client.Services;

// Written from its one caller (ClassicalStandardCreationAssessmentJobService.CreateJobProperties):
// no part declares it; only the member that caller names.
public enum JobOriginMode
{
    Inline,
}
