/*
 * Builds Power BI embedding configurations for reports and dashboards, and checks that the
 * configured report can be reached. Each public path gets an app-only access token through the
 * MSAL client-credentials flow and wraps it in a PowerBIClient. It then confirms that the group
 * and the report or dashboard exist, asks Power BI for a view-level embed token, and packs URL,
 * token and expiry into an EmbeddingConfig. The ByDefaults methods and IsReportAvailableAsync
 * first load settings from the repository and pass them through CheckPowerBiSettings. Each call
 * builds its own client and token, and no state is kept between calls beyond the injected
 * dependencies.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Selratia.Domain.Exceptions;
using Selratia.Domain.Extensions;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.PowerBi;
using Selratia.Domain.RepositoryExtensions.Settings;
using Selratia.Framework.DependencyInjection;
using Selratia.Localization.Abstractions;
using Microsoft.Identity.Client;
using Microsoft.PowerBI.Api;
using Microsoft.PowerBI.Api.Models;

namespace Selratia.Services.Legacy.PowerBi;

public class PowerBiService : IPowerBiService
{
    private readonly IColibriLoggerSingleton logger;
    private readonly ISettingsRepository settingsRepository;
    /// <summary>
    /// Used to resolve IUserState on demand; every use calls Create again rather than holding one
    /// instance.
    /// </summary>
    private readonly IObjectFactory objectFactory;

    public PowerBiService(IColibriLoggerSingleton logger, ISettingsRepository settingsRepository, IObjectFactory objectFactory)
    {
        this.logger = logger;
        this.settingsRepository = settingsRepository;
        this.objectFactory = objectFactory;
    }

    /// <summary>
    /// Never returns false: a missing group or report surfaces as an exception, so the (true, "")
    /// result means both lookups succeeded.
    /// </summary>
    public async Task<Tuple<bool, string>> IsReportAvailableAsync(CancellationToken cancellationToken)
    {
        var powerBiSettings = await settingsRepository.GetPowerBiSettingsAsync(cancellationToken).ConfigureAwait(false);
        CheckPowerBiSettings(powerBiSettings);

        var groupId = powerBiSettings.DefaultGroupId;
        var reportId = powerBiSettings.DefaultReportId;
        var authorityUri = powerBiSettings.AuthorityUri;
        var applicationId = powerBiSettings.ApplicationId;
        var applicationSecret = powerBiSettings.ApplicationSecret;
        var scope = GetScopeFromResourceUrl(powerBiSettings.ResourceUrl);

        var client = await CreatePowerBiClientAsync(powerBiSettings.ApplicationUrl, applicationId, applicationSecret, authorityUri, scope).ConfigureAwait(false);

        // The group must be among the groups the app token can list; a group the service principal
        // has no access to is reported as not matching.
        if (await FindGroupOfPbiClientAsync(client, groupId).ConfigureAwait(false) == null)
        {
            logger.WarnFormat("! CreateReportEmbeddingConfig uri:{0} applicationId:{1} group: {2}->not found in {3}",
                authorityUri, applicationId, groupId, client);
            throw new Exception($"GroupId from settings '{groupId}' doesn't match to any groups");
        }

        // Called only for its exception when the report is absent; the returned report is
        // discarded.
        await GetReportInGroupAsync(groupId, reportId, client, cancellationToken);

        return new Tuple<bool, string>(true, "");
    }

    /// <summary>
    /// Guid.Empty counts as missing for the two ids, while strings are only checked for null, so an
    /// empty string passes. DefaultDashboardId is not checked here.
    /// </summary>
    private static bool ValidatePowerBiConfig(PowerBiSettings powerBiSettings)
    {
        return powerBiSettings.DefaultGroupId != Guid.Empty
               && powerBiSettings.DefaultReportId != Guid.Empty
               && powerBiSettings.AuthorityUri != null
               && powerBiSettings.ApplicationUrl != null
               && powerBiSettings.ApplicationId != null
               && powerBiSettings.ApplicationSecret != null
               && powerBiSettings.ResourceUrl != null;
    }

    /// <summary>
    /// Steps are token and client, then report lookup in the group, then embed token with an RLS
    /// identity. If the service rejects the identity, it retries once without one.
    /// </summary>
    public async Task<EmbeddingConfig> CreateReportEmbeddingConfigAsync(
        string applicationId, string applicationUrl, Guid groupId, Guid reportId, bool useUserId,
        string authorityUri, string applicationSecret, string resourceUrl, CancellationToken cancellationToken = default)
    {
        logger.DebugFormat("CreateReportEmbeddingConfig group: {0}->{1}", groupId, reportId);

        var scope = GetScopeFromResourceUrl(resourceUrl);
        var client = await CreatePowerBiClientAsync(applicationUrl, applicationId, applicationSecret, authorityUri, scope).ConfigureAwait(false);

        var report = await GetReportInGroupAsync(groupId, reportId, client, cancellationToken).ConfigureAwait(false);

        // GetRlsIdentity can throw before any token request when useUserId is false and the user
        // has no usable default group.
        var tokenRequest = CreateTokenRequest(report, GetRlsIdentity(useUserId));
        EmbedToken embedToken;
        try
        {
            embedToken = await client.Reports.GenerateTokenInGroupAsync(groupId, report.Id, tokenRequest, cancellationToken: cancellationToken).ConfigureAwait(false);
        }
        catch (Azure.RequestFailedException e)
        {
            logger.Debug(e);
            // A dataset without row-level security rejects an effective identity. Matching this
            // message text triggers a second request with no identity; any other failure is
            // rethrown unchanged.
            if (e.Message.Contains($"shouldn't have effective identity"))
            {
                tokenRequest = CreateTokenRequest(report);
                embedToken = await client.Reports.GenerateTokenInGroupAsync(groupId, report.Id, tokenRequest, cancellationToken: cancellationToken).ConfigureAwait(false);
            }
            else throw;
        }

        if (embedToken == null)
        {
            var message = $"Failed to generate embed token. {groupId} / {report.Id}";
            logger.WarnFormat("! CreateReportEmbeddingConfig : {0}", message);
            throw new Exception(message);
        }

        // The id passed in is used rather than report.Id; both are equal because
        // GetReportInGroupAsync matched on it. Expiration.DateTime drops the offset of the
        // DateTimeOffset.
        var embeddingConfig = new EmbeddingConfig(
            reportId,
            embedUrl: report.EmbedUrl,
            token: embedToken.Token,
            tokenId: embedToken.TokenId,
            elemType: "report",
            expiration: embedToken.Expiration.DateTime
        );

        logger.DebugFormat("CreateReportEmbeddingConfig {0} {1} {2}min to expiration",
            embeddingConfig.EmbedUrl, embeddingConfig.TokenId, embeddingConfig.MinutesToExpiration);

        return embeddingConfig;
    }

    /// <summary>
    /// With useUserId the username is the current user id under role "Security"; otherwise it is
    /// the user's default group OID under role "All".
    /// </summary>
    private PbiIdentity GetRlsIdentity(bool useUserId)
    {
        PbiIdentity identity;
        if (useUserId)
        {
            identity = new PbiIdentity(objectFactory.Create<IUserState>().GetUserId(), "Security");
        }
        else
        {
            identity = new PbiIdentity(GetDefaultColibriUserGroup(), "All");
        }

        return identity;
    }

    /// <summary>
    /// The identity is attached only when given and IsValid() holds. Its dataset list gets the
    /// report's dataset so the RLS roles apply to that dataset; without an identity a plain view
    /// request for the dataset is returned.
    /// </summary>
    private static GenerateTokenRequest CreateTokenRequest(Microsoft.PowerBI.Api.Models.Report report, PbiIdentity identity = null)
    {
        EffectiveIdentity effectiveIdentity = null;
        if (identity != null && identity.IsValid())
        {
            effectiveIdentity = new EffectiveIdentity
            {
                Username = identity.Username
            };
            foreach (var role in identity.Roles)
            {
                effectiveIdentity.Roles.Add(role);
            }

            effectiveIdentity.Datasets.Add(report.DatasetId);
        }

        if (effectiveIdentity == null)
        {
            return new GenerateTokenRequest
            {
                AccessLevel = TokenAccessLevel.View,
                DatasetId = report.DatasetId,
            };
        }

        return new GenerateTokenRequest(
            TokenAccessLevel.View,
            report.DatasetId,
            effectiveIdentity);
    }

    /// <summary>
    /// Throws when the user is not in the default group or the OID is Guid.Empty. With an empty OID
    /// the membership check runs first, then the Empty test still rejects it.
    /// </summary>
    private string GetDefaultColibriUserGroup()
    {
        var defaultGroupOid = objectFactory.Create<IUserState>().GetFolderAccessDefaultGroupOid(logger);
        if (!objectFactory.Create<IUserState>().IsInColibriGroup(defaultGroupOid) || defaultGroupOid == Guid.Empty)
        {
            var userId = objectFactory.Create<IUserState>().GetUserId();
            logger.WarnFormat("CreateReportEmbeddingConfigAsync defaultGroupOid: {0} -> \nCan't display data analytics because the user has no default group specified. \nContact your administrator to assign a default group to the user. \nUser: {1}", defaultGroupOid, userId);
            throw new Exception($"{LiteralsResx.PowerBiNoDefaultGroupException} {userId}");
        }

        var groupOid = defaultGroupOid.ToString();
        logger.DebugFormat("CreateReportEmbeddingConfigAsync defaultGroupOid: {0}", groupOid);

        return groupOid;
    }

    /// <summary>
    /// Loads every report in the group and picks the first with a matching id; a miss is logged and
    /// thrown, never returned as null.
    /// </summary>
    private async Task<Microsoft.PowerBI.Api.Models.Report> GetReportInGroupAsync(Guid groupId, Guid reportId, PowerBIClient client, CancellationToken cancellationToken)
    {
        Microsoft.PowerBI.Api.Models.Reports reports = await client.Reports.GetReportsInGroupAsync(groupId, cancellationToken: cancellationToken).ConfigureAwait(false);
        logger.DebugFormat("CreateReportEmbeddingConfig group: {0}->nr reports {1}", groupId, reports.Value.Count);

        var report = reports.Value.FirstOrDefault(r => r.Id == reportId);
        if (report != null)
        {
            return report;
        }

        logger.WarnFormat("! CreateReportEmbeddingConfig reportId: {0}->not found", reportId);
        throw new Exception($"PowerBi Group {groupId} has no report {reportId}");
    }

    /// <summary>
    /// Settings problems throw before the try block, so those exceptions reach the caller without
    /// being logged here. Failures inside are logged and rethrown with the original stack.
    /// </summary>
    public async Task<EmbeddingConfig> CreateReportEmbeddingConfigByDefaultsAsync(CancellationToken cancellationToken)
    {
        var powerBiSettings = await settingsRepository.GetPowerBiSettingsAsync(cancellationToken).ConfigureAwait(false);
        CheckPowerBiSettings(powerBiSettings);
        try
        {
            return await CreateReportEmbeddingConfigAsync(
                powerBiSettings.ApplicationId,
                powerBiSettings.ApplicationUrl,
                powerBiSettings.DefaultGroupId,
                powerBiSettings.DefaultReportId,
                powerBiSettings.UseUserId,
                powerBiSettings.AuthorityUri,
                powerBiSettings.ApplicationSecret,
                powerBiSettings.ResourceUrl,
                cancellationToken
            );
        }
        catch (ArgumentNullException e)
        {
            logger.Error("CreateReportEmbeddingConfigByDefaults ArgumentNullException -> missing settings", e);
            throw;
        }
        catch (Exception e)
        {
            logger.Error("CreateReportEmbeddingConfigByDefaults", e);
            throw;
        }
    }

    /// <summary>
    /// A null settings object and a failed validation raise different exception types, so callers
    /// can tell absent configuration from incomplete configuration.
    /// </summary>
    private static void CheckPowerBiSettings(PowerBiSettings powerBiSettings)
    {
        if (powerBiSettings == null)
        {
            throw new MissingPowerBiConfigurationException();
        }

        if (!ValidatePowerBiConfig(powerBiSettings))
        {
            throw new InvalidPowerBiConfigurationException();
        }
    }

    /// <summary>
    /// Unlike the report path, this takes no cancellation token and sends no RLS identity, so the
    /// embed token is plain view access to the dashboard.
    /// </summary>
    public async Task<EmbeddingConfig> CreateDashboardEmbeddingConfigAsync(Guid groupId, string applicationUrl, Guid dashboardId,
        string authorityUri, string applicationSecret, string resourceUrl, string applicationId)
    {
        logger.DebugFormat("CreateDashboardEmbeddingConfig group: {0}->{1}", groupId, dashboardId);

        var scope = GetScopeFromResourceUrl(resourceUrl);
        var client = await CreatePowerBiClientAsync(applicationUrl, applicationId, applicationSecret, authorityUri, scope).ConfigureAwait(false);

        if (await FindGroupOfPbiClientAsync(client, groupId).ConfigureAwait(false) == null)
        {
            var message = $"GroupId from settings '{groupId}' doesn't match to any groups of the user";
            logger.WarnFormat("! CreateDashboardEmbeddingConfig : {0}", message);
            throw new Exception(message);
        }

        Microsoft.PowerBI.Api.Models.Dashboards dashboards = await client.Dashboards.GetDashboardsInGroupAsync(groupId).ConfigureAwait(false);
        Microsoft.PowerBI.Api.Models.Dashboard dashboard = null;
        // The loop does not stop at a match and keeps the last dashboard with the id; with unique
        // ids this is the one match.
        foreach (var board in dashboards.Value)
        {
            if (board.Id == dashboardId)
            {
                dashboard = board;
            }
        }

        if (dashboard == null)
        {
            var message = $"PowerBi Group {groupId} has no dashboard {dashboardId}";
            logger.WarnFormat("! CreateDashboardEmbeddingConfig : {0}", message);
            throw new Exception(message);
        }

        // View is the only level requested; the token never grants edit rights.
        const TokenAccessLevel accessLevel = TokenAccessLevel.View;
        var generateTokenRequestParameters = new GenerateTokenRequest
        {
            AccessLevel = accessLevel
        };

        EmbedToken embedToken = await client.Dashboards.GenerateTokenInGroupAsync(groupId, dashboardId, generateTokenRequestParameters)
            .ConfigureAwait(false);
        if (embedToken == null)
        {
            var message = $"Failed to generate embed token. {groupId} / {dashboardId}";
            logger.WarnFormat("! CreateDashboardEmbeddingConfig : {0}", message);
            throw new Exception(message);
        }

        var embeddingConfig = new EmbeddingConfig(
            dashboardId,
            embedUrl: dashboard.EmbedUrl,
            token: embedToken.Token,
            tokenId: embedToken.TokenId,
            elemType: "dashboard",
            expiration: embedToken.Expiration.DateTime
        );

        logger.DebugFormat("CreateDashboardEmbeddingConfig {0} {1} {2}min to expiration",
            embeddingConfig.EmbedUrl, embeddingConfig.TokenId, embeddingConfig.MinutesToExpiration);

        return embeddingConfig;
    }

    public async Task<EmbeddingConfig> CreateDashboardEmbeddingConfigByDefaultsAsync(CancellationToken cancellationToken)
    {
        var powerBiSettings = await settingsRepository.GetPowerBiSettingsAsync(cancellationToken).ConfigureAwait(false);
        CheckPowerBiSettings(powerBiSettings);
        try
        {
            var embeddingConfig = await CreateDashboardEmbeddingConfigAsync(
                powerBiSettings.DefaultGroupId,
                powerBiSettings.ApplicationUrl,
                powerBiSettings.DefaultDashboardId ?? Guid.Empty,
                powerBiSettings.AuthorityUri,
                powerBiSettings.ApplicationSecret,
                powerBiSettings.ResourceUrl,
                powerBiSettings.ApplicationId
            ).ConfigureAwait(false);
            return embeddingConfig;
        }
        catch (Exception e)
        {
            logger.Error("CreateDashboardEmbeddingConfigByDefaults", e);
            throw;
        }
    }

    /// <summary>
    /// Builds the client-credentials scope from the resource URL: a resource "R" gives
    /// "R/.default". A trailing slash on the setting would give "R//.default", since nothing is
    /// trimmed.
    /// </summary>
    private static string GetScopeFromResourceUrl(string resourceUrl)
    {
        return resourceUrl + "/.default";
    }

    /// <summary>
    /// The token is fetched once and wrapped in a static credential, so the client works only until
    /// that token expires. It is fine for these short single-request flows but should not be kept.
    /// </summary>
    private static async Task<PowerBIClient> CreatePowerBiClientAsync(string applicationUrl, string applicationId, string applicationSecret, string authorityUri, string scope)
    {
        var tokenCredential = new StaticAccessTokenCredential(await GetAccessTokenAsync(applicationId, applicationSecret, authorityUri, scope).ConfigureAwait(false));
        // applicationUrl must be an absolute URI; a null or relative value throws here, before any
        // Power BI call.
        var baseUri = new Uri(applicationUrl);

        return new PowerBIClient(tokenCredential, baseUri);
    }

    /// <summary>
    /// Runs the client-credentials flow as the application itself, not as a user. A new
    /// confidential client is built on each call, so MSAL's in-memory token cache is not reused
    /// across calls.
    /// </summary>
    private static async Task<string> GetAccessTokenAsync(string applicationId, string applicationSecret, string authorityUri, string scope)
    {
        var confidentialClientApplication = ConfidentialClientApplicationBuilder
            .Create(applicationId)
            .WithClientSecret(applicationSecret)
            .WithAuthority(authorityUri)
            .Build();

        var authenticationResult = await confidentialClientApplication.AcquireTokenForClient([scope]).ExecuteAsync();

        return authenticationResult.AccessToken;
    }

    /// <summary>
    /// Returns only the groups visible to the app token; FindGroupOfPbiClientAsync searches this
    /// list.
    /// </summary>
    private static async Task<IReadOnlyList<Group>> GetGroupsOfPbiClientAsync(PowerBIClient client)
    {
        Microsoft.PowerBI.Api.Models.Groups groupsResponse = await client.Groups.GetGroupsAsync().ConfigureAwait(false);

        return groupsResponse.Value;
    }

    /// <summary>
    /// Returns null when no group has the id, and callers turn that into their own exception.
    /// </summary>
    private static async Task<Group> FindGroupOfPbiClientAsync(PowerBIClient client, Guid groupId)
    {
        return (await GetGroupsOfPbiClientAsync(client).ConfigureAwait(false)).FirstOrDefault(g => g.Id == groupId);
    }
}
