/*
 * Turns job-side entities (targets, physical samples, substrates and predicted measurements) into
 * assessment result models, and builds a target job recipe from a colormatch template and the
 * incoming request. The entity mappers share a few building blocks. CreateAssessmentMeasurement
 * supplies the spectral data, CreateAssessmentRecipeComponents supplies the ingredient lists, and
 * the string overload of CreateAssessmentColorPreview supplies preview colours. Custom properties
 * are first cut down to the requested property type ids and then enhanced with read-write models
 * built from the raw domain properties.
 */
using Selratia.Domain;
using Selratia.Domain.Interfaces.Factory;
using Selratia.Produce.ProductionAssessment.Client.Interfaces;
using Selratia.Spectrometer.Abstractions.Constants;
using Selratia.CustomProperties.Abstractions.PublishedLanguage;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.ColorantSetAggregate;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.DbEntities.JobAggregate;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.Interfaces.Computation;
using Selratia.Domain.Tracking;
using Selratia.Produce.Cq.Integration.Mappers;
using Selratia.Produce.ProductionAssessment.Client.Mappers;
using Selratia.Produce.ProductionAssessment.Domain.Enums;
using Selratia.Produce.ProductionAssessment.Domain.Interfaces;
using Selratia.Produce.ProductionAssessment.Domain.Models;
using Selratia.Produce.ProductionAssessment.Services.Interfaces;

namespace Selratia.Produce.ProductionAssessment.Client.Services;

public partial class ColorQualityAssessmentJobService : AssessmentJobService, IColorQualityAssessmentJobService
{
    /// <summary>
    /// Contrast falls back in order: the request's target contrast, then the template target
    /// sample's contrast, then 0. For example, a request contrast of null and a template contrast
    /// of 0.98 gives 0.98, and both null gives 0.
    /// </summary>
    private JobMeasurementRecipe CreateTargetJobMeasurementRecipe(IAssessmentRequest originalRequest, ColorantSet colorantSet, Result colormatchTemplate)
    {
        var jobMeasurementRecipe = jobMeasurementRecipeFactory.CreateFromColormatchTemplate(colormatchTemplate.ToCQResult(sumLimitsFactory));
        // Uses a `with` expression, so CalculationParameters is replaced by a copy with only
        // TargetContrast changed.
        jobMeasurementRecipe.CalculationParameters = jobMeasurementRecipe.CalculationParameters with
        {
            TargetContrast = originalRequest.Target.Contrast ?? ((AbstractSample)colormatchTemplate.TargetSample).Contrast ?? 0
        };
        // A physical sample without a recipe yields an empty ingredient list rather than failing.
        var jobRecipeIngredients = ingredientMapper.CreateJobRecipeIngredients(originalRequest.PhysicalSample.OptionalSampleRecipe ?? [],
            colorantSet,
            colormatchTemplate.FormulationParameters);
        // Removes the template's own ingredients first, so the recipe ends up holding only those
        // built from the request's sample recipe.
        jobMeasurementRecipe.Ingredients.ClearIKnowWhatIAmDoing();
        jobMeasurementRecipe.AddJobRecipeIngredients(jobRecipeIngredients);
        var correctionOptions = originalRequest.CorrectionOptions;
        // Correction options are resolved against the recipe's formulation parameters and then
        // applied to the same recipe.
        var correctionOptionsDto = correctionOptionsService.GetCorrectionOptions(correctionOptions, jobMeasurementRecipe.FormulationParameters);
        SetCorrectionOptions(jobMeasurementRecipe, correctionOptionsDto, null);
        return jobMeasurementRecipe;
    }

    private AssessmentTargetProperties CreateAssessmentTargetProperties(JobTarget jobTarget, HashSet<string> requestedPropertyTypeIds)
    {
        // Single throws if the target has no measurement classified as Measurement, or more than
        // one.
        var jobMeasurement = jobTarget.Measurements.Single(x => x.Classification == Selratia.Domain.Constants.MeasurementClassification.Measurement);
        var customProps = FilterToPropertyTypeIds(commonAssessmentJobService.CreateCustomProperties(jobMeasurement.DomainCustomProperties),
            requestedPropertyTypeIds);

        // A missing recipe or calculation parameters yields NaN contrast here, and a missing name
        // becomes an empty string.
        return new AssessmentTargetProperties(thicknessInMm: jobMeasurement.Thickness,
            targetContrast: jobMeasurement.MeasurementRecipe?.CalculationParameters?.TargetContrast ?? double.NaN,
            targetId: jobMeasurement.Name ?? "",
            customProperties: EnhanceCustomProperties(customProps, jobMeasurement.DomainCustomProperties
                .Select(i => new CustomPropertyReadWriteModel(i.Type, i.PropertyValue ?? ""))
                .ToList()));
    }

    private AssessmentMeasurement CreateAssessmentMeasurement(JobMeasurement jobMeasurement)
    {
        // GetDataAs can return null, presumably when the stored data is not of this type. That
        // case is turned into an exception naming the measurement.
        var abstractJobMeasurementData = jobMeasurement.GetDataAs<AbstractJobMeasurementData>();
        if (abstractJobMeasurementData is null)
        {
            throw new NullReferenceException($"AbstractJobMeasurementData is null for measurement '{jobMeasurement.Name}'.");
        }

        // Whether an over-black spectrum exists decides which spectral-data shape is built.
        var overblack = abstractJobMeasurementData.GetDefaultOverblackSpectrum();
        var receiverConditionOverWhite = CreateAssessmentFactsCondition(abstractJobMeasurementData);
        // Gloss is read only from SciSce measurement data; any other kind of data gets NaN.
        var gloss = (abstractJobMeasurementData as JobMeasurementDataSciSce)?.Gloss ?? double.NaN;
        // In the over-black branch, the over-white condition is passed for both sides, and the
        // over-black gloss is NaN.
        var spectralData = overblack == null
            ? new AssessmentSpectralDataOverWhite(abstractJobMeasurementData.GetOnlyOverwhiteSpectra(),
                conditionOverWhite: receiverConditionOverWhite, gloss60: gloss)
            : new AssessmentSpectralDataOverWhiteAndOverBlack(abstractJobMeasurementData.GetOnlyOverwhiteSpectra(),
                conditionOverWhite: receiverConditionOverWhite, gloss,
                abstractJobMeasurementData.GetOnlyOverblackSpectra(),
                conditionOverBlack: receiverConditionOverWhite, double.NaN);
        return new AssessmentMeasurement(spectralData);
    }

    private AssessmentColorPreview CreateAssessmentColorPreview(IAssessmentMeasurement measurement, IlluminantObserverEnum illuminantObserverEnum)
    {
        var stdIlluminantObserver = IlluminantObserverMapper.MapIlluminantObserverEnum(illuminantObserverEnum);
        // Spectral data without the over-white interface gives empty arrays. Over-black spectra
        // come only from data implementing the combined interface.
        var overWhiteSpectra = (measurement.SpectralData as IAssessmentSpectralDataOverWhite)?.SpectraOverWhite.ToArray() ?? [];
        var overBlackSpectra = (measurement.SpectralData as IAssessmentSpectralDataOverWhiteAndOverBlack)?.SpectraOverBlack.ToArray() ?? [];
        // The bandpass state comes from the over-white condition and falls back to the enum
        // default when it is absent.
        var bandpassCorrected = (measurement.SpectralData as IAssessmentSpectralDataOverWhite)?.ConditionOverWhite?.BandpassCorrectedState ?? default;

        return CreateAssessmentColorPreview(overWhiteSpectra, overBlackSpectra, stdIlluminantObserver, bandpassCorrected);
    }

    private AssessmentColorPreview CreateAssessmentColorPreview(IReadOnlyCollection<IReadOnlyCollection<double>> overWhiteSpectra,
        IReadOnlyCollection<IReadOnlyCollection<double>> overBlackSpectra, StdIlluminantObserver stdIlluminantObserver,
        ProductionAssessmentBandpassCorrectedState bandpassCorrected)
    {
        // With no spectra, or an empty first spectrum, no calculation is attempted. The
        // empty-string path returns a white preview.
        if (overWhiteSpectra.Count == 0 || (overWhiteSpectra.FirstOrDefault()?.Count ?? 0) == 0)
        {
            return CreateAssessmentColorPreview("");
        }
        // Each spectrum is converted to the class's spectrumFormat before the calculator sees it.
        // The bandpass state is converted to the spectrometer's own representation.
        var colorPreview = colorCoordinateCalculator.ColorPreview(overWhiteSpectra.Select(i => ConvertSpectrumFormat(i)).ToList(),
            overBlackSpectra.Select(i => ConvertSpectrumFormat(i)).ToList(), stdIlluminantObserver, bandpassCorrected.ConvertToSpectrometer());
        return CreateAssessmentColorPreview(colorPreview);
    }

    /// <summary>
    /// Copies the collection into an array because the helper takes an array.
    /// </summary>
    private double[] ConvertSpectrumFormat(IReadOnlyCollection<double> i)
    {
        return spectrumHelper.ConvertSpectrumFormat(i.ToArray(), spectrumFormat);
    }

    private AssessmentColorPreview CreateAssessmentColorPreview(string colorPreview)
    {
        // A null or empty preview string maps to white (255, 255, 255) with an empty preview text.
        if (string.IsNullOrEmpty(colorPreview))
        {
            return new AssessmentColorPreview("", 255, 255, 255);
        }
        // RGB components are parsed back out of the preview string by the colour calculator.
        var rgb = colorCoordinateCalculator.GetRGBFromString(colorPreview);
        return new AssessmentColorPreview(colorPreview, rgb.R, rgb.G, rgb.B);
    }

    private AssessmentTarget CreateAssessmentTarget(JobTarget jobTarget, HashSet<string> requestedPropertyTypeIds)
    {
        // Uses the same single-Measurement rule as CreateAssessmentTargetProperties, which looks
        // the measurement up again on its own.
        var jobMeasurement = jobTarget.Measurements.Single(x => x.Classification == Selratia.Domain.Constants.MeasurementClassification.Measurement);
        var assessmentTargetProperties = CreateAssessmentTargetProperties(jobTarget, requestedPropertyTypeIds);
        var measurement = CreateAssessmentMeasurement(jobMeasurement);
        // The target preview comes from the stored preview string, not from the measurement's
        // spectra.
        var assessmentColorPreview = CreateAssessmentColorPreview(jobTarget.ColorPreview);
        return new AssessmentTarget(assessmentTargetProperties, measurement, assessmentColorPreview);
    }

    private AssessmentRecipeComponents CreateAssessmentRecipeComponents(JobMeasurement jobMeasurement, AmountTypeEnum amountType)
    {
        // A missing recipe or ingredient list yields empty components. Each amount is read in the
        // requested amount type, and each ingredient gets its own preview from its stored string.
        var formulationRecipe = jobMeasurement.MeasurementRecipe?.Ingredients
            ?.Select(recipeIngredient =>
            {
                var assessmentColorPreview = CreateAssessmentColorPreview(recipeIngredient.ColorPreview);
                var amount = recipeIngredient.GetAmount(amountType);
                return new AssessmentRecipeComponent(recipeIngredient.ProductCode, amount,
                    assessmentColorPreview, recipeIngredient.Sequence, recipeIngredient.IngredientName);
            })
            .ToList() ?? [];
        return new AssessmentRecipeComponents(formulationRecipe);
    }

    /// <summary>
    /// The physical sample gets properties, spectral measurement, recipe components and preview,
    /// all from the single job measurement passed in.
    /// </summary>
    private AssessmentPhysical CreateAssessmentPhysical(JobMeasurement physicalJobMeasurement, AmountTypeEnum amountType, HashSet<string> requestedPropertyTypeIds)
    {
        // Uses the same filter-then-enhance custom property handling as target properties.
        var customProps = FilterToPropertyTypeIds(commonAssessmentJobService.CreateCustomProperties(physicalJobMeasurement.DomainCustomProperties),
            requestedPropertyTypeIds);
        var assessmentPhysicalProperties = new AssessmentPhysicalProperties(thicknessInMm: physicalJobMeasurement.Thickness,
            customProperties: EnhanceCustomProperties(customProps, physicalJobMeasurement.DomainCustomProperties
                .Select(i => new CustomPropertyReadWriteModel(i.Type, i.PropertyValue ?? ""))
                .ToList()));
        var measurement = CreateAssessmentMeasurement(physicalJobMeasurement);
        var assessmentRecipeComponents = CreateAssessmentRecipeComponents(physicalJobMeasurement, amountType);
        var assessmentColorPreview = CreateAssessmentColorPreview(physicalJobMeasurement.ColorPreview);
        return new AssessmentPhysical(assessmentPhysicalProperties, measurement, assessmentRecipeComponents, assessmentColorPreview);
    }

    /// <summary>
    /// A substrate carries only a measurement and a preview, with no properties or recipe.
    /// </summary>
    private AssessmentSubstrate CreateAssessmentSubstrate(JobSubstrate jobSubstrate)
    {
        var measurement = CreateAssessmentMeasurement(jobSubstrate.Measurement);
        var assessmentColorPreview = CreateAssessmentColorPreview(jobSubstrate.ColorPreview);
        return new AssessmentSubstrate(measurement, assessmentColorPreview);
    }

    /// <summary>
    /// Builds a predicted result like a physical one, but without properties. The correction info
    /// is passed through unchanged.
    /// </summary>
    private AssessmentPredicted CreateAssessmentPredicted(JobMeasurement predictedJobMeasurement, AmountTypeEnum amountType, IAssessmentCorrectionInfo correctionInfo)
    {
        var measurement = CreateAssessmentMeasurement(predictedJobMeasurement);
        var assessmentRecipeComponents = CreateAssessmentRecipeComponents(predictedJobMeasurement, amountType);
        var assessmentColorPreview = CreateAssessmentColorPreview(predictedJobMeasurement.ColorPreview);
        return new AssessmentPredicted(measurement, assessmentRecipeComponents, assessmentColorPreview, correctionInfo);
    }
}
