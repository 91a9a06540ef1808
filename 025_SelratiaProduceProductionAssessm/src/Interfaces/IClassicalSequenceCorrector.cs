/*
 * Corrects a classical sequence from its measured physical sample, given the identifier,
 * correction options and target; the token has no default, so callers must pass one.
 */
using Selratia.Domain.DbEntities.JobAggregate;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Produce.ProductionAssessment.Client.Services;
using Selratia.Produce.ProductionAssessment.Domain.Interfaces;

namespace Selratia.Produce.ProductionAssessment.Client.Interfaces;

public interface IClassicalSequenceCorrector
{
    Task<ClassicalSequenceCorrection> CorrectAsync(Result sequence, Sample physicalSample, IAssessmentIdentifier identifier, IAssessmentCorrectionOptions correctionOptions, IAssessmentTarget target, CancellationToken ct);
}
