using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.ColorantSetAggregate;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.Interfaces.Services;

namespace Selratia.Domain.Interfaces.Computation;

/// <summary>
///     Calculation logic for job measurement recipes. Includes:
///     - Upscaling or downscaling of job measurement
///     - Changing the colorant set
///     - Changing of solvent amount / binding agents
///     - repairing to new colorant set
/// </summary>
public interface IJobFormulationService
{
    /// <summary>
    /// Upscales the physical batch addition so it matches the predicted recipe.
    /// </summary>
    void BatchAdditionUpscaling(JobMeasurementRecipe physical, JobMeasurementRecipe predicted, AmountType amountType);

    /// <summary>
    /// Rescales the recipe from the relative ink film thickness given in "from" to the one given in
    /// "to".
    /// </summary>
    void ChangeInkFilmThickness(JobMeasurementRecipe measurementRecipe,
        IColorantSetPreview colorantSetPreview,
        double relativeInkFilmThicknessFrom,
        double relativeInkFilmThicknessTo, IProgress<ProgressInformation>? progress);

    /// <summary>
    /// Scales the recipe to its total amount in the given amount type.
    /// </summary>
    void ScaleToTotalAmount(JobMeasurementRecipe measurementRecipe, AmountType amountType);


    /// <summary>
    /// Recomputes the solvent amount from the colorant set preview.
    /// </summary>
    void UpdateSolventAmount(JobMeasurementRecipe measurementRecipe,
        IColorantSetPreview colorantSetPreview, IProgress<ProgressInformation>? progress);
}
