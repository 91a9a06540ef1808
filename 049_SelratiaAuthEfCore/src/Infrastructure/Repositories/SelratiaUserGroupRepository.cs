/*
 * Reads the groups the current caller belongs to, filtered by label. Each public method picks a
 * filter and delegates to one of two private methods that share the same path: open a fresh user
 * database context, take group ids from the current claims principal, hand them to a
 * UserGroupQueries query, and copy the streamed results into a list before the context is
 * disposed. Any failure inside that path, including a missing principal, surfaces wrapped in an
 * "Error getting groups." exception.
 */
using Selratia.Auth.Abstractions.ExternalApiV1.Interfaces;
using Selratia.Auth.Adapters.Facades;
using Selratia.Auth.EfCore.Infrastructure.Persister.ContextProviders;
using Selratia.Auth.EfCore.Infrastructure.Persister.DbModels;
using Selratia.Auth.EfCore.Infrastructure.Persister.Queries;
using Selratia.Auth.Entities.ColibriUser;
using Selratia.Auth.Infrastructure.Extensions;
using System.Security.Claims;

namespace Selratia.Auth.EfCore.Infrastructure.Repositories;

public class SelratiaUserGroupRepository : ISelratiaUserGroupRepository
{
    private IDbContextProvider dbContextProvider;
    private readonly IColibriPrincipalProvider selratiaPrincipalProvider;

    public SelratiaUserGroupRepository(
        IDbContextProvider dbContextProvider,
        IColibriPrincipalProvider selratiaPrincipalProvider)
    {
        this.dbContextProvider = dbContextProvider;
        this.selratiaPrincipalProvider = selratiaPrincipalProvider;
    }

    /// <summary>
    /// Returns groups labelled for Selratia together with groups that carry no label at all.
    /// </summary>
    public Task<IList<ColibriUserGroupAndName>> GetCurrentSelratiaGroupsAsync(
        CancellationToken ct = default)
    {
        return GetGroupsForUserLabeledSelratiaAndUnlabeledAsync(ct);
    }

    public Task<IList<ColibriUserGroupAndName>> GetCurrentInkMatchUserGroupsAsync(
        CancellationToken ct = default)
    {
        return GetGroupsForUserAsync(ColibriUserGroupLabelType.InkMatch, ct);
    }

    public Task<IList<ColibriUserGroupAndName>> GetCurrentEvaluationUserGroupsAsync(
        CancellationToken ct = default)
    {
        return GetGroupsForUserAsync(ColibriUserGroupLabelType.Evaluation, ct);
    }

    private async Task<IList<ColibriUserGroupAndName>> GetGroupsForUserAsync(
        ColibriUserGroupLabelType groupLabelType, 
        CancellationToken ct = default)
    {
        // Checked before the try, so a token that is already cancelled throws
        // OperationCanceledException unwrapped; cancellation noticed later is wrapped by the catch
        // below.
        ct.ThrowIfCancellationRequested();

        try
        {
            var selratiaUserDbContext =
                await dbContextProvider.CreateColibriUserContextAsync(ct);
            // Disposes the context when the method exits, which is why the results are copied into
            // a list before returning instead of handing back the lazy query.
            await using var _ = selratiaUserDbContext;

            // A principal that is not a ClaimsPrincipal is treated the same as none.
            var principal = selratiaPrincipalProvider.GetClaimsPrincipal() as ClaimsPrincipal;
            if (principal == null)
            {
                throw new Exception("No principal.");
            }

            // The set drops repeated group ids from the claims, e.g. claims for A, A and B give
            // {A, B}.
            var userGroups = new HashSet<Guid>();
            foreach (var guid in principal.UserGroupsFromClaims())
            {
                userGroups.Add(guid);
            }

            var entries = UserGroupQueries.GetGroupsByLabelType(
                selratiaUserDbContext, userGroups, groupLabelType);

            var result = new List<ColibriUserGroupAndName>();
            await foreach (var selratiaUserGroup in entries)
            {
                result.Add(selratiaUserGroup);
            }

            return result;
        }
        catch (Exception exception)
        {
            // Wraps every failure, including the "No principal." case and query errors, so callers
            // see the cause only as the inner exception.
            throw new Exception("Error getting groups.", exception);
        }
    }
    
    /// <summary>
    /// Same steps as GetGroupsForUserAsync; only the query differs, taking no label type and also
    /// admitting unlabelled groups.
    /// </summary>
    private async Task<IList<ColibriUserGroupAndName>> GetGroupsForUserLabeledSelratiaAndUnlabeledAsync(
        CancellationToken ct = default)
    {
        ct.ThrowIfCancellationRequested();

        try
        {
            var selratiaUserDbContext =
                await dbContextProvider.CreateColibriUserContextAsync(ct);
            await using var _ = selratiaUserDbContext;

            var principal = selratiaPrincipalProvider.GetClaimsPrincipal() as ClaimsPrincipal;
            if (principal == null)
            {
                throw new Exception("No principal.");
            }

            var userGroups = new HashSet<Guid>();
            foreach (var guid in principal.UserGroupsFromClaims())
            {
                userGroups.Add(guid);
            }

            var entries = UserGroupQueries.GetGroupsByColibriLabelTypeAndUnLabeled(
                selratiaUserDbContext, userGroups);

            var result = new List<ColibriUserGroupAndName>();
            await foreach (var selratiaUserGroup in entries)
            {
                result.Add(selratiaUserGroup);
            }

            return result;
        }
        catch (Exception exception)
        {
            throw new Exception("Error getting groups.", exception);
        }
    }
}
