/*
 * Looks up a user by name and encrypted password in the user database, at two depths.
 * GetShallowAsync returns only the name, while GetCompleteAsync also walks the user's groups,
 * their roles and each role's permissions and adds default group ids parsed from the user's
 * settings blob. Each call opens its own context and disposes it on return; no match yields null.
 */
using Selratia.Auth.EfCore.Adapters.Repositories;
using Selratia.Auth.EfCore.Infrastructure.Persister.Blobs;
using Selratia.Auth.EfCore.Infrastructure.Persister.ContextProviders;
using Selratia.Auth.EfCore.Infrastructure.Persister.Queries;
using Selratia.Auth.Entities.ColibriUser;
using System.Text.Json;

namespace Selratia.Auth.EfCore.Infrastructure.Repositories;

public class SelratiaUserRepository : IColibriUserRepository
{
    private IDbContextProvider dbContextProvider;

    public SelratiaUserRepository(IDbContextProvider dbContextProvider)
    {
        this.dbContextProvider = dbContextProvider;
    }

    public async Task<ShallowColibriUser?> GetShallowAsync(
        string userName, string encryptedPassword, CancellationToken cancellationToken = default)
    {
        // Both arguments must be non-empty; these ArgumentExceptions and a pre-cancelled token are
        // thrown before any context is opened.
        ArgumentException.ThrowIfNullOrWhiteSpace(userName);

        ArgumentException.ThrowIfNullOrWhiteSpace(encryptedPassword);

        cancellationToken.ThrowIfCancellationRequested();

        var selratiaUserDbContext = await dbContextProvider.CreateColibriUserContextAsync(cancellationToken);
        await using var _ = selratiaUserDbContext;
        
        var each = UserQueries.ShallowColibriUsersByNameAndPassword.Invoke(
            selratiaUserDbContext, userName, encryptedPassword).ToList();

        // No match returns null; more than one match throws InvalidOperationException outside the
        // try, so it is not wrapped.
        if (each.Count == 0)
        {
            return null;
        }

        if (each.Count != 1)
        {
            throw new InvalidOperationException($"More than one user found for '{userName}'.");
        }
        
        try
        {
            // Single cannot fail here because the count was already checked to be one.
            var entry = each.Single();
            
            return new ShallowColibriUser(entry.Name);
        }
        catch (Exception exception)
        {
            throw new Exception($"Error getting user '{userName}'.", exception);
        }
    }

    public async Task<CompleteColibriUser?> GetCompleteAsync(
        string userName, string encryptedPassword, CancellationToken cancellationToken = default)
    {
        ArgumentException.ThrowIfNullOrWhiteSpace(userName);
        
        cancellationToken.ThrowIfCancellationRequested();
        
        try
        {
            var selratiaUserDbContext = await dbContextProvider.CreateColibriUserContextAsync(cancellationToken);
            await using var _ = selratiaUserDbContext;
        
            // SingleOrDefault throws if several rows match; inside the try that surfaces as the
            // wrapped "Error getting user" exception, unlike GetShallowAsync.
            var entry = UserQueries.ColibriUsers.Invoke(
                selratiaUserDbContext, userName, encryptedPassword).SingleOrDefault();

            if (entry == null)
            {
                return null;
            }

            var defaultGroupSettings = GetDefaultGroupSettings(selratiaUserDbContext, userName);

            // Maps user to groups to roles to permissions, turning a null PermissionOid into
            // Guid.Empty; without settings the folder access group is Guid.Empty and both default
            // groups are null.
            return new CompleteColibriUser(
                entry.Name,
                entry.LanguageCode,
                entry.SelratiaUserGroupUser.Select(userGroupUser =>
                    new ColibriUserGroup(
                        userGroupUser.SelratiaUserGroupO.SelratiaUserGroupOid,
                        userGroupUser.SelratiaUserGroupO.Name,
                        userGroupUser.SelratiaUserGroupO.SelratiaUserGroupRole.Select(userGroupRole =>
                            new ColibriUserRole(
                                userGroupRole.RoleO.Name,
                                userGroupRole.RoleO.RolePermission.Select(rolePermission =>
                                    new ColibriRolePermission(
                                        rolePermission.PermissionOid ?? Guid.Empty)))))),
                defaultGroupSettings?.FolderAccessGroupOid ?? Guid.Empty,
                defaultGroupSettings?.InkMatchDefaultGroup,
                defaultGroupSettings?.EvaluationDefaultGroup);
        }
        catch (Exception exception)
        {
            throw new Exception($"Error getting user '{userName}'.", exception);
        }
    }

    /// <summary>
    /// Returns null when no settings row exists or its blob is null or whitespace; a blob holding
    /// the JSON literal null also deserializes to null. More than one settings row makes
    /// SingleOrDefault throw.
    /// </summary>
    private static GroupSettings? GetDefaultGroupSettings(Persister.Contexts.SelratiaUserDbContext selratiaUserDbContext, string userName)
    {
        var defaultGroupSettingsByUserId =
            SettingsQueries.GetDefaultGroupSettingsByUserId.Invoke(selratiaUserDbContext, userName);
            
        var groupSettings =
            defaultGroupSettingsByUserId.SingleOrDefault();
            
        var settingsBlob = groupSettings?.SettingsBlob;

        if (!string.IsNullOrWhiteSpace(settingsBlob))
        {
            return JsonSerializer.Deserialize<GroupSettings>(settingsBlob);
        }
        
        return null;
    }
}
