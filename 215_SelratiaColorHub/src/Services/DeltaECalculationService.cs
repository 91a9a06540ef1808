/*
 * Picks, for target colors, the closest recipes by a colorimetric distance. The plain delta E from
 * CalculateDeltaE decides matching and thresholds. CIEDE2000 and CMC values are computed only for
 * the recipes already chosen, and are attached to the result. Weighting defaults and the default
 * illuminant/observer come from the settings service on each call, so a settings change applies to
 * the next call. Most public methods return a RecipeAssignation that splits the recipes into
 * matched ones and ones still to be handled.
 */
using Selratia.Compute.Abstractions.Common.Colorimetry;
using Selratia.Compute.Abstractions.Common.Colorimetry.Interfaces;
using Selratia.Compute.Services.Colorimetry;
using Selratia.ColorHub.Adapters;
using Selratia.ColorHub.Domain.ColorAggregate;
using Selratia.ColorHub.Domain.RecipeAggregate;
using Selratia.ColorHub.Domain.Settings;
using Selratia.ColorHub.Infrastructure.Repositories;
using Selratia.ColorHub.Services.Interfaces;

namespace Selratia.ColorHub.Services;

public class DeltaECalculationService
{
	private readonly IPosSettingsService settingsService;

	/// <summary>
	/// Stateless calculators shared by every instance, including the parallel queries below.
	/// </summary>
	private static readonly DeltaE2000Calculator DeltaE2000Calculator = new();
	private static readonly DeltaECmcCalculator DeltaECmcCalculator = new();
	private static readonly CieCoordinateCalculator CieCalculator = new();

	public DeltaECalculationService(IPosSettingsService settingsService)
	{
		this.settingsService = settingsService;
	}

	/// <summary>
	/// Scores each recipe whose SourceName is a key in colorCoordinateLut against that key's
	/// coordinate, and keeps one best recipe per shade name.
	/// </summary>
	public async Task<RecipeAssignation> GetClosesRecipesForColorsByName(
		IList<PoolRecipe>     validRecipes,
		IDictionary<string, ColorCoordinate> colorCoordinateLut,
		double                maximumDelta)
	{
		var defaultIllObs    = await settingsService.GetDefaultIlluminantObserver();
		var shadeNames       = colorCoordinateLut.Keys;
		// Recipes whose name has no entry in the lookup table are excluded here and handled at
		// step 53.
		var recipesWithMatchingName = validRecipes.Where(recipe => shadeNames.Contains(recipe.SourceName)).ToList();

		DeltaE2000Default deltaE2000Defaults = await settingsService.GetColorimetricDefaultDeltaE2000();
		DeltaECmcDefault deltaECmcDefaults = await settingsService.GetColorimetricDefaultDeltaECmc();

		// Sorting by DeltaE before GroupBy matters, because GroupBy keeps the source order within
		// a group, so First is the lowest DeltaE per name. For example, shade A with recipes at
		// 0.8 and 1.5 keeps only the 0.8 one, and the 1.5 recipe appears in neither returned list.
		// OfType drops any null results.
		var deltaList = recipesWithMatchingName
			.Select(recipe => recipe.ToPoolRecipeWithDelta(
				colorCoordinateLut[recipe.SourceName].Color?.Id,
				 CalculateDeltaE(recipe.GetColorCoordinateForIlluminantObserver(defaultIllObs), colorCoordinateLut[recipe.SourceName]),
				 CalculateDeltaE2000(colorCoordinateLut[recipe.SourceName], recipe, deltaE2000Defaults, defaultIllObs),
				 CalculateDeltaEcmc(colorCoordinateLut[recipe.SourceName], recipe, deltaECmcDefaults, defaultIllObs)
				))
			.OfType<PoolRecipeWithDelta>()
			.OrderBy(recipe => recipe.DeltaE)
			.GroupBy(recipe => recipe.SourceName).Select(x => x.First()).ToList();

		// A recipe exactly at maximumDelta counts as approved.
		var deltaApprovedList = deltaList.Where(recipe => recipe.DeltaE <= maximumDelta).ToList();
		var deltaUnapprovedList = deltaList.Where(recipe => recipe.DeltaE > maximumDelta).ToList();

		// These recipes had no coordinate to compare against, so they join the rejected ones as
		// recipes still to be looked up.
		var toBeCalculatedList = validRecipes.Where(recipe => !shadeNames.Contains(recipe.SourceName)).ToList();

		var allToLookup = deltaUnapprovedList.Concat<PoolRecipe>(toBeCalculatedList).ToList();

		return new RecipeAssignation(deltaApprovedList, allToLookup);
	}

	/// <summary>
	/// The recipe side uses its coordinate for the given illuminant/observer. Each side is
	/// converted with its own IlluminantObserver, and then compared with the Kl, Kc and Kh weights
	/// from settings.
	/// </summary>
	private static double CalculateDeltaE2000(CieLabCoordinate colorCoordinate, PoolRecipe recipe, DeltaE2000Default defaults, IlluminantObserverEnum illObs)
	{
		var coord = recipe.GetColorCoordinateForIlluminantObserver(illObs);
		var sample = CieCalculator.CalculateFromLab(colorCoordinate.Ciel, colorCoordinate.Ciea, colorCoordinate.Cieb, IlluminantObserverHubComputeMapper.ToComputeEnum(colorCoordinate.IlluminantObserver));
		var candidate = CieCalculator.CalculateFromLab(coord.Ciel, coord.Ciea, coord.Cieb, IlluminantObserverHubComputeMapper.ToComputeEnum(coord.IlluminantObserver));
		return DeltaE2000Calculator.Calculate(sample, candidate, defaults.Kl, defaults.Kc, defaults.Kh).DeltaE2000;
	}

	/// <summary>
	/// Same conversion as CalculateDeltaE2000, weighted by the CMC l and c factors from settings.
	/// </summary>
	private static double CalculateDeltaEcmc(CieLabCoordinate colorCoordinate, PoolRecipe recipe, DeltaECmcDefault defaults, IlluminantObserverEnum illObs)
	{
		var coord = recipe.GetColorCoordinateForIlluminantObserver(illObs);
		var sample = CieCalculator.CalculateFromLab(colorCoordinate.Ciel, colorCoordinate.Ciea, colorCoordinate.Cieb, IlluminantObserverHubComputeMapper.ToComputeEnum(colorCoordinate.IlluminantObserver));
		var candidate = CieCalculator.CalculateFromLab(coord.Ciel, coord.Ciea, coord.Cieb, IlluminantObserverHubComputeMapper.ToComputeEnum(coord.IlluminantObserver));
		return DeltaECmcCalculator.Calculate(sample, candidate, defaults.CmcL, defaults.CmcC).DeltaE;
	}

	/// <summary>
	/// For each target, keeps recipes whose delta E is at or below minimumDelta, which acts as a
	/// ceiling, and picks the smallest. Each recipe is compared through the first coordinate listed
	/// for its Id.
	/// </summary>
	public async Task<RecipeAssignation> GetClosesRecipesByTargetShade(
		IList<PoolRecipe>                               validRecipes,
		IList<ColorCoordinate>                          targetColorCoordinates,
		IDictionary<Guid, IList<RecipeColorCoordinate>> colorCoordinatesByRecipes,
		double                                          minimumDelta)
	{
		var deltaE2000Defaults = await settingsService.GetColorimetricDefaultDeltaE2000();
		var deltaECmcDefaults  = await settingsService.GetColorimetricDefaultDeltaECmc();
		var defaultIllObs = await settingsService.GetDefaultIlluminantObserver();

		// AsParallel has no AsOrdered, so the accepted list need not follow the order of
		// targetColorCoordinates.
		var acceptedRecipes = targetColorCoordinates
			.AsParallel()
			.Select(tcc =>
			{
				var acceptedRecipe = validRecipes
					.Select(recipe => (recipe, d: CalculateDeltaE(colorCoordinatesByRecipes[recipe.Id][0], tcc)))
					.Where(candidate => candidate.d <= minimumDelta)
					.ToList();
				(PoolRecipe? sourceRecipe, double d) = acceptedRecipe.Count == 0 ? (null, (double)int.MaxValue) : acceptedRecipe.MinBy(candidate => candidate.d);

				if (sourceRecipe is null)
					return null!;

				var deltaE2000 = CalculateDeltaE2000(tcc, sourceRecipe, deltaE2000Defaults, defaultIllObs);
				var deltaEcmc  = CalculateDeltaEcmc(tcc, sourceRecipe, deltaECmcDefaults, defaultIllObs);
				return sourceRecipe.ToPoolRecipeWithDelta(
					tcc.Color?.Id,
					d,
					deltaE2000,
					deltaEcmc);
			})
			.Where(elem => elem != null)
			.ToList();

		// One recipe may be chosen for several targets, so Ids can repeat. A recipe counts as
		// matched if any target chose it.
		var acceptedIds = acceptedRecipes.Select(ac => ac.Id).ToList();

		var unMatchedSourceRecipes = validRecipes.Where(recipe => !acceptedIds.Contains(recipe.Id)).ToList();

		return new RecipeAssignation(acceptedRecipes, unMatchedSourceRecipes);
	}

	/// <summary>
	/// Without any threshold, returns the lowest-DeltaE recipe for each target. When validRecipes
	/// is empty, MinBy yields null and that target is dropped.
	/// </summary>
	public async Task<List<PoolRecipeWithDelta>> GetRecipeWithDelta(
		IList<PoolRecipe>                               validRecipes,
		IList<ColorCoordinate>                          targets)
	{
		var deltaE2000Defaults = await settingsService.GetColorimetricDefaultDeltaE2000();
		var deltaECmcDefaults  = await settingsService.GetColorimetricDefaultDeltaECmc();
		var defaultIllObs = await settingsService.GetDefaultIlluminantObserver();

		return targets.Select(colorCoordinate =>
		{
			return validRecipes.Select(recipe => recipe.ToPoolRecipeWithDelta(
					colorCoordinate.Color?.Id,
					CalculateDeltaE(recipe.GetColorCoordinateForIlluminantObserver(defaultIllObs), colorCoordinate),
					CalculateDeltaE2000(colorCoordinate, recipe, deltaE2000Defaults, defaultIllObs),
					CalculateDeltaEcmc(colorCoordinate, recipe, deltaECmcDefaults, defaultIllObs)))
				.OfType<PoolRecipeWithDelta>()
				.MinBy(recipe => recipe.DeltaE);
		})
		.ToList()
		.Where(elem => elem != null)
		.ToList();
	}


	/// <summary>
	/// Works like GetClosesRecipesByTargetShade, except that each recipe is compared using its
	/// coordinate for the default illuminant/observer, not a separately supplied coordinate list.
	/// </summary>
	public async Task<RecipeAssignation> GetClosesRecipesForColors(
		IList<PoolRecipe>              validRecipes,
		IList<ColorCoordinate>         targets,
		double                         minimumDelta)
	{
		var deltaE2000Defaults = await settingsService.GetColorimetricDefaultDeltaE2000();
		var deltaECmcDefaults  = await settingsService.GetColorimetricDefaultDeltaECmc();
		var defaultIllObs = await settingsService.GetDefaultIlluminantObserver();

		var acceptedRecipes = targets
			.AsParallel()
			.Select(target =>
			{
				var acceptedRecipe = validRecipes
					.Select(recipe => (recipe, d: CalculateDeltaE(recipe.GetColorCoordinateForIlluminantObserver(defaultIllObs), target)))
					.Where(candidate => candidate.d <= minimumDelta)
					.ToList();
				(PoolRecipe? sourceRecipe, double d) = acceptedRecipe.Count == 0 ? (null, (double)int.MaxValue) : acceptedRecipe.MinBy(candidate => candidate.d);

				if (sourceRecipe is null)
					return null!;

				var deltaE2000 = CalculateDeltaE2000(target, sourceRecipe, deltaE2000Defaults, defaultIllObs);
				var deltaEcmc  = CalculateDeltaEcmc(target, sourceRecipe, deltaECmcDefaults, defaultIllObs);
				return sourceRecipe.ToPoolRecipeWithDelta(
					target.Color?.Id,
					d,
					deltaE2000,
					deltaEcmc);
			})
			.Where(elem => elem != null)
			.ToList();

		var acceptedIds = acceptedRecipes.Select(ac => ac.Id).ToList();

		var unMatchedSourceRecipes = validRecipes.Where(recipe => !acceptedIds.Contains(recipe.Id)).ToList();

		return new RecipeAssignation(acceptedRecipes, unMatchedSourceRecipes);
	}

	/// <summary>
	/// Synchronous variant over precomputed recipe coordinates. It gives each target its nearest
	/// recipe Id within minimumDelta and skips targets with no candidate. No CIEDE2000 or CMC is
	/// computed here.
	/// </summary>
	public List<TargetRecipeIdAssignmentTuple> GetClosesRecipesForColors(List<RecipeCoordinateTuple> cieLabRecipes, IList<ColorCoordinate> targets, double minimumDelta)
	{
		var acceptedRecipes = targets.Select(target =>
		{
			var candidates = cieLabRecipes.Select(recipe => new TargetRecipeIdAssignmentTuple(target, CalculateDeltaE(recipe.CieLabCoordinate, target), recipe.RecipeId))
				.Where(recipe => recipe.DeltaE <= minimumDelta)
				.ToList();
			if (candidates.Count == 0) return null!;
			return candidates.MinBy(recipe => recipe.DeltaE);
		})
		.Where(e => e != null)
		.ToList();

		return acceptedRecipes;
	}

	public double CalculateDeltaE(CieLabCoordinate sample, CieLabCoordinate target)
	{
		// Passes the stored C and H values as given, alongside L, a and b.
		var sampleCie = new LabChDto(sample.Ciel, sample.Ciea, sample.Cieb, sample.C, sample.H, IlluminantObserverHubComputeMapper.ToComputeEnum(sample.IlluminantObserver));
		var targetCie = new LabChDto(target.Ciel, target.Ciea, target.Cieb, target.C, target.H, IlluminantObserverHubComputeMapper.ToComputeEnum(target.IlluminantObserver));

		var calculator = new DeltaECalculator();
		// The target is passed as the first argument and the sample second.
		var result     = calculator.Calculate(targetCie, sampleCie);

		return result.DeltaE;
	}
}
