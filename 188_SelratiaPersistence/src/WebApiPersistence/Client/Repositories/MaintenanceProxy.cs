/*
 * Sends database maintenance requests to two endpoints: restore from an uploaded stream, download
 * a backup, drop-and-create, and delete. Both endpoints are derived once at construction from the
 * current user's connection base URI. All calls share one HttpClient owned by the instance, which
 * carries default user-agent headers. Only BackupAsync checks the status code; the other methods
 * return the response for the caller to inspect.
 */
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Persistence;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Framework.AspNetCore.Http;
using Selratia.Framework.AspNetCore.Interfaces;
using Selratia.Framework.DependencyInjection;
using System;
using System.IO;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Net.Mime;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace Selratia.Persistence.WebApiPersistence.Client.Repositories;

public class MaintenanceProxy : IMaintenanceProxy
{
    private readonly IObjectFactory objectFactory;
    private readonly IProductInfoHelper productInfoHelper;
    private readonly HttpClient httpClient;
    private readonly Uri requestUriBackupRestore;
    private readonly Uri requestUriDropCreate;

    public MaintenanceProxy(IObjectFactory objectFactory, IProductInfoHelper productInfoHelper)
    {
        this.objectFactory = objectFactory;
        this.productInfoHelper = productInfoHelper;
        // The client is created here rather than injected, so its default headers belong to this
        // instance alone.
        this.httpClient = new HttpClient();
        this.httpClient.AddDefaultUserAgentHeaders(productInfoHelper);
        // Both URIs are fixed when the proxy is built, so later changes of the current connection
        // do not move these requests.
        this.requestUriBackupRestore = this.RequestUri("api/BackupRestore");
        this.requestUriDropCreate = this.RequestUri("api/DropCreate");
    }

    public async Task<HttpResponseMessage> RestoreAsync(Stream stream, CancellationToken cancellationToken)
    {
        this.httpClient.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue(MediaTypeNames.Multipart.FormData));
        StreamContent content = new(stream);
        // The stream is sent as the only part of a multipart form body in a PUT to the
        // backup/restore route.
        MultipartFormDataContent multipartFormDataContent = [content];
        HttpRequestMessage requestMessage = new(HttpMethod.Put, this.requestUriBackupRestore)
        {
            Content = multipartFormDataContent
        };
        // User-agent headers are also set on the message itself, on top of the client's defaults.
        requestMessage.AddUserAgentHeaders(this.productInfoHelper);
        // ResponseContentRead makes the call complete only after the whole response body has been
        // read.
        return await this.httpClient.SendAsync(requestMessage, HttpCompletionOption.ResponseContentRead, cancellationToken).ConfigureAwait(false);
    }

    public async Task<Stream> BackupAsync(CancellationToken cancellationToken)
    {
        this.httpClient.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue(MediaTypeNames.Application.Json));
        // A non-success status code raises an exception instead of returning the error body as the
        // backup stream.
        HttpResponseMessage response = await httpClient.GetAsync(this.requestUriBackupRestore, cancellationToken).ConfigureAwait(false);
        response.EnsureSuccessStatusCode();
        // The response is not disposed here, so the returned stream stays readable and the caller
        // owns it.
        return await response.Content.ReadAsStreamAsync().ConfigureAwait(false);
    }

    public async Task<HttpResponseMessage> CreateAsync(bool fillInitialData, CancellationToken cancellationToken)
    {
        this.httpClient.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue(MediaTypeNames.Application.Json));
        // The boolean alone is sent as the JSON body of a PUT to the drop/create route.
        return await this.httpClient.PutAsJsonAsync(this.requestUriDropCreate, fillInitialData, cancellationToken).ConfigureAwait(false);
    }

    public async Task<HttpResponseMessage> DeleteAsync(CancellationToken cancellationToken)
    {
        this.httpClient.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue(MediaTypeNames.Application.Json));
        // Uses the same route as CreateAsync and differs only by HTTP method.
        return await httpClient.DeleteAsync(this.requestUriDropCreate, cancellationToken).ConfigureAwait(false);
    }

    private Uri RequestUri(string urlAddition)
    {
        var baseUri = this.objectFactory.Create<IUserState>().GetCurrentUserDbConnection().ReadonlyColibriDbConnection.BaseUri;
        // A root path gives an empty prefix, so the result is /api/BackupRestore. No slash is
        // inserted, so a base path /app/ gives /app/api/BackupRestore, while /app would give
        // /appapi/BackupRestore.
        var baseAddress = baseUri.AbsolutePath == "/" ? string.Empty : baseUri.AbsolutePath;
        // Only scheme, host, port and path are kept, so any query or fragment on the base URI is
        // dropped.
        return new UriBuilder(baseUri.Scheme, baseUri.Host, baseUri.Port, new StringBuilder(baseAddress)
            .Append(urlAddition)
            .ToString()).Uri;
    }
}
