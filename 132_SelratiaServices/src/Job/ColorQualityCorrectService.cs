/*
 * Turns a color-quality job's target measurement, physical measurement and recipe into an ink
 * correction request, and turns the corrected recipe that comes back into intermediate results.
 * Correct maps the measurements, illuminant/observer, viscosity, relative constraints, leftovers
 * and correction mode into one InkCorrectionRequestDto and awaits computeCppService.
 * MapCorrectionResultToIntermediateResults works in the other direction: it clones the predicted
 * or physical sample, writes the corrected amounts into its solid recipes, and has
 * recipeCalcHelper build and price one intermediate result. The private mappers convert between
 * domain enums and contract enums, and they throw on any value they do not map.
 */
using Selratia.Compute.Attributes.Abstractions.Enums;
using Selratia.Domain.Computation;
using Selratia.Domain.Constants;
using Selratia.Domain.Converters;
using Selratia.Domain.DbEntities.JobAggregate;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.DbEntities.SampleAggregate.FormulationParametersBlob;
using Selratia.Domain.DbEntities.ColorantSetAggregate;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.DbEntities.ColorQualityAggregate.Enums;
using Selratia.Domain.Extensions;
using Selratia.Domain.Interfaces.Computation;
using Selratia.Domain.Interfaces.Domain;
using Selratia.Domain.Interfaces.Factory;
using Selratia.Domain.Interfaces.Services;
using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Selratia.Framework.Interfaces;
using Selratia.ScientificEngine.WebAPI.Contracts;
using Selratia.Produce.Cq.Entities.Common.Enums;
using Selratia.Produce.Cq.Entities.Result.Parameters;
using Selratia.Produce.Cq.Integration.Mappers;
using Selratia.Spectrometer.Abstractions.Constants;
using Selratia.Specify.Domain.Models.ColorantSetAggregate;
using AmountType = Selratia.ScientificEngine.WebAPI.Contracts.AmountType;
using IngredientType = Selratia.Specify.Domain.Models.ColorantSetAggregate.IngredientType;


namespace Selratia.Services.Job;

/// <summary>
/// Holds only its injected collaborators and keeps no per-call state, so calls do not depend on
/// each other apart from passing the Correct response into the mapping method.
/// </summary>
public class ColorQualityCorrectService : IColorQualitySeCorrectService
{
    private readonly IColibriLoggerSingleton logger;
    /// <summary>
    /// Sends the finished correction request; Correct returns whatever this call returns,
    /// unchanged.
    /// </summary>
    private readonly IComputeCppService computeCppService;
    /// <summary>
    /// Converts the combined standard illuminant/observer into the compute library's value, which
    /// ToIlluminantObserverEnum then translates again into the contract enum.
    /// </summary>
    private readonly IStdIlluminantObserverMapper computeIllObsMapper;
    /// <summary>
    /// Makes the copy of the sample that receives the corrected amounts, so the sample held by the
    /// incoming result is not written to.
    /// </summary>
    private readonly ISampleFactory sampleFactory;
    private readonly INonCheckingResultFactory nonCheckingResultFactory;
    /// <summary>
    /// Builds the intermediate result from the non-checking result and then fills in its
    /// formulation and cost.
    /// </summary>
    private readonly IRecipeCalcHelper recipeCalcHelper;

    /// <summary>
    /// Initializes a new instance of the <see cref="ColorQualityCorrectService"/> class.
    /// </summary>
    /// <param name="logger">Logger for tracking service events and errors.</param>
    /// <param name="computeCppService">Service that delegates correction requests to the ScientificEngine microservice.</param>
    /// <param name="computeIllObsMapper">Mapper between standard illuminants/observers and the compute library enum.</param>
    /// <param name="sampleFactory">Factory used to clone samples during correction mapping.</param>
    /// <param name="nonCheckingResultFactory">Factory used to create non-checking tolerance-free results.</param>
    /// <param name="recipeCalcHelper">Helper that builds intermediate results and calculates recipe costs.</param>
    public ColorQualityCorrectService(IColibriLoggerSingleton logger, IComputeCppService computeCppService,
        IStdIlluminantObserverMapper computeIllObsMapper, ISampleFactory sampleFactory,
        INonCheckingResultFactory nonCheckingResultFactory, IRecipeCalcHelper recipeCalcHelper)
    {
        this.logger = logger;
        this.computeCppService = computeCppService;
        this.computeIllObsMapper = computeIllObsMapper;
        this.sampleFactory = sampleFactory;
        this.nonCheckingResultFactory = nonCheckingResultFactory;
        this.recipeCalcHelper = recipeCalcHelper;
    }

    /// <summary>
    /// Performs recipe correction for the given job measurements and recipe using the ScientificEngine correction API.
    /// </summary>
    /// <param name="jobOid">Oid of the job being corrected.</param>
    /// <param name="target">Target measurement containing the desired color spectrum.</param>
    /// <param name="physical">Physical measurement containing the currently measured sample spectrum.</param>
    /// <param name="substrateOid">Oid of the substrate used for the measurement.</param>
    /// <param name="recipe">The job measurement recipe holding ingredients, formulation and combinatorics parameters.</param>
    /// <param name="light">Illuminant and observer used for the spectral match.</param>
    /// <param name="ct">Cancellation token for the correction call.</param>
    /// <returns>The correction response produced by the ScientificEngine microservice.</returns>
    public async Task<RecipeCorrectionResponseDto> Correct(
        Guid jobOid,
        JobMeasurement target, JobMeasurement physical, Guid substrateOid,
        JobMeasurementRecipe recipe, CQLight light, CancellationToken ct)
    {
        // Takes the baseline from the first constraint only and uses it for the from-scratch
        // target amount below; if there are no constraints it falls back to All. Each constraint
        // still sends its own baseline in GetIngredientConstraintDtos.
        var relativeConstraintBaseLine = recipe.CombinatoricsParameters.Constraints.FirstOrDefault()?.relativeConstraintBaseLine ??
            CQRelativeConstraintBaseLine.All;

        // The physical sample and the leftovers share one amount unit: percentage by weight when
        // the ink display type is SOLID, otherwise PhTr.
        var corr = new InkCorrectionRequestDto
        {
            JobOid = jobOid, ColorantSetOid = recipe.ColorantSetOid,
            TargetColor = new TargetColorDto.WithSpectralFit(
                ToSpectralDataDto(target), ToIlluminantObserverEnum(light)
            ),
            Substrate = new SubstrateReferenceDto(substrateOid),
            PhysicalSample =
                new PhysicalSampleDto
                {
                    AmountType = recipe.FormulationParameters.InkDisplayType == CQINK_DISPLAY_TYPEEnum.SOLID ?
                        AmountType.PercentageWt : AmountType.PhTr,
                    MeasuredSpectrum = ToSpectralDataDto(physical),
                    IngredientAmounts =
                        IngredientAmountDtos(recipe.Ingredients, recipe.FormulationParameters.InkDisplayType)
                },
            TargetViscosity = recipe.FormulationParameters.Viscosity.HasValue &&
                              recipe.FormulationParameters.ViscosityUnit.HasValue
                ? new ViscosityDto(recipe.FormulationParameters.Viscosity.Value,
                    ToViscosityUnitEnum(recipe.FormulationParameters.ViscosityUnit.Value))
                : null,
            RelativeIngredientConstraints = GetIngredientConstraintDtos(recipe.CombinatoricsParameters.Constraints),
            CorrectionMode = Domain.Constants.BatchCorrectionModeTypeSafe
                .FromEnumOrDefault(Produce.Cq.Integration.Mappers.SampleMapper.ToBatchCorrectionMode(recipe.FormulationParameters.BatchCalculationMode))!.IsAdditionMode
                ? new CorrectionModeDto.MinimalAddition()
                : new CorrectionModeDto.FromScratch
                {
                    TargetAmount = new TargetAmountDto
                    {
                        TargetBaseline = Map(relativeConstraintBaseLine),
                        Value = recipe.Ingredients
                            .Where(i => relativeConstraintBaseLine != CQRelativeConstraintBaseLine.ExcludingSolvent || !i.IngredientType.Equals(IngredientType.Solvent))
                            .Sum(i => i.GetAmount(ToDomainAmountType(recipe.FormulationParameters.InkDisplayType)))
                    }
                },
            Leftovers = GetLeftoverDtos(recipe.CombinatoricsParameters.InkLeftovers, recipe.FormulationParameters.InkDisplayType)
        };

        // The local functions below are declared after the return, which C# allows; they run while
        // the initializer above is being evaluated.
        return await computeCppService.Correct(corr, ct);

        // Solvent ingredients are left out of the physical amounts. Each remaining amount is read
        // with GetAmount in the domain amount type that matches the display type, so a LIQUID
        // recipe sends LATEX amounts.
        IList<PhysicalIngredientAmountDto> IngredientAmountDtos(
            IList<JobRecipeIngredient> ingredients,
            CQINK_DISPLAY_TYPEEnum amountType
        )
        {
            return ingredients
                .Where(i => !i.IngredientType.Equals(IngredientType.Solvent))
                .Select(i => new PhysicalIngredientAmountDto
                {
                    IngredientOid = i.IngredientOid,
                    Amount = i.GetAmount(ToDomainAmountType(amountType))
                })
                .ToList();
        }

        // Produces one DTO per constraint, in input order, with no merging or deduplication; an
        // empty list gives an empty array.
        RelativeIngredientConstraintDto[] GetIngredientConstraintDtos(IList<CQConstraint> constraints)
        {
            return constraints.Select(c => new RelativeIngredientConstraintDto
            {
                BaselineType = Map(c.relativeConstraintBaseLine),
                IngredientId = c.ingredientOid,
                RelativeValueConstraint = GetValueConstraint(c)
            }).ToArray();
        }

        // A single value takes precedence: when value is set, lowerBound and upperBound are
        // ignored. Otherwise a range is sent with the bounds passed through as they are.
        IValueConstraint GetValueConstraint(CQConstraint constraint)
        {
            if (constraint.value.HasValue)
            {
                return new RelativeValueDto()
                {
                    Value = constraint.value.Value
                };
            }

            return new RelativeRangeDto()
            {
                LowerBound = constraint.lowerBound,
                UpperBound = constraint.upperBound
            };
        }

        // Leftover ingredient amounts pass through as stored, with no GetAmount conversion, and
        // are labelled only with the unit chosen from the display type.
        List<LeftoverDto> GetLeftoverDtos(IList<CQInkLeftover> inkLeftovers, CQINK_DISPLAY_TYPEEnum inkDisplayType)
        {
            return inkLeftovers.Select(l => new LeftoverDto
            {
                Id = l.InkLeftoverOid,
                Ingredients = l.Ingredients.Select(i => new PhysicalIngredientAmountDto
                {
                    IngredientOid = i.CqIngredientOid,
                    Amount = i.Amount
                }).ToList(),
                IngredientsAmountType = inkDisplayType == CQINK_DISPLAY_TYPEEnum.SOLID 
                    ? AmountType.PercentageWt 
                    : AmountType.PhTr
            }).ToList();
        }

        // Only All and ExcludingSolvent are mapped. Any other value throws
        // ArgumentOutOfRangeException, which can surface from the target-amount calculation or
        // from any single constraint.
        RelativeConstraintBaselineType Map(CQRelativeConstraintBaseLine constraintBaseLine)
        {
            return constraintBaseLine switch
            {
                CQRelativeConstraintBaseLine.All => RelativeConstraintBaselineType.All,
                CQRelativeConstraintBaseLine.ExcludingSolvent => RelativeConstraintBaselineType.ExcludingSolvent,
                _ => throw new ArgumentOutOfRangeException(nameof(constraintBaseLine), constraintBaseLine, null)
            };
        }
    }

    /// <summary>
    /// Chooses the amount view read from each ingredient: LIQUID→LATEX, UV→UV, SOLID→PHLR. Any
    /// other display type throws, which fails the whole request build.
    /// </summary>
    private AmountTypeEnum ToDomainAmountType(CQINK_DISPLAY_TYPEEnum amountType)
    {
        return amountType switch
        {
            CQINK_DISPLAY_TYPEEnum.LIQUID => AmountTypeEnum.LATEX,
            CQINK_DISPLAY_TYPEEnum.UV => AmountTypeEnum.UV,
            CQINK_DISPLAY_TYPEEnum.SOLID => AmountTypeEnum.PHLR,
            _ => throw new ArgumentOutOfRangeException(nameof(amountType), amountType, null)
        };
    }


    /// <summary>
    /// Builds the standard illuminant from its string name and the observer from its integer,
    /// combines them, maps the pair through computeIllObsMapper, and then translates the compute
    /// enum to the contract enum member by member.
    /// </summary>
    private IlluminantObserverEnum ToIlluminantObserverEnum(CQLight light)
    {
        StdIlluminant stdIlluminant = StdIlluminant.FromString(light.Illuminant)!;
        StdObserver stdObserver = StdObserver.TryGetFromInt(light.Observer)!;
        StdIlluminantObserver stdIlluminantObserver = StdIlluminantObserver.TryFromIllAndObs(stdIlluminant, stdObserver);

        Selratia.Compute.Abstractions.Enums.IlluminantObserver illuminantObserver =
            computeIllObsMapper.ToCompute(stdIlluminantObserver);


        // Every supported pair maps to the contract member of the same name. Horizon pairs throw
        // NotImplementedException, and any unlisted value throws ArgumentOutOfRangeException.
        return illuminantObserver.TypeEnum switch
        {
            Selratia.Compute.Abstractions.Enums.IlluminantObserverEnum.Unknown => IlluminantObserverEnum.Unknown,
            Selratia.Compute.Abstractions.Enums.IlluminantObserverEnum.ATwo => IlluminantObserverEnum.ATwo,
            Selratia.Compute.Abstractions.Enums.IlluminantObserverEnum.ATen => IlluminantObserverEnum.ATen,
            Selratia.Compute.Abstractions.Enums.IlluminantObserverEnum.CTwo => IlluminantObserverEnum.CTwo,
            Selratia.Compute.Abstractions.Enums.IlluminantObserverEnum.CTen => IlluminantObserverEnum.CTen,
            Selratia.Compute.Abstractions.Enums.IlluminantObserverEnum.D50Two => IlluminantObserverEnum.D50Two,
            Selratia.Compute.Abstractions.Enums.IlluminantObserverEnum.D50Ten => IlluminantObserverEnum.D50Ten,
            Selratia.Compute.Abstractions.Enums.IlluminantObserverEnum.D55Two => IlluminantObserverEnum.D55Two,
            Selratia.Compute.Abstractions.Enums.IlluminantObserverEnum.D55Ten => IlluminantObserverEnum.D55Ten,
            Selratia.Compute.Abstractions.Enums.IlluminantObserverEnum.D60Two => IlluminantObserverEnum.D60Two,
            Selratia.Compute.Abstractions.Enums.IlluminantObserverEnum.D60Ten => IlluminantObserverEnum.D60Ten,
            Selratia.Compute.Abstractions.Enums.IlluminantObserverEnum.D65Two => IlluminantObserverEnum.D65Two,
            Selratia.Compute.Abstractions.Enums.IlluminantObserverEnum.D65Ten => IlluminantObserverEnum.D65Ten,
            Selratia.Compute.Abstractions.Enums.IlluminantObserverEnum.D75Two => IlluminantObserverEnum.D75Two,
            Selratia.Compute.Abstractions.Enums.IlluminantObserverEnum.D75Ten => IlluminantObserverEnum.D75Ten,
            Selratia.Compute.Abstractions.Enums.IlluminantObserverEnum.F1Two => IlluminantObserverEnum.F1Two,
            Selratia.Compute.Abstractions.Enums.IlluminantObserverEnum.F1Ten => IlluminantObserverEnum.F1Ten,
            Selratia.Compute.Abstractions.Enums.IlluminantObserverEnum.F2Two => IlluminantObserverEnum.F2Two,
            Selratia.Compute.Abstractions.Enums.IlluminantObserverEnum.F2Ten => IlluminantObserverEnum.F2Ten,
            Selratia.Compute.Abstractions.Enums.IlluminantObserverEnum.F3Two => IlluminantObserverEnum.F3Two,
            Selratia.Compute.Abstractions.Enums.IlluminantObserverEnum.F3Ten => IlluminantObserverEnum.F3Ten,
            Selratia.Compute.Abstractions.Enums.IlluminantObserverEnum.F4Two => IlluminantObserverEnum.F4Two,
            Selratia.Compute.Abstractions.Enums.IlluminantObserverEnum.F4Ten => IlluminantObserverEnum.F4Ten,
            Selratia.Compute.Abstractions.Enums.IlluminantObserverEnum.F5Two => IlluminantObserverEnum.F5Two,
            Selratia.Compute.Abstractions.Enums.IlluminantObserverEnum.F5Ten => IlluminantObserverEnum.F5Ten,
            Selratia.Compute.Abstractions.Enums.IlluminantObserverEnum.F6Two => IlluminantObserverEnum.F6Two,
            Selratia.Compute.Abstractions.Enums.IlluminantObserverEnum.F6Ten => IlluminantObserverEnum.F6Ten,
            Selratia.Compute.Abstractions.Enums.IlluminantObserverEnum.F7Two => IlluminantObserverEnum.F7Two,
            Selratia.Compute.Abstractions.Enums.IlluminantObserverEnum.F7Ten => IlluminantObserverEnum.F7Ten,
            Selratia.Compute.Abstractions.Enums.IlluminantObserverEnum.F8Two => IlluminantObserverEnum.F8Two,
            Selratia.Compute.Abstractions.Enums.IlluminantObserverEnum.F8Ten => IlluminantObserverEnum.F8Ten,
            Selratia.Compute.Abstractions.Enums.IlluminantObserverEnum.F9Two => IlluminantObserverEnum.F9Two,
            Selratia.Compute.Abstractions.Enums.IlluminantObserverEnum.F9Ten => IlluminantObserverEnum.F9Ten,
            Selratia.Compute.Abstractions.Enums.IlluminantObserverEnum.F10Two => IlluminantObserverEnum.F10Two,
            Selratia.Compute.Abstractions.Enums.IlluminantObserverEnum.F10Ten => IlluminantObserverEnum.F10Ten,
            Selratia.Compute.Abstractions.Enums.IlluminantObserverEnum.F11Two => IlluminantObserverEnum.F11Two,
            Selratia.Compute.Abstractions.Enums.IlluminantObserverEnum.F11Ten => IlluminantObserverEnum.F11Ten,
            Selratia.Compute.Abstractions.Enums.IlluminantObserverEnum.F12Two => IlluminantObserverEnum.F12Two,
            Selratia.Compute.Abstractions.Enums.IlluminantObserverEnum.F12Ten => IlluminantObserverEnum.F12Ten,
            Selratia.Compute.Abstractions.Enums.IlluminantObserverEnum.LedB1Two => IlluminantObserverEnum.LedB1Two,
            Selratia.Compute.Abstractions.Enums.IlluminantObserverEnum.LedB1Ten => IlluminantObserverEnum.LedB1Ten,
            Selratia.Compute.Abstractions.Enums.IlluminantObserverEnum.LedB2Two => IlluminantObserverEnum.LedB2Two,
            Selratia.Compute.Abstractions.Enums.IlluminantObserverEnum.HorizonTwo or
                Selratia.Compute.Abstractions.Enums.IlluminantObserverEnum.HorizonFive =>
                throw new NotImplementedException("Horizon illuminant is not yet supported by the ScientificEngine."),
            _ => throw new ArgumentOutOfRangeException(nameof(illuminantObserver.TypeEnum), illuminantObserver.TypeEnum,
                null)
        };
    }

    /// <summary>
    /// The checks run in sequence and the first match wins. D8 and D8 with SCI/SCE both become D8,
    /// and five further geometries map directly.
    /// </summary>
    private ScientificEngine.WebAPI.Contracts.Geometry ToScientificEngineGeometryType(
        Selratia.Spectrometer.Abstractions.Constants.GeometryType geometryType)
    {
        if (geometryType == GeometryType.GEOMETRY_D8 || geometryType == GeometryType.GEOMETRY_D8_SCI_SCE)
        {
            return ScientificEngine.WebAPI.Contracts.Geometry.D8;
        }

        if (geometryType == GeometryType.GEOMETRY_45_0)
        {
            return ScientificEngine.WebAPI.Contracts.Geometry.FortyfiveZero;
        }

        if (geometryType == GeometryType.GEOMETRY_MA3_Circular)
        {
            return ScientificEngine.WebAPI.Contracts.Geometry.Ma3Circular;
        }

        if (geometryType == GeometryType.GEOMETRY_MA4_Circular)
        {
            return ScientificEngine.WebAPI.Contracts.Geometry.Ma4Circular;
        }

        if (geometryType == GeometryType.GEOMETRY_MA5_Planar)
        {
            return ScientificEngine.WebAPI.Contracts.Geometry.Ma5Planar;
        }

        if (geometryType == GeometryType.GEOMETRY_MA6_Planar)
        {
            return ScientificEngine.WebAPI.Contracts.Geometry.Ma6Planar;
        }

        if (geometryType == GeometryType.GEOMETRY_TRANSMISSION)
        {
            return ScientificEngine.WebAPI.Contracts.Geometry.Transmission;
        }

        // 0/0 and d/0 geometries are rejected on purpose with NotSupportedException, so a caller
        // can tell them apart from an unknown geometry.
        if (geometryType == GeometryType.GEOMETRY_0_0 || geometryType == GeometryType.GEOMETRY_D0)
        {
            throw new NotSupportedException(
                $"Geometric geometry type {geometryType} is not supported for correction for this recipe.");
        }

        // Any geometry not tested above ends here, with an ArgumentOutOfRangeException that
        // carries no parameter name or value.
        throw new ArgumentOutOfRangeException();
    }

    /// <summary>
    /// Used for both the target and the physical measurement, so the two spectra go out built the
    /// same way: default overwhite spectrum, the format's start wavelength and step, and the mapped
    /// geometry.
    /// </summary>
    private SpectralDataDto ToSpectralDataDto(JobMeasurement measurement)
    {
        AbstractJobMeasurementData data = measurement.GetDataAs<AbstractJobMeasurementData>();
        // If the spectrum format is not recognised, the default range's first wavelength and step go
        // out; with no format, both go out as 0.
        ColorQualitySpectrumFormat? format =
            ColorQualitySpectrumFormat.GetSpectrumFormatByEnum(data.SpectrumFormatEnum);
        // Bandpass status is always sent as NotBandpassCorrected, whatever the measurement data
        // holds. An unsupported geometry throws here, before any request is sent.
        var correctionDto = new SpectralDataDto(data.GetDefaultOverwhiteSpectrum().ToImmutableArray(),
            format?.FirstValue ?? 0,
            format?.Step ?? 0, ToScientificEngineGeometryType(data.GeometryType()),
            BandpassCorrectionStatus.NotBandpassCorrected);

        return correctionDto;
    }

    /// <summary>
    /// Maps the ColorQuality viscosity unit exposed to the user to the ScientificEngine enum value.
    /// </summary>
    /// <param name="value">ColorQuality viscosity unit chosen by the user.</param>
    /// <returns>The matching ScientificEngine <see cref="ViscosityUnitEnum"/> value.</returns>
    /// <exception cref="System.ArgumentOutOfRangeException">Thrown when the unit is not mapped.</exception>
    public static ViscosityUnitEnum ToViscosityUnitEnum(Produce.Cq.Entities.Common.Enums.CQVISCOSITY_UNITEnum value) =>
        value switch
        {
            Produce.Cq.Entities.Common.Enums.CQVISCOSITY_UNITEnum.ZahnCup1 =>
                ScientificEngine.WebAPI.Contracts.ViscosityUnitEnum.SecZahn1,
            Produce.Cq.Entities.Common.Enums.CQVISCOSITY_UNITEnum.Zahn_Cup_2 =>
                ScientificEngine.WebAPI.Contracts.ViscosityUnitEnum.Zahn_Cup_2,
            Produce.Cq.Entities.Common.Enums.CQVISCOSITY_UNITEnum.ZahnCup3 =>
                ScientificEngine.WebAPI.Contracts.ViscosityUnitEnum.SecZahn3,
            Produce.Cq.Entities.Common.Enums.CQVISCOSITY_UNITEnum.ZahnCup4 =>
                ScientificEngine.WebAPI.Contracts.ViscosityUnitEnum.SecZahn4,
            Produce.Cq.Entities.Common.Enums.CQVISCOSITY_UNITEnum.ZahnCup5 =>
                ScientificEngine.WebAPI.Contracts.ViscosityUnitEnum.SecZahn5,
            Produce.Cq.Entities.Common.Enums.CQVISCOSITY_UNITEnum.ZahnCup6 =>
                ScientificEngine.WebAPI.Contracts.ViscosityUnitEnum.SecZahn6,
            Produce.Cq.Entities.Common.Enums.CQVISCOSITY_UNITEnum.SEC_ZAHN_7 =>
                ScientificEngine.WebAPI.Contracts.ViscosityUnitEnum.SecZahn7,
            Produce.Cq.Entities.Common.Enums.CQVISCOSITY_UNITEnum.SEC_FORD_3 =>
                ScientificEngine.WebAPI.Contracts.ViscosityUnitEnum.SecFord3,
            Produce.Cq.Entities.Common.Enums.CQVISCOSITY_UNITEnum.Ford_Cup_4 =>
                ScientificEngine.WebAPI.Contracts.ViscosityUnitEnum.Ford_Cup_4,
            Produce.Cq.Entities.Common.Enums.CQVISCOSITY_UNITEnum.SEC_FORD_5 =>
                ScientificEngine.WebAPI.Contracts.ViscosityUnitEnum.SecFord5,
            Produce.Cq.Entities.Common.Enums.CQVISCOSITY_UNITEnum.DIN_Cup_4 =>
                ScientificEngine.WebAPI.Contracts.ViscosityUnitEnum.DIN_Cup_4,
            Produce.Cq.Entities.Common.Enums.CQVISCOSITY_UNITEnum.SEC_DIN_6 =>
                ScientificEngine.WebAPI.Contracts.ViscosityUnitEnum.SecDin6,
            Produce.Cq.Entities.Common.Enums.CQVISCOSITY_UNITEnum.SEC_FLOW_CUP_4 =>
                ScientificEngine.WebAPI.Contracts.ViscosityUnitEnum.SecFlowCup4,
            Produce.Cq.Entities.Common.Enums.CQVISCOSITY_UNITEnum.SEC_FLOW_CUP_6 =>
                ScientificEngine.WebAPI.Contracts.ViscosityUnitEnum.SecFlowCup6,
            _ => throw new ArgumentOutOfRangeException(nameof(value), value, null),
        };

    /// <summary>
    /// Maps correction response to intermediate results data.
    /// </summary>
    /// <param name="correctionResponseDto">The correction response dto.</param>
    /// <param name="result">The result.</param>
    /// <param name="spectrumCondition">The spectrum condition.</param>
    /// <param name="colorantSet">The colorant set.</param>
    /// <param name="ingredientPrices">The ingredient prices.</param>
    /// <returns>The intermediate results built from the corrected recipe.</returns>
    public List<IntermediateResult> MapCorrectionResultToIntermediateResults(RecipeCorrectionResponseDto correctionResponseDto,
        Result result, SpectrumCondition spectrumCondition,
        ColorantSet colorantSet, IReadOnlyList<Ingredient_UserGroup_Price> ingredientPrices)
    {
        // This method only ever adds one entry to the list; it is a list because
        // CalculateFormulation takes a collection of intermediate results.
        var intermediateResults = new List<IntermediateResult>();

        // The non-checking result is built from the incoming result and is the carrier that later
        // receives the corrected sample.
        var nonCheckingResult = nonCheckingResultFactory.Create(result);
        // The predicted sample is preferred; when there is none, the physical sample is cloned.
        // The clone is what gets modified below.
        var sample = sampleFactory.Clone(result.PredictedSample ?? result.PhysicalSample);

        RecipeResultDto recipeResult = correctionResponseDto.Result;
        // Corrected amounts are matched to solid recipes by ingredient oid, taking the first
        // match. Solid recipes with no entry in the response keep their cloned amounts.
        foreach (IngredientAmountDto correctedIngredient in recipeResult.IngredientAmounts)
        {
            SolidRecipe? solidRecipe = sample.SolidRecipes
                .FirstOrDefault(sr => sr.IngredientOid == correctedIngredient.IngredientOid);

            if (solidRecipe is not null)
            {
                // The amount written depends on the display type; see
                // UpdateSolidRecipeAmountFromDto.
                UpdateSolidRecipeAmountFromDto(solidRecipe, correctedIngredient,
                    result.FormulationParameters);
            }
            else
            {
                // An ingredient that is in the response but not in the sample is logged and
                // skipped. It is not added to the sample, so its amount is lost.
                logger.WarnFormat(
                    "InkMatch correction response contains ingredient '{0}' not found in predicted sample's SolidRecipes.",
                    correctedIngredient.IngredientOid);
            }
        }

        // Only the first solvent recipe is updated. If the sample has no solvent recipe, the
        // solvent amounts in the response are dropped.
        SolidRecipe? solventRecipe =
            sample.SolidRecipes.FirstOrDefault(i => i.IngredientType == IngredientType.Solvent);

        if (solventRecipe is not null)
        {
            // Solvent comes back split across the corrected ingredients and is summed into one
            // figure. For example, ingredients with solvent amounts 5 and 7 set the solvent
            // concentration to 12.
            double solventAmount = recipeResult.IngredientAmounts.Sum(i => i.SolventAmount);
            solventRecipe.FormulationConcentration = solventAmount;
        }

        // The corrected sample has to be attached before CreateIntermediateResult, because that
        // call receives nonCheckingResult.
        nonCheckingResult.SetPredictedSample(sample);

        var intermediateResult =
            recipeCalcHelper.CreateIntermediateResult(nonCheckingResult, spectrumCondition);

        // These are assigned after creation, so the engine's predicted ΔE replaces any value the
        // helper set. Both fields get the same number, so no offset is applied.
        intermediateResult.DeltaE = recipeResult.PredictedDeltaE;
        intermediateResult.DeltaEWithOffset = recipeResult.PredictedDeltaE;

        intermediateResults.Add(intermediateResult);

        // Formulation and cost are calculated in place on the list, with the original physical
        // sample as the only entry of the sample array.
        recipeCalcHelper.CalculateFormulation(ingredientPrices, colorantSet, result.CalculationParameters,
            result.FormulationParameters, intermediateResults, new[] { result.PhysicalSample });

        return intermediateResults;
    }

    /// <summary>
    /// SOLID display takes the print-ready amount, and every other display type takes the basic ink
    /// amount. This check uses the result's INK_DISPLAY_TYPE, not the CQ enum that Correct reads.
    /// </summary>
    private void UpdateSolidRecipeAmountFromDto(SolidRecipe solidRecipe,
        IngredientAmountDto correctedIngredient,
        FormulationParameters formulationParameters)
    {
        if (formulationParameters.InkDisplayType == INK_DISPLAY_TYPE.SOLID)
        {
            solidRecipe.FormulationConcentration = correctedIngredient.PrintReadyAmount;
        }
        else
        {
            solidRecipe.FormulationConcentration = correctedIngredient.BasicInkAmount;
        }
    }
}
