/*
 * Connects the stored color-quality job entity to the generic assessment workflow. It builds facts
 * conditions from measurement data or from job conditions, looks jobs up by identifier, and moves
 * a job through its stages. ProcessDetailedAsync is the main path: it creates or accepts a job,
 * adds a target, adds or edits a physical sample, then calculates the prediction. Along the way it
 * keeps one loaded ColorQuality entity in a local variable and hands it from step to step. Each
 * result carries the job, an opening link, the entity Oid, a custom-properties check and
 * formulation decimals.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Selratia.Auth.Infrastructure.Extensions;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.Extensions;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Tracking;
using Selratia.Produce.ProductionAssessment.Client.Interfaces;
using Selratia.Produce.ProductionAssessment.Domain.Enums;
using Selratia.Produce.ProductionAssessment.Domain.Exceptions;
using Selratia.Produce.ProductionAssessment.Domain.Interfaces;
using Selratia.Produce.ProductionAssessment.Domain.Models;
using Selratia.Produce.ProductionAssessment.Services;
using Selratia.Produce.ProductionAssessment.Services.Interfaces;
using Selratia.Framework.Interfaces;
using Selratia.CustomProperties.Abstractions.PublishedLanguage;
using Selratia.Produce.Cq.Entities.Common.Enums;

namespace Selratia.Produce.ProductionAssessment.Client.Services
{
    public partial class ColorQualityAssessmentJobService : AssessmentJobService, IColorQualityAssessmentJobService
    {
		/// <summary>
		/// Builds a substrate from an empty spectral array, the given facts condition and NaN, with
		/// a preview made from an empty string and three 255 values.
		/// </summary>
		private static AssessmentSubstrate CreateFakeSubstrate(IAssessmentFactsCondition factsCondition)
		{
			return new AssessmentSubstrate(
				new AssessmentMeasurement(
					new AssessmentSpectralDataOverWhite(
						[],
						factsCondition,
						double.NaN
					)
				),
				new AssessmentColorPreview("", 255, 255, 255)
			);
		}

	    /// <summary>
	    /// Builds a facts condition from stored measurement data. A null bandpass-corrected state
	    /// falls back to its enum default through GetValueOrDefault, then goes through both
	    /// conversions.
	    /// </summary>
	    private IAssessmentFactsCondition CreateAssessmentFactsCondition(AbstractJobMeasurementData data)
	    {
		    return new AssessmentFactsCondition(
			    data.InstrumentTypeId,
			    geometryMapper.Map(data.SpecularGeometryType.ToSpecularGeometryType()),
			    data.InstrumentSerialNumber,
			    filterMapper.Map(data.ColorQualityFilterType),
			    data.Aperture,
			    data.BandpassCorrectedState.GetValueOrDefault().ConvertToSpectrometer().ConvertToProductionAssessment()
		    );
	    }

	    /// <summary>
	    /// Same shape as the measurement-based condition, but read from a JobCondition, so both
	    /// sources produce conditions built from the same six fields in the same order.
	    /// </summary>
	    private IAssessmentFactsCondition CreateFilterCondition(JobCondition jobCondition)
	    {
		    return new AssessmentFactsCondition(
			    jobCondition.InstrumentTypeId,
			    geometryMapper.Map(jobCondition.GetSpecularGeometryType()),
			    jobCondition.InstrumentSerialNumber,
			    filterMapper.Map(jobCondition.FilterType()),
			    jobCondition.Aperture,
			    jobCondition.BandpassCorrectedState.GetValueOrDefault().ConvertToSpectrometer().ConvertToProductionAssessment()
		    );
	    }

	    public override Task<IAssessmentJobBase> FindAsync(IAssessmentIdentifier identifier, CancellationToken ct = default)
	    {
		    return FindInternalAsync(identifier, ct);
	    }

		public override Task<AssessmentProcessResult> ProcessDetailedAsync(
			IAssessmentRequest request,
			IAssessmentJobBase job,
			IAssessmentTarget target,
			IAssessmentPhysical physical,
			IAssessmentCorrectionOptions correctionOptions,
			CancellationToken ct = default)
		{
			// Passes a null entity, so the private overload loads the entity lazily, only when a
			// stage needs it.
			return ProcessDetailedAsync(null, request, job, target, physical, correctionOptions, ct);
		}
		private async Task<AssessmentProcessResult> ProcessDetailedAsync(
			ColorQuality colorQuality,
			IAssessmentRequest request,
			IAssessmentJobBase job,
			IAssessmentTarget target,
			IAssessmentPhysical physical,
			IAssessmentCorrectionOptions correctionOptions,
			CancellationToken ct)
		{
			// Holds the job as it advances. Each stage can return a new job object that implements
			// a richer stage interface, and the next check tests that object.
			IAssessmentJobBase current;

			if (job == null)
			{
				// A missing job can only be created from a request; creating it also returns the
				// entity, so later stages skip loading it again.
				if (request == null)
				{
					throw new Exception("Either request or job must be defined");
				}

				(colorQuality, current) = await CreateAssessmentJobBaseAsync(request, ct);
			}
			else
			{
				current = job;
			}

			// A target is added only when the job is still at the starter stage. Otherwise the
			// target argument is ignored.
			if (current is IAssessmentJobStarter jobStarter && target != null)
			{
				current = await AddTargetAsync(jobStarter, target, ct);
			}

			// A physical is attached to a job that has a target, or, through the else-if, edited
			// on a job already at the predicted stage.
			if (current is IAssessmentJobWithTarget jobWithTarget && physical != null)
			{
				// The null-coalescing assignment loads the entity only if no earlier step supplied
				// it.
				colorQuality ??= await GetEntityInternalAsync(jobWithTarget.Identifier, ct);
				(colorQuality, current) = await AddOrEditPhysicalCoreAsync(colorQuality, jobWithTarget, physical, ct);
			}
			else if (current is IAssessmentJobWithTargetAndPhysicalAndSubstrateAndPredicted jobWithTargetAndPhysicalAndSubstrateAndPredicted && physical != null)
			{
				colorQuality ??= await GetEntityInternalAsync(jobWithTargetAndPhysicalAndSubstrateAndPredicted.Identifier, ct);
				(colorQuality, current) = await AddOrEditPhysicalCoreAsync(colorQuality, jobWithTargetAndPhysicalAndSubstrateAndPredicted, physical, ct);
			}

			// Prediction runs whenever the job is at the target-and-physical stage, including
			// right after a physical was added above, and uses the given correction options.
			if (current is IAssessmentJobWithTargetAndPhysical jobWithTargetAndPhysical)
			{
				colorQuality ??= await GetEntityInternalAsync(jobWithTargetAndPhysical.Identifier, ct);
				(colorQuality, current) = await CalculatePredictionCoreAsync(colorQuality, jobWithTargetAndPhysical, correctionOptions, ct);
			}

			// No step needed the entity, for example when an existing job arrives with no target
			// and no physical. Each helper below then loads the entity by identifier on its own.
			if (colorQuality == null)
			{
				var (fallbackOpeningLink, fallbackEntityOid) = await GetEntityOpeningInfoAsync(current.Identifier, ct);
				var fallbackHasValidCustomProperties = await HasValidCustomPropertiesAsync(current.Identifier, ct);

				var fallbackFormulationDecimals = await GetFormulationDecimalsAsync(current.Identifier, ct);

				return new AssessmentProcessResult(
					current,
					fallbackOpeningLink,
					fallbackEntityOid,
					fallbackHasValidCustomProperties,
					fallbackFormulationDecimals);
			}

			// Reuses the entity already held instead of loading it again.
			var (openingLink, hasValidCustomProperties) = GetOpeningInfo(colorQuality, current.Identifier);

			var formulationDecimals = await TryGetFormulationDecimalsAsync(colorQuality, current.Identifier, ct);

			return new AssessmentProcessResult(
				current,
				openingLink,
				colorQuality.Oid,
				hasValidCustomProperties,
				formulationDecimals);
		}

		/// <summary>
		/// Loads the fully loaded entity by batch ID and, when it is absent, logs it and returns
		/// null instead of throwing.
		/// </summary>
		public override async Task<AssessmentProcessResult> FindDetailedAsync(IAssessmentIdentifier identifier, CancellationToken ct = default)
		{
			var colorQualityJob = await colorQualityAssessmentJobInternalService.GetColorQualityFullLoadedAsync(identifier.BatchId, ct);

			if (colorQualityJob == null)
			{
				logger.InfoFormat("Could not find job with batch ID '{0}'.", identifier.BatchId);
				return null;
			}

			// The target is taken from the identifier's TargetId when converting the entity into
			// an assessment job.
			var job = await ToAssessmentAsync(identifier, identifier.TargetId, colorQualityJob, ct);

			var (openingLink, hasValidCustomProperties) = GetOpeningInfo(colorQualityJob, identifier);

			var formulationDecimals = await TryGetFormulationDecimalsAsync(colorQualityJob, job.Identifier, ct);

			return new AssessmentProcessResult(job, openingLink, colorQualityJob.Oid, hasValidCustomProperties, formulationDecimals);
		}

		/// <summary>
		/// Unlike FindDetailedAsync, a missing batch throws AssessmentJobNotFoundException here.
		/// </summary>
		public override async Task<AssessmentProcessResult> AssociateMeasurementAsync(IAssessmentIdentifier identifier, IAssessmentMeasurementSource measurementSource, CancellationToken ct = default)
		{
			var colorQuality = await colorQualityAssessmentJobInternalService.GetColorQualityFullLoadedAsync(identifier.BatchId, ct)
			                   ?? throw new AssessmentJobNotFoundException(identifier);

			var assessmentJob = await ToAssessmentAsync(identifier, identifier.TargetId, colorQuality, ct);

			var physical = CreatePhysicalToAssociate(assessmentJob, measurementSource, ct);

			// Runs the pipeline with only a physical and the already-loaded entity, so it skips
			// the create and target steps and loads nothing again.
			return await ProcessDetailedAsync(
				colorQuality,
				null,
				assessmentJob,
				null,
				physical,
				null,
				ct);
		}

		/// <summary>
		/// Pairs the route link with the result of checking the entity's custom properties against
		/// those the identifier requests.
		/// </summary>
		private (string, bool) GetOpeningInfo(ColorQuality colorQuality, IAssessmentIdentifier identifier)
		{
			var valueTuple = (GetOpeningLink(colorQuality), HasValidRequestedCustomProperties(colorQuality, identifier));
			return valueTuple;
		}

		/// <summary>
		/// Picks the route from IsTemplate: a template with Oid G gives
		/// "main/colorqualitywizard/G", any other entity gives "main/colorquality/G".
		/// </summary>
		private static string GetOpeningLink(ColorQuality colorQuality)
		{
			var routeSegmentColorQualityTypeRouteSegment = colorQuality.IsTemplate
				? "colorqualitywizard"
				: "colorquality";

			var result = $"main/{routeSegmentColorQualityTypeRouteSegment}/{colorQuality.Oid}";

			return result;
		}

        public override async Task<IAssessmentJobBase> CreateAsync(IAssessmentRequest request, CancellationToken ct = default)
		{
			// Drops the entity half of the tuple and returns only the created job.
			return (await CreateAssessmentJobBaseAsync(request, ct)).Item2;
		}

		private AssessmentJobProperties CreateJobProperties(
			IAssessmentRequest request,
			IAssessmentCorrectionOptions correctionOptions,
			ColorQuality colorQualityJob)
		{
			// Merges the request's properties with the entity's stored custom properties, where a
			// null stored value becomes an empty string.
			var properties = request.Properties;

			var customProperties = EnhanceCustomProperties(
				properties,
				colorQualityJob.DomainCustomProperties.Select(i => new CustomPropertyReadWriteModel(i.Type, i.PropertyValue ?? "")).ToList()
			);
			// Null tolerances become an empty array. The passed index and last sequence number
			// come from the entity, and the user ID from the current claims principal.
			var jobProperties = new AssessmentJobProperties(
				correctionOptions,
				customProperties,
				request.Evaluation.Tolerances?.ToArray() ?? [],
				[],
				colorQualityJob.Settings.PassedIndex,
				selratiaClaimsPrincipalProvider.ClaimsPrincipal.UserId(),
				colorQualityJob.LastSequenceNumber,
				request.Evaluation.FilterCondition,
				request.PhysicalSample.OnlyOverWhiteMeasurement,
				request.PhysicalSample.SampleThicknessInMm,
				request.Evaluation.DefaultIlluminantObserver,
				request.Target.Id
			);

			return jobProperties;
		}

		/// <summary>
		/// When several entity types are present, job wins over target and target over sample. For
		/// example, {ColorQualitySample, ColorQualityTarget} maps to Target. An empty list, or one
		/// with none of the three types, yields null.
		/// </summary>
		protected override AssessmentCustomPropertyContextEnum? MapTableName(IReadOnlyCollection<CustomPropertyEntityTypeEnum> listCustomPropertiesType)
		{
			if (listCustomPropertiesType.Count == 0)
			{
				return null;
			}

			if (listCustomPropertiesType.Contains(CustomPropertyEntityTypeEnum.ColorQualityJob))
			{
				return AssessmentCustomPropertyContextEnum.Request;
			}

			if (listCustomPropertiesType.Contains(CustomPropertyEntityTypeEnum.ColorQualityTarget))
			{
				return AssessmentCustomPropertyContextEnum.Target;
			}

			if (listCustomPropertiesType.Contains(CustomPropertyEntityTypeEnum.ColorQualitySample))
			{
				return AssessmentCustomPropertyContextEnum.Sample;
			}

			return null;
		}

		private async Task<IAssessmentJobBase> CreateJobAssessmentInternalAsync(
			IAssessmentRequest request,
			IAssessmentIdentifier identifier,
			AssessmentJobProperties jobProperties,
			CancellationToken ct = default)
		{
			return request.AssessmentType switch
			{
				_ => throw new ProductionAssessmentException("Unknown assessment type '{0}'.", request.AssessmentType)
			};
		}

		private IAssessmentPhysical CreateAssessmentPhysical(
			IAssessmentPhysicalProperties physicalProperties,
			IAssessmentMeasurement measurement,
			IAssessmentRecipeComponents optionalRecipeComponents,
			IlluminantObserverEnum illuminantObserver)
		{
			// Missing recipe components become an empty component collection, so the physical
			// never holds a null component list.
			var recipeComponents = new AssessmentRecipeComponents(optionalRecipeComponents?.Components ?? []);
			var assessmentColorPreview = CreateAssessmentColorPreview(measurement, illuminantObserver);
			return new AssessmentPhysical(physicalProperties, measurement, recipeComponents, assessmentColorPreview);
		}

		private IAssessmentTarget CreateAssessmentTarget(
			IAssessmentMeasurement measurement,
			IlluminantObserverEnum illuminantObserver,
			IAssessmentTargetProperties targetProperties)
		{
			// Both arguments are checked before the color preview is derived from the measurement.
			ArgumentNullException.ThrowIfNull(targetProperties);
			ArgumentNullException.ThrowIfNull(measurement);

			var assessmentColorPreview = CreateAssessmentColorPreview(measurement, illuminantObserver);

			return new AssessmentTarget(targetProperties, measurement, assessmentColorPreview);
		}

		public override Task<IAssessmentJobBase> RefreshAsync(IAssessmentJobWithTargetAndPhysicalAndSubstrateAndPredicted assessmentJob, CancellationToken ct = default)
		{
			return RefreshInternalAsync(assessmentJob, ct);
		}

		public override async Task<object> GetEntityAsync(IAssessmentIdentifier identifier, CancellationToken ct = default)
		{
			return await GetEntityInternalAsync(identifier, ct);
		}

		public override async Task<(string Category, Guid Oid)> GetEntityOpeningInfoAsync(IAssessmentIdentifier identifier, CancellationToken ct = default)
		{
			// Returns the same link format as GetOpeningLink, together with the entity's Oid.
			var colorQuality = await GetEntityInternalAsync(identifier, ct);

			var info = (GetOpeningLink(colorQuality), colorQuality.Oid);

			return info;
		}

		public override async Task<int?> GetFormulationDecimalsAsync(IAssessmentIdentifier identifier, CancellationToken ct = default)
		{
			// Loads the entity first, because the decimals are read from it. The result is
			// nullable, so callers must handle a missing value.
			var colorQuality = await GetEntityInternalAsync(identifier, ct);
			return await TryGetFormulationDecimalsAsync(colorQuality, identifier, ct);
		}

		public override async Task<IReadOnlyCollection<IAssessmentCustomProperty>> GetTargetCustomPropertiesAsync(
			IAssessmentRequest request,
			CancellationToken ct = default)
		{
			// A null request yields an empty read-only list instead of an exception.
			if (request == null)
			{
				return new List<IAssessmentCustomProperty>().AsReadOnly();
			}

			// Keeps only the request's custom properties that belong to the color-quality target
			// entity type.
			var result = await GetCustomPropertiesInRequestByCustomPropertiesType(request, CustomPropertyEntityTypeEnum.ColorQualityTarget, default);

			return result;
		}

		public override async Task<IReadOnlyCollection<IAssessmentCustomProperty>> GetSampleCustomPropertiesAsync(
			IAssessmentRequest request,
			CancellationToken ct = default)
		{
			if (request == null)
			{
				return new List<IAssessmentCustomProperty>().AsReadOnly();
			}

			// Same as the target query, filtered to the color-quality sample entity type.
			var result = await GetCustomPropertiesInRequestByCustomPropertiesType(request, CustomPropertyEntityTypeEnum.ColorQualitySample, default);

			return result;
		}
	}
}
