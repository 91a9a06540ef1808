/*
 * Resolves the user group Guid under which templates are stored for the current user. Results are
 * cached at two levels: first in the per-scope IUserGroupScope, then in IMemoryCache for 30
 * seconds, keyed by platform and user oid. On a cache miss, the user's token group oids are
 * intersected with the groups the external platform returns by label. The group with the first
 * name in ordinal order is then chosen.
 */
using System.Linq;
using Selvera.Evaluation.Application.ExternalServices.Interfaces;
using Selvera.Evaluation.Common;
using Selvera.Evaluation.Domain.Interfaces.Providers;
using Microsoft.Extensions.Caching.Memory;
using Selvera.Evaluation.Application.Services.Interfaces;
using Microsoft.Extensions.Logging;

namespace Selvera.Evaluation.Application.Services;

public class UserGroupService : IUserGroupService
{
    private static readonly TimeSpan CacheDuration = TimeSpan.FromSeconds(30);

    private readonly IExternalPlatformService _externalPlatformService;
    private readonly ITokenClaimsProvider _tokenClaimsProvider;
    private readonly ISettingsServiceProvider _settingsServiceProvider;
    private readonly IMemoryCache _cache;
    private readonly IUserGroupScope _userGroupScope;
    private readonly ILogger<UserGroupService> _logger;
    private const string EvaluationGroupPrefix = "_Evaluation";

    public UserGroupService(
        IExternalPlatformService externalPlatformService,
        ITokenClaimsProvider tokenClaimsProvider,
        ISettingsServiceProvider settingsServiceProvider,
        IMemoryCache cache,
        IUserGroupScope userGroupScope,
        ILogger<UserGroupService> logger)
    {
        _externalPlatformService = externalPlatformService;
        _tokenClaimsProvider = tokenClaimsProvider;
        _settingsServiceProvider = settingsServiceProvider;
        _cache = cache;
        _userGroupScope = userGroupScope;
        _logger = logger;
    }

    public async Task<Guid> ResolveUserGroupOidAsync(CancellationToken ct)
    {
        // The value is kept in the scope once resolved; across scopes it is cached
        // per platform and user for CacheDuration.
        if (_userGroupScope.GroupOid is { } cachedThis)
        {
            return cachedThis;
        }

        var userId = _tokenClaimsProvider.GetUserOid();
        var cacheKey = $"evaluation-user-group:{_settingsServiceProvider.GetPlatform()}:{userId}";

        // The factory runs only on a miss, and its result, including Guid.Empty when no group
        // matched, is cached for the full duration.
        var resolved = await _cache.GetOrCreateAsync(cacheKey, async entry =>
        {
            entry.AbsoluteExpirationRelativeToNow = CacheDuration;
            return await GetEvaluationGroupOidAsync(ct);
        });

        // Storing the value in the scope means later calls in the same scope return before the
        // token or cache is read.
        _userGroupScope.GroupOid = resolved;
        return resolved;
    }

    private async Task<Guid> GetEvaluationGroupOidAsync(CancellationToken ct)
    {
        var tokenGroupOids = _tokenClaimsProvider.GetUserGroupOids().ToHashSet();

        // The groups that carry the evaluation label.
        var labelledGroups = (await _externalPlatformService.GetUserGroupsByLabelAsync(ct)).ToList();

        // Pick the first labelled group whose oid the user actually has. `OrderBy(Name)`
        // makes the pick deterministic when a user has multiple labelled groups:
        // alphabetically-first labelled name wins.
        var evaluationGroup = labelledGroups
            .Where(x => tokenGroupOids.Contains(x.UserGroupOid))
            .OrderBy(x => x.Name, StringComparer.Ordinal)
            .FirstOrDefault();

        if (evaluationGroup is null)
        {
            _logger.LogError(
                "User {UserOid} has no labelled evaluation group in token groups: {TokenGroupOids}, labelled groups: {LabelledGroups}",
                _tokenClaimsProvider.GetUserOid(),
                string.Join(", ", tokenGroupOids),
                string.Join(", ", labelledGroups.Select(x => x.Name)));
        }

        // When nothing matches, the error is logged and Guid.Empty is returned rather than an
        // exception being thrown.
        return evaluationGroup?.UserGroupOid ?? Guid.Empty;
    }
}
