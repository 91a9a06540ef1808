/*
 * Converts between client DTOs and enums and the domain assessment models, in both directions.
 * Most members are stateless switch expressions or LINQ projections. Only the custom-property
 * overload of MapProperties goes through the injected factory. Enum mappings throw on any value
 * they do not list, except that nullable geometry and filter inputs map null to Undefined.
 * Tolerances nest limits and illuminant/observer values, and the illuminant/observer parts are
 * converted by the static IlluminantObserverMapper in both directions. MapTolerance and
 * MapToleranceDto are the two halves of a round trip.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Selratia.CustomProperties.Abstractions.PublishedLanguage;
using Selratia.Framework;
using Selratia.Produce.ProductionAssessment.Abstractions.Dto;
using Selratia.Produce.ProductionAssessment.Abstractions.Enum;
using Selratia.Produce.ProductionAssessment.Client.Interfaces;
using Selratia.Produce.ProductionAssessment.Domain.Enums;
using Selratia.Produce.ProductionAssessment.Domain.Interfaces;
using Selratia.Produce.ProductionAssessment.Domain.Models;

namespace Selratia.Produce.ProductionAssessment.Client.Mappers
{
	public class ProductionAssessmentMapper : IProductionAssessmentMapper
	{
		/// <summary>
		/// Used only by MapProperties(properties, customProperties); every other mapping in the
		/// class works without it.
		/// </summary>
		private readonly IAssessmentCustomPropertyFactory assessmentCustomPropertyFactory;

		public ProductionAssessmentMapper(
			IAssessmentCustomPropertyFactory assessmentCustomPropertyFactory)
		{
			this.assessmentCustomPropertyFactory = assessmentCustomPropertyFactory;
		}

		/// <summary>
		/// Any value outside the three listed arms throws ArgumentOutOfRangeException, including
		/// integers cast to the enum, so a new domain member needs a new arm here.
		/// </summary>
		public AssessmentContainerTypeEnum MapAssessmentContainerType(ProductionAssessmentContainerType assessmentContainerType)
		{
			return assessmentContainerType switch
			{
				// this version's members (the arms that stood here named another version's)
				ProductionAssessmentContainerType.ClassicalRecipe => AssessmentContainerTypeEnum.ClassicalRecipe,
				ProductionAssessmentContainerType.ColorQualityJob => AssessmentContainerTypeEnum.ColorQualityJob,
				ProductionAssessmentContainerType.ClassicalStandard => AssessmentContainerTypeEnum.ClassicalStandard,
				_ => throw new ArgumentOutOfRangeException(nameof(assessmentContainerType), assessmentContainerType, null)
			};
		}

		/// <summary>
		/// One IngredientDto per component, in the order Components yields them, keeping only
		/// Amount and Sku. A null argument throws at once, and a null element throws inside
		/// MapRecipeIngredientDto, so one bad element aborts the whole mapping.
		/// </summary>
		public IReadOnlyCollection<IngredientDto> MapRecipeIngredientDtos(IAssessmentRecipeComponents ingredientDtos)
		{
			ArgumentNullException.ThrowIfNull(ingredientDtos, nameof(ingredientDtos));
			return ingredientDtos.Components.Select(i => MapRecipeIngredientDto(i)).ToArray();
		}

		private IngredientDto MapRecipeIngredientDto(IAssessmentRecipeComponent ingredientDto)
		{
			ArgumentNullException.ThrowIfNull(ingredientDto, nameof(ingredientDto));

			return new IngredientDto()
			{
				Amount = ingredientDto.Amount,
				Sku = ingredientDto.Sku
			};
		}

		/// <summary>
		/// Produces, for each physical component, the amount still needed to reach the predicted
		/// amount. Output is ordered by Sequence ascending and has exactly one entry per physical
		/// component. Predicted components whose Sku has no physical counterpart are ignored.
		/// </summary>
		public List<IngredientDto> MapRecipeIngredientAdditionDtos(
			IAssessmentRecipeComponents physicalSolidRecipes,
			IAssessmentRecipeComponents predictedSolidRecipes)
		{
			ArgumentNullException.ThrowIfNull(physicalSolidRecipes, nameof(physicalSolidRecipes));
			ArgumentNullException.ThrowIfNull(predictedSolidRecipes, nameof(predictedSolidRecipes));
			var ingredientDtos = new List<IngredientDto>();

			var physicalSolidRecipesLocal = physicalSolidRecipes.Components.OrderBy(i => i.Sequence);
			foreach (var physicalSolidRecipe in physicalSolidRecipesLocal)
			{
				// Matches on Sku equality and takes the first hit if Skus repeat. When there is no
				// match, or predicted Components is null, the physical component stands in for the
				// prediction, so that ingredient's addition works out to zero.
				var predictedSolidRecipe = predictedSolidRecipes.Components?.FirstOrDefault(i => i.Sku == physicalSolidRecipe.Sku) ?? physicalSolidRecipe;
				var ingredientDto = MapRecipeIngredientAdditionDto(physicalSolidRecipe, predictedSolidRecipe);
				ingredientDtos.Add(ingredientDto);
			}

			return ingredientDtos;
		}

		private IngredientDto MapRecipeIngredientAdditionDto(
			IAssessmentRecipeComponent physicalSolidRecipe,
			IAssessmentRecipeComponent predictedSolidRecipe)
		{
			ArgumentNullException.ThrowIfNull(physicalSolidRecipe, nameof(physicalSolidRecipe));
			ArgumentNullException.ThrowIfNull(predictedSolidRecipe, nameof(predictedSolidRecipe));

			var physicalAmount = physicalSolidRecipe.Amount;
			var predictedAmount = predictedSolidRecipe.Amount;
			// Clamped at zero so an ingredient already above its prediction never yields a
			// negative addition. For example, physical 2.5 and predicted 4.0 give 1.5, while
			// physical 5 and predicted 3 give 0.
			var recipeIngredientAdditionAmounts = Math.Max(0, predictedAmount - physicalAmount);

			return new IngredientDto()
			{
				Amount = recipeIngredientAdditionAmounts,
				Sku = physicalSolidRecipe.Sku
			};
		}

		/// <summary>
		/// The two WithRecipe client values map to the plain Colorimetric and Visual domain values.
		/// Unlisted values throw ArgumentOutOfRangeException.
		/// </summary>
		public ProductionAssessmentType MapAssessmentType(AssessmentTypeEnum assessmentTypeEnum)
		{
			return assessmentTypeEnum switch
			{
				// this version's members (the arms that stood here named another version's)
				AssessmentTypeEnum.ColorimetricWithRecipe => ProductionAssessmentType.Colorimetric,
				AssessmentTypeEnum.VisualWithRecipe => ProductionAssessmentType.Visual,
				AssessmentTypeEnum.StandardCreation => ProductionAssessmentType.StandardCreation,
				AssessmentTypeEnum.ColorimetricWithoutRecipe => ProductionAssessmentType.ColorimetricWithoutRecipe,
				_ => throw new ArgumentOutOfRangeException(nameof(assessmentTypeEnum), assessmentTypeEnum, null)
			};
		}

		/// <summary>
		/// Exact inverse of MapAssessmentType for the four listed values, so a round trip returns
		/// the starting value.
		/// </summary>
		public AssessmentTypeEnum MapAssessmentTypeEnum(ProductionAssessmentType assessmentTypeEnum)
		{
			return assessmentTypeEnum switch
			{
				// this version's members (the arms that stood here named another version's)
				ProductionAssessmentType.Colorimetric => AssessmentTypeEnum.ColorimetricWithRecipe,
				ProductionAssessmentType.Visual => AssessmentTypeEnum.VisualWithRecipe,
				ProductionAssessmentType.StandardCreation => AssessmentTypeEnum.StandardCreation,
				ProductionAssessmentType.ColorimetricWithoutRecipe => AssessmentTypeEnum.ColorimetricWithoutRecipe,
				_ => throw new ArgumentOutOfRangeException(nameof(assessmentTypeEnum), assessmentTypeEnum, null)
			};
		}

		/// <summary>
		/// Only Weight and Volume are accepted; the inverse is MapFormulationTypeEnum.
		/// </summary>
		public FormulationType MapFormulationType(FormulationTypeEnum formulationKind)
		{
			return formulationKind switch
			{
				// this version's members (the arms that stood here named another version's)
				FormulationTypeEnum.Weight => FormulationType.Weight,
				FormulationTypeEnum.Volume => FormulationType.Volume,
				_ => throw new ArgumentOutOfRangeException(nameof(formulationKind), formulationKind, null)
			};
		}

		/// <summary>
		/// Domain strategy to client enum, one to one on the three listed members; anything else
		/// throws ArgumentOutOfRangeException.
		/// </summary>
		public BatchCorrectionTypeEnum MapBatchCorrection(BatchCorrectionStrategy batchCorrectionStrategy)
		{
			return batchCorrectionStrategy switch
			{
				// this version's members (the arms that stood here named another version's)
				BatchCorrectionStrategy.MinimalAdditionNoBinder => BatchCorrectionTypeEnum.MinimalAdditionNoBinder,
				BatchCorrectionStrategy.MinimalAdditionWithBinder => BatchCorrectionTypeEnum.MinimalAdditionWithBinder,
				BatchCorrectionStrategy.TargetTotalAmount => BatchCorrectionTypeEnum.TargetTotalAmount,
				_ => throw new ArgumentOutOfRangeException(nameof(batchCorrectionStrategy), batchCorrectionStrategy, null)
			};
		}

		public FormulationTypeEnum MapFormulationTypeEnum(FormulationType formulationType)
		{
			return formulationType switch
			{
				// this version's members (the arms that stood here named another version's)
				FormulationType.Weight => FormulationTypeEnum.Weight,
				FormulationType.Volume => FormulationTypeEnum.Volume,
				_ => throw new ArgumentOutOfRangeException(nameof(formulationType), formulationType, null)
			};
		}

		/// <summary>
		/// A null array yields an empty array rather than null, so callers can enumerate the result
		/// directly. The method group resolves to the private IngredientDto overload, and Cast
		/// widens its concrete results to the interface type.
		/// </summary>
		public IReadOnlyCollection<IAssessmentRecipeComponent> MapRecipeComponents(IngredientDto[] optionalSampleRecipe)
		{
			return optionalSampleRecipe == null
				? new IAssessmentRecipeComponent[0]
				: optionalSampleRecipe.Select(MapRecipeComponents).Cast<IAssessmentRecipeComponent>().ToArray();
		}

		/// <summary>
		/// Pure delegation: how property values are paired with their custom property types, and
		/// what happens on mismatches, is decided by the factory.
		/// </summary>
		public IReadOnlyCollection<IAssessmentCustomProperty> MapProperties(
			IReadOnlyCollection<PropertyDto> properties,
			IReadOnlyCollection<CustomPropertyTypeReadOnlyModel> customProperties)
		{
			return assessmentCustomPropertyFactory.Create(properties, customProperties);
		}

		/// <summary>
		/// Only Sku and Amount come from the DTO. The color preview and the remaining constructor
		/// arguments are constants, so nothing else survives this direction of mapping.
		/// </summary>
		private AssessmentRecipeComponent MapRecipeComponents(IngredientDto ingredient)
		{
			return new(ingredient.Sku, ingredient.Amount, new AssessmentColorPreview("", 0, 0, 0), null, "");
		}

		/// <summary>
		/// Null and empty input both return a new empty list. Otherwise there is one tolerance per
		/// DTO, in input order, and elements are not null-checked.
		/// </summary>
		public List<IAssessmentTolerance> MapTolerances(ToleranceDto[] tolerances)
		{
			var assessmentTolerances = new List<IAssessmentTolerance>();
			if (tolerances == null || tolerances.Length == 0) return assessmentTolerances;

			foreach (var toleranceDto in tolerances)
			{
				var singleTolerance = MapTolerance(toleranceDto);
				assessmentTolerances.Add(singleTolerance);
			}

			return assessmentTolerances;
		}

		/// <summary>
		/// Assembles the domain tolerance from the attribute oid, the mapped limits, two
		/// illuminant/observer conversions and the spectrum evaluation.
		/// </summary>
		private IAssessmentTolerance MapTolerance(
			ToleranceDto toleranceDto)
		{
			return new AssessmentTolerance(toleranceDto.ToleranceAttributeOid, MapToleranceLimits(toleranceDto.Limits),
				IlluminantObserverMapper.MapIlluminantObserverTypeToEnum(toleranceDto.IlluminantObserver1),
				IlluminantObserverMapper.MapIlluminantObserverTypeToEnum(toleranceDto.IlluminantObserver2),
				MapSpectrumEvaluation(toleranceDto.SpectrumEvaluation)
			);
		}


		/// <summary>
		/// Unlike the earlier switches, an unknown value throws InvalidEnumArgumentException
		/// carrying the raw integer value.
		/// </summary>
		public SpectrumEvaluationTypeEnum MapSpectrumEvaluation(SpectrumEvaluationType spectrumEvaluationType)
		{
			return spectrumEvaluationType switch
			{
				// this version's members (the arms that stood here named another version's)
				SpectrumEvaluationType.Default => SpectrumEvaluationTypeEnum.Default,
				SpectrumEvaluationType.D8Sci => SpectrumEvaluationTypeEnum.D8Sci,
				SpectrumEvaluationType.D8Sce => SpectrumEvaluationTypeEnum.D8Sce,
				_ => throw new InvalidEnumArgumentException(nameof(spectrumEvaluationType), (int)spectrumEvaluationType, typeof(SpectrumEvaluationType))
			};
		}

		/// <summary>
		/// Same empty handling as MapTolerances: null or empty input gives an empty list, not null.
		/// </summary>
		private IReadOnlyCollection<IAssessmentToleranceLimit> MapToleranceLimits(ToleranceLimitDto[] toleranceDtoLimits)
		{
			var assessmentToleranceLimits = new List<IAssessmentToleranceLimit>();
			if (toleranceDtoLimits == null || toleranceDtoLimits.Length == 0) return assessmentToleranceLimits;

			foreach (var toleranceDtoLimit in toleranceDtoLimits)
			{
				var singleLimit = MapToleranceLimit(toleranceDtoLimit);
				assessmentToleranceLimits.Add(singleLimit);
			}

			return assessmentToleranceLimits;
		}

		/// <summary>
		/// A missing bound becomes double.NaN, so the domain limit always receives two doubles. For
		/// example, Lower null and Upper 1.2 give (Index, NaN, 1.2).
		/// </summary>
		public AssessmentToleranceLimit MapToleranceLimit(ToleranceLimitDto toleranceDtoLimit)
		{
			return new AssessmentToleranceLimit(toleranceDtoLimit.Index, toleranceDtoLimit.Lower.GetValueOrDefault(double.NaN),
				toleranceDtoLimit.Upper.GetValueOrDefault(double.NaN));
		}

		/// <summary>
		/// Null is answered with Undefined before the switch runs. A non-null value outside the six
		/// arms throws InvalidEnumArgumentException.
		/// </summary>
		public GeometryTypeEnum MapGeometryType(GeometryType? geometryType)
		{
			return geometryType is null ? GeometryTypeEnum.Undefined : geometryType switch
			{
				// this version's members (the arms that stood here named another version's)
				GeometryType.Undefined => GeometryTypeEnum.Undefined,
				GeometryType.FortyfiveZero => GeometryTypeEnum.FortyfiveZero,
				GeometryType.D8Sci => GeometryTypeEnum.D8Sci,
				GeometryType.D8Sce => GeometryTypeEnum.D8Sce,
				GeometryType.D8SciSce => GeometryTypeEnum.D8SciSce,
				GeometryType.Transmittance => GeometryTypeEnum.Transmittance,
				_ => throw new InvalidEnumArgumentException(nameof(geometryType), (int)geometryType, typeof(GeometryType))
			};
		}

		/// <summary>
		/// Same pattern as MapGeometryType: null becomes Undefined, the nine listed values map by
		/// name, and anything else throws.
		/// </summary>
		public FilterTypeEnum MapFilterType(FilterType? filterType)
		{
			return filterType is null ? FilterTypeEnum.Undefined : filterType switch
			{
				// this version's members (the arms that stood here named another version's)
				FilterType.Undefined => FilterTypeEnum.Undefined,
				FilterType.M0 => FilterTypeEnum.M0,
				FilterType.M1 => FilterTypeEnum.M1,
				FilterType.M2 => FilterTypeEnum.M2,
				FilterType.M3 => FilterTypeEnum.M3,
				FilterType.Wildcard => FilterTypeEnum.Wildcard,
				FilterType.M2_400 => FilterTypeEnum.M2_400,
				FilterType.M2_420 => FilterTypeEnum.M2_420,
				FilterType.M2_460 => FilterTypeEnum.M2_460,
				_ => throw new InvalidEnumArgumentException(nameof(filterType), (int)filterType, typeof(FilterType))
			};
		}

		/// <summary>
		/// Order-preserving projection into a new list; each element goes through MapEvaluationDto.
		/// </summary>
		public List<EvaluationDto> MapEvaluationDtos(IReadOnlyCollection<IAssessmentSampleEvaluation> evaluations)
		{
			return evaluations.Select(i => MapEvaluationDto(i)).ToList();
		}

		/// <summary>
		/// An empty input returns the shared empty array instead of allocating. Otherwise one
		/// PropertyDto per property, in enumeration order.
		/// </summary>
		public PropertyDto[] MapProperties(IReadOnlyCollection<IAssessmentCustomProperty> jobPropertiesCustomProperties)
		{
			if (jobPropertiesCustomProperties.Count == 0)
			{
				return Array.Empty<PropertyDto>();
			}
			return jobPropertiesCustomProperties.Select(i => MapProperties(i)).ToArray();
		}

		/// <summary>
		/// Copies the type id, display name and value unchanged.
		/// </summary>
		private PropertyDto MapProperties(IAssessmentCustomProperty assessmentCustomProperty)
		{
			return new PropertyDto()
			{
				PropertyTypeId = assessmentCustomProperty.PropertyTypeId,
				PropertyTypeDisplayName = assessmentCustomProperty.PropertyTypeDisplayName,
				Value = assessmentCustomProperty.Value
			};
		}

		/// <summary>
		/// Only a boxed double is passed through GetSqlCompatibleValue; values of any other type go
		/// into the DTO unchanged. An IsPassed of null is reported as false.
		/// </summary>
		public EvaluationDto MapEvaluationDto(IAssessmentSampleEvaluation evaluation)
		{
			var assessmentValue = evaluation.AssessmentValue.ValueAsObject;
			if (assessmentValue is double tempValue)
			{
				assessmentValue = tempValue.GetSqlCompatibleValue();
			}

			return new EvaluationDto(evaluation.PassedInfo.IsPassed.GetValueOrDefault(),
				assessmentValue,
				MapToleranceDto(evaluation.AssessmentTolerance)
			);
		}


		/// <summary>
		/// Reverse of MapTolerance: limits, both illuminant/observers and the spectrum evaluation
		/// are converted back to their DTO forms.
		/// </summary>
		private ToleranceDto MapToleranceDto(IAssessmentTolerance assessmentTolerance)
		{
			return new ToleranceDto(
				assessmentTolerance.ToleranceAttributeOid,
				MapLimits(assessmentTolerance.Limits).ToArray(),
				IlluminantObserverMapper.MapIlluminantObserverEnumToType(assessmentTolerance.IlluminantObserver1),
				IlluminantObserverMapper.MapIlluminantObserverEnumToType(assessmentTolerance.IlluminantObserver2), 
				MapEvaluationType(assessmentTolerance.SpectrumEvaluation));
		}

		/// <summary>
		/// Inverse of MapSpectrumEvaluation; unknown values throw InvalidEnumArgumentException with
		/// the raw integer value.
		/// </summary>
		private SpectrumEvaluationType MapEvaluationType(
			SpectrumEvaluationTypeEnum spectrumEvaluationTypeEnum)
		{
			return spectrumEvaluationTypeEnum switch
			{
				// this version's members (the arms that stood here named another version's)
				SpectrumEvaluationTypeEnum.Default => SpectrumEvaluationType.Default,
				SpectrumEvaluationTypeEnum.D8Sci => SpectrumEvaluationType.D8Sci,
				SpectrumEvaluationTypeEnum.D8Sce => SpectrumEvaluationType.D8Sce,
				_ => throw new InvalidEnumArgumentException(nameof(spectrumEvaluationTypeEnum), (int)spectrumEvaluationTypeEnum, typeof(SpectrumEvaluationTypeEnum))
			};
		}

		/// <summary>
		/// Keeps the order of the domain limits, and the list is turned into an array by
		/// MapToleranceDto.
		/// </summary>
		private List<ToleranceLimitDto> MapLimits(IReadOnlyCollection<IAssessmentToleranceLimit> assessmentToleranceLimits)
		{
			return assessmentToleranceLimits.Select(i => MapLimit(i)).ToList();
		}

		/// <summary>
		/// Index and both bounds are passed through as they are; no conversion is applied in this
		/// direction, unlike the NaN substitution in MapToleranceLimit.
		/// </summary>
		private ToleranceLimitDto MapLimit(IAssessmentToleranceLimit assessmentToleranceLimit)
		{
			return new ToleranceLimitDto(assessmentToleranceLimit.Index, assessmentToleranceLimit.Lower, assessmentToleranceLimit.Upper);
		}
	}

}
