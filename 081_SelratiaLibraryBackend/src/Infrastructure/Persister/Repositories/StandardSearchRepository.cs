/*
 * Looks up standard samples for the current user, either as a filtered, sorted, paged search or as
 * full details for given identifiers, and also lists standards by folder. Each public method opens
 * its own search context and builds a deferred query over samples; the search and detail paths
 * narrow it to the groups found in the caller's claims before running it. Search rows are shaped
 * by Map and detail rows by MapDetail. Before mapping, details fill in missing breakdown names
 * from their fulltone sample.
 */
using System.Collections.Generic;
using System.Linq;
using System.Security.Claims;
using System.Threading;
using System.Threading.Tasks;
using Selratia.Auth.Abstractions.ExternalApiV1.Interfaces;
using Selratia.Auth.Infrastructure.Extensions;
using Selratia.Library.Backend.Abstractions.Enums;
using Selratia.Library.Backend.Adapters.Contexts;
using Selratia.Library.Backend.Adapters.Entities.Mappings;
using Selratia.Library.Backend.Adapters.Entities.Parameters;
using Selratia.Library.Backend.Adapters.Entities.Results;
using Selratia.Library.Backend.Adapters.Repositories;
using Selratia.Library.Backend.Infrastructure.Persister.Contexts;
using System;
using Selratia.Library.Backend.Infrastructure.Persister.Models;
using Selratia.Library.Backend.Infrastructure.Persister.Queries;
using static Selratia.Library.Backend.Infrastructure.Persister.Queries.SampleQueries;
using Microsoft.EntityFrameworkCore;
namespace Selratia.Library.Backend.Infrastructure.Persister.Repositories;

/// <summary>
/// Represents a repository for executing searches with standard parameters.
/// </summary>
public class StandardSearchRepository : IStandardSearchRepository
{
	/// <summary>
	/// An instance of a service implementing IDbSearchContextProvider used to provide a DbSearchContext to the
	/// repository for its use when executing searches.
	/// </summary>
	private readonly IDbSearchContextProvider dbSearchContextProvider;
	/// <summary>
	/// An instance of a service implementing IColibriPrincipalProvider, _used to get a selratia principal to the
	/// repository for its use when the user parameters.
	/// </summary>
	private readonly IColibriPrincipalProvider claimsPrincipalProvider;

	/// <summary>
	/// Initializes a new instance of the <see cref="StandardSearchRepository"/> class.
	/// </summary>
	/// <param name="dbSearchContextProvider">
	/// An instance of an implementation of <see cref="IDbSearchContextProvider"/> used to provide a DbSearchContext
	/// to the repository.
	/// </param>
	/// <param name="claimsPrincipalProvider">
	/// An instance of an implementation of <see cref="IColibriPrincipalProvider"/> used to provide an instance of
	/// SelratiaPrincipal to the repository.
	/// </param>
	public StandardSearchRepository(
		IDbSearchContextProvider dbSearchContextProvider,
		IColibriPrincipalProvider claimsPrincipalProvider)
	{
		this.dbSearchContextProvider = dbSearchContextProvider;
		this.claimsPrincipalProvider = claimsPrincipalProvider;
	}

	/// <summary>
	/// Executes a search for standards.
	/// </summary>
	/// <param name="standardSearchParameters">
	/// A <see cref="StandardSearchParameters"/> containing the specific input parameters of the standard-search
	/// operation.
	/// </param>
	/// <returns>
	/// A <see cref="Task{TResult}"/> containing the result of the operation in a <see cref="PagedList{TEntity}"/>.
	/// The TEntity is <see cref="StandardSearchResult"/>.
	/// </returns>
	public Task<PagedList<StandardSearchResult>> SearchStandardsAsync(StandardSearchParameters standardSearchParameters)
	{
		// A new context is created per search; the query built on it stays deferred until
		// ToPagedListAsync runs it, so the context must still be usable when the returned task
		// completes.
		DbSearchContext ctx = this.dbSearchContextProvider.CreateDbSearchContext();
		IQueryable<Sample> query = ctx.Sample;

		// Only samples with one of these three discriminator values are searched here; breakdown
		// samples are not among them.
		SearchByDiscriminators(ref query, ["Standard", "MasterStandard", "DependentStandard"]);

		if (standardSearchParameters.OnlyWithSpectrum)
		{
			DiscardIfWithoutSpectrum(ref query);
		}

		if (standardSearchParameters.IncludeSpectra)
		{
			IncludeSpectrum(ref query);
		}

		// Ordering is composed before the filters, but because the query is deferred, all steps
		// become one query and the later filters still apply to the whole set.
		Order(ref query, standardSearchParameters.SortingKey, standardSearchParameters.SortDescending);

		SearchOlderThanModificationDate(ref query, standardSearchParameters.ModificationDateStart);
		SearchYoungerThanModificationDate(ref query, standardSearchParameters.ModificationDateEnd);
		SearchOlderThanCreationDate(ref query, standardSearchParameters.CreationDateStart);
		SearchYoungerThanCreationDate(ref query, standardSearchParameters.CreationDateEnd);
		SearchByName(ref query, standardSearchParameters.Name);
		SearchById(ref query, standardSearchParameters.Id);
		SearchByStatus(ref query, standardSearchParameters.Status);
		SearchByProperties(ref query, standardSearchParameters.CustomProperties);
		SearchByLabBoundaries(ref query, standardSearchParameters.LabBoundaries);
		SearchBySubstrate(ref query, standardSearchParameters.SubstrateOid);
		SearchByFolder(ref query, standardSearchParameters.FolderOid);

		// A missing principal throws a plain Exception; no database query has run yet at this
		// point.
		if (this.claimsPrincipalProvider.GetClaimsPrincipal() is not ClaimsPrincipal claimsPrincipal)
			throw new Exception("No claims principal");
		// The HashSet removes duplicate group ids read from the claims before they reach the
		// access filter.
		SearchByGroupAccess(ctx, ref query, new HashSet<Guid>(claimsPrincipal.UserGroupsFromClaims()));

		// Paging and execution happen in ToPagedListAsync, using the page number and page size
		// exactly as the caller sent them.
		return PagedList<StandardSearchResult>.ToPagedListAsync
			(
				SelectStandardSearchResult(ref query),
				standardSearchParameters.PageNumber,
				standardSearchParameters.PageSize
			);
	}

	private IQueryable<StandardSearchResult> SelectStandardSearchResult(ref IQueryable<Sample> samples) => samples
		.Select(sample => Map(sample))
		.AsNoTracking();

	/// <summary>
	/// When Status is null, StatusEnum falls back to the enum's zero value, and Measurements stays
	/// null whenever the loaded sample has no SampleSpectrum.
	/// </summary>
	private static StandardSearchResult Map(Sample sample) => new()
	{
		Oid = sample.SampleOid,
		Name = sample.Name,
		Id = sample.Id,
		ColorPreview = sample.ColorPreview,
		StatusEnum = (LifeCycleStatusEnum?)sample.Status ?? default,
		CieL = sample.L,
		CieA = sample.A,
		CieB = sample.B,
		CieC = sample.C,
		CieH = sample.H,
		Contrast = sample.Contrast,
		CreationDate = sample.CreationDate,
		ModificationDate = sample.ModificationDate,
		Measurements = sample.SampleSpectrum == null ? null : SpectrumMap.PersisterToDetails(sample.SampleSpectrum)
	};

	/// <summary>
	/// Substrate is built whenever BackingSampleOid is set, even if BackingSampleO was not loaded;
	/// then its name, id and preview are null and CreationDate is DateTime.MinValue.
	/// </summary>
	private static StandardDetail MapDetail(Sample sample) => new()
	{
		Oid = sample.SampleOid,
		Name = sample.Name,
		Id = sample.Id,
		ColorPreview = sample.ColorPreview,
		StatusEnum = (LifeCycleStatusEnum?)sample.Status ?? default,
		CieL = sample.L,
		CieA = sample.A,
		CieB = sample.B,
		CieC = sample.C,
		CieH = sample.H,
		Contrast = sample.Contrast,
		CreationDate = sample.CreationDate,
		ModificationDate = sample.ModificationDate,
		Substrate = sample.BackingSampleOid is null ? null : new SubstrateDetail
		{
			Oid = (Guid)sample.BackingSampleOid,
			Name = sample.BackingSampleO?.Name,
			Id = sample.BackingSampleO?.Id,
			ColorPreview = sample.BackingSampleO?.ColorPreview,
			CreationDate = sample.BackingSampleO?.CreationDate ?? DateTime.MinValue,
			ModificationDate = sample.BackingSampleO?.ModificationDate,
		},
		FulltoneSampleOid = sample.FulltoneSampleOid,
		BreakdownLevel = sample.BreakdownLevel,
		Measurements = sample.SampleSpectrum == null ? null : SpectrumMap.PersisterToDetails(sample.SampleSpectrum),
		OffsetL = sample.OffsetL,
		OffsetA = sample.OffsetA,
		OffsetB = sample.OffsetB,
		OffsetGloss = sample.OffsetGloss
	};

	/// <inheritdoc />
	public async Task<StandardDetail?> GetDetailsAsync(Guid oid) => (await GetDetailsAsync([oid]))
		.FirstOrDefault();

	/// <inheritdoc />
	public async Task<IList<StandardDetail>> GetDetailsAsync(IList<Guid> oids)
	{
		// Duplicate oids collapse here, so each requested sample appears at most once, and results
		// follow database order rather than input order.
		var sampleOids = new HashSet<Guid>(oids);

		DbSearchContext ctx = this.dbSearchContextProvider.CreateDbSearchContext();
		// The includes load the backing sample and the spectrum chain with its conditions, so
		// MapDetail can fill Substrate and Measurements.
		IQueryable<Sample> query = ctx.Sample
			.AsNoTracking()
			.Include(s => s.BackingSampleO)
			.Include(s => s.SampleSpectrum)
			.ThenInclude(s => s.Spectrum)
			.ThenInclude(s => s.SpectrumConditions)
            .Where(i => sampleOids.Contains(i.SampleOid));

		if (this.claimsPrincipalProvider.GetClaimsPrincipal() is not ClaimsPrincipal claimsPrincipal)
		{
			throw new Exception("No claims principal");
		}

		// The group-access filter applies only to this first query; breakdown rows are added
		// afterwards on a different rule.
		SearchByGroupAccess(ctx, ref query, new HashSet<Guid>(claimsPrincipal.UserGroupsFromClaims()));

		List<Sample> sampleList = await query.ToListAsync(default);
		HashSet<Guid> alreadyIn = new(sampleList.Select(i => i.SampleOid));
		// Requested breakdown samples are fetched without the group filter and without the
		// includes. They are kept only when their fulltone already passed access; a null fulltone
		// becomes Guid.Empty. For example, requesting a fulltone A and its breakdown B returns B
		// when A is allowed, even if B's own groups would exclude it. The final Where drops any B
		// already present from the first query.
		sampleList.AddRange((await ctx.Sample.AsNoTracking().Where(s => s.Discriminator == "Breakdown" && sampleOids.Contains(s.SampleOid) && alreadyIn.Contains(s.FulltoneSampleOid ?? Guid.Empty)).ToListAsync(default)).Where(b => !alreadyIn.Contains(b.SampleOid)).ToArray());

		foreach (Sample sample in sampleList)
		{
			// Each sample may trigger one more query, run one after another, to look up its
			// fulltone's name.
			await ProvideDefaultNameToHalfToneAsync(sample, ctx.Sample.AsNoTracking());
		}
		return sampleList
			.Select(i => MapDetail(i))
			.ToList();
	}

	/// <inheritdoc />
	public async Task<List<StandardLibraryResult>> GetByFolderAsync(Guid folderOid, CancellationToken ct = default)
	{
		// The using disposes the context when the method returns, so every result must be copied
		// into the list before that happens.
		using var ctx = this.dbSearchContextProvider.CreateDbSearchContext();
		IAsyncEnumerable<StandardLibraryResult> query = GetStandardsByFolderQuery.Invoke(ctx, folderOid);
		var standardLibraryResults = new List<StandardLibraryResult>();
		// The results are streamed and buffered into the list, because enumerating after disposal
		// would fail.
		await foreach (StandardLibraryResult result in query)
		{
			standardLibraryResults.Add(result);
		}
		return standardLibraryResults;
	}

	private static async Task ProvideDefaultNameToHalfToneAsync(Sample sample, IQueryable<Sample> samples)
	{
		// Only unnamed or whitespace-named samples that have both a breakdown level and a fulltone
		// id are renamed.
		if (string.IsNullOrWhiteSpace(sample.Name) && sample.BreakdownLevel is not null && sample.FulltoneSampleOid is not null)
		{
			// SingleOrDefaultAsync throws if more than one row matches and returns null if none
			// does; in that case the name stays blank.
			Sample? fulltone = await samples.SingleOrDefaultAsync(i => i.SampleOid == sample.FulltoneSampleOid);
			if (fulltone?.Name != null && !string.IsNullOrWhiteSpace(fulltone.Name))
			{
				// The change is made only to the untracked object in memory. For example, a
				// fulltone named "Cyan" with BreakdownLevel 50 gives the name "Cyan 50%".
				sample.Name = $"{fulltone.Name} {sample.BreakdownLevel}%";
			}
		}
	}
}
