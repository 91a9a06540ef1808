using Selratia.Domain;
using Selratia.Domain.Abstractions.Tracking;
using Selratia.Domain.Constants;
using Selratia.Domain.DomainMethods.SampleAggregate;
using Selratia.Domain.DbEntities.ColorantSetAggregate;
using Selratia.Domain.DbEntities.FolderAggregate;
using Selratia.Domain.DbEntities.JobAggregate;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.DbEntities.SampleAggregate.FormulationParametersBlob;
using Selratia.Domain.DbEntities.SampleAggregate.SampleBlob;
using Selratia.Domain.Exceptions;
using Selratia.Domain.ExecutionContexts;
using Selratia.Domain.Extensions;
using Selratia.Domain.ImportExport.Ifsx;
using Selratia.Domain.ImportExport.InkFormulation;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Domain;
using Selratia.Domain.Interfaces.Computation;
using Selratia.Domain.Interfaces.Factory;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Interfaces.Services.ImportExport;
using Selratia.Domain.Tuples;
using Selratia.Framework;
using Selratia.Framework.Architecture;
using Selratia.Framework.Logging;
using Selratia.Localization.Abstractions;
using Selratia.Framework.DependencyInjection;
using Selratia.Domain.Localization;
using Selratia.Specify.Domain.Models.ColorantSetAggregate;
using Selratia.Specify.Domain.Models.SampleAggregate;
using Selratia.Spectrometer.Abstractions.Constants;
using Selratia.Auth.Infrastructure.Extensions;
using Selratia.Framework.StringUtils;
using Selratia.Permissions;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Substrate = Selratia.Domain.DbEntities.SampleAggregate.Substrate;
using Spectrum = Selratia.Domain.DbEntities.SampleAggregate.Spectrum;
using IfsxSubstrate = Selratia.Domain.ImportExport.Ifsx.Substrate;
using IfsxSpectrum = Selratia.Domain.ImportExport.Ifsx.Spectrum;

namespace Selratia.Services.ImportExport.Ifsx;

/// <summary>
/// The class keeps no per-import state in fields. Every cache of ingredients, substrates, spectrum
/// conditions and instrument types is created inside a call and passed down as a parameter. The
/// injected services and one constant are the only members, so two import calls never share a
/// cache.
/// </summary>
public class IfsxColorantSetImporter : IIfsxColorantSetImporter
{
	private readonly IColibriLoggerSingleton log;

	private readonly IColorantSetRepository colorantSetRepository;

	private readonly IStandardRepository standardRepository;

	private readonly ISubstrateRepository substrateRepository;

	private readonly ISpectrumHelper spectrumHelper;

	private readonly IOpticalDataCalculator opticalDataCalculator;

	private readonly IColorGroupService colorGroupService;

	private readonly IThicknessDefinitionRepository thicknessDefinitionRepository;

	private readonly IThicknessDefinitionFactory thicknessDefinitionFactory;

	private readonly IColorantSetFactory colorantSetFactory;

	private readonly ISubstrateFactory substrateFactory;

	private readonly ISpectrumConditionFactory spectrumConditionFactory;

	private readonly IStandardFactory standardFactory;

	private readonly IFormulationService formulationService;

	private readonly IInkFormulationService inkFormulationService;

	private readonly IFormulationParametersFactory formulationParametersFactory;

	private readonly IParallelOptionsProvider parallelOptionsProvider;

	private readonly IIngredientFactory ingredientFactory;

	private readonly ISolidRecipeFactory solidRecipeFactory;

	private readonly IIfrxImporterMeasurementFactory measurementFactory;

	private readonly IColorantSetPreviewCalculator colorantSetPreviewCalculator;

	private readonly IIfDateTimeParser ifDateTimeParser;

	private readonly ISampleFactory sampleFactory;

	private readonly IResultRepository resultRepository;

	private readonly IColormatchTemplateFactory colormatchTemplateFactory;

	private readonly IObjectFactory objectFactory;

	private readonly IColorCoordinateCalculator colorCoordinateCalculator;

	/// <summary>
	/// Lower bound sent with every ranged progress report. GetProgress(int,int,string) pairs it
	/// with the caller's step counter and maximum.
	/// </summary>
	private const int ProgressMin = 0;

	/// <summary>
	/// Only stores the injected services, with no null checks and no other work. The factories and
	/// repositories are used later by the import methods.
	/// </summary>
	public IfsxColorantSetImporter(
		IColorantSetRepository colorantSetRepository,
		IStandardRepository standardRepository,
		ISubstrateRepository substrateRepository,
		ISpectrumHelper spectrumHelper,
		IColorGroupService colorGroupService,
		IOpticalDataCalculator opticalDataCalculator,
		IThicknessDefinitionRepository thicknessDefinitionRepository,
		IThicknessDefinitionFactory thicknessDefinitionFactory,
		IColorantSetFactory colorantSetFactory,
		IColibriLoggerSingleton log,
		ISubstrateFactory substrateFactory,
		ISpectrumConditionFactory spectrumConditionFactory,
		IStandardFactory standardFactory,
		IFormulationService formulationService,
		IFormulationParametersFactory formulationParametersFactory,
		IParallelOptionsProvider parallelOptionsProvider,
		IIngredientFactory ingredientFactory,
		ISolidRecipeFactory solidRecipeFactory,
		IIfrxImporterMeasurementFactory measurementFactory,
		IColorantSetPreviewCalculator colorantSetPreviewCalculator,
		IIfDateTimeParser ifDateTimeParser,
		ISampleFactory sampleFactory,
		IResultRepository resultRepository,
		IColormatchTemplateFactory colormatchTemplateFactory,
		IInkFormulationService inkFormulationService,
		IObjectFactory objectFactory,
		IColorCoordinateCalculator colorCoordinateCalculator)
	{
		this.colorantSetRepository = colorantSetRepository;
		this.standardRepository = standardRepository;
		this.substrateRepository = substrateRepository;
		this.spectrumHelper = spectrumHelper;
		this.colorGroupService = colorGroupService;
		this.opticalDataCalculator = opticalDataCalculator;
		this.thicknessDefinitionRepository = thicknessDefinitionRepository;
		this.thicknessDefinitionFactory = thicknessDefinitionFactory;
		this.colorantSetFactory = colorantSetFactory;
		this.log = log;
		this.substrateFactory = substrateFactory;
		this.spectrumConditionFactory = spectrumConditionFactory;
		this.standardFactory = standardFactory;
		this.formulationService = formulationService;
		this.formulationParametersFactory = formulationParametersFactory;
		this.parallelOptionsProvider = parallelOptionsProvider;
		this.ingredientFactory = ingredientFactory;
		this.solidRecipeFactory = solidRecipeFactory;
		this.measurementFactory = measurementFactory;
		this.colorantSetPreviewCalculator = colorantSetPreviewCalculator;
		this.ifDateTimeParser = ifDateTimeParser;
		this.sampleFactory = sampleFactory;
		this.resultRepository = resultRepository;
		this.colormatchTemplateFactory = colormatchTemplateFactory;
		this.inkFormulationService = inkFormulationService;
		this.objectFactory = objectFactory;
		this.colorCoordinateCalculator = colorCoordinateCalculator;
	}

	/// <summary>
	/// Scans the assortments in order and returns the first thickness it can parse, as a (value,
	/// unit) pair. Within one data block, the ThicknessObject lists of all Thickness entries are
	/// tried first, each object with its own Unit. Only if none of them parses does the block fall
	/// back to the Default text of its first Thickness entry, paired with the unit from the block's
	/// ThicknessType. Example: objects whose thickness text fails to parse and a Default of "1.5"
	/// give (1.5, block unit). A null document or no parsable candidate gives null.
	/// </summary>
	public Tuple<double, ThicknessUnit> TryGetThicknessInformation(InkFormulation ifsx)
	{
		if (ifsx?.Assortment == null)
		{
			return null;
		}
		InkFormulationAssortment[] assortment = ifsx.Assortment;
		for (int i = 0; i < assortment.Length; i++)
		{
			if (assortment[i]?.AssortmentData == null)
			{
				continue;
			}
			InkFormulationAssortmentAssortmentData[] assortmentData = assortment[i].AssortmentData;
			foreach (InkFormulationAssortmentAssortmentData inkFormulationAssortmentAssortmentData in assortmentData)
			{
				if (inkFormulationAssortmentAssortmentData?.Thickness == null)
				{
					continue;
				}
				// Unit of the block-level ThicknessType, used only for the Default fallback below.
				// The ...OrDefault lookup means an unrecognised unit string does not throw.
				ThicknessUnit unit = InkFormulationThicknessType.FromInkFormulationUnitStringOrDefault(inkFormulationAssortmentAssortmentData.ThicknessType).Unit;
				InkFormulationAssortmentAssortmentDataThickness[] thickness = inkFormulationAssortmentAssortmentData.Thickness;
				foreach (InkFormulationAssortmentAssortmentDataThickness inkFormulationAssortmentAssortmentDataThickness in thickness)
				{
					if (inkFormulationAssortmentAssortmentDataThickness?.ThicknessObject == null)
					{
						continue;
					}
					double objectThickness;
					foreach (InkFormulationAssortmentAssortmentDataThicknessThicknessObject inkFormulationAssortmentAssortmentDataThicknessThicknessObject in inkFormulationAssortmentAssortmentDataThickness.ThicknessObject)
					{
						ThicknessUnit objectUnit = InkFormulationThicknessType.FromInkFormulationUnitStringOrDefault(inkFormulationAssortmentAssortmentDataThicknessThicknessObject.Unit).Unit;
						// The first object whose Thickness parses wins at once, even if later
						// objects or blocks hold other values.
						if (FloatingPointExtensions.TryParseInvariant(inkFormulationAssortmentAssortmentDataThicknessThicknessObject.Thickness, out objectThickness))
						{
							return new Tuple<double, ThicknessUnit>(objectThickness, objectUnit);
						}
					}
				}
				// Reached only after every ThicknessObject of this block has failed. Only the
				// first Thickness entry's Default is consulted, even when later entries have one.
				if (FloatingPointExtensions.TryParseInvariant(inkFormulationAssortmentAssortmentData.Thickness.FirstOrDefault()?.Default, out double defaultThickness))
				{
					return new Tuple<double, ThicknessUnit>(defaultThickness, unit);
				}
			}
		}
		return null;
	}

	/// <summary>
	/// Maps the position of each named assortment in the Assortment array to the name in its first
	/// header. Nameless assortments are logged and skipped, so keys can have gaps: names at
	/// positions 0 and 2 only give keys 0 and 2. These are the same positions that
	/// TransformInkFormulationToColorantSets counts for onlyImportColorantSetWithIndex, so a key
	/// can be passed back there to import one set. Duplicate names only produce a warning and are
	/// still added, because only the key has to be unique.
	/// </summary>
	public Dictionary<int, string> GetIndexAndNameOfColorantSets(InkFormulation inkFormulation)
	{
		Dictionary<int, string> dictionary = new Dictionary<int, string>();
		for (int i = 0; i < inkFormulation.Assortment.Length; i++)
		{
			InkFormulationAssortment inkFormulationAssortment = inkFormulation.Assortment[i];
			// Header.Length is read directly, so Header must be non-null here. An assortment
			// counts as nameless only when the array is empty or the first name is empty.
			if (inkFormulationAssortment.Header.Length == 0 || string.IsNullOrEmpty(inkFormulationAssortment.Header[0].Name))
			{
				log.Warn("InkForm Assortment has no Name");
				continue;
			}
			if (dictionary.ContainsValue(inkFormulationAssortment.Header[0].Name))
			{
				log.Warn("InkForm Assortment duplicate Name");
			}
			dictionary.Add(i, inkFormulationAssortment.Header[0].Name);
		}
		return dictionary;
	}

	/// <summary>
	/// Returns the spectrum condition of the first calibration sample colour whose Measurement1
	/// over-white value yields a spectrum. It walks assortments, data blocks, sample groups and
	/// calib samples in order. fallbackSpectrumCondition fills in the geometry, gloss, filter and
	/// instrument details the document leaves open. The caches are local, so nothing is reused
	/// between calls. Progress is passed as null, so a failed spectrum-format lookup is only
	/// logged. Returns null when nothing usable is found.
	/// </summary>
	public SpectrumCondition TryGetSpectrumConditions(InkFormulation ifsx, SpectrumCondition fallbackSpectrumCondition)
	{
		if (ifsx?.Assortment == null)
		{
			return null;
		}
		ConcurrentDictionary<Guid, SpectrumCondition> spectrumConditionCache = new ConcurrentDictionary<Guid, SpectrumCondition>();
		ConcurrentDictionary<string, InstrumentType> ifsxInstrumentTypeCache = new ConcurrentDictionary<string, InstrumentType>();
		InkFormulationAssortment[] assortment = ifsx.Assortment;
		for (int i = 0; i < assortment.Length; i++)
		{
			if (assortment[i]?.AssortmentData == null)
			{
				continue;
			}
			foreach (InkFormulationAssortmentAssortmentData inkFormulationAssortmentAssortmentData in assortment[i].AssortmentData)
			{
				if (inkFormulationAssortmentAssortmentData?.Samples == null)
				{
					continue;
				}
				foreach (InkFormulationAssortmentAssortmentDataSamples inkFormulationAssortmentAssortmentDataSamples in inkFormulationAssortmentAssortmentData.Samples)
				{
					if (inkFormulationAssortmentAssortmentDataSamples?.CalibSamples == null)
					{
						continue;
					}
					InkFormulationAssortmentAssortmentDataSamplesCalibSamplesCalibSample[] calibSamples = inkFormulationAssortmentAssortmentDataSamples.CalibSamples;
					foreach (InkFormulationAssortmentAssortmentDataSamplesCalibSamplesCalibSample inkFormulationAssortmentAssortmentDataSamplesCalibSamplesCalibSample in calibSamples)
					{
						if (inkFormulationAssortmentAssortmentDataSamplesCalibSamplesCalibSample.SampleColor == null)
						{
							continue;
						}
						foreach (InkFormulationAssortmentAssortmentDataSamplesCalibSamplesCalibSampleSampleColor sampleColor in inkFormulationAssortmentAssortmentDataSamplesCalibSamplesCalibSample.SampleColor)
						{
							// Only the first Measurement1 and its first MeasurementValue are read.
							// That value is the over-white measurement that the rest of the
							// importer also uses.
							MeasurementValue inkFormMeasurementValueOverWhite = sampleColor?.Measurement1?.FirstOrDefault()?.MeasurementValue?.FirstOrDefault();
							if (inkFormMeasurementValueOverWhite != null)
							{
								double[] overWhiteSpectrum = TryTransformInkFormulationMeasurementValue(inkFormMeasurementValueOverWhite);
								if (overWhiteSpectrum != null)
								{
									SpectrumCondition spectrumConditionFromCacheOrCreateNew = GetSpectrumConditionFromCacheOrCreateNew(fallbackSpectrumCondition, spectrumConditionCache, ifsxInstrumentTypeCache, null, inkFormMeasurementValueOverWhite, overWhiteSpectrum);
									// Null means the spectrum length matched no known format. The
									// search then goes on with the next sample colour instead of
									// giving up.
									if (spectrumConditionFromCacheOrCreateNew != null)
									{
										return spectrumConditionFromCacheOrCreateNew;
									}
								}
							}
						}
					}
				}
			}
		}
		return null;
	}

	/// <summary>
	/// Tells whether the colorants carry viscosity calibration data. It sums every non-blank,
	/// parsable Viscosity over all colorants of all assortments. Small values do not count, because
	/// only a sum above 0.1 gives true: parameters 0.05 and 0.04 sum to 0.09 and give false, while
	/// a single 0.2 gives true. Null assortments, data blocks, colorants and parameter lists are
	/// skipped.
	/// </summary>
	public bool HasViscosityCalibration(InkFormulation ifsx)
	{
		if (ifsx?.Assortment == null)
		{
			return false;
		}
		double viscositySum = 0.0;
		InkFormulationAssortment[] assortment = ifsx.Assortment;
		foreach (InkFormulationAssortment inkFormulationAssortment in assortment)
		{
			if (inkFormulationAssortment?.AssortmentData == null)
			{
				continue;
			}
			InkFormulationAssortmentAssortmentData[] assortmentData = inkFormulationAssortment.AssortmentData;
			for (int j = 0; j < assortmentData.Length; j++)
			{
				if (assortmentData[j]?.Colorants == null)
				{
					continue;
				}
				Colorant[] colorants = assortmentData[j].Colorants;
				foreach (Colorant colorant in colorants)
				{
					if (colorant?.ViscosityParameters == null)
					{
						continue;
					}
					ColorantViscosityParametersViscosityParameter[] viscosityParameters = colorant.ViscosityParameters;
					foreach (ColorantViscosityParametersViscosityParameter colorantViscosityParametersViscosityParameter in viscosityParameters)
					{
						if (!string.IsNullOrWhiteSpace(colorantViscosityParametersViscosityParameter?.Viscosity) && FloatingPointExtensions.TryParseInvariant(colorantViscosityParametersViscosityParameter.Viscosity, out double viscosity))
						{
							viscositySum += viscosity;
						}
					}
				}
			}
		}
		return viscositySum > 0.1;
	}

	/// <summary>
	/// Returns the sub-industry named by the PrintProcess of the first data block that maps to a
	/// known value other than Unknown, in assortment order and then block order. Blocks whose
	/// PrintProcess is missing or unrecognised are passed over. A null document, or no match,
	/// returns Unknown rather than null.
	/// </summary>
	public SubIndustryTypeSafe TryGetSubIndustry(InkFormulation ifsx)
	{
		if (ifsx?.Assortment == null)
		{
			return SubIndustryTypeSafe.Unknown;
		}
		InkFormulationAssortment[] assortment = ifsx.Assortment;
		for (int i = 0; i < assortment.Length; i++)
		{
			if (assortment[i]?.AssortmentData == null)
			{
				continue;
			}
			InkFormulationAssortmentAssortmentData[] assortmentData = assortment[i].AssortmentData;
			foreach (InkFormulationAssortmentAssortmentData inkFormulationAssortmentAssortmentData in assortmentData)
			{
				SubIndustryTypeSafe subIndustryTypeSafe = TransformSubIndustry(inkFormulationAssortmentAssortmentData);
				// A null result and Unknown both count as no answer, so the scan keeps going.
				if (subIndustryTypeSafe != null && subIndustryTypeSafe != SubIndustryTypeSafe.Unknown)
				{
					return subIndustryTypeSafe;
				}
			}
		}
		return SubIndustryTypeSafe.Unknown;
	}

	/// <summary>
	/// Returns a parsed block-level Viscosity, or null when none parses. The break leaves only the
	/// inner loop, so each assortment that has a value overwrites result. The value returned is the
	/// first parsable Viscosity of the last assortment that has one. Example: assortment 0 with
	/// "12", and assortment 1 with "15" then "18", gives 15.
	/// </summary>
	public double? TryGetSampleViscosity(InkFormulation ifsx)
	{
		if (ifsx?.Assortment == null)
		{
			return null;
		}
		double? result = null;
		InkFormulationAssortment[] assortment = ifsx.Assortment;
		foreach (InkFormulationAssortment inkFormulationAssortment in assortment)
		{
			if (inkFormulationAssortment?.AssortmentData == null)
			{
				continue;
			}
			InkFormulationAssortmentAssortmentData[] assortmentData = inkFormulationAssortment.AssortmentData;
			foreach (InkFormulationAssortmentAssortmentData inkFormulationAssortmentAssortmentData in assortmentData)
			{
				if (FloatingPointExtensions.TryParseInvariant(inkFormulationAssortmentAssortmentData.Viscosity, out double viscosity))
				{
					result = viscosity;
					break;
				}
			}
		}
		return result;
	}

	/// <summary>
	/// Main colorant-set import. It first transforms the whole document into in-memory colorant
	/// sets and thickness definitions. Then, for each set, it computes solids for every calibration
	/// sample, optionally calculates optical data, and optionally saves the set together with a
	/// colormatch template. Thickness definitions are saved only once all sets are done, so an
	/// exception or a cancellation partway through leaves the earlier sets saved without them.
	/// onlyImportColorantSetWithIndex limits the transform to one assortment position.
	/// </summary>
	public async Task<IList<ColorantSet>> ImportColorantSetFromIfsxFileAsync(InkFormulation ifsx, Folder targetFolder, Folder substrateFolder, Folder colormatchTemplateFolder, SpectrumCondition fallbackSpectrumCondition, bool persistDataInDb, bool calculateAllOpticalData, int? onlyImportColorantSetWithIndex, ColorantSetImportSettingsTuple colorantSetImportSettingsTuple, IProgress<ProgressInformation> progress = null, CancellationToken cancellationToken = default(CancellationToken))
	{
		try
		{
			// The settings tuple is read throughout the transform and the per-set steps, so it is
			// checked before any work starts.
			Check.ArgumentNullCheck(colorantSetImportSettingsTuple, "colorantSetImportSettingsTuple", "ImportColorantSetFromIfsxFileAsync");
			int currentProgress = 0;
			// Progress runs over three steps: start of the transform (1), transform finished (2)
			// and done (3, sent at the end). The per-set messages in between carry no step
			// numbers.
			progress?.Report(GetProgress(3, ++currentProgress, Environment.NewLine + LiteralsResx.TransformingColorantSets));
			var (colorantSets, thicknessDefinitions) = TransformInkFormulationToColorantSets(ifsx, substrateFolder, fallbackSpectrumCondition, onlyImportColorantSetWithIndex, colorantSetImportSettingsTuple, progress, cancellationToken);
			progress?.Report(GetProgress(3, ++currentProgress, ""));
			foreach (ColorantSet colorantSet in colorantSets)
			{
				// One partial formulation and one FormulationParameters instance are built per set
				// before the parallel loop, and all sample workers share them. The coating type is
				// fixed to wet for this import.
				IPartialFormulation pf = formulationService.CreatePartialFormulation(colorantSet, CoatingTypeEnum.Wet);
				FormulationParameters formulationParameters = CreateFormulationParameters(colorantSetImportSettingsTuple.InkDisplayType.EnumType, colorantSetImportSettingsTuple.ViscosityUnit?.Unit, colorantSetImportSettingsTuple.DefaultViscosityInUserUnits);
				// Flattens every calibration of every ingredient into one array of samples. After
				// the transform each calibration holds its Sample, and ingredients without
				// calibrations add nothing.
				Sample[] calibrationSamples = (from calibration in colorantSet.ColorantSetIngredient.SelectMany(setIngredient => setIngredient.Ingredient.IngredientCalibrations)
					select calibration.Sample).ToArray();
				ParallelOptions parallelOptions = new ParallelOptions();
				parallelOptions.MaxDegreeOfParallelism = parallelOptionsProvider.GetMaxDegreeOfParallelism();
				// Solids are calculated for each sample in parallel, up to the provider's degree
				// of parallelism. A failure in one sample is reported and logged but not rethrown,
				// so the other samples and the rest of the import go on.
				Parallel.ForEach(calibrationSamples, parallelOptions, delegate(Sample sample)
				{
					try
					{
						inkFormulationService.CalculateSolidsForSingleCalibrationSampleForInks(pf, sample, formulationParameters, colorantSet.GetInkCalibrationSampleInputTypeOrDefault(), progress);
					}
					catch (Exception ex)
					{
						progress?.Report(GetProgress(ex.Message));
						log.Warn(ex);
					}
				});
				// Optical data is optional. With IgnoreInvalidData the calculation runs inside an
				// IfsxIgnoreErrorsImportContext scope, and the using block disposes that scope
				// only after the awaited calculation has finished.
				if (calculateAllOpticalData)
				{
					if (colorantSetImportSettingsTuple.IgnoreInvalidData)
					{
						using (new IfsxIgnoreErrorsImportContext())
						{
							await CalculateOpticalDataAsync(colorantSet, progress, cancellationToken).ConfigureAwait(continueOnCapturedContext: false);
						}
					}
					else
					{
						await CalculateOpticalDataAsync(colorantSet, progress, cancellationToken).ConfigureAwait(continueOnCapturedContext: false);
					}
				}
				// FolderOid has to be set before SaveAsync so the set is stored in the target
				// folder, which makes targetFolder required whenever persistDataInDb is true. The
				// colormatch template is built from the set only after the set itself has been
				// saved.
				if (persistDataInDb)
				{
					progress?.Report(GetProgress(string.Format(LiteralsResx.SavingColorantSet, colorantSet.Name)));
					colorantSet.FolderOid = targetFolder.Oid;
					await colorantSetRepository.SaveAsync(colorantSet, cancellationToken).ConfigureAwait(continueOnCapturedContext: false);
					progress?.Report(GetProgress(string.Format(LiteralsResx.SuccessfullySavedColorantSet, colorantSet.Name)));
					await CreateColormatchTemplateIfRequiredAsync(colorantSet, colormatchTemplateFolder, progress, cancellationToken);
				}
				// Cancellation is checked once per set, after its save, so a set that is already
				// being saved is finished before the import stops.
				cancellationToken.ThrowIfCancellationRequested();
			}
			// Thickness definitions from all imported sets are saved in one batch, only when
			// persisting and only if any were found.
			if (persistDataInDb && thicknessDefinitions.Count > 0)
			{
				progress?.Report(GetProgress(LiteralsResx.SavingThicknessDefinitions));
				await thicknessDefinitionRepository.SaveAsync(thicknessDefinitions, cancellationToken).ConfigureAwait(continueOnCapturedContext: false);
				progress?.Report(GetProgress(LiteralsResx.SuccessfullySaved));
			}
			// The final report, step 3 of 3 with no text, marks completion.
			progress?.Report(GetProgress(3, 3, string.Empty));
			return colorantSets;
		}
		catch (Exception ex)
		{
			// Reports a ranged error (step 0 of 1) so a listening progress display can show the
			// failure. The exception is then logged and rethrown, so the caller still sees the
			// original exception.
			progress?.Report(GetProgress(1, 0, LiteralsResx.ERROR));
			log.Error(ex);
			throw;
		}
	}

	/// <summary>
	/// Creates a colormatch template for a freshly saved colorant set and saves it in
	/// colormatchTemplateFolder. Without a folder it only logs and returns, which is how callers
	/// skip template creation. The factory builds the template from the set inside a
	/// ReadonlyRepositoryContext scope. The folder is assigned after that scope ends and before the
	/// save.
	/// </summary>
	private async Task CreateColormatchTemplateIfRequiredAsync(ColorantSet colorantSet, Folder colormatchTemplateFolder, IProgress<ProgressInformation> progress, CancellationToken cancellationToken)
	{
		if (colormatchTemplateFolder == null)
		{
			log.Debug("No ColormatchTemplate folder given. Do not create ColormatchTemplate.");
			return;
		}
		Result newTemplate;
		using (new ReadonlyRepositoryContext())
		{
			Guid defaultColormatchTemplateOid = DEFAULT_ITEMS.DEFAULT_COLORMATCH_TEMPLATE_OID;
			log.DebugFormat("Could not load Colormatch Default Template '{0}'. Create empty template", defaultColormatchTemplateOid);
			newTemplate = colormatchTemplateFactory.Create(colorantSet);
		}
		newTemplate.SetFolder(colormatchTemplateFolder);
		await resultRepository.SaveAsync(newTemplate, cancellationToken).ConfigureAwait(continueOnCapturedContext: false);
		log.DebugFormat("Successfully saved colormatch template '{0}' ({1}).", newTemplate.Name, newTemplate.Oid);
		progress?.Report(GetProgress($"{string.Format(LiteralsResx.SuccessfullySavedColormatchTemplate0, newTemplate.Name)}"));
	}

	/// <summary>
	/// Builds the fixed formulation parameters used for solids calculation and recipe creation:
	/// weight-based, weight of total with 100 as the total, no batch correction, no thickness
	/// definition and the FixMin mode. Only the display type, the viscosity unit and the default
	/// viscosity differ between callers. The other positional numbers are passed as they stand.
	/// </summary>
	private FormulationParameters CreateFormulationParameters(INK_DISPLAY_TYPE inkDisplayType, VISCOSITY_UNIT? viscosityUnit, double? defaultViscosity)
	{
		return formulationParametersFactory.Create(FORMULATION_TYPE.Weight, WeightMode.WeightOfTotal, 100.0, null, null, null, null, null, null, BatchCorrectionModeTypeSafe.NoBatchCorrection, defaultViscosity, ViscosityUnitObject.FromEnumOrDefault(viscosityUnit), inkDisplayType, null, 1.0, 29.57, 384.0, useTintStrength: false, null, 10.0, showPercentage: false, 0, 1.0, BatchAdditionTypeSafe.NoLimit.TypeEnum,
			batchCorrAllowLeftovers: true, fixFormulationConcentration: false, null, useThicknessDefinition: false, MinMaxFixMode.MinMaxFixModeEnum.FixMin, 100.0, keepPigmentLoadDuringCorrection: false);
	}

	/// <summary>
	/// Runs the optical-data calculation for one set on the thread pool, first the gravimetric pass
	/// and then the volumetric one. The volumetric pass runs only if the current user holds the
	/// volumetric-calculation permission and the set's mode is not gravimetric-only. Warnings from
	/// both passes are collected and reported only after both have finished, so an exception in
	/// either pass means none are reported. After the passes, the colour previews of the
	/// calibration-sample recipes are refreshed.
	/// </summary>
	private async Task CalculateOpticalDataAsync(ColorantSet colorantSet, IProgress<ProgressInformation> progress, CancellationToken cancellationToken)
	{
		progress?.Report(GetProgress(string.Format(LiteralsResx.CalculatingOpticalData, colorantSet.Name)));
		ConcurrentBag<ColibriWarning> warningsBag = new ConcurrentBag<ColibriWarning>();
		try
		{
			// The two passes are awaited one after the other, so they never run on this set at the
			// same time. The ConcurrentBag gathers warnings from the thread-pool work.
			await Task.Run(delegate
			{
				foreach (ColibriWarning warning in opticalDataCalculator.CalculateAllOpticalData(colorantSet, volumetric: false, progress))
				{
					warningsBag.Add(warning);
				}
			}, cancellationToken).ConfigureAwait(continueOnCapturedContext: false);
			await Task.Run(delegate
			{
				// The user state is created through the object factory when this pass starts, and
				// the permission is checked on its principal.
				if (objectFactory.Create<IUserState>().Principal.HasColibriPermission(Permission.VolumetricCalculationAllowed))
				{
					if (colorantSet.GravimetricVolumetricModeEnum.GetValueOrDefault() != OptDatGraVolMode.OptDatGraVolModeEnum.GravimetricOnly)
					{
						foreach (ColibriWarning warning in opticalDataCalculator.CalculateAllOpticalData(colorantSet, volumetric: true, progress))
						{
							warningsBag.Add(warning);
						}
					}
				}
			}, cancellationToken).ConfigureAwait(continueOnCapturedContext: false);
			colorantSetPreviewCalculator.UpdateColorPreviewOfCalibrationSampleSolidRecipes(colorantSet);
		}
		catch (AggregateException ex)
		{
			throw TaskRunner.GetSingleInnerExceptionIfPossible(ex);
		}
		// ToList takes a snapshot of the bag. Null warnings are skipped, and every other warning
		// is reported as 'name' : 'description'.
		foreach (ColibriWarning warning in warningsBag.ToList())
		{
			if (warning != null)
			{
				progress?.Report(GetProgress($"'{warning.Name}' : '{warning.Description}'"));
			}
		}
	}

	/// <summary>
	/// Imports every named calibration sample of the document as a standard and can save them. When
	/// substrateFolder is given, it also transforms the substrates and can save them. Standards are
	/// transformed and saved before any substrate work, so a failure in the substrate part still
	/// leaves the standards saved. Errors are logged and rethrown without the ranged error step
	/// that the colorant-set import sends.
	/// </summary>
	public async Task<List<Standard>> ImportStandardsFromIfsxFileAsync(InkFormulation ifsx, Folder targetFolder, Folder substrateFolder, double thicknessInMm, bool opticalContact, SpectrumCondition fallbackSpectrumCondition, bool persistDataInDb = true, IProgress<ProgressInformation> progress = null, CancellationToken cancellationToken = default(CancellationToken))
	{
		try
		{
			List<Standard> allTransformedStandardsList = new List<Standard>();
			// This substrate cache starts empty and only TransformInkFormulationSubstrates fills
			// it. TransformInkFormulationToStandards builds its own spectrum and instrument caches
			// and does not use these.
			ConcurrentDictionary<string, Substrate> substrateCache = new ConcurrentDictionary<string, Substrate>();
			ConcurrentDictionary<Guid, SpectrumCondition> spectrumConditionCache = new ConcurrentDictionary<Guid, SpectrumCondition>();
			ConcurrentDictionary<string, InstrumentType> ifsxInstrumentTypeCache = new ConcurrentDictionary<string, InstrumentType>();
			int currentProgress = 0;
			// The progress maximum is five steps when substrates are included: transform, save
			// standards, transform substrates, save substrates and finish. Without substrates it
			// is three: transform, save and finish. The counter only advances for steps that run,
			// so without persisting the final report stays below the maximum. Example: no
			// substrates and no persisting end at step 2 of 3.
			int progressMax = 5;
			if (substrateFolder == null)
			{
				progressMax = 3;
			}
			progress?.Report(GetProgress(progressMax, ++currentProgress, Environment.NewLine + string.Format(LiteralsResx.Step1Transforming0, CustomizedLiterals.Standards)));
			// targetFolder is set on each standard during the transform, so the save below needs
			// no further folder work.
			IList<Standard> transformedStandards = TransformInkFormulationToStandards(ifsx, targetFolder, thicknessInMm, opticalContact, fallbackSpectrumCondition, progress, cancellationToken);
			allTransformedStandardsList.AddRange(transformedStandards);
			if (persistDataInDb)
			{
				progress?.Report(GetProgress(progressMax, ++currentProgress, Environment.NewLine + string.Format(LiteralsResx.Step2Saving0, CustomizedLiterals.Standards)));
				int rowsAffected = await standardRepository.SaveAsync(transformedStandards, cancellationToken).ConfigureAwait(continueOnCapturedContext: false);
				log.DebugFormat("Successfully saved standards - '{0}' rows affected.", rowsAffected);
				progress?.Report(GetProgress(LiteralsResx.SuccessfullySaved));
			}
			if (substrateFolder != null)
			{
				progress?.Report(GetProgress(progressMax, ++currentProgress, Environment.NewLine + LiteralsResx.TransformingSubstrates));
				IList<Substrate> transformedSubstrates = TransformInkFormulationSubstrates(ifsx, substrateFolder, fallbackSpectrumCondition, spectrumConditionCache, ifsxInstrumentTypeCache, substrateCache, progress, cancellationToken);
				progress?.Report(GetProgress(progressMax, ++currentProgress, Environment.NewLine + LiteralsResx.SavingSubstrates));
				// Substrates are saved one at a time, with a cancellation check after each. When
				// persistDataInDb is false they are still transformed but not saved, and the
				// returned list holds only the standards.
				foreach (Substrate substrate in transformedSubstrates)
				{
					if (persistDataInDb)
					{
						progress?.Report(GetProgress(string.Format(LiteralsResx.SavingSubstrate, substrate.Name)));
						await substrateRepository.SaveAsync(substrate, cancellationToken).ConfigureAwait(continueOnCapturedContext: false);
						progress?.Report(GetProgress(LiteralsResx.SuccessfullySaved));
					}
					cancellationToken.ThrowIfCancellationRequested();
				}
			}
			progress?.Report(GetProgress(progressMax, ++currentProgress, string.Empty));
			progress?.Report(GetProgress(LiteralsResx.Finished));
			return allTransformedStandardsList;
		}
		catch (Exception ex)
		{
			log.Error(ex);
			throw;
		}
	}

	/// <summary>
	/// Turns each named assortment into one colorant set, and the order of work inside a data block
	/// matters. Thickness definitions and solvent data come first. Then the colorants become
	/// ingredients in a fresh per-block ingredient cache. Only after that are calibration samples
	/// built, because their components are looked up by name in that cache. The returned tuple
	/// holds the sets and the thickness definitions of all blocks.
	/// </summary>
	private Tuple<List<ColorantSet>, List<ThicknessDefinition>> TransformInkFormulationToColorantSets(InkFormulation inkFormulation, Folder substrateFolder, SpectrumCondition fallbackSpectrumCondition, int? onlyImportColorantSetWithIndex, ColorantSetImportSettingsTuple colorantSetImportSettingsTuple, IProgress<ProgressInformation> progress, CancellationToken cancellationToken)
	{
		List<ColorantSet> colorantSets = new List<ColorantSet>();
		List<ThicknessDefinition> thicknessDefinitions = new List<ThicknessDefinition>();
		progress?.Report(GetProgress(string.Format(LiteralsResx.ZColorantSetsFound, inkFormulation.Assortment.Length)));
		int assortmentIndex = -1;
		InkFormulationAssortment[] assortment = inkFormulation.Assortment;
		foreach (InkFormulationAssortment inkFormulationAssortment in assortment)
		{
			// The counter advances for every assortment, named or not, so it equals the array
			// position that GetIndexAndNameOfColorantSets uses as its key. Example: index 2 skips
			// positions 0 and 1 and imports position 2 only.
			if (onlyImportColorantSetWithIndex.HasValue)
			{
				assortmentIndex++;
				if (onlyImportColorantSetWithIndex != assortmentIndex)
				{
					continue;
				}
			}
			if (inkFormulationAssortment.Header.Length == 0 || string.IsNullOrEmpty(inkFormulationAssortment.Header[0].Name))
			{
				log.Warn("InkForm Assortment has no Name");
				progress?.Report(GetProgress(LiteralsResx.NAME_MISSING));
				continue;
			}
			Header header = inkFormulationAssortment.Header[0];
			string name = header.Name;
			log.DebugFormat("Importing ColorantSet '{0}'.", name);
			progress?.Report(GetProgress(name));
			// HasViscosity comes from whether a default viscosity is configured, not from
			// viscosity data in the document. TransformSolventInformation below does nothing
			// unless this is true.
			bool hasViscosity = colorantSetImportSettingsTuple.DefaultViscosityInUserUnits.HasValue;
			// The set is created empty, with weight formulation and gravimetric-only mode, and the
			// block loop below fills it with ingredients and calibrations. Scattering is passed in
			// inverted form.
			ColorantSet colorantSet = colorantSetFactory.CreateEmpty(name, FormulationTypeSafe.Weight, colorantSetImportSettingsTuple.SubIndustryType, Guid.Empty, colorantSetImportSettingsTuple.DefaultThicknessInMm, colorantSetImportSettingsTuple.ThicknessUnit.UnitEnum, colorantSetImportSettingsTuple.WorkWithDefaultBlack, colorantSetImportSettingsTuple.WorkWithDefaultWhite, hasSolvent: false, hasTechnicalBinder: false, hasViscosity: hasViscosity, colorantSetImportSettingsTuple.InkDisplayType.EnumType, null, "", 0.0, 0.0, colorantSetImportSettingsTuple.ViscosityUnit?.Unit, header.Info, null, colorantSetImportSettingsTuple.OpaqueBinder, !colorantSetImportSettingsTuple.Scattering, null, null, null, null, null, null, OptDatGraVolMode.GravimetricOnly, null, colorantSetImportSettingsTuple.DefaultViscosityInUserUnits, colorantSetImportSettingsTuple.InkInputType.TypeEnum);
			InkFormulationAssortmentAssortmentData[] assortmentData = inkFormulationAssortment.AssortmentData;
			foreach (InkFormulationAssortmentAssortmentData inkFormulationAssortmentAssortmentData in assortmentData)
			{
				// Both caches are new for each data block. A calibration sample can therefore only
				// use the ingredients and substrates of its own block, and the same ingredient
				// name in two blocks creates two ingredients in the same set.
				ConcurrentDictionary<string, Ingredient> ingredientCache = new ConcurrentDictionary<string, Ingredient>();
				ConcurrentDictionary<string, Substrate> substrateCache = new ConcurrentDictionary<string, Substrate>();
				thicknessDefinitions.AddRange(ConvertThicknessDefinitions(inkFormulationAssortmentAssortmentData, colorantSet));
				TransformSolventInformation(inkFormulationAssortmentAssortmentData, colorantSet);
				TransformInkFormulationColorants(inkFormulationAssortmentAssortmentData.Colorants, colorantSet, colorantSetImportSettingsTuple.ConcCorrForWhite, colorantSetImportSettingsTuple.ConcCorrForBlack, colorantSetImportSettingsTuple.ConcCorrForColorants, ingredientCache, colorantSetImportSettingsTuple.DefaultBinderNames, colorantSetImportSettingsTuple.DefaultWhiteNames, colorantSetImportSettingsTuple.DefaultBlackNames, colorantSetImportSettingsTuple.OptionalBinderNames, colorantSetImportSettingsTuple.OptionalWhiteNames, colorantSetImportSettingsTuple.OptionalBlackNames, colorantSetImportSettingsTuple.OptionalColorantNames, colorantSetImportSettingsTuple.OptionalAdditiveNames, progress, cancellationToken);
				InkFormulationAssortmentType inkFormulationAssortmentType = InkFormulationAssortmentType.FromIfsxCodeOrDefault(inkFormulationAssortmentAssortmentData.AssortmentType);
				// Each sample's weight per area replaces the default thickness only when the
				// block's ThicknessType equals this literal, compared without regard to case.
				bool useIndividualWeightPerArea = "WeightPerUnitArea".Equals(inkFormulationAssortmentAssortmentData.ThicknessType, StringComparison.OrdinalIgnoreCase);
				TransformInkFormulationCalibrationSamples(inkFormulationAssortmentAssortmentData.Samples, inkFormulationAssortmentType, colorantSet, substrateFolder, fallbackSpectrumCondition, colorantSetImportSettingsTuple, ingredientCache, substrateCache, progress, cancellationToken, useIndividualWeightPerArea);
				// The default white and black checks are skipped during a pre-import, so a
				// pre-import can list a set that the real import rejects. In a default-white or
				// default-black mode with no configured names and more than one ingredient of that
				// colour group, the import throws. The message joins the names, so ingredients A
				// and B give 'A' | 'B' after TrimEnd removes the trailing separator.
				if (!IfsxPreImportContext.IsPreImport)
				{
					Ingredient[] whiteIngredients = ingredientCache.Values.Where(ingredient => ingredient.ColorGroup == ColorGroup.White).ToArray();
					if (colorantSet.IsWorkingWithDefaultWhite())
					{
						if ((colorantSetImportSettingsTuple.DefaultWhiteNames == null || colorantSetImportSettingsTuple.DefaultWhiteNames.Count == 0) && whiteIngredients.Length > 1)
						{
							throw new TooManyUndefinedBlackIngredientsException(string.Concat(whiteIngredients.Select(ingredient => "'" + ingredient.Name + "' | ")).TrimEnd(' ', '|'));
						}
					}
					Ingredient[] blackIngredients = ingredientCache.Values.Where(ingredient => ingredient.ColorGroup == ColorGroup.Black).ToArray();
					if (colorantSet.IsWorkingWithDefaultBlack() && (colorantSetImportSettingsTuple.DefaultBlackNames == null || colorantSetImportSettingsTuple.DefaultBlackNames.Count == 0) && blackIngredients.Length > 1)
					{
						throw new TooManyUndefinedBlackIngredientsException(string.Concat(blackIngredients.Select(ingredient => "'" + ingredient.Name + "' | ")).TrimEnd(' ', '|'));
					}
				}
				cancellationToken.ThrowIfCancellationRequested();
			}
			// A set is added only after all its blocks are finished. An exception in any block
			// ends the whole transform, and no sets are returned.
			colorantSets.Add(colorantSet);
			cancellationToken.ThrowIfCancellationRequested();
		}
		return new Tuple<List<ColorantSet>, List<ThicknessDefinition>>(colorantSets, thicknessDefinitions);
	}

	/// <summary>
	/// Copies the first header name of the first solvent in the first solvent set onto the set, but
	/// only for sets with viscosity. Missing or empty solvent arrays or headers leave SolventName
	/// unchanged.
	/// </summary>
	private static void TransformSolventInformation(InkFormulationAssortmentAssortmentData inkFormulationAssortmentAssortmentData, ColorantSet colorantSet)
	{
		if (colorantSet.HasViscosity != true)
		{
			return;
		}
		InkFormulationAssortmentAssortmentDataSolventSet[] solventSet = inkFormulationAssortmentAssortmentData.SolventSet;
		if (solventSet != null && solventSet.Length != 0)
		{
			InkFormulationAssortmentAssortmentDataSolventSetSolvent[] solvent = inkFormulationAssortmentAssortmentData.SolventSet[0].Solvent;
			if (solvent != null && solvent.Length != 0)
			{
				InkFormulationAssortmentAssortmentDataSolventSetSolvent inkFormulationAssortmentAssortmentDataSolventSetSolvent = inkFormulationAssortmentAssortmentData.SolventSet[0].Solvent[0];
				if (inkFormulationAssortmentAssortmentDataSolventSetSolvent.Header != null && inkFormulationAssortmentAssortmentDataSolventSetSolvent.Header.Length != 0)
				{
					colorantSet.SolventName = inkFormulationAssortmentAssortmentDataSolventSetSolvent.Header[0].Name;
					colorantSet.HasViscosity = true;
				}
			}
		}
	}

	/// <summary>
	/// Creates one thickness definition, bound to the set, for each ThicknessObject across all
	/// Thickness entries of the block. Entries without objects add nothing, and a missing Thickness
	/// array gives an empty list.
	/// </summary>
	private List<ThicknessDefinition> ConvertThicknessDefinitions(InkFormulationAssortmentAssortmentData inkFormulationAssortmentAssortmentData, ColorantSet colorantSet)
	{
		List<ThicknessDefinition> thicknessDefinitions = new List<ThicknessDefinition>();
		if (inkFormulationAssortmentAssortmentData.Thickness == null)
		{
			return thicknessDefinitions;
		}
		InkFormulationAssortmentAssortmentDataThickness[] thickness = inkFormulationAssortmentAssortmentData.Thickness;
		foreach (InkFormulationAssortmentAssortmentDataThickness inkFormulationAssortmentAssortmentDataThickness in thickness)
		{
			if (inkFormulationAssortmentAssortmentDataThickness.ThicknessObject != null)
			{
				InkFormulationAssortmentAssortmentDataThicknessThicknessObject[] thicknessObject = inkFormulationAssortmentAssortmentDataThickness.ThicknessObject;
				foreach (InkFormulationAssortmentAssortmentDataThicknessThicknessObject inkFormulationAssortmentAssortmentDataThicknessThicknessObject in thicknessObject)
				{
					ThicknessDefinition thicknessDefinition = TransformThicknessDefinition(colorantSet, inkFormulationAssortmentAssortmentDataThicknessThicknessObject);
					thicknessDefinitions.Add(thicknessDefinition);
				}
			}
		}
		return thicknessDefinitions;
	}

	/// <summary>
	/// Builds a thickness definition from one object, with missing header fields as empty strings.
	/// The thickness text is stored as a relative thickness and becomes 1.0 when it does not parse.
	/// The print process is resolved through the sub-industry of the same name.
	/// </summary>
	private ThicknessDefinition TransformThicknessDefinition(ColorantSet colorantSet, InkFormulationAssortmentAssortmentDataThicknessThicknessObject thicknessObject)
	{
		string name = thicknessObject.Header?.FirstOrDefault()?.Name ?? "";
		string info = thicknessObject.Header?.FirstOrDefault()?.Info ?? "";
		string printProcessIfsxString = thicknessObject.PrintProcess;
		string thickness = thicknessObject.Thickness;
		string unit = thicknessObject.Unit;
		ThicknessDefinition thicknessDefinition = thicknessDefinitionFactory.Create(name, colorantSet);
		thicknessDefinition.Info = info;
		thicknessDefinition.Unit = InkFormulationThicknessType.FromInkFormulationUnitStringOrDefault(unit).Unit;
		thicknessDefinition.PrintProcess = GetPrintProcessFromIfsxString(printProcessIfsxString);
		thicknessDefinition.RelativeThickness = (FloatingPointExtensions.TryParseInvariant(thickness, out double relativeThickness) ? relativeThickness : 1.0);
		return thicknessDefinition;
	}

	/// <summary>
	/// Turns each named colorant into an ingredient, attaches it to the set through a
	/// ColorantSet_Ingredient link, and registers it by name in ingredientCache for the
	/// calibration-sample step. The first matching rule picks the role: leftover flag, additive
	/// names, binder names, white names, black names, colorant names, then the colorant's Type
	/// text, and finally normal colorant. Colorants without a name are reported and skipped. A
	/// duplicate name throws only after the duplicate has already been linked into the set.
	/// </summary>
	private void TransformInkFormulationColorants(Colorant[] inkFormColorants, ColorantSet colorantSet, bool useConcCorrForWhite, bool useConcCorrForBlack, bool useConcCorrForColorants, ConcurrentDictionary<string, Ingredient> ingredientCache, IReadOnlyCollection<string> defaultBinderNames, IReadOnlyCollection<string> defaultWhiteNames, IReadOnlyCollection<string> defaultBlackNames, IReadOnlyCollection<string> optionalBinderNames, IReadOnlyCollection<string> optionalWhiteNames, IReadOnlyCollection<string> optionalBlackNames, IReadOnlyCollection<string> optionalColorantNames, IReadOnlyCollection<string> optionalAdditiveNames, IProgress<ProgressInformation> progress, CancellationToken cancellationToken)
	{
		int colorantCount = inkFormColorants.Length;
		if (progress != null)
		{
			progress.Report(new ProgressInformation(string.Format(LiteralsResx.ZIngredientsFound, colorantCount)));
		}
		// price is only the out target of the parse. parsedPrice is reset for each colorant and is
		// what reaches the ingredient, so a price that fails to parse ends up as null.
		decimal price = default(decimal);
		foreach (Colorant colorant in inkFormColorants)
		{
			if (colorant.Header.Length == 0 || string.IsNullOrEmpty(colorant.Header[0].Name))
			{
				log.Warn("Ingredient name is missing!");
				progress?.Report(GetProgress(LiteralsResx.INGREDIENT_NAME_UNKNOWN));
				continue;
			}
			Header header = colorant.Header[0];
			if (progress != null)
			{
				progress.Report(GetProgress(string.Format(LiteralsResx.TransformingIngredient, header.Name)));
			}
			// A specific weight that does not parse falls back to 1.0.
			if (!FloatingPointExtensions.TryParseInvariant(colorant.SpecificWeight, out double specificWeight))
			{
				specificWeight = 1.0;
			}
			string info = header.Info;
			DateTime dt = TryParseDateTime(header);
			decimal? parsedPrice = null;
			if (FloatingPointExtensions.TryParseInvariant(colorant.Price, out price))
			{
				parsedPrice = price;
			}
			double? relativeDyeStrengthInPercent = null;
			// RelativeDyeStrength is a fraction in the document and is stored as a percentage, so
			// 0.5 becomes 50.0. When it does not parse the ingredient gets null.
			if (FloatingPointExtensions.TryParseInvariant(colorant.RelativeDyeStrength, out double relativeDyeStrength))
			{
				relativeDyeStrengthInPercent = relativeDyeStrength * 100.0;
			}
			// The ingredient is created with type None and colour group None. The classification
			// below sets its real type, concentrations and colour group.
			Ingredient ingredient = ingredientFactory.CreateIngredient(IngredientType.None, header.Name, colorant.IDNumber, header.Name, specificWeight, null, null, 100.0, parsedPrice, "", "", ColorGroup.None, null, null, info, "", null, null, 0, special: false, null, dt, dt, isTransparent: false, approved: true, null, relativeDyeStrengthInPercent, null, null, null, null);
			// viscositySequence is passed by ref, so sequence numbers count only the entries that
			// are kept. Example: parameters 0.0, 120 and 80 give sequences 0 and 1 to the last
			// two, because the zero viscosity is rejected.
			if (colorant.ViscosityParameters != null && colorant.ViscosityParameters.Length != 0)
			{
				int viscositySequence = 0;
				ColorantViscosityParametersViscosityParameter[] viscosityParameters = colorant.ViscosityParameters;
				foreach (ColorantViscosityParametersViscosityParameter viscosityParameter in viscosityParameters)
				{
					Viscosity viscosity = CreateViscosityCalibrationEntry(colorantSet, viscosityParameter, ingredient, ref viscositySequence);
					if (viscosity != null)
					{
						ingredient.Viscosities.Add(viscosity);
					}
				}
			}
			// IsLeftover is parsed as a boolean string. Any text that bool.TryParse rejects counts
			// as not leftover.
			if (bool.TryParse(colorant.IsLeftover, out var isLeftover) && isLeftover)
			{
				SetIngredientAsLeftover(ingredient);
			}
			else if (optionalAdditiveNames != null && optionalAdditiveNames.Contains(ingredient.Name))
			{
				SetIngredientAsAdditive(ingredient);
			}
			else if ((defaultBinderNames != null && defaultBinderNames.Contains(ingredient.Name)) || (optionalBinderNames != null && optionalBinderNames.Contains(ingredient.Name)))
			{
				SetIngredientAsBinder(ingredient);
			}
			else if ((defaultWhiteNames != null && defaultWhiteNames.Contains(ingredient.Name)) || (optionalWhiteNames != null && optionalWhiteNames.Contains(ingredient.Name)))
			{
				SetIngredientAsWhite(ingredient, useConcCorrForWhite);
			}
			else if ((defaultBlackNames != null && defaultBlackNames.Contains(ingredient.Name)) || (optionalBlackNames != null && optionalBlackNames.Contains(ingredient.Name)))
			{
				SetIngredientAsBlack(ingredient, useConcCorrForBlack);
			}
			else if (optionalColorantNames != null && optionalColorantNames.Contains(ingredient.Name))
			{
				SetIngredientAsNormalColorant(ingredient, useConcCorrForColorants);
			}
			else if ((!string.IsNullOrEmpty(colorant.Type) && colorant.Type.ToLower().Equals("transparent white")) || (!string.IsNullOrEmpty(colorant.Type) && colorant.Type.ToLower().Equals("additional transparent white")))
			{
				// The Type text is lower-cased before comparing, so these matches ignore case.
				// Both transparent-white variants become binders, not whites.
				SetIngredientAsBinder(ingredient);
			}
			else if (!string.IsNullOrEmpty(colorant.Type) && colorant.Type.ToLower().Equals("opaque white"))
			{
				SetIngredientAsWhite(ingredient, useConcCorrForWhite);
			}
			else if (!string.IsNullOrEmpty(colorant.Type) && colorant.Type.ToLower().Equals("black"))
			{
				SetIngredientAsBlack(ingredient, useConcCorrForBlack);
			}
			else
			{
				SetIngredientAsNormalColorant(ingredient, useConcCorrForColorants);
			}
			// The link is added on both sides, to the ingredient and to the set, before anything
			// is saved.
			ColorantSet_Ingredient colorantSetIngredient = new ColorantSet_Ingredient();
			colorantSetIngredient.SetColorantSet(colorantSet);
			colorantSetIngredient.SetIngredient(ingredient);
			ingredient.ColorantSet_Ingredient.Add(colorantSetIngredient);
			colorantSet.ColorantSetIngredient.Add(colorantSetIngredient);
			// Names are case-sensitive keys, and this cache is the only place in this method where
			// duplicates are caught.
			if (!ingredientCache.TryAdd(ingredient.Name, ingredient))
			{
				throw new Exception("Ingredient names duplicates.");
			}
			cancellationToken.ThrowIfCancellationRequested();
		}
	}

	/// <summary>
	/// Builds one viscosity calibration point, or returns null when the viscosity does not parse to
	/// a value above zero, which also rejects NaN. SolventPercentage is a fraction, so 0.25 gives
	/// SolvConc 25 and InkConc 75. The unit is the set's default viscosity unit. sequence advances
	/// only when an entry is returned.
	/// </summary>
	private static Viscosity CreateViscosityCalibrationEntry(ColorantSet colorantSet, ColorantViscosityParametersViscosityParameter viscosityParameter, Ingredient ingredient, ref int sequence)
	{
		FloatingPointExtensions.TryParseInvariant(viscosityParameter.Viscosity, out double viscosityValue);
		if (!(viscosityValue > 0.0))
		{
			return null;
		}
		FloatingPointExtensions.TryParseInvariant(viscosityParameter.SolventPercentage, out double solventFraction);
		FloatingPointExtensions.TryParseInvariant(viscosityParameter.ViscoParameter, out double viscoParameter);
		Viscosity viscosity = new Viscosity();
		viscosity.SetIngredient(ingredient);
		viscosity.Sequence = sequence;
		viscosity.Unit = colorantSet.DefaultViscosityUnit;
		viscosity.Viscosity1 = viscosityValue;
		viscosity.SolvConc = solventFraction * 100.0;
		viscosity.InkConc = 100.0 - solventFraction * 100.0;
		sequence++;
		return viscosity;
	}

	/// <summary>
	/// Leftovers count fully as paste (Conc 100, BindConc 0), can range from 0 to 100 and belong to
	/// no colour group.
	/// </summary>
	private static void SetIngredientAsLeftover(Ingredient ingredient)
	{
		ingredient.IngredientType = IngredientType.Leftover;
		ingredient.Conc = 100.0;
		ingredient.BindConc = 0.0;
		ingredient.MaxConc = 100.0;
		ingredient.MinConc = 0.0;
		ingredient.ColorGroup = ColorGroup.None;
	}

	/// <summary>
	/// Additives get full paste concentration and no colour group. Unlike the other roles, their
	/// min and max concentration and IsConcCorr stay as the factory set them.
	/// </summary>
	private static void SetIngredientAsAdditive(Ingredient ingredient)
	{
		ingredient.IngredientType = IngredientType.Additive;
		ingredient.Conc = 100.0;
		ingredient.BindConc = 0.0;
		ingredient.ColorGroup = ColorGroup.None;
	}

	/// <summary>
	/// Binders are the inverse of colorants, with Conc 0 and BindConc 100.
	/// SetOpaqueScatteringConcCorrProperties sets their IsConcCorr later from OpaqueBinder.
	/// </summary>
	private static void SetIngredientAsBinder(Ingredient ingredient)
	{
		ingredient.IngredientType = IngredientType.Binder;
		ingredient.Conc = 0.0;
		ingredient.BindConc = 100.0;
		ingredient.ColorGroup = ColorGroup.None;
	}

	/// <summary>
	/// White, black and normal colorants share the same concentrations (Conc 100, BindConc 0, range
	/// 0–100). They differ only in colour group and in which concentration-correction flag applies.
	/// </summary>
	private static void SetIngredientAsWhite(Ingredient ingredient, bool useConcentrationCorrectionForWhite)
	{
		ingredient.IngredientType = IngredientType.Colorant;
		ingredient.Conc = 100.0;
		ingredient.BindConc = 0.0;
		ingredient.MaxConc = 100.0;
		ingredient.MinConc = 0.0;
		ingredient.IsConcCorr = useConcentrationCorrectionForWhite;
		ingredient.ColorGroup = ColorGroup.White;
	}

	private static void SetIngredientAsBlack(Ingredient ingredient, bool useConcentrationCorrectionForBlack)
	{
		ingredient.IngredientType = IngredientType.Colorant;
		ingredient.Conc = 100.0;
		ingredient.BindConc = 0.0;
		ingredient.MaxConc = 100.0;
		ingredient.MinConc = 0.0;
		ingredient.IsConcCorr = useConcentrationCorrectionForBlack;
		ingredient.ColorGroup = ColorGroup.Black;
	}

	/// <summary>
	/// ColorGroup None puts the ingredient into the spectral colour-group guess in
	/// TransformInkFormulationCalibrationSamples.
	/// </summary>
	private static void SetIngredientAsNormalColorant(Ingredient ingredient, bool useConcentrationCorrectionForColorants)
	{
		ingredient.IngredientType = IngredientType.Colorant;
		ingredient.Conc = 100.0;
		ingredient.BindConc = 0.0;
		ingredient.MaxConc = 100.0;
		ingredient.MinConc = 0.0;
		ingredient.IsConcCorr = useConcentrationCorrectionForColorants;
		ingredient.ColorGroup = ColorGroup.None;
	}

	/// <summary>
	/// When header is null, both date and time are passed as null and the parser decides the
	/// result.
	/// </summary>
	private DateTime TryParseDateTime(Header header)
	{
		return ifDateTimeParser.TryParseDateTime(header?.Date, header?.Time);
	}

	/// <summary>
	/// Builds the block's calibration samples and gives each one to one ingredient of the set.
	/// Single-recipe samples go to their own ingredient, and mixtures go to their first non-binder
	/// that is not a default. The rest are deferred and later given to a binder or a fallback
	/// ingredient. In between, ingredients without a colour group get one guessed from their
	/// spectra, and every link gets the Recommended flag that the deferred step depends on. At the
	/// end, pure prints get a 0 % binder line, concentration-correction flags are reset from the
	/// settings, and the sample count is checked.
	/// </summary>
	private void TransformInkFormulationCalibrationSamples(InkFormulationAssortmentAssortmentDataSamples[] inkFormSamples, InkFormulationAssortmentType assortmentType, ColorantSet colorantSet, Folder substrateFolder, SpectrumCondition fallbackSpectrumCondition, ColorantSetImportSettingsTuple colorantSetImportSettingsTuple, ConcurrentDictionary<string, Ingredient> ingredientCache, ConcurrentDictionary<string, Substrate> substrateCache, IProgress<ProgressInformation> progress, CancellationToken cancellationToken, bool useIndividualWeightPerArea)
	{
		int calibrationCount = 0;
		double defaultThicknessInMm = colorantSetImportSettingsTuple.DefaultThicknessInMm;
		double? defaultViscosityInUserUnits = colorantSetImportSettingsTuple.DefaultViscosityInUserUnits;
		bool opticalContact = colorantSetImportSettingsTuple.OpticalContact;
		IReadOnlyCollection<string> defaultBinderNames = colorantSetImportSettingsTuple.DefaultBinderNames;
		IReadOnlyCollection<string> defaultWhiteNames = colorantSetImportSettingsTuple.DefaultWhiteNames;
		IReadOnlyCollection<string> defaultBlackNames = colorantSetImportSettingsTuple.DefaultBlackNames;
		IReadOnlyCollection<string> optionalColorantNames = colorantSetImportSettingsTuple.OptionalColorantNames;
		// The parameters come from the set, which was created from the same settings, and are
		// reused for every recipe built here.
		FormulationParameters formulationParameters = CreateFormulationParameters(colorantSet.GetInkDisplayTypeOrDefault().EnumType, colorantSet.DefaultViscosityUnit, colorantSet.DefaultViscosity);
		List<IngredientCalibration> allIngredientCalibrations = GetAllIngredientCalibrations(inkFormSamples, assortmentType, substrateFolder, defaultThicknessInMm, colorantSetImportSettingsTuple.ThicknessUnit, defaultViscosityInUserUnits, opticalContact, formulationParameters, fallbackSpectrumCondition, substrateCache, ingredientCache, colorantSetImportSettingsTuple.IgnoreInvalidData, progress, cancellationToken, useIndividualWeightPerArea);
		List<Ingredient> binders = new List<Ingredient>();
		// Binders are collected in cache order. The first of them is the binder added to mixtures
		// that list none.
		foreach (Ingredient binder in ingredientCache.Values.Where(ingredient => ingredient.IsBinder()))
		{
			binders.Add(binder);
		}
		// Guid.Empty means no default black or white has been chosen yet. Once the mapping loop
		// sets one, the recommendation pass treats that ingredient as the default.
		Guid defaultBlackOid = Guid.Empty;
		Guid defaultWhiteOid = Guid.Empty;
		List<IngredientCalibration> deferredCalibrations = new List<IngredientCalibration>();
		List<IngredientCalibration> calibrationsNeedingBinder = new List<IngredientCalibration>();
		foreach (IngredientCalibration calibration in allIngredientCalibrations)
		{
			cancellationToken.ThrowIfCancellationRequested();
			if (calibration.Sample == null)
			{
				log.ErrorFormat("No sample for ingredient calibration '{0}' of ingredient '{1}'.", calibration.Oid, calibration.IngredientOid);
				continue;
			}
			if (progress != null)
			{
				progress.Report(GetProgress(string.Format(LiteralsResx.MappingIngredientWithCalibrationSamples, calibration.Sample.Name)));
			}
			// A single-recipe sample is a pure print of one ingredient and is attached to that
			// ingredient directly. Defaults-mode neutrals without configured names are deferred to
			// deferredCalibrations instead. Their Oid is remembered as the candidate default black or white, and
			// the first one seen wins.
			if (calibration.Sample.SolidRecipes.Count == 1)
			{
				Guid ingOid = calibration.Sample.SolidRecipes[0].IngredientOid;
				Ingredient ingredient = colorantSet.ColorantSetIngredient.FirstOrDefault(setIngredient => setIngredient.IngredientOid == ingOid)?.Ingredient;
				if (ingredient == null)
				{
					throw new InvalidOperationException($"Could not find ingredient '{ingOid}' in ColorantSet!");
				}
				if (colorantSet.IsWorkingWithDefaultBlack() && ingredient.ColorGroup == ColorGroup.Black && (defaultBlackNames == null || defaultBlackNames.Count == 0))
				{
					deferredCalibrations.Add(calibration);
					if (defaultBlackOid == Guid.Empty)
					{
						defaultBlackOid = ingredient.Oid;
					}
				}
				else if (colorantSet.IsWorkingWithDefaultWhite() && ingredient.ColorGroup == ColorGroup.White && (defaultWhiteNames == null || defaultWhiteNames.Count == 0))
				{
					deferredCalibrations.Add(calibration);
					if (defaultWhiteOid == Guid.Empty)
					{
						defaultWhiteOid = ingredient.Oid;
					}
				}
				else
				{
					calibration.SetIngredient(ingredient);
					ingredient.IngredientCalibrations.Add(calibration);
					calibrationCount++;
				}
				// Every single-recipe sample needs a PrInkAmount. A missing amount stops the whole
				// import instead of skipping the sample.
				double inkAmount = calibration.Sample.SolidRecipes[0].PrInkAmount ?? throw new InvalidOperationException("Missing amount for '" + calibration.Sample.SolidRecipes[0].IngredientName + "'.");
				// A non-binder at 100 % is a pure print. It is remembered here and gets a 0 %
				// binder recipe once all assignments are done.
				if (!ingredient.IsBinder() && FloatingPointExtensions.Equal(inkAmount, 100.0))
				{
					calibrationsNeedingBinder.Add(calibration);
				}
			}
			else
			{
				// Recipes are read in Sequence order, and GetAllIngredientCalibrations gives the
				// binder 1 and the others 2, 3, ... in document order. candidateIngredients[0] is
				// therefore the first non-binder as listed in the document.
				List<Ingredient> candidateIngredients = new List<Ingredient>();
				int binderCount = 0;
				foreach (SolidRecipe solidRecipe in calibration.Sample.SolidRecipes.OrderBy(recipe => recipe.Sequence))
				{
					// The lookup is by Oid over all cached ingredients of this block. An Oid that
					// is not in the cache throws.
					Ingredient cachedIngredient = ingredientCache.Values.FirstOrDefault(ingredient => ingredient.Oid == solidRecipe.IngredientOid);
					if (cachedIngredient == null)
					{
						throw new InvalidOperationException($"cachedIngredient '{solidRecipe.IngredientOid}' not found!");
					}
					if (cachedIngredient.IngredientType == IngredientType.Binder)
					{
						binderCount++;
					}
					else if ((cachedIngredient.ColorGroup != ColorGroup.Black || defaultBlackOid != cachedIngredient.Oid) && (cachedIngredient.ColorGroup != ColorGroup.White || defaultWhiteOid != cachedIngredient.Oid))
					{
						// Any non-binder except the currently chosen default black or white can
						// own the mixture. A mix of a colorant and the default black therefore
						// goes to the colorant.
						candidateIngredients.Add(cachedIngredient);
					}
					else if (colorantSet.IsWorkingWithDefaultBlack() && cachedIngredient.ColorGroup == ColorGroup.Black)
					{
						if (defaultBlackOid == Guid.Empty)
						{
							defaultBlackOid = cachedIngredient.Oid;
						}
					}
					else if (colorantSet.IsWorkingWithDefaultWhite() && cachedIngredient.ColorGroup == ColorGroup.White)
					{
						if (defaultWhiteOid == Guid.Empty)
						{
							defaultWhiteOid = cachedIngredient.Oid;
						}
					}
					else
					{
						throw new InvalidOperationException(string.Format("Not supported ingredient/color-group! '{0}/'{1}'", cachedIngredient.IngredientType, cachedIngredient.ColorGroup));
					}
					cancellationToken.ThrowIfCancellationRequested();
				}
				// More than one binder is not supported. The sample is reported with its name and
				// date and dropped, so it is missing from the final count.
				if (binderCount > 1)
				{
					string message = string.Format(LiteralsResx.InvalidCompositionDetected, calibration.Sample.Name, calibration.Sample.CreationDate);
					log.Error(message);
					progress?.Report(GetProgress(message));
				}
				else
				{
					// A mixture without a binder gets the first collected binder at amount 0. Its
					// sequence is one past the last recipe in list order, so a last sequence of 3
					// gives 4, and Rearrange is then called on the sample. When the block has no
					// binder at all, the calibration is dropped.
					if (binderCount == 0)
					{
						Ingredient firstBinder = binders.FirstOrDefault();
						if (firstBinder == null)
						{
							log.ErrorFormat("Cannot add default binder for ingredient '{0}'.", calibration.Sample.Name);
							continue;
						}
						int binderSequence = (calibration.Sample.SolidRecipes.LastOrDefault()?.Sequence ?? 0) + 1;
						SolidRecipe binderRecipe = solidRecipeFactory.Create(binderSequence, firstBinder, formulationParameters, 0.0, 0.0, 0.0, null, "", null);
						calibration.Sample.AddSolidRecipe(binderRecipe);
						calibration.Sample.Rearrange();
					}
					// The first candidate owns the calibration. Mixtures of only binder and
					// defaults go to deferredCalibrations.
					if (candidateIngredients.Count > 0)
					{
						Guid ingOid = candidateIngredients[0].Oid;
						Ingredient targetIngredient = colorantSet.ColorantSetIngredient.FirstOrDefault(setIngredient => setIngredient.IngredientOid == ingOid)?.Ingredient;
						if (targetIngredient == null)
						{
							throw new InvalidOperationException($"No ingredient found for '{ingOid}'.");
						}
						calibration.SetIngredient(targetIngredient);
						targetIngredient.IngredientCalibrations.Add(calibration);
						calibrationCount++;
					}
					else
					{
						deferredCalibrations.Add(calibration);
					}
				}
			}
		}
		// Second pass over all links of the set: colour-group guessing and Recommended flags.
		// Recommended is reset to false for each link before its rules are applied.
		Guid defaultBinderOid = Guid.Empty;
		foreach (ColorantSet_Ingredient colorantSetIngredient in colorantSet.ColorantSetIngredient)
		{
			if (colorantSetIngredient.Ingredient.ColorGroup == ColorGroup.None && colorantSetIngredient.Ingredient.IngredientType != IngredientType.Binder)
			{
				// Spectra are gathered only from calibrations whose first recipe has at least 50 %
				// ink.
				List<Spectrum> overWhiteSpectra = new List<Spectrum>();
				foreach (IngredientCalibration ingredientCalibration in colorantSetIngredient.Ingredient.IngredientCalibrations)
				{
					if (ingredientCalibration.Sample?.SolidRecipes?.Count > 0 && ingredientCalibration.Sample.SolidRecipes[0].PrInkAmount >= 50.0)
					{
						foreach (Measurement measurement in ingredientCalibration.Sample.Measurements)
						{
							foreach (OverwhiteSpectrum spectraOverWhite in measurement.SpectraOverWhite)
							{
								overWhiteSpectra.Add(spectraOverWhite);
								cancellationToken.ThrowIfCancellationRequested();
							}
							cancellationToken.ThrowIfCancellationRequested();
						}
					}
					cancellationToken.ThrowIfCancellationRequested();
				}
				// When no calibration reaches 50 %, the over-white spectra of every calibration
				// that has a Sample are used, so the ingredient still gets a colour-group guess.
				if (overWhiteSpectra.Count < 1)
				{
					foreach (IngredientCalibration ingredientCalibration in colorantSetIngredient.Ingredient.IngredientCalibrations)
					{
						if (ingredientCalibration.Sample == null)
						{
							continue;
						}
						foreach (Measurement measurement in ingredientCalibration.Sample.Measurements)
						{
							foreach (OverwhiteSpectrum spectraOverWhite in measurement.SpectraOverWhite)
							{
								overWhiteSpectra.Add(spectraOverWhite);
							}
						}
						cancellationToken.ThrowIfCancellationRequested();
					}
				}
				if (colorantSetIngredient.Ingredient.ColorGroup == ColorGroup.None)
				{
					log.Debug("The color group is not set, we have to guess it via spectral data.");
					// The service returns the best group and a ranking. If the guess is white but
					// the name contains "black", the group becomes Black. A white or black guess
					// for a configured colorant name, or a white guess for a colorant not named
					// white, falls back to the second-ranked group, or to None when only one group
					// was ranked.
					var (colorGroup, rankedColorGroups) = colorGroupService.GuessIngredientColorGroupFromCalibrationSampleSpectra(overWhiteSpectra);
					if (colorGroup == ColorGroup.White && colorantSetIngredient.Ingredient.Name.Contains("black", StringComparison.OrdinalIgnoreCase))
					{
						log.DebugFormat("From statistics, ingredient '{0}' looks like color group white, but in the name we have the word black.", colorantSetIngredient.Ingredient.Name);
						colorGroup = ColorGroup.Black;
					}
					else if ((colorGroup == ColorGroup.White || colorGroup == ColorGroup.Black) && optionalColorantNames != null && optionalColorantNames.Contains(colorantSetIngredient.Ingredient.Name))
					{
						log.DebugFormat("From statistics, ingredient '{0}' looks like {1}, but it is in the list of colorants.", colorantSetIngredient.Ingredient.Name, colorGroup);
						colorGroup = ((rankedColorGroups.Count <= 1) ? ColorGroup.None : rankedColorGroups[1].Key);
					}
					else if (colorGroup == ColorGroup.White && colorantSetIngredient.Ingredient.IngredientType == IngredientType.Colorant && !colorantSetIngredient.Ingredient.Name.Contains("white", StringComparison.OrdinalIgnoreCase))
					{
						log.DebugFormat("From statistics, ingredient '{0}' looks like {1}, but we know it is a colorant, and colorants for ink are not white if they are not explicitly called like this.", colorantSetIngredient.Ingredient.Name, colorGroup);
						colorGroup = ((rankedColorGroups.Count <= 1) ? ColorGroup.None : rankedColorGroups[1].Key);
					}
					colorantSetIngredient.Ingredient.ColorGroup = colorGroup;
				}
			}
			Ingredient ingredient = colorantSetIngredient.Ingredient ?? throw new InvalidOperationException("Case not supported!");
			colorantSetIngredient.Recommended = false;
			// With no configured binder names, the first binder in set order is recommended and
			// becomes defaultBinderOid. With names, every listed binder is recommended, and
			// defaultBinderOid ends on the last listed one.
			if (ingredient.IngredientType == IngredientType.Binder)
			{
				if (defaultBinderNames == null || defaultBinderNames.Count == 0)
				{
					if (defaultBinderOid == Guid.Empty)
					{
						colorantSetIngredient.Recommended = true;
						defaultBinderOid = colorantSetIngredient.IngredientOid;
					}
					else
					{
						colorantSetIngredient.Recommended = false;
					}
				}
				else if (defaultBinderNames.Contains(colorantSetIngredient.Ingredient.Name))
				{
					colorantSetIngredient.Recommended = true;
					defaultBinderOid = colorantSetIngredient.IngredientOid;
				}
				else
				{
					colorantSetIngredient.Recommended = false;
				}
			}
			if (ingredient.IngredientType != IngredientType.Binder)
			{
				// With configured black names, a black is recommended only when the set works with
				// a default black and its name is listed. Without default-black mode no black is
				// recommended.
				if (ingredient.ColorGroup == ColorGroup.Black)
				{
					if (defaultBlackNames != null && defaultBlackNames.Count != 0)
					{
						if (colorantSet.IsWorkingWithDefaultBlack() && defaultBlackNames.Contains(colorantSetIngredient.Ingredient.Name))
						{
							colorantSetIngredient.Recommended = true;
							defaultBlackOid = colorantSetIngredient.IngredientOid;
						}
						else
						{
							colorantSetIngredient.Recommended = false;
						}
					}
					else if (colorantSet.IsWorkingWithDefaultBlack())
					{
						// With default-black mode and no configured names, the first black
						// ingredient reached becomes the default black. Any other black seen later
						// is not recommended. defaultBlackOid may already hold an Oid chosen during
						// calibration mapping, and then that one wins.
						if (!(colorantSetIngredient.IngredientOid == defaultBlackOid) && !(defaultBlackOid == Guid.Empty))
						{
							colorantSetIngredient.Recommended = false;
						}
						else
						{
							colorantSetIngredient.Recommended = true;
							defaultBlackOid = colorantSetIngredient.IngredientOid;
						}
					}
					else
					{
						colorantSetIngredient.Recommended = false;
					}
				}
			}
			// Whites follow the black rules. Without names, the default-white mode recommends the
			// first white reached, or the one already chosen during mapping. With names, only
			// listed whites are recommended, and only in that mode.
			if (defaultWhiteNames == null || defaultWhiteNames.Count == 0)
			{
				if (ingredient.IngredientType != IngredientType.Binder)
				{
					if (ingredient.ColorGroup == ColorGroup.White)
					{
						if (!colorantSet.IsWorkingWithDefaultWhite())
						{
							colorantSetIngredient.Recommended = false;
						}
						else if (colorantSetIngredient.IngredientOid == defaultWhiteOid || defaultWhiteOid == Guid.Empty)
						{
							colorantSetIngredient.Recommended = true;
							defaultWhiteOid = colorantSetIngredient.IngredientOid;
						}
						else
						{
							colorantSetIngredient.Recommended = false;
						}
					}
				}
			}
			else if (ingredient != null && ingredient.IngredientType != IngredientType.Binder)
			{
				if (ingredient.ColorGroup == ColorGroup.White)
				{
					if (colorantSet.IsWorkingWithDefaultWhite() && defaultWhiteNames.Contains(colorantSetIngredient.Ingredient.Name))
					{
						colorantSetIngredient.Recommended = true;
						defaultWhiteOid = colorantSetIngredient.IngredientOid;
					}
					else
					{
						colorantSetIngredient.Recommended = false;
					}
				}
			}
			cancellationToken.ThrowIfCancellationRequested();
		}
		foreach (ColorantSet_Ingredient colorantSetIngredient in colorantSet.ColorantSetIngredient)
		{
			// Only the chosen default black or default white with calibrations continues here.
			// Their calibrations that contain any binder recipe are moved to deferredCalibrations, so they are
			// reassigned to a binder below.
			if (colorantSetIngredient.Ingredient == null || colorantSetIngredient.Ingredient.IngredientType == IngredientType.Binder || ((colorantSetIngredient.Ingredient.ColorGroup != ColorGroup.Black || defaultBlackOid != colorantSetIngredient.IngredientOid) && (colorantSetIngredient.Ingredient.ColorGroup != ColorGroup.White || defaultWhiteOid != colorantSetIngredient.IngredientOid)) || colorantSetIngredient.Ingredient.IngredientCalibrations == null || colorantSetIngredient.Ingredient.IngredientCalibrations.Count <= 0)
			{
				continue;
			}
			cancellationToken.ThrowIfCancellationRequested();
			List<IngredientCalibration> calibrationsWithBinder = new List<IngredientCalibration>();
			int movedCount = 0;
			foreach (IngredientCalibration ingredientCalibration in colorantSetIngredient.Ingredient.IngredientCalibrations)
			{
				if (ingredientCalibration.Sample == null)
				{
					continue;
				}
				bool containsBinder = false;
				SolidRecipe[] orderedRecipes = ingredientCalibration.Sample.SolidRecipes.OrderBy(recipe => recipe.Sequence).ToArray();
				foreach (SolidRecipe solidRecipe in orderedRecipes)
				{
					foreach (Ingredient binder in binders)
					{
						if (binder.Oid == solidRecipe.IngredientOid)
						{
							containsBinder = true;
							break;
						}
					}
					cancellationToken.ThrowIfCancellationRequested();
				}
				if (containsBinder)
				{
					movedCount++;
					calibrationsWithBinder.Add(ingredientCalibration);
				}
			}
			// calibrationCount is a running tally for the debug log. Moved calibrations are
			// subtracted here and counted again when they are reassigned below.
			calibrationCount -= movedCount;
			deferredCalibrations.AddRange(calibrationsWithBinder);
			foreach (IngredientCalibration calibrationWithBinder in calibrationsWithBinder)
			{
				// Removal happens after the scan, so the list being enumerated is never changed
				// during enumeration.
				colorantSetIngredient.Ingredient.IngredientCalibrations.Remove(calibrationWithBinder);
				cancellationToken.ThrowIfCancellationRequested();
			}
		}
		foreach (IngredientCalibration deferredCalibration in deferredCalibrations)
		{
			if (deferredCalibration.Sample == null)
			{
				throw new InvalidOperationException("No sample attached to the calibration!");
			}
			bool hasNonRecommendedIngredient = false;
			bool isAssignedToBinder = false;
			// A calibration in deferredCalibrations goes to the first binder it contains, but only if every other
			// ingredient in it is recommended. One non-recommended ingredient stops the binder
			// loop for this sample.
			foreach (ColorantSet_Ingredient colorantSetIngredientWithBinder in colorantSet.ColorantSetIngredient.Where(setIngredient => setIngredient.Ingredient?.IngredientType == IngredientType.Binder))
			{
				if (deferredCalibration.Sample.SolidRecipes.FirstOrDefault(recipe => recipe.IngredientOid == colorantSetIngredientWithBinder.Ingredient.Oid) == null)
				{
					continue;
				}
				foreach (SolidRecipe sampleSolidRecipe in deferredCalibration.Sample.SolidRecipes)
				{
					if (sampleSolidRecipe.IngredientOid == colorantSetIngredientWithBinder.Ingredient.Oid)
					{
						continue;
					}
					// A recipe whose ingredient is not in the set is only logged. It does not stop
					// the assignment.
					ColorantSet_Ingredient recipeSetIngredient = colorantSet.ColorantSetIngredient.FirstOrDefault(setIngredient => setIngredient.IngredientOid == sampleSolidRecipe.IngredientOid);
					if (recipeSetIngredient == null)
					{
						log.ErrorFormat("Could not find ingredient for '{0}' ({1}) in ColorantSet.", sampleSolidRecipe.IngredientName, sampleSolidRecipe.IngredientOid);
					}
					else if (!recipeSetIngredient.Recommended.GetValueOrDefault())
					{
						hasNonRecommendedIngredient = true;
						break;
					}
				}
				if (hasNonRecommendedIngredient)
				{
					log.DebugFormat("CalibrationSample '{0}' ({1}) cannot be added to binder ingredient '{2}' ({3}) because it is not a default ingredient.", deferredCalibration.Sample.Name, deferredCalibration.SampleOid, colorantSetIngredientWithBinder.Ingredient.Name, colorantSetIngredientWithBinder.IngredientOid);
					break;
				}
				deferredCalibration.SetIngredient(colorantSetIngredientWithBinder.Ingredient);
				colorantSetIngredientWithBinder.Ingredient.IngredientCalibrations.Add(deferredCalibration);
				calibrationCount++;
				isAssignedToBinder = true;
			}
			// If no binder took the calibration and nothing non-recommended blocked it, for
			// example because the sample contains no binder, it goes to the first binder of the
			// set, and a set without binders throws. Otherwise it goes to the first non-binder in
			// set order whose Oid appears in the sample. If there is none, the calibration stays
			// unassigned and shows up in the count check.
			if (!isAssignedToBinder)
			{
				if (!hasNonRecommendedIngredient)
				{
					Ingredient firstBinder = colorantSet.ColorantSetIngredient.FirstOrDefault(setIngredient => setIngredient.Ingredient.IngredientType == IngredientType.Binder)?.Ingredient;
					if (firstBinder == null)
					{
						throw new InvalidOperationException("No binder found!");
					}
					deferredCalibration.SetIngredient(firstBinder);
					firstBinder.IngredientCalibrations.Add(deferredCalibration);
					calibrationCount++;
				}
				else
				{
					// The set holds every recipe Oid of the sample, binders included. The query's
					// binder filter is what limits the choice to non-binders.
					HashSet<Guid> nonBinderOids = new HashSet<Guid>(deferredCalibration.Sample.SolidRecipes.Select(recipe => recipe.IngredientOid));
					Ingredient firstNonBinder = (from setIngredient in colorantSet.ColorantSetIngredient
						where setIngredient.Ingredient.IngredientType != IngredientType.Binder
						where nonBinderOids.Contains(setIngredient.IngredientOid)
						select setIngredient).FirstOrDefault()?.Ingredient;
					if (firstNonBinder != null)
					{
						deferredCalibration.SetIngredient(firstNonBinder);
						firstNonBinder.IngredientCalibrations.Add(deferredCalibration);
						calibrationCount++;
					}
				}
			}
			cancellationToken.ThrowIfCancellationRequested();
		}
		log.DebugFormat("'{0}' ingredient calibration samples counted.", calibrationCount);
		// calibrationsNeedingBinder holds single-recipe calibrations of non-binders at 100 %, such as a pure colorant
		// print. They get an explicit 0 % binder line so every calibration sample lists a binder.
		if (calibrationsNeedingBinder.Count > 0)
		{
			foreach (ColorantSet_Ingredient colorantSetIngredient in colorantSet.ColorantSetIngredient)
			{
				if (colorantSetIngredient.Ingredient == null)
				{
					continue;
				}
				foreach (IngredientCalibration ingredientCalibration in colorantSetIngredient.Ingredient.IngredientCalibrations)
				{
					if (!calibrationsNeedingBinder.Contains(ingredientCalibration))
					{
						continue;
					}
					// The binder is looked up by the defaultBinderOid from the recommendation
					// pass. If no binder was recommended, the Oid is still empty, nothing matches
					// and the sample keeps its single recipe.
					Ingredient defaultBinder = ingredientCache.Values.SingleOrDefault(ingredient => ingredient.Oid == defaultBinderOid);
					if (defaultBinder == null)
					{
						log.Warn("No default binder found!");
						continue;
					}
					// Sequence 1 is the binder slot, the same one GetAllIngredientCalibrations
					// uses. PrInkAmount 0 and InkPasteConc 100 are set explicitly after creation.
					SolidRecipe binderRecipe = solidRecipeFactory.Create(1, defaultBinder, formulationParameters, 0.0, 0.0, null, false, null, null);
					binderRecipe.PrInkAmount = 0.0;
					binderRecipe.InkPasteConc = 100.0;
					ingredientCalibration.Sample.AddSolidRecipe(binderRecipe);
					// The new binder recipe was appended at the end, so the first two slots are
					// swapped by hand. The binder moves to index 0, and the former first recipe
					// moves to index 1 with sequence binder+1. This relies on each sample in calibrationsNeedingBinder
					// holding exactly one recipe before the add. With more recipes, only the first
					// two positions would be reordered.
					SolidRecipe formerFirstRecipe = ingredientCalibration.Sample.SolidRecipes[0];
					formerFirstRecipe.Sequence = binderRecipe.Sequence + 1;
					ingredientCalibration.Sample.SolidRecipes[0] = binderRecipe;
					ingredientCalibration.Sample.SolidRecipes[1] = formerFirstRecipe;
				}
			}
		}
		// Runs after every assignment. It overwrites the flags that the Set* helpers set during
		// classification with the settings for each ingredient's final type and colour group.
		SetOpaqueScatteringConcCorrProperties(colorantSet, colorantSetImportSettingsTuple);
		// The expected count includes every calib sample in the block, including nameless ones and
		// those dropped for missing spectra or unknown ingredients. A mismatch is reported as an
		// error message, and the import goes on.
		int expectedCalibrationCount = inkFormSamples.SelectMany(samples => samples.CalibSamples).Count();
		int importedCalibrationCount = colorantSet.ColorantSetIngredient.SelectMany(setIngredient => setIngredient.Ingredient.IngredientCalibrations).Count();
		log.DebugFormat("Imported '{0}' of '{1}' calibration samples.", importedCalibrationCount, expectedCalibrationCount);
		if (importedCalibrationCount != expectedCalibrationCount)
		{
			log.ErrorFormat("Missing calibration samples. In IFSX we have '{0}', but in the ColorantSet we have only '{1}'.", expectedCalibrationCount, importedCalibrationCount);
			progress?.Report(GetProgress(LiteralsResx.ERROR));
		}
	}

	/// <summary>
	/// Applies the import settings to every ingredient of the set. All become transparent unless
	/// Scattering is on. Binders get IsConcCorr from OpaqueBinder, and colorants get the white,
	/// black or general flag according to their colour group. Leftovers and additives keep their
	/// IsConcCorr.
	/// </summary>
	private static void SetOpaqueScatteringConcCorrProperties(ColorantSet colorantSet, ColorantSetImportSettingsTuple colorantSetImportSettingsTuple)
	{
		foreach (ColorantSet_Ingredient colorantSetIngredient in colorantSet.ColorantSetIngredient)
		{
			colorantSetIngredient.Ingredient.IsTransparent = !colorantSetImportSettingsTuple.Scattering;
			if (colorantSetIngredient.Ingredient.IngredientType == IngredientType.Binder)
			{
				colorantSetIngredient.Ingredient.IsConcCorr = colorantSetImportSettingsTuple.OpaqueBinder;
			}
			else if (colorantSetIngredient.Ingredient.IngredientType == IngredientType.Colorant)
			{
				if (colorantSetIngredient.Ingredient.ColorGroupTypeSafe == ColorGroupTypeSafe.White)
				{
					colorantSetIngredient.Ingredient.IsConcCorr = colorantSetImportSettingsTuple.ConcCorrForWhite;
				}
				else if (colorantSetIngredient.Ingredient.ColorGroupTypeSafe == ColorGroupTypeSafe.Black)
				{
					colorantSetIngredient.Ingredient.IsConcCorr = colorantSetImportSettingsTuple.ConcCorrForBlack;
				}
				else
				{
					colorantSetIngredient.Ingredient.IsConcCorr = colorantSetImportSettingsTuple.ConcCorrForColorants;
				}
			}
		}
	}

	/// <summary>
	/// Builds one calibration, holding a new Sample, for each usable calib sample of the block,
	/// without assigning it to an ingredient. A sample is skipped when it has no name or no usable
	/// over-white measurement. Components become solid recipes, and a concentration fraction
	/// becomes a percentage, so 0.3 gives 30. The spectrum and instrument caches are local to this
	/// call, while the substrate cache comes from the caller.
	/// </summary>
	private List<IngredientCalibration> GetAllIngredientCalibrations(InkFormulationAssortmentAssortmentDataSamples[] inkFormSamples, InkFormulationAssortmentType assortmentType, Folder substrateFolder, double thickness, ThicknessUnit thicknessUnit, double? viscosity, bool opticalContact, FormulationParameters formulationParameters, SpectrumCondition fallbackSpectrumCondition, ConcurrentDictionary<string, Substrate> substrateCache, ConcurrentDictionary<string, Ingredient> ingredientCache, bool ignoresInvalidData, IProgress<ProgressInformation> progress, CancellationToken cancellationToken, bool useIndividualWeightPerArea)
	{
		List<IngredientCalibration> ingredientCalibrations = new List<IngredientCalibration>();
		ConcurrentDictionary<Guid, SpectrumCondition> spectrumConditionCache = new ConcurrentDictionary<Guid, SpectrumCondition>();
		ConcurrentDictionary<string, InstrumentType> ifsxInstrumentTypeCache = new ConcurrentDictionary<string, InstrumentType>();
		foreach (InkFormulationAssortmentAssortmentDataSamples inkFormulationAssortmentAssortmentDataSamples in inkFormSamples)
		{
			foreach (InkFormulationAssortmentAssortmentDataSamplesCalibSamplesCalibSample inkFormulationAssortmentAssortmentDataSamplesCalibSamplesCalibSample in inkFormulationAssortmentAssortmentDataSamples.CalibSamples)
			{
				if (inkFormulationAssortmentAssortmentDataSamplesCalibSamplesCalibSample.Header.Length == 0 || string.IsNullOrEmpty(inkFormulationAssortmentAssortmentDataSamplesCalibSamplesCalibSample.Header[0].Name))
				{
					cancellationToken.ThrowIfCancellationRequested();
					continue;
				}
				Header header = inkFormulationAssortmentAssortmentDataSamplesCalibSamplesCalibSample.Header[0];
				Measurement transformInkFormulationMeasurements = GetTransformInkFormulationMeasurements(inkFormulationAssortmentAssortmentDataSamplesCalibSamplesCalibSample, assortmentType, fallbackSpectrumCondition, spectrumConditionCache, ifsxInstrumentTypeCache, progress);
				string sampleName = header.Name;
				if (transformInkFormulationMeasurements == null)
				{
					progress?.Report(GetProgress(string.Format(LiteralsResx.ERRORIn0MissingOverWhiteSpectrumInRecipe, sampleName)));
					log.WarnFormat("Missing measurement for ingredient '{0}'.", sampleName);
					continue;
				}
				string info = header.Info;
				DateTime dateTime = TryParseDateTime(header);
				IList<SolidRecipe> solidRecipes = new List<SolidRecipe>();
				// Sequence 1 is reserved for the binder, so the other ingredients start at 2. Each
				// binder in a sample gets 1.
				int nextSequence = 2;
				bool hasUnknownIngredient = false;
				InkFormulationAssortmentAssortmentDataSamplesCalibSamplesCalibSampleColorantComponent[] colorantComponent = inkFormulationAssortmentAssortmentDataSamplesCalibSamplesCalibSample.ColorantComponent;
				foreach (InkFormulationAssortmentAssortmentDataSamplesCalibSamplesCalibSampleColorantComponent inkFormulationAssortmentAssortmentDataSamplesCalibSamplesCalibSampleColorantComponent in colorantComponent)
				{
					string ingredientName = inkFormulationAssortmentAssortmentDataSamplesCalibSamplesCalibSampleColorantComponent.Header[0].Name;
					// A component whose concentration does not parse is reported and left out, and
					// the sample is still built without it.
					if (!FloatingPointExtensions.TryParseInvariant(inkFormulationAssortmentAssortmentDataSamplesCalibSamplesCalibSampleColorantComponent.Concentration, out double concentration))
					{
						progress?.Report(GetProgress(LiteralsResx.INPUT_ERROR + ":" + inkFormulationAssortmentAssortmentDataSamplesCalibSamplesCalibSampleColorantComponent.Concentration));
						continue;
					}
					// With IgnoreInvalidData, an unknown ingredient stops reading the components
					// and the whole sample is dropped below. Without it, only this component is
					// left out and the sample is kept.
					if (!ingredientCache.TryGetValue(ingredientName, out var ingredient))
					{
						string message = string.Format(LiteralsResx.CouldNotFindIngredient, ingredientName, sampleName);
						log.Error(message);
						progress?.Report(GetProgress(message));
						hasUnknownIngredient = true;
						if (!ignoresInvalidData)
						{
							continue;
						}
						break;
					}
					SolidRecipe solidRecipe = solidRecipeFactory.Create(-1, ingredient, formulationParameters, null, null, null, null, null, null);
					solidRecipe.PrInkAmount = concentration * 100.0;
					solidRecipe.FormulationConcentration = concentration * 100.0;
					// IngredientColorGroup is cleared on the recipe. Colour groups are decided on
					// the ingredients, not per recipe.
					solidRecipe.IngredientColorGroup = ColorGroup.None;
					if (inkFormulationAssortmentAssortmentDataSamplesCalibSamplesCalibSampleColorantComponent.Header.Length != 0)
					{
						solidRecipe.Comment = inkFormulationAssortmentAssortmentDataSamplesCalibSamplesCalibSampleColorantComponent.Header[0].Info;
						solidRecipe.IngredientName = ingredientName;
					}
					solidRecipe.InkPasteConc = 100.0;
					solidRecipe.FixFormulationConcentration = false;
					if (ingredient.IngredientType == IngredientType.Binder)
					{
						solidRecipe.Sequence = 1;
					}
					else
					{
						solidRecipe.Sequence = nextSequence;
						nextSequence++;
					}
					solidRecipes.Add(solidRecipe);
					cancellationToken.ThrowIfCancellationRequested();
				}
				// The non-short-circuit & on two bools gives the same result as &&: the sample is
				// dropped only when both hold.
				if (ignoresInvalidData & hasUnknownIngredient)
				{
					continue;
				}
				Substrate inkFormulationSubstrate = GetInkFormulationSubstrate(inkFormulationAssortmentAssortmentDataSamplesCalibSamplesCalibSample, assortmentType, substrateFolder, fallbackSpectrumCondition, spectrumConditionCache, ifsxInstrumentTypeCache, substrateCache, progress);
				double sampleThicknessInMm = thickness;
				// Per-sample thickness: a positive, parsable WeightPerArea is converted to
				// millimetres using the thickness unit from the settings. A NaN result keeps the
				// default thickness.
				if (useIndividualWeightPerArea && !string.IsNullOrEmpty(inkFormulationAssortmentAssortmentDataSamplesCalibSamplesCalibSample.WeightPerArea) && FloatingPointExtensions.TryParseInvariant(inkFormulationAssortmentAssortmentDataSamplesCalibSamplesCalibSample.WeightPerArea, out double weightPerArea) && weightPerArea > 0.0)
				{
					double individualThicknessInMm = ThicknessUnit.ThicknessToMillimeter(weightPerArea, thicknessUnit.UnitEnum);
					if (!double.IsNaN(individualThicknessInMm))
					{
						sampleThicknessInMm = individualThicknessInMm;
					}
				}
				// Created as a calibration sample with D50/10 colorimetry and weight formulation.
				// Optical contact is passed as 1 or 0.
				Sample sample = sampleFactory.Create(SAMPLE_TYPE.Calibration, "", sampleName, info, dateTime, dateTime, SampleLifeCycleStatus.Undefined, new List<Measurement>(1) { transformInkFormulationMeasurements }, inkFormulationSubstrate, COLORIMETRY_SAMPLE_TYPE.ILLUMINANT_D50_10, solidRecipes, null, sampleThicknessInMm, viscosity, null, null, opticalContact ? 1 : 0, selectedCalibration: true, 100.0, null, null, null, FORMULATION_TYPE.Weight, null, null, null, new BlobSample(), null);
				sample.Rearrange();
				sample.AddMeasurement(transformInkFormulationMeasurements);
				IngredientCalibration ingredientCalibration = new IngredientCalibration();
				ingredientCalibration.SetSample(sample);
				ingredientCalibrations.Add(ingredientCalibration);
				cancellationToken.ThrowIfCancellationRequested();
			}
			cancellationToken.ThrowIfCancellationRequested();
		}
		return ingredientCalibrations;
	}

	/// <summary>
	/// Builds a Measurement from the first sample colour. Measurement1 is required as the
	/// over-white spectrum. Measurement2 is optional as the second spectrum and is dropped for
	/// OnlyOverWhite blocks. Returns null, after a warning or error, when the colour, the
	/// over-white value, its spectrum or its spectrum condition is missing. Both spectra are
	/// converted to the condition's format, and the condition comes only from the over-white value.
	/// Temperatures and humidity are set to zero.
	/// </summary>
	private Measurement GetTransformInkFormulationMeasurements(InkFormulationAssortmentAssortmentDataSamplesCalibSamplesCalibSample inkFormCalibrationSample, InkFormulationAssortmentType assortmentType, SpectrumCondition fallbackSpectrumCondition, ConcurrentDictionary<Guid, SpectrumCondition> spectrumConditionCache, ConcurrentDictionary<string, InstrumentType> ifsxInstrumentTypeCache, IProgress<ProgressInformation> progress)
	{
		InkFormulationAssortmentAssortmentDataSamplesCalibSamplesCalibSampleSampleColor sampleColor = inkFormCalibrationSample.SampleColor?.FirstOrDefault();
		if (sampleColor == null)
		{
			log.DebugFormat("No sample color found in IFSX.");
			return null;
		}
		MeasurementValue inkFormMeasurementValueOverWhite = sampleColor.Measurement1?.FirstOrDefault()?.MeasurementValue?.FirstOrDefault();
		if (inkFormMeasurementValueOverWhite == null)
		{
			string sampleName = inkFormCalibrationSample.Header?.FirstOrDefault()?.Name;
			log.WarnFormat("No MeasurementValue for measurement 1 in sample '{0}'.", sampleName);
			progress?.Report(GetProgress(string.Format(LiteralsResx.ERRORIn0MissingOverWhiteSpectrumInRecipe, sampleName)));
			return null;
		}
		double[] overWhiteSpectrum = TryTransformInkFormulationMeasurementValue(inkFormMeasurementValueOverWhite);
		if (overWhiteSpectrum == null)
		{
			string sampleName = inkFormCalibrationSample.Header?.FirstOrDefault()?.Name;
			log.WarnFormat("No spectral data for measurement 1 in sample '{0}'.", sampleName);
			progress?.Report(GetProgress(string.Format(LiteralsResx.ERRORIn0MissingOverWhiteSpectrumInRecipe, sampleName)));
			return null;
		}
		MeasurementValue inkFormSecondMeasurementValue = sampleColor.Measurement2?.FirstOrDefault()?.MeasurementValue?.FirstOrDefault();
		double[] secondSpectrum = TryTransformInkFormulationMeasurementValue(inkFormSecondMeasurementValue);
		// The measurement date comes from the header of the over-white value, not from the sample
		// header.
		DateTime dt = TryParseDateTime(inkFormMeasurementValueOverWhite.Header?.FirstOrDefault());
		SpectrumCondition spectrumConditionFromCacheOrCreateNew = GetSpectrumConditionFromCacheOrCreateNew(fallbackSpectrumCondition, spectrumConditionCache, ifsxInstrumentTypeCache, progress, inkFormMeasurementValueOverWhite, overWhiteSpectrum);
		if (spectrumConditionFromCacheOrCreateNew == null)
		{
			log.Error("Could not retrieve spectrum conditions from IFSX!");
			progress?.Report(GetProgress(LiteralsResx.ERROR));
			return null;
		}
		double[][] spectraOverWhiteData = new double[1][] { spectrumHelper.ConvertSpectrumFormat(overWhiteSpectrum, spectrumConditionFromCacheOrCreateNew.GetSpectrumFormat()) };
		double[][] spectralData = ((secondSpectrum == null) ? new double[0][] : new double[1][] { spectrumHelper.ConvertSpectrumFormat(secondSpectrum, spectrumConditionFromCacheOrCreateNew.GetSpectrumFormat()) });
		if (assortmentType == InkFormulationAssortmentType.OnlyOverWhite)
		{
			spectralData = new double[0][];
		}
		Measurement measurement = measurementFactory.Create(spectrumConditionFromCacheOrCreateNew, spectraOverWhiteData, spectralData, dt);
		measurement.SurfaceTemperature = 0.0;
		measurement.UnitTemperature = 0.0;
		measurement.Humidity = 0.0;
		return measurement;
	}

	/// <summary>
	/// Derives a spectrum condition from one measurement value. Each property comes from the
	/// document when set and from fallbackSpectrumCondition otherwise: geometry and gloss fall back
	/// when unknown or wildcard, and the filter falls back when its code is unrecognised. The
	/// cutoff is resolved only for M2, where it also serves as the filter code, while other filters
	/// use their first code. The spectrum format is chosen by value count, and null is returned if
	/// none matches.
	/// </summary>
	private SpectrumCondition GetSpectrumConditionFromCacheOrCreateNew(SpectrumCondition fallbackSpectrumCondition, ConcurrentDictionary<Guid, SpectrumCondition> spectrumConditionCache, ConcurrentDictionary<string, InstrumentType> ifsxInstrumentTypeCache, IProgress<ProgressInformation> progress, MeasurementValue inkFormMeasurementValueOverWhite, double[] spectralData)
	{
		InstrumentType instrumentType = GetInstrumentType(inkFormMeasurementValueOverWhite, fallbackSpectrumCondition, ifsxInstrumentTypeCache);
		InkFormulationGeometryType inkFormulationGeometryType = InkFormulationGeometryType.TryGetFromInkFormulationCode(inkFormMeasurementValueOverWhite.Geometry);
		// Example: a Geometry code that maps to nothing, with no fallback, gives Wildcard. With a
		// fallback, the fallback's geometry is used.
		GeometryType geometryType = ((inkFormulationGeometryType == null || inkFormulationGeometryType.Geometry == GeometryType.Wildcard) ? (fallbackSpectrumCondition?.GetGeometryType() ?? GeometryType.Wildcard) : inkFormulationGeometryType.Geometry);
		SpecularType specularType = InkFormulationSpecularType.FromInkFormulationCodeOrDefault(inkFormMeasurementValueOverWhite.Gloss).Specular;
		if (specularType == SpecularType.Wildcard)
		{
			specularType = fallbackSpectrumCondition?.SpecularType ?? SpecularType.Wildcard;
		}
		InkFormulationFilterType inkFormulationFilterType = InkFormulationFilterType.TryGetFromCode(inkFormMeasurementValueOverWhite.PhysicalFilter);
		FilterType filterType = ((inkFormulationFilterType != null) ? inkFormulationFilterType.Filter : (fallbackSpectrumCondition?.TryGetFilterType() ?? FilterType.GetFilterTypeByCode(FilterType.DefaultCode())));
		FilterCutoffType filterCutoffType = null;
		if (filterType == FilterType.M2)
		{
			filterCutoffType = fallbackSpectrumCondition?.TryGetFilterCutoffType() ?? FilterCutoffType.FromCutoffOrNull(fallbackSpectrumCondition?.CutOff);
		}
		string serialNumber = inkFormMeasurementValueOverWhite.SerialNumber;
		// Example: with M2 and no cutoff type, the fallback's CutOff becomes the code, or 0 when
		// there is no fallback.
		int filterCode = ((filterType == FilterType.M2) ? (filterCutoffType?.Cutoff ?? fallbackSpectrumCondition?.CutOff ?? 0) : filterType.FilterCodes[0]);
		SpectrumFormat spectrumFormat = SpectrumFormat.GetSpectrumFormatByValuesCount(spectralData.Length);
		if (spectrumFormat == null)
		{
			log.ErrorFormat("Could not find spectrum format for '{0}' spectral values.", spectralData.Length);
			progress?.Report(GetProgress(LiteralsResx.ErrorInSpectrumFormat));
			return null;
		}
		// The origin is always Reconstructed. Bandpass correction is guessed from the instrument
		// type, and the aperture comes only from the fallback.
		SpectrumCondition newSpectrumCondition = spectrumConditionFactory.Create(spectrumFormat, geometryType, specularType, SpectrumOriginType.Reconstructed, instrumentType, serialNumber, fallbackSpectrumCondition?.Aperture ?? "", filterType, filterCutoffType, filterCode, instrumentType.GuessBandpassCorrectedState());
		// A new condition that equals a cached one by value is replaced by the cached instance, so
		// equal conditions share one Oid. The search is a linear scan, and the new Oid is stored
		// only when no equal condition existed.
		SpectrumCondition spectrumCondition = spectrumConditionCache.Values.FirstOrDefault(cachedCondition => SpectrumConditionExtensions.ValueObjectEquals(cachedCondition, newSpectrumCondition)) ?? newSpectrumCondition;
		if (!spectrumConditionCache.ContainsKey(spectrumCondition.Oid))
		{
			spectrumConditionCache.TryAdd(spectrumCondition.Oid, spectrumCondition);
		}
		return spectrumCondition;
	}

	/// <summary>
	/// Reads the first spectrum of a measurement value as numbers, detects its format from the
	/// values and converts it to SpectrumFormat.NewDefaultMaxRange. Returns null, with a warning,
	/// when the value or its spectrum is missing. Values that do not parse are skipped, so the
	/// array gets shorter and format detection sees only the reduced count.
	/// </summary>
	private double[] TryTransformInkFormulationMeasurementValue(MeasurementValue inkFormMeasurementValue)
	{
		IfsxSpectrum spectrum = inkFormMeasurementValue?.Spectrum?.FirstOrDefault();
		if (spectrum == null)
		{
			log.WarnFormat("No ifsx spectrum available in measurement value '{0}'.", inkFormMeasurementValue?.Header?.FirstOrDefault()?.Name ?? "");
			return null;
		}
		List<double> list = new List<double>(SpectrumFormat.NewDefaultMaxRange.ValuesCount);
		foreach (Value spectralValue in spectrum.Value)
		{
			if (FloatingPointExtensions.TryParseInvariant(spectralValue.Value1, out double parsedValue))
			{
				list.Add(parsedValue);
			}
		}
		double[] array = list.ToArray();
		return spectrumHelper.ConvertSpectrumFormat(array, spectrumHelper.GetSpectrumFormat(array), SpectrumFormat.NewDefaultMaxRange);
	}

	/// <summary>
	/// Resolves the document's instrument identifier. A blank id uses the fallback condition's
	/// instrument, or Wildcard. A cached id returns its earlier result. An id containing either of
	/// two fixed vendor names uses the fallback without caching. An exact id match is cached and
	/// returned. Otherwise the known instrument with the smallest Levenshtein distance is chosen
	/// and cached. If the closest is still Wildcard, the fallback id is looked up instead and not
	/// cached.
	/// </summary>
	private InstrumentType GetInstrumentType(MeasurementValue inkFormMeasurementValue, SpectrumCondition fallbackSpectrumCondition, ConcurrentDictionary<string, InstrumentType> ifsxInstrumentTypeCache)
	{
		string instrumentId = inkFormMeasurementValue.InstrumentType;
		if (string.IsNullOrWhiteSpace(instrumentId))
		{
			return fallbackSpectrumCondition?.GetInstrumentType() ?? InstrumentType.Wildcard;
		}
		if (ifsxInstrumentTypeCache.TryGetValue(instrumentId, out var cachedInstrumentType))
		{
			return cachedInstrumentType;
		}
		if (instrumentId.Contains("Gretag") || instrumentId.Contains("Macbeth"))
		{
			return fallbackSpectrumCondition?.GetInstrumentType() ?? InstrumentType.Wildcard;
		}
		InstrumentType instrumentType = InstrumentType.FromId(instrumentId);
		if (instrumentType != null)
		{
			ifsxInstrumentTypeCache.TryAdd(instrumentId, instrumentType);
			return instrumentType;
		}
		// Example: distances 4, 2 and 2 to three known ids pick the second, because only a
		// strictly smaller distance replaces the current best.
		Tuple<int, InstrumentType> closestMatch = new Tuple<int, InstrumentType>(int.MaxValue, InstrumentType.Wildcard);
		foreach (InstrumentType knownInstrumentType in InstrumentType.GetAll)
		{
			int distance = LevenshteinDistance.Distance(instrumentId, knownInstrumentType.InstrumentId);
			if (distance < closestMatch.Item1)
			{
				closestMatch = new Tuple<int, InstrumentType>(distance, knownInstrumentType);
			}
		}
		if (closestMatch.Item2 == InstrumentType.Wildcard)
		{
			return InstrumentType.FromIdOrDefault(fallbackSpectrumCondition?.InstrumentType ?? "");
		}
		ifsxInstrumentTypeCache.TryAdd(instrumentId, closestMatch.Item2);
		return closestMatch.Item2;
	}

	/// <summary>
	/// Returns the calibration substrate of a sample, building it once per name, so all samples
	/// that name the same substrate share one object from substrateCache. Only the first substrate
	/// entry is used, and no entry gives null. A nameless substrate is never looked up and is built
	/// with an empty name. Since TryAdd keeps the first entry for a key, only the first nameless
	/// substrate is stored in the cache.
	/// </summary>
	private Substrate GetInkFormulationSubstrate(InkFormulationAssortmentAssortmentDataSamplesCalibSamplesCalibSample inkFormCalibrationSample, InkFormulationAssortmentType assortmentType, Folder substrateFolder, SpectrumCondition fallbackSpectrumCondition, ConcurrentDictionary<Guid, SpectrumCondition> spectrumConditionCache, ConcurrentDictionary<string, InstrumentType> ifsxInstrumentTypeCache, ConcurrentDictionary<string, Substrate> substrateCache, IProgress<ProgressInformation> progress)
	{
		if (inkFormCalibrationSample.Substrate.Length == 0)
		{
			return null;
		}
		IfsxSubstrate inkFormSubstrate = inkFormCalibrationSample.Substrate[0];
		DateTime? substrateCreationDate;
		string name;
		string info;
		if (inkFormSubstrate.Header.Length != 0)
		{
			name = inkFormSubstrate.Header[0].Name;
			if (substrateCache.TryGetValue(name, out var cachedSubstrate))
			{
				return cachedSubstrate;
			}
			info = inkFormSubstrate.Header[0].Info;
			substrateCreationDate = TryParseDateTime(inkFormSubstrate.Header[0]);
		}
		else
		{
			name = "";
			info = "";
			substrateCreationDate = null;
		}
		// The technology type comes from the paper's surface type. The measurement can be null,
		// which gives a substrate with no measurements.
		SampleTechnologyType technologyType = GetSubstrateType(inkFormSubstrate).TechnologyType;
		Measurement measurementFromSubstrate = GetMeasurementFromSubstrate(inkFormSubstrate, assortmentType, fallbackSpectrumCondition, spectrumConditionCache, ifsxInstrumentTypeCache, progress);
		Substrate substrate = substrateFactory.CreateCalibrationSubstrate("", name, info, SampleLifeCycleStatus.Undefined, measurementFromSubstrate == null ? new List<Measurement>() : new List<Measurement> { measurementFromSubstrate }, technologyType.EnumType, null, substrateCreationDate, null, null, new BlobSample(), null);
		if (substrateFolder != null)
		{
			substrate.FolderOid = substrateFolder.Oid;
		}
		substrateCache.TryAdd(substrate.Name, substrate);
		return substrate;
	}

	/// <summary>
	/// Takes the surface type from the first paper measurement under MeasValuePaper, or else from a
	/// MeasurementValue directly under First. The result, which may be null, is passed to
	/// FromIfsxCodeOrDefault.
	/// </summary>
	private static InkFormulationSubstrateType GetSubstrateType(IfsxSubstrate inkFormSubstrate)
	{
		string surfaceType = inkFormSubstrate.PlainPaper?.FirstOrDefault()?.First?.FirstOrDefault()?.MeasValuePaper?.FirstOrDefault()?.MeasurementValue?.FirstOrDefault()?.SurfaceType;
		if (surfaceType == null)
		{
			surfaceType = inkFormSubstrate.PlainPaper?.FirstOrDefault()?.First?.FirstOrDefault()?.MeasurementValue?.FirstOrDefault()?.SurfaceType;
		}
		return InkFormulationSubstrateType.FromIfsxCodeOrDefault(surfaceType);
	}

	/// <summary>
	/// Collects one substrate per distinct substrate name over all calibration samples of named
	/// assortments, for the standards import. Names are compared only against substrates built in
	/// this call, exactly and case-sensitively, and nameless substrates are built every time.
	/// Unlike GetInkFormulationSubstrate, these are regular substrates, not calibration substrates,
	/// and each one is also put into the shared cache.
	/// </summary>
	private List<Substrate> TransformInkFormulationSubstrates(InkFormulation inkFormulation, Folder substrateFolder, SpectrumCondition fallbackSpectrumCondition, ConcurrentDictionary<Guid, SpectrumCondition> spectrumConditionCache, ConcurrentDictionary<string, InstrumentType> ifsxInstrumentTypeCache, ConcurrentDictionary<string, Substrate> substrateCache, IProgress<ProgressInformation> progress, CancellationToken cancellationToken)
	{
		List<Substrate> substrates = new List<Substrate>();
		InkFormulationAssortment[] assortment = inkFormulation.Assortment;
		foreach (InkFormulationAssortment inkFormulationAssortment in assortment)
		{
			if (inkFormulationAssortment.Header.Length == 0 || string.IsNullOrEmpty(inkFormulationAssortment.Header[0].Name))
			{
				continue;
			}
			InkFormulationAssortmentAssortmentData[] assortmentData = inkFormulationAssortment.AssortmentData;
			foreach (InkFormulationAssortmentAssortmentData inkFormulationAssortmentAssortmentData in assortmentData)
			{
				InkFormulationAssortmentAssortmentDataSamples[] samples = inkFormulationAssortmentAssortmentData.Samples;
				foreach (InkFormulationAssortmentAssortmentDataSamples inkFormulationAssortmentAssortmentDataSamples in samples)
				{
					InkFormulationAssortmentAssortmentDataSamplesCalibSamplesCalibSample[] calibSamples = inkFormulationAssortmentAssortmentDataSamples.CalibSamples;
					foreach (InkFormulationAssortmentAssortmentDataSamplesCalibSamplesCalibSample inkFormulationAssortmentAssortmentDataSamplesCalibSamplesCalibSample in calibSamples)
					{
						if (inkFormulationAssortmentAssortmentDataSamplesCalibSamplesCalibSample.Substrate.Length == 0)
						{
							continue;
						}
						IfsxSubstrate inkFormSubstrate = inkFormulationAssortmentAssortmentDataSamplesCalibSamplesCalibSample.Substrate[0];
						DateTime? substrateCreationDate;
						string name;
						string info;
						if (inkFormSubstrate.Header.Length != 0)
						{
							Substrate existingSubstrate = substrates.SingleOrDefault(s => s.Name.Equals(inkFormSubstrate.Header[0].Name));
							if (existingSubstrate != null)
							{
								continue;
							}
							name = inkFormSubstrate.Header[0].Name;
							info = inkFormSubstrate.Header[0].Info;
							substrateCreationDate = TryParseDateTime(inkFormSubstrate.Header[0]);
						}
						else
						{
							name = "";
							info = "";
							substrateCreationDate = null;
						}
						// The block's assortment type decides whether the paper's second spectrum
						// is kept.
						InkFormulationAssortmentType assortmentType = GetAssortmentType(inkFormulationAssortmentAssortmentData);
						SampleTechnologyType technologyType = GetSubstrateType(inkFormSubstrate).TechnologyType;
						Measurement measurementFromSubstrate = GetMeasurementFromSubstrate(inkFormSubstrate, assortmentType, fallbackSpectrumCondition, spectrumConditionCache, ifsxInstrumentTypeCache, progress);
						Substrate substrate = substrateFactory.CreateSubstrate("", name, info, SampleLifeCycleStatus.Undefined, measurementFromSubstrate == null ? new List<Measurement>() : new List<Measurement> { measurementFromSubstrate }, technologyType.EnumType, null, substrateCreationDate, null, null, new BlobSample(), null);
						if (substrateFolder != null)
						{
							substrate.FolderOid = substrateFolder.Oid;
						}
						substrateCache.TryAdd(substrate.Name, substrate);
						substrates.Add(substrate);
						progress?.Report(GetProgress(string.Format(LiteralsResx.TransformingSubstrate, substrate.Name)));
						cancellationToken.ThrowIfCancellationRequested();
					}
					cancellationToken.ThrowIfCancellationRequested();
				}
				cancellationToken.ThrowIfCancellationRequested();
			}
			cancellationToken.ThrowIfCancellationRequested();
		}
		return substrates;
	}

	private static InkFormulationAssortmentType GetAssortmentType(InkFormulationAssortmentAssortmentData inkFormulationAssortmentAssortmentData)
	{
		return InkFormulationAssortmentType.FromIfsxCodeOrDefault(inkFormulationAssortmentAssortmentData.AssortmentType);
	}

	/// <summary>
	/// Builds the paper measurement. The over-white value under First is required, and the one
	/// under Second is optional and dropped for OnlyOverWhite. Unlike calibration samples, the
	/// spectra stay in the NewDefaultMaxRange format from
	/// TryTransformInkFormulationMeasurementValue and are not converted to the condition's format.
	/// </summary>
	private Measurement GetMeasurementFromSubstrate(IfsxSubstrate inkFormSubstrate, InkFormulationAssortmentType assortmentType, SpectrumCondition fallbackSpectrumCondition, ConcurrentDictionary<Guid, SpectrumCondition> spectrumConditionCache, ConcurrentDictionary<string, InstrumentType> ifsxInstrumentTypeCache, IProgress<ProgressInformation> progress)
	{
		MeasurementValue inkFormMeasurementValueOverWhite = inkFormSubstrate.PlainPaper?.FirstOrDefault()?.First?.FirstOrDefault()?.MeasValuePaper?.FirstOrDefault()?.MeasurementValue?.FirstOrDefault();
		if (inkFormMeasurementValueOverWhite == null)
		{
			log.Warn("No substrate overwhite found.");
			return null;
		}
		double[] overWhiteSpectrum = TryTransformInkFormulationMeasurementValue(inkFormMeasurementValueOverWhite);
		if (overWhiteSpectrum == null)
		{
			return null;
		}
		MeasurementValue inkFormSecondMeasurementValue = inkFormSubstrate.PlainPaper?.FirstOrDefault()?.Second?.FirstOrDefault()?.MeasValuePaper?.FirstOrDefault()?.MeasurementValue?.FirstOrDefault();
		double[] secondSpectrum = TryTransformInkFormulationMeasurementValue(inkFormSecondMeasurementValue);
		DateTime dt = TryParseDateTime(inkFormMeasurementValueOverWhite.Header?.FirstOrDefault());
		SpectrumCondition spectrumConditionFromCacheOrCreateNew = GetSpectrumConditionFromCacheOrCreateNew(fallbackSpectrumCondition, spectrumConditionCache, ifsxInstrumentTypeCache, progress, inkFormMeasurementValueOverWhite, overWhiteSpectrum);
		double[][] spectraOverWhiteData = new double[1][] { overWhiteSpectrum };
		double[][] spectralData = ((secondSpectrum == null) ? new double[0][] : new double[1][] { secondSpectrum });
		if (assortmentType == InkFormulationAssortmentType.OnlyOverWhite)
		{
			spectralData = new double[0][];
		}
		return measurementFactory.Create(spectrumConditionFromCacheOrCreateNew, spectraOverWhiteData, spectralData, dt);
	}

	/// <summary>
	/// Creates one standard for each named calibration sample of each named assortment, named
	/// "assortment | sample", so assortment A and sample S1 give "A | S1". A standard without a
	/// usable measurement is kept with a null measurement list and gets no Lab values or preview.
	/// Each standard gets the target folder's Oid, or null when there is no folder.
	/// </summary>
	private List<Standard> TransformInkFormulationToStandards(InkFormulation inkFormulation, Folder targetFolder, double thicknessInMm, bool opticalContact, SpectrumCondition fallbackSpectrumCondition, IProgress<ProgressInformation> progress, CancellationToken cancellationToken)
	{
		List<Standard> standards = new List<Standard>();
		ConcurrentDictionary<Guid, SpectrumCondition> spectrumConditionCache = new ConcurrentDictionary<Guid, SpectrumCondition>();
		ConcurrentDictionary<string, InstrumentType> ifsxInstrumentTypeCache = new ConcurrentDictionary<string, InstrumentType>();
		InkFormulationAssortment[] assortment = inkFormulation.Assortment;
		foreach (InkFormulationAssortment inkFormulationAssortment in assortment)
		{
			string assortmentName = inkFormulationAssortment.Header?.FirstOrDefault()?.Name;
			if (string.IsNullOrEmpty(assortmentName))
			{
				continue;
			}
			InkFormulationAssortmentAssortmentData[] assortmentData = inkFormulationAssortment.AssortmentData;
			foreach (InkFormulationAssortmentAssortmentData inkFormulationAssortmentAssortmentData in assortmentData)
			{
				InkFormulationAssortmentAssortmentDataSamples[] samples = inkFormulationAssortmentAssortmentData.Samples;
				foreach (InkFormulationAssortmentAssortmentDataSamples inkFormulationAssortmentAssortmentDataSamples in samples)
				{
					InkFormulationAssortmentAssortmentDataSamplesCalibSamplesCalibSample[] calibSamples = inkFormulationAssortmentAssortmentDataSamples.CalibSamples;
					foreach (InkFormulationAssortmentAssortmentDataSamplesCalibSamplesCalibSample inkFormulationAssortmentAssortmentDataSamplesCalibSamplesCalibSample in calibSamples)
					{
						if (inkFormulationAssortmentAssortmentDataSamplesCalibSamplesCalibSample.Header.Length == 0 || string.IsNullOrEmpty(inkFormulationAssortmentAssortmentDataSamplesCalibSamplesCalibSample.Header[0].Name))
						{
							continue;
						}
						Header header = inkFormulationAssortmentAssortmentDataSamplesCalibSamplesCalibSample.Header[0];
						InkFormulationAssortmentType assortmentType = GetAssortmentType(inkFormulationAssortmentAssortmentData);
						DateTime dt = TryParseDateTime(header);
						Measurement transformInkFormulationMeasurements = GetTransformInkFormulationMeasurements(inkFormulationAssortmentAssortmentDataSamplesCalibSamplesCalibSample, assortmentType, fallbackSpectrumCondition, spectrumConditionCache, ifsxInstrumentTypeCache, progress);
						List<Measurement> measurements = null;
						if (transformInkFormulationMeasurements != null)
						{
							measurements = new List<Measurement> { transformInkFormulationMeasurements };
						}
						string name = assortmentName + " | " + header.Name;
						// Colorimetry is left Unknown for standards, while calibration samples are
						// created as D50/10.
						Standard transformedStandard = standardFactory.Create("", name, header.Info, dt, dt, SampleLifeCycleStatus.Undefined, measurements, null, null, null, null, COLORIMETRY_SAMPLE_TYPE.Unknown, thicknessInMm, null, null, null, opticalContact ? 1 : 0, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null);
						transformedStandard.FolderOid = targetFolder?.Oid;
						if (transformedStandard.Measurements != null && transformedStandard.Measurements.Count > 0)
						{
							transformedStandard.CalculateLabAndColorPreview(colorCoordinateCalculator, log);
						}
						standards.Add(transformedStandard);
						progress?.Report(GetProgress(string.Format(LiteralsResx.Transforming01, CustomizedLiterals.Standard, transformedStandard.Name)));
						cancellationToken.ThrowIfCancellationRequested();
					}
					cancellationToken.ThrowIfCancellationRequested();
				}
				cancellationToken.ThrowIfCancellationRequested();
			}
			cancellationToken.ThrowIfCancellationRequested();
		}
		return standards;
	}

	/// <summary>
	/// Maps the document's print process text through the sub-industry of that name. An unknown
	/// name gives Guid.Empty, which is passed to PrintProcess.FromSubIndustryOid as it is.
	/// </summary>
	private static PrintProcess GetPrintProcessFromIfsxString(string printProcessIfsxString)
	{
		Guid subIndustryOid = SubIndustryTypeSafe.FromName(printProcessIfsxString)?.SubIndustryGuid ?? Guid.Empty;
		return PrintProcess.FromSubIndustryOid(subIndustryOid);
	}

	/// <summary>
	/// Message-only progress, with text and no step range.
	/// </summary>
	private static ProgressInformation GetProgress(string logEntry)
	{
		return new ProgressInformation(logEntry);
	}

	/// <summary>
	/// Ranged progress: currentProgress out of progressMax, counted from ProgressMin.
	/// </summary>
	private static ProgressInformation GetProgress(int progressMax, int currentProgress, string logEntry)
	{
		return new ProgressInformation(logEntry, null, ProgressMin, currentProgress, progressMax);
	}

	/// <summary>
	/// Looks up the block's PrintProcess text by name for TryGetSubIndustry, which skips null and
	/// Unknown results.
	/// </summary>
	private static SubIndustryTypeSafe TransformSubIndustry(InkFormulationAssortmentAssortmentData inkFormulationAssortmentAssortmentData)
	{
		return SubIndustryTypeSafe.FromName(inkFormulationAssortmentAssortmentData.PrintProcess);
	}
}
