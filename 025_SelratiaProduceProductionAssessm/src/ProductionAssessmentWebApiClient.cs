/*
 * Talks to a remote production assessment HTTP API. It can fetch one request by sample barcode,
 * search for requests, and post assessment results. Each public method loads the settings again,
 * builds an absolute URL from the configured base URL and a fixed API path, and adds the x-api-key
 * and user-agent headers. It then sends the request through one shared HttpClient and reads the
 * body as a string. Before deserializing, it passes that body to ThrowIfNotSuccessful. A transport
 * failure becomes ApiNotAvailableException; any other exception is logged and rethrown unchanged.
 */
using System.Text;
using System.Text.Json;
using Selratia.Domain.Abstractions.Constants;
using Selratia.Domain.Abstractions.Interfaces;
using Selratia.Domain.DbEntities.Settings;
using Selratia.Domain.Exceptions;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.RepositoryExtensions.Settings;
using Selratia.Framework.Architecture;
using Selratia.Framework.AspNetCore.Http;
using Selratia.Framework.AspNetCore.Interfaces;
using Selratia.Produce.ProductionAssessment.Client.Interfaces;
using Selratia.Produce.ProductionAssessment.Abstractions.Dto;
using Selratia.Produce.ProductionAssessment.Domain.Exceptions;
using Selratia.Services.Http;

namespace Selratia.Produce.ProductionAssessment.Client;

public class ProductionAssessmentWebApiClient : IProductionAssessmentClient
{
    /// <summary>
    /// One static HttpClient serves every instance and every call. Per-call data such as the API
    /// key goes on each HttpRequestMessage, not on the shared client, so concurrent calls don't see
    /// each other's headers.
    /// </summary>
    private static readonly HttpClient httpClient = new();

    private readonly IColibriLoggerSingleton logger;
    private readonly ISerializationService serializationService;
    private readonly IProductInfoHelper productInfoHelper;
    private readonly CorrectionWorkflowSettingsSaveLoadService correctionWorkflowSettingsSaveLoadService;

    public ProductionAssessmentWebApiClient(
        IColibriLoggerSingleton logger,
        ISerializationService serializationService,
        IProductInfoHelper productInfoHelper,
        CorrectionWorkflowSettingsSaveLoadService correctionWorkflowSettingsSaveLoadService)
    {
        this.logger = logger;
        this.serializationService = serializationService;
        this.productInfoHelper = productInfoHelper;
        this.correctionWorkflowSettingsSaveLoadService = correctionWorkflowSettingsSaveLoadService;
    }

    public async Task<AssessmentRequestDto?> GetRequestAsync(string sampleBarcode, CancellationToken ct = default)
    {
        try
        {
            Check.ArgumentNullCheck(sampleBarcode, nameof(sampleBarcode), nameof(this.GetRequestAsync));

            // The settings are loaded on every call, so a changed URL or API key takes effect on
            // the next request. If the loaded settings have no URL, GetBaseUrl throws a
            // ProductionAssessmentException, which the general catch logs and rethrows.
            var productionAssessmentSettings = await this.correctionWorkflowSettingsSaveLoadService
                .LoadSettingsOrCreateDefaultAsync(ct)
                .ConfigureAwait(false);

            var url = GetSingleRequestUri(productionAssessmentSettings, sampleBarcode);
            this.logger.DebugFormat("We ask '{0}' to get a single object.",url);
            // new Uri throws if the combined string is not a valid absolute URI. That exception
            // also reaches the general catch and is rethrown unchanged.
            using var httpRequestMessage = new HttpRequestMessage(HttpMethod.Get, new Uri(url));
            AddAuthHeader(httpRequestMessage, productionAssessmentSettings);
            httpRequestMessage.AddUserAgentHeaders(this.productInfoHelper);

            var response = await httpClient.SendAsync(httpRequestMessage, ct).ConfigureAwait(false);
            // The body is read before the status check so that an error response's text can be
            // logged and included in the thrown exception.
            var responseContent = await response.Content.ReadAsStringAsync(ct).ConfigureAwait(false);
            this.logger.DebugFormat("Response code '{0}' with content '{1}' from request to '{2}'", response.StatusCode, responseContent, url);
            ThrowIfNotSuccessful(response, sampleBarcode, url, responseContent);

            return this.serializationService.Deserialize<AssessmentRequestDto>(responseContent, SerializationContext.BlobDeblob);
        }
        catch (HttpRequestException httpRequestException)
        {
            // HttpRequestException comes from SendAsync on network-level failures. It is replaced
            // by ApiNotAvailableException without an inner exception, so the original detail
            // exists only in this log entry.
            this.logger.Error("Could not get request because of http error.", httpRequestException);
            throw new ApiNotAvailableException();
        }
        catch (Exception exception)
        {
            this.logger.Error("Could not get request.", exception);
            // This catch also passes through the NotFoundException and ApiNotAvailableException
            // thrown by ThrowIfNotSuccessful, plus cancellation via ct. A bare throw keeps their
            // stack traces.
            throw;
        }
    }

    public async Task<AssessmentSearchResponseDto[]?> SearchRequestsAsync(AssessmentSearchRequestDto assessmentSearchRequestDto, CancellationToken ct = default)
    {
        try
        {
            Check.ArgumentNullCheck(assessmentSearchRequestDto, nameof(assessmentSearchRequestDto), nameof(this.SearchRequestsAsync));

            var productionAssessmentSettings = await this.correctionWorkflowSettingsSaveLoadService
                .LoadSettingsOrCreateDefaultAsync(ct)
                .ConfigureAwait(false);

            var url = GetSearchRequestUri(productionAssessmentSettings);
            this.logger.DebugFormat("We ask '{0}' to search.",url);
            using var httpRequestMessage = new HttpRequestMessage(HttpMethod.Post, new Uri(url));
            AddAuthHeader(httpRequestMessage, productionAssessmentSettings);
            httpRequestMessage.AddUserAgentHeaders(this.productInfoHelper);
            // The search body is serialized with System.Text.Json default options, not through
            // serializationService as in SendResultsAsync. Property naming therefore follows those
            // defaults.
            httpRequestMessage.Content = new StringContent(JsonSerializer.Serialize(assessmentSearchRequestDto), Encoding.UTF8, "application/json");

            var response = await httpClient.SendAsync(httpRequestMessage, ct).ConfigureAwait(false);
            var responseContent = await response.Content.ReadAsStringAsync(ct).ConfigureAwait(false);
            this.logger.DebugFormat("Response code '{0}' with content '{1}' from request to '{2}'", response.StatusCode, responseContent, url);
            // The search text identifies the search in a NotFoundException. When SearchText is
            // null, the placeholder "<?>" is used instead.
            ThrowIfNotSuccessful(response, assessmentSearchRequestDto.SearchText ?? "<?>", url, responseContent);

            return this.serializationService.Deserialize<AssessmentSearchResponseDto[]>(responseContent, SerializationContext.BlobDeblob);
        }
        catch (HttpRequestException httpRequestException)
        {
            this.logger.Error("Could not get request.", httpRequestException);
            throw new ApiNotAvailableException();
        }
        catch (Exception exception)
        {
            this.logger.Error("Could not get request.", exception);
            throw;
        }
    }

    public async Task SendResultsAsync(AssessmentResultDto assessmentResult, CancellationToken ct = default)
    {
        try
        {
            Check.ArgumentNullCheck(assessmentResult, nameof(assessmentResult), nameof(this.SendResultsAsync));

            var productionAssessmentSettings = await this.correctionWorkflowSettingsSaveLoadService
                .LoadSettingsOrCreateDefaultAsync(ct)
                .ConfigureAwait(false);

            var url = GetResultUri(productionAssessmentSettings);
            using var httpRequestMessage = new HttpRequestMessage(HttpMethod.Post, new Uri(url));
            AddAuthHeader(httpRequestMessage, productionAssessmentSettings);
            httpRequestMessage.AddUserAgentHeaders(this.productInfoHelper);
            // The JSON payload is logged in full at debug level before it is sent.
            var json = this.serializationService.Serialize(assessmentResult, SerializationContext.BlobDeblob);
            this.logger.DebugFormat("We call '{0}' with content '{1}'.",url,json);
            httpRequestMessage.Content = new StringContent(json, Encoding.UTF8, "application/json");

            var response = await httpClient.SendAsync(httpRequestMessage, ct).ConfigureAwait(false);
            var responseContent = await response.Content.ReadAsStringAsync(ct).ConfigureAwait(false);
            this.logger.DebugFormat("Response code '{0}' with content '{1}' from request to '{2}'", response.StatusCode, responseContent, url);
            // The identifier is BatchContainerId and SampleId joined by a pipe; for example, batch
            // "B7" and sample "S2" give "B7|S2". On success the response body is only logged, and
            // the method returns nothing.
            ThrowIfNotSuccessful(response, assessmentResult.BatchContainerId + "|" + assessmentResult.SampleId, url, responseContent);
        }
        catch (HttpRequestException httpRequestException)
        {
            this.logger.Error("Could not send response.", httpRequestException);
            throw new ApiNotAvailableException();
        }
        catch (Exception exception)
        {
            this.logger.Error("ProductionAssessment response sending failed.", exception);
            throw;
        }
    }

    /// <summary>
    /// Returns silently for any 2xx status and throws for every other status. It always writes an
    /// error log entry before throwing.
    /// </summary>
    private void ThrowIfNotSuccessful(HttpResponseMessage response, string identifier, string url, string content)
    {
        if (response.IsSuccessStatusCode)
        {
            return;
        }
        
        this.logger.ErrorFormat("Request to '{0}' failed with code '{1}'. Error: '{2}'", url, response.StatusCode, content);

        // 404 maps to NotFoundException with the caller's identifier, and 502 maps to
        // ApiNotAvailableException. Anything else, such as a 401 from a wrong key, becomes a plain
        // Exception carrying the URL, status and body. The cast on the first arm gives all arms
        // the common type Exception.
        var exception = response.StatusCode switch
        {
            System.Net.HttpStatusCode.NotFound => (Exception)new NotFoundException(identifier),
            System.Net.HttpStatusCode.BadGateway => new ApiNotAvailableException(),
            _ => new Exception($"Request to '{url}' failed with code '{response.StatusCode}'. Error: '{content}'")
        };

        throw exception;
    }

    private static string GetResultUri(ProductionAssessmentSettings productionAssessmentSettings)
    {
        var result = UrlUtils.Combine(GetBaseUrl(productionAssessmentSettings), "api/v1/production-assessment/adapter/results");
        return result;
    }

    private static string GetSingleRequestUri(ProductionAssessmentSettings productionAssessmentSettings, string sampleBarcode)
    {
        // The barcode is passed to UrlUtils.Combine as a separate part after the requests path.
        var result = UrlUtils.Combine(GetBaseUrl(productionAssessmentSettings), "api/v1/production-assessment/adapter/requests/", sampleBarcode);
        return result;
    }


    private static string GetSearchRequestUri(ProductionAssessmentSettings productionAssessmentSettings)
    {
        var result = UrlUtils.Combine(GetBaseUrl(productionAssessmentSettings), "api/v1/production-assessment/adapter/search");
        return result;
    }

    private static string GetBaseUrl(ProductionAssessmentSettings productionAssessmentSettings)
    {
        // A null URL is folded into an empty string, so null and empty both raise the same
        // exception. A whitespace-only value is not rejected here.
        var result = productionAssessmentSettings.ProductionAssessmentUrl ?? "";
        if (string.IsNullOrEmpty(result))
        {
            throw new ProductionAssessmentException("URI for production assessment is not set.");
        }

        return result;
    }

    private static void AddAuthHeader(HttpRequestMessage httpRequestMessage, ProductionAssessmentSettings productionAssessmentSettings)
    {
        // The API key comes from the freshly loaded settings on each call and is sent under the
        // x-api-key header name.
        httpRequestMessage.Headers.Add("x-api-key", productionAssessmentSettings.ProductionAssessmentApiKey);
    }
}
