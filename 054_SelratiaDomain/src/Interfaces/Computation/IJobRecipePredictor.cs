/*
 * Declares a single prediction call that returns a list of IntermediateResult. It takes the
 * measurement to predict, one physical and one target measurement, substrate, colorant set,
 * concentration factors, visibilities, a batch-correction permission flag, a user id and a
 * cancellation token.
 */
using Selratia.Domain.Computation;
using Selratia.Domain.DbEntities.ColorantSetAggregate;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using System.Collections.Generic;
using System.Threading;

namespace Selratia.Domain.Interfaces.Computation;

public interface IJobRecipePredictor
{
    List<IntermediateResult> Predict(
        JobMeasurement jobMeasurementToBePredicted,
        JobMeasurement jobMeasurementPhysical,
        JobMeasurement jobMeasurementTarget,
        JobSubstrate jobSubstrate,
        ColorantSet colorantSet,
        IReadOnlyList<Ingredient_UserGroup_Price> concentrationFactors,
        IReadOnlyList<Ingredient_UserGroup_Price> visibilities,
        bool hasPermissionForBatchCorrectionAbsolute,
        string userId,
        CancellationToken cancellationToken);
}
