/*
 * Works out which of a given set of sample ids are still referenced elsewhere and returns those
 * ids as a set. GetUsedSamplesAsync runs three checks in turn: use in results, use in the brand
 * aggregate, and use as a substrate of another sample. It then unions their id sets. The result
 * check is itself split into standard, physical and predicted lookups on the result repository.
 * Each check may report its own Error-type progress message, and each helper fetches its own
 * logger from the service locator, so no state is shared between calls.
 */
using Selratia.Domain.Abstractions.Factory;
using Selratia.Domain.Localization;
using Selratia.Domain.DbEntities.BrandAggregate;
using Selratia.Domain.DbEntities.JobAggregate;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.EntitySearchParameters;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Framework.Interfaces;
using Selratia.Localization.Abstractions;


namespace Selratia.Domain.RepositoryExtensions.Delete;

/// <summary>
/// Delete extensions and functions for <see cref="ISampleRepository"/>.
/// </summary>
public static class AbstractSampleRepositoryDeleteExtension
{
	#region Methods

	/// <summary>
	/// The three checks are awaited one after another, and ids found by several checks collapse in
	/// the set. Example: for ids A, B and C, results use A, brands use A and B, and no substrate
	/// use is found, so the result is {A, B}. Up to three progress errors can be reported.
	/// </summary>
	internal static async Task<HashSet<Guid>> GetUsedSamplesAsync(IResultRepository resultRepository, IBrandRepository brandRepository, ISampleRepository sampleRepository, Guid[] sampleOids, CancellationToken cancellationToken, IProgress<ProgressInformation>? progress)
	{
		var usedOfThese = new HashSet<Guid>();

		// check if the Samples are used in Results
		var samplesUsedInResult = await GetSamplesUsedInResultAsync(resultRepository, sampleOids, cancellationToken, progress).ConfigureAwait(false);
		usedOfThese.UnionWith(samplesUsedInResult);

		// check if the Samples are used in brands
		var samplesUsedInBrands = await GetSamplesUsedInBrandAggregateAsync(brandRepository, sampleOids, cancellationToken, progress).ConfigureAwait(false);
		usedOfThese.UnionWith(samplesUsedInBrands);

		// check if the Samples are used as substrate in other samples
		var samplesUsedAsSubstrate = await GetSamplesUsedAsSubstrateAsync(sampleRepository, sampleOids, cancellationToken, progress).ConfigureAwait(false);
		usedOfThese.UnionWith(samplesUsedAsSubstrate);

		return usedOfThese;
	}

	internal static async Task<HashSet<Guid>> GetSamplesUsedInBrandAggregateAsync(IBrandRepository brandRepository, Guid[] sampleOids, CancellationToken cancellationToken, IProgress<ProgressInformation>? progress)
	{
		var serviceLocator = ServiceLocator.ObjectFactory;
		var logger = serviceLocator.CreateLogger(typeof(AbstractSampleRepositoryDeleteExtension));
		// An empty input returns an empty set before any brand is loaded.
		if (sampleOids.Length == 0) return [];

		logger.DebugFormat($"Checking {sampleOids.Length} Sample(s) if they are used in BrandAggregate.");

		BrandFilterSet filter = new()
		{
			ExcludeCustomProperties = true,
		};
		// The filter only excludes custom properties, so every brand is loaded and the matching is
		// done in memory.
		var brands = await brandRepository.GetByFilterAsync(filter, cancellationToken).ConfigureAwait(false);
		var usedOfThese = new HashSet<Guid>();

		// The cost grows as samples × brands × designs × artworks. A sample found at several
		// levels is logged at each level but added to the set only once.
		foreach (var sampleOid in sampleOids)
		{
			foreach (var brand in brands)
			{
				// FirstOrDefault followed by the null test serves only as an existence check on
				// the brand's sample links.
				if (brand.BrandSample.FirstOrDefault(bs => bs.SampleOid == sampleOid) is not null)
				{
					logger.DebugFormat($"Sample '{sampleOid}' is used in Brand '{brand.Name}' ({brand.Oid}).");
					usedOfThese.Add(sampleOid);
				}

				foreach (var design in brand.Designs)
				{
					if (design.Design_Sample.FirstOrDefault(ds => ds.SampleOid == sampleOid) is not null)
					{
						logger.DebugFormat($"Sample '{sampleOid}' is used in Design '{design.Name}' ({design.Oid}).");
						usedOfThese.Add(sampleOid);
					}

					foreach (var artwork in design.Artworks)
					{
						var artworkSample = artwork.ArtworkSample.FirstOrDefault(aws => aws.SampleOid == sampleOid);
						if (artworkSample is not null)
						{
							// The log line reads the artwork through the link's Artwork
							// navigation, so that navigation must be populated when a match is
							// found.
							logger.DebugFormat($"Sample '{sampleOid}' is used in Artwork '{artworkSample.Artwork.Name}' ({artworkSample.Artwork.Oid}).");
							usedOfThese.Add(sampleOid);
						}
					}
				}
			}
		}

		if (usedOfThese.Count > 0)
		{
			// The arguments are the number of ids checked, the number found in use and the brand
			// label; for example, 5 checked with 2 in use.
			string msg = string.Format(LiteralsResx.ZEntitiesAreBeingUsedIn12, sampleOids.Length, usedOfThese.Count, CustomizedLiterals.Brands);
			progress?.Report(new ProgressInformation(msg, Constants.ProgressInfoType.Error));
		}
		return usedOfThese;
	}

	private static async Task<HashSet<Guid>> GetStandardSamplesUsedInResultAsync(IResultRepository resultRepository, Guid[] sampleOids, CancellationToken cancellationToken, IProgress<ProgressInformation>? progress)
	{
		var serviceLocator = ServiceLocator.ObjectFactory;
		var logger = serviceLocator.CreateLogger(typeof(AbstractSampleRepositoryDeleteExtension));

		var resultsUsingSample = await resultRepository.GetByStandardSamplePkAsync(sampleOids, true, true, cancellationToken, progress).ConfigureAwait(false);
		// Results without a standard sample id are skipped, and the remaining ids keep duplicates,
		// one per result.
		var usedOids = resultsUsingSample.Where(i => i.StandardSampleOid.HasValue).Select(i => i.StandardSampleOid!.Value).ToArray();
		// Intersect yields the distinct input ids that occur in usedOids; for example, input [A,
		// B] and usedOids [A, A, X] give [A].
		var intersect = sampleOids.Intersect(usedOids).ToArray();

		if (logger.IsDebugEnabled)
		{
			logger.DebugFormat($"{intersect.Length} of {usedOids.Length} Sample(s) are used as StandardSample in {resultsUsingSample.Count} Result(s).");
		}

		return [.. intersect];
	}

	private static async Task<HashSet<Guid>> GetPhysicalSamplesUsedInResultAsync(IResultRepository resultRepository, Guid[] sampleOids, CancellationToken cancellationToken, IProgress<ProgressInformation>? progress)
	{
		var serviceLocator = ServiceLocator.ObjectFactory;
		var logger = serviceLocator.CreateLogger(typeof(AbstractSampleRepositoryDeleteExtension));

		var resultsUsingSample = await resultRepository.GetByPhysicalSamplePkAsync(sampleOids, true, true, cancellationToken, progress).ConfigureAwait(false);
		var usedOids = resultsUsingSample.Where(i => i.PhysicalSampleOid.HasValue).Select(i => i.PhysicalSampleOid!.Value).ToArray();
		var intersect = sampleOids.Intersect(usedOids).ToArray();

		if (logger.IsDebugEnabled)
		{
			logger.DebugFormat($"{intersect.Length} of {usedOids.Length} Sample(s) are used as PhysicalSample in {resultsUsingSample.Count} Result(s).");
		}

		// The returned set is built from usedOids with duplicates removed, while intersect only
		// feeds the log line above.
		return [.. usedOids];
	}

	private static async Task<HashSet<Guid>> GetPredictedSamplesUsedInResultAsync(IResultRepository resultRepository, Guid[] sampleOids, CancellationToken cancellationToken, IProgress<ProgressInformation>? progress)
	{
		var serviceLocator = ServiceLocator.ObjectFactory;
		var logger = serviceLocator.CreateLogger(typeof(AbstractSampleRepositoryDeleteExtension));

		var resultsUsingSample = await resultRepository.GetByPredictedSamplePkAsync(sampleOids, true, true, cancellationToken, progress).ConfigureAwait(false);
		var usedOids = resultsUsingSample.Where(i => i.PredictedSampleOid.HasValue).Select(i => i.PredictedSampleOid!.Value).ToArray();
		var intersect = sampleOids.Intersect(usedOids).ToArray();

		if (logger.IsDebugEnabled)
		{
			logger.Debug($"{intersect.Length} of {usedOids.Length} Sample(s) are used as PredictedSample in {resultsUsingSample.Count} Result(s).");
		}

		// As with the physical lookup, the set is built from usedOids, and intersect is only
		// logged.
		return [.. usedOids];
	}

	internal static async Task<HashSet<Guid>> GetSamplesUsedInResultAsync(IResultRepository resultRepository, Guid[] sampleOids, CancellationToken cancellationToken, IProgress<ProgressInformation>? progress)
	{
		var serviceLocator = ServiceLocator.ObjectFactory;
		var logger = serviceLocator.CreateLogger(typeof(AbstractSampleRepositoryDeleteExtension));

		// An empty input returns at once, so none of the three result queries is issued.
		if (sampleOids.Length == 0) return new HashSet<Guid>();

		if (logger.IsDebugEnabled)
		{
			logger.DebugFormat($"Try to find out how many of the {sampleOids.Length} Samples are used in Results.");
		}

		// The three lookups run sequentially against the same repository and each does its own
		// query.
		var usedAsStandard = await GetStandardSamplesUsedInResultAsync(resultRepository, sampleOids, cancellationToken, progress).ConfigureAwait(false);
		var usedAsPhysical = await GetPhysicalSamplesUsedInResultAsync(resultRepository, sampleOids, cancellationToken, progress).ConfigureAwait(false);
		var usedAsPredicated = await GetPredictedSamplesUsedInResultAsync(resultRepository, sampleOids, cancellationToken, progress).ConfigureAwait(false);

		// merge the datasets into one hashset
		HashSet<Guid> usedOfThese = [];
		usedOfThese.UnionWith(usedAsStandard);
		usedOfThese.UnionWith(usedAsPhysical);
		usedOfThese.UnionWith(usedAsPredicated);

		if (usedOfThese.Count > 0)
		{
			// The arguments are the number of ids checked and the size of the merged set; for
			// example, 4 checked with 3 in use anywhere in results.
			string msg = string.Format(LiteralsResx.ZEntitiesAreBeingUsedIn1Results, sampleOids.Length, usedOfThese.Count);
			progress?.Report(new ProgressInformation(msg, Constants.ProgressInfoType.Error));
		}
		return usedOfThese;
	}

	/// <summary>
	/// Check if a sample is used as a substrate sample of another sample.
	/// </summary>
	/// <remarks>The sample is considered to be "in use", if it is used as substrate in at least one other sample.</remarks>
	internal static async Task<HashSet<Guid>> GetSamplesUsedAsSubstrateAsync(
		ISampleRepository sampleRepository,
		Guid[] sampleOids,
		CancellationToken cancellationToken,
		IProgress<ProgressInformation>? progress)
	{
		// This check has no empty-input shortcut, so an empty array is still passed to
		// GetBySubstrateOidAsync.
		var serviceLocator = ServiceLocator.ObjectFactory;
		var logger = serviceLocator.CreateLogger(typeof(AbstractSampleRepositoryDeleteExtension));

		var samplesUsedAsSubstrate = await sampleRepository.GetBySubstrateOidAsync(sampleOids, true, cancellationToken).ConfigureAwait(false);
		// One id is taken per returned sample that has a substrate, so usedOids.Length counts
		// references rather than distinct substrates.
		var usedOids = samplesUsedAsSubstrate.Where(i => i.SubstrateOid.HasValue).Select(i => i.SubstrateOid!.Value).ToArray();
		var intersect = sampleOids.Intersect(usedOids).ToArray();

		if (logger.IsDebugEnabled)
		{
			logger.DebugFormat("{0} entities used as substrate in {1} cases.", intersect.Length, usedOids.Length);
		}

		// Example: if 2 of the ids serve as substrate for 5 samples, the message is formatted with
		// 2 and 5 and reported as an error.
		if (intersect.Length > 0)
		{
			string msg = string.Format(LiteralsResx.ZEntitiesUsedAsSubstrateIn1cases, intersect.Length, usedOids.Length);
			progress?.Report(new ProgressInformation(msg, Constants.ProgressInfoType.Error));
		}

		// Only input ids that were actually found as substrates are returned.
		return [.. intersect];
	}

	#endregion
}
