/*
 * Searches recipe results visible to the current user. A query over the context's results is kept
 * to rows in recipe folders and to the user's groups. Each search parameter is then applied as a
 * filter through a ref helper. The rows are projected into RecipeSearchResult and paged. A
 * per-call include dictionary, all false at first, is passed to the property, Lab and viscosity
 * filters and then read by the projection. The projection fills target Lab and viscosity values
 * only when the matching flags are true.
 */
using System.Linq.Expressions;
using System.Security.Claims;
using Selratia.Auth.Abstractions.ExternalApiV1.Interfaces;
using Selratia.Auth.Infrastructure.Extensions;
using Selratia.Library.Backend.Adapters.Contexts;
using Selratia.Library.Backend.Adapters.Entities.Parameters;
using Selratia.Library.Backend.Adapters.Entities.Results;
using Selratia.Library.Backend.Adapters.Repositories;
using Selratia.Library.Backend.Infrastructure.Persister.IncludeEnums;
using Selratia.Library.Backend.Infrastructure.Persister.Models;
using Selratia.Library.Backend.Infrastructure.Persister.Queries;
using Microsoft.EntityFrameworkCore;

namespace Selratia.Library.Backend.Infrastructure.Persister.Repositories;

/// <summary>
/// Implementation of the <see cref="IRecipeSearchRepository"/> to search for Recipes in the database
/// </summary>
public class RecipeSearchRepository : IRecipeSearchRepository
{
    private readonly IExtendedReadOnlyContextProvider extendedReadOnlyContextProvider;

    private readonly IColibriPrincipalProvider claimsPrincipalProvider;

    public RecipeSearchRepository(IExtendedReadOnlyContextProvider extendedReadOnlyContextProvider, IColibriPrincipalProvider claimsPrincipalProvider)
    {
        this.extendedReadOnlyContextProvider = extendedReadOnlyContextProvider;
        this.claimsPrincipalProvider = claimsPrincipalProvider;
    }

    public Task<PagedList<RecipeSearchResult>> SearchRecipesAsync(RecipeSearchParameters recipeSearchParameters)
    {
        // A fresh dictionary is built on every call, so flags set during one search cannot carry
        // over to the next.
        var includes = CreateIncludeDictionary();

        var context = extendedReadOnlyContextProvider.GetExtendedReadOnlyContext();
        // The explicit IQueryable type lets the variable be passed by ref to the helpers, which
        // expect exactly that type.
        IQueryable<Result> query = context.Result;

        ResultQueries.FilterOnlyResultsInRecipeFolders(ref query);

        // The principal is needed before the access filter; a null or non-ClaimsPrincipal value
        // throws here.
        var claimsPrincipal = claimsPrincipalProvider.GetClaimsPrincipal() as ClaimsPrincipal ?? throw new Exception("No claims principal");

        ResultQueries.SearchByGroupAccess(context, ref query, claimsPrincipal.UserGroupsFromClaims().ToHashSet());

        ResultQueries.SearchOlderThanModificationDate(ref query, recipeSearchParameters.ModificationDateStart);
        ResultQueries.SearchYoungerThanModificationDate(ref query, recipeSearchParameters.ModificationDateEnd);
        ResultQueries.SearchOlderThanCreationDate(ref query, recipeSearchParameters.CreationDateStart);
        ResultQueries.SearchYoungerThanCreationDate(ref query, recipeSearchParameters.CreationDateEnd);

        ResultQueries.SearchByName(ref query, recipeSearchParameters.Name);
        ResultQueries.SearchById(ref query, recipeSearchParameters.Id);
        ResultQueries.SearchByStatus(ref query, recipeSearchParameters.Status);

        ResultQueries.SearchByProperties(context, ref query, includes, recipeSearchParameters.CustomProperties);
        ResultQueries.SearchByLabBoundaries(ref query, includes, recipeSearchParameters.LabBoundaries);
        ResultQueries.SearchHigherThanViscosity(ref query, includes, recipeSearchParameters.MinViscosity);
        ResultQueries.SearchLowerThanViscosity(ref query, includes, recipeSearchParameters.MaxViscosity);

        // This filter is applied after all the others, so it works on the already narrowed query.
        ResultQueries.FilterForOnlyLastSequenceRow(ref query, recipeSearchParameters.SearchOnLast);

        // The projection is built before paging, and the page number and size are passed unchanged
        // to ToPagedListAsync.
        return PagedList<RecipeSearchResult>.ToPagedListAsync(SelectRecipeSearchResults(query, includes), recipeSearchParameters.PageNumber, recipeSearchParameters.PageSize);
    }

    public Task<List<RecipeSearchResult>> GetRecipesByOidsAsync(IEnumerable<Guid> oids)
    {
        var oidList = oids.ToList();

        // An empty input returns at once without reading the context or the claims principal, so
        // no missing-principal exception arises in that case.
        if (!oidList.Any())
        {
            return Task.FromResult(new List<RecipeSearchResult>());
        }

        // No helper in this method receives the dictionary, so every flag stays false. CieL, CieA,
        // CieB and Viscosity therefore come back null for each result.
        var includes = CreateIncludeDictionary();

        var context = extendedReadOnlyContextProvider.GetExtendedReadOnlyContext();
        // Building a set removes repeated oids before they are used in the query filter.
        var oidsHashSet = new HashSet<Guid>(oidList);

        // Where returns an IQueryable, so var already has the type the ref helpers need.
        var query = context.Result.Where(r => oidsHashSet.Contains(r.ResultOid));

        ResultQueries.FilterOnlyResultsInRecipeFolders(ref query);

        var claimsPrincipal = claimsPrincipalProvider.GetClaimsPrincipal() as ClaimsPrincipal ?? throw new Exception("No claims principal");

        ResultQueries.SearchByGroupAccess(context, ref query, claimsPrincipal.UserGroupsFromClaims().ToHashSet());

        var result = SelectRecipeSearchResults(query, includes);
        // The task from ToListAsync is returned directly without await.
        return result.ToListAsync();
    }

    private static IQueryable<RecipeSearchResult> SelectRecipeSearchResults(IQueryable<Result> results, IDictionary<ResultIncludes, bool> includes)
    {
        // Each optional value is null when its flag is false or the target sample is missing. For
        // example, with TargetLab true and TargetSampleO null, CieL is null.
        return results.Select(result => new RecipeSearchResult
        {
            Sequence = result.Sequence,
            Name = result.Name,
            Oid = result.ResultOid,
            StandardSampleOid = result.StandardSampleOid,
            Id = result.ResultCode,
            CieL = includes[ResultIncludes.TargetLab] && result.TargetSampleO != null ? result.TargetSampleO.L : null,
            CieA = includes[ResultIncludes.TargetLab] && result.TargetSampleO != null ? result.TargetSampleO.A : null,
            CieB = includes[ResultIncludes.TargetLab] && result.TargetSampleO != null ? result.TargetSampleO.B : null,
            CreationDate = result.CreationDate,
            ModificationDate = result.ModificationDate,
            Viscosity = includes[ResultIncludes.TargetViscosity] && result.TargetSampleO != null ? result.TargetSampleO.Viscosity : null,
        });
    }

    private static Dictionary<ResultIncludes, bool> CreateIncludeDictionary()
    {
        // Every ResultIncludes value gets an entry, so the projection's indexer lookups always
        // find a key.
        return Enum.GetValues(typeof(ResultIncludes)).Cast<ResultIncludes>().ToDictionary(e => e, e => false);
    }
}
