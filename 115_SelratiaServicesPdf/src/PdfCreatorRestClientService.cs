/*
 * Sends an HTML DOM and a color quality report template to a remote PDF creator service over HTTP,
 * and returns the resulting PDF as a base64 string. The public entry point compresses the DOM,
 * serializes the template and wraps both in a model. It then posts the model as JSON with a bearer
 * token. The token is fetched from the server's token endpoint when none is cached and is stored
 * in the injected state object. On a 401 response a new token is fetched and the request is sent
 * exactly once more. Every token and PDF request goes through one static HttpClient.
 */
using Selratia.Domain.Abstractions.Constants;
using Selratia.Domain.Abstractions.Interfaces;
using Selratia.Domain.DbEntities.ColorQualityReportTemplateAggregate;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Pdf;
using Selratia.Framework;
using Selratia.Framework.AspNetCore.Http;
using Selratia.Framework.AspNetCore.Interfaces;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Net;
using System.Net.Http;
using System.Text;

namespace Selratia.Services.Pdf;

public class PdfCreatorRestClientService : IPdfCreatorRestClientService
{
	/// <summary>
	/// Relative path joined to the caller's base URL with a single slash in GetPdfBase64Async.
	/// </summary>
	private const string CreatePdfReportFromDomRequestUri = "api/pdfcreator/CreatePdfReportFromDom";
	/// <summary>
	/// Static, so every instance of the service sends through this same client.
	/// </summary>
	private static readonly HttpClient client = new();

	private readonly ISerializationService serializationService;
	private readonly IStreamCompressor streamCompressor;
	private readonly IProductInfoHelper productInfoHelper;
	private readonly IColibriLoggerSingleton logger;
	/// <summary>
	/// Holds the cached bearer token, which is read before each PDF request and overwritten
	/// whenever a new token is fetched.
	/// </summary>
	private readonly PdfCreatorRestClientState state;

	/// <summary> Initializes a new instance of the <see cref="PdfCreatorRestClientService" /> class.</summary>
	public PdfCreatorRestClientService(
		ISerializationService serializationService,
		IStreamCompressor streamCompressor,
		IProductInfoHelper productInfoHelper,
		IColibriLoggerSingleton logger,
		PdfCreatorRestClientState state)
	{
		this.serializationService = serializationService;
		this.streamCompressor = streamCompressor;
		this.productInfoHelper = productInfoHelper;
		this.logger = logger;

		this.state = state;
	}

	/// <summary>
	/// Posts a password grant with the secret as form fields to "&lt;baseUri&gt;/token" and returns
	/// the access_token property of the JSON reply. After logging the status, it throws on any
	/// non-success status.
	/// </summary>
	private async Task<string> GetSecurityTokenAsync(string baseUri, string secret, CancellationToken cancellationToken)
	{
		logger.DebugFormat("request token for '{0}'", baseUri);
		var postContent = new FormUrlEncodedContent(new[]
		{
		   new KeyValuePair<string, string>("grant_type", "password"),
		   new KeyValuePair<string, string>("secret", secret)
		});
		var tokenRequestUri = new Uri(new Uri(baseUri.TrimEnd('/') + "/"), "token");
		var tokenRequest = new HttpRequestMessage(HttpMethod.Post, tokenRequestUri);
		tokenRequest.Headers.Accept.Clear();
		tokenRequest.Headers.Accept.Add(new System.Net.Http.Headers.MediaTypeWithQualityHeaderValue("application/json"));
		tokenRequest.AddUserAgentHeaders(productInfoHelper);
		tokenRequest.Content = postContent;

		var response = await client.SendAsync(tokenRequest, cancellationToken).ConfigureAwait(false);

		var content = await response.Content.ReadAsStringAsync(cancellationToken).ConfigureAwait(false);
		logger.DebugFormat("Response from '{0}' was received with status '{1}'.", tokenRequestUri, response.StatusCode);

		response.EnsureSuccessStatusCode();

		dynamic objectResponse = JObject.Parse(content);

		return (string)objectResponse.access_token;
	}

	public async Task<string> GetPdfBase64FromDomAsync(
		string dom,
		ColorQualityReportTemplate colorQualityReportTemplate,
		string baseUrl,
		string secret,
		TimeSpan? delay,
		CancellationToken cancellationToken = default)
	{
		// A null delay becomes zero seconds.
		var pdfCreationModel = CreatePdfCreationModelFromDom(dom, colorQualityReportTemplate, delay ?? TimeSpan.FromSeconds(0));
		var domPdfBase64 = await GetPdfBase64Async(baseUrl, CreatePdfReportFromDomRequestUri, pdfCreationModel, secret, cancellationToken);
		return domPdfBase64;
	}

	private async Task<string> GetPdfBase64Async(
		string baseUri,
		string requestUri,
		PdfCreationModel pdfCreationModel,
		string secret,
		CancellationToken cancellationToken)
	{
		var fullRequestUri = baseUri + "/" + requestUri;
		logger.DebugFormat("Trying to get PDF base64 from '{0}'", fullRequestUri);

		// A token is requested up front only when none is cached yet.
		if (string.IsNullOrEmpty(state.AuthenticationToken))
		{
			state.AuthenticationToken = await GetSecurityTokenAsync(baseUri, secret, cancellationToken).ConfigureAwait(false);
		}

		var pdfCreationModelJson = JsonConvert.SerializeObject(pdfCreationModel);
		// A factory is used because an HttpRequestMessage cannot be sent twice, and the retry
		// needs a fresh message carrying the same JSON body.
		Func<HttpRequestMessage> createRequest = () => CreateRequest(pdfCreationModelJson, fullRequestUri);

		var request = createRequest();
		// The header is attached after the request is built, so the retry picks up the refreshed
		// token from state.
		request.Headers.Authorization = CreateAuthorizationHeader();

		var response = await client.SendAsync(request, cancellationToken).ConfigureAwait(false);

		// Something might be wrong with our authentication token. If we receive a 401 AuthenticationException, get a new token and try just once more.
		if (response.StatusCode == HttpStatusCode.Unauthorized)
		{
			state.AuthenticationToken = await GetSecurityTokenAsync(baseUri, secret, cancellationToken).ConfigureAwait(false);

			request = createRequest();
			request.Headers.Authorization = CreateAuthorizationHeader();

			// If this second attempt also fails, there is no further retry;
			// EnsureSuccessStatusCode below throws.
			response = await client.SendAsync(request, cancellationToken).ConfigureAwait(false);
		}

		var content = await response.Content.ReadAsStringAsync(cancellationToken).ConfigureAwait(false);
		// Logs the relative URI and the whole response body before the status check, so failures
		// are recorded too.
		logger.DebugFormat("Response from '{0}' was '{1}' with status '{2}'.", requestUri, content, response.StatusCode);

		response.EnsureSuccessStatusCode();

		// Strips surrounding double quotes from the body, so a JSON string reply such as "\"abc\""
		// becomes abc.
		return content.TrimStart('"').TrimEnd('"');
	}

	/// <summary>
	/// Builds a POST with a UTF-8 JSON body, a JSON Accept header and user agent headers. The
	/// caller adds the Authorization header.
	/// </summary>
	private HttpRequestMessage CreateRequest(
		string pdfCreationModelJson,
		string fullRequestUri)
	{
		var content = new StringContent(pdfCreationModelJson, Encoding.UTF8, "application/json");
		var request = new HttpRequestMessage(
			HttpMethod.Post,
			fullRequestUri);

		request.Headers.Accept.Clear();
		request.Headers.Accept.Add(
			new System.Net.Http.Headers.MediaTypeWithQualityHeaderValue("application/json"));

		request.AddUserAgentHeaders(productInfoHelper);

		request.Content = content;

		return request;
	}

	private System.Net.Http.Headers.AuthenticationHeaderValue CreateAuthorizationHeader()
	{
		return new System.Net.Http.Headers.AuthenticationHeaderValue("Bearer", state.AuthenticationToken);
	}

	/// <summary>
	/// Uses the BlobDeblob serialization context to produce the string sent in the model.
	/// </summary>
	private string SerializeColorQualityReportTemplate(ColorQualityReportTemplate colorQualityReportTemplate)
	{
		return serializationService.Serialize(
			colorQualityReportTemplate,
			SerializationContext.BlobDeblob);
	}

	/// <summary>
	/// The delay is sent as whole seconds, with the fraction truncated by the int cast: 2.7 seconds
	/// becomes 2.
	/// </summary>
	private PdfCreationModel CreatePdfCreationModelFromDom(
		string dom,
		ColorQualityReportTemplate colorQualityReportTemplate,
		TimeSpan delay)
	{
		var serializedColorQualityReportTemplate = SerializeColorQualityReportTemplate(colorQualityReportTemplate);
		var compressedDom = streamCompressor.Compress(dom);
		var pdfCreationModel = new PdfCreationModel
		{
			CompressedDom = compressedDom,
			ColorQualityReportTemplateSerializedString = serializedColorQualityReportTemplate,
			Delay = (int)delay.TotalSeconds
		};
		return pdfCreationModel;
	}
}
