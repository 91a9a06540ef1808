/*
 * Holds one correction outcome: the predicted sample, a corrected physical sample present only for
 * virtual corrections, fixed-ingredient overwrites and the amount type.
 */
using Selratia.Domain.Constants;
using Selratia.Domain.Computation;
using Selratia.Domain.DbEntities.SampleAggregate;

namespace Selratia.Produce.ProductionAssessment.Client.Services;

public record ClassicalSequenceCorrection(
    Sample PredictedSample,
    Sample? CorrectedPhysicalSample,
    FixedIngredientOverwrites FixedIngredientOverwrites,
    AmountType AmountType)
{
    public bool IsVirtualCorrection => CorrectedPhysicalSample is not null;
}
