/*
 * Builds the data for a color difference plot: the standard's L*a*b* position, tolerance outlines
 * in the a/b plane, L* limit bands, and each sample's offset from the standard rated Pass,
 * Borderline or Fail. GetColorDifferencePlotAsync picks one of three builders by container type:
 * color quality job, classical recipe or classical standard. Each builder loads its data and pairs
 * every tolerance with an illuminant/observer id and the row or condition it came from. It then
 * derives the selectable options with BuildSettingsDto, validates the request through
 * ResolveClassicalSelection, trims limits with UpToPassedIndex and extracts the delta E limits
 * into a PlotBuildResult. The entry method turns that result into outlines and L* bands through
 * the injected color difference wrapper, using either the delta E limits or the per-component box
 * limits. The requested tolerance-space id, through ResolveRendering, decides both how limits are
 * drawn and how samples are rated.
 */
using Selratia.Compute.Services.Colorimetry;
using Selratia.Computation.Colorimetry.Implementations;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.DbEntities.JobAggregate;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.DomainMethods.SampleAggregate;
using Selratia.Domain.Exceptions;
using Selratia.Domain.Extensions;
using Selratia.Domain.Interfaces.Biz;
using Selratia.Domain.Interfaces.Computation;
using Selratia.Domain.Interfaces.Services;
using Selratia.Localization.Abstractions;
using Selratia.Produce.ProductionAssessment.Bff.Infrastructure.Dtos;
using Selratia.Produce.ProductionAssessment.Bff.Infrastructure.Dtos.ColorDifferencePlot;
using Selratia.Produce.ProductionAssessment.Bff.Infrastructure.Mapper;
using Selratia.Produce.ProductionAssessment.Client.Interfaces;
using Selratia.Produce.ProductionAssessment.Domain.Enums;
using Selratia.Produce.ProductionAssessment.Domain.Interfaces;
using Selratia.Produce.ProductionAssessment.Domain.Models;
using Selratia.Spectrometer.Abstractions.Constants;
using Selratia.Specify.Infrastructure.Persistence.Entities.Enums;

namespace Selratia.Produce.ProductionAssessment.Bff.Infrastructure.Services
{
	public class ColorDifferencePlotService : IColorDifferencePlotService
	{
		/// <summary>
		/// Shared across calls and used only by ComputeDeltaE for the CIEDE2000 case; the CMC and
		/// 94 cases call static methods instead.
		/// </summary>
		static readonly Selratia.Compute.Services.Colorimetry.DeltaE2000Calculator DeltaE2000Calc = new();

		/// <summary>
		/// Step count handed to every GetLimitHullForAAndB call, for both the delta E outlines and
		/// the component boxes.
		/// </summary>
		const int Steps = 100;

		/// <summary>
		/// These names double as tolerance-space ids: they are listed in the settings, compared
		/// with the requested SelectedToleranceSpaceId and echoed in the response, so renaming one
		/// changes the id clients must send.
		/// </summary>
		const string CieLabSpaceName = "dE CIELab";
		const string Cie2000SpaceName = "dE 2000";
		const string CmcSpaceName = "dE CMC";
		const string Cie94SpaceName = "dE 94";

		/// <summary>
		///     Maps predefined DeltaE tolerance attribute OIDs to their (DELTA_TYPE, K-params, space name).
		/// </summary>
		static readonly Dictionary<Guid, (DELTA_TYPE DeltaType, double[] KParams, string SpaceName)> DeltaETypeMap = new()
		{
			[LimitIdentifier.DeltaE.AttributeTypeOid] = (DELTA_TYPE.CIELab, [], CieLabSpaceName),
			[LimitIdentifier.DeltaE2000.AttributeTypeOid] = (DELTA_TYPE.E2000, [1, 1, 1], Cie2000SpaceName),
			[LimitIdentifier.DeltaECmc.AttributeTypeOid] = (DELTA_TYPE.CMC, [2, 1], CmcSpaceName),
			[LimitIdentifier.DeltaE94.AttributeTypeOid] = (DELTA_TYPE.E94, [1, 1, 1], Cie94SpaceName),
		};

		/// <summary>
		///     Combined L*a*b* tolerance-space identifier; present in a conformity job when all three
		///     L*, a*, b* tolerances are defined.
		/// </summary>
		static readonly Guid[] LabOids =
		[
			LimitIdentifier.DeltaL.AttributeTypeOid,
			LimitIdentifier.DeltaA.AttributeTypeOid,
			LimitIdentifier.DeltaB.AttributeTypeOid,
		];

		/// <summary>
		///     Combined CIE L*C*h tolerance-space identifier; present in a conformity job when all three
		///     L*, C*, h tolerances are defined.
		/// </summary>
		static readonly Guid[] LchOids =
		[
			LimitIdentifier.DeltaL.AttributeTypeOid,
			LimitIdentifier.DeltaC.AttributeTypeOid,
			LimitIdentifier.DeltaH.AttributeTypeOid,
		];

		/// <summary>
		///     Describes how a tolerance space is rendered when drawing the tolerance limits in the notebook.
		/// </summary>
		enum LimitRendering
		{
			/// <summary>Delta E limits or L*a*b* component limits drawn in the a/b plane.</summary>
			Legacy,

			/// <summary>CIE L*C*h coordinates re-projected onto the a/b plane before computing the box limits.</summary>
			Lch,

			/// <summary>Single tolerance outside the combined and delta E spaces; no component limit is drawn.</summary>
			None,
		}

		/// <summary>
		/// Loads the fully populated color quality job and derives its tolerances paired with the
		/// job condition each came from.
		/// </summary>
		private readonly IColorQualityAssessmentJobInternalService colorQualityAssessmentJobInternalService;
		/// <summary>
		/// Finds the job's target measurement and, for reference assessments, the predicted
		/// measurement.
		/// </summary>
		private readonly IColorQualityAccessor colorQualityAccessor;
		/// <summary>
		/// Converts stored L*a*b* values or spectral data into L*C*h coordinates for the standard
		/// and the samples.
		/// </summary>
		private readonly IColorCoordinateCalculator colorCoordinateCalculator;
		/// <summary>
		/// Finds a recipe oid from the identifier, loads the recipe and finds the matching
		/// sequence.
		/// </summary>
		private readonly IClassicalRecipeAccessor classicalRecipeAccessor;
		/// <summary>
		/// Loads the classical standard with its limit rows and measurements.
		/// </summary>
		private readonly IClassicalStandardAccessor classicalStandardAccessor;
		/// <summary>
		/// Supplies the default illuminant and observer, used when no selection overrides them and
		/// to build the default id string.
		/// </summary>
		private readonly IColibriStatusPoco selratiaStatusPoco;
		/// <summary>
		/// Computes limit outlines in the a/b plane and L* extents for a delta type, k-parameters
		/// and tolerance.
		/// </summary>
		private readonly IColordiffWrapperService colorDiffWrapperService;

		public ColorDifferencePlotService(
			IColorQualityAssessmentJobInternalService colorQualityAssessmentJobInternalService,
			IColorQualityAccessor colorQualityAccessor,
			IColorCoordinateCalculator colorCoordinateCalculator,
			IClassicalRecipeAccessor classicalRecipeAccessor,
			IClassicalStandardAccessor classicalStandardAccessor,
			IColibriStatusPoco selratiaStatusPoco,
			IColordiffWrapperService colorDiffWrapperService)
		{
			this.colorQualityAssessmentJobInternalService =
				colorQualityAssessmentJobInternalService;
			this.colorQualityAccessor = colorQualityAccessor;
			this.colorCoordinateCalculator = colorCoordinateCalculator;
			this.classicalRecipeAccessor = classicalRecipeAccessor;
			this.classicalStandardAccessor = classicalStandardAccessor;
			this.selratiaStatusPoco = selratiaStatusPoco;
			this.colorDiffWrapperService = colorDiffWrapperService;
		}

		/// <summary>
		///     Immutable identifier struct pairing a tolerance with the illuminant/observer
		///     combination it was evaluated for, and optionally the source object the tolerance was derived from.
		/// </summary>
		internal readonly record struct
			ToleranceWithIlluminantObserverId(IAssessmentTolerance Tolerance, string IlluminantObserverId,
				object? Source = null);

		/// <summary>
		///     Bundles the standard sample coordinates with the resolved selection so that
		///     <see cref="GetColorDifferencePlotAsync" /> can build the final response.
		/// </summary>
		private record PlotBuildResult(
			IColorCoordLabCh StandardLabCh,
			System.Collections.Generic.List<ColorDifferencePlotSampleDTO> Samples,
			double DeTolerance,
			double DeInnerTolerance,
			IReadOnlyCollection<IAssessmentTolerance> Tolerances,
			DELTA_TYPE DeltaType,
			double[] KParams,
			string ToleranceSpaceName,
			string ResolvedIlluminantObserverId,
			ColorDifferencePlotSettingsDTO Settings);

		/// <summary>
		///     Groups the supplied tolerances by which L*a*b* tolerance space they belong to, then returns
		///     per-space options carrying only the illuminant/observers that actually have a limit defined
		///     for that space. The first entry of each list is the default selection.
		///     Tolerances whose attribute OID is not in <see cref="DeltaETypeMap" /> and not part of <see cref="LabOids" />
		///     or <see cref="LchOids" />
		///     are assigned to a space keyed by their <see cref="LimitIdentifier.DisplayName" />, so any single renderable
		///     delta-E limit becomes selectable.
		/// </summary>
		internal static ColorDifferencePlotSettingsDTO BuildSettingsDto(
			IReadOnlyCollection<ToleranceWithIlluminantObserverId> tolerancesWithIds,
			IReadOnlyCollection<string> lotIlluminantObserverIds)
		{
			// Spaces come out in the order each name first appears, because GroupBy keeps
			// first-occurrence order, and within a space the ids keep the order of their first
			// appearance. A DeltaL tolerance placed under both combined spaces makes its id show
			// up under both.
			var toleranceSpaces = (from g in AssignToleranceSpaces(tolerancesWithIds).GroupBy(x => x.Item2)
				let illuminantObservers = (from id in g.Select(x => x.Item1.IlluminantObserverId).Distinct()
						select new ColorDifferencePlotIlluminantObserverOptionDTO(id))
					.ToList()
				select new ColorDifferencePlotToleranceSpaceOptionDTO(g.Key, illuminantObservers)).ToList();

			// Every id that already has at least one tolerance space; only the remaining ids go to
			// the fallback list.
			var coveredIds = new HashSet<string>(toleranceSpaces
				.SelectMany(s => s.IlluminantObservers)
				.Select(io => io.Id));

			// Fallback ids are those with no space at all, taken from the tolerances first and
			// then from the lot ids. Example: tolerances only for io1 and lot ids io1 and io2 give
			// spaces listing io1 and a fallback of [io2]. A tolerance left out of every space adds
			// its id here unless another tolerance covers it.
			var fallback = (from id in tolerancesWithIds.Select(t => t.IlluminantObserverId)
					.Concat(lotIlluminantObserverIds)
					.Distinct()
					.Where(id => !coveredIds.Contains(id))
				select new ColorDifferencePlotIlluminantObserverOptionDTO(id)).ToList();

			return new ColorDifferencePlotSettingsDTO(toleranceSpaces, fallback);
		}

		/// <summary>
		///     Resolves the selection against the tolerances available for the assessment.
		/// </summary>
		internal static IReadOnlyCollection<IAssessmentTolerance> ResolveSelectedTolerances(
			IReadOnlyCollection<ToleranceWithIlluminantObserverId> tolerancesWithIds,
			string selectedToleranceSpaceId,
			string? selectedIlluminantObserverId,
			out string resolvedIlluminantObserverId)
		{
			// The parameter is declared non-nullable, but ResolveClassicalSelection passes it with
			// the null-forgiving operator when only an illuminant/observer was requested. A null
			// here therefore means the caller picked an illuminant/observer without a space while
			// spaces exist, and that request is rejected.
			if (selectedToleranceSpaceId is null)
			{
				throw new BadRequestException(
					"SelectedToleranceSpaceId must be specified when tolerances are available and a selection is being made.");
			}

			// Candidates are the assignments to the requested space in AssignToleranceSpaces
			// order. The first candidate is therefore the first tolerance of the first
			// (illuminant/observer, source) group listed under that space.
			var candidatesInSpace = AssignToleranceSpaces(tolerancesWithIds)
				.Where(x => x.Item2 == selectedToleranceSpaceId)
				.Select(x => x.Item1)
				.ToList();

			// Asking for a space that this assessment does not offer is a client error, reported
			// as BadRequestException.
			if (candidatesInSpace.Count == 0)
			{
				throw new BadRequestException(
					$"Tolerance space '{selectedToleranceSpaceId}' is not available for this assessment.");
			}

			// Without an explicit illuminant/observer, the first candidate's id is used, which is
			// the first option BuildSettingsDto lists for this space.
			var illuminantObserverId = selectedIlluminantObserverId ?? candidatesInSpace[0].IlluminantObserverId;

			// One id can hold several tolerances in the same space when several limit rows or
			// conditions share it; all of them stay candidates.
			var candidates = candidatesInSpace.Where(t => t.IlluminantObserverId == illuminantObserverId).ToList();

			// The id must have a tolerance in the chosen space; ids that appear only in the
			// fallback list are rejected here.
			if (candidates.Count == 0)
			{
				throw new BadRequestException(
					$"Illuminant/observer '{illuminantObserverId}' is not available for tolerance space '{selectedToleranceSpaceId}'.");
			}

			resolvedIlluminantObserverId = illuminantObserverId;
			// These are the sources (job conditions or limit rows) behind the candidates. The
			// filters below admit only tolerances from these same sources, so a row that merely
			// shares the illuminant/observer id but lacks this space contributes nothing.
			var matchedSources = candidates.Select(t => t.Source).ToHashSet();

			var combinedOids = GetCombinedSpaceOids(selectedToleranceSpaceId);

			// For the combined L*a*b* or L*C*h spaces the result is the three component tolerances
			// of the chosen id, taken from the matched sources only.
			if (combinedOids is not null)
			{
				return tolerancesWithIds.Where(t =>
						t.IlluminantObserverId == illuminantObserverId &&
						combinedOids.Contains(t.Tolerance.ToleranceAttributeOid) &&
						matchedSources.Contains(t.Source))
					.Select(t => t.Tolerance).ToList();
			}

			// A space named after a single attribute's display name, neither combined nor delta E,
			// returns only its own tolerances. No component limits are added, which matches the
			// None rendering.
			if (!DeltaETypeMap.Values.Any(v => v.SpaceName == selectedToleranceSpaceId))
			{
				return candidates.Select(t => t.Tolerance).ToList();
			}

			// For a delta E space, the delta E tolerance is returned together with any L*, a* or
			// b* tolerances from the same sources, so the entry method can take the L* band from
			// delta L. Delta C and delta h are not added, because IsComponentTolerance covers only
			// L, a and b.
			var componentTolerances = tolerancesWithIds.Where(t =>
					t.IlluminantObserverId == illuminantObserverId && IsComponentTolerance(t.Tolerance) &&
					matchedSources.Contains(t.Source))
				.Select(t => t.Tolerance);
			return candidates.Select(t => t.Tolerance).Concat(componentTolerances).ToList();
		}

		/// <summary>
		/// Maps the two combined space names to their attribute sets; every other name, including
		/// the delta E and display-name spaces, yields null.
		/// </summary>
		private static IReadOnlyCollection<Guid>? GetCombinedSpaceOids(string spaceId) =>
			spaceId == LiteralsResx.DeltaLab ? LabOids :
			spaceId == LiteralsResx.DeltaLch ? LchOids :
			null;

		/// <summary>
		///     Assigns each tolerance, per illuminant/observer, to the tolerance-space name it should be listed
		///     under. For each illuminant/observer: if it has the full set of L*a*b* or L*C*h* attributes, those
		///     are grouped under their combined space name; otherwise each predefined delta-E attribute OID maps to
		///     its own space name. Tolerances that are none of the above are grouped by their
		///     <see cref="LimitIdentifier.DisplayName" />.
		///     Returns one item per (illuminant/observer, space name) pair.
		/// </summary>
		private static List<(ToleranceWithIlluminantObserverId, string)> AssignToleranceSpaces(
			IReadOnlyCollection<ToleranceWithIlluminantObserverId> tolerancesWithIds)
		{
			var result = new List<(ToleranceWithIlluminantObserverId, string)>();
			// Completeness is judged per illuminant/observer and source together. L*, a* and b*
			// tolerances spread over two limit rows or conditions with the same id therefore do
			// not form a combined space.
			foreach (var group in tolerancesWithIds.GroupBy(t => (t.IlluminantObserverId, t.Source)))
			{
				var presentOids = group.Select(t => t.Tolerance.ToleranceAttributeOid).ToHashSet();
				// Both checks run independently, so a group holding L*, a*, b*, C* and h
				// tolerances is complete for both spaces.
				var hasFullLab = LabOids.All(presentOids.Contains);
				var hasFullLch = LchOids.All(presentOids.Contains);

				foreach (var twid in group)
				{
					var oid = twid.Tolerance.ToleranceAttributeOid;
					// Delta E attributes always get their own space and skip the combined checks;
					// the continue keeps them from also being listed under a display name.
					if (DeltaETypeMap.TryGetValue(oid, out var entry))
					{
						result.Add((twid, entry.SpaceName));
						continue;
					}

					var matched = false;
					// DeltaL belongs to both combined sets. When both sets are complete it is
					// added twice, once under each combined space, which is why the two checks are
					// not an if/else.
					if (hasFullLab && LabOids.Contains(oid))
					{
						result.Add((twid, LiteralsResx.DeltaLab));
						matched = true;
					}

					if (hasFullLch && LchOids.Contains(oid))
					{
						result.Add((twid, LiteralsResx.DeltaLch));
						matched = true;
					}

					// Only tolerances that joined no combined space fall back to their display
					// name. When the attribute is unknown or has no display name, the tolerance is
					// left out of every space. Example: a group with only DeltaL and DeltaA lists
					// each under its own display name.
					var name = matched ? null : LimitIdentifier.FromAttributeType(oid)?.DisplayName;
					if (name is not null)
					{
						result.Add((twid, name));
					}
				}
			}

			return result;
		}

		/// <summary>
		///     Returns the selected tolerances, the resolved illuminant/observer id and the matching
		///     illuminant/observer combination.
		/// </summary>
		private (IReadOnlyCollection<IAssessmentTolerance> Tolerances, string IlluminantObserverId,
			(StdIlluminant StdIlluminant, StdObserver StdObserver)?) ResolveClassicalSelection(
				IReadOnlyCollection<ToleranceWithIlluminantObserverId> tolerancesWithIds,
				IReadOnlyList<string> lotIlluminantObserverIds,
				IReadOnlyDictionary<string, (StdIlluminant StdIlluminant, StdObserver StdObserver)>
					illuminantObserverById,
				ColorDifferencePlotSettingsDTO settings,
				string? selectedToleranceSpaceId,
				string? selectedIlluminantObserverId,
				IReadOnlyCollection<IAssessmentTolerance> defaultTolerances)
		{
			// With no selection at all, the caller's defaults are returned with a null id and a
			// null illuminant/observer. Callers test the null pair to tell that nothing was
			// chosen.
			if (selectedToleranceSpaceId is null && selectedIlluminantObserverId is null)
			{
				return (defaultTolerances, null!, null);
			}

			// When no tolerance space exists, a space cannot be chosen and the illuminant/observer
			// must be one of the lot ids. Because the both-null case has already returned and a
			// space selection throws, the selected id is non-null when the fallback is computed.
			if (!settings.ToleranceSpaces.Any())
			{
				if (selectedToleranceSpaceId is not null)
				{
					throw new BadRequestException(
						"No tolerance is available for this assessment; SelectedToleranceSpaceId must not be specified.");
				}

				var fallbackId = selectedIlluminantObserverId ?? lotIlluminantObserverIds[0];
				if (!lotIlluminantObserverIds.Contains(fallbackId))
				{
					throw new BadRequestException(
						$"Illuminant/observer '{fallbackId}' is not available for this assessment.");
				}

				// The returned pair is the configured default, not one parsed from the id. The
				// classical builders' lot lists hold only that default id, and the color quality
				// builder only tests the pair for null.
				return ([], fallbackId, (selratiaStatusPoco.DefaultStdIlluminant, selratiaStatusPoco.DefaultStdObserver));
			}

			// If the resolved id has no entry in the dictionary, the indexer throws
			// KeyNotFoundException.
			var tolerances = ResolveSelectedTolerances(tolerancesWithIds, selectedToleranceSpaceId!,
				selectedIlluminantObserverId, out var ioid);
			return (tolerances, ioid, illuminantObserverById[ioid]);
		}

		/// <summary>
		/// Covers only L*, a* and b*; delta C and delta h do not count, though DeltaL lets an L*C*h
		/// selection pass the check.
		/// </summary>
		private static bool IsComponentTolerance(IAssessmentTolerance tolerance) =>
			tolerance.ToleranceAttributeOid == LimitIdentifier.DeltaL.AttributeTypeOid ||
			tolerance.ToleranceAttributeOid == LimitIdentifier.DeltaA.AttributeTypeOid ||
			tolerance.ToleranceAttributeOid == LimitIdentifier.DeltaB.AttributeTypeOid;

		/// <inheritdoc />
		public async Task<ColorDifferencePlotResponseDTO> GetColorDifferencePlotAsync(
			ColorDifferencePlotRequestDTO request, CancellationToken ct = default)
		{
			// Both identifier fields are required; a missing one raises ArgumentException, unlike
			// invalid selections, which raise BadRequestException.
			var identifier = request.Identifier ?? throw new ArgumentException("Identifier must be specified.",
				nameof(request));
			var containerType = identifier.AssessmentContainerType ??
				throw new ArgumentException("AssessmentContainerType must be specified.", nameof(request));

			// Resolve the selection based on the container type
			var plotBuildResult = containerType switch
			{
				AssessmentContainerTypeEnum.ColorQualityJob =>
					await BuildColorQualityPlotDataAsync(identifier, request.SelectedToleranceSpaceId,
						request.SelectedIlluminantObserverId, ct),
				AssessmentContainerTypeEnum.ClassicalRecipe =>
					await BuildClassicalRecipePlotDataAsync(identifier, request.SelectedToleranceSpaceId,
						request.SelectedIlluminantObserverId, ct),
				AssessmentContainerTypeEnum.ClassicalStandard =>
					await BuildClassicalStandardPlotDataAsync(identifier, request.SelectedToleranceSpaceId,
						request.SelectedIlluminantObserverId, ct),
				_ => throw new ArgumentException($"Unsupported container type '{containerType}'.", nameof(request))
			};
			var (standardLabCh,
				samples,
				deTolerance,
				deInnerTolerance,
				tolerances,
				deltaType,
				kParams,
				toleranceSpaceName,
				resolvedIlluminantObserverId,
				settings) = plotBuildResult;

			// Rendering follows the requested space id, not the resolved one, so a request without
			// a space is drawn as Legacy.
			var rendering = ResolveRendering(request.SelectedToleranceSpaceId);
			// Component limits count only when the space is renderable and some L*, a* or b*
			// tolerance exists. They are used for the a/b outlines only where the matching delta E
			// limit is NaN.
			var hasComponentLimits = rendering != LimitRendering.None && tolerances.Any(IsComponentTolerance);

			ColorDifferencePlotAbDTO[] innerPlotAb;
			// An inner delta E outline exists only when ExtractDeTolerances found two usable upper
			// limits. Its hull points are shifted by the standard's a* and b*, so they share the
			// origin (0, 0) placed in the response.
			if (!double.IsNaN(deInnerTolerance))
			{
				colorDiffWrapperService.GetLimitHullForAAndB(deltaType, kParams, Steps, standardLabCh, standardLabCh.L,
					deInnerTolerance, out var innerPlotA, out var innerPlotB, out _, false);
				// A null from the wrapper yields an empty outline instead of an error.
				innerPlotAb = innerPlotA is not null && innerPlotB is not null
					? innerPlotA.Select((a, i) =>
						new ColorDifferencePlotAbDTO(innerPlotA[i] - standardLabCh.a, innerPlotB[i] - standardLabCh.b))
						.ToArray()
					: [];
			}
			else if (hasComponentLimits)
			{
				innerPlotAb = ComputeAbPoints(rendering, standardLabCh, tolerances, inner: true).ToArray();
			}
			else
			{
				innerPlotAb = [];
			}

			ColorDifferencePlotAbDTO[] plotAb;
			// Works like the inner outline but for the outer delta E limit; when neither a delta E
			// limit nor component limits apply, the outline is empty.
			if (!double.IsNaN(deTolerance))
			{
				colorDiffWrapperService.GetLimitHullForAAndB(deltaType, kParams, Steps, standardLabCh, standardLabCh.L,
					deTolerance,
					out var plotA,
					out var plotB,
					out _, false);

				plotAb = plotA is not null && plotB is not null
					? plotA.Select((_, i) =>
							new ColorDifferencePlotAbDTO(plotA[i] - standardLabCh.a, plotB[i] - standardLabCh.b))
						.ToArray()
					: [];
			}
			else if (hasComponentLimits)
			{
				plotAb = ComputeAbPoints(rendering, standardLabCh, tolerances, inner: false).ToArray();
			}
			else
			{
				plotAb = [];
			}

			var limitsAb = new List<ColorDifferencePlotLimitAbDTO>();
			// With an inner outline, the inner area is Pass and the outer area is Borderline;
			// without one, the outer outline alone is Pass. Example: delta E limits 1.0 and 2.0
			// give a Pass outline at 1.0 and a Borderline outline at 2.0.
			if (innerPlotAb.Length != 0)
			{
				limitsAb.Add(new ColorDifferencePlotLimitAbDTO(innerPlotAb, PlotTemplate.Pass));
				limitsAb.Add(new ColorDifferencePlotLimitAbDTO(plotAb, PlotTemplate.Borderline));
			}
			else
			{
				limitsAb.Add(new ColorDifferencePlotLimitAbDTO(plotAb, PlotTemplate.Pass));
			}

			// Compute the inner/outer L* limits. Uses the delta L limits when present, otherwise falls
			// back to the delta E limits (see ComputeLimitsLFromDeltaE).
			IEnumerable<ColorDifferencePlotLimitLDTO> limitsL;
			if (hasComponentLimits)
			{
				// Lower bounds are stored as positive distances below the standard, so they are
				// negated for the band. Example: an outer delta L with Lower 1.5 and Upper 2.0
				// becomes the band (2.0, -1.5).
				var (deltaLInner, deltaLOuter) = FindInnerOuterLimits(tolerances, LimitIdentifier.DeltaL.AttributeTypeOid);

				// Component limits exist but there is no delta L, so the band comes from delta E.
				// If no delta E limit exists either, the result is a zero-width Pass band at (0,
				// 0).
				if (deltaLInner is null && deltaLOuter is null)
				{
					limitsL = ComputeLimitsLFromDeltaE(standardLabCh, deltaType, kParams, deTolerance,
						deInnerTolerance);
				}
				else if (deltaLInner is null || (deltaLInner.Upper < 1e-8 && deltaLInner.Lower < 1e-8))
				{
					limitsL = [
						new ColorDifferencePlotLimitLDTO(deltaLOuter?.Upper ?? 0, -(deltaLOuter?.Lower ?? 0), PlotTemplate.Pass)
					];
				}
				else
				{
					// Two usable delta L limits give the inner band as Pass and the outer band as
					// Borderline, mirroring the a/b outlines.
					limitsL = [
						new ColorDifferencePlotLimitLDTO(deltaLInner?.Upper ?? 0, -(deltaLInner?.Lower ?? 0), PlotTemplate.Pass),
						new ColorDifferencePlotLimitLDTO(deltaLOuter?.Upper ?? 0, -(deltaLOuter?.Lower ?? 0), PlotTemplate.Borderline)
					];
				}
			}
			else
			{
				limitsL = ComputeLimitsLFromDeltaE(standardLabCh, deltaType, kParams, deTolerance, deInnerTolerance);
			}

			// The reported space is the requested id, or the delta E space found by
			// ExtractDeTolerances when none was requested. The id falls back to the default
			// illuminant/observer string when the builder resolved none. The origin (0, 0) stands
			// for the standard, since outlines and samples are offsets from it.
			var response = new ColorDifferencePlotResponseDTO(request.SelectedToleranceSpaceId ?? toleranceSpaceName,
				resolvedIlluminantObserverId ??
				$"{selratiaStatusPoco.DefaultStdIlluminant}/{selratiaStatusPoco.DefaultStdObserver}",
				new ColorDifferencePlotLabDTO(standardLabCh.L, standardLabCh.a, standardLabCh.b),
				limitsAb,
				limitsL,
				new ColorDifferencePlotAbDTO(0, 0),
				CreateTemplates(),
				samples,
				settings);

			return response;
		}

		/// <summary>
		///     Builds the illuminant/observer id for a color quality job condition.
		/// </summary>
		private static string FormatConditionId(JobCondition condition) =>
			$"{condition.StdIlluminant}/{condition.StdObserver}";

		/// <summary>
		/// Builds plot data for a color quality job. The standard is the job's target measurement
		/// evaluated under the resolved condition, and the samples are the named acceptance sample
		/// plus, for reference assessments, the predicted measurement. Tolerances stay tied to
		/// their JobCondition, so one condition's limits never mix with another's.
		/// </summary>
		private async Task<PlotBuildResult> BuildColorQualityPlotDataAsync(
			AssessmentIdentifierDTO identifier, string? selectedToleranceSpaceId,
			string? selectedIlluminantObserverId, CancellationToken ct)
		{
			var batchId = identifier.BatchId;
			var sampleId = identifier.SampleId;
			// A missing job raises InvalidOperationException, not BadRequestException.
			var job = await colorQualityAssessmentJobInternalService.GetColorQualityFullLoadedAsync(batchId, ct)
				?? throw new InvalidOperationException($"ColorQuality job with BatchId '{batchId}' not found.");

			// A null TargetId is passed to the accessor as an empty string.
			var standardMeasurement = colorQualityAccessor.FindTargetMeasurementOrDefault(job, identifier.TargetId ?? string.Empty)
				?? throw new InvalidOperationException(
					$"No target measurement found in job with BatchId '{batchId}'.");

			// Keep each tolerance tied to the condition it was derived from, so the limits can later be
			// filtered per condition. The source is the JobCondition entity itself.
			var tolerancesWithSource = colorQualityAssessmentJobInternalService.CreateTolerancesWithSourceConditions(job).ToList();
			// Ids are built with FormatConditionId so they match the lot ids and dictionary keys
			// built below; the condition object serves as the source for grouping and matching.
			var tolerancesWithIllId = tolerancesWithSource
				.Select(x => new ToleranceWithIlluminantObserverId(x.Tolerance, FormatConditionId(x.Condition),
					x.Condition)).ToList();

			// Compute settings up-front so subsequent code can validate the user's selection.
			var lotIlluminantObserverIds = (job.Conditions ?? Enumerable.Empty<JobCondition>())
				.Select(FormatConditionId).Distinct().ToList();
			// The lot ids are the job's distinct condition ids in condition order, so a condition
			// without tolerances still appears, in the fallback list.
			var settings = BuildSettingsDto(tolerancesWithIllId, lotIlluminantObserverIds);

			// Resolve the illuminant/observer combination behind each distinct id so the standard and
			// its batch samples can be measured in it.
			var illuminantObserverById =
				new Dictionary<string, (StdIlluminant StdIlluminant, StdObserver StdObserver)>();
			// Conditions that share an id keep the first one's illuminant and observer, because
			// TryAdd ignores later duplicates.
			foreach (var jc in job.Conditions ?? Enumerable.Empty<JobCondition>())
			{
				illuminantObserverById.TryAdd(FormatConditionId(jc),
					(jc.StdIlluminant, jc.StdObserver));
			}

			// This path passes no default tolerances; when nothing is selected, they are filled
			// from the resolved condition below.
			var (tolerances,
				selectedId,
				selectedLight) = ResolveClassicalSelection(tolerancesWithIllId, lotIlluminantObserverIds,
					illuminantObserverById, settings, selectedToleranceSpaceId, selectedIlluminantObserverId,
					[]);
			// Without a selection, the first condition's id is used; a job with no conditions
			// cannot be plotted and raises BadRequestException.
			var resolvedIlluminantObserverId =
				selectedId ?? lotIlluminantObserverIds.FirstOrDefault() ?? throw new BadRequestException(
					"No illuminant/observer combination is available for this assessment.");
			// The first condition with that id drives the evaluations and the default tolerance
			// filter; a null Conditions list also ends in BadRequestException.
			var resolvedCondition =
				job.Conditions?.FirstOrDefault(c => FormatConditionId(c) == resolvedIlluminantObserverId) ??
				throw new BadRequestException(
					$"Illuminant/observer '{resolvedIlluminantObserverId}' is not available for this assessment.");

			// When neither a tolerance space nor an illuminant/observer was selected we keep all tolerances
			// of the resolved condition.
			if (selectedLight is null)
			{
				tolerances = tolerancesWithIllId.Where(t => Equals(t.Source, resolvedCondition))
					.Select(t => t.Tolerance).ToList();
			}

			// Limits indexed above the job's passed index are dropped, and the passed index
			// defaults to 2. Example: limits indexed 0, 1, 2 and 3 with passed index 2 keep 0 to
			// 2, so the limit at index 2 becomes the outer one.
			tolerances = UpToPassedIndex(tolerances, job.Settings?.PassedIndex ?? 2);

			// The first delta E tolerance in list order fixes the delta type, the k-parameters and
			// the inner and outer delta E limits used for both the outlines and the sample
			// ratings.
			var (deTolerance, deInnerTolerance, deltaType, deKParams, deSpaceName) =
				ExtractDeTolerances(tolerances);

			// Null L*, a* or b* values become NaN instead of throwing.
			var deL = standardMeasurement.GetOrCreateEvaluation(resolvedCondition);
			var standardLabCh =
				colorCoordinateCalculator.LabChFromLab(deL.CieL ?? double.NaN, deL.CieA ?? double.NaN,
					deL.CieB ?? double.NaN);

			var samples = new List<ColorDifferencePlotSampleDTO>();

			// Only a measurement named by SampleId and classified as an acceptance sample is
			// plotted. If none matches, the sample list stays empty and only the standard and the
			// limits are returned.
			var batchSample = job.JobSequences.SelectMany(js => js.Measurements).FirstOrDefault(m =>
				m.Name == sampleId && m.Classification == MeasurementClassification.AcceptanceSample);

			if (batchSample is not null)
			{
				var deDb = batchSample.GetOrCreateEvaluation(resolvedCondition);
				var labCh =
					colorCoordinateCalculator.LabChFromLab(deDb.CieL ?? double.NaN, deDb.CieA ?? double.NaN,
						deDb.CieB ?? double.NaN);

				samples.Add(CreateSampleDto(batchId, job.Name, standardLabCh, labCh,
					deTolerance, deInnerTolerance, deltaType, deKParams, tolerances,
					ResolveRendering(selectedToleranceSpaceId)));
			}

			// Reference assessments also show the predicted measurement, with an id ending in
			// -correction and isCorrection set, rated against the same tolerances.
			if (identifier.AssessmentType == AssessmentTypeEnum.Reference)
			{
				var predJobMeasurement = colorQualityAccessor.TryGetPredicted(job,
					ProductionAssessmentBffDtoMapper.ConvertDtoToAssessmentIdentifier(identifier));

				if (predJobMeasurement is not null)
				{
					var deDb = predJobMeasurement.GetOrCreateEvaluation(resolvedCondition);
					var labCh = colorCoordinateCalculator.LabChFromLab(deDb.CieL ?? double.NaN,
						deDb.CieA ?? double.NaN,
						deDb.CieB ?? double.NaN);

					samples.Add(CreateSampleDto(
						batchId + "-correction",
						$"{LiteralsResx.Predicted2} ({job.Name})",
						standardLabCh,
						labCh,
						deTolerance, deInnerTolerance, deltaType, deKParams, tolerances,
						ResolveRendering(selectedToleranceSpaceId),
						isCorrection: true));
				}
			}


			return new PlotBuildResult(standardLabCh, samples, deTolerance, deInnerTolerance, tolerances, deltaType,
				deKParams, deSpaceName, resolvedIlluminantObserverId, settings);
		}

		/// <summary>
		/// Builds plot data for a classical recipe. The standard comes from the sequence's target
		/// sample spectra, and the samples come from its physical and predicted samples, all under
		/// the selected illuminant/observer or the configured default. Tolerances come from the
		/// limit rows of every result's target sample, ordered by result sequence.
		/// </summary>
		private async Task<PlotBuildResult> BuildClassicalRecipePlotDataAsync(
			AssessmentIdentifierDTO identifierDto, string? selectedToleranceSpaceId,
			string? selectedIlluminantObserverId, CancellationToken ct)
		{
			var identifier = ProductionAssessmentBffDtoMapper.ConvertDtoToAssessmentIdentifier(identifierDto);

			var recipeOid = await classicalRecipeAccessor.FindRecipeOidAsync(identifier, ct);
			// An empty oid means no recipe was found; this is checked before loading anything.
			if (recipeOid == Guid.Empty)
			{
				throw new InvalidOperationException(
					$"Could not find recipe for identifier '{identifier.ToDisplayString()}'.");
			}

			var recipe = await classicalRecipeAccessor.LoadExistingRecipeAsync(recipeOid, ct);
			var sequence = classicalRecipeAccessor.FindSequenceOrThrow(recipe, identifier);

			// A target sample is required because it supplies both the standard point and the
			// reference geometry.
			var targetSample = sequence.TargetSample ?? throw new InvalidOperationException(
				$"Recipe with OID '{recipeOid}' has no target sample.");

			// The geometry of the target's first measurement, or Wildcard, selects the single
			// matching measurement of every sample converted below, so all points use the same
			// geometry.
			var targetGeometry = targetSample.Measurements.FirstOrDefault()
				?.GetDefaultSpectrumCondition()?.GetSpecularGeometryType() ?? SpecularGeometryType.Wildcard;

			// Limit rows are gathered across all results in sequence order, and results without a
			// target sample are skipped.
			var limits = recipe.Results.OrderBy(r => r.Sequence).Select(r => r.TargetSample)
				.Where(ts => ts is not null).SelectMany(ts => ts!.Limits).ToList();

			var (illuminantObserverById, tolerancesIllIdPairs) = BuildLimitToleranceIndex(limits);

			// Classical data has no lot conditions, so the only lot id is the default
			// illuminant/observer, which is also the only id accepted when no tolerance space
			// exists.
			var lotIlluminantObserverIds = new List<string>(){$"{selratiaStatusPoco.DefaultStdIlluminant}/{selratiaStatusPoco.DefaultStdObserver}"};
			var settings = BuildSettingsDto(tolerancesIllIdPairs, lotIlluminantObserverIds);

			// With no selection, the first limit row's tolerances are used even if its
			// illuminant/observer could not be resolved. The standard and samples are then
			// computed with the default illuminant/observer.
			var firstLimit = limits.FirstOrDefault();
			IReadOnlyCollection<IAssessmentTolerance> defaultTolerances =
				firstLimit is null ? [] : ConvertLimitToAssessmentTolerances(firstLimit);

			var (tol, name, selectedLight) = ResolveClassicalSelection(
				tolerancesIllIdPairs,
				lotIlluminantObserverIds,
				illuminantObserverById,
				settings,
				selectedToleranceSpaceId,
				selectedIlluminantObserverId,
				defaultTolerances);
			// Classical paths always keep the limits with index 0 to 2.
			tol = UpToPassedIndex(tol, 2);

			var (deTolerance, deInnerTolerance, deltaType, deKParams, deSpaceName) = ExtractDeTolerances(tol);

			// A null selected pair makes LabChFromSample use the configured defaults.
			var standardLabCh = LabChFromSample(targetSample, targetGeometry, selectedLight);

            var samples = new List<ColorDifferencePlotSampleDTO>();

			var physicalSample = sequence.PhysicalSample;
			// Samples without measurements are skipped. A sample with measurements but none or
			// several matching the geometry throws in LabChFromSample.
			if (physicalSample is not null && physicalSample.Measurements.Count > 0)
			{
				var labCh = LabChFromSample(physicalSample, targetGeometry, selectedLight);
				samples.Add(CreateSampleDto(recipeOid.ToString(), recipe.Name, standardLabCh, labCh,
					deTolerance, deInnerTolerance, deltaType, deKParams, tol,
					ResolveRendering(selectedToleranceSpaceId)));
			}

			var predictedSample = sequence.PredictedSample;
			if (predictedSample is not null && predictedSample.Measurements.Count > 0)
			{
				var labCh = LabChFromSample(predictedSample, targetGeometry, selectedLight);
				// The predicted sample gets the -correction id suffix and isCorrection, as in the
				// color quality path.
				samples.Add(CreateSampleDto(recipeOid + "-correction",
					$"{LiteralsResx.Predicted2} ({recipe.Name})",
					standardLabCh, labCh,
					deTolerance, deInnerTolerance, deltaType, deKParams, tol,
					ResolveRendering(selectedToleranceSpaceId), isCorrection: true));
			}

			return new PlotBuildResult(standardLabCh, samples, deTolerance, deInnerTolerance, tol, deltaType,
				deKParams, deSpaceName, name, settings);
		}

		/// <summary>
		///     Groups the tolerances of the supplied limit rows by the illuminant/observer of each row.
		///     Rows whose illuminant/observer cannot be resolved are skipped.
		/// </summary>
		private static
			(Dictionary<string, (StdIlluminant, StdObserver)> Dict, List<ToleranceWithIlluminantObserverId> List)
			BuildLimitToleranceIndex(IEnumerable<Limit> limits)
		{
			// The dictionary keeps the first pair per id. The list keeps every tolerance with its
			// limit row as the source, so AssignToleranceSpaces judges each row on its own.
			var dict = new Dictionary<string, (StdIlluminant, StdObserver)>();
			var list = new List<ToleranceWithIlluminantObserverId>();

			foreach (var limit in limits)
			{
				if (!TryResolveLimitIlluminantObserver(limit, out var illuminantObserver)) continue;

				// Same illuminant/observer format as the default id strings, so settings, lot ids
				// and dictionary keys compare as plain strings.
				var id = $"{illuminantObserver.Item1}/{illuminantObserver.Item2}";
				dict.TryAdd(id, illuminantObserver);
				foreach (var t in ConvertLimitToAssessmentTolerances(limit))
				{
					list.Add(new ToleranceWithIlluminantObserverId(t, id, limit));
				}
			}

			return (dict, list);
		}

		private static bool TryResolveLimitIlluminantObserver(Limit limit,
			out (StdIlluminant, StdObserver) illuminantObserver)
		{
			// The out value is reset first, so a false return never leaves a partial pair. Rows
			// without a light or an observer are rejected before parsing.
			illuminantObserver = default;
			if (string.IsNullOrEmpty(limit.Light) || limit.Observer is null) return false;
			// Either parser may yield null for a value it does not recognise, which rejects the
			// row.
			var light = StdIlluminant.FromString(limit.Light);
			var observer = StdObserver.TryGetFromInt(limit.Observer.Value);
			if (light is null || observer is null) return false;
			illuminantObserver = (light, observer);
			return true;
		}


		/// <summary>
		/// Builds plot data for a classical standard: only the standard point and its limits are
		/// produced, never any samples. The selection is validated before the measurement check, so
		/// an invalid selection still fails for a standard without measurements.
		/// </summary>
		private async Task<PlotBuildResult> BuildClassicalStandardPlotDataAsync(
			AssessmentIdentifierDTO identifier, string? selectedToleranceSpaceId,
			string? selectedIlluminantObserverId, CancellationToken ct)
		{
			var domainIdentifier = ProductionAssessmentBffDtoMapper.ConvertDtoToAssessmentIdentifier(identifier);

			var standard = await classicalStandardAccessor.GetStandardAsync(domainIdentifier, ct)
				?? throw new InvalidOperationException(
					$"Classical standard for identifier '{domainIdentifier.ToDisplayString()}' not found.");

			var (classicalStandardIlluminantObservers, classicalStandardTolerancesWithIllObsId) =
				BuildLimitToleranceIndex(standard.Limits);

			var lotIlluminantObserverIds = new List<string>(){$"{selratiaStatusPoco.DefaultStdIlluminant}/{selratiaStatusPoco.DefaultStdObserver}"};
			var settings = BuildSettingsDto(classicalStandardTolerancesWithIllObsId, lotIlluminantObserverIds);

			var (tolerances, resolvedIlluminantObserverId, selectedLight) = ResolveClassicalSelection(
				classicalStandardTolerancesWithIllObsId,
				lotIlluminantObserverIds,
				classicalStandardIlluminantObservers,
				settings,
				selectedToleranceSpaceId,
				selectedIlluminantObserverId,
				[]);

			// A standard without measurements returns a placeholder at L*a*b* (0, 0, 0) with NaN
			// delta E limits and no tolerances. The entry method turns this into empty outlines
			// and a zero-width Pass L* band.
			if (standard.Measurements.Count == 0)
			{
				return new PlotBuildResult(colorCoordinateCalculator.LabChFromLab(0, 0, 0), [], double.NaN,
					double.NaN,
					[], DELTA_TYPE.CIELab, [], CieLabSpaceName, resolvedIlluminantObserverId, settings);
			}

			tolerances = UpToPassedIndex(tolerances, 2);

			var (deTolerance, deInnerTolerance, deltaType, deKParams, deSpaceName) =
				ExtractDeTolerances(tolerances);

			// The first measurement's geometry, or Wildcard, must then match exactly one
			// measurement in LabChFromSample.
			var standardGeometry = standard.Measurements.First().GetDefaultSpectrumCondition()
				?.GetSpecularGeometryType() ?? SpecularGeometryType.Wildcard;

			var standardLabCh = LabChFromSample(standard, standardGeometry, selectedLight);

			var samples = new List<ColorDifferencePlotSampleDTO>();

			return new PlotBuildResult(standardLabCh, samples, deTolerance, deInnerTolerance, tolerances,
				deltaType, deKParams, deSpaceName, resolvedIlluminantObserverId, settings);
		}

		/// <summary>
		///     Extracts the delta-E tolerances from the tolerance list and identifies the delta-E type.
		/// </summary>
		private static (double DeTolerance, double DeInnerTolerance, DELTA_TYPE DeltaType, double[] KParams,
			string SpaceName)
			ExtractDeTolerances(IReadOnlyCollection<IAssessmentTolerance> tolerances)
		{
			// The first delta E tolerance in list order with any non-NaN upper limit wins, and
			// later delta E tolerances are ignored. Its upper limits are ordered by index: the
			// last is the outer limit and the one before it is the inner. Example: 1.0 at index 0
			// and 2.0 at index 1 give outer 2.0 and inner 1.0; a single usable limit gives inner
			// NaN.
			foreach (var tolerance in tolerances)
			{
				if (DeltaETypeMap.TryGetValue(tolerance.ToleranceAttributeOid, out var deEntry))
				{
					var upperLimits = tolerance.Limits
						.Where(l => !double.IsNaN(l.Upper))
						.OrderBy(l => l.Index)
						.ToList();

					if (upperLimits.Count != 0)
					{
						var deTolerance = upperLimits[^1].Upper;
						var deInnerTolerance = upperLimits.Count > 1 ? upperLimits[^2].Upper : double.NaN;
						return (deTolerance, deInnerTolerance, deEntry.DeltaType, deEntry.KParams,
							deEntry.SpaceName);
					}
				}
			}

			// With no usable delta E limit, both limits are NaN and the CIELab type and space name
			// are reported; callers read the NaN as no delta E tolerance.
			return (double.NaN, double.NaN, DELTA_TYPE.CIELab, [], CieLabSpaceName);
		}

		/// <summary>
		///     Returns a copy of the tolerance collection with all limits above the specified passed index removed.
		/// </summary>
		private static IReadOnlyCollection<IAssessmentTolerance> UpToPassedIndex(
			IReadOnlyCollection<IAssessmentTolerance> tolerances, int passedIndex) =>
			tolerances
				.Select(t => new AssessmentTolerance(
					t.ToleranceAttributeOid,
					t.Limits.Where(l => l.Index <= passedIndex).ToList(),
					t.IlluminantObserver1,
					t.IlluminantObserver2,
					t.SpectrumEvaluation))
				.ToList();

		/// <summary>
		///     Converts a classical-style <see cref="Limit" /> (e09 persistence row) into the
		///     <see cref="IAssessmentTolerance" /> collection expected by the downstream pipe command.
		/// </summary>
		internal static IReadOnlyCollection<IAssessmentTolerance> ConvertLimitToAssessmentTolerances(Limit limit)
		{
			// Delta E tolerances are added first in the order CIELab, 2000, CMC, 94, so when a row
			// defines several of them, ExtractDeTolerances picks the earliest. Component
			// tolerances for L, a, b, C and h follow. Only attributes with at least one value are
			// added.
			var tolerances = new List<IAssessmentTolerance>();

			TryAddDeTolerance(tolerances, LimitIdentifier.DeltaE.AttributeTypeOid, limit.dE_CIELab,
				limit.dE_CIELab_i);
			TryAddDeTolerance(tolerances, LimitIdentifier.DeltaE2000.AttributeTypeOid, limit.dE_2000,
				limit.dE_2000_i);
			TryAddDeTolerance(tolerances, LimitIdentifier.DeltaECmc.AttributeTypeOid, limit.dCMC,
				limit.dCMC_i);
			TryAddDeTolerance(tolerances, LimitIdentifier.DeltaE94.AttributeTypeOid, limit.dE_94,
				limit.dE_94_i);

			TryAddComponentTolerance(tolerances, LimitIdentifier.DeltaL.AttributeTypeOid,
				limit.uL, limit.lL, limit.uL_i, limit.lL_i);
			TryAddComponentTolerance(tolerances, LimitIdentifier.DeltaA.AttributeTypeOid,
				limit.ua, limit.la, limit.ua_i, limit.la_i);
			TryAddComponentTolerance(tolerances, LimitIdentifier.DeltaB.AttributeTypeOid,
				limit.ub, limit.lb, limit.ub_i, limit.lb_i);
			TryAddComponentTolerance(tolerances, LimitIdentifier.DeltaC.AttributeTypeOid,
				limit.uC, limit.lC, limit.uC_i, limit.lC_i);
			TryAddComponentTolerance(tolerances, LimitIdentifier.DeltaH.AttributeTypeOid,
				limit.uh, limit.lh, limit.uh_i, limit.lh_i);

			return tolerances;
		}

		private static void TryAddDeTolerance(
			List<IAssessmentTolerance> tolerances, Guid oid, double? outer, double? inner)
		{
			// Lower bounds stay NaN because delta E limits are upper bounds only. With an inner
			// value, the inner limit is index 0 and the outer is index 1; without one, the outer
			// is index 0 and index 1 is NaN. Example: an inner of 1.0 without an outer leaves 1.0
			// as the only usable limit, so it acts as the outer limit.
			if (outer is null && inner is null) return;

			var limits = inner is not null
				? new List<IAssessmentToleranceLimit>
				{
					new AssessmentToleranceLimit(index: 0, lower: double.NaN, upper: inner.Value),
					new AssessmentToleranceLimit(index: 1, lower: double.NaN, upper: outer ?? double.NaN)
				}
				: new List<IAssessmentToleranceLimit>
				{
					new AssessmentToleranceLimit(index: 0, lower: double.NaN, upper: outer ?? double.NaN),
					new AssessmentToleranceLimit(index: 1, lower: double.NaN, upper: double.NaN)
				};

			tolerances.Add(new AssessmentTolerance(
				attributeTypeOid: oid,
				limits: limits,
				illuminantObserver1: IlluminantObserverEnum.A,
				illuminantObserver2: IlluminantObserverEnum.A,
				spectrumEvaluation: SpectrumEvaluationTypeEnum.Error));
		}

		private static void TryAddComponentTolerance(
			List<IAssessmentTolerance> tolerances, Guid oid,
			double? upperOuter, double? lowerOuter, double? upperInner, double? lowerInner)
		{
			// When any inner bound exists, two limits are built, inner at index 0 and outer at
			// index 1; otherwise a single limit at index 0 is built and later read as the outer
			// one. Lower values are kept as given and negated only when compared or drawn.
			// Example: uL 2, lL 1 and no inner values give one limit with Lower 1 and Upper 2.
			if (upperOuter is null && lowerOuter is null && upperInner is null && lowerInner is null) return;

			var limits = lowerInner is not null || upperInner is not null
				? new List<IAssessmentToleranceLimit>
				{
					new AssessmentToleranceLimit(index: 0, lower: lowerInner ?? double.NaN, upper: upperInner ?? double.NaN),
					new AssessmentToleranceLimit(index: 1, lower: lowerOuter ?? double.NaN, upper: upperOuter ?? double.NaN)
				}
				: new List<IAssessmentToleranceLimit>
				{
					new AssessmentToleranceLimit(index: 0, lower: lowerOuter ?? double.NaN, upper: upperOuter ?? double.NaN)
				};

			tolerances.Add(new AssessmentTolerance(
				attributeTypeOid: oid,
				limits: limits,
				illuminantObserver1: IlluminantObserverEnum.A,
				illuminantObserver2: IlluminantObserverEnum.A,
				spectrumEvaluation: SpectrumEvaluationTypeEnum.Error));
		}

		/// <summary>
		///     Returns the inner and outer tolerance limits for the specified component attribute OID.
		///     The last two limits (sorted by <see cref="IAssessmentToleranceLimit.Index" />) are treated
		///     as the inner and outer limits respectively.
		///     Returns <c>(null, null)</c> when the tolerance is absent.
		/// </summary>
		private static (IAssessmentToleranceLimit? Inner, IAssessmentToleranceLimit? Outer) FindInnerOuterLimits(
			IReadOnlyCollection<IAssessmentTolerance> tolerances, Guid attributeOid)
		{
			// Only the first tolerance with the attribute is read. Limits with both bounds NaN are
			// dropped before ordering, so a row with inner values but no outer values has its
			// inner limit returned as the outer one.
			var tolerance = tolerances.FirstOrDefault(t => t.ToleranceAttributeOid == attributeOid);

			var limits = tolerance?.Limits
				.Where(l => !double.IsNaN(l.Upper) || !double.IsNaN(l.Lower))
				.OrderBy(l => l.Index)
				.ToList();

			if (limits is not { Count: > 0 }) return (null, null);

			var outer = limits[^1];
			var inner = limits.Count > 1 ? limits[^2] : null;
			return (inner, outer);
		}

		/// <summary>
		///     Converts the default overwhite spectrum of the sample's single measurement matching the
		///     expected geometry into CIE L*C*h using the supplied observer/illuminant.
		/// </summary>
		private IColorCoordLabCh LabChFromSample(AbstractSample sample, SpecularGeometryType expectedGeometry,
			(StdIlluminant StdIlluminant, StdObserver StdObserver)? illuminantObserverOverride = null)
		{
			// Measurements are kept when the expected geometry accepts their own geometry, and a
			// measurement without a spectrum condition counts as Wildcard. Exactly one must
			// remain; otherwise an InvalidOperationException names the sample and the geometry.
			var matchingMeasurements = sample.Measurements.Where(m =>
				expectedGeometry.CanAccept(m.GetDefaultSpectrumCondition()?.GetSpecularGeometryType() ??
					SpecularGeometryType.Wildcard)).ToList();

			var measurement = matchingMeasurements.Count switch
			{
				0 => throw new InvalidOperationException(
					$"Sample '{sample.Oid}' has no measurements matching geometry '{expectedGeometry.DisplayName}'."),
				1 => matchingMeasurements[0],
				_ => throw new InvalidOperationException(
					$"Sample '{sample.Oid}' has multiple measurements matching geometry '{expectedGeometry.DisplayName}'."),
			};

			// A measurement without a default spectrum or without spectral data throws, so one
			// unusable measurement stops the whole plot.
			var overwhiteSpectrum = measurement.GetDefaultSpectrum()
				?? throw new InvalidOperationException(
					$"Measurement '{measurement.Oid}' has no overwhite spectra.");

			var data = overwhiteSpectrum.SpectralData
				?? throw new InvalidOperationException(
					$"Overwhite spectrum for measurement '{measurement.Oid}' has no spectral data.");

			// An override replaces both the illuminant and the observer; without one, the
			// configured defaults apply and a missing default throws.
			var illuminant = illuminantObserverOverride?.StdIlluminant ??
				selratiaStatusPoco.DefaultStdIlluminant ??
				throw new InvalidOperationException("No default illuminant configured.");
			var observer = illuminantObserverOverride?.StdObserver ??
				selratiaStatusPoco.DefaultStdObserver ??
				throw new InvalidOperationException("No default observer configured.");
			// The spectrum's bandpass-correction state, or NotCorrected when it has no condition,
			// is passed to the calculator together with the spectral data.
			var measurementCount =
				overwhiteSpectrum.SpectrumCondition?.GetBandpassCorrectedState() ??
				BandpassCorrectedState.NotCorrected;

			return colorCoordinateCalculator.LabChFromSpectrum(data, illuminant, observer, measurementCount);
		}

		/// <summary>
		///     Creates a sample DTO with computed L*a*b* color difference coordinates.
		///     Classifies the sample against the component tolerance box when no delta E tolerance is
		///     configured, otherwise against the inner/outer delta E tolerances.
		/// </summary>
		private static ColorDifferencePlotSampleDTO CreateSampleDto(
			string id,
			string name,
			IColorCoordLabCh standardLabCh,
			IColorCoordLabCh batchLabCh,
			double deTolerance,
			double deInnerTolerance,
			DELTA_TYPE deltaType,
			double[] kParams,
			IReadOnlyCollection<IAssessmentTolerance> tolerances,
			LimitRendering rendering,
			bool isCorrection = false)
		{
			// A single DeltaLabCH call gives the component differences and the CIELab delta E; the
			// delta E used for rating is then recomputed for the selected delta type.
			var cieLabResult = ColorDifferenceCalculator.DeltaLabCH(standardLabCh, batchLabCh);
			var deltaE = ComputeDeltaE(deltaType, kParams, standardLabCh, batchLabCh, cieLabResult.DeltaE);

			PlotTemplate template;
			var hasInner = !double.IsNaN(deInnerTolerance);
			PlotTemplate? boxTemplate = null;
			if (double.IsNaN(deTolerance) && !hasInner)
			{
				// No dE tolerance configured — classify against the component box instead of the
				// delta E limits. Honour the inner/outer band when one is defined.
				boxTemplate = TryClassifyAgainstBox(tolerances, rendering, cieLabResult);
			}

			// When the box gives no rating, the delta E comparisons run even with NaN limits.
			// Every comparison with NaN is false, so a sample with no usable limit at all is rated
			// Fail.
			if (boxTemplate is not null)
			{
				template = boxTemplate.Value;
			}
			else if (hasInner && deltaE <= deInnerTolerance)
			{
				template = PlotTemplate.Pass;
			}
			else if (deltaE <= deTolerance)
			{
				// Example with inner 1.0 and outer 2.0: delta E 0.8 is Pass, 1.5 is Borderline and
				// 2.5 is Fail; without an inner limit, 1.5 is Pass.
				template = hasInner ? PlotTemplate.Borderline : PlotTemplate.Pass;
			}
			else
			{
				template = PlotTemplate.Fail;
			}

			// The info lines show the rating delta E and the three component differences, each to
			// two decimals.
			List<string> info =
			[
				$"{LiteralsResx.Limit_dE}: {deltaE:F2}",
				$"{LiteralsResx.Limit_dL}: {cieLabResult.DeltaL:F2}",
				$"{LiteralsResx.Limit_da}: {cieLabResult.DeltaA:F2}",
				$"{LiteralsResx.Limit_db}: {cieLabResult.DeltaB:F2}",
			];

			// The sample position is the L*, a*, b* difference from the standard, not its absolute
			// coordinates, matching the outlines shifted to the origin.
			return new ColorDifferencePlotSampleDTO(id, name, info,
				new ColorDifferencePlotLabDTO(cieLabResult.DeltaL, cieLabResult.DeltaA, cieLabResult.DeltaB), template,
				isCorrection);
		}

		/// <summary>
		///     Walks the tolerance limits that compose the rendered tolerance space (L, a, b for Legacy; L, C, h
		///     for Lch) and classifies the measurement against the implied box.
		///     Returns <c>null</c> when no component-wise tolerance limits are configured.
		/// </summary>
		private static PlotTemplate? TryClassifyAgainstBox(
			IReadOnlyCollection<IAssessmentTolerance> tolerances,
			LimitRendering rendering,
			IDeltaELabCHResult delta)
		{
			// Lch rendering checks the L*, C* and h differences, None checks nothing and so
			// returns null, and every other rendering checks L*, a* and b*.
			var components = rendering switch
			{
				LimitRendering.Lch => new[]
				{
					(LimitIdentifier.DeltaL.AttributeTypeOid, delta.DeltaL),
					(LimitIdentifier.DeltaC.AttributeTypeOid, delta.DeltaC),
					(LimitIdentifier.DeltaH.AttributeTypeOid, delta.DeltaH),
				},
				LimitRendering.None => Array.Empty<(Guid, double)>(),
				_ => new[]
				{
					(LimitIdentifier.DeltaL.AttributeTypeOid, delta.DeltaL),
					(LimitIdentifier.DeltaA.AttributeTypeOid, delta.DeltaA),
					(LimitIdentifier.DeltaB.AttributeTypeOid, delta.DeltaB),
				},
			};

			// The first flag separates a box that is not configured (null) from a box that was
			// passed; the other two start true and can only be narrowed.
			var consumedAnyLimit = false;
			var withinOuter = true;
			var withinInner = true;
			foreach (var (attributeOid, value) in components)
			{
				var (innerLimit, outerLimit) = FindInnerOuterLimits(tolerances, attributeOid);
				// Components whose outer limit is missing or zero on both sides are skipped, and a
				// zero inner limit counts as no inner band.
				if (outerLimit is null || IsUnset(outerLimit)) continue;
				if (IsUnset(innerLimit)) innerLimit = null;
				consumedAnyLimit = true;
				// Every checked component must pass. One component outside its outer limit makes
				// the sample Fail; all inside their outer limits but one outside its inner limit
				// makes it Borderline. Example: delta L outer bounds 1, inner bounds 0.5 and a
				// delta L of 0.7 give Borderline.
				withinOuter = withinOuter && IsWithinComponentLimit(outerLimit, value);
				withinInner = withinInner && (innerLimit is null || IsWithinComponentLimit(innerLimit, value));
			}

			// No component had a usable limit, so the caller falls back to the delta E rating.
			if (!consumedAnyLimit) return null;
			if (!withinOuter) return PlotTemplate.Fail;
			return withinInner ? PlotTemplate.Pass : PlotTemplate.Borderline;
		}

		/// <summary>
		/// Both bounds must be within 1e-8 of zero. A NaN bound fails the comparison, so a limit
		/// with a NaN side never counts as unset.
		/// </summary>
		private static bool IsUnset(IAssessmentToleranceLimit? limit) =>
			limit is null || (Math.Abs(limit.Lower) < 1e-8 && Math.Abs(limit.Upper) < 1e-8);

		private static bool IsWithinComponentLimit(IAssessmentToleranceLimit limit, double value)
		{
			// Lower is stored as a positive distance and negated, and a NaN side is unbounded.
			// Example: Lower 1.0 and Upper 2.0 accept -1.0 to 2.0, so -1.2 is outside.
			var lower = double.IsNaN(limit.Lower) ? double.NegativeInfinity : -limit.Lower;
			var upper = double.IsNaN(limit.Upper) ? double.PositiveInfinity : limit.Upper;
			return value >= lower && value <= upper;
		}

		/// <summary>
		///     Computes the delta E for a given delta type and its parameters.
		///     For CIE LAB the provided <paramref name="cieLabDeltaE" /> value is returned directly.
		/// </summary>
		internal static double ComputeDeltaE(DELTA_TYPE deltaType, double[] kParams,
			IColorCoordLabCh standardLabCh, IColorCoordLabCh batchLabCh, double cieLabDeltaE) =>
			deltaType switch
			{
				DELTA_TYPE.CMC when kParams.Length >= 2 => Selratia.Computation.Colorimetry.Implementations.DeltaECmcCalculator
					.CalcCmc(standardLabCh, batchLabCh, kParams[0], kParams[1]).DeltaCMC,
				DELTA_TYPE.E94 when kParams.Length >= 3 => Selratia.Computation.Colorimetry.Implementations.DeltaE94Calculator
					.CalcE94(standardLabCh, batchLabCh, kParams[0], kParams[1], kParams[2]).DeltaE94,
				DELTA_TYPE.E2000 when kParams.Length >= 3 => DeltaE2000Calc.Calculate(
					standardLabCh.ToLabChDto(null), batchLabCh.ToLabChDto(null), kParams[0], kParams[1],
					kParams[2]).DeltaE2000,
				_ => cieLabDeltaE,
			};

		/// <summary>
		/// No space, the L*a*b* space and every delta E space render as Legacy, and the L*C*h space
		/// renders as Lch. Any display-name space renders as None, which turns off both the
		/// component outlines and the box rating.
		/// </summary>
		private static LimitRendering ResolveRendering(string? selectedToleranceSpaceId) =>
			selectedToleranceSpaceId is null || selectedToleranceSpaceId == LiteralsResx.DeltaLab
				? LimitRendering.Legacy
				: selectedToleranceSpaceId == LiteralsResx.DeltaLch
					? LimitRendering.Lch
					: DeltaETypeMap.Values.Any(v => v.SpaceName == selectedToleranceSpaceId)
						? LimitRendering.Legacy
						: LimitRendering.None;

		/// <summary>
		///     Builds the (a, b) offsets of the inner or outer component tolerance limit: from the L*, C*, h
		///     tolerances for <see cref="LimitRendering.Lch" />, otherwise from the L*, a*, b* tolerances.
		///     The <paramref name="inner" /> flag selects whether to use the inner or outer tolerance limits.
		/// </summary>
		private IEnumerable<ColorDifferencePlotAbDTO> ComputeAbPoints(
			LimitRendering rendering, IColorCoordLabCh standardLabCh,
			IReadOnlyCollection<IAssessmentTolerance> tolerances, bool inner) =>
			rendering == LimitRendering.Lch
				? ComputeAbPointsFromLchTolerances(standardLabCh, tolerances, inner).ToArray()
				: ComputeAbPointsFromComponentTolerances(standardLabCh, tolerances, inner).ToArray();

		/// <summary>
		///     Computes the inner or outer <c>(a, b)</c> tolerance hull from the L*, C*, h tolerance limits.
		/// </summary>
		private IEnumerable<ColorDifferencePlotAbDTO> ComputeAbPointsFromLchTolerances(
			IColorCoordLabCh standardLabCh,
			IReadOnlyCollection<IAssessmentTolerance> tolerances,
			bool inner)
		{
			// Each of L*, C* and h takes its inner or outer limit, and a missing limit contributes
			// 0 to the bounds passed to the wrapper.
			var (deltaLInner, deltaLOuter) = FindInnerOuterLimits(tolerances, LimitIdentifier.DeltaL.AttributeTypeOid);
			var (deltaCInner, deltaCOuter) = FindInnerOuterLimits(tolerances, LimitIdentifier.DeltaC.AttributeTypeOid);
			var (deltaHInner, deltaHOuter) = FindInnerOuterLimits(tolerances, LimitIdentifier.DeltaH.AttributeTypeOid);

			var deltaL = inner ? deltaLInner : deltaLOuter;
			var deltaC = inner ? deltaCInner : deltaCOuter;
			var deltaH = inner ? deltaHInner : deltaHOuter;

			var deltaCUpper = deltaC?.Upper ?? 0.0;
			var deltaCLower = deltaC?.Lower ?? 0.0;
			var deltaHUpper = deltaH?.Upper ?? 0.0;
			var deltaHLower = deltaH?.Lower ?? 0.0;

			// Without any C* or h bound there is nothing to draw, so the outline is empty. NaN
			// bounds do not equal 0.0 and so still reach the wrapper.
			if (deltaCUpper == 0.0 && deltaCLower == 0.0 && deltaHUpper == 0.0 && deltaHLower == 0.0)
			{
				return [];
			}

			// The bounds go to the wrapper as its k-parameter array in the order L lower, L upper,
			// C lower, C upper, h lower, h upper, with lower bounds negated. They are followed by
			// two fixed 1.0 entries and a tolerance of 1.0.
			var ab = new[]
			{
				-(deltaL?.Lower ?? 0.0), (deltaL?.Upper ?? 0.0), -deltaCLower,
				deltaCUpper, -deltaHLower, deltaHUpper, 1.0, 1.0,
			};

			colorDiffWrapperService.GetLimitHullForAAndB(DELTA_TYPE.LCH, ab, Steps, standardLabCh,
				standardLabCh.L, 1.0, out var plotA, out var plotB, out _, true);

			if (plotA is null || plotB is null)
			{
				return [];
			}

			// Unlike the L*a*b* box and the delta E outlines, these points are not shifted by the
			// standard's a* and b*; this call passes true as its last argument, where the others
			// pass false.
			return plotA.Select((_, i) => new ColorDifferencePlotAbDTO(plotA[i], plotB[i]));
		}

		private IEnumerable<ColorDifferencePlotAbDTO> ComputeAbPointsFromComponentTolerances(
			IColorCoordLabCh standardLabCh,
			IReadOnlyCollection<IAssessmentTolerance> tolerances,
			bool inner)
		{
			// Each of L*, a* and b* takes its inner or outer limit, and a missing limit counts as
			// 0.
			var (deltaAInner, deltaAOuter) = FindInnerOuterLimits(tolerances, LimitIdentifier.DeltaA.AttributeTypeOid);
			var (deltaBInner, deltaBOuter) = FindInnerOuterLimits(tolerances, LimitIdentifier.DeltaB.AttributeTypeOid);
			var (deltaLInner, deltaLOuter) = FindInnerOuterLimits(tolerances, LimitIdentifier.DeltaL.AttributeTypeOid);

			var deltaL = inner ? deltaLInner : deltaLOuter;
			var deltaA = inner ? deltaAInner : deltaAOuter;
			var deltaB = inner ? deltaBInner : deltaBOuter;

			var aUpper = deltaA?.Upper ?? 0.0;
			var aLower = deltaA?.Lower ?? 0.0;
			var bUpper = deltaB?.Upper ?? 0.0;
			var bLower = deltaB?.Lower ?? 0.0;
			var lUpper = deltaL?.Upper ?? 0.0;
			var lLower = deltaL?.Lower ?? 0.0;

			// With no a* or b* bound the box has no extent in the plane and the outline is left
			// empty, even if delta L is set.
			if (aUpper == 0.0 && aLower == 0.0 && bUpper == 0.0 && bLower == 0.0)
			{
				return [];
			}

			// Lower bounds are negated. Example: an a* limit with Lower 1 and Upper 2 contributes
			// -1 and 2.
			var ab = new[] { -lLower, lUpper, -aLower, aUpper, -bLower, bUpper };

			colorDiffWrapperService.GetLimitHullForAAndB(DELTA_TYPE.Lab, ab, Steps, standardLabCh, standardLabCh.L,
				1.0, out var plotA, out var plotB, out _, false);

			if (plotA is null || plotB is null)
			{
				return [];
			}

			// The points are shifted by the standard's a* and b* to share the response origin.
			return plotA.Select((_, i) => new ColorDifferencePlotAbDTO(plotA[i] - standardLabCh.a,
				plotB[i] - standardLabCh.b));
		}

		/// <summary>
		///     Computes the inner (pass) and outer (borderline) L* tolerance limits from the delta E
		///     limit hull at the standard's a/b, relative to the standard L*.
		/// </summary>
		private IEnumerable<ColorDifferencePlotLimitLDTO> ComputeLimitsLFromDeltaE(
			IColorCoordLabCh standardLabCh,
			DELTA_TYPE deltaType,
			double[] kParams,
			double deTolerance,
			double deInnerTolerance)
		{
			// Compute the L* limits for the inner ellipsoid if available.
			double innerLeftBoundary = 0, innerRightBoundary = 0; 
			// The wrapper returns L* values on the delta E hull at the standard's a* and b*. The
			// highest value minus the standard's L* is the upper offset and the lowest minus it is
			// the lower offset. Example: standard L* 50 and hull values from 48.5 to 51.5 give
			// (1.5, -1.5).
			if (!double.IsNaN(deInnerTolerance))
			{
				colorDiffWrapperService.GetLimitHullForL(deltaType, kParams, standardLabCh, out var limitsL,
					standardLabCh.a, standardLabCh.b, deInnerTolerance, false);
				if (limitsL is { Length: > 0 })
				{
					innerLeftBoundary =  limitsL.Max() - standardLabCh.L;
					innerRightBoundary =  limitsL.Min() - standardLabCh.L;
				}
			}

			// Compute the L* limits for the outer ellipsoid if available.
			var outerLeftBoundary = 0.0;
			var outerRightBoundary = 0.0;
			// Works the same way for the outer limit; a NaN limit or an empty result leaves both
			// offsets at 0.
			if (!double.IsNaN(deTolerance))
			{
				colorDiffWrapperService.GetLimitHullForL(deltaType, kParams, standardLabCh, out var limitsL,
					standardLabCh.a, standardLabCh.b, deTolerance, false);
				if (limitsL is { Length: > 0 })
				{
					outerLeftBoundary =  limitsL.Max() - standardLabCh.L;
					outerRightBoundary =  limitsL.Min() - standardLabCh.L;
				}
			}

			// If the inner limits are non-zero, use pass/borderline classification.
			if (!(Math.Abs(innerLeftBoundary) < 1e-8) || !(Math.Abs(innerRightBoundary) < 1e-8))
			{
				return
				[
					new ColorDifferencePlotLimitLDTO(innerLeftBoundary, innerRightBoundary, PlotTemplate.Pass),
					new ColorDifferencePlotLimitLDTO(outerLeftBoundary, outerRightBoundary, PlotTemplate.Borderline), 
				];
			}
			
			// Otherwise, use only the pass classification for the outer limits.
			return
			[
				new ColorDifferencePlotLimitLDTO(outerLeftBoundary, outerRightBoundary, PlotTemplate.Pass), 
			];
		}


		/// <summary>
		/// The three templates match the PlotTemplate values given to outlines, L* bands and
		/// samples. Each carries a label, a translucent fill, a solid stroke color and a number
		/// that is 2 for Pass, 1 for Borderline and 0 for Fail.
		/// </summary>
		private static IEnumerable<ColorDifferencePlotTemplateDTO> CreateTemplates()
		{
			return new[]
			{
				new ColorDifferencePlotTemplateDTO(PlotTemplate.Pass, "Pass",
					new ColorDifferencePlotTemplateColorsDTO("rgba(0, 128, 0, 0.15)", "#008000"), 2),
				new ColorDifferencePlotTemplateDTO(PlotTemplate.Borderline, "Borderline",
					new ColorDifferencePlotTemplateColorsDTO("rgba(255, 165, 0, 0.15)", "#FFA500"), 1),
				new ColorDifferencePlotTemplateDTO(PlotTemplate.Fail, "Fail",
					new ColorDifferencePlotTemplateColorsDTO("rgba(255, 0, 0, 0.15)", "#FF0000"), 0)
			};
		}
	}
}
