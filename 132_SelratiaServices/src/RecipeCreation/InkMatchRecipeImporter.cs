/*
 * Turns an ink recipe save request into a stored result that holds a predicted sample, a measured
 * sample, a standard, a color-match template and combinatorics parameters. The only public entry
 * point, SaveInkRecipeAsync, calls CreateInkRecipeAsync. That method loads the substrate, the
 * colorant set and, if an id is given, a stored standard, then builds both samples through
 * CreateSample. CreateSample and CreateStandard get their spectrum conditions from the two
 * GetSpectrumCondition overloads. One formulation parameters object is passed to both samples and
 * to the template. A missing colorant set, display type, standard data, thickness or leftover
 * recipe throws, while unmatched ingredients and unknown custom property types are only logged and
 * skipped.
 */
using Selratia.Auth.Infrastructure.Extensions;
using Selratia.CustomProperties.Abstractions.PublishedLanguage;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.ColorantSetAggregate;
using Selratia.Domain.DbEntities.JobAggregate;
using Selratia.Domain.DbEntities.JobAggregate.CalculationParametersBlob;
using Selratia.Domain.DbEntities.JobAggregate.CombinatoricsParametersBlob;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.DbEntities.SampleAggregate.FormulationParametersBlob;
using Selratia.Domain.DbEntities.SampleAggregate.SampleBlob;
using Selratia.Domain.DomainMethods.SampleAggregate;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Computation;
using Selratia.Domain.Interfaces.Domain;
using Selratia.Domain.Interfaces.Factory;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Localization;
using Selratia.Domain.Tracking;
using Selratia.Framework.Interfaces;
using Selratia.Localization.Abstractions;
using Selratia.Services.Concerns.Abstractions.DTOs.Recipe;
using Selratia.Services.RecipeCreation.Mappers;
using Selratia.Spectrometer.Abstractions.Constants;
using Selratia.Spectrometer.Abstractions.Interfaces;
using System.Text;
using IngredientType = Selratia.Specify.Domain.Models.ColorantSetAggregate.IngredientType;
using VISCOSITY_UNIT = Selratia.Specify.Domain.Models.SampleAggregate.VISCOSITY_UNIT;

namespace Selratia.Services.RecipeCreation;

/// <summary>
/// Stateless apart from the injected services, so one instance can serve many imports; each call
/// builds its own entities and shares nothing between requests.
/// </summary>
public class InkMatchRecipeImporter(
    IColibriLoggerSingleton log,
    IDateTimeAdapter dateTimeAdapter,
    IRecipeSequenceFactory recipeFactory,
    ISampleFactory sampleFactory,
    ISolidRecipeFactory solidRecipeFactory,
    ISpectrumConditionFactory spectrumConditionFactory,
    ICalculationParametersFactory calculationParametersFactory,
    IStandardFactory standardFactory,
    IStandardRepository standardRepository,
    ISubstrateRepository substrateRepository,
    IIfrxImporterMeasurementFactory ifrxImporterMeasurementFactory,
    ICombinatoricsParametersFactory combinatoricsParametersFactory,
    IColormatchTemplateFactory colormatchTemplateFactory,
    IResultRepository resultRepository,
    IColibriClaimsPrincipalProvider colibriClaimsPrincipalProvider,
    IColorantSetWithoutCalibrationSamplesCache colorantSetWithoutCalibrationSamplesCache,
    ICombiParamConstraintFactory combiParamConstraintFactory,
    ICombiParamLeftoverFactory combiParamLeftoverFactory,
    ICombiParamLeftoverIngredientFactory combiParamLeftoverIngredientFactory,
    IColorCoordinateCalculator colorCoordinateCalculator,
    IInkCalibratedSubstrateParametersFactory inkCalibratedSubstrateParametersFactory,
    ICustomPropertyTypeCache customPropertyTypeCache,
    IInstrumentTypeService instrumentTypeService
)
{
    /// <summary>
    /// The timestamp is read once here and passed down, so the result, the samples and the
    /// measurements of one import share the same creation time. The return value is whatever the
    /// result repository's save yields.
    /// </summary>
    public async Task<int> SaveInkRecipeAsync(InkRecipeSaveRequestDto inkRecipe, CancellationToken ct = default)
    {
        ArgumentNullException.ThrowIfNull(inkRecipe);
        var now = dateTimeAdapter.UtcNow;
        var colibriResult = await CreateInkRecipeAsync(inkRecipe, now, ct);
        // The folder is set after the result is built, because the factory call that creates the
        // result does not take a folder.
        colibriResult.FolderOid = inkRecipe.FolderId;
        return await resultRepository.SaveAsync(colibriResult, ct);
    }

    /// <summary>
    /// Builds the result in a fixed order. The colorant set and formulation parameters come first,
    /// because every sample depends on them. Then come the standard, the thickness check, the
    /// measured sample, the template, the constraints and leftovers, and last the custom
    /// properties, which need the result's Oid.
    /// </summary>
    private async Task<Result> CreateInkRecipeAsync(InkRecipeSaveRequestDto inkRecipe, DateTime now, CancellationToken ct = default)
    {
        // Cancellation is checked only here; after this the token is honoured only by the awaited
        // repository and cache calls.
        ct.ThrowIfCancellationRequested();
        var substrate = await substrateRepository.GetSingleAsync(
            inkRecipe.SubstrateId ?? Guid.Empty,
            ct);
        var name = inkRecipe.Result.Name;
        var colorantSet = await colorantSetWithoutCalibrationSamplesCache.GetColorantSetByOidAsync(inkRecipe.ColorantSetId, ct);
        // A colorant set is required: its ingredients resolve every recipe line, and its default
        // viscosity and thickness feed the formulation parameters and the thickness.
        if (colorantSet == null)
        {
            throw new Exception($"ColorantSet '{inkRecipe.ColorantSetId}' not found.");
        }

        // When no substrate was found, the substrate factor passed in is null.
        var formulationParameters = Mappers.FormulationParametersMapper.MapFromDto(
            inkRecipe.FormulationParameters,
            substrate?.SubstrateFactor,
            colorantSet.DefaultViscosity,
            colorantSet.GetDefaultViscosityUnit(),
            null
        );
        // The display type is mandatory because it selects the amount type. That amount type
        // decides in CreateSample whether print-ready or basic ink amounts become the ingredient
        // quantities.
        var dt = formulationParameters.InkDisplayType ?? throw new Exception("InkDisplayType must be defined");
        var amountTypeEnum = AmountType.GetAmountTypeFromInkDisplayType(dt);

        // The predicted sample uses the batch-with-substrate-and-leftover sample type, while the
        // measured sample below uses the plain batch type. Both are built from the same
        // formulation parameters and leftovers.
        var sampleType = SAMPLE_TYPE.INK_BATCH_SUBSTRATE_AND_LEFTOVER;
        var sample = CreateSample(sampleType, inkRecipe.Result.PredictedIngredientAmounts,
            name, inkRecipe.Result.PredictedColor,
            inkRecipe.Result.PredictedColorRelativeThickness,
            colorantSet, substrate, now, formulationParameters, amountTypeEnum.Enum,
            inkRecipe.Result.Leftovers, inkRecipe.FormulationParameters.WeightMode);
        Standard standard;
        // A stored standard takes precedence over spectra sent in the request. The spectra are
        // only used to build a new standard when no standard Oid is given.
        if (inkRecipe.Result.StandardOid is not null)
        {
            var readStandard = await standardRepository.GetSingleAsync(inkRecipe.Result.StandardOid.Value, ct);
            if (readStandard is null)
            {
                throw new Exception($"Could not find standard '{inkRecipe.Result.StandardOid.Value}' on recipe '{inkRecipe.Result.Name}'.");
            }
            standard = readStandard;
        }
        else
        {
            // With neither a standard Oid nor standard spectra there is nothing to build a
            // standard from. The localized message is logged before it is thrown.
            if (inkRecipe.Result.StandardSpectra == null)
            {
                var errorMessage = string.Format(LiteralsResx.ERRORin0No1SpectrumAvailableInInkRecipe,
                    name, CustomizedLiterals.Standard);
                log.Error(errorMessage);
                throw new Exception(errorMessage);
            }
            standard = CreateStandard(inkRecipe, now);
        }
        // The product is nullable and has no value when the colorant set has no default thickness.
        // For example, a relative thickness of 1.5 and a default thickness of 2 give 3.
        var thickness = inkRecipe.Result.PredictedColorRelativeThickness * colorantSet.DefaultThickness;
        // The result factory needs a concrete thickness value, so an unknown thickness stops the
        // import before any further objects are built.
        if (thickness == null)
        {
            throw new InvalidOperationException("Unknown thickness.");
        }
        var measuredSample = CreateSample(SAMPLE_TYPE.INK_BATCH, inkRecipe.Result.MeasuredIngredientAmounts,
            name, inkRecipe.Result.MeasuredColor,
            inkRecipe.Result.PredictedColorRelativeThickness,
            colorantSet, substrate, now, formulationParameters, amountTypeEnum.Enum,
            inkRecipe.Result.Leftovers, inkRecipe.FormulationParameters.WeightMode);

        var colorMatchTemplate = colormatchTemplateFactory.Create(colorantSet);
        colorMatchTemplate.FormulationParameters = formulationParameters;
        var calcParameters = calculationParametersFactory.CreateEmpty();
        // Ink-calibrated substrate parameters are only attached when a substrate was loaded and
        // the request also carries a substrate id. Otherwise the calculation parameters stay as
        // created empty.
        if (substrate is not null)
        {
            if (inkRecipe.SubstrateId is not null)
            {
                // A missing illuminant becomes 0. A missing or non-numeric observer becomes 0: for
                // example, "10" parses to 10, and "abc" or null gives 0.
                var stdIllu = inkRecipe.Substrate?.Illuminant == null ? 0 : StdIlluminant.FromString(inkRecipe.Substrate.Illuminant).Enum;
                var observerInt = inkRecipe.Substrate?.Observer == null ? 0 : int.TryParse(inkRecipe.Substrate.Observer, out var stdObs) ? stdObs : 0;
                var observerEnum = inkRecipe.Substrate?.Observer == null ? (StdObserver.TryGetFromInt(0)).Enum : (StdObserver.TryGetFromInt(observerInt)).Enum;
                InkCalibratedSubstrateParameters inkCalibratedSubstrateParameters = inkCalibratedSubstrateParametersFactory.Create(
                    inkRecipe.SubstrateId,
                    inkRecipe.Substrate?.Name,
                    inkRecipe.Substrate?.Spectrum,
                    stdIllu,
                    observerEnum,
                    inkRecipe.Substrate?.StartWavelength ?? 0,
                    inkRecipe.Substrate?.StepSize ?? 0,
                    GeometryEnumExtensions.ToSpecularGeometryType(GeometryEnumExtensions.GetGeometry(inkRecipe.Substrate?.Geometry ?? string.Empty)).GetTypeEnum(),
                    inkRecipe.Substrate?.CieL ?? 0,
                    inkRecipe.Substrate?.CieA ?? 0,
                    inkRecipe.Substrate?.CieB ?? 0,
                    inkRecipe.Substrate?.CieC ?? 0,
                    inkRecipe.Substrate?.CieH ?? 0,
                    inkRecipe.Substrate?.Filter
                );
                calcParameters.InkCalibratedSubstrateParameters = inkCalibratedSubstrateParameters;
            }
        }
        colorMatchTemplate.CalculationParameters = calcParameters;
        // The combinatorics parameters start with no constraints, and the request's relative
        // constraints and leftovers are appended to its lists below.
        var combiParam = combinatoricsParametersFactory.Create(colorantSet, []);
        foreach (var inkRecipeRelativeConstraint in inkRecipe.Result.RelativeIngredientConstraints)
        {
            // The baseline type is translated to its domain enum, and the bounds and value are
            // taken over as given.
            var combiParamConstraint = combiParamConstraintFactory.Create(
            inkRecipeRelativeConstraint.IngredientId,
            inkRecipeRelativeConstraint.RelativeValueConstraint.LowerBound,
            inkRecipeRelativeConstraint.RelativeValueConstraint.UpperBound,
            inkRecipeRelativeConstraint.RelativeValueConstraint.Value,
            RelativeValueConstraintEnumMapper.MapDtoToDomain(inkRecipeRelativeConstraint.BaselineType)
            );
            combiParam.Constraints.Add(combiParamConstraint);
        }
        // Leftovers appear twice: here as combinatorics leftovers with their own ingredient lists,
        // and in CreateSample as recipe lines matched by Oid.
        foreach (var inkLeftoverDto in inkRecipe.Result.Leftovers)
        {
            // A leftover without a recipe aborts the whole import, because its ingredients cannot
            // be listed.
            if (inkLeftoverDto.Recipe == null)
            {
                throw new Exception($"Leftover {inkLeftoverDto.Name} has no recipe. (Oid: {inkLeftoverDto.InkMatchLeftoverOid}");
            }
            var combiParamLeftover = combiParamLeftoverFactory.Create(
                inkLeftoverDto.InkMatchLeftoverOid,
                inkLeftoverDto.Amount,
                inkLeftoverDto.Location
            );
            // Each leftover ingredient is created with the leftover's Oid, so the leftover must be
            // created first.
            combiParamLeftover.AddIngredients(inkLeftoverDto.Recipe.Ingredients
                .Select(i =>
                    combiParamLeftoverIngredientFactory.Create(combiParamLeftover.Oid,
                        i.ColorantSetIngredientOid, i.Quantity)));
            combiParam.Leftovers.Add(combiParamLeftover);
        }

        // The predicted sample becomes the first sequence of an approved ink recipe. The measured
        // sample is attached afterwards as the physical sample.
        var colibriResult = recipeFactory.CreateFirstSequenceWithPredictedSample(
                name, string.Empty, now,
                colorMatchTemplate,
                colorantSet,
                combiParam,
                colibriClaimsPrincipalProvider.ClaimsPrincipal.UserId(),
                thickness.Value,
                substrate,
                standard,
                sample,
                RESULT_LIFECYCLE_STATUS.APPROVED,
                RECIPE_TYPE.INK_RECIPE);
        colibriResult.SetPhysicalSample(measuredSample);
        colibriResult.ResultType = (int)RESULT_TYPE.INK_COORDINATES_CAUGHT_NOT_REMAKEABLE;
        // The guard skips the property-type cache lookup when the request has no custom
        // properties.
        if (inkRecipe.RecipeCustomProperties.Count > 0)
        {
            var propertyTypes = await customPropertyTypeCache.GetPropertyTypesAsync(ct);
            foreach (var custom in inkRecipe.RecipeCustomProperties)
            {
                // Values whose type id is unknown are dropped with a warning instead of failing
                // the import. If a type id appears twice, the later value overwrites the earlier
                // one.
                if (!propertyTypes.TryGetValue(custom.PropertyTypeId, out var propertyType))
                {
                    log.Warn($"Custom property type '{custom.PropertyTypeId}' not found; skipping value for recipe '{inkRecipe.Result.Name}'.");
                    continue;
                }
                var domainValue = new DomainCustomProperty(custom.Value ?? string.Empty, propertyType);
                // The value is tied to the result's Oid, which already exists because the result
                // was created above.
                domainValue.RecordOid = colibriResult.Oid;
                colibriResult.CustomProperties[custom.PropertyTypeId] = domainValue;
            }
        }
        return colibriResult;
    }

    private Standard CreateStandard(InkRecipeSaveRequestDto inkRecipeDto, DateTime now)
    {
        // The null-forgiving operator holds because this method is only called after the caller
        // has checked that the standard spectra are not null.
        var standardSpectra = inkRecipeDto.Result.StandardSpectra!;
        var standardSpectrumCondition = GetSpectrumCondition(inkRecipeDto.Result.Name, standardSpectra);
        // The standard gets a single measurement built from the standard spectrum, with the same
        // spectrum condition rules as the samples.
        var standardMeasurement = ifrxImporterMeasurementFactory.Create(
            standardSpectrumCondition,
            [standardSpectra.Data],
            null,
            now);

        // Two timestamps are passed: the import's shared time and a fresh reading of the clock.
        var standard = standardFactory.Create(
            string.Empty,
            inkRecipeDto.Result.StandardName,
            string.Empty,
            now,
            dateTimeAdapter.UtcNow,
            SampleLifeCycleStatus.Approved,
            [standardMeasurement], null, null, null, null, ColorimetrySampleType.DEFAULT.Code, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null);
        return standard;
    }

    /// <summary>
    /// Builds one sample from the per-ingredient amounts. Each line becomes a solid recipe, either
    /// a colorant set ingredient or a leftover; the three amount kinds are summed for the batch
    /// amount and the solvent; and the shared formulation parameters are updated at the end.
    /// </summary>
    private Sample CreateSample(SAMPLE_TYPE type, IList<InkIngredientAmountDto> ingredientAmounts, string recipeName,
        InkSpectralDataDto inkSpectralDataDto,
        double relativeThickness, ColorantSet colorantSet, Substrate? substrate, DateTime now, FormulationParameters formulationParameters,
        AmountTypeEnum amountTypeEnum, IList<InkLeftoverDto> leftoverDtos, string inkWeightMode)
    {
        var spectrumCondition = GetSpectrumCondition(recipeName, inkSpectralDataDto);
        var measurement = ifrxImporterMeasurementFactory.Create(
            spectrumCondition,
            [inkSpectralDataDto.Data],
            null,
            now);
        var solidRecipes = new List<SolidRecipe>();
        var printReadyAmountSum = 0d;
        var basicInkAmountSum = 0d;
        var solventAmountSum = 0d;
        // Decides for the whole sample whether print-ready amounts or basic ink amounts are used
        // as quantities and as the batch amount.
        var importOnPrintReadyValuesOnly = amountTypeEnum == AmountTypeEnum.PrintReadyInk;
        // Leftovers are indexed by Oid so a recipe line can be matched to a leftover. Duplicate
        // leftover Oids make ToDictionary throw.
        var leftoverByOid = leftoverDtos.ToDictionary(l => l.InkMatchLeftoverOid, l => l);

        for (var i = 0; i < ingredientAmounts.Count; i++)
        {
            // The sums are updated before the ingredient is matched, so lines that are skipped
            // below still count toward the batch amount and the solvent total.
            var inkIngredientAmountDto = ingredientAmounts.ElementAt(i);
            var printReadyAmount = inkIngredientAmountDto.PrintReadyAmount;
            var basicInkAmount = inkIngredientAmountDto.BasicInkAmount;
            solventAmountSum += inkIngredientAmountDto.SolventAmount;
            basicInkAmountSum += basicInkAmount;
            printReadyAmountSum += printReadyAmount;
            // For example, a line with print-ready 15 and basic 10 gets a quantity of 15 in
            // print-ready mode and 10 otherwise.
            var factor = importOnPrintReadyValuesOnly ? printReadyAmount : basicInkAmount;
            // Lines are matched to the colorant set first and to leftovers second, so an Oid found
            // in both is treated as a colorant set ingredient.
            var coli = colorantSet.ColorantSetIngredient
                .FirstOrDefault(o => o.IngredientOid == inkIngredientAmountDto.IngredientOid)?.Ingredient;
            SolidRecipe solidRecipe;
            if (coli != null)
            {
                solidRecipe = solidRecipeFactory.Create(
                    i + 1, // sample index starts at 1
                    coli,
                    formulationParameters,
                    null,
                    factor,
                    0,
                    true,
                    "",
                    // default ReduceAbsoluteAmountOfOtherIngredient for new imports, otherwise tinting base will be dropped
                    true
                );
            }
            else if (leftoverByOid.TryGetValue(inkIngredientAmountDto.IngredientOid, out var leftoverDto))
            {
                // Missing RGB components count as 0 when the preview color for the leftover is
                // computed.
                var rgb = colorCoordinateCalculator.GetRgb(leftoverDto.SampleRgb?.R ?? 0, leftoverDto.SampleRgb?.G ?? 0, leftoverDto.SampleRgb?.B ?? 0);
                var colorPreview = colorCoordinateCalculator.ColorPreviewForIngredient(rgb);

                solidRecipe = solidRecipeFactory.Create(
                    i + 1,
                    leftoverDto.InkMatchLeftoverOid,
                    IngredientType.Leftover,
                    leftoverDto.Name,
                    null,
                    null,
                    null,
                    null,
                    factor,
                    0,
                    leftoverDto.Viscosity?.Amount,
                    null,
                    null,
                    Map(leftoverDto.Viscosity?.Unit),
                    null,
                    null,
                    true,
                    colorPreview,
                    "",
                    null,
                    null,
                    "",
                    "",
                    "",
                    true,
                    null,
                    null,
                    null,
                    null,
                    null
                );
            }
            else
            {
                // An ingredient found in neither the colorant set nor the leftovers is only
                // logged. The line is left out of the sample and the import goes on.
                var caughtNullMapping = new StringBuilder();
                caughtNullMapping.AppendLine(LiteralsResx.MAPPINGERROR);
                caughtNullMapping.AppendLine(string.Format(LiteralsResx.Ingredient0NotFoundInColorantSetWhitespacesAndUpperLowerCaseIgnored, inkIngredientAmountDto.IngredientOid));
                var error = caughtNullMapping.ToString();
                log.Error(error);
                continue;
            }
            solidRecipes.Add(solidRecipe);
        }

        // The solvent is added to the basic sum. For example, basic amounts 10 and 20 with solvent
        // 5 and 5 give 40, while print-ready amounts 15 and 30 give 45.
        basicInkAmountSum += solventAmountSum;

        var defaultThickness = colorantSet.DefaultThickness;
        // The thickness stays null when the colorant set has no default thickness; here that is
        // passed on to the sample rather than rejected.
        var thickness = (double?)defaultThickness * relativeThickness;

        var sample = sampleFactory.Create(
            type,
            "",
            recipeName,
            string.Empty,
            now,
            now,
            SampleLifeCycleStatus.GetStatusOrDefault(SampleLifeCycleStatusEnum.Approved),
            [measurement],
            substrate,
            COLORIMETRY_SAMPLE_TYPE.COATED,
            solidRecipes,
            null,
            thickness,
            null,
            null,
            null,
            null,
            false,
            null,
            false,
            null,
            null,
            FORMULATION_TYPE.MultiColor,
            false,
            null,
            null,
            new BlobSample(),
            null
        );

        // only add solvent for non-print-ready measured values because the measured solutions are in print-ready (PR) format, and Colibri internal calculation is based on italic PR-imports
        if (!importOnPrintReadyValuesOnly)
        {
            sample.AddSolvent();
            // SingleOrDefault throws if the sample holds more than one solvent line. If it holds
            // none, the recipe-specific exception is thrown instead.
            var solvent = sample.GetOrderedSolidRecipes().SingleOrDefault(i => i.GetIngredientType() == IngredientType.Solvent)
                          ?? throw new Exception($"Could not find solvent for recipe '{recipeName}'");
            // The solvent gets the summed solvent amounts of all lines, including lines that were
            // skipped.
            solvent.SetAmount(solventAmountSum, AmountTypeEnum.NORMAL);
        }
        // Falls back to the recipe name when the factory left the sample without a usable name.
        if (string.IsNullOrWhiteSpace(sample.Name))
        {
            sample.Name = recipeName;
        }
        sample.Rearrange();

        // In the example above the batch amount is 45 in print-ready mode and 40 otherwise.
        sample.BatchAmount = importOnPrintReadyValuesOnly ? printReadyAmountSum : basicInkAmountSum; // note: after permformiing sample.Rearrange().
        // These calls change the formulation parameters passed in, which the caller reuses for the
        // second sample and the template. Each CreateSample call resets the amounts and sets the
        // weight mode again.
        formulationParameters.SetAllAmounts(0);
        formulationParameters.SetWeightMode(MapWeightMode(inkWeightMode));
        return sample;
    }

    /// <summary>
    /// Matching is exact and case-sensitive. A missing mode counts as weight of total, and any
    /// other text throws after the sample has already been built.
    /// </summary>
    private static WeightMode MapWeightMode(string inkWeightMode) => inkWeightMode switch
    {
        null => WeightMode.WeightOfTotal,
        "AbsoluteTotal" => WeightMode.WeightOfTotal,
        "AbsoluteInks" => WeightMode.WeightOfInks,
        _ => throw new ArgumentOutOfRangeException(nameof(inkWeightMode), inkWeightMode, "Unknown InkWeightMode value.")
    };

    /// <summary>
    /// Translates each leftover viscosity unit to the sample viscosity unit with the matching name.
    /// A missing unit stays null, and any value not listed throws.
    /// </summary>
    private VISCOSITY_UNIT? Map(LeftoverViscosityUnitEnum? value) => value switch
    {
        null => null,
        LeftoverViscosityUnitEnum.PAS => VISCOSITY_UNIT.Pas,
        LeftoverViscosityUnitEnum.DIN_EN_ISO_2431_SEC => VISCOSITY_UNIT.DIN_EN_ISO_2431_SEC,
        LeftoverViscosityUnitEnum.DIN_Cup_4 => VISCOSITY_UNIT.DIN_Cup_4,
        LeftoverViscosityUnitEnum.DIN_53214_SEC => VISCOSITY_UNIT.DIN_53214_SEC,
        LeftoverViscosityUnitEnum.PAS_S => VISCOSITY_UNIT.PAS_S,
        LeftoverViscosityUnitEnum.PAS_M => VISCOSITY_UNIT.PAS_M,
        LeftoverViscosityUnitEnum.POISE => VISCOSITY_UNIT.POISE,
        LeftoverViscosityUnitEnum.CST => VISCOSITY_UNIT.cSt,
        LeftoverViscosityUnitEnum.Ford_Cup_4 => VISCOSITY_UNIT.Ford_Cup_4,
        LeftoverViscosityUnitEnum.ISO2431_3_SEC => VISCOSITY_UNIT.ISO2431_3_SEC,
        LeftoverViscosityUnitEnum.ISO2431_4_SEC => VISCOSITY_UNIT.ISO2431_4_SEC,
        LeftoverViscosityUnitEnum.ISO5_SEC => VISCOSITY_UNIT.ISO5_SEC,
        LeftoverViscosityUnitEnum.ISO6_SEC => VISCOSITY_UNIT.ISO6_SEC,
        LeftoverViscosityUnitEnum.mPas => VISCOSITY_UNIT.mPas,
        _ => throw new ArgumentOutOfRangeException(nameof(value), value, "Unknown enum value.")
    };

    /// <summary>
    /// Builds a spectrum condition from the DTO's text fields, with missing text replaced by empty
    /// strings. The spectrum format comes from the number of data values.
    /// </summary>
    private SpectrumCondition GetSpectrumCondition(string recipeName, InkSpectralDataDto inkSpectralDataDto)
    {
        ArgumentNullException.ThrowIfNull(inkSpectralDataDto);

        var geometry = GeometryEnumExtensions.GetGeometry(inkSpectralDataDto.Geometry);
        var inkInstrumentSerialNumber = inkSpectralDataDto.InstrumentSerialNumber ?? "";
        var inkInstrumentType = inkSpectralDataDto.InstrumentType ?? "";
        var dataLength = inkSpectralDataDto.Data.Length;
        var physicalFilter = inkSpectralDataDto.PhysicalFilter ?? "";
        var ourSpectrumFormatType = SpectrumFormat.GetSpectrumFormatByValuesCount(dataLength);
        // An unrecognized number of values does not fail the import: a localized warning naming
        // the count and the recipe is logged, and the wildcard format is used instead.
        if (ourSpectrumFormatType == null)
        {
            var warnSpectrumFormat = new StringBuilder();
            warnSpectrumFormat.AppendLine(LiteralsResx.ErrorInSpectrumFormat);
            warnSpectrumFormat.AppendLine(string.Format(LiteralsResx.SpectrumFormatFromInk, dataLength, recipeName));
            log.Warn(warnSpectrumFormat);

            ourSpectrumFormatType = SpectrumFormat.Wildcard;
        }
        var spectrumCondition = GetSpectrumCondition(geometry, ourSpectrumFormatType, inkInstrumentType, inkInstrumentSerialNumber, physicalFilter);
        return spectrumCondition;
    }

    /// <summary>
    /// Turns the parsed values into a spectrum condition marked as predicted. Geometry, physical
    /// filter and cutoff, and instrument type are converted to the internal types first.
    /// </summary>
    private SpectrumCondition GetSpectrumCondition(
        GeometryEnum inkGeometry,
        SpectrumFormat ourSpectrumFormatType,
        string inkInstrumentType,
        string inkSerialNumber,
        string physicalFilter)
    {
        var ourGeometry = GeometryEnumExtensions.ToSpecularGeometryType(inkGeometry);
        var physicalFilterInternal = InkRecipePhysicalFilter.ToFilterTypeCombined(physicalFilter);
        // An empty instrument type maps to UNKNOWN without querying the service; otherwise the
        // service picks the closest known type.
        var instrumentType = string.IsNullOrEmpty(inkInstrumentType) ? InstrumentType.UNKNOWN : instrumentTypeService.GetClosestInstrumentType(inkInstrumentType);
        var spectrumCondition = spectrumConditionFactory.Create(
            ourSpectrumFormatType,
            ourGeometry,
            SpectrumOriginType.Predicted,
            instrumentType,
            inkSerialNumber,
            null,
            physicalFilterInternal.Filter,
            physicalFilterInternal.FilterCutoff,
            null,
            instrumentType.GuessBandpassCorrectedState()
        );
        return spectrumCondition;
    }
}
