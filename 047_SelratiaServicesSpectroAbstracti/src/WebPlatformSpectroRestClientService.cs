/*
 * Wraps a spectro server's platform REST endpoints in async methods: logging in, reading platform
 * settings, updating or deleting topic subscriptions, listing a user's devices, and reading or
 * storing the selected device. Each endpoint address combines the SpectroServerUrl of a client
 * state object from the object factory with a fixed path. Login first creates a client state and
 * awaits its InitAsync, then asks the HTTP client to log in. Login reports failure as a false flag
 * with a message rather than throwing. The other methods throw on a non-success status.
 */
using System.Text;
using Selratia.Domain.Abstractions.Constants;
using Selratia.Domain.Abstractions.Interfaces;
using Selratia.Domain.Exceptions;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.SpectroAbstraction.Dto;
using Selratia.Domain.SpectroAbstraction.Interfaces;
using Selratia.Framework.DependencyInjection;
using Selratia.SpectroServer.Abstraction.Dto;
using Newtonsoft.Json;

namespace Selratia.Services.SpectroAbstraction;

public class WebPlatformSpectroRestClientService : IWebPlatformSpectroRestClientService
{
    private readonly IColibriLoggerSingleton log;
    private readonly IWebPlatformSpectroHttpClient client;

    private readonly ISerializationService serializationService;
    private readonly IObjectFactory objectFactory;

    public WebPlatformSpectroRestClientService(IColibriLoggerSingleton log,
        IWebPlatformSpectroHttpClient client,
        ISerializationService serializationService,
        IObjectFactory objectFactory)
    {
        this.log = log;
        this.client = client;
        this.serializationService = serializationService;
        this.objectFactory = objectFactory;
    }

    public Task<Tuple<bool, string>> PlatformLoginAsync(CancellationToken cancellationToken = default)
    {
        return this.LoginAsync(cancellationToken);
    }

    /// <summary>
    /// Returns (true, empty) on success and (false, message) otherwise. The two specific catches
    /// come before the general one so their Reason text is used instead of the raw exception
    /// message.
    /// </summary>
    private async Task<Tuple<bool, string>> LoginAsync(CancellationToken cancellationToken = default)
    {
        try
        {
            var webPlatformSpectroClientState = this.objectFactory.Create<IWebPlatformSpectroClientState>();
            // The state is initialized before the client login, so a failure here is reported
            // through the same catch blocks and the client login is never attempted.
            await webPlatformSpectroClientState.InitAsync(cancellationToken);

            await this.client.LoginAsync(cancellationToken).ConfigureAwait(false);


            return new Tuple<bool, string>(true, string.Empty);
        }
        catch (UnauthorizedException ex)
        {
            log.Error(ex);
            return new Tuple<bool, string>(false, ex.Reason);
        }
        catch (WrongUsernameOrPasswordException ex)
        {
            log.Error(ex);
            return new Tuple<bool, string>(false, ex.Reason);
        }
        catch (Exception ex)
        {
            log.Error(ex);

            // Only one level of inner exception is included. For example, message "A" with inner
            // message "B" yields "A", a newline, then "B".
            var sb = new StringBuilder(ex.Message);
            if (ex.InnerException != null) sb.Append(Environment.NewLine).Append(ex.InnerException.Message);

            return new Tuple<bool, string>(false, sb.ToString());
        }
    }

    public async Task<PlatformSettings> GetPlatformSettingsAsync(CancellationToken cancellationToken = default)
    {
        var url = new Uri(GetSpectroServerUri(), $"/api/platform/settings");

        var response = await client.GetAsync(url, cancellationToken).ConfigureAwait(false);
        response.EnsureSuccessStatusCode();

        var platformSettingsJson = await response.Content.ReadAsStringAsync(cancellationToken).ConfigureAwait(false);

        // A body of "null" deserializes to null and is returned as is.
        return JsonConvert.DeserializeObject<PlatformSettings>(platformSettingsJson);
    }

    public async Task UpdateTopicSubscriptionAsync(string subscription, string topic,
        CancellationToken cancellationToken = default)
    {
        // Subscription and topic are placed into the path exactly as passed, followed by a
        // trailing slash.
        var url = new Uri(GetSpectroServerUri(), $"/api/platform/UpdateTopicSubscription/{subscription}/{topic}/");
        // The update carries no payload, so an empty string is sent as the body.
        var response = await client.PutAsync(url, "", cancellationToken).ConfigureAwait(false);

        response.EnsureSuccessStatusCode();
    }

    public async Task DeleteNotUsedTopicSubscriptionAsync(CancellationToken cancellationToken = default)
    {
        var url = new Uri(GetSpectroServerUri(), $"/api/platform/DeleteNotUsedTopicSubscription");
        var response = await client.DeleteAsync(url, cancellationToken).ConfigureAwait(false);

        response.EnsureSuccessStatusCode();
    }

    public async Task<List<WebSpectroDevice>> GetWebSpectroDevicesAsync(Guid colibriUserOid, CancellationToken cancellationToken = default)
    {
        var url = new Uri(GetSpectroServerUri(), $"/api/platform/GetSpectroDevicesByColibriUserOid/{colibriUserOid}");
        var response = await client.GetAsync(url, cancellationToken).ConfigureAwait(false);
        response.EnsureSuccessStatusCode();

        var devicesJson = await response.Content.ReadAsStringAsync(cancellationToken).ConfigureAwait(false);
        return JsonConvert.DeserializeObject<List<WebSpectroDevice>>(devicesJson);
    }

    public async Task<WebSpectroDevice?> GetLastSelectedDeviceAsync(Guid colibriUserOid, CancellationToken cancellationToken = default)
    {
        var url = new Uri(GetSpectroServerUri(), $"/api/platform/GetLastSelectedDevice/{colibriUserOid}/");
        var response = await client.GetAsync(url, cancellationToken).ConfigureAwait(false);
        response.EnsureSuccessStatusCode();

        var devicesJson = await response.Content.ReadAsStringAsync(cancellationToken).ConfigureAwait(false);
        // The nullable return allows for a JSON null body, meaning no device has been selected.
        return JsonConvert.DeserializeObject<WebSpectroDevice>(devicesJson);
    }

    public async Task PutCurrentSelectedDeviceAsync(Guid colibriUserOid, string deviceId, string ramphastosSessionId,
        CancellationToken cancellationToken = default)
    {
        // The Guid is sent as its default hyphenated string form.
        var dto = new DeviceSelectionDto { DeviceId = deviceId, RamSession = ramphastosSessionId, ColibriUserOid = colibriUserOid.ToString() };
        var url = new Uri(GetSpectroServerUri(), $"/api/platform/SelectedDevice");
        var body = serializationService.Serialize(dto, SerializationContext.WebApi);

        var response = await client.PutAsync(url, body, cancellationToken).ConfigureAwait(false);

        response.EnsureSuccessStatusCode();
    }

    /// <summary>
    /// Creates a state object through the factory on every call. The Uri constructor throws if
    /// SpectroServerUrl is not an absolute URI.
    /// </summary>
    private Uri GetSpectroServerUri()
    {
        var appState = objectFactory.Create<IWebPlatformSpectroClientState>();

        return new Uri(appState.SpectroServerUrl);
    }
}
