/*
 * Reads the Aadb2c settings from IConfiguration on every GetConfigAsync call and wraps each one in
 * its value type, filling in defaults where a key is missing. Each private getter reads one key on
 * its own, so their order only decides which failure surfaces first. No step is asynchronous, so
 * the result is returned as a completed task.
 */
using Selratia.Auth.Adapters.Configurations;
using Selratia.Auth.Entities.Configurations;
using Selratia.Auth.Entities.Configurations.ValueTypes;
using Selratia.Auth.Entities.Shared.ValueTypes;
using Microsoft.Extensions.Configuration;

namespace Selratia.Auth.Infrastructure.Configurations;

public class Aadb2cConfigurationProvider(IConfiguration configuration)
    : IAadb2cConfigurationProvider
{
    public Task<Aadb2cConfiguration> GetConfigAsync(CancellationToken ct = default)
    {
        var enabled = GetEnabled();
        var loginUrl = GetLoginUrl();
        var logoutUrl = GetLogoutUrl();
        var identifierClaimType = GetUniqueIdentifierClaimType();
        var defaultColibriUserGroups = GetDefaultColibriUserGroups();
        var folderAccessDefaultColibriUserGroup = GetFolderAccessDefaultColibriUserGroup();
        var shouldUpdateColibriUser = GetShouldUpdateColibriUser();
        
        var result = new Aadb2cConfiguration(
            enabled,
            logoutUrl,
            loginUrl,
            identifierClaimType,
            defaultColibriUserGroups,
            folderAccessDefaultColibriUserGroup,
            shouldUpdateColibriUser
        );
        
        return Task.FromResult(result);
    }

    private IsEnabled GetEnabled()
    {
        // A missing key gives null and therefore false. A value the binder cannot convert to bool
        // makes GetValue throw.
        return new IsEnabled(configuration.GetValue<bool?>("Aadb2cEnabled") ?? false);
    }

    private Aadb2cLoginUrl GetLoginUrl()
    {
        var value = configuration.GetValue<string>("Aadb2cLoginUrl") ?? "";
        // Missing, empty or blank values fall back to the relative path ".auth/login/aad". The
        // logout URL and claim type getters follow the same pattern.
        return new Aadb2cLoginUrl(string.IsNullOrWhiteSpace(value) ? ".auth/login/aad" : value);
    }

    private Aadb2cLogoutUrl GetLogoutUrl()
    {
        var value = configuration.GetValue<string>("Aadb2cLogoutUrl") ?? "";
        return new Aadb2cLogoutUrl(string.IsNullOrWhiteSpace(value) ? ".auth/logout" : value);
    }
    
    private ShouldUpdateColibriUser GetShouldUpdateColibriUser()
    {
        return new ShouldUpdateColibriUser(configuration.GetValue<bool?>("Aadb2cUpdateColibriUser") ?? false);
    }

    private FolderAccessDefaultColibriUserGroup GetFolderAccessDefaultColibriUserGroup()
    {
        // GetValue<Guid> yields Guid.Empty when the key is absent.
        var rawValue = configuration.GetValue<Guid>("Aadb2cFolderAccessDefaultColibriUserGroup");
        return new FolderAccessDefaultColibriUserGroup(rawValue);
    }

    private DefaultColibriUserGroups GetDefaultColibriUserGroups()
    {
        var rawValue = configuration.GetValue<string>("Aadb2cDefaultColibriUserGroups") ?? "";
        // Entries are comma separated. An absent key becomes "", which splits into one blank entry
        // that the filter drops, so the result is an empty list.
        var rawMembers = rawValue.Split(',');
        
        // Example: "g1, ,g2" keeps g1 and g2 in order. Guid.Empty entries are dropped before
        // wrapping, so NonEmptyGuid never throws here, and duplicates are kept.
        var result = rawMembers
            .Where(s => !string.IsNullOrWhiteSpace(s))
            .Select(i =>
            {
                // A non-blank entry that is not a Guid aborts the whole read instead of being
                // skipped.
                if (!Guid.TryParse(i, out var gr))
                    throw new Exception($"Could not parse '{i}' to Guid.");
                return gr;
            })
            .Where(j => j != Guid.Empty)
            .Select(k => new NonEmptyGuid(k))
            .ToArray();
        
        return new DefaultColibriUserGroups(result);
    }

    private UniqueIdentifierClaimType GetUniqueIdentifierClaimType()
    {
        var value = configuration.GetValue<string>("Aadb2cUniqueIdentifierClaimType") ?? "";
        return new UniqueIdentifierClaimType(string.IsNullOrWhiteSpace(value) ? "oid" : value);
    }
}
