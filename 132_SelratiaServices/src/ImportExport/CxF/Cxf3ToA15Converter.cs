/*
 * Converts a parsed CxF3 document into domain samples and, on request, into a color-quality job.
 * Sample import runs in four steps. The CxF3 reader produces import DTOs. Each DTO's measurements
 * are rebuilt into spectrum conditions and measurements with recomputed colorimetry. The DTOs
 * become standards or substrates with limits. Finally, spot-ink breakdowns are attached to their
 * fulltone standards, so only main samples are returned. ReadColorQuality reads the QualityControl
 * custom resource, sorts the imported samples into targets, substrates and breakdowns, merges CxF
 * tolerances into the template's default condition, and groups breakdown measurements into job
 * sequences by their position in each QC set. Working data lives in locals; the fields hold
 * injected collaborators only.
 */
using Selratia.Compute.Attributes.Abstractions.Enums;
using Selratia.Domain;
using Selratia.Domain.Computation;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.DbEntities.SampleAggregate.SampleBlob;
using Selratia.Domain.DomainMethods.SampleAggregate;
using Selratia.Domain.Exceptions;
using Selratia.Domain.Extensions;
using Selratia.Domain.Interfaces.Computation;
using Selratia.Domain.Interfaces.Domain;
using Selratia.Domain.Interfaces.Factory;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Interfaces.Services.ImportExport;
using Selratia.Framework.Architecture;
using Selratia.Framework.Collections;
using Selratia.Framework.Interfaces;
using Selratia.ImportExportTools.Abstractions.DataContracts.ImportExport.CxF3;
using Selratia.ImportExportTools.Abstractions.DataContracts.ImportExport.CxF3.QualityControl;
using Selratia.ImportExportTools.Abstractions.Dtos;
using Selratia.ImportExportTools.Abstractions.Interfaces.Cxf;
using Selratia.ImportExportTools.Infrastructure.Shared;
using Selratia.Localization.Abstractions;
using Selratia.Produce.Cq.Entities.Sample;
using Selratia.Produce.Cq.Entities.Sample.Enums;
using Selratia.Produce.Cq.Integration.Mappers;
using Selratia.Specify.Domain.Models.ColorantSetAggregate;
using Selratia.Specify.Domain.Models.SampleAggregate;
using Selratia.Specify.Infrastructure.Persistence.Entities.Enums;
using Selratia.Spectrometer.Abstractions.Constants;
using System.Xml;
using System.Xml.Serialization;

namespace Selratia.Services.ImportExport.CxF;

// The namespace of this file is also named CxF, so the CxF3 root type is named through an alias.
using CxF = Selratia.ImportExportTools.Abstractions.DataContracts.ImportExport.CxF3.CxF;
using Measurement = Selratia.Domain.DbEntities.SampleAggregate.Measurement;
public class Cxf3ToA15Converter : ICxf3ToA15Converter
{
	private readonly IColibriLoggerSingleton logger;
	private readonly IStandardFactory standardFactory;
	private readonly ISubstrateFactory substrateFactory;
	private readonly ISpectrumHelper spectrumHelper;
	private readonly IIfrxImporterMeasurementFactory measurementFactory;
	private readonly ISpectrumConditionFactory spectrumConditionFactory;
	private readonly ILimitFactory limitFactory;
	private readonly ISolidRecipeFactory solidRecipeFactory;
	private readonly IBreakdownFactory breakdownFactory;
	private readonly IColorQualityFactory colorQualityFactory;
	private readonly IJobTargetFactory jobTargetFactory;
	private readonly IJobMeasurementFactory jobMeasurementFactory;
	private readonly IJobSequenceFactory jobSequenceFactory;
	private readonly IJobSubstrateFactory jobSubstrateFactory;
	private readonly IJobLimitFactory jobLimitFactory;
	private readonly ICxF3Reader cxF3Reader;
	private readonly IColorCoordinateCalculator colorCoordinateCalculator;

	/// <summary>
	/// Stores the injected collaborators; every conversion path below uses only these fields plus
	/// its own local variables.
	/// </summary>
	public Cxf3ToA15Converter(IStandardFactory standardFactory,
							  IColibriLoggerSingleton logger,
							  ISpectrumHelper spectrumHelper,
							  ISpectrumConditionFactory spectrumConditionFactory,
							  IIfrxImporterMeasurementFactory measurementFactory,
							  ILimitFactory limitFactory,
							  ISubstrateFactory substrateFactory,
							  ISolidRecipeFactory solidRecipeFactory,
							  IBreakdownFactory breakdownFactory,
							  IColorQualityFactory colorQualityFactory,
							  IJobTargetFactory jobTargetFactory,
							  IJobSequenceFactory jobSequenceFactory,
							  IJobMeasurementFactory jobMeasurementFactory,
							  IJobSubstrateFactory jobSubstrateFactory,
							  IJobLimitFactory jobLimitFactory,
							  ICxF3Reader cxF3Reader,
							  IColorCoordinateCalculator colorCoordinateCalculator)
	{
		this.standardFactory = standardFactory;
		this.logger = logger;
		this.spectrumHelper = spectrumHelper;
		this.spectrumConditionFactory = spectrumConditionFactory;
		this.measurementFactory = measurementFactory;
		this.limitFactory = limitFactory;
		this.substrateFactory = substrateFactory;
		this.solidRecipeFactory = solidRecipeFactory;
		this.breakdownFactory = breakdownFactory;
		this.colorQualityFactory = colorQualityFactory;
		this.jobTargetFactory = jobTargetFactory;
		this.jobMeasurementFactory = jobMeasurementFactory;
		this.jobSubstrateFactory = jobSubstrateFactory;
		this.jobLimitFactory = jobLimitFactory;
		this.cxF3Reader = cxF3Reader;
		this.colorCoordinateCalculator = colorCoordinateCalculator;
		this.jobSequenceFactory = jobSequenceFactory;
	}

	/// <summary>
	/// sampleTypeOverride replaces the sample type read from the file for every sample.
	/// spectrumConditionOverride is handed to the reader and also supplies the geometry when a
	/// measurement carries the wildcard geometry.
	/// </summary>
	public IList<AbstractSample> ReadSamples(CxF cxf,
											 IProgress<ProgressInformation>? progress = null,
											 SAMPLE_TYPE? sampleTypeOverride = null,
											 SpectrumCondition? spectrumConditionOverride = null)
	{
		// Wraps ReadSamplesInternal with solids-recipe mapping disabled for backwards compatibility.
		return ReadSamplesInternal(cxf, progress, sampleTypeOverride, spectrumConditionOverride);
	}

	/// <summary>
	/// Only reorders the arguments and fixes includeSolidRecipes to false. ReadColorQuality also
	/// comes through here, so quality-control imports never attach solid recipes to their
	/// standards.
	/// </summary>
	private IList<AbstractSample> ReadSamplesInternal(CxF cxf,
													  IProgress<ProgressInformation>? progress,
													  SAMPLE_TYPE? sampleTypeOverride,
													  SpectrumCondition? spectrumConditionOverride)
	{
		return ReadSamplesInternal(cxf, sampleTypeOverride, spectrumConditionOverride, false, progress);
	}

	/// <summary>
	/// Reads samples including solid recipe components as SolidRecipe objects.
	/// This is an experimental feature that maps CxF RecipeComponents to SolidRecipe entities.
	/// </summary>
	public IList<AbstractSample> ReadSamplesWithSolidRecipesExperimental(CxF cxf,
																		 IProgress<ProgressInformation>? progress = null,
																		 SAMPLE_TYPE? sampleTypeOverride = null,
																		 SpectrumCondition? spectrumConditionOverride = null)
	{
		// Same pipeline as ReadSamples with the flag set to true, so each standard receives one
		// SolidRecipe per recipe component of its CxF object.
		return ReadSamplesInternal(cxf, sampleTypeOverride, spectrumConditionOverride, true, progress);
	}

	/// <summary>
	/// Builds a job from the template plus the CxF content. Standards become the target, BLACKBACK
	/// samples become sequence measurements, the first substrate becomes the job substrate, and CxF
	/// tolerances fill limit types the template's condition lacks.
	/// </summary>
	public ColorQuality ReadColorQuality(CxF cxf,
										 ColorQuality template,
										 IProgress<ProgressInformation>? progress = null,
										 SpectrumCondition? spectrumConditionOverride = null)
	{
		// Enforce argument validation.
		Check.ArgumentNullCheck(template, nameof(template), nameof(ReadColorQuality));
		// The template is checked first, so a call with both arguments null reports the template.
		Check.ArgumentNullCheck(cxf, nameof(cxf), nameof(ReadColorQuality));

		// Parse the file and pass back standard infos.
		ImportExportTools.Abstractions.DataContracts.ImportExport.CxF3.QualityControl.QualityControl? qualityControl = ReadQualityControl(cxf);
		// Null covers both a missing QualityControl element and one that failed to deserialize;
		// both end in the same exception.
		if (qualityControl == null)
		{
			logger.Error("Could not read QualityControl information.");
			throw new MissingColorQualityCxfElementException();
		}

		// No type override is passed here, so the file's own sample types decide the sorting
		// below. The list holds only main samples, because breakdowns attached to a fulltone were
		// removed by ProcessSpotInks.
		IList<AbstractSample> samples = ReadSamplesInternal(cxf, progress, null, spectrumConditionOverride);
		List<CQAbstractSample> targets = new List<CQAbstractSample>();
		List<CQAbstractSample> substrates = new List<CQAbstractSample>();
		// Keyed by MyId. Dictionary.Add throws ArgumentException on a repeated key, so two
		// BLACKBACK samples (or two standards, below) with the same id abort the import.
		Dictionary<string, CQAbstractSample> breakdowns = new Dictionary<string, CQAbstractSample>();
		Dictionary<string, int> standardIndexes = new Dictionary<string, int>(); // Fill indexes of all available Standards references to refer later from the TemplateSets.
		// Counts standards only, in file order: with standards A, substrate S and standard B, A
		// gets 0 and B gets 1.
		int index = 0;
		foreach (AbstractSample sample in samples)
		{
			SAMPLE_TYPE sampleType = sample.GetSampleType();
			switch (sampleType)
			{
				case SAMPLE_TYPE.SUBSTRATE:
					substrates.Add(SampleMapper.ToCQAbstractSample(sample));
					break;
				case SAMPLE_TYPE.BLACKBACK:
					breakdowns.Add(sample.MyId, SampleMapper.ToCQAbstractSample(sample));
					break;
				case SAMPLE_TYPE.Standard:
					targets.Add(SampleMapper.ToCQAbstractSample(sample));
					standardIndexes.Add(sample.MyId, index);
					index++;
					break;
				default:
					// Calibration substrates and any other type are logged and left out of the
					// job.
					logger.InfoFormat("Sample '{0}' has an not handled sample type '{1}'. Skipped.", sample.Name, sampleType);
					break;
			}
		}
		// A job needs at least one target; without a standard the import stops here.
		if (targets.Count == 0)
		{
			logger.Error("No target found.");
			throw new Exception($"Could not find any targets in file '{cxf.FileInformation?.Description}' - cannot import job.");
		}
		// Create target with existing Targets (Standards).
		// Use conditions from template but add additional filters.
		JobCondition condition = template.DefaultCondition;
		// All standards become target measurements, using the template's limit template and
		// conditions.
		List<JobMeasurement> targetJobMeasurements = this.jobMeasurementFactory.CreateFromClassicStandardWithLimits(targets, template.Settings.LimitTemplate, condition, template.JobTypeEnum, template.Conditions, null);
		JobTarget target = jobTargetFactory.CreateTarget(template.JobTypeEnum, null, targetJobMeasurements, condition);

		List<JobSequence> jobSequences = new List<JobSequence>();
		// Read all samples available in template.
		foreach (QCSet qcSet in qualityControl.QCSet)
		{
			// Create Limits.
			List<JobLimit> limitsFromCxf = ReadLimits(qcSet.ToleranceSet?[0]?.CIELabTolerances, template.Settings?.LimitTemplate);
			foreach (JobLimit jobLimit in limitsFromCxf)
			{
				// An existing limit of the same attribute type wins. Template limits are kept, and
				// once a QC set has added, say, a dE limit, later QC sets cannot replace it.
				JobLimit? existingJobLimitForType = condition.GetAllAndGroupJobLimits().FirstOrDefault(j => j.AttributeType == jobLimit.AttributeType);
				if (existingJobLimitForType == null)
				{
					condition.AddJobLimit(jobLimit);
				}
			}
			// A QC set whose StandardRef names no standard sample contributes its limits but no
			// measurements.
			if (standardIndexes.TryGetValue(qcSet.StandardRef, out int trueIndex))
			{
				int cxfSequence = 0;
				// A missing SampleSet is treated as empty.
				foreach (Obj obj in qcSet.SampleSet ?? [])
				{
					// Only objects that are BLACKBACK samples become measurements. Other ids fall
					// through to the position counter.
					if (breakdowns.TryGetValue(obj.Id, out CQAbstractSample? jobMeasurementSample))
					{
						JobMeasurement? sequenceMeasurement = jobMeasurementFactory.CreateFromClassicSample(jobMeasurementSample, condition, template.JobTypeEnum).FirstOrDefault();
						if (sequenceMeasurement == null)
						{
							continue;
						}

						// The measurement's Id is the standard's index, which ties it to the
						// matching target; a breakdown under standard B (index 1) gets Id 1.
						sequenceMeasurement.Id = trueIndex;
						// Grouping by position: the first QC set with breakdowns [b1, b2] creates
						// sequences 0 and 1. A second QC set with [b3, b4] then adds b3 to
						// sequence 0 and b4 to sequence 1.
						if (cxfSequence < jobSequences.Count)
						{
							// Next measurement for sequence group.
							jobSequences[cxfSequence].AddMeasurement(sequenceMeasurement, condition);
						}
						else
						{
							// New sequence group.
							JobSequence sequence = jobSequenceFactory.CreateSequence(template.JobTypeEnum, null, [sequenceMeasurement], condition, JobStatusTypeEnum.Open);
							sequence.Sequence = cxfSequence;
							jobSequences.Add(sequence);
						}
					}

					// Reached for each non-breakdown object and each breakdown that produced a
					// measurement; the continue above bypasses it.
					cxfSequence++;
				}
			}
		}

		// Create a colorquality.
		// Use template from Api - because of the job environment.
		ColorQuality cq = this.colorQualityFactory.CreateFromTemplate(template, jobSequences, target, null);
		// Only the first substrate in file order is used; any further substrates are ignored.
		if (substrates.Count > 0)
		{
			JobMeasurement substrateMeasurement = this.jobMeasurementFactory.CreateFromClassicSample(substrates[0], condition, template.JobTypeEnum).FirstOrDefault();
			JobSubstrate cqsubstrate = jobSubstrateFactory.CreateSubstrate(substrateMeasurement);
			cq.Substrate = cqsubstrate;
		}

		// Create evaluations on conditions.
		if (cq.Conditions != null)
		{
			// Evaluations are created only when the job has conditions.
			cq.CreateEvaluations();
		}

		cq.SetTarget(cq.Target);
		// The job is named after the first standard in file order: standards "Red" then "Blue"
		// give a job named "Red". UpdateProperties runs after the name is set.
		cq.Name = targets[0].Name;
		cq.UpdateProperties();
		return cq;
	}

	/// <summary>
	/// Main import pipeline. It converts the optional override into the reader's condition DTO,
	/// reads the DTOs, turns them into domain samples, and then folds breakdowns into their
	/// fulltones.
	/// </summary>
	private IList<AbstractSample> ReadSamplesInternal(CxF cxf,
													  SAMPLE_TYPE? sampleTypeOverride,
													  SpectrumCondition? spectrumConditionOverride,
													  bool includeSolidRecipes,
													  IProgress<ProgressInformation>? progress)
	{
		// Convert the override spectrum condition to ImportExport dto, if provided.
		ImportExportFactsConditions? importExportSpectrumCondition = null;
		// Without an override the reader gets null and uses the conditions stored in the file.
		if (spectrumConditionOverride is not null)
		{
			importExportSpectrumCondition = new ImportExportFactsConditions(
				spectrumConditionOverride.InstrumentType,
				spectrumConditionOverride.GetSpecularGeometryType().ToImportExportGeometryType(),
				spectrumConditionOverride.InstrumentSerialNumber,
				spectrumConditionOverride.GetFilterTypeCombined().ToImportExportFilterType(),
				spectrumConditionOverride.Aperture,
				spectrumConditionOverride.GetSpectrumFormat().ToImportExportSpectrumFormat(),
				ImportExportBandpassCorrectedStateExtensions.ConvertToImportExport(spectrumConditionOverride.BandpassCorrectedState.ConvertToSpectrometer()));
		}
		// The reader returns the imported objects together with non-fatal warnings.
		var (importExportSamples, warnings) = cxF3Reader.ReadSamples(cxf, importExportSpectrumCondition);

		foreach (ImportExportWarning warning in warnings)
		{
			// Warnings reach the caller only through progress; without a progress sink they are
			// dropped.
			progress?.Report(new ProgressInformation(warning.Message));
		}

		List<Tuple<AbstractSample, ImportExportAbstractSample>> samplesWithOriginalImportExportSamples = ConvertObjects(
			importExportSamples, sampleTypeOverride, spectrumConditionOverride, includeSolidRecipes, progress);

		// The tuples keep each domain sample next to its DTO, because ProcessSpotInks needs the
		// DTO's print info to find breakdowns.
		IList<AbstractSample> samples = ProcessSpotInks(samplesWithOriginalImportExportSamples);
		return samples;
	}

	/// <summary>
	/// Turns each DTO into a domain sample paired with its DTO. Every measurement is rebuilt from
	/// the first overwhite (and optional overblack) spectrum, and the sample type decides whether
	/// the result is a substrate or a standard.
	/// </summary>
	private List<Tuple<AbstractSample, ImportExportAbstractSample>> ConvertObjects(
		IReadOnlyCollection<ImportExportAbstractSample> importExportSamples,
		SAMPLE_TYPE? sampleTypeOverride,
		SpectrumCondition? defaultSc,
		bool includeSolidRecipes,
		IProgress<ProgressInformation>? progress)
	{
		var samples = new List<Tuple<AbstractSample, ImportExportAbstractSample>>();

		int current = 0;
		int total = importExportSamples.Count;
		progress?.Report(new ProgressInformation(LiteralsResx.IMPORT, ProgressInfoType.Ok, 0, current, total));

		foreach (ImportExportAbstractSample importExportSample in importExportSamples)
		{
			progress?.Report(new ProgressInformation(importExportSample.Properties.Name, ProgressInfoType.Ok, 0, current, total));
			// An override, when given, replaces the type read from the file for every sample.
			SAMPLE_TYPE sampleType = sampleTypeOverride ?? SampleType.From(importExportSample.Properties.SampleType);

			List<Measurement> measurements = new List<Measurement>();
			foreach (ImportExportMeasurement importExportMeasurement in importExportSample.Measurements)
			{
				ImportExportFactsConditions importExportSc = importExportMeasurement.FactsConditions;

				// HACK: Some CxF files contain geometry=0 (SpecularGeometryTypeWildcard) which is an invalid
				// byte for the Enum. Until the converter pass to Specify itself, manually check for a wildcard 
				// byte.
				SpecularGeometryType geometryType = importExportSc.GeometryType.ToSpecularGeometryType();
				// A wildcard geometry is replaced only when an override condition exists; without
				// one the wildcard is kept.
				if (geometryType == SpecularGeometryType.Wildcard && defaultSc is not null)
				{
					geometryType = defaultSc.GetSpecularGeometryType();
				}
				SpectrumFormat cxfFormat = importExportSc.SpectrumFormat.ToSpectrumFormat();
				// The target format depends only on the first value of the file's format: 400 maps
				// to R4001031, while 380 (or anything below 400) maps to R3801036.
				SpectrumFormat convertFormat = importExportSc.SpectrumFormat.FirstValue >= 400 ? SpectrumFormat.R4001031 : SpectrumFormat.R3801036;

				// Only the first spectrum of each list is used; any further spectra in the
				// measurement are ignored.
				double[]? overwhiteSpectra = importExportMeasurement.OverwhiteSpectra.FirstOrDefault()?.ToArray();
				if (overwhiteSpectra == null)
				{
					// A measurement without an overwhite spectrum aborts the whole import, not
					// just this sample.
					throw new Exception($"No spectrum available on sample '{importExportSample.Properties.SampleId}'.");
				}

				double[]? overblackSpectra = importExportMeasurement.OverblackSpectra.FirstOrDefault()?.ToArray();
				// Both spectra are converted from the file's format to the same target format, so
				// they stay comparable.
				overwhiteSpectra = spectrumHelper.ConvertSpectrumFormat(overwhiteSpectra, cxfFormat, convertFormat);
				overblackSpectra = overblackSpectra == null ? null : spectrumHelper.ConvertSpectrumFormat(overblackSpectra, cxfFormat, convertFormat);

				InstrumentType instrumentType = InstrumentType.FromIdOrDefault(importExportSc.InstrumentTypeId);
				FilterTypeCombined filterType = importExportSc.FilterType.ToFilterTypeCombined();
				ImportExportBandpassCorrectedState? importBandpassState = importExportSc.BandpassCorrected;
				BandpassCorrectedState guessedState = instrumentType.GuessBandpassCorrectedState();
				// A bandpass state given in the file wins; otherwise it is guessed from the
				// instrument type.
				BandpassCorrectedState convertedState = importBandpassState == null ? guessedState : importBandpassState.ConvertToSpectrometer();
				var sc = spectrumConditionFactory.Create(
					   convertFormat,
					   geometryType,
					   SpectrumOriginType.Wildcard,
					   instrumentType,
					   importExportSc.InstrumentSerialNumber,
					   importExportSc.Aperture,
					   filterType.Filter,
					   filterType.FilterCutoff,
					   uvCutoff: null, bandpassCorrectedState: convertedState
					   );
				// Serial number and origin are assigned again after creation, and OriginInfo marks
				// the measurement as coming from CxF.
				sc.InstrumentSerialNumber = importExportSc.InstrumentSerialNumber;
				sc.Origin = SpectrumOriginType.Wildcard;
				sc.OriginInfo = "CxF";
				// The measurement factory takes lists, so each single spectrum is wrapped; the
				// overblack list is null when the file has no overblack data.
				var measurement = this.measurementFactory.Create(sc, new List<double[]> { overwhiteSpectra }, overblackSpectra == null ? null : new List<double[]> { overblackSpectra }, importExportMeasurement.MeasureDateTime);

				// Recalculate colorimetric data. Do not use given information.
				measurement.CalculateColorPreview(this.colorCoordinateCalculator);
				measurements.Add(measurement);
			}

			// Both substrate kinds go through GetSubstrate; every other type must be an
			// ImportExportSample.
			if (sampleType == SAMPLE_TYPE.SUBSTRATE || sampleType == SAMPLE_TYPE.CALIBRATION_SUBSTRATE)
			{
				Substrate substrate = GetSubstrate(importExportSample as ImportExportSubstrate, sampleType, importExportSample.Properties.SampleId, importExportSample.Properties.Name, importExportSample.Properties.Memo, measurements, importExportSample.Properties.CreationDate, importExportSample.Properties.ModificationDate);
				samples.Add(new Tuple<AbstractSample, ImportExportAbstractSample>(substrate, importExportSample));
			}
			else
			{
				// A non-substrate DTO that is not an ImportExportSample stops the import with an
				// exception.
				ImportExportSample? importExportStandard = importExportSample as ImportExportSample;
				if (importExportStandard == null)
				{
					throw new Exception($"Import-Sample '{importExportSample.Properties.Name}' cannot be casted.");
				}

				// Create solid recipes.
				IList<SolidRecipe> solidRecipes = GetSolidRecipesExperimental(importExportStandard.RecipeComponents);

				Standard sample = this.standardFactory.Create(importExportStandard.Properties.SampleId, importExportStandard.Properties.Name, importExportStandard.Properties.Memo, importExportStandard.Properties.CreationDate, importExportStandard.Properties.ModificationDate, SampleLifeCycleStatus.Undefined, measurements, null, null, null, null, ColorimetrySampleType.DEFAULT.Code, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null);
				// The type is written after creation, so BLACKBACK and other non-substrate types
				// are Standard objects carrying that type. ReadColorQuality sorts by this value.
				sample.SampleType = (int)sampleType;

				// Create limits.
				IList<Limit> limits = GetLimits(importExportStandard.LimitConditions);
				sample.AddLimits(limits);

				// Add solid formulas for experimental feature if enabled.
				if (includeSolidRecipes)
				{
					sample.AddSolidRecipes(solidRecipes);
				}
				samples.Add(new Tuple<AbstractSample, ImportExportAbstractSample>(sample, importExportStandard));
			}

		}

		return samples;
	}

	/// <summary>
	/// Builds one active Limit per CxF limit condition, with illuminant and observer taken from the
	/// condition. Each recognized tolerance fills the matching bounds and records which delta
	/// family the limit uses.
	/// </summary>
	private IList<Limit> GetLimits(IReadOnlyCollection<ImportExportLimitCondition> limitConditions)
	{
		List<Limit> allLimits = new List<Limit>();
		foreach (ImportExportLimitCondition condition in limitConditions)
		{
			StdIlluminantObserver obs = StdIlluminantObserver.From(condition.EvaluationCondition.IlluminantObserver);
			Limit newLimit = limitFactory.Create(new CoordCalcConditionPoco
			{
				Illuminant = obs.Illuminant,
				Observer = obs.Observer
			});
			// A set, so dL, da and db together record LsInCoordCalcCondition only once, and dC
			// with dh records CsInCoordCalcCondition once.
			HashSet<DELTA_TYPE> limitsOrder = new HashSet<DELTA_TYPE>();
			foreach (ImportExportTolerance tolerance in condition.Tolerances)
			{
				// A tolerance with an unknown attribute OID is logged and skipped; the rest of the
				// condition still applies.
				if (!AttributeTypeCore.TryGetFromAttributeOid(tolerance.AttributeTypeOid, out AttributeTypeCore attType))
				{
					logger.WarnFormat("Could not get attribute for '{0}'.", tolerance.AttributeTypeOid);
					continue;
				}

				// Set limit value according to the tolerance.
				if (attType == AttributeTypeCore.DeltaL)
				{
					newLimit.uL = tolerance.UpperOuter;
					newLimit.lL = tolerance.LowerOuter;
					limitsOrder.Add(DELTA_TYPE.LsInCoordCalcCondition);
				}
				else if (attType == AttributeTypeCore.DeltaA)
				{
					newLimit.ua = tolerance.UpperOuter;
					newLimit.la = tolerance.LowerOuter;
					limitsOrder.Add(DELTA_TYPE.LsInCoordCalcCondition);
				}
				else if (attType == AttributeTypeCore.DeltaB)
				{
					newLimit.ub = tolerance.UpperOuter;
					newLimit.lb = tolerance.LowerOuter;
					limitsOrder.Add(DELTA_TYPE.LsInCoordCalcCondition);
				}
				else if (attType == AttributeTypeCore.DeltaC)
				{
					newLimit.uC = tolerance.UpperOuter;
					newLimit.lC = tolerance.LowerOuter;
					limitsOrder.Add(DELTA_TYPE.CsInCoordCalcCondition);
				}
				else if (attType == AttributeTypeCore.DeltaH)
				{
					newLimit.uh = tolerance.UpperOuter;
					newLimit.lh = tolerance.LowerOuter;
					limitsOrder.Add(DELTA_TYPE.CsInCoordCalcCondition);
				}
				else if (attType == AttributeTypeCore.DeltaE)
				{
					// Delta-E style tolerances use only the upper outer value; lower bounds apply
					// to the component deltas only.
					newLimit.dE_CIELab = tolerance.UpperOuter;
					limitsOrder.Add(DELTA_TYPE.CIELab);
				}
				else if (attType == AttributeTypeCore.DeltaECmc)
				{
					newLimit.dCMC = tolerance.UpperOuter;
					// When the parameters are missing or of another type, the weighting factors
					// are left null.
					newLimit.dCMC_l = (tolerance.Parameters as ImportExportToleranceParametersDeltaECmc)?.Kl;
					newLimit.dCMC_c = (tolerance.Parameters as ImportExportToleranceParametersDeltaECmc)?.Kc;
					limitsOrder.Add(DELTA_TYPE.CMC);
				}
				else if (attType == AttributeTypeCore.DeltaE2000DeltaE)
				{
					newLimit.dE_2000 = tolerance.UpperOuter;
					newLimit.dE_2000_kl = (tolerance.Parameters as ImportExportToleranceParametersDeltaE2000)?.Kl;
					newLimit.dE_2000_kc = (tolerance.Parameters as ImportExportToleranceParametersDeltaE2000)?.Kc;
					newLimit.dE_2000_kh = (tolerance.Parameters as ImportExportToleranceParametersDeltaE2000)?.Kh;
					limitsOrder.Add(DELTA_TYPE.E2000);
				}
				else if (attType == AttributeTypeCore.DeltaE94DeltaE)
				{
					newLimit.dE_94 = tolerance.UpperOuter;
					newLimit.dE_94_kl = (tolerance.Parameters as ImportExportToleranceParametersDeltaE94)?.Kl;
					// Only kl comes from the file for dE94; kc and kh are always set to 1.
					newLimit.dE_94_kc = 1;
					newLimit.dE_94_kh = 1;
					limitsOrder.Add(DELTA_TYPE.E94);
				}
			}

			// A limit is active and added even when none of its tolerances were recognized; its
			// order list is then empty.
			newLimit.Active = true;
			newLimit.LimitsOrderAsEnums = new ReadOnlyList<DELTA_TYPE>(limitsOrder.ToList());
			allLimits.Add(newLimit);
		}

		return allLimits;
	}

	/// <summary>
	/// Could be a substrate or a calibrationsubstrate.
	/// </summary>
	private Substrate GetSubstrate(ImportExportSubstrate? importExportSubstrate, SAMPLE_TYPE sampleType, string id, string name, string? cxfObjectGuidAsMemo, List<Measurement> measurements, DateTime dtCreationDate, DateTime now)
	{
		// Throws when the DTO is not an ImportExportSubstrate, for example when a type override of
		// SUBSTRATE is applied to a standard object.
		ArgumentNullException.ThrowIfNull(importExportSubstrate, nameof(importExportSubstrate));
		Substrate newSubstrate;
		// The technology enum is passed as null when From yields null.
		SampleTechnologyType? technology = SampleTechnologyType.From(importExportSubstrate.SampleTechnology);
		if (sampleType == SAMPLE_TYPE.SUBSTRATE)
		{
			newSubstrate = this.substrateFactory.CreateSubstrate(
			id, name, cxfObjectGuidAsMemo, SampleLifeCycleStatus.Undefined, measurements, technology?.EnumType,
			null, dtCreationDate, now, null, null, null);
		}
		else if (sampleType == SAMPLE_TYPE.CALIBRATION_SUBSTRATE)
		{
			newSubstrate = substrateFactory.CreateCalibrationSubstrate(
			id, name, cxfObjectGuidAsMemo, SampleLifeCycleStatus.Undefined, measurements, technology?.EnumType,
			null, dtCreationDate, now, null, null, null);
		}
		else
		{
			throw new InvalidOperationException($"Invalid sample type '{sampleType}'.");
		}

		return newSubstrate;
	}

	/// <summary>
	/// Experimental mapping of CxF RecipeComponents to SolidRecipe entities.
	/// </summary>
	private List<SolidRecipe> GetSolidRecipesExperimental(IReadOnlyCollection<ImportExportRecipeComponent>? recipeComponents)
	{
		List<SolidRecipe> solidRecipes = new List<SolidRecipe>();
		if (recipeComponents == null || recipeComponents.Count == 0)
		{
			return solidRecipes;
		}

		// Sequence numbers start at 0 in component order: three components get 0, 1 and 2.
		int sequence = 0;
		foreach (ImportExportRecipeComponent component in recipeComponents)
		{
			// Create SolidRecipe with name, amount, density and sku of the component.
			SolidRecipe solidRecipe = solidRecipeFactory.Create(
				sequence,
				Guid.Empty,
				IngredientType.Colorant,
				component.Name,
				component.Amount,
				null,
				null,
				component.Density,
				null,
				null,
				null,
				null,
				null,
				null,
				null,
				null,
				null,
				null,
				null,
				null,
				null,
				component.Sku,
				"",
				"",
				null,
				null,
				null,
				null,
				null,
				null
			);

			solidRecipes.Add(solidRecipe);
			sequence++;
		}

		return solidRecipes;
	}

	/// <summary>
	/// Fullstones, printed on top of partial stones - spot ink substrate or solid sample in domain terms.
	/// </summary>
	private IList<AbstractSample> ProcessSpotInks(IReadOnlyCollection<Tuple<AbstractSample, ImportExportAbstractSample>> samples)
	{
		// All samples with id and breakdown info.
		var samplesIdPrintId = samples.Select(i => new Tuple<AbstractSample, ImportExportAbstractSample, ImportExportPrintInfo>(i.Item1, i.Item2, (i.Item2 as ImportExportSample)?.PrintInfo)).ToList();
		// With S (no print info), T (fulltone S, tone 50) and U (fulltone S, tone 100), the main
		// samples are S and U. Substrates have no print info and are always main samples.
		var mainSamples = samplesIdPrintId.Where(i => i.Item3 == null || string.IsNullOrEmpty(i.Item3.FulltonePrintId) || i.Item3.ToneLevel > 99.99).Select(i => i.Item1).ToList();

		// Add all breakdowns to their mainSample / substrate.
		foreach (var (samplePrint, orginalImportSample, printInfo) in samplesIdPrintId)
		{
			string fulltoneId = printInfo?.FulltonePrintId ?? "";
			if (string.IsNullOrEmpty(fulltoneId))
			{
				continue;
			}

			// The fulltone is looked up by MyId among all samples, substrates included; the first
			// match is used.
			var fulltoneSample = samplesIdPrintId.FirstOrDefault(i => i.Item1.MyId == fulltoneId);
			if (fulltoneSample?.Item1 == null)
			{
				// A breakdown whose fulltone is missing is logged and, not being a main sample,
				// does not appear in the result at all.
				logger.ErrorFormat("Could not find fulltone '{0}' for sample '{1}'.", fulltoneId, samplePrint.MyId);
				continue;
			}

			// Tone levels above 99.99 are already main samples, so they are not attached as
			// breakdowns as well.
			if (printInfo != null && printInfo.ToneLevel > 99.99) // Breakdown which has the same background as fulltone. Special & unlikely variant.
			{
				continue;
			}

			// Only standards can hold breakdowns; a fulltone id that names a substrate is logged
			// and skipped.
			if (fulltoneSample.Item1 is not Standard fulltone)
			{
				logger.ErrorFormat("Fulltone '{0}' is not a standard.", fulltoneId);
				continue;
			}

			// The link is set both ways: the breakdown knows its fulltone and the fulltone lists
			// the breakdown.
			Breakdown newBreakdown = this.breakdownFactory.CreateBreakdown(printInfo?.ToneLevel, samplePrint);
			newBreakdown.SetFulltoneSample(fulltone);
			fulltone.AddBreakdown(newBreakdown);
		}

		// Breakdowns attached to a fulltone are reachable only through that fulltone's breakdown
		// list.
		return mainSamples;
	}

	/// <summary>
	/// Finds the first custom-resource element with local name QualityControl and deserializes it
	/// with XmlSerializer. Returns null when the element is absent or deserialization throws.
	/// </summary>
	private ImportExportTools.Abstractions.DataContracts.ImportExport.CxF3.QualityControl.QualityControl? ReadQualityControl(CxF cxf)
	{
		try
		{
			// Serialize datacontract cxfSample and convert to datacontract colorquality.
			var qualityControlElement = cxf.CustomResources?.Any?.FirstOrDefault(elem => elem.LocalName == "QualityControl");
			if (qualityControlElement is not null)
			{
				var reader = new XmlNodeReader(qualityControlElement);
				var ser = new XmlSerializer(typeof(ImportExportTools.Abstractions.DataContracts.ImportExport.CxF3.QualityControl.QualityControl));
				var qc = ser.Deserialize(reader) as ImportExportTools.Abstractions.DataContracts.ImportExport.CxF3.QualityControl.QualityControl;
				return qc;
			}
		}
		catch (Exception exc)
		{
			// Any exception is logged at debug level only, and the caller sees the same null as
			// for a missing element.
			logger.Debug("Could not extract ColorPage in CxF3.", exc);
		}

		return null;
	}

	/// <summary>
	/// Turns the CIELab tolerances of one tolerance set into job limits, one per tolerance present,
	/// each based on the template's defaults.
	/// </summary>
	private List<JobLimit> ReadLimits(CIELabTolerances? cieLabTolerances, JobLimitTemplate? template)
	{
		var jobLimits = new List<JobLimit>();
		if (cieLabTolerances == null)
		{
			// Null tolerances return an empty list before the template is checked, so a null
			// template fails only when tolerances exist.
			return jobLimits;
		}

		ArgumentNullException.ThrowIfNull(template, nameof(template));

		// Enqueue each limit seperately.
		if (cieLabTolerances.dLTol != null)
		{
			jobLimits.Add(CreateJobLimitFromRangeToleranceType(Domain.Constants.LimitIdentifier.DeltaL, cieLabTolerances.dLTol, template));
		}
		if (cieLabTolerances.dATol != null)
		{
			jobLimits.Add(CreateJobLimitFromRangeToleranceType(Domain.Constants.LimitIdentifier.DeltaA, cieLabTolerances.dATol, template));
		}
		if (cieLabTolerances.dBTol != null)
		{
			jobLimits.Add(CreateJobLimitFromRangeToleranceType(Domain.Constants.LimitIdentifier.DeltaB, cieLabTolerances.dBTol, template));
		}
		if (cieLabTolerances.dCTol != null)
		{
			jobLimits.Add(CreateJobLimitFromRangeToleranceType(Domain.Constants.LimitIdentifier.DeltaC, cieLabTolerances.dCTol, template));
		}
		if (cieLabTolerances.dHTol != null)
		{
			jobLimits.Add(CreateJobLimitFromRangeToleranceType(Domain.Constants.LimitIdentifier.DeltaH, cieLabTolerances.dHTol, template));
		}
		if (cieLabTolerances.dETol != null)
		{
			jobLimits.Add(CreateJobLimitFromSingleDeToleranceType(Domain.Constants.LimitIdentifier.DeltaE, cieLabTolerances.dETol, template));
		}
		if (cieLabTolerances.dEcmcTol != null)
		{
			jobLimits.Add(CreateJobLimitFromSingleDeToleranceType(Domain.Constants.LimitIdentifier.DeltaECmc, cieLabTolerances.dEcmcTol, template));
		}
		if (cieLabTolerances.dE94Tol != null)
		{
			jobLimits.Add(CreateJobLimitFromSingleDeToleranceType(Domain.Constants.LimitIdentifier.DeltaE94, cieLabTolerances.dE94Tol, template));
		}
		if (cieLabTolerances.dE2000Tol != null)
		{
			jobLimits.Add(CreateJobLimitFromSingleDeToleranceType(Domain.Constants.LimitIdentifier.DeltaE2000, cieLabTolerances.dE2000Tol, template));
		}

		return jobLimits;
	}

	/// <summary>
	/// The upper value becomes the range's max. Each additional value keeps its sign side: with
	/// template values +1.0 and -1.0 and a tolerance of min -0.5, max 0.8, they become 0.8 and
	/// -0.5.
	/// </summary>
	private JobLimit CreateJobLimitFromRangeToleranceType(Domain.Constants.LimitIdentifier limitIdentifier, RangeToleranceType toleranceType, JobLimitTemplate template)
	{
		JobLimit newLimit = jobLimitFactory.CreateAllOrGroupLimitDefaultFromTemplate(limitIdentifier, null, template, JobLimitGroupType.Default());
		newLimit.UpperLimitValue = toleranceType.max;
		foreach (JobLimitValue hemisphereLimit in newLimit.AdditionalLimitValues)
		{
			if (hemisphereLimit.Value >= 0d)
			{
				hemisphereLimit.Value = toleranceType.max;
			}
			else
			{
				hemisphereLimit.Value = toleranceType.min;
			}
		}

		return newLimit;
	}

	/// <summary>
	/// A single delta-E tolerance sets the upper value and every additional value to the same
	/// number.
	/// </summary>
	private JobLimit CreateJobLimitFromSingleDeToleranceType(Domain.Constants.LimitIdentifier limitIdentifier, SingleDEToleranceType toleranceType, JobLimitTemplate template)
	{
		JobLimit newLimit = jobLimitFactory.CreateAllOrGroupLimitDefaultFromTemplate(limitIdentifier, null, template, JobLimitGroupType.Default());
		newLimit.UpperLimitValue = toleranceType.Value;
		foreach (JobLimitValue hemisphereLimit in newLimit.AdditionalLimitValues)
		{
			hemisphereLimit.Value = toleranceType.Value;
		}

		return newLimit;
	}
}
