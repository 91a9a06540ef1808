/*
 * Fetches settings-server settings over HTTP. It builds the request URI from a user DB connection,
 * reads the response body and deserializes it as SettingsServerSettingsDto with the WebApi
 * settings. A semaphore lets only one request run at a time, and any failure is logged and turned
 * into null.
 */
using System;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Selratia.Domain.Abstractions.Constants;
using Selratia.Domain.Abstractions.Interfaces;
using Selratia.Domain.Interfaces.Biz;
using Selratia.Domain.Interfaces.Persistence;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Tuples;
using Selratia.Framework.DependencyInjection;
using Selratia.Framework.Interfaces;
using Selratia.Framework.Synchronization;

namespace Selratia.Services.SettingsServer;

public class WebApiDbAccessSettingsReadService(
    IColibriLoggerSingleton logger,
    IUriCreationService uriCreationService,
    ISerializationService serializationService,
    IObjectFactory objectFactory
) : IWebApiDbAccessSettingsReadService
{
    /// <summary>
    /// Held per instance, so requests are serialized only among callers of the same service object.
    /// </summary>
    private readonly SemaphoreSlimExtended semaphoreSlimExtended = new();

    /// <summary>
    /// Every call makes a new request; no result is kept between calls.
    /// </summary>
    public Task<SettingsServerSettingsDto> GetSettingOrNullAsync(bool forceReload)
    {
        return TryLoadWebAccessReferencesAsync();
    }

    private async Task<SettingsServerSettingsDto> TryLoadWebAccessReferencesAsync()
    {
        bool waitSuccess = false;
        try
        {
            // -1 waits without timeout; waitSuccess records whether the slot was taken, so finally
            // releases only in that case.
            waitSuccess = await semaphoreSlimExtended.WaitAsync(-1, CancellationToken.None);

            IColibriHttpClient httpClient = objectFactory.Create<IColibriHttpClient>();
            var userDbConnection = objectFactory.Create<IUserDbConnection>();
            Uri uri = uriCreationService.CreateRequestUri(userDbConnection, "SettingsServer");

            HttpResponseMessage httpResult = await httpClient.GetAsync(uri).ConfigureAwait(false);

            var httpResponseMessageInterpretationService = objectFactory.Create<IHttpResponseMessageInterpreter>();
            string jsonString = await httpResponseMessageInterpretationService.ReadAsStringAsync(httpResult).ConfigureAwait(false);

            logger.DebugFormat("Response from request to '{0}' is '{1}'.", uri, jsonString);
            // The WebApi settings make unknown JSON members an error, which lands in the catch and
            // yields null.
            var settingsServerSettingsDto = serializationService.Deserialize<SettingsServerSettingsDto>(jsonString, SerializationContext.WebApi);

            if (settingsServerSettingsDto == null)
            {
                logger.InfoFormat("Could not deserialize the JSON from the settings server web API endpoint ('{0}').", jsonString);
            }

            return settingsServerSettingsDto;
        }
        catch (Exception e)
        {
            // Any HTTP, read or deserialization failure returns null, the same as a body that
            // deserializes to null, so callers cannot tell the two apart.
            logger.ErrorFormat("An error occured while trying to load concern urls", e);
            return null;
        }
        finally
        {
            // Releases only a slot that was actually taken, so an exception thrown before the wait
            // finished cannot over-release the semaphore.
            if (waitSuccess)
            {
                semaphoreSlimExtended.Release();
            }
        }
    }

}
