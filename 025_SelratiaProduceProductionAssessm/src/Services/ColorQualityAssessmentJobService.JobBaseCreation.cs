/*
 * Builds or reuses the color-quality entity and assessment job for an assessment request, then
 * attaches a target and, where one already exists, the physical measurement. The request is
 * registered in the request keeper, the color quality is created, job properties are derived from
 * it and the job base is created. Without a target the method returns early, and jobs that already
 * carry a physical sample are returned unchanged. Otherwise a target is found and added, and an
 * existing physical measurement is reloaded, optionally given the request's sample recipe and
 * saved, before the job is converted to an assessment. A second method reads formulation decimals
 * from the physical or target recipe.
 */
using Selratia.CustomProperties.Abstractions.PublishedLanguage;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.Interfaces;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Tracking;
using Selratia.Framework.Interfaces;
using Selratia.Produce.ProductionAssessment.Abstractions;
using Selratia.Produce.ProductionAssessment.Client.Interfaces;
using Selratia.Produce.ProductionAssessment.Domain.Enums;
using Selratia.Produce.ProductionAssessment.Domain.Interfaces;
using Selratia.Produce.ProductionAssessment.Domain.Models;
using Selratia.Produce.ProductionAssessment.Services.Interfaces;
using Selratia.Services;
using System.Security.Claims;

namespace Selratia.Produce.ProductionAssessment.Client.Services;

public partial class ColorQualityAssessmentJobService : AssessmentJobService
, IColorQualityAssessmentJobService, IAssessmentJobService
{
    /// <summary>
    /// Returns the possibly replaced color quality together with the job base; callers should use
    /// the returned entity, because it can be replaced midway.
    /// </summary>
    public async Task<(ColorQuality ColorQuality, IAssessmentJobBase AssessmentJobBase)> CreateAssessmentJobBaseAsync(IAssessmentRequest request, CancellationToken ct)
    {
        // Adds the request only when its identifier is not yet kept, so a repeated call with the
        // same identifier keeps the request stored first.
        if (assessmentRequestKeeper.Get(request.Identifier) is null)
        {
            assessmentRequestKeeper.Add(request);
        }

        var colorQuality = await CreateColorQualityAsync(request, ct);
        var jobProperties = CreateJobProperties(request, request.CorrectionOptions, colorQuality);
        var identifier = request.Identifier; // it can be updated on FindAndAddTargetAsync => on edit the identifier should be the same as in the cache to fetch the correct sample.
        var jobAssessmentBase = await CreateJobAssessmentInternalAsync(request, identifier, jobProperties, ct);

        // The early return needs all three conditions; when Target or its Measurements is null,
        // the null-conditional count is not equal to 0, so the method goes on to the target
        // lookup.
        if (string.IsNullOrWhiteSpace(request.Target.Id)
            && (request.Target.Spectra == null || request.Target.Spectra.Length == 0)
            && colorQuality.Target?.Measurements?.Count == 0)
        {
            logger.DebugFormat("No target defined for assessment '{0}'.", request.Identifier.ToDisplayString());
            return (colorQuality, jobAssessmentBase);
        }

        if (jobAssessmentBase is IAssessmentJobWithTargetAndPhysical or IAssessmentJobWithTargetAndPhysicalAndSubstrateAndPredicted)
        {
            // the assessment contains already a physical sample
            return (colorQuality, jobAssessmentBase);
        }

        // The cast requires every job reaching this point, having none of the physical-sample job
        // types, to be a starter; the target lookup returns an entity and job that replace the
        // local ones.
        var (resultColorQuality, resultAssessmentJobBase) = await FindAndAddTargetAsync((IAssessmentJobStarter)jobAssessmentBase, request, colorQuality, ct);
        colorQuality = resultColorQuality;
        var assessmentJobBase = resultAssessmentJobBase;

        // Include physical if any.
        var jobMeasurement = colorQualityAccessor.TryGetPhysical(colorQuality, request.Identifier);

        // Without a physical measurement, the job with its newly added target is the result.
        if (jobMeasurement is null)
        {
            return (colorQuality, assessmentJobBase);
        }

        logger.InfoFormat("There is already a measurement in assessment '{0}' - we use it.", request.Identifier.ToDisplayString());

        if (request.AssessmentType != AssessmentTypeEnum.Unknown)
        {
            throw new Exception($"ProductionAssessment is in an unexpected state - no physical sample found for assessment '{request.Identifier.ToDisplayString()}'.");
        }

        // Reloads the entity by the job identifier, so the recipe changes below work on the stored
        // state rather than on the copy returned by the target lookup.
        colorQuality = await GetEntityInternalAsync(jobAssessmentBase.Identifier, ct);

        // CurrentColormatchSettings is not the correct colorant set in case of an assessment-edit
        var colorantSet = await colorantSetWithoutCalibrationSamplesCache.GetColorantSetByOidAsync(jobMeasurement.MeasurementRecipe?.ColorantSetOid ?? Guid.Empty, ct);

        // in case of a dispensed paint a recipe is already there - in the costumer portal
        if (request.PhysicalSample.OptionalSampleRecipe?.Length > 0)
        {
            logger.InfoFormat("Add sample recipe from assessment '{0}' to the current physical sample.", request.Identifier.ToDisplayString());

            // we have to add/override the recipe for the physical sample - reload
            var measurement = FindJobMeasurementBySampleId(colorQuality, jobAssessmentBase.Identifier.SampleId);
            // The measurement is looked up again on the reloaded entity; if no measurement matches
            // the sample id, the method throws rather than continue without a physical sample.
            jobMeasurement = measurement ?? throw new Exception($"Could not find physical sample on assessment '{request.Identifier.ToDisplayString()}'.");

            // Resolves the color-match template id from the request's template selection for the
            // target recipe built next.
            var id = await colormatchTemplateService.ResolveAsync(
                    request.TemplateSelection.ProductTemplateOid,
                    request.TemplateSelection.ColorMatchTemplateBusinessId,
                    ct)
                .ConfigureAwait(false);
            var recipe = CreateTargetJobMeasurementRecipe(request, colorantSet, id);

            var physical = CreateAssessmentPhysical(jobMeasurement, colorantSet.GetAmountType().Enum, null);
            var ingredients = new List<IAssessmentRecipeComponent>();
            foreach (var ing in request.PhysicalSample.OptionalSampleRecipe)
            {
                ingredients.Add(new AssessmentRecipeComponent(ing.Sku, ing.Amount, new AssessmentColorPreview("", 0, 0, 0), null, ""));
            }

            var recipeComponents = new AssessmentRecipeComponents(ingredients);
            // Keeps the properties, measurement and color preview of the physical, replacing only
            // its recipe components with one component per request ingredient, carrying its SKU
            // and amount.
            physical = new AssessmentPhysical(physical.Properties, physical.Measurement, recipeComponents, physical.ColorPreview);

            var jobMeasurementRecipe = await CreateJobMeasurementRecipePhysicalAsync(assessmentJobBase, physical, recipe, ct);
            // The recipe has to be set on the measurement before the save at the end of this block
            // so that it is persisted with the entity.
            jobMeasurement.SetJobMeasurementRecipe(jobMeasurementRecipe);

            // for user defined recipes, do not check for neutrality - yet
            // some customers use adhesives and do not want to add anything. In this case, everything needs to be correct.
            colorQuality.Settings.TemplateData.OverBlackMeasurementMandatory = NeedsOverBlackMeasurement(recipe, request);

            await colorQualityAssessmentJobInternalService.SaveJobAsync(colorQuality, ct);
            logger.DebugFormat("Sample recipe for assessment '{0}' saved.", request.Identifier.ToDisplayString());
        }

        // Uses the request identifier captured before the target lookup and the reloaded entity,
        // whether or not a sample recipe was added.
        var assessment = await ToAssessmentAsync(identifier, request.Target.Id, colorQuality, ct);
        return (colorQuality, assessment);
    }

    public async Task<int?> TryGetFormulationDecimalsAsync(ColorQuality colorQuality, IAssessmentIdentifier identifier, CancellationToken ct = default)
    {
        // Prefers the recipe of the physical measurement for this identifier and otherwise falls
        // back to the first target measurement's recipe; if neither exists, no decimals are
        // returned.
        var jobMeasurementRecipe = colorQualityAccessor.TryGetPhysical(colorQuality, identifier)?.MeasurementRecipe ?? colorQuality.Target?.Measurements?.FirstOrDefault()?.MeasurementRecipe;
        if (jobMeasurementRecipe is null)
        {
            return null;
        }

        return await colormatchTemplateService.GetFormulationDecimalsAsync(jobMeasurementRecipe.ColormatchTemplateOid, Guid.Empty, ct);
    }
}
