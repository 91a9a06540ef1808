/*
 * Builds a ColibriRecipeDto from a recipe result by choosing the recipe's physical or predicted
 * sample and turning its first measured spectrum into opacity, spectral data, Lab values, RGB and
 * component amounts. Map resolves which sample to use through GetPreferredSample and fills in
 * missing standard and target samples, then hands everything to MapInternal. MapInternal computes
 * Lab for the recipe, target and standard under each requested illuminant/observer and shifts the
 * recipe's values by the standard-to-target offset. CalculateLab and CalculateRgb wrap the
 * spectrum conversions, and the shared static Cie calculator rebuilds the shifted coordinates.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Selratia.ColorHub.Abstractions.Enums;
using Selratia.Compute.Abstractions.Common.Colorimetry;
using Selratia.Compute.Services.Colorimetry;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.ColorantSetAggregate;
using Selratia.Domain.DbEntities.JobAggregate;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.Interfaces.Computation;
using Selratia.Services.Hub.Util.Abstractions.FromColibriDtos;
using Selratia.Services.Hub.Util.Extensions;

namespace Selratia.Services.Hub.Util.Mappers
{
    public static class RecipeMapper
    {
        /// <summary>
        /// The mode picks which sample is preferred, and the other sample is returned when the
        /// preferred one is null; the quality tag follows the sample actually returned, so mode
        /// Physical with no PhysicalSample yields (PredictedSample, Calculated).
        /// </summary>
        public static (Sample sample, RecipeQualityDtoEnum recipeQuality) GetPreferredSample(HubPhysicalOrPredictedMode physicalOrPredictedMode, Result recipe)
        {
            // This guard is what keeps both fallback branches from returning a null sample.
            if (recipe.PredictedSample == null && recipe.PhysicalSample == null)
            {
                throw new NullReferenceException("Neither Predicted nor Physical Sample are defined for recipe.");
            }
            return physicalOrPredictedMode switch
            {
                HubPhysicalOrPredictedMode.Physical => recipe.PhysicalSample != null ? (recipe.PhysicalSample, RecipeQualityDtoEnum.Engineered) : (recipe.PredictedSample, RecipeQualityDtoEnum.Calculated),
                HubPhysicalOrPredictedMode.Predicted => recipe.PredictedSample != null ? (recipe.PredictedSample, RecipeQualityDtoEnum.Calculated) : (recipe.PhysicalSample, RecipeQualityDtoEnum.Engineered),
                _ => throw new ArgumentOutOfRangeException(nameof(physicalOrPredictedMode), physicalOrPredictedMode, null)
            };
        }
        public static ColibriRecipeDto Map(HubPhysicalOrPredictedMode physicalOrPredictedMode, Result recipe, ColorantSet colorantSet, IContrastOpacityTransparencyCalculator contrastOpacityTransparencyCalculator, ISpectrumHelper spectrumHelper, IList<IlluminantObserverDtoEnum> illuminantObservers, IlluminantObserverDtoEnum rgbIllObs, string sku)
        {
            var (recipeSample, recipeQuality) = GetPreferredSample(physicalOrPredictedMode, recipe);

            // Fallback chain: a missing standard becomes the recipe sample and a missing target
            // becomes the standard, so with both missing all three are the same sample and the
            // later standard-minus-target offset is zero.
            var standard = recipe.StandardSample ?? recipeSample;
            var target = recipe.TargetSample ?? standard;

            return MapInternal(
                recipeSample,
                standard,
                target,
                colorantSet,
                illuminantObservers,
                rgbIllObs,
                recipeQuality,
                recipe.CustomProperties,
                recipe.Oid,
                recipe.Name,
                recipe.Sequence,
                recipe.FormulationParameters,
                sku,
                contrastOpacityTransparencyCalculator,
                spectrumHelper
            );
        }

        private static ColibriRecipeDto MapInternal(Sample recipeSample, Sample standard, Sample target, ColorantSet colorantSet, IList<IlluminantObserverDtoEnum> illuminantObservers, IlluminantObserverDtoEnum rgbIllObs, RecipeQualityDtoEnum recipeQuality, Dictionary<string, Domain.Tracking.DomainCustomProperty>? customProperties, Guid recipeOid, string recipeName, int recipeSequence, Domain.DbEntities.SampleAggregate.FormulationParametersBlob.FormulationParameters formulationParameters, string sku, IContrastOpacityTransparencyCalculator contrastOpacityTransparencyCalculator, ISpectrumHelper spectrumHelper)
        {
            // Thickness is required and is checked before any spectrum work is done.
            if (!recipeSample.Thickness.HasValue)
            {
                throw new Exception("The thickness was set to null.");
            }
            var thickness = (double)recipeSample.Thickness.Value;

            // Only the first measurement's spectrum is used for every value computed from the
            // recipe sample.
            var spectrum = recipeSample.Measurements?.FirstOrDefault()?.GetSpectrum();
            if (spectrum == null)
            {
                // A null Measurements list makes the Count comparison false, so it reports no
                // measurements just like an empty list; only a present first measurement with a
                // null spectrum gets the other message.
                var toImplode = recipeSample.Measurements?.Count > 0 ? "Spectrum of the first measurement was null." : "No measurements found on this recipe.";
                throw new Exception($"Spectrum is null. {toImplode}");
            }
            var opacity = contrastOpacityTransparencyCalculator.GetOpacity(spectrum);
            var contrast = recipeSample.Contrast;
            var spectralData = spectrumHelper.ConvertSpectrum(spectrum);
            var unitEnum = SelratiaUnitEnumMapper.Map(recipeSample.FormulationType);

            var colorCoordinateDtos = illuminantObservers.Select(illuminantObserver =>
            {
                return CalculateLab(illuminantObserver, spectrum, spectralData);
            }).ToList();

            // The target goes through the same first-measurement lookup and Lab conversion as the
            // recipe sample.
            var targetSpectrum = target.Measurements?.FirstOrDefault()?.GetSpectrum();
            if (targetSpectrum == null)
            {
                var toImplode = target.Measurements?.Count > 0 ? "Spectrum of the first measurement was null." : "No target found on this recipe.";
                throw new Exception($"Spectrum is null. {toImplode}");
            }
            var targetSpectralData = spectrumHelper.ConvertSpectrum(targetSpectrum);
            var targetColorCoordinateDtos = illuminantObservers.Select(illuminantObserver =>
            {
                return CalculateLab(illuminantObserver, targetSpectrum, targetSpectralData);
            }).ToList();

            // The standard spectrum is fetched in a single expression and throws with the same
            // message pattern as the target check when it is missing.
            var standardSpectrum = standard.Measurements.FirstOrDefault()?.GetSpectrum() ?? throw new Exception($"Spectrum is null. {(standard.Measurements.Count > 0 ? $"Spectrum of the first measurement was null." : $"No target found on this recipe.")}");
            var standardSpectralData = spectrumHelper.ConvertSpectrum(standardSpectrum);
            var standardColorCoordinateDtos = illuminantObservers.Select(illuminantObserver =>
            {
                return CalculateLab(illuminantObserver, standardSpectrum, standardSpectralData);
            }).ToList();

            // Each list is keyed by illuminant/observer for the lookup below; a duplicate entry in
            // illuminantObservers makes ToDictionary throw.
            var targetColorCoordinatesDict = targetColorCoordinateDtos.ToDictionary(c => c.IlluminantObserver, c => c);
            var colorCoordinatesDict = colorCoordinateDtos.ToDictionary(c => c.IlluminantObserver, c => c);
            var standardColorCoordinatesDict = standardColorCoordinateDtos.ToDictionary(c => c.IlluminantObserver, c => c);
            var deltaColorCoordinateDtos = illuminantObservers.Select(illuminantObserver =>
            {
                var targetCoordinates = targetColorCoordinatesDict[illuminantObserver];
                var colorCoordinates = colorCoordinatesDict[illuminantObserver];
                var standardCoordinates = standardColorCoordinatesDict[illuminantObserver];
                // Each recipe coordinate is moved by the standard-minus-target difference, e.g.
                // recipe L 50, standard L 52 and target L 51 give L 51; the same shift applies to
                // a and b.
                var l = colorCoordinates.CieL + (standardCoordinates.CieL - targetCoordinates.CieL);
                var a = colorCoordinates.CieA + (standardCoordinates.CieA - targetCoordinates.CieA);
                var b = colorCoordinates.CieB + (standardCoordinates.CieB - targetCoordinates.CieB);
                // Chroma and hue are recomputed from the shifted L, a and b rather than shifted
                // themselves.
                var cie = Cie.CalculateFromLab(l, a, b, illuminantObserver.ToComputeEnum());
                return new ColibriColorCoordinateDto(cie.L, cie.a, cie.b, cie.C, cie.h, illuminantObserver);
            }).ToList();

            // The amount type depends on the colorant set's industry and ink display type and on
            // the formulation type, and it decides which amount each component reports.
            var amountSelector = AmountType.GetAmountType(colorantSet.GetIndustryOrDefault(), colorantSet.GetInkDisplayTypeOrDefault().EnumType, formulationParameters.GetFormulationTypeOrDefault());
            var recipeComponents = recipeSample.SolidRecipes.Select(component =>
            {
                var amount = component.GetAmount(amountSelector.Enum);

                return new ColibriRecipeComponentDto(component.IngredientOid, amount, component.Sequence);
            }).ToList();

            // Entries lacking a type id or a value are dropped, and the dictionary keys are
            // ignored; only the property objects are mapped.
            var properties = customProperties
                    .Where(property => property.Value.PropertyTypeId != null && property.Value.PropertyValue != null)
                    .Select(property => new ColibriPropertyDto(property.Value.PropertyTypeId!, property.Value.PropertyValue))
                    .ToList();
            // RGB comes from the recipe spectrum under rgbIllObs alone, which does not have to be
            // one of illuminantObservers.
            var rgb = CalculateRgb(rgbIllObs, spectrum, spectralData);
            var bandpassCorrectedState = spectrum.SpectrumCondition.GetBandpassCorrectedState().ConvertToHubDto();
            // The target coordinates are passed unshifted next to the shifted delta coordinates,
            // and the geometry and bandpass state both come from the recipe spectrum's condition.
            return new ColibriRecipeDto(
                    recipeOid,
                    recipeName,
                    recipeSequence,
                    opacity,
                    thickness,
                    spectralData,
                    unitEnum,
                    deltaColorCoordinateDtos,
                    targetColorCoordinateDtos,
                    recipeComponents,
                    properties,
                    rgb,
                    recipeQuality,
                    MeasurementGeometryMapper.Map(spectrum.SpectrumCondition.GetSpecularGeometryType()),
                    sku,
                    contrast,
                    recipeSample.Oid,
                    standard.Oid,
                    standard.Name,
                    bandpassCorrectedState
            );
        }

        /// <summary>
        /// Both the spectrum object and its converted spectral data feed GetLab, and the result
        /// carries its illuminant/observer so callers can key coordinates by it.
        /// </summary>
        private static ColibriColorCoordinateDto CalculateLab(IlluminantObserverDtoEnum illuminantObserverDtoEnum, OverwhiteSpectrum spectrum, double[] spectralData)
        {
            var interpolatedLab = spectrum.GetLab(spectralData, illuminantObserverDtoEnum.ToComputeEnum());
            return new ColibriColorCoordinateDto(interpolatedLab.L, interpolatedLab.a, interpolatedLab.b, interpolatedLab.C, interpolatedLab.h, illuminantObserverDtoEnum);
        }

        /// <summary>
        /// The DTO takes the integer channel values of the computed RGB.
        /// </summary>
        private static ColibriRgbDto CalculateRgb(IlluminantObserverDtoEnum illObs, OverwhiteSpectrum spectrum, double[] spectralData)
        {
            var rgb = spectrum.GetRgb(spectralData, illObs.ToComputeEnum());
            return new ColibriRgbDto(rgb.IntR, rgb.IntG, rgb.IntB);
        }

        /// <summary>
        /// One calculator instance is created with the type and shared by every delta calculation.
        /// </summary>
        private static readonly CieCoordinateCalculator Cie = new();
    }
}
